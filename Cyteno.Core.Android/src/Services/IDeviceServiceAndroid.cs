/*
 * Declares the Android-side contract for building a UDID string from JSON metadata.
 */
using Org.Json;

namespace Cyteno.Core.Android.Services
{
    public interface IDeviceServiceAndroid
    {
        string GenerateUDID(JSONObject metadata);
    }
}
