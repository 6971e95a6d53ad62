/*
 * Defines the shared vocabulary of the access models: an extension that turns a UserRole bit mask
 * into a display string, a UI exception that carries a numeric code, a message key and a severity,
 * and many enums, constants and small interfaces for users, readers, configuration and open
 * results. ToRoleString reads the Flags enum UserRole defined below, so its output depends on the
 * bit layout of those values. The Model interface ties models to Newtonsoft JObject payloads. Most
 * enums rely on implicit numbering, so a member's position fixes its number.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;


namespace com.cyrodor.Access.Models.ModelsExtension
{
    public static class UserExtension
    {
        /// <summary>
        /// Builds a comma-separated list of the roles whose full bit pattern is set in user.Role.
        /// Example: Role 11 (Installer 3 | Reporting 9) gives "Installer, Reporting". Monitoring
        /// (5) is left out because 11 &amp; 5 is 1, not 5. A Role of 223 gives only "Admin".
        /// </summary>
        public static string ToRoleString(this User user)
        {
            var arrayString = new List<string>();
            // Enum.GetNames returns the names in ascending value order here, and that order is the
            // order of the joined output. Enum.Parse turns each name back into its value.
            var allRoles = Enum.GetNames(typeof(UserRole));
            for (var i = 0; i < allRoles.Length; i++)
            {
                var roles = allRoles[i];
                var role = (UserRole)Enum.Parse(typeof(UserRole), roles);
                // HasFlag is true only when every bit of the candidate is set, so composite roles
                // match as wholes. None (0) matches every user, and General (bit 1) matches every
                // nonzero role because every other role includes that bit.
                if (!user.Role.HasFlag(role)) continue;
                switch (role)
                {
                    // These names are never listed, even when all their bits are set. A SubAdmin
                    // (47) therefore shows as "Installer, Monitoring, Reporting", the contained
                    // roles, rather than "SubAdmin".
                    case UserRole.None:
                    case UserRole.General:
                    case UserRole.SubAdmin:
                    case UserRole.Add_Organization:
                        break;
                    // Developer and Admin are listed whenever present. Admin (223) lacks bit 32,
                    // so Developer (161) appears next to Admin only if that bit is set as well.
                    case UserRole.Developer:
                    case UserRole.Admin:
                        arrayString.Add(role.ToString("G"));
                        break;
                    // The remaining roles (Installer, Monitoring, Reporting, People_Management,
                    // Update_Graphics) are all bit subsets of Admin. For admins they are
                    // suppressed, so the string reads "Admin" rather than every contained role.
                    default:
                        if (!user.Role.HasFlag(UserRole.Admin))
                            arrayString.Add(role.ToString("G"));
                        break;
                }
            }
            // Reached for Role 0, for General alone, or for a mask made only of skipped roles such
            // as Add_Organization (257). The result is therefore never empty, and a user with Role
            // 0 is reported as General.
            if (arrayString.Count == 0)
                arrayString.Add(UserRole.General.ToString("G"));
            return string.Join(", ", arrayString.ToArray());
        }
    }
}
namespace com.cyrodor.Access.Models.Exceptions
{
    /// <summary>
    /// Carries a numeric code, a message key and a severity. The base Exception is built with no
    /// message, so the key is available only through ErrorMessageConstant.
    /// </summary>
    public class UIException : Exception
    {
        private readonly int _code;
        private readonly string _errorMessageConstant;
        private readonly ExceptionLevel _exceptionLevel = ExceptionLevel.Error;
        public int Code => _code;
        public string ErrorMessageConstant => _errorMessageConstant;
        public ExceptionLevel ExceptionLevel => _exceptionLevel;

        /// <summary>
        /// Leaves the severity at its field default of Error.
        /// </summary>
        public UIException(int code, string errorMessageConstant)
        {
            _code = code;
            _errorMessageConstant = errorMessageConstant;
        }

        /// <summary>
        /// Lets the caller set Info or Warn instead of the default Error.
        /// </summary>
        public UIException(ExceptionLevel exceptionLevel, int code, string errorMessageConstant)
        {
            _exceptionLevel = exceptionLevel;
            _code = code;
            _errorMessageConstant = errorMessageConstant;
        }
    }

    /// <summary>
    /// Values are 0, 1 and 2 in declared order, so default(ExceptionLevel) is Info, unlike the
    /// Error default that UIException sets.
    /// </summary>
    public enum ExceptionLevel
    {
        Info, Warn, Error
    }
}
namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// NON_ACCEPTED is an alias of REJECTED (value 3). The two compare equal, and a switch cannot
    /// list both as separate case labels.
    /// </summary>
    public enum AcceptanceStatus
    {
        NONE,
        PENDING_ACCEPTANCE,
        ACCEPTED,
        REJECTED,
        NON_ACCEPTED = REJECTED
    }

    public enum AccessEvent
    {
        LongPress,
        TapOut,
        Shake,
        Other
    }
    public enum ActivationMethod
    {
        NONE, PASSCODE, BIOMETRIC, PASSCODE_OR_BIOMETRIC
    }
    public enum AppAction
    {
        NONE, LOGOUT_USER, LOGOUT_ACCOUNT, RESTART_APP, RESET_APP, SHOW_ALERT
    }
    public enum AutoAuthenticateStatus
    {
        Unknown, On, Off
    }
    /// <summary>
    /// Default shares value 0 with None, so HID continues the count at 1, followed by PKI 2,
    /// Farpointe 3 and Indala 4.
    /// </summary>
    public enum BuildingAccessType
    {
        None,
        Default = None,
        HID,
        PKI,
        Farpointe,
        Indala
    }
    public enum BuildingMapAccessibility
    {
        None, Half, Full
    }
    public enum CHECK_CONFIG_WARNING
    {
        WARNING_WRITE_DESFIRE_CONFIG_IS_REQUIRED = 0,
        WARNING_WRITE_VAS_CONFIG_IS_REQUIRED,
        WARNING_VAS_CONFIG_INVALID
    }
    public enum CONFIG_TAG
    {
        TAG_EXTENDER_READER_MAC,
        TAG_EXTENDER_READER_KEY,
        TAG_RELAY_KEYPAD_FORMAT,
        TAG_RELAY_KEYPAD_MAX_DAYS_STORE,
        TAG_RELAY_OPEN_DOOR_DATA,
        TAG_RELAY_PIN_INFO
    }
    /// <summary>
    /// The members before Unknown number 0 to 9. Unknown is pinned at 100, which leaves room for
    /// appended types without changing its value.
    /// </summary>
    public enum CardTypes
    {
        HID_Global_Prox,
        HID_Global_Motorola_Indala,
        Casi_Rusco,
        AWID,
        Farpointe,
        Mifare_Classic,
        NXP_DESFire_EV1_EV2_EV3,
        PKI,
        LF_Custom,
        XceedID_40bit_RS2,
        Unknown = 100
    }
    /// <summary>
    /// Success is 0, and the failures run consecutively from Error = 101 to BlueDidNotRespond =
    /// 119. Inserting a member mid-list renumbers every failure after it.
    /// </summary>
    public enum ConfigResultCode
    {
        //success
        Success = 0,

        //Fail
        Error = 101,
        InternetLost,
        NotSupport,
        SavingError,
        SavingCompanyPendingError,
        ServerNotSupport,
        DataInvalid,
        ResetError,
        SetDataFail,
        Timeout,
        WrongDataLength,
        FallbackToNormal,
        NotSupportGlobalKey,
        WrongKeyError,
        ErrorFromServer,
        Cancel,
        BuildDataFailed,
        ReadInforFailed,
        BlueDidNotRespond
    }
    public enum ConfigState
    {
        None = 0,
        AutoDisconnect,
        Connect,
        Reboot,
        ResetStock,
        WriteActivationDistance,
        WriteAntiPassBack,
        WriteSerial,
        WriteBeacon,
        WriteName,
        WriteTransportKey,
        WriteUUID,
        WriteLeashingEnable,
        WriteTapInOutDistance,
        WriteMacForExtender,
        WriteKeypadConfig,
        WriteMifareSectors,
        Saving,
        WritePushToOpen,
        WriteRelayAntenna,
        WriteLeashingUUID,
        WriteServerHost,
        WriteAuthenToken,
        WritePollingApi,
        WritePollingInterval,
        WriteConfigTime,
        WriteWifiName,
        WriteWifiSecMode,
        WriteWifiPassword,
        WriteCert,
        WriteJitterFilterRange,
        WriteJitterFilterSample,
        WriteWifiRootCert,
        WriteWifiClientCert,
        WriteWifiClientKey,
        WriteWifiMacAddress,
        WriteHidRModuleOutput,
        WriteOSDP,
        WriteOrgData,
        WriteIdentitySystemData,
        WriteCredentialSystemData,
        WriteCardTypeData,
        WriteCardFormatData,
        WriteWalletData,
        WriteWalletEncryptionKey,
        WifiReboot,
        GetDevConfiguration,
        ConfigLed,
        ResetWifi,
        ResetWifiReboot,
        WriteWifiAntennaMode,
        WriteBitTransform,
        WriteSensorOutput,
        WriteBeaconWakeup,
        WriteOneCommand,
        WriteVasKey,
        WriteDesfireKey,
        WriteSamKey,
        WriteWifiOneCommand,
        WriteWifiProfile,
        UpdateOSDPInfo,
        SetOSDP,
        CustomOSDP,
        RestartHidReader,
        UpdateLED,
        PowerCycleRModule
    }
    public enum DeviceStatus
    {
        LOGGED_IN,
        LOGGED_OUT
    }
    public enum DistanceMethod
    {
        BLE,
        Beacon
    }
    /// <summary>
    /// Codes are grouped by hundreds: 101–141, 201–246, 301–330 and 401–436. C# accepts duplicate
    /// enum values without complaint, so a group that grew past the next anchor would silently
    /// share numbers with the following group.
    /// </summary>
    public enum ErrorCodes
    {
        // user error
        ACCOUNT_CHANGE_FAILED = 101,
        PIN_NOT_MATCH,
        REGISTRATION_INVALID,
        ACTIVATION_EMPTY,
        PIN_EMPTY,
        NOT_ACTIVATION,
        CHANGEPASS_ERROR_NOTSUCCESS,
        CHANGEPASS_OLDPASS_WRONG,
        ERROR_FILLDATA,
        CHANGEPASS_ERROR_NOTSAME,
        ERROR_UNKNOWN_ACCOUNT,
        LOGIN_USERNAME_EMPTY,
        LOGIN_PASS_EMPTY,
        ERROR_PASSWORD_LENGTH,
        ERROR_PASSWORD_BAD,
        ACCOUNT_LOCKED,
        ACCOUNT_LOCKED_RESET,
        LOGIN_ERROR,
        ERROR_PASSWORD_NOT_MATCH,
        LOGIN_RESET_PASS_UNABLE,
        ERROR_LOGIN_HAS_NOT_BEEN_SETUP_PASSWORD,
        ERROR_PASSWORD_WRONG,
        ERROR_USERNAME_HAVE_RESET,
        ERROR_PERMISSION_GOOGLE,
        LOGIN_COMPANY_EMPTY,
        USER_HAS_ARCHIVED,
        COMPANY_IS_DENIED,
        CANNOT_CREATE_SENSOR_PENDING_COMPANY,
        ERROR_ENROLLMENT_SENSOR,
        ERROR_INVALID_TOKEN,
        NETWORK_NOT_AVAILABLE,
        SERVER_URL_EMPTY,
        SERVER_URL_INVALID,
        APP_VERSION_INVALID,
        ACCOUNT_CHANGE_AVATAR_FAIL,
        ACTIVATION_WRONG,
        ERROR_OTP_WRONG,
        ERROR_CAPTCHA_WRONG,
        ERROR_CAPTCHA_EXPIRED,
        ERROR_PASSWORD_EXPIRED,
        ERROR_MAXIMUM_DEVICES_REACHED,

        // sensor error
        SENSOR_DOOR_BUSY = 201,
        SELECT_SENSOR_ERROR,
        ERROR_SYNC_SENSOR,
        SENSOR_MAP_SAVE_NO_CHANGE,
        ERROR_CALIBRATE_RSSI,
        SENSOR_MAP_SAVE_ERROR,
        SENSOR_ERROR_CARDSYSTEM_INVALID,
        SENSOR_WRITE_ERROR,
        SENSOR_ERROR_FILLDATA,
        SENSOR_ERROR_TXPOWER,
        SENSOR_ERROR_NAME_NUMBER,
        SENSOR_ERROR_NAME,
        ACCESS_RULES_GEOFENCING,
        ACCESS_RULES_GEOFENCING_LOCATION,
        ACCESS_RULES_GEOFENCING_LOCATION_FAKE,
        SENSOR_NOT_SUPPORT_WRITE_UUID,
        SENSOR_TOUCH_OPTION_ERROR,
        SENSOR_ERROR_PIN_NOT_MATCH,
        SENSOR_ERROR_PIN_LENGTH_INVALID,
        SENSOR_KEYPAD_OPTION_NOT_SUPPORT,
        ACCESS_RULES_BIO_CANCEL_BY_USER,
        ACCESS_RULES_BIO_CANCEL_TIMEOUT,
        ACCESS_RULES_BIO_DEVICE_NOT_SUPPORT,
        API_SERVER_NOT_SUPPORT,
        SENSOR_WIFI_CONFIG_INVALID,
        SENSOR_IOT_SENSOR_CONFIG_INVALID,
        SENSOR_ERROR_OSDP_ADDRESS_NUMBER,
        READ_SENSOR_INFO_ERROR,
        SENSOR_WRITE_DATA_INVALID,
        SENSOR_WRITE_RESET_ERROR,
        SENSOR_WRITE_SET_DATA_FAIL,
        SENSOR_WRITE_TIMEOUT,
        SENSOR_WRITE_WRONG_DATA_LENGTH,
        SENSOR_REBOOT_WIFI_ERROR,
        TIME_RANGE_INVALID,
        ORG_NOT_SUPPORT_VIRTUAL_WALLET,
        SENSOR_PRE_PERSONIFY,
        SENSOR_GLOBAL_TRANSPORT_KEY_NOT_SUPPORT,
        SENSOR_WRONG_KEY_ERROR,
        SERVER_RETRICTED_IP,
        CONFIG_ERROR_FROM_SERVER,
        PARAMS_INVALID,
        ERROR_DATA_TOO_BIG,
        SENSOR_BUILD_DATA_FAILED,
        ACCESS_RULES_BIO,
        SENSOR_PROGRAM_MAC_ADDRESS_FAILED,

        BLE_SUCCESS = 301,
        BLE_IGNORE,
        BLE_BUSY,
        BLE_LICENSE,
        BLE_BAEXPIRY,
        BLE_CONNECT,
        BLE_CONNECTTIMEOUT,
        BLE_CONNECTSERVICE,
        BLE_CONNECTSERVICETIMEOUT,
        BLE_CONNECTCHARACTERISTIC,
        BLE_CONNECTCHARACTERISTICTIMEOUT,
        BLE_READ,
        BLE_READTIMEOUT,
        BLE_WRITE,
        BLE_WRITETIMEOUT,
        BLE_DISCONNECT,
        BLE_FAIL,
        BLE_START_UPDATE,
        BLE_STOP_UPDATE,
        ENROLLMENT_FAIL,
        ENROLLMENT_TIMEOUT,
        UPLOAD_CARD_FAIL,
        UPLOAD_CARD_NOT_MATCH,
        ETHOS_PIN,
        UPLOAD_FIRMWARE,
        BLE_TIMEOUT,
        BLE_WRONG_KEY,
        BLE_CREDENTIAL_NOT_EFFECTIVE,
        BLE_INVALID_DATA,
        BLE_INVALID_CREDENTIAL,

        APP_UPGRADE_FAILED = 401,
        ERROR_DOWNLOAD_MAP,
        ERROR_INTERNET_CONNECTION_LOST,
        SENSOR_SERVICE_RESET_FAILED,
        SENSOR_SET_LED_FAILED,
        PASSCODE,
        NO_FIRMWARE_FOUND_FOR_SENSOR,
        LICENSE_ACCEPT_REQUIRE,
        INVITATION_ACCEPT_FAILED,
        INVITATION_REJECT_FAILED,
        ACTIVE_BLOCK,
        LINK_HOST_INVALID,
        TERMINATE_SESSION_FAILED,
        TERMINATE_SESSION_INTERNET_ERROR,
        DELETE_CREDENTIAL_ERROR,
        SAVING_CREDENTIAL_ERROR,
        SAVING_FILTER_ERROR,
        DELETING_FILTER_ERROR,
        DELETING_LOG_FILE_ERROR,
        START_LEASHING_NOT_SUPPORT,
        START_LEASHING_EXCEPTIONS,
        STOP_LEASHING_PKI_EXISTED_ERROR,
        STOP_LEASHING_EXCEPTIONS,
        SENSOR_SERVICE_CLEAR_SENSORS_FAILED,
        ACCESS_DENIED,
        ALL_USER_EXPIRED,
        NOT_FOUND_ACTIVE_USER,
        CAN_NOT_LOGIN,
        OPEN_APP_FAILURE_GENERAL,
        FACTORY_RESET_ERROR,
        SENSOR_NOT_FOUND,
        DECODE_HEX_ERROR,
        FASTSCP_PUBLIC_KEY_EMPTY,
        ERROR_SABRE_HAS_NOT_PROGRAM_SAM_HOUSE_KEY,
        ERROR_WRITE_SAM_APDU_CONFIG_IS_REQUIRED,
        ERROR_SAM_SERIAL_IS_EMPTY
    }
    public enum FirmwareStatus
    {
        None, Beta, Old, Release, Test
    }
    public enum FirmwareType
    {
        None,
        Application,
        STMApplication,
        BLEApplication,
        CypressApplication,
        SOCApplication
    }
    public enum Gender
    {
        Male, Female
    }
    public enum GeoFencingType
    {
        Boundary, Circle
    }
    public interface HasParent
    {
        long GetParentID();
    }
    /// <summary>
    /// Extends Identity, so every filter also supplies the cache key, the local store id and the
    /// cleanup flag.
    /// </summary>
    public interface IFilterInfo : Identity
    {
        long UserID { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime ModifiedDate { get; set; }
        bool IsDefault { get; set; }
        string Name { get; set; }
    }
    public interface IShape
    {
        bool FindPoint(double x, double y, double accuracy);
    }
    /// <summary>
    /// ID is read-only here, while NeedCleanUpOnDbV2 is settable. CacheId and LocalStoreId are
    /// separate keys from ID.
    /// </summary>
    public interface Identity
    {
        string CacheId();
        long LocalStoreId();
        bool NeedCleanUpOnDbV2 { get; set; }
        long ID { get; }
    }
    public enum IdentitySystemType
    {
        BuildingSystem,
        LogicalAccess,
        Licensing,
        Virtual,
        UniversalBuildingSystem,
        Other
    }
    /// <summary>
    /// NO_SUPPORT is the upper-case hex text of ResponseCode.NO_SUPPORT (0x6d00), so a
    /// case-sensitive string comparison needs the same upper-case form.
    /// </summary>
    public struct IgnoreCode
    {
        public const string NO_SUPPORT = "6D00";
        public const string ALL = "ALL";
    }
    public enum KeypadFormat
    {
        NONE, WAVELYNX, DORADO, STANDARD
    }
    public enum LicenseStatus
    {
        APPROVE, PENDING, DECLINE, UNKNOW
    }
    public enum LoginType
    {
        Basic, Certificate, Google, Otp, OAuth, NotLogin
    }
    public static class MODEL_CONST
    {
        public const string GPLUS = ":g+:";
        public const string SAML = ":ssosaml:";
        public const string OAUTH = ":oa:";
    }
    public enum MessageType
    {
        NONE, INFO, WARNING, ERROR
    }
    /// <summary>
    /// Models serialize themselves to a Newtonsoft JObject separately for POST and PUT bodies, and
    /// Parse fills an existing instance from a JObject.
    /// </summary>
    public interface Model
    {
        JObject ToPost();
        JObject ToPut();
        void Parse(JObject json);
    }
    /// <summary>
    /// Numbering starts at 1, so default(ModuleOutput), which is 0, matches no named member.
    /// </summary>
    public enum ModuleOutput
    {
        RFID = 1,
        WIEGAND = 2,
        OSDP = 3,
        F2F = 4,
        FARPOINTE = 5
    }
    public enum MqttConnectionStatus
    {
        CONNECT, DISCONNECT
    }
    public enum OpenDoorType
    {
        Auto, Manual, Shake
    }
    /// <summary>
    /// Success follows Unknow = -1 and is therefore 0, which None aliases, so default(OpenResult)
    /// reads as Success. The later members sit on explicit anchors: 100, 110, 120, 200, 300, 400,
    /// 500, and 600 onward from Geofencing to LeashingV3Failed at 611.
    /// </summary>
    public enum OpenResult
    {
        Unknow = -1,
        Success,
        Ignore,
        Busy,
        License,
        BAExpiry,
        CredentialNotEffect,
        NeedBluetooth,
        NoSensorFound,
        Connect = 100,
        /// <summary>
        /// ConnectTimeout takes 101, and ConnectService then restarts the count at 110 on the same
        /// line.
        /// </summary>
        ConnectTimeout, ConnectService = 110,
        ConnectServiceTimeOut,
        ConnectCharacteristic = 120,
        ConnectCharacteristicTimeOut,
        Read = 200,
        ReadTimeOut,
        Write = 300,
        WriteTimeout,
        Disconnect = 400,
        StartUpdate,
        StopUpdate,
        Fail = 500,
        Geofencing = 600,
        GeofencingLocation,
        GeofencingLocationFake,
        Passcode,
        LicenseAgreement,
        Timeout,
        WrongKey,
        InvalidData,
        InvalidCredential,
        Bio,
        InvalidBleService,
        LeashingV3Failed,
        None = Success
    }

    public enum PasswordValidationResult
    {
        OK,
        INVALID,
        PASSWORD_EMPTY,
        PASSWORD_INVALID_LENGTH,
        PASSWORD_REQUIRE_ALPHA_NUMBERIC_CHARACTERS,
        PASSWORD_REQUIRE_MIXED_CASE,
        PASSWORD_REQUIRE_SPECIAL_CHARACTERS,
        PASSWORD_PREVENT_USERNAME,
        PASSWORD_PREVENT_KEYWORDS
    }

    public enum ReaderChangeStatus
    {
        Update, Offline
    }
    public enum ReaderPollingType
    {
        POLLING_API,
        POLLING_API_V2,
        POLLING_API_DEFAULT,
        POLLING_MQTT
    }
    public enum ReaderStatus
    {
        Normal, Reset, Pending
    }
    public enum ReaderType
    {
        GlassDoor, OverheadDoor, ParkingGate, WarehouseDoor
    }
    public enum RelayAuthenticationTag
    {
        TAG_USER_ID,
        TAG_CURRENT_TIME,
        TAG_EXPIRE_TIME,
        TAG_USER_PIN
    }
    public enum RelayLockType
    {
        Relay_1s, Relay_3s, Relay_Toggle, None
    }
    public enum RelayStatus
    {
        UNKNOWN, OPEN, CLOSE
    }
    /// <summary>
    /// Values are 16-bit status words written in hex. UNKNOW is 0, so an unset ResponseCode is
    /// UNKNOW rather than SUCCESS.
    /// </summary>
    public enum ResponseCode
    {
        UNKNOW = 0,
        SUCCESS = 0x9000,
        NO_SUPPORT = 0x6d00,
        WRONG_DATA_LENGTH = 0x6700,
        RESET_ERROR = 0x6400,
        SET_DATA_FAIL = 0x6401,
        DATA_INVALID = 0x6988,
        TIMEOUT = 0x6a82,
        ST_SECURITY_ERROR = 0x6982
    }

    public enum SabreActionCode
    {
        NONE,
        REBOOT,
        SKIP,
        SAVING
    }

    public enum SensorType
    {
        NOT_SET,
        DOOR,
        DOOR_WITH_RELAY,
        GATE,
        COMPUTER,
        PRINTER,
        ELEVATOR,
        WORKSTATION,
        VIRTUAL_WALLETS,
        MEETING_SPACE,
        ALL_TYPE_READERS
    }
    public enum SsoProvider
    {
        NONE,
        GOOGLE,
        GENERIC,
        SAML
    }
    public enum TapInOutDistanceType
    {
        NEAR, MID, FAR
    }
    public enum TxPowerUnit
    {
        dBm
    }
    public enum UniversalIdentity
    {
        SHOW, HIDE, DISABLED
    }
    /// <summary>
    /// Every nonzero role includes bit 1 (General). Installer 3, Monitoring 5, Reporting 9,
    /// People_Management 65 and Update_Graphics 129 are all bit subsets of Admin 223, while
    /// Developer 161 and SubAdmin 47 carry bit 32, which Admin lacks. ToRoleString depends on this
    /// layout.
    /// </summary>
    [Flags]
    public enum UserRole
    {
        None = 0,
        General = 1,
        Installer = 3,
        Monitoring = 5,
        Reporting = 9,
        People_Management = 65,
        Update_Graphics = 129,
        Developer = 161,
        Add_Organization = 257,
        Admin = 223,
        SubAdmin = 47
    }
    /// <summary>
    /// Although marked Flags, Suspend (3) equals Normal | Guest and Declined (5) equals Normal |
    /// Invited, so HasFlag(Normal) is true for a suspended or declined status.
    /// </summary>
    [Flags]
    public enum UserStatus
    {
        None = 0,
        Normal = 1,
        Guest = 2,
        Suspend = 3,
        Invited = 4,
        Declined = 5
    }
    /// <summary>
    /// Single-letter codes paired by name with the UserStatus members Normal, Guest and Suspend,
    /// plus None.
    /// </summary>
    public static class UserStatusApi
    {
        public const string None = "";
        public const string Normal = "T";
        public const string Guest = "G";
        public const string Suspend = "F";
    }
    /// <summary>
    /// Numbering starts at 1, so 0 matches no named member.
    /// </summary>
    public enum WiegandOutput
    {
        OSDP_LINES = 1,
        DEFAULT_LINES = 2,
        READER_WIEGAND_LINES = 3
    }
    /// <summary>
    /// NONE is 2 while WPA2_PERSONAL is 0, so default(WifiType) and an unset field read as
    /// WPA2_PERSONAL, not NONE.
    /// </summary>
    public enum WifiType
    {
        NONE = 2,
        WPA2_PERSONAL = 0,
        WPA2_ENTERPRISE = 1
    }
}
