using System;
using System.Security.Cryptography;
using System.Text;
using Org.Json;

namespace Cyteno.Core.Android.Services
{
    /// <summary>
    /// The UDID is the name-based UUID (version 3) of model_name and android_id, so one device always
    /// gives the same one.
    /// </summary>
    public class DeviceExtensionAndroid : IDeviceServiceAndroid
    {
        public string GenerateUDID(JSONObject metadata)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(metadata.OptString("model_name") + metadata.OptString("android_id")));
            hash[6] = (byte) (hash[6] & 0x0f | 0x30);
            hash[8] = (byte) (hash[8] & 0x3f | 0x80);
            return Convert.ToHexString(hash).ToLowerInvariant().Insert(20, "-").Insert(16, "-").Insert(12, "-").Insert(8, "-");
        }
    }
}
