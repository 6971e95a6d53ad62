/*
 * Holds a device's IP address and adds a mapping from the API key IP_ADDRESS to the IpAddress
 * property on top of the base mappings.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class DeviceAdditionInfo : Base
    {
        public const string IP_ADDRESS_API = "IP_ADDRESS";

        public string IpAddress { get; set; }

        protected override IDictionary<string, string> fieldMap()
        {
            var ret = base.fieldMap();
            ret[IP_ADDRESS_API] = "IpAddress";
            return ret;
        }
    }
}
