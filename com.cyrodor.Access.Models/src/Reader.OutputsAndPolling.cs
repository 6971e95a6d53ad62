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
                // Each assignment raises a change notice, even when the same list is set again;
                // changes made inside the list raise none.
                _inLineIotModuleOutput = value;
                this.OnPropertyChanged("InLineIotModuleOutput");
            }
        }

        public WiegandOutput WiegandOutput
        {
            set => this.abp = value;
            get => this.abp;
        }

        public bool Status
        {
            set => this.abq = value;
            get => this.abq;
        }

        public int TxPower { get => abr; set => abr = value; }
        public sbyte AutoDisconnect { get => abs; set => abs = value; }

        [JsonIgnore]
        public string TxPowerText => TxPower != TX_POWER_NO_VALUE ? TxPower.ToString() : string.Empty;

        public TxPowerUnit TxPowerUnit { get => abt; set => abt = value; }
        public bool LeashingEnable { get => abu; set => abu = value; }
        public int TapInOutDistance
        {
            get => iTapInOutDistance;
            // Any value outside 0..2 is stored as 0, so setting 5 or -1 leaves the distance at 0
            // rather than clamping to 2.
            set => iTapInOutDistance = value < 3 && value >= 0 ? value : 0;
        }

        [IgnoreComparision]
        public int KeypadFormatType { get => abv; set => abv = value; }

        public ReaderType Type { get => abw; set => abw = value; }
        public SensorType SensorType
        {
            // A zero enum value reads back as DOOR, so a default-initialised or zero-deserialised
            // reader always reports a door sensor.
            get => sensorType != 0 ? sensorType : SensorType.DOOR;
            // Zero is replaced with DOOR on write as well, so the backing field never keeps zero
            // once this setter has run.
            set => sensorType = value != 0 ? value : SensorType.DOOR;
        }
        [JsonIgnore]
        public int ReadInfoFailedAttempt { get => abx; set => abx = value; }
        public Version Version
        {
            get => iVersion;
            set
            {
                // On null, BLEVersion and HardwareType keep their earlier values; only the version
                // itself is cleared.
                this.iVersion = value;
                if (iVersion != null)
                {
                    this.BLEVersion = iVersion.ToString();
                    HardwareType = iVersion.Revision;
                }
                OnPropertyChanged("Version");
            }
        }

        public long JitterFilterRange { get => aby; set => aby = value; }
        public int JitterFilterSample { get => abz; set => abz = value; }

        public string WiegandReaderType { get => aca; set => aca = value; }

        public string WifiMacAddress { get => acb; set => acb = value; }

        public WifiFirmware WifiFirmware { get => acd; set => acd = value; }

        public string WifiVersion { get => ace; set => ace = value; }

        public int PinMaxDaysStore { get => acf; set => acf = value; }

        [IgnoreComparision]
        public long OtpPin { get => acg; set => acg = value; }

        public bool AllowEmergencyKeypadAccess { get => ach; set => ach = value; }

        public IList<long> ExtenderConfiguration { get => aci; set => aci = value; }

        public StmChipType StmChipType { get => acj; set => acj = value; }

        public int MifareSectorsToRead { get => ack; set => ack = value; }

        public string ServerHost { get => acl; set => acl = value; }

        public string AuthenToken { get => acm; set => acm = value; }

        public string PollingApi { get => acn; set => acn = value; }

        public int PollingInterval { get => aco; set => aco = value; }

        [JsonIgnore]
        public string DeviceId { get => acp; set => acp = value; }
    }
}
