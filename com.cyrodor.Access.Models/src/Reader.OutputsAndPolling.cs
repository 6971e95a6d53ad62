/*
 * Exposes a reader's output, radio, firmware and polling settings as properties over private
 * backing fields. Most are plain pass-throughs. TapInOutDistance and SensorType normalize what
 * they store, and Version also fills BLEVersion and HardwareType. Only InLineIotModuleOutput and
 * Version raise OnPropertyChanged, so binding to the other properties will not see their changes.
 */
using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib;
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        public List<int> InLineIotModuleOutput
        {
            get => _inLineIotModuleOutput;
            set
            {
                _inLineIotModuleOutput = value;
                // The notification uses a literal name, so renaming the property means updating
                // this string too.
                this.OnPropertyChanged("InLineIotModuleOutput");
            }
        }

        public WiegandOutput WiegandOutput
        {
            set => this.iWiegandOutput = value;
            get => this.iWiegandOutput;
        }

        public bool Status
        {
            set => this.iStatus = value;
            get => this.iStatus;
        }

        public int TxPower { get => iTxPower; set => iTxPower = value; }
        public sbyte AutoDisconnect { get => iAutoDisconnect; set => iAutoDisconnect = value; }

        /// <summary>
        /// Returns an empty string when TxPower holds the TX_POWER_NO_VALUE sentinel. Being
        /// derived, it is left out of JSON.
        /// </summary>
        [JsonIgnore]
        public string TxPowerText => TxPower != TX_POWER_NO_VALUE ? TxPower.ToString() : string.Empty;

        public TxPowerUnit TxPowerUnit { get => iTxPowerUnit; set => iTxPowerUnit = value; }
        public bool LeashingEnable { get => iLeashingEnable; set => iLeashingEnable = value; }
        public int TapInOutDistance
        {
            get => iTapInOutDistance;
            // Only 0, 1 or 2 is kept. Any other value, such as 5 or -1, is stored as 0.
            set => iTapInOutDistance = value < 3 && value >= 0 ? value : 0;
        }

        [IgnoreComparision]
        public int KeypadFormatType { get => iKeypadFormatType; set => iKeypadFormatType = value; }

        public ReaderType Type { get => iType; set => iType = value; }
        public SensorType SensorType
        {
            // A zero enum value is mapped to DOOR on both read and write, so the getter never
            // returns zero. For example, setting (SensorType)0 stores DOOR.
            get => sensorType != 0 ? sensorType : SensorType.DOOR;
            set => sensorType = value != 0 ? value : SensorType.DOOR;
        }
        [JsonIgnore]
        public int ReadInfoFailedAttempt { get => iReadInfoFailedAttempt; set => iReadInfoFailedAttempt = value; }
        public Version Version
        {
            get => iVersion;
            set
            {
                this.iVersion = value;
                if (iVersion != null)
                {
                    this.BLEVersion = iVersion.ToString();
                    HardwareType = iVersion.Revision;
                }
                OnPropertyChanged("Version");
            }
        }

        public long JitterFilterRange { get => iJitterFilterRange; set => iJitterFilterRange = value; }
        public int JitterFilterSample { get => iJitterFilterSample; set => iJitterFilterSample = value; }

        public string WiegandReaderType { get => iWiegandReaderType; set => iWiegandReaderType = value; }

        public string WifiMacAddress { get => iWifiMacAddress; set => iWifiMacAddress = value; }

        public WifiFirmware WifiFirmware { get => iWifiFirmware; set => iWifiFirmware = value; }

        public string WifiVersion { get => iWifiVersion; set => iWifiVersion = value; }

        public int PinMaxDaysStore { get => iPinMaxDaysStore; set => iPinMaxDaysStore = value; }

        [IgnoreComparision]
        public long OtpPin { get => iOtpPin; set => iOtpPin = value; }

        public bool AllowEmergencyKeypadAccess { get => iAllowEmergencyKeypadAccess; set => iAllowEmergencyKeypadAccess = value; }

        public IList<long> ExtenderConfiguration { get => iExtenderConfiguration; set => iExtenderConfiguration = value; }

        public StmChipType StmChipType { get => iStmChipType; set => iStmChipType = value; }

        public int MifareSectorsToRead { get => iMifareSectorsToRead; set => iMifareSectorsToRead = value; }

        /// <summary>
        /// ServerHost, AuthenToken, PollingApi and PollingInterval are stored exactly as given,
        /// with no checks here. Unlike DeviceId, they are included in JSON output.
        /// </summary>
        public string ServerHost { get => iServerHost; set => iServerHost = value; }

        public string AuthenToken { get => iAuthenToken; set => iAuthenToken = value; }

        public string PollingApi { get => iPollingApi; set => iPollingApi = value; }

        public int PollingInterval { get => iPollingInterval; set => iPollingInterval = value; }

        [JsonIgnore]
        public string DeviceId { get => iDeviceId; set => iDeviceId = value; }
    }
}
