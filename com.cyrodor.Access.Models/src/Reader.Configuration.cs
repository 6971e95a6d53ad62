/*
 * Holds a reader's configuration, firmware, contact, Wi-Fi and LED settings as properties that
 * wrap i-prefixed backing fields, mostly with no logic of their own. Two members derive values:
 * setting ReaderStatus also sets Status, and SamVersionSerial builds its text from SensorVersion.
 * Members marked JsonIgnore are left out when Json.NET serializes a Reader. That includes hardware
 * info, SAM details, Wi-Fi profiles, LED state and the client certificate string.
 */
using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        public RelayStatus RelayStatus { get => iRelayStatus; set => iRelayStatus = value; }
        public IList<Firmware> FirmwaresToUpdate { get => iFirmwaresToUpdate; set => iFirmwaresToUpdate = value; }
        public IList<long> FirmwaresKeyToUpdate { get => iFirmwaresKeyToUpdate; set => iFirmwaresKeyToUpdate = value; }
        public bool IsCasiOutput { get => iIsCasiOutput; set => iIsCasiOutput = value; }

        /// <summary>
        /// The DataMember names give serializers that honor this attribute fixed keys for the two
        /// contacts instead of the property names.
        /// </summary>
        [DataMember(Name = "PRIMARY_CONTACT")]
        public User PrimaryContact { get => iPrimaryContact; set => iPrimaryContact = value; }

        [DataMember(Name = "SECONDARY_CONTACT")]
        public User SecondaryContact { get => iSecondaryContact; set => iSecondaryContact = value; }

        public ConfigSupportTags ConfigSupportTag { get => iConfigSupportTag; set => iConfigSupportTag = value; }

        public Configuration OneConfigData { get => iOneConfigData; set => iOneConfigData = value; }
        public ConfigSupportTags WifiConfigSupportTag { get => iWifiConfigSupportTag; set => iWifiConfigSupportTag = value; }
        public WifiAppConfig WifiOneConfigData { get => iWifiOneConfigData; set => iWifiOneConfigData = value; }
        [JsonIgnore]
        public DecodedWifiInfo WifiInfoData { get => iWifiInfoData; set => iWifiInfoData = value; }
        /// <summary>
        /// Each assignment rewrites Status, so Status follows the last value set here. Normal gives
        /// true and any other status gives false. A later direct write to Status is not undone by
        /// this setter.
        /// </summary>
        public ReaderStatus ReaderStatus
        { get => readerStatus;
            set
            {
                readerStatus = value;
                Status = (readerStatus == ReaderStatus.Normal);
            }
        }
        /// <summary>
        /// The hex text is rebuilt from SensorVersion.Sam.Serial on every read. If SensorVersion,
        /// Sam or Serial is null, an empty byte array is converted instead. The setter body is
        /// empty, so assigned values are discarded.
        /// </summary>
        public string SamVersionSerial { get => ByteHelper.ToHexString(SensorVersion?.Sam?.Serial ?? (new byte[] { }));
            set
            {

            }
        }
        public long SensorProfileKey { get => iSensorProfileKey; set => iSensorProfileKey = value; }
        public long SensorConfTemplateKey { get => iSensorConfTemplateKey; set => iSensorConfTemplateKey = value; }
        public bool AllowSendDeviceNumber { get => iAllowSendDeviceNumber; set => iAllowSendDeviceNumber = value; }
        public long DeviceNumber { get => iDeviceNumber; set => iDeviceNumber = value; }
        public string ConfigProcessUuid { get => iConfigProcessUuid; set => iConfigProcessUuid = value; }
        [JsonIgnore]
        public HardwareInfoResponse HardwareInfo { get => iHardwareInfo; set => iHardwareInfo = value; }
        [JsonIgnore]
        public string CustomOSDP { get => iCustomOSDP; set => iCustomOSDP = value; }
        /// <summary>
        /// SensorVersion is excluded from JSON but SamVersionSerial is not, so the serial's hex
        /// text still appears in JSON output while its source object does not.
        /// </summary>
        [JsonIgnore]
        public SensorVersion SensorVersion { get => iSensorVersion; set => iSensorVersion = value; }
        [JsonIgnore]
        public SamDetail SamDetail { get => iSamDetail; set => iSamDetail = value; }
        [JsonIgnore]
        public FactoryConfig FactoryConfig { get => iFactoryConfig; set => iFactoryConfig = value; }
        [JsonIgnore]
        public IList<WifiProfileModel> WifiProfiles { get => iWifiProfiles; set => iWifiProfiles = value; }
        [JsonIgnore]
        public bool IsUpdateLED { get => iIsUpdateLED; set => iIsUpdateLED = value; }
        [JsonIgnore]
        public bool IsEnableLED { get => iIsEnableLED; set => iIsEnableLED = value; }
        [JsonIgnore]
        public string ConnectedLEDState { get => iConnectedLEDState; set => iConnectedLEDState = value; }
        [JsonIgnore]
        public string PowerLEDState { get => iPowerLEDState; set => iPowerLEDState = value; }
        [JsonIgnore]
        public bool IsWifiEnterpriseChanged { get => iIsWifiEnterpriseChanged; set => iIsWifiEnterpriseChanged = value; }
        [JsonIgnore]
        public string ClientCertString { get => iClientCertString; set => iClientCertString = value; }
    }
}
