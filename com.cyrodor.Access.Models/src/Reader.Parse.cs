/*
 * Turns server JSON fields into typed Reader properties and writes two list properties back out as
 * JSON arrays, by overriding three hooks of the base identity class. parseCustom is handed one key
 * at a time; it returns true for keys it has consumed and passes any other key, and the non-zero
 * contact keys, to the base implementation. parseList runs the base list handling first and then
 * fills reader-specific lists. toJsonArray builds arrays for outgoing keys and leaves all other
 * keys to the base class.
 */
using com.cyrodor.Access.CoreUtils;
using com.cyrodor.Access.Models.Maps;
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        /// <summary>
        /// Each case reads its value back out of the json by the same key constant it matched on.
        /// Returning true marks the key as handled, so the base parser never sees it.
        /// </summary>
        protected override bool parseCustom(string key, JObject json)
        {
            switch (key)
            {
                case SENSOR_TYPE_API:
                    {
                        this.SensorType = SensorTypeConverter.From(json.Parse(SENSOR_TYPE_API));
                        return true;
                    }
                case TYPE_API:
                    {
                        Type = ReaderTypeConverter.From(json.Parse(TYPE_API));
                        return true;
                    }
                case CONFIGURATIONS_API:
                    {
                        // A missing value is coalesced to empty, so no protobuf is decoded and
                        // OneConfigData keeps whatever value it already had.
                        var configs = json.Parse(CONFIGURATIONS_API) ?? string.Empty;
                        if (!string.IsNullOrEmpty(configs))
                        {
                            byte[] oneConfigBytes = configs.HexToByteArray();

                            // The value is treated as hex text; its bytes are decoded as a
                            // protobuf Configuration message through an in-memory stream.
                            OneConfigData = ProtoSerializer.Deserialize<Cyrodor.SafeAccess.CardSimLib.Proto.Configuration>(new MemoryStream(oneConfigBytes));
                        }
                        return true;
                    }
                case WIFI_CONFIGURATIONS_API:
                    {
                        // Some sites may not have a wifi reader.
                        var wificonfigs = json.Parse(WIFI_CONFIGURATIONS_API) ?? string.Empty;
                        if (!string.IsNullOrEmpty(wificonfigs))
                        {
                            byte[] wificonfigsBytes = wificonfigs.HexToByteArray();
                            WifiOneConfigData = ProtoSerializer.Deserialize<Cyrodor.SafeAccess.CardSimLib.Proto.WifiAppConfig>(new MemoryStream(wificonfigsBytes));
                        }
                        return true;
                    }
                case TX_POWER_API:
                    {
                        // Some sites may not have a txpower and unit.
                        var txPowerUnit = json.Parse(TX_POWER_API) ?? string.Empty;
                        // A blank or whitespace-only value resets the pair to TX_POWER_NO_VALUE in
                        // dBm rather than leaving earlier values in place.
                        if (string.IsNullOrEmpty(txPowerUnit.Trim()))
                        {
                            TxPower = TX_POWER_NO_VALUE;
                            TxPowerUnit = com.cyrodor.Access.Models.TxPowerUnit.dBm;
                            return true;
                        }
                        // The text is expected as "<number> <unit>", e.g. "20 dBm" gives TxPower
                        // 20 and the unit parsed from "dBm". A value with no space, such as "20",
                        // splits into one part and leaves both fields unchanged.
                        var sp = txPowerUnit.Split(' ');
                        if (sp == null || sp.Length <= 1)
                        {
                            return true;
                        }
                        else
                        {
                            // Convert.ToInt32 throws on non-numeric text, and Enum.Parse throws on
                            // a unit name that is not a member of TxPowerUnit (matching is
                            // case-sensitive); neither exception is caught here.
                            TxPower = Convert.ToInt32(sp[0]);
                            TxPowerUnit = (TxPowerUnit)Enum.Parse(typeof(TxPowerUnit), sp[1]);
                        }
                        return true;
                    }
                case AUTO_DISCONNECT_API:
                    {
                        var autoDisconnect = json.Parse(AUTO_DISCONNECT_API) ?? string.Empty;
                        if (!string.IsNullOrEmpty(autoDisconnect.Trim()))
                        {
                            // Convert.ToSByte accepts only -128 to 127; text outside that range
                            // raises OverflowException, and non-numeric text raises
                            // FormatException.
                            AutoDisconnect = Convert.ToSByte(autoDisconnect);
                        }
                        else
                        {
                            AutoDisconnect = DEFAULT_AUTO_DISCONNECT;
                        }
                        return true;
                    }
                case CO_ORDINATE_API:
                    {
                        // Coordinates arrive as "x;y", e.g. "12.5;30" gives CoOrdinateX 12.5 and
                        // CoOrdinateY 30. Unlike the cases above, this value is not coalesced to
                        // empty before Split.
                        var coo = json.Parse(CO_ORDINATE_API).Split(';');
                        // Fewer than two parts leaves both coordinates untouched.
                        if (coo.Length <= 1)
                        {
                            return true;
                        }
                        else
                        {
                            CoOrdinateX = AccessReport.LocationStrToDouble(coo[0]);
                            CoOrdinateY = AccessReport.LocationStrToDouble(coo[1]);
                        }
                        return true;
                    }
                case LOCATION_API:
                    {
                        // Onsite mode
                        var latlon = json.Parse(LOCATION_API).Replace("@", "").Split(',');
                        // At least three comma-separated parts are required here; a plain
                        // "1.5,2.5" has only two, so it is skipped and the location is left as it
                        // was. Only the first two parts are read.
                        if (latlon.Length <= 2)
                        {
                            return true;
                        }
                        else
                        {
                            LocationLatitude = AccessReport.LocationStrToDouble(latlon[0]);
                            LocationLongtitude = AccessReport.LocationStrToDouble(latlon[1]);
                        }
                        return true;
                    }
                case LOCATION_INSTALLED_API:
                    {
                        // Offline mode
                        var latlon = json.Parse(LOCATION_INSTALLED_API).Replace("@", "").Split(',');
                        if (latlon.Length <= 2)
                        {
                            return true;
                        }
                        else
                        {
                            LocationInstalledLatitude = AccessReport.LocationStrToDouble(latlon[0]);
                            LocationInstalledLongtitude = AccessReport.LocationStrToDouble(latlon[1]);
                        }
                        return true;
                    }
                case LAST_SEE_WHERE_API:
                    {
                        // Same parsing rule again, stored in the last-seen fields.
                        var latlon = json.Parse(LAST_SEE_WHERE_API).Replace("@", "").Split(',');
                        if (latlon.Length <= 2)
                        {
                            return true;
                        }
                        else
                        {
                            LastSeeLatitude = AccessReport.LocationStrToDouble(latlon[0]);
                            LastSeeLongtitude = AccessReport.LocationStrToDouble(latlon[1]);
                        }
                        return true;
                    }
                case BUILDING_MAP_KEY_API:
                    {
                        // Convert.ToInt64 maps a null result to 0. Only positive keys are kept; 0
                        // or a negative key becomes the -1 sentinel, e.g. 0 gives -1 and 42 stays
                        // 42.
                        var buildingMapId = Convert.ToInt64(json.Parse(BUILDING_MAP_KEY_API, null));
                        BuildingMapID = buildingMapId > 0 ? buildingMapId : -1;
                        return true;
                    }
                case PRIMARY_CONTACT_KEY_API:
                    {
                        // A zero or null contact key is consumed here with nothing stored. Any
                        // other value breaks out of the switch and reaches base.parseCustom, which
                        // then handles it.
                        if (Convert.ToInt64(json.Parse(PRIMARY_CONTACT_KEY_API, null)) == 0)
                        {
                            return true;
                        }
                        break;
                    }
                case SECONDARY_CONTACT_KEY_API:
                    {
                        if (Convert.ToInt64(json.Parse(SECONDARY_CONTACT_KEY_API, null)) == 0)
                        {
                            return true;
                        }
                        break;
                    }
                case BUILDING_SYSTEM_KEY_API:
                    {
                        // Same rule as the building map key: values of 0 or less become -1.
                        var buildingSystemId = Convert.ToInt64(json.Parse(BUILDING_SYSTEM_KEY_API, null));
                        BuildingSystemId = buildingSystemId > 0 ? buildingSystemId : -1;
                        return true;
                    }
                case SENSOR_PROFILE_KEY_API:
                    {
                        // Non-positive profile keys collapse to -1.
                        var sensorProfileKey = Convert.ToInt64(json.Parse(SENSOR_PROFILE_KEY_API, null));
                        SensorProfileKey = sensorProfileKey > 0 ? sensorProfileKey : -1;
                        return true;
                    }
                case SENSOR_CONF_TEMPLATE_KEY_API:
                    {
                        // Non-positive template keys collapse to -1.
                        var sensorConfTemplateKey = Convert.ToInt64(json.Parse(SENSOR_CONF_TEMPLATE_KEY_API, null));
                        SensorConfTemplateKey = sensorConfTemplateKey > 0 ? sensorConfTemplateKey : -1;
                        return true;
                    }
                case ALLOW_SEND_DEVICE_NUMBER_API:
                    {
                        // The second argument is passed as the fallback to json.Parse.
                        AllowSendDeviceNumber = json.Parse(ALLOW_SEND_DEVICE_NUMBER_API, true);
                        return true;
                    }
                case DEVICE_NUMBER_API:
                    {
                        var deviceNumber = Convert.ToInt64(json.Parse(DEVICE_NUMBER_API, null));
                        // Unlike the key fields, 0 is kept as a valid device number; only negative
                        // values become -1.
                        DeviceNumber = deviceNumber >= 0 ? deviceNumber : -1;
                        return true;
                    }
                case RELAY_STATE_API:
                    {
                        // An empty value leaves RelayStatus unchanged. A name that is not a
                        // RelayStatus member makes Enum.Parse throw, which is caught and becomes
                        // UNKNOWN.
                        var s_v = json.Parse(RELAY_STATE_API) ?? string.Empty;
                        if (!string.IsNullOrEmpty(s_v))
                        {
                            try
                            {
                                this.RelayStatus = (RelayStatus)Enum.Parse(typeof(RelayStatus), s_v);
                            }
                            catch
                            {
                                this.RelayStatus = com.cyrodor.Access.Models.RelayStatus.UNKNOWN;
                            }
                        }
                        return true;
                    }
                case WIEGAND_OUTPUT_API:
                    {
                        // An empty value leaves WiegandOutput as it was; a name that fails
                        // Enum.Parse falls back to READER_WIEGAND_LINES.
                        var wiegand = json.Parse(WIEGAND_OUTPUT_API) ?? string.Empty;
                        if (!string.IsNullOrEmpty(wiegand))
                        {
                            try
                            {
                                this.WiegandOutput = (com.cyrodor.Access.Models.WiegandOutput)Enum.Parse(typeof(com.cyrodor.Access.Models.WiegandOutput), wiegand);
                            }
                            catch
                            {
                                this.WiegandOutput = com.cyrodor.Access.Models.WiegandOutput.READER_WIEGAND_LINES;
                            }
                        }
                        return true;
                    }
                case STATUS_API:
                    {
                        var s = json.Parse(STATUS_API) ?? string.Empty;
                        if (!string.IsNullOrEmpty(s))
                        {
                            try
                            {
                                // The one-letter codes map as F to Reset, P to Pending and T to
                                // Normal. Any other non-empty letter matches no case and leaves
                                // ReaderStatus unchanged.
                                switch (s)
                                {
                                    case "F":
                                        this.ReaderStatus = ReaderStatus.Reset;
                                        break;
                                    case "P":
                                        this.ReaderStatus = ReaderStatus.Pending;
                                        break;
                                    case "T":
                                        this.ReaderStatus = ReaderStatus.Normal;
                                        break;
                                }
                            }
                            catch
                            {
                                this.ReaderStatus = ReaderStatus.Reset;
                            }
                        }
                        return true;
                    }
            }
            // Keys not matched above, and non-zero contact keys, continue to the base class.
            return base.parseCustom(key, json);
        }

        protected override void parseList(string serverKey, JArray array)
        {
            // The base list handling runs first, so the reader-specific cases below see the same
            // array after the base class has processed it.
            base.parseList(serverKey, array);

            switch (serverKey)
            {
                case FIRMWARES_TO_UPDATE_API:
                    {
                        // Replaces the whole FirmwaresToUpdate list with Firmware objects built
                        // from the array.
                        FirmwaresToUpdate = this.genericParse<Firmware>(array);
                        break;
                    }
                case INLINE_IOT_DEVICE_OUTPUT_API:
                    {
                        // A null array leaves the existing InLineIotModuleOutput list in place.
                        // Otherwise a new list replaces the old one, so entries never accumulate
                        // across calls.
                        if (array != null)
                        {
                            InLineIotModuleOutput = new List<int>();
                            var count = array.Count;
                            for (var i = 0; i < count; i++)
                            {
                                // Each element is turned into text with braces stripped before
                                // integer conversion, so both 5 and "{5}" yield 5. Text that is
                                // still not an integer makes Convert.ToInt32 throw.
                                var rawKey = array[i].ToString().Replace("{", "").Replace("}", "");
                                InLineIotModuleOutput.Add(Convert.ToInt32(rawKey));
                            }
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        protected override JArray toJsonArray(string key)
        {
            switch (key)
            {
                // The outgoing key sends FirmwaresKeyToUpdate, a collection of keys, while
                // parseList reads full Firmware objects under FIRMWARES_TO_UPDATE_API; the two use
                // different keys and properties.
                case FIRMWARE_KEYS_TO_UPDATE_API:
                    {
                        // When the collection is null, the break leads to the base implementation
                        // instead of an empty array.
                        if(FirmwaresKeyToUpdate != null)
                        {
                            var jsonArray = new JArray();
                            foreach (var item in FirmwaresKeyToUpdate)
                            {
                                jsonArray.Add(item);
                            }
                            return jsonArray;
                        }
                        break;
                    }
                case INLINE_IOT_DEVICE_OUTPUT_API:
                    {
                        // This mirrors parseList for the same key, so a list read from the server
                        // is written back as plain integers; a null list defers to the base class.
                        if (InLineIotModuleOutput != null)
                        {
                            var jsonArray = new JArray();
                            foreach (var item in InLineIotModuleOutput)
                            {
                                jsonArray.Add(item);
                            }
                            return jsonArray;
                        }
                        break;
                    }
            }
            return base.toJsonArray(key);
        }
    }
}
