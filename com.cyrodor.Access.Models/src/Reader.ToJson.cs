/*
 * Writes Reader fields into a JSON object one API key at a time, reformatting, encoding or leaving
 * out values that need special handling, and passes every other key to the base class. Returning
 * true tells the caller the key was handled. For the contact keys and the default branch, the base
 * class's return value is passed through instead.
 */
using System;
using System.Linq;
using com.cyrodor.Access.CoreUtils;

using System.IO;
using ProtoBuf;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using Newtonsoft.Json.Linq;
namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        /// <summary>
        /// Keys whose value is absent, such as zero ids or zero coordinates, write nothing but
        /// still return true, so the base class never writes them either.
        /// </summary>
        protected override bool toJsonCustom(string key, JObject json)
        {
            switch (key)
            {
                case CO_ORDINATE_API: 
                    // Both coordinates must be nonzero; a point with either at zero is left out.
                    // Invariant formatting keeps the decimal separator a period, so 1.5 and 2
                    // become "1.5;2" in any culture.
                    if (CoOrdinateX != 0 && CoOrdinateY != 0)
                        json.Put(CO_ORDINATE_API, FormattableString.Invariant($"{CoOrdinateX};{CoOrdinateY}"));
                    break;
                case LAST_SEE_WHERE_API: 
                    json.Put(LAST_SEE_WHERE_API, GetLastSeeLocation());
                    break;
                case LOCATION_API: 
                    json.Put(LOCATION_API, GetLocation());
                    break;
                case LOCATION_INSTALLED_API: 
                    json.Put(LOCATION_INSTALLED_API, GetInstalledLocation());
                    break;
                case PRIMARY_CONTACT_KEY_API:
                    if (PrimaryContactID != 0)
                        return base.toJsonCustom(key, json);
                    break;
                case SECONDARY_CONTACT_KEY_API:
                    if (SecondaryContactID != 0)
                        return base.toJsonCustom(key, json);
                    break;
                case STATUS_API:
                    var status = "T";
                    // The default enum value maps to "T", Pending to "P", and any other status to
                    // "F".
                    if (ReaderStatus != default(ReaderStatus))
                        status = ReaderStatus == ReaderStatus.Pending ? "P" : "F";
                    json.Put(STATUS_API, status);
                    break;
                case WIEGAND_OUTPUT_API:
                    json.Put(key, WiegandOutput.ToString());
                    break;
                // Handled with no output, which keeps the base class from writing the relay state.
                case RELAY_STATE_API:
                    break;
                case TX_POWER_API:
                    // The TX_POWER_NO_VALUE sentinel writes an empty string; otherwise value and
                    // unit are joined by a space.
                    var power = TxPower == TX_POWER_NO_VALUE ? "" : $"{TxPower} {TxPowerUnit}";
                    json.Put(key, power);
                    break;
                case TYPE_API:
                    json.Put(key, ReaderTypeConverter.To(Type));
                    break;
                case BUILDING_SYSTEM_KEY_API:
                    if (BuildingSystemId > 0)
                        json.Put(key, BuildingSystemId);
                    break;
                case AUTO_DISCONNECT_API:
                    json.Put(key, AutoDisconnect.ToString());
                    break;
                case CONFIGURATIONS_API:
                    // OneConfigData is serialized with protobuf-net into a memory stream and sent
                    // as Base64 text; the Wi-Fi branch below does the same with WifiOneConfigData.
                    var configurationData = new System.IO.MemoryStream();
                    Serializer.Serialize(configurationData, OneConfigData);
                    var bytes = configurationData.ToArray();
                    json.Put(key, Convert.ToBase64String(bytes));
                    break;
                case WIFI_CONFIGURATIONS_API:
                    var wifiConfigurationData = new System.IO.MemoryStream();
                    Serializer.Serialize(wifiConfigurationData, WifiOneConfigData);
                    var wifiBytes = wifiConfigurationData.ToArray();
                    json.Put(key, Convert.ToBase64String(wifiBytes));
                    break;
                case SENSOR_PROFILE_KEY_API:
                    if (SensorProfileKey > 0)
                        json.Put(key , SensorProfileKey);
                    break;
                case SENSOR_CONF_TEMPLATE_KEY_API:
                    if (SensorConfTemplateKey > 0)
                        json.Put(key, SensorConfTemplateKey);
                    break;
                case ALLOW_SEND_DEVICE_NUMBER_API:
                    json.Put(key, AllowSendDeviceNumber);
                    break;
                case DEVICE_NUMBER_API:
                    // Zero is written as a valid device number here, unlike the ids above, which
                    // must be greater than zero.
                    if (DeviceNumber >= 0)
                        json.Put(key, DeviceNumber);
                    break;
                default: return base.toJsonCustom(key, json);
            }
            return true;
        }

        // Implement interface HasParent
        public long GetParentID()
        {
            // The card system id serves as this reader's parent for HasParent.
            return CardSystemID;
        }
    }
}
