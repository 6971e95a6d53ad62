/*
 * Holds a reader's OSDP, MQTT, firmware-update, virtual-wallet, bit-transformation and LED colour
 * settings, mostly as plain pass-through properties over backing fields. Two string properties,
 * MqttConnectionStatus and PollingType, also parse their text into enum-typed companion
 * properties, so the text and enum forms agree only when set through the string. JsonIgnore keeps
 * install mode and wallet credentials out of Newtonsoft JSON output.
 */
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
        public string HidRouterVersion { get => iHidRouterVersion; set => iHidRouterVersion = value; }
        public string HidSamVersion { get => iHidSamVersion; set => iHidSamVersion = value; }
        public long BuildingSystemId { get => iBuildingSystemId; set => iBuildingSystemId = value; }
        public OSDPConf OsdpConfiguration
        {
            get => iOsdpConfiguration;
            set
            {
                iOsdpConfiguration = value;
            }
        }



        /// <summary>
        /// Left out of Newtonsoft JSON, so this flag does not survive a serialize/deserialize round
        /// trip and reads false afterwards.
        /// </summary>
        [JsonIgnore]
        public bool isOsdpInstallMode { get => iIsOsdpInstallMode; set => iIsOsdpInstallMode = value; }

        /// <summary>
        /// Also left out of Newtonsoft JSON, so deserialized readers come back with this value
        /// null.
        /// </summary>
        [JsonIgnore]
        [IgnoreComparisionAttribute]
        public string VirtualWalletCredentials
        {
            get => iVirtualWalletCredentials;
            set
            {
                iVirtualWalletCredentials = value;
            }
        }
        public string VirtualWalletEncryptionKey
        {
            get => iVirtualWalletEncryptionKey;
            set
            {
                iVirtualWalletEncryptionKey = value;
            }
        }


        public long PhoneAuthenticationTimestamp { get => iPhoneAuthenticationTimestamp; set => iPhoneAuthenticationTimestamp = value; }
        public IList<TransformationAlgorithm> TransformationAlgorithms { get => iTransformationAlgorithms; set => iTransformationAlgorithms = value; }

        public bool EnableBitTransform { get => iEnableBitTransform; set => iEnableBitTransform = value; }

        public string MqttConnectionStatus
        {
            get
            {
                return mqttConnectionStatus;
            }
            set
            {
                // The raw text is stored before parsing, so an unknown name such as "Foo" stays
                // stored even though Enum.Parse then throws ArgumentException. A numeric string
                // such as "7" parses to value 7 whether or not that value is defined.
                mqttConnectionStatus = value;

                // On null the enum keeps its previous value instead of being reset.
                if (mqttConnectionStatus == null)
                    return;

                ConnectionStatusOfMqtt = (MqttConnectionStatus)Enum.Parse(typeof(MqttConnectionStatus), mqttConnectionStatus);
            }
        }
        /// <summary>
        /// Setting this directly does not update the MqttConnectionStatus string.
        /// </summary>
        public MqttConnectionStatus ConnectionStatusOfMqtt { get => iConnectionStatusOfMqtt; set => iConnectionStatusOfMqtt = value; }
        public string ReaderUpdateConfigStatus { get => iReaderUpdateConfigStatus; set => iReaderUpdateConfigStatus = value; }

        public string OsdpScbk { get => iOsdpScbk; set => iOsdpScbk = value; }

        public string ServerConfigApi { get => iServerConfigApi; set => iServerConfigApi = value; }

        public DateTime StartTimeUpdateFirmware { get => iStartTimeUpdateFirmware; set => iStartTimeUpdateFirmware = value; }
        public string DeviceName { get => iDeviceName; set => iDeviceName = value; }

        public bool OsdpSecureChannel { get => iOsdpSecureChannel; set => iOsdpSecureChannel = value; }

        public string PollingType
        {
            get => pollingType; set
            {
                // Repeating the current value skips the parse. Null to null is a no-op, but
                // non-null to null reaches Enum.Parse, which throws ArgumentNullException.
                if (string.Equals(pollingType, value)) return;

                pollingType = value;
                // If the parse throws, pollingType is already updated, so setting the same text
                // again returns early and ReaderPollingType keeps its old value.
                ReaderPollingType = (ReaderPollingType)Enum.Parse(typeof(ReaderPollingType), pollingType);
            }
        }

        public string DeviceUdid { get => iDeviceUdid; set => iDeviceUdid = value; }


        public DateTime EndTimeUpdateFirmware { get => iEndTimeUpdateFirmware; set => iEndTimeUpdateFirmware = value; }
        public DateTime EnrollmentTime { get => iEnrollmentTime; set => iEnrollmentTime = value; }
        public DateTime LastPollingTime { get => iLastPollingTime; set => iLastPollingTime = value; }
        public long OsdpDeviceId { get => iOsdpDeviceId; set => iOsdpDeviceId = value; }

        /// <summary>
        /// Serializers that honour DataMember names use LOGO_USED as this property's key.
        /// </summary>
        [DataMember(Name = "LOGO_USED")]
        public bool LogoUsed { get => iLogoUsed; set => iLogoUsed = value; }


        /// <summary>
        /// Setting this directly does not update the PollingType string.
        /// </summary>
        public ReaderPollingType ReaderPollingType { get => readerPollingType; set => readerPollingType = value; }
        /// <summary>
        /// Colours are free text and nothing here checks their format.
        /// </summary>
        public string IdleColor { get => iIdleColor; set => iIdleColor = value; }
        public string CardReadColor { get => iCardReadColor; set => iCardReadColor = value; }
        public string HostControlledColor { get => iHostControlledColor; set => iHostControlledColor = value; }

        public bool IsSupportSTF { get => iIsSupportSTF; set => iIsSupportSTF = value; }

        public bool IsSWDKConfigured { get => iIsSWDKConfigured; set => iIsSWDKConfigured = value; }
    }
}
