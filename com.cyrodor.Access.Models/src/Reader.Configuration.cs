using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        public RelayStatus RelayStatus { get => adt; set => adt = value; }
        public IList<Firmware> FirmwaresToUpdate { get => adu; set => adu = value; }
        public IList<long> FirmwaresKeyToUpdate { get => adv; set => adv = value; }
        public bool IsCasiOutput { get => adw; set => adw = value; }

        [DataMember(Name = "PRIMARY_CONTACT")]
        public User PrimaryContact { get => adx; set => adx = value; }

        [DataMember(Name = "SECONDARY_CONTACT")]
        public User SecondaryContact { get => ady; set => ady = value; }

        public ConfigSupportTags ConfigSupportTag { get => adz; set => adz = value; }

        public Configuration OneConfigData { get => aea; set => aea = value; }
        public ConfigSupportTags WifiConfigSupportTag { get => aeb; set => aeb = value; }
        public WifiAppConfig WifiOneConfigData { get => aec; set => aec = value; }
        /// <summary>
        /// Decoded Wi-Fi details are held in memory only and are not written by Newtonsoft.Json.
        /// </summary>
        [JsonIgnore]
        public DecodedWifiInfo WifiInfoData { get => aed; set => aed = value; }
        public ReaderStatus ReaderStatus
        { get => readerStatus;
            set
            {
                readerStatus = value;
                // Status mirrors ReaderStatus and is true only for ReaderStatus.Normal, so set
                // ReaderStatus rather than Status to keep the two in step.
                Status = (readerStatus == ReaderStatus.Normal);
            }
        }
        /// <summary>
        /// Derived on every read from SensorVersion.Sam.Serial. A missing SensorVersion, Sam or
        /// Serial gives the hex of an empty array instead of a null.
        /// </summary>
        public string SamVersionSerial { get => ByteHelper.ToHexString(SensorVersion?.Sam?.Serial ?? (new byte[] { }));
            // Assigned values are discarded, so the serial always reflects the current
            // SensorVersion.
            set
            {

            }
        }
        public long SensorProfileKey { get => aee; set => aee = value; }
        public long SensorConfTemplateKey { get => aef; set => aef = value; }
        public bool AllowSendDeviceNumber { get => aeg; set => aeg = value; }
        public long DeviceNumber { get => aeh; set => aeh = value; }
        public string ConfigProcessUuid { get => aei; set => aei = value; }
        /// <summary>
        /// The hardware, secure-module, factory, Wi-Fi profile and LED members below are also
        /// excluded from JSON, so they must be filled again after deserialization.
        /// </summary>
        [JsonIgnore]
        public HardwareInfoResponse HardwareInfo { get => aej; set => aej = value; }
        [JsonIgnore]
        public string CustomOSDP { get => aek; set => aek = value; }
        [JsonIgnore]
        public SensorVersion SensorVersion { get => ael; set => ael = value; }
        [JsonIgnore]
        public SamDetail SamDetail { get => aem; set => aem = value; }
        [JsonIgnore]
        public FactoryConfig FactoryConfig { get => aen; set => aen = value; }
        [JsonIgnore]
        public IList<WifiProfileModel> WifiProfiles { get => aeo; set => aeo = value; }
        [JsonIgnore]
        public bool IsUpdateLED { get => aep; set => aep = value; }
        [JsonIgnore]
        public bool IsEnableLED { get => aeq; set => aeq = value; }
        [JsonIgnore]
        public string ConnectedLEDState { get => aer; set => aer = value; }
        [JsonIgnore]
        public string PowerLEDState { get => aes; set => aes = value; }
        [JsonIgnore]
        public bool IsWifiEnterpriseChanged { get => aet; set => aet = value; }
        /// <summary>
        /// The client certificate text stays out of JSON output.
        /// </summary>
        [JsonIgnore]
        public string ClientCertString { get => aeu; set => aeu = value; }
    }
}
