using System;
using System.Text;
using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using com.cyrodor.Access.Models.ModelsExtension;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Defines the <see cref="Reader" />
    /// </summary>
    public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the Identifier
        /// </summary>
        public string Identifier
        {
            get => iIdentifier;
            set => iIdentifier = value;
        }

        /// <summary>
        /// Helper Identifier for Ble device
        /// </summary>
        public string HelperIdentifier
        {
            get => iHelperIdentifier;
            set => iHelperIdentifier = value;
        }

        /// <summary>
        /// Gets or sets the ExtenderReaderData
        /// </summary>
        public string ExtenderReaderData
        {
            get => iExtenderReaderData;
            set => iExtenderReaderData = value;
        }

        /// <summary>
        /// Check if this reader has a serial other than the default one
        /// </summary>
        [JsonIgnore]
        public bool Installed => !(String.IsNullOrEmpty(Serial) || String.Equals(Serial, DEFAULT_SERIAL));

        /// <summary>
        /// Gets or sets the LastChange
        /// </summary>
        public DateTime LastChange
        {
            get => lastChange;
            set => lastChange = value;
        }

        /// <summary>
        /// Gets or sets the LastConfigTime
        /// </summary>
        public long LastConfigTime
        {
            get => iLastConfigTime;
            set => iLastConfigTime = value;
        }

        /// <summary>
        /// Gets or sets the OldConfigTime
        /// </summary>
        public long OldConfigTime
        {
            get => iOldConfigTime;
            set => iOldConfigTime = value;
        }

        /// <summary>
        /// Gets or sets the PeripheralId
        /// </summary>
        [JsonIgnore]
        public int PeripheralId
        {
            get => iPeripheralId;
            set => iPeripheralId = value;
        }

        /// <summary>
        /// Gets or sets the ResponseMode
        /// </summary>
        [JsonIgnore]
        public ResponseUIType ResponseMode
        { 
            // Read access is private so callers go through GetResponseUiType, which picks between
            // this mode and the helper's.
            private get => iResponseMode; 
            set => iResponseMode = value; 
        }

        /// <summary>
        /// Gets or sets the HelperResponseMode
        /// </summary>
        [JsonIgnore]
        public ResponseUIType HelperResponseMode
        {
            get => iHelperResponseMode;
            set => iHelperResponseMode = value;
        }

        /// <summary>
        /// Gets or sets the lastseenByWhichMobile
        /// </summary>
        public long LastSeeByWhichMobile
        {
            get => lastSeeByWhichMobile;
            set => lastSeeByWhichMobile = value;
        }

        /// <summary>
        /// Gets the Latitude
        /// </summary>
        public double LastSeeLatitude
        {
            get => iLastSeeLatitude;
            set => iLastSeeLatitude = value;
        }

        /// <summary>
        /// Gets or sets the Longtitude
        /// </summary>
        public double LastSeeLongtitude
        {
            get => iLastSeeLongtitude;
            set => iLastSeeLongtitude = value;
        }

        /// <summary>
        /// Gets or sets the Altitude
        /// </summary>
        public double LastSeeAltitude
        {
            get => iLastSeeAltitude;
            set => iLastSeeAltitude = value;
        }
        
        /// <summary>
        /// Gets or sets the LastSeeTime
        /// </summary>
        public DateTime LastSeeTime
        {
            get => iLastSeeTime;
            set => iLastSeeTime = value;
        }

        /// <summary>
        /// Gets the Latitude
        /// </summary>
        public double LocationInstalledLatitude
        {
            get => iLocationInstalledLatitude;
            set => iLocationInstalledLatitude = value;
        }

        /// <summary>
        /// Gets or sets the Longtitude
        /// </summary>
        public double LocationInstalledLongtitude
        {
            get => iLocationInstalledLongtitude;
            set => iLocationInstalledLongtitude = value;
        }

        /// <summary>
        /// Gets or sets the Altitude
        /// </summary>
        public double LocationInstalledAltitude
        {
            get => iLocationInstalledAltitude;
            set => iLocationInstalledAltitude = value;
        }

        /// <summary>
        /// Gets the Latitude
        /// </summary>
        public double LocationLatitude
        {
            get => iLocationLatitude;
            set => iLocationLatitude = value;
        }

        /// <summary>
        /// Gets or sets the Longtitude
        /// </summary>
        public double LocationLongtitude
        {
            get => iLocationLongtitude;
            set => iLocationLongtitude = value;
        }

        /// <summary>
        /// Gets or sets the Altitude
        /// </summary>
        public double LocationAltitude
        {
            get => iLocationAltitude;
            set => iLocationAltitude = value;
        }

        /// <summary>
        /// Gets or sets the Imei of LTE module used for connecting to a reader
        /// </summary>
        public string LTEImei
        {
            get => iLTEImei;
            set => iLTEImei = value;
        }

        /// <summary>
        /// Gets or sets the LTE module firmware version
        /// </summary>
        public string LTEVersion
        {
            get => iLTEVersion;
            set => iLTEVersion = value;
        }

        /// <summary>
        /// A way to simply get the UI response of device either from advertising or local LTE peripheral
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public ResponseUIType GetResponseUiType(string guid)
        {
            switch (guid)
            {
                // An empty or null guid has no helper to match, so the reader's own response mode
                // is used.
                case string empty when String.IsNullOrEmpty(empty):
                    return ResponseMode;
                // Only an exact, case-sensitive match on the helper identifier selects the
                // helper's response mode; any other guid falls back to the reader's own mode.
                case string guidGen when HelperIdentifier != null && HelperIdentifier.Equals(guidGen):
                    return HelperResponseMode;
                default:
                    return ResponseMode;
            }
        }

        /// <summary>
        /// The Card System ID the readerId is using
        /// </summary>
        public int CardSystemIdFromSerial
        {
            get => iCardSystemIdFromSerial;
            set => iCardSystemIdFromSerial = value;
        }

        /// <summary>
        /// The reader id part taken from the serial, alongside CardSystemIdFromSerial.
        /// </summary>
        public int ReaderIdFromSerial
        {
            get => iReaderIdFromSerial;
            set => iReaderIdFromSerial = value;
        }

        /// <summary>
        /// Display name of the reader, derived on demand when none has been set.
        /// </summary>
        public string Name
        {
            get
            {
                if (iName != null)
                {
                    return iName;
                }
                else
                {
                    // Lazily derives and caches the name from Serial and FullAdvertisedName on
                    // first read, so later changes to either are not reflected until Name is set
                    // to null again. Because FullAdvertisedName never returns empty, the
                    // derivation always receives a non-empty advertised name.
                    return iName = SimplyReaderName(this.Serial, this.FullAdvertisedName);
                }
            }
            set
            {
                // Null or empty is stored as given; only a non-empty value is normalized. Setting
                // null clears the cache so the next read derives the name again, while an empty
                // string is kept and returned as is.
                iName = String.IsNullOrEmpty(value) ? value : value.NormalizeReaderName();
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// User-chosen name, mirrored into the reader's configuration data when present.
        /// </summary>
        public string FriendlyName
        {
            get => iFriendlyName;
            set
            {
                iFriendlyName = value;
                // Without configuration data only the local field changes; a later assignment of
                // configuration data does not pick up the friendly name set earlier.
                if (OneConfigData != null)
                {
                    switch (iFriendlyName)
                    {
                        case string name when !String.IsNullOrEmpty(name):
                            // The friendly name is written into the reader configuration as
                            // Windows-1252 bytes, one byte per character. Characters outside that
                            // code page cannot round-trip, and on .NET Core based runtimes code
                            // page 1252 needs an encoding provider registered or GetEncoding
                            // throws.
                            OneConfigData.friendlyName = Encoding.GetEncoding(1252).GetBytes(iFriendlyName);
                            break;
                        default:
                            // A null or empty friendly name clears the configured value rather
                            // than writing zero bytes.
                            OneConfigData.friendlyName = null;
                            break;
                    }
                }
                
                // Change notification is raised even when the value is unchanged and whether or
                // not the configuration was updated.
                OnPropertyChanged(nameof(FriendlyName));
            }
        }

        public string FullAdvertisedName
        {
            // Reads never return null or empty: an unset advertised name falls back to
            // UNKNOW_DEVICE_NAME, which also feeds the derived Name.
            get => !String.IsNullOrEmpty(iFullAdvertisedName) ? iFullAdvertisedName : UNKNOW_DEVICE_NAME;
            set {
                iFullAdvertisedName = value;
                OnPropertyChanged(nameof(FullAdvertisedName));
            }
        }
        [JsonIgnore]
        public DateTime LastAntipassbackTime
        {
            get => iLastAntipassbackTime;
            set => iLastAntipassbackTime = value;
        }

        #endregion
    }
}
