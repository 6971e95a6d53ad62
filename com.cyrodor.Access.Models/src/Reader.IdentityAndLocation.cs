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
            get => zu;
            set => zu = value;
        }

        /// <summary>
        /// Helper Identifier for Ble device
        /// </summary>
        public string HelperIdentifier
        {
            get => zv;
            set => zv = value;
        }

        /// <summary>
        /// Gets or sets the ExtenderReaderData
        /// </summary>
        public string ExtenderReaderData
        {
            get => zw;
            set => zw = value;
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
            get => zx;
            set => zx = value;
        }

        /// <summary>
        /// Gets or sets the LastConfigTime
        /// </summary>
        public long LastConfigTime
        {
            get => zy;
            set => zy = value;
        }

        /// <summary>
        /// Gets or sets the OldConfigTime
        /// </summary>
        public long OldConfigTime
        {
            get => zz;
            set => zz = value;
        }

        /// <summary>
        /// Gets or sets the PeripheralId
        /// </summary>
        [JsonIgnore]
        public int PeripheralId
        {
            get => aaa;
            set => aaa = value;
        }

        /// <summary>
        /// Gets or sets the ResponseMode
        /// </summary>
        [JsonIgnore]
        public ResponseUIType ResponseMode
        { 
            // Read access is private so callers go through GetResponseUiType, which picks between
            // this mode and the helper's.
            private get => aab; 
            set => aab = value; 
        }

        /// <summary>
        /// Gets or sets the HelperResponseMode
        /// </summary>
        [JsonIgnore]
        public ResponseUIType HelperResponseMode
        {
            get => aac;
            set => aac = value;
        }

        /// <summary>
        /// Gets or sets the lastseenByWhichMobile
        /// </summary>
        public long LastSeeByWhichMobile
        {
            get => aad;
            set => aad = value;
        }

        /// <summary>
        /// Gets the Latitude
        /// </summary>
        public double LastSeeLatitude
        {
            get => aae;
            set => aae = value;
        }

        /// <summary>
        /// Gets or sets the Longtitude
        /// </summary>
        public double LastSeeLongtitude
        {
            get => aaf;
            set => aaf = value;
        }

        /// <summary>
        /// Gets or sets the Altitude
        /// </summary>
        public double LastSeeAltitude
        {
            get => aag;
            set => aag = value;
        }
        
        /// <summary>
        /// Gets or sets the LastSeeTime
        /// </summary>
        public DateTime LastSeeTime
        {
            get => aah;
            set => aah = value;
        }

        /// <summary>
        /// Gets the Latitude
        /// </summary>
        public double LocationInstalledLatitude
        {
            get => aai;
            set => aai = value;
        }

        /// <summary>
        /// Gets or sets the Longtitude
        /// </summary>
        public double LocationInstalledLongtitude
        {
            get => aaj;
            set => aaj = value;
        }

        /// <summary>
        /// Gets or sets the Altitude
        /// </summary>
        public double LocationInstalledAltitude
        {
            get => aak;
            set => aak = value;
        }

        /// <summary>
        /// Gets the Latitude
        /// </summary>
        public double LocationLatitude
        {
            get => aal;
            set => aal = value;
        }

        /// <summary>
        /// Gets or sets the Longtitude
        /// </summary>
        public double LocationLongtitude
        {
            get => aam;
            set => aam = value;
        }

        /// <summary>
        /// Gets or sets the Altitude
        /// </summary>
        public double LocationAltitude
        {
            get => aan;
            set => aan = value;
        }

        /// <summary>
        /// Gets or sets the Imei of LTE module used for connecting to a reader
        /// </summary>
        public string LTEImei
        {
            get => aao;
            set => aao = value;
        }

        /// <summary>
        /// Gets or sets the LTE module firmware version
        /// </summary>
        public string LTEVersion
        {
            get => aap;
            set => aap = value;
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
                        case string text1 when !String.IsNullOrEmpty(text1):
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
            get => aaq;
            set => aaq = value;
        }

        #endregion
    }
}
