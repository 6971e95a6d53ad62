/*
 * Holds one device's record: activation, login and last-used times, license and user keys, the
 * linked core device and status fields. fieldMap extends the base map so that each API field name
 * points at the property holding it. CheckFormat validates LicenseUUID by the lengths of its
 * dash-separated parts. GetDeviceStatus turns the single-letter Status into an enum, and
 * GetAppPackage parses the package name of the linked CoreDevice. SetTime takes LastLoginDateTime
 * as the time reference and records an uptime reading with it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using com.cyrodor.Access.CoreUtils;

namespace com.cyrodor.Access.Models
{
    public class DeviceInfo : BaseIdentity
    {
        /// <summary>
        /// Expected length of each dash-separated part of LicenseUUID, in order. The number of
        /// entries (five) is also the required number of parts, so
        /// "12345678-ab-cd-ef-123456789012345678" passes CheckFormat.
        /// </summary>
        private readonly int[] FORMAT_LENGTH_PART = { 8, 2, 2, 2, 18 };

        #region API

        /// <summary>
        /// API field names that fieldMap uses as keys; each maps to the property that stores that
        /// field.
        /// </summary>
        public const string ACTIVATED_DATE_API = "ACTIVATED_DATETIME",
            DEVICE_KEY_API = "DEVICE_KEY",
            LAST_LOGIN_DATETIME_API = "LAST_LOGIN_DATETIME",
            LICENSE_KEY_API = "LICENSE_KEY",
            LICENSE_UUID_API = "LICENSE_U_U_I_D",
            USER_KEY_API = "USER_KEY";
        public const string ACTION = "ACTION",
            TOKEN = "TOKEN";

        public const string ACTIVE_USERS = "ACTIVE_USERS";
        #endregion API

        #region Property Name

        /// <summary>
        /// Property names as strings, passed to OnPropertyChanged and used as fieldMap values. Each
        /// must match the real property name exactly.
        /// </summary>
        public const string ACTIVATED_DATE_PROPERTIES = "ActivateDate",
            LICENSE_UUID_PROPERTIES = "LicenseUUID",
            USER_KEY_PROPERTIES = "UserKey";

        #endregion

        #region New API 16/04/17

        #region

        /// <summary>
        /// Every name in this block except DEVICE_API, WEB_TYPE, CARD_TYPE and VIRTUAL_WALLET_TYPE
        /// is a key in fieldMap. The three *_TYPE constants are text values for Type, not keys.
        /// </summary>
        public const string
        /// <summary>
        /// Link to  Core Device
        /// </summary>
        CORE_DEVICE_API = "CORE_DEVICE",
        /// <summary>
        /// Ref key to Core Device
        /// </summary>
        CORE_DEVICE_KEY_API = "CORE_DEVICE_KEY",
        /// <summary>
        /// Devive Type: Web/Card
        /// </summary>
        TYPE_API = "TYPE",
        /// <summary>
        /// Device UDID
        /// </summary>
        UDID_API = "U_D_I_D",
        /// <summary>
        /// Device Addition Info
        /// </summary>
        INFO_API = "INFO",
        /// <summary>
        /// Last Used Datetime of this Device
        /// </summary>
        LAST_USED_DATETIME_API = "LAST_USED_DATETIME",
        /// <summary>
        /// Device Status
        /// </summary>
        STATUS_API = "STATUS",
        DEVICE_API = "DEVICE",
        /// <summary>
        /// Type of Device
        /// </summary>
        WEB_TYPE = "Web",
        /// <summary>
        /// Type of Device, for SmartCard
        /// </summary>
        CARD_TYPE = "CARD",
        /// <summary>
        /// Description of Device Type for Virtual Wallet Device
        /// </summary>
        VIRTUAL_WALLET_TYPE = "Virtual Wallet",
        TOUCH_ID_REQUIRED = "TOUCH_ID_REQUIRED",
        LAST_LOGIN_LOCATION = "LAST_LOGIN_LOCATION";

        public const string COMPANY_KEY_API = "COMPANY_KEY";
        #endregion

        #region ReadOnly
        #endregion

        #region Member

        #endregion

        #region UI

        #endregion

        #region Property

        // Activate Datetime of this device
        private DateTime iActivateDate;
        /// <summary>
        /// Of the properties declared here, only ActivateDate's setter raises OnPropertyChanged;
        /// the rest assign without notifying.
        /// </summary>
        public DateTime ActivateDate
        {
            get
            {
                return iActivateDate;
            }
            set
            {
                iActivateDate = value;
                OnPropertyChanged(ACTIVATED_DATE_PROPERTIES);
            }
        }

        // Last Login Datetime
        private DateTime iLastLoginDateTime;
        public DateTime LastLoginDateTime
        {
            get
            {
                return iLastLoginDateTime;
            }
            set
            {
                iLastLoginDateTime = value;
            }
        }
        // Last Used Datetime
        private DateTime iLastUsedDateTime;
        public DateTime LastUsedDateTime
        {
            get
            {
                return iLastUsedDateTime;
            }
            set
            {
                iLastUsedDateTime = value;
            }
        }
        private long iLicenseKey;
        public long LicenseKey
        {
            get
            {
                return iLicenseKey;
            }
            set
            {
                iLicenseKey = value;
            }
        }
        private string iLicenseUUID;
        public string LicenseUUID
        {
            get
            {
                return iLicenseUUID;
            }
            set
            {
                iLicenseUUID = value;
            }
        }
        private DateTime iNow;
        /// <summary>
        /// Set to ServerTime by SetTime, so it starts at the last login time rather than the device
        /// clock.
        /// </summary>
        public DateTime Now
        {
            get
            {
                return iNow;
            }
            set
            {
                iNow = value;
            }
        }
        private DateTime iServerTime;
        /// <summary>
        /// Reference time copied from LastLoginDateTime by SetTime.
        /// </summary>
        public DateTime ServerTime
        {
            get
            {
                return iServerTime;
            }
            set
            {
                iServerTime = value;
            }
        }
        private TimeSpan iUptime;
        /// <summary>
        /// UptimeClock reading taken by SetTime at the moment ServerTime was set.
        /// </summary>
        public TimeSpan Uptime
        {
            get
            {
                return iUptime;
            }
            set
            {
                iUptime = value;
            }
        }
        private long iUserKey;
        public long UserKey
        {
            get
            {
                return iUserKey;
            }
            set
            {
                iUserKey = value;
            }
        }
        private CoreDevice iCoreDevice;
        /// <summary>
        /// Json.NET skips this object when serializing and deserializing, so only CoreDeviceKey
        /// travels in JSON. The object has to be assigned separately before GetAppPackage is
        /// called.
        /// </summary>
        [JsonIgnore]
        public CoreDevice CoreDevice
        {
            get
            {
                return iCoreDevice;
            }
            set
            {
                iCoreDevice = value;
            }
        }
        private long iCoreDeviceKey;
        public long CoreDeviceKey
        {
            get
            {
                return iCoreDeviceKey;
            }
            set
            {
                iCoreDeviceKey = value;
            }
        }
        private string iUdid;
        public string Udid
        {
            get
            {
                return iUdid;
            }
            set
            {
                iUdid = value;
            }
        }
        private string iType;
        public string Type
        {
            get
            {
                return iType;
            }
            set
            {
                iType = value;
            }
        }
        private string iStatus;
        /// <summary>
        /// Single-letter code that GetDeviceStatus reads.
        /// </summary>
        public string Status
        {
            get
            {
                return iStatus;
            }
            set
            {
                iStatus = value;
            }
        }
        private DeviceAdditionInfo iInfo;
        public DeviceAdditionInfo Info
        {
            get
            {
                return iInfo;
            }
            set
            {
                iInfo = value;
            }
        }
        private string iTouchIDRequired;
        public string TouchIDRequired
        {
            get
            {
                return iTouchIDRequired;
            }
            set
            {
                iTouchIDRequired = value;
            }
        }
        private string iLastLoginLocation;
        public string LastLoginLocation
        {
            get
            {
                return iLastLoginLocation;
            }
            set
            {
                iLastLoginLocation = value;
            }
        }
        #endregion

        #region Validation

        #region Format

        /// <summary>
        /// Returns false for an empty LicenseUUID, for a part count other than
        /// FORMAT_LENGTH_PART.Length, or for the first part whose length differs. For example,
        /// "12345678-ab-cd-ef-1234" splits into five parts but fails on the last one, 4 characters
        /// instead of 18.
        /// </summary>
        public bool CheckFormat()
        {
            if (StringUtils.IsEmpty(LicenseUUID))
            {
                return false;
            }
            else
            {
                // Logs the raw value before any checks, so malformed values also reach the debug
                // log.
                Log.Debug("Check License UUID: ", LicenseUUID);
                string[] LicenseUUIDParts = LicenseUUID.Split('-');
                // Matching the part count here is what keeps LicenseUUIDParts[i] in range inside
                // the loop below.
                if (LicenseUUIDParts == null || LicenseUUIDParts.Length != FORMAT_LENGTH_PART.Length)
                {
                    return false;
                }
                else
                {
                    string theOnePart = string.Empty;
                    for (int i = 0; i < FORMAT_LENGTH_PART.Length; i++)
                    {
                        theOnePart = LicenseUUIDParts[i];
                        Log.Debug("Part String: ", theOnePart + " Length part" + i + ": " + theOnePart.Length);
                        // Compares exact lengths only; the characters themselves are never
                        // checked, so any non-dash characters pass.
                        if (theOnePart.Length != FORMAT_LENGTH_PART[i])
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        #endregion

        #endregion

        #region Method

        #region Formatter

        /// <summary>
        /// Only the exact string "I" means logged in. Null, an empty string, lowercase "i" or any
        /// other code all give LOGGED_OUT.
        /// </summary>
        public DeviceStatus GetDeviceStatus()
        {
            if (Status == "I")
                return DeviceStatus.LOGGED_IN;
            else
                return DeviceStatus.LOGGED_OUT;
        }
        public AppPackage GetAppPackage()
        {
            // Dereferences CoreDevice, which JSON deserialization does not fill, so a null
            // CoreDevice throws NullReferenceException here.
            return AppPackageParser.Parse(CoreDevice.AppPackageName);
        }

        #endregion Formatter
        #endregion Method
        #endregion 16/04/17
        /// <summary>
        /// Starts from the base class map and adds or overwrites entries by indexer. A key that is
        /// already present is replaced rather than raising an error, so these entries win over the
        /// base ones for the same API name.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            var map = base.fieldMap();
            map[ACTIVATED_DATE_API] = ACTIVATED_DATE_PROPERTIES;
            // The device key maps to the ID property rather than to a property declared in this
            // class.
            map[DEVICE_KEY_API] = "ID";
            map[LICENSE_KEY_API] = "LicenseKey";
            map[LICENSE_UUID_API] = LICENSE_UUID_PROPERTIES;
            map[USER_KEY_API] = USER_KEY_PROPERTIES;

            // Each pair below maps an API field name to the property name spelled exactly as
            // declared above. Renaming a property without updating its string here breaks that
            // mapping.
            map[LAST_LOGIN_DATETIME_API] = "LastLoginDateTime";
            map[CORE_DEVICE_API] = "CoreDevice";
            map[CORE_DEVICE_KEY_API] = "CoreDeviceKey";

            map[UDID_API] = "Udid";
            map[TYPE_API] = "Type";
            map[INFO_API] = "Info";
            map[LAST_USED_DATETIME_API] = "LastUsedDateTime";
            map[STATUS_API] = "Status";

            map[TOUCH_ID_REQUIRED] = "TouchIDRequired";
            map[LAST_LOGIN_LOCATION] = "LastLoginLocation";

            return map;
        }
        #region Uptime

        // This method is used to reset the Time because of Device clock setting
        public void SetTime()
        {
            // LastLoginDateTime becomes the reference time. Uptime is sampled right after, so the
            // two values describe the same moment, and Now starts equal to ServerTime instead of
            // the device clock.
            ServerTime = LastLoginDateTime;
            Uptime = UptimeClock.GetUptime();
            Now = ServerTime;
        }

        #endregion
    }
}
