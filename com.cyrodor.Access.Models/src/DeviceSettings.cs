/*
 * Holds one device's settings as plain typed properties, each backed by a private field, on top of
 * BaseIdentity. A settings object is built either empty or from a JSON object, which the
 * constructor passes straight to the inherited Parse. The override of fieldMap extends the base
 * class's map so that each upper-case key in the constants block points at the name of the
 * property that stores its value. Adding a setting means adding a field, a property, a key
 * constant and a map entry, and the property name in the map must match the property exactly.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    // This class has all fields required to contain the device settings to be modified and/or consulted.
    public class DeviceSettings : BaseIdentity
    {
        /// <summary>
        /// Role names kept as private string constants, next to the settings keys but separate from
        /// them; none of these names is a key in the map built by fieldMap.
        /// </summary>
        private const string USER_ROLE_GENERAL = "GENERAL";
        private const string USER_ROLE_INSTALLER = "INSTALLER";
        private const string USER_ROLE_MONITORING = "MONITORING";
        private const string USER_ROLE_ADMIN = "ADMIN";
        private const string USER_ROLE_REPORTING = "REPORTING";
        private const string USER_ROLE_SUBADMIN = "SUBADMIN";

        /// <summary>
        /// Each constant below is a key name that fieldMap pairs with one property, so the spelling
        /// here, including BACKGROUND_ACESS_FEEDBACK, is the spelling the map carries.
        /// </summary>
        private const string API_URL_API = "API_URL";
        private const string APP_VERSION_API = "APP_VERSION";
        private const string BACKGROUND_ACESS_FEEDBACK_API = "BACKGROUND_ACESS_FEEDBACK";
        private const string BEACON_UUID_API = "BEACON_UUID";
        private const string DEVICE_TOKEN_API = "DEVICE_TOKEN";
        private const string LEASHING_MODE_API = "LEASHING_MODE";
        private const string LEASHING_MODE_POWER_API = "LEASHING_MODE_POWER";
        private const string LICENSE_API = "LICENSE";
        private const string LOG_LEVEL_API = "LOG_LEVEL";
        private const string MULTI_REGION_API = "MULTI_REGION";
        private const string OPEN_AUTO_API = "OPEN_AUTO";
        private const string ORIENTATION_API = "ORIENTATION";
        private const string POWER_OPEN_API = "POWER_OPEN";
        private const string RECHECK_LICENSE_API = "RECHECK_LICENSE";
        private const string RECHECK_PRIVACY_POLICY_API = "RECHECK_PRIVACY_POLICY";
        private const string REOPEN_DOOR_API = "REOPEN_DOOR";
        private const string SERVER_URL_API = "SERVER_URL";
        private const string SHAKE_BACKGROUND_API = "SHAKE_BACKGROUND";
        private const string PROXIMITY_LEVEL_TO_AUTO_ACTIVATE_CREDENTIAL_API = "PROXIMITY_LEVEL_TO_AUTO_ACTIVATE_CREDENTIAL";
        private const string TAP_IN_API = "TAP_IN";
        private const string TAP_OUT_API = "TAP_OUT";
        private const string DEVELOPER_MODE_API = "DEVELOPER_MODE";
        private const string ENDPOINT_VERSION_API = "ENDPOINT_VERSION";

        /// <summary>
        /// Backing fields for the properties; an object made with the parameterless constructor
        /// leaves them at their defaults, so strings are null, numbers are zero and flags are
        /// false.
        /// </summary>
        private string apiUrl;
        private string appVersion;
        /// <summary>
        /// Stored as an int, while its key and property keep the ACESS spelling.
        /// </summary>
        private int backgroundAcessFeedback;
        private string beaconUUID;
        private string deviceToken;
        private bool leashingMode;
        /// <summary>
        /// The leashing-mode power, the two recheck values and reopenDoor use long and double
        /// rather than int, so the range a stored value can take follows these types.
        /// </summary>
        private long leashingModePower;
        private string license;
        private int logLevel;
        private bool multiRegion;
        private bool openAuto;
        private int orientation;
        private bool powerOpen;
        private long recheckLicense;
        private long recheckPrivacyPolicy;
        private double reopenDoor;
        private string serverUrl;
        private bool shakeBackground;
        private int proximityLevelToAutoActivateCredential;
        private int tapIn;
        private int tapOut;
        /// <summary>
        /// Typed as UserRole rather than a primitive, and the only field with neither a key
        /// constant nor an entry in fieldMap.
        /// </summary>
        private UserRole tutorialShowed;
        private bool developerMode;
        private string endpointVersion;

        #region api_url
        public string ApiUrl
        {
            get { return apiUrl; }
            set { apiUrl = value; }
        }
        #endregion

        #region app_version
        public string AppVersion
        {
            get { return appVersion; }
            set { appVersion = value; }
        }
        #endregion

        #region background_acess_feedback
        public int BackgroundAcessFeedback
        {
            get { return backgroundAcessFeedback; }
            set { backgroundAcessFeedback = value; }
        }
        #endregion

        #region beacon_uuid
        public string BeaconUUID
        {
            get { return beaconUUID; }
            set { beaconUUID = value; }
        }
        #endregion

        #region device_token
        public string DeviceToken
        {
            get { return deviceToken; }
            set { deviceToken = value; }
        }
        #endregion

        #region leashing_mode
        public bool LeashingMode
        {
            get { return leashingMode; }
            set { leashingMode = value; }
        }
        #endregion

        #region leashing_mode_power
        public long LeashingModePower
        {
            get { return leashingModePower; }
            set { leashingModePower = value; }
        }
        #endregion

        #region license
        public string License
        {
            get { return license; }
            set { license = value; }
        }
        #endregion

        #region log_level
        public int LogLevel
        {
            get { return logLevel; }
            set { logLevel = value; }
        }
        #endregion

        #region multi_region
        public bool MultiRegion
        {
            get { return multiRegion; }
            set { multiRegion = value; }
        }
        #endregion

        #region open_auto
        public bool OpenAuto
        {
            get { return openAuto; }
            set { openAuto = value; }
        }
        #endregion

        #region orientation
        public int Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        #endregion

        #region power_open
        public bool PowerOpen
        {
            get { return powerOpen; }
            set { powerOpen = value; }
        }
        #endregion

        #region recheck_license
        public long RecheckLicense
        {
            get { return recheckLicense; }
            set { recheckLicense = value; }
        }
        #endregion

        #region recheck_license_privacy_policy
        public long RecheckPrivacyPolicy
        {
            get { return recheckPrivacyPolicy; }
            set { recheckPrivacyPolicy = value; }
        }
        #endregion

        #region reopen_door
        public double ReopenDoor
        {
            get { return reopenDoor; }
            set { reopenDoor = value; }
        }
        #endregion

        #region server_url
        public string ServerUrl
        {
            get { return serverUrl; }
            set { serverUrl = value; }
        }
        #endregion

        #region shake_background
        public bool ShakeBackground
        {
            get { return shakeBackground; }
            set { shakeBackground = value; }
        }
        #endregion

        #region proximity_level_to_auto_activate_credential
        public int ProximityLevelToAutoActivateCredential
        {
            get { return proximityLevelToAutoActivateCredential; }
            set { proximityLevelToAutoActivateCredential = value; }
        }

        #endregion

        #region tap_in
        public int TapIn
        {
            get { return tapIn; }
            set { tapIn = value; }
        }
        #endregion

        #region tap_out
        public int TapOut
        {
            get { return tapOut; }
            set { tapOut = value; }
        }
        #endregion

        #region tutorial_showed_user_role
        /// <summary>
        /// Read and written like the other properties, but because fieldMap has no key for it, it
        /// is absent from the key-to-property map.
        /// </summary>
        public UserRole TutorialShowed
        {
            get { return tutorialShowed; }
            set { tutorialShowed = value; }
        }
        #endregion

        #region developer_mode
        public bool DeveloperMode
        {
            get { return developerMode; }
            set { developerMode = value; }
        }
        #endregion
        
        #region endpoint_version
        public string EndpointVersion
        {
            get { return endpointVersion; }
            set { endpointVersion = value; }
        }
        #endregion

        /// <summary>
        /// Chains to the base constructor and sets nothing else, for callers that fill the
        /// properties one by one.
        /// </summary>
        public DeviceSettings() : base(){}

        /// <summary>
        /// The base constructor runs first, then the JSON object goes unchanged to the inherited
        /// Parse, so the result depends on how Parse reads the object.
        /// </summary>
        public DeviceSettings(JObject json) : base()
        {
            Parse(json);
        }

        /// <summary>
        /// Returns the base class's map with 23 device-settings entries added, one for each key
        /// constant declared above.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            // Starting from the base map keeps whatever key-to-property pairs BaseIdentity
            // defines, so the returned map covers both the inherited properties and this class's.
            IDictionary<string, string> map = base.fieldMap();
            // Writing through the indexer adds the key when it is missing and replaces the value
            // when the base map already holds that key, so a duplicate key never causes a failure
            // here.
            map[API_URL_API] = "ApiUrl";
            map[APP_VERSION_API] = "AppVersion";
            map[BACKGROUND_ACESS_FEEDBACK_API] = "BackgroundAcessFeedback";
            map[BEACON_UUID_API] = "BeaconUUID";
            map[DEVICE_TOKEN_API] = "DeviceToken";
            map[LEASHING_MODE_API] = "LeashingMode";
            map[LEASHING_MODE_POWER_API] = "LeashingModePower";
            map[LICENSE_API] = "License";
            map[LOG_LEVEL_API] = "LogLevel";
            map[MULTI_REGION_API] = "MultiRegion";
            map[OPEN_AUTO_API] = "OpenAuto";
            map[ORIENTATION_API] = "Orientation";
            map[POWER_OPEN_API] = "PowerOpen";
            map[RECHECK_LICENSE_API] = "RecheckLicense";
            map[RECHECK_PRIVACY_POLICY_API] = "RecheckPrivacyPolicy";
            map[REOPEN_DOOR_API] = "ReopenDoor";
            map[SERVER_URL_API] = "ServerUrl";
            map[SHAKE_BACKGROUND_API] = "ShakeBackground";
            // The longest key pairs with ProximityLevelToAutoActivateCredential; the property name
            // on the right must match the C# property spelling character for character, since the
            // map holds it as a plain string.
            map[PROXIMITY_LEVEL_TO_AUTO_ACTIVATE_CREDENTIAL_API] = "ProximityLevelToAutoActivateCredential";
            map[TAP_IN_API] = "TapIn";
            map[TAP_OUT_API] = "TapOut";
            map[DEVELOPER_MODE_API] = "DeveloperMode";
            map[ENDPOINT_VERSION_API] = "EndpointVersion";
            // The returned map has one entry per added key plus the base class's entries, and no
            // entry for TutorialShowed.
            return map;
        }
    }
}
