/*
 * Static Android helpers: a Bluetooth enable request and state check, JPEG encoding of a bitmap,
 * and MIME type lookup from a URL.
 */
using System;
using System.IO;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Webkit;
using Xamarin.Forms;

namespace Cyteno.Core.Android.Utils;

public static class Utils
{
    /// <summary>
    /// This value is passed as the request code to StartActivityForResult.
    /// </summary>
    private static readonly int APP_PERMISSION_REQUEST_BLUETOOTH = 301;
    private static readonly string TAG = "Cyteno.Core.Android.Utils";

    public static void RequestBluetooth()
    {
        var adapter = BluetoothAdapter.DefaultAdapter;
        // A null default adapter means the device has no Bluetooth, so no request is made. An
        // already enabled adapter also needs none.
        if (adapter is not null && !adapter.IsEnabled)
        {
            // The system dialog asks the user to turn Bluetooth on. The outcome comes back through
            // OnActivityResult with this request code.
            var enableAdapter = new Intent(BluetoothAdapter.ActionRequestEnable);
            (Forms.Context as Activity).StartActivityForResult(enableAdapter, APP_PERMISSION_REQUEST_BLUETOOTH);
        }
    }

    public static bool CheckBluetooth()
    {
        var adapter = BluetoothAdapter.DefaultAdapter;
        if (adapter is not null && adapter.IsEnabled)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static byte[] GetBytes(global::Android.Graphics.Bitmap bitmap)
    {
        byte[] b = null;
        try
        {
            // The loop body runs at most once because of the break. A null bitmap skips it, and
            // the method returns null.
            while (bitmap is not null)
            {
                using (var stream = new MemoryStream())
                {
                    // The bitmap is encoded as JPEG at quality 100, the top of the 0–100 range.
                    bitmap.Compress(global::Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, stream);
                    b = stream.ToArray();
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            // On failure the error is logged and null is returned instead of throwing.
            Logger.Error(TAG, "GetBytes Exception : " + ex.Message + " Stack trace : " + ex.StackTrace);
        }
        return b;
    }


    public static string GetType(string url)
    {
        var extension = MimeTypeMap.GetFileExtensionFromUrl(url);
        // When there is no extension, null is returned without a MIME lookup.
        if (extension is null)
        {
            return null;
        }
        return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
    }
}
