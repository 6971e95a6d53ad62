/*
 * Holds a reader's reply to a check command, filled from a JSON object by Base. It overrides two
 * Base hooks. fieldMap tells Base which server key fills which property. parseCustom builds the
 * three list-valued properties itself, turning warning code strings into enum values through a
 * fixed lookup table. It then hands every key on to Base.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class ReaderCommandCheckResponse : Base
    {
        protected string BLE_MAC_ADDRESS_API = "BLE_MAC_ADDRESS";
        protected string DATA_API = "DATA";
        protected string DEVICE_TYPE_API = "DEVICE_TYPE";
        protected string ORIGINAL_WIFI_MAC_ADDRESS_API = "ORIGINAL_WIFI_MAC_ADDRESS";

        protected string WARNING_CODES_API = "WARNING_CODES";
        protected string EXTENSION_CONFIGS_API = "EXTENSION_CONFIGS";

        protected string CONFIG_PROCESS_UUID_API = "CONFIG_PROCESS_UUID";
        public List<string> Datas { get; set; }

        public List<ReaderExtensionConfig> Extensions { get; set; }

        public string BleMacAddress { get; set; }
        public int DeviceType { get; set; }
        public string OriginalWifiMacAddress { get; set; }

        public List<CHECK_CONFIG_WARNING> CheckConfigWarnings { get; set; }
        public string ConfigProcessUuid { get; set; }
        /// <summary>
        /// Turns server warning codes into enum values. Codes missing from this table are dropped
        /// without notice, so a new warning needs an entry here as well as an enum member.
        /// </summary>
        Dictionary<string, CHECK_CONFIG_WARNING> warningMapCodes = new Dictionary<string, CHECK_CONFIG_WARNING> {
            {"S000002W",CHECK_CONFIG_WARNING.WARNING_WRITE_DESFIRE_CONFIG_IS_REQUIRED},
            {"S000003W",CHECK_CONFIG_WARNING.WARNING_WRITE_VAS_CONFIG_IS_REQUIRED},
            {"S0001908E",CHECK_CONFIG_WARNING.WARNING_VAS_CONFIG_INVALID},
        };

        public ReaderCommandCheckResponse()
        {

        }

        /// <summary>
        /// Parses at once. The parameterless constructor leaves every property at its default.
        /// </summary>
        public ReaderCommandCheckResponse(JObject json)
        {
            this.Parse(json);
        }

        protected override System.Collections.Generic.IDictionary<string, string> fieldMap()
        {
            // Extends the inherited map rather than replacing it, so keys Base already knows still
            // resolve. Each value names a property of this class and must match it exactly.
            var fieldMaps = base.fieldMap();
            fieldMaps[BLE_MAC_ADDRESS_API] = "BleMacAddress";
            fieldMaps[DATA_API] = "Datas";
            fieldMaps[DEVICE_TYPE_API] = "DeviceType";
            fieldMaps[ORIGINAL_WIFI_MAC_ADDRESS_API] = "OriginalWifiMacAddress";
            fieldMaps[WARNING_CODES_API] = "CheckConfigWarnings";
            fieldMaps[EXTENSION_CONFIGS_API] = "Extensions";
            fieldMaps[CONFIG_PROCESS_UUID_API] = "ConfigProcessUuid";
            return fieldMaps;
        }

        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            // Each branch creates a new list instead of appending, so a key seen twice keeps only
            // its last array.
            if (serverKey == DATA_API)
            {
                JArray arr = jObj[serverKey] as JArray;
                this.Datas = new List<string>();
                // Elements are kept through ToString, so non-string JSON values are stored as
                // their JSON text.
                for (int i = 0; i < arr.Count; i++)
                {
                    this.Datas.Add(arr[i].ToString());
                }
            }
            else if (serverKey == WARNING_CODES_API)
            {
                CheckConfigWarnings = new List<CHECK_CONFIG_WARNING>();
                JArray warningCodeArr = jObj[serverKey] as JArray;
                // For example, ["S000002W", "S999"] yields only
                // WARNING_WRITE_DESFIRE_CONFIG_IS_REQUIRED. Kept codes stay in array order.
                for (int i = 0; i < warningCodeArr.Count; i++)
                {
                    string key = warningCodeArr[i].ToString();
                    if (warningMapCodes.TryGetValue(key, out CHECK_CONFIG_WARNING checkConfigWarning))
                    {
                        CheckConfigWarnings.Add(checkConfigWarning);
                    }
                }
            }
            else if (serverKey == EXTENSION_CONFIGS_API)
            {
                Extensions = new List<ReaderExtensionConfig>();
                var arr = jObj[serverKey] as JArray;
                for (int i = 0; i < arr.Count; i++)
                {
                    // ReaderExtensionConfig parses each element itself. An element that is not an
                    // object reaches it as null.
                    var extension = new ReaderExtensionConfig(arr[i] as JObject);
                    Extensions.Add(extension);
                }
            }
            // The base result is returned for every key, including the three handled above, so
            // Base decides what this method reports.
            return base.parseCustom(serverKey, jObj);
        }
    }
}
