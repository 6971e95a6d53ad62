using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using Cyrodor.SafeAccess.CardSimLib.Proto.BitTransformation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        public string HidRouterVersion { get => acq; set => acq = value; }
        public string HidSamVersion { get => acr; set => acr = value; }
        public long BuildingSystemId { get => acs; set => acs = value; }
        public OSDPConf OsdpConfiguration
        {
            get => act;
            set
            {
                act = value;
            }
        }



        /// <summary>
        /// Kept out of the JSON form, so this flag is lost on every round trip.
        /// </summary>
        [JsonIgnore]
        public bool isOsdpInstallMode { get => acu; set => acu = value; }

        /// <summary>
        /// Excluded from JSON and from equality comparison, unlike VirtualWalletEncryptionKey
        /// below, which is serialized.
        /// </summary>
        [JsonIgnore]
        [IgnoreComparisionAttribute]
        public string VirtualWalletCredentials
        {
            get => acv;
            set
            {
                acv = value;
            }
        }
        public string VirtualWalletEncryptionKey
        {
            get => acw;
            set
            {
                acw = value;
            }
        }


        public long PhoneAuthenticationTimestamp { get => acx; set => acx = value; }
        public IList<TransformationAlgorithm> TransformationAlgorithms { get => acy; set => acy = value; }

        public bool EnableBitTransform { get => acz; set => acz = value; }

        public string MqttConnectionStatus
        {
            get
            {
                return mqttConnectionStatus;
            }
            set
            {
                mqttConnectionStatus = value;

                if (mqttConnectionStatus == null)
                    return;

                // A null status is stored but leaves ConnectionStatusOfMqtt at its previous value.
                // A name that is not a MqttConnectionStatus member makes Enum.Parse throw after
                // the string has already been stored, so the two properties disagree.
                ConnectionStatusOfMqtt = (MqttConnectionStatus)Enum.Parse(typeof(MqttConnectionStatus), mqttConnectionStatus);
            }
        }
        public MqttConnectionStatus ConnectionStatusOfMqtt { get => ada; set => ada = value; }
        public string ReaderUpdateConfigStatus { get => adb; set => adb = value; }

        public string OsdpScbk { get => adc; set => adc = value; }

        public string ServerConfigApi { get => ade; set => ade = value; }

        public DateTime StartTimeUpdateFirmware { get => adf; set => adf = value; }
        public string DeviceName { get => adg; set => adg = value; }

        public bool OsdpSecureChannel { get => adh; set => adh = value; }

        public string PollingType
        {
            get => pollingType; set
            {
                // Assigning the same string again skips the parse, so ReaderPollingType is not
                // overwritten by a repeat value.
                if (string.Equals(pollingType, value)) return;

                pollingType = value;
                // Parsing is case-sensitive and throws on null, empty or unknown names, after
                // pollingType already holds the new value.
                ReaderPollingType = (ReaderPollingType)Enum.Parse(typeof(ReaderPollingType), pollingType);
            }
        }

        public string DeviceUdid { get => adi; set => adi = value; }


        public DateTime EndTimeUpdateFirmware { get => adj; set => adj = value; }
        public DateTime EnrollmentTime { get => adk; set => adk = value; }
        public DateTime LastPollingTime { get => adl; set => adl = value; }
        public long OsdpDeviceId { get => adm; set => adm = value; }

        /// <summary>
        /// The LOGO_USED name applies only to serializers that read DataMember; Newtonsoft.Json
        /// honours it only when the class carries DataContract.
        /// </summary>
        [DataMember(Name = "LOGO_USED")]
        public bool LogoUsed { get => adn; set => adn = value; }


        /// <summary>
        /// Setting this directly does not update PollingType, so the string and the enum can
        /// diverge.
        /// </summary>
        public ReaderPollingType ReaderPollingType { get => readerPollingType; set => readerPollingType = value; }
        public string IdleColor { get => ado; set => ado = value; }
        public string CardReadColor { get => adp; set => adp = value; }
        public string HostControlledColor { get => adq; set => adq = value; }

        public bool IsSupportSTF { get => adr; set => adr = value; }

        public bool IsSWDKConfigured { get => ads; set => ads = value; }
    }
}
