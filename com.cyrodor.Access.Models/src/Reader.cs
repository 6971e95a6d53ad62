/*
 * Reader is a partial data model for an access reader device, built on BaseIdentity. It declares
 * string keys for the reader's settings, status and version values, and private backing fields
 * that hold that state. Its identity is a 64-bit number made by packing two 32-bit values in
 * generateReaderID. LocalStoreId and CacheId build that number from the two serial-derived halves,
 * and the string overload builds it from a serial's major and minor. Most properties here store
 * and return a field as given. AntiPassBack instead replaces any value that is not a positive
 * whole or half number with USER_MANAGE_ANTI_PASS_BACK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using Cyrodor.SafeAccess.CardSimLib.Proto.BitTransformation;
using Org.BouncyCastle.Pkcs;

namespace com.cyrodor.Access.Models {
    public partial class Reader : BaseIdentity , IEquatable<Reader>, HasParent {

		/// <summary>
		/// These keys are plain string constants. For some of them the literal differs from the
		/// constant name, so match a key by its literal text and not by the constant's name.
		/// </summary>
		public const string ACTIVATION_DISTANCE_API			=  	"ACTIVATION_DISTANCE";
		public const string ALLOW_REQUEST_ACCESS_API 		= 	"ALLOW_REQUEST_ACCESS";
		public const string B_L_E_MAC_ADDR_API 				= 	"B_L_E_MAC_ADDR";
		public const string B_L_E_SELF_ENROLLMENT 			= 	"B_L_E_SELF_ENROLLMENT";
		public const string B_L_E_PUSH_TO_OPEN 				= 	"B_L_E_PUSH_TO_OPEN";
		public const string B_L_E_VERSION_API	 			= 	"B_L_E_VERSION";
		public const string B_L_E_BOOTLOADER_VERSION_API 	= 	"B_L_E_BOOTLOADER_VERSION";
		public const string SECOND_CHIP_VERSION_API 	  	= 	"SECOND_CHIP_VERSION";
		public const string SECOND_CHIP_BOOTLOADER_VERSION_API = 	"SECOND_CHIP_BOOTLOADER_VERSION";
		public const string DEVICE_SERIAL_NUMBER_API		= 	"DEVICE_SERIAL_NUMBER";
		public const string BUILDING_ACCESS_KEY_API 		= 	"BUILDING_ACCESS_KEY";
		public const string BUILDING_MAP_KEY_API 			= 	"BUILDING_MAP_KEY";
		public const string CARD_SYSTEM_KEY_API 			= 	"CARD_SYSTEM_KEY";
		public const string CARD_SYSTEM2_KEY_API 			= 	"CARD_SYSTEM2_KEY";
		public const string CO_ORDINATE_API					= 	"CO_ORDINATE";
		public const string COMPANY_KEY_API					= 	"COMPANY_KEY";
		public const string CUSTOM_API						= 	"CUSTOM";
		/// <summary>
		/// generateReaderID(string) uses a literal -1 for both halves when the serial is empty,
		/// which matches this value and yields the ID -1. Changing this constant alone does not
		/// change that fallback.
		/// </summary>
		public const int DEFAULT_MAJOR_MINOR 				= 	-1;
		public const string DEFAULT_SERIAL 					= 	"0000000000000000";
		public const string DESCRIPTION_API 				= 	"DESCRIPTION";
		public const string LAST_SEE_TIME_API 				= 	"LAST_SEE_TIME";
		public const string LAST_SEE_BY_WHICH_MOBILE_API 	= 	"LAST_SEE_BY_WHICH_MOBILE";
		public const string LAST_SEE_WHERE_API				= 	"LAST_SEE_WHERE";
		public const string LAST_SEE_LOCATION_ALTITUDE_API  =  	"";
		public const string ANTI_PASSBACK_API 				= 	"ANTI_PASSBACK";
		public const string DOMAIN_API 						= 	"DOMAIN";
		public const string HARDWARE_VERSION_API 			= 	"HARDWARE_VERSION";
		public const string L_T_E_IMEI_API 					= 	"L_T_E_IMEI";	// name follow what device return
		public const string L_T_E_VERSION_API 				= 	"L_T_E_VERSION";	// name follow what device return
		public const string LOCATION_API 					= 	"LOCATION";
		public const string LOCATION_ALTITUDE_API 			= 	"LOCATION_ALTITUDE";
		public const string LOCATION_INSTALLED_API 			= 	"LOCATION_INSTALLED";
		public const string INSTALLED_LOCATION_ALTITUDE_API =  "";
		public const string NAME_API 						= 	"NAME";
		public const string POWER_SOURCE_API 				= 	"POWER_SOURCE";
		public const string PRIMARY_CONTACT_KEY_API			= 	"PRIMARY_CONTACT_KEY";
		public const string R_F_I_D_VERSION_API 			= 	"R_F_I_D_VERSION";
		public const string READER_KEY_API 					= 	"READER_KEY";
		public const string RELAY_ACTION 					= 	"RELAY_ACTION";
		public const string REQUEST_ACCESS_DOMAIN_API 		= 	"REQUEST_ACCESS_DOMAIN";
		public const string S_A_B_R_KEY_API 				= 	"S_A_B_R_KEY";
		public const string SECONDARY_CONTACT_KEY_API 		= 	"SECONDARY_CONTACT_KEY";
		public const string SERIAL_NUMBER_API 				= 	"SERIAL_NUMBER";
		public const string STATUS_API 						= 	"STATUS";
		public const string LEASHING_STATUS_API 			= 	"LEASHING_STATUS";
		/// <summary>
		/// The key text is POWER_STRENGTH, not TX_POWER. Code that builds keys from the constant
		/// name will miss it.
		/// </summary>
		public const string TX_POWER_API					= 	"POWER_STRENGTH";
		/// <summary>
		/// iTxPower starts at this value, so comparing against it tells whether a power was ever
		/// assigned.
		/// </summary>
		public const int TX_POWER_NO_VALUE					= 	int.MinValue;
		public const string AUTO_DISCONNECT_API				= 	"AUTO_DISCONNECT";
		/// <summary>
		/// Default for not initial data.
		/// Can be move to remote config.
		/// </summary>
		public const int DEFAULT_AUTO_DISCONNECT			= 	-120;
		public const string TYPE_API 						= 	"TYPE";
		public const string SENSOR_TYPE_API					= 	"SENSOR_TYPE";
		public const string UNKNOW_DEVICE_NAME				= 	"N/A";
		public const string UPDATED_API 					= 	"UPDATED";
		/// <summary>
		/// 65280 is the value the AntiPassBack setter stores for anything it rejects.
		/// </summary>
		public const double USER_MANAGE_ANTI_PASS_BACK	    =   65280d;
		/// <summary>
		/// The preset durations 60, 300 and 600 are whole numbers, so the AntiPassBack setter keeps
		/// them unchanged.
		/// </summary>
		public const double ONE_MINUTES_ANTI_PASS_BACK      =   60d;
		public const double FIVE_MINUTES_ANTI_PASS_BACK     =   300d;
		public const double TEN_MINUTES_ANTI_PASS_BACK      =   600d;
		/// <summary>
		/// 0.5 is the only nonzero fractional part the AntiPassBack setter keeps. Any other
		/// fraction is replaced with USER_MANAGE_ANTI_PASS_BACK.
		/// </summary>
		public const double ANTI_PASS_BACK_STEP         	=   0.5;
		public const int ANTI_PASS_BACK_STEP_COUNT    		= 	60;
		
		/// <summary>
		/// save wi fi mac address
		/// </summary>
		public const string WI_FI_MAC_ADDR_API = "WI_FI_MAC_ADDR";

		/// <summary>
		/// save wifi firmware version
		/// </summary>
		public const string WI_FI_VERSION_API 	= "WI_FI_VERSION";
		public const string WIEGAND_READER_TYPE_API = "WIEGAND_READER_TYPE";

		public const string TAP_IN_OUT_DISTANCE_API 		= "TAP_IN_OUT_DISTANCE";
		public const string MAX_DAY_STORE_USER_PIN_API 		= "MAX_DAY_STORE_USER_PIN";
		public const string ALLOW_EMERGENCY_ACCESS_WITH_KEYPAD_API = "ALLOW_EMERGENCY_ACCESS_WITH_KEYPAD";
		public const string ACTION 							= "ACTION";

		public const string REQUEST_OTP_API					=  "REQUEST_OTP";
		public const string EXTENDER_CONFIGURATION_API 		= "EXTENDER_CONFIGURATION";
		public const string MIFARE_SECTORS_TO_READ_API		= "MIFARE_SECTORS_TO_READ";
		public const string USE_EXTERNAL_ANTENNA_API		= "USE_EXTERNAL_ANTENNA";
		/// <summary>
		/// The key text is AUTH_TOKEN, not the constant's AUTHEN spelling.
		/// </summary>
		public const string AUTHEN_TOKEN_API				= "AUTH_TOKEN";

		/// <summary>
		/// The polling API.
		/// </summary>
		public const string POLLING_API 					= "POLLING_API";
		/// <summary>
		/// The key text carries an _MS suffix that the constant name does not.
		/// </summary>
		public const string POLLING_INTERVAL_API			= "POLLING_INTERVAL_MS";
		public const string HARDWARE_TYPE_API 				= "HARDWARE_TYPE";

		public const string ALLOW_SELF_UPDATE_API 			= "ALLOW_SELF_UPDATE";
		/// <summary>
		/// The key text is LAST_CONFIG_DATETIME, not LAST_CONFIG_TIME.
		/// </summary>
		public const string LAST_CONFIG_TIME_API			= "LAST_CONFIG_DATETIME";

		/// <summary>
		/// Stored skip value and sample for filter jitter
		/// </summary>
		public const string JITTER_FILTER_RANGE_API 		= 	"JITTER_RANGE";
		public const string JITTER_FILTER_SAMPLE_API	 	= 	"JITTER_SAMPLE";

		/// <summary>
		/// The MQTT status API.
		/// </summary>
		public const string DEVICE_ID_API					= 	"DEVICE_ID";
		/// <summary>
		/// MAC_ADDRESS is a different key from WI_FI_MAC_ADDR (WI_FI_MAC_ADDR_API) and
		/// ORIGINAL_WIFI_MAC_ADDRESS. The three constants are not interchangeable.
		/// </summary>
		public const string WIFI_MAC_ADDRESS_API			= 	"MAC_ADDRESS";
		public const string ROUTER_VERSION_API				= 	"ROUTER_VERSION";
		public const string SAM_VERSION_API					= 	"SAM_VERSION";
		public const string MODULE_OUTPUT_API				= 	"MODULE_OUTPUT";
		public const string BUILDING_SYSTEM_KEY_API			= 	"BUILDING_SYSTEM_KEY";
		public const string MQTT_CONNECTION_STATUS_API		= 	"MQTT_CONNECTION_STATUS";
		public const string READER_UPDATE_CONFIG_STATUS_API	= 	"READER_UPDATE_CONFIG_STATUS";

		public const string OSDP_SCBK_API					= 	"OSDP_SCBK";
		/// <summary>
		/// For this key and POLLING_API, the _API suffix is part of the key text itself.
		/// </summary>
		public const string SERVER_CONFIG_API				= 	"SERVER_CONFIG_API";
		public const string START_TIME_TO_UPDATE_FIRMWARE_API = "START_TIME_TO_UPDATE_FIRMWARE";

		public const string DEVICE_NAME_API 				=  "DEVICE_NAME";

		public const string OSDP_SECURE_CHANNEL_API 		= 	"OSDP_SECURE_CHANNEL";
		public const string POLLING_TYPE_API 				= 	"POLLING_TYPE";
		public const string DEVICE_U_D_I_D_API 				= 	"DEVICE_U_D_I_D";

		public const string END_TIME_TO_UPDATE_FIRMWARE_API = 	"END_TIME_TO_UPDATE_FIRMWARE";
		public const string ENROLLMENT_TIME_API 			= 	"ENROLLMENT_TIME";
		public const string LAST_POLLING_DATETIME_API 		= 	"LAST_POLLING_DATETIME";
		public const string OSDP_DEVICE_ID_API 				=  "OSDP_DEVICE_ID";
		public const string FIRMWARES_TO_UPDATE_API 		= 	"FIRMWARES_TO_UPDATE";
		public const string FIRMWARE_KEYS_TO_UPDATE_API 	= 	"FIRMWARE_KEYS_TO_UPDATE";
		public const string RELAY_STATE_API 				=  "RELAY_STATE";

		public const string IDLE_COLOR_API 					=  "IDLE_COLOR";
		public const string CARD_READ_COLOR_API 			=  "CARD_READ_COLOR";
		public const string HOST_CONTROLLED_COLOR_API 		=  "HOST_CONTROLLED_COLOR";

		public const string CASI_OUTPUT_10_DIGITS_API 		=  "CASI_OUTPUT_10_DIGITS";

		/// <summary>
		/// The key text is DEVICE_OUTPUT, with no INLINE_IOT prefix.
		/// </summary>
		public const string INLINE_IOT_DEVICE_OUTPUT_API 	= 	"DEVICE_OUTPUT";

		public const string WIEGAND_OUTPUT_API 	            =  "WIEGAND_OUTPUT";

		public const string SUPPORT_STF_FIRMWARE_API 	    = 	"SUPPORT_STF_FIRMWARE";

		public const string SWDK_CONFIGED_API 	            =  "SWDK_CONFIGED";

		public const string ENABLE_LED_API 	            	=  "ENABLE_LED";

		public const string LED_CONNECTED_STATE_API			=  "LED_CONNECTED_STATE";
		public const string LED_POWER_STATE_API				=  "LED_POWER_STATE";

		public const string SENSOR_PROFILE_KEY_API			=  "SENSOR_PROFILE_KEY";
		public const string SENSOR_CONF_TEMPLATE_KEY_API	=  "SENSOR_CONF_TEMPLATE_KEY";

		public const string ALLOW_SEND_DEVICE_NUMBER_API	=  "ALLOW_SEND_DEVICE_NUMBER";
		public const string DEVICE_NUMBER_API				=  "DEVICE_NUMBER";

		public const string CONFIG_SUPPORT_TAGS_API			=  "CONFIG_SUPPORT_TAGS";
		public const string CONFIG_PROCESS_UUID_API 		=  "CONFIG_PROCESS_UUID";

		/// <summary>
		/// BLE_MAC_ADDRESS is a different key from B_L_E_MAC_ADDR (B_L_E_MAC_ADDR_API). Likewise,
		/// SABRE_DEVICE_TYPE_API's DEVICE_TYPE is separate from TYPE_API's TYPE.
		/// </summary>
		public const string SABRE_BLE_MAC_ADDRESS_API	=  "BLE_MAC_ADDRESS";
		public const string ORIGINAL_WIFI_MAC_ADDRESS_API	 =  "ORIGINAL_WIFI_MAC_ADDRESS";
		public const string COMMAND_API						=  "COMMAND";
		public const string SABRE_DEVICE_TYPE_API	 		=  "DEVICE_TYPE";
		public const string CONFIGURATIONS_API	 		  	= 	"CONFIGURATIONS";
		public const string WIFI_CONFIGURATIONS_API 	  	= 	"WIFI_CONFIGURATIONS";
		public const string SAM_VERSION_SERIAL_API 		  	= 	"SAM_VERSION_SERIAL";
		public const string SAM_APPLET_VERSION_API 		  	= 	"SAM_APPLET_VERSION";
		public const string SAM_APPLET_UNIQUE_ID_API 	  	= 	"SAM_APPLET_UNIQUE_ID";
		public const string FAST_SCP_PUB_KEY_API 	      	= 	"FAST_SCP_PUB_KEY";
		public const string SAM_TYPE_API 	      	 		= 	"SAM_TYPE";
		public const string WIFI_PROFILE_KEY_API 	      	=  "WIFI_PROFILE_KEY";
		public const string FACTORY_CONFIG_API 	      		=  "FACTORY_CONFIG";

		public const string SABRE_NAME_API 	      	 		=   "SABRE_NAME";
		public const string FRIENDLY_NAME_API 	      	 	=   "FRIENDLY_NAME";

		/// <summary>
		/// Callers get a compiler warning from the Obsolete attribute. The number returned is the
		/// same one that CacheId renders as text.
		/// </summary>
		[Obsolete]
		public override long LocalStoreId()
		{
			return generateReaderID(this.CardSystemIdFromSerial, this.ReaderIdFromSerial);
		}

        /// <summary>
        /// Returns the packed ID in decimal. For example, halves 1 and 2 give "4294967298", and
        /// halves -1 and -1 give "-1".
        /// </summary>
        public override string CacheId()
		{
			return generateReaderID(this.CardSystemIdFromSerial, this.ReaderIdFromSerial).ToString();
		}

		/// <summary>
		/// Packs two 32-bit halves into one 64-bit ID: the first argument goes in the high 32 bits,
		/// the second in the low 32 bits. The low half is taken as unsigned, so it never touches
		/// the high half: (-1, -1) gives -1 and (5, -1) gives 25769803775. Example: (1, 2) gives
		/// 4294967298.
		/// </summary>
		public static long generateReaderID(int cardIdFromSerial, int readerIdFromSerial)
		{
			// The cast to long must happen before the shift. Shifting an int by 32 would leave it
			// unchanged, because C# uses only the low five bits of an int shift count.
			return (long)cardIdFromSerial << 32 | (uint)readerIdFromSerial;
		}

		/// <summary>
		/// A null or empty serial skips parsing and gives -1, the same result as a serial whose
		/// major and minor both fail to parse.
		/// </summary>
		public static long generateReaderID(string iSerial)
		{
			long result;
			if (!string.IsNullOrEmpty(iSerial))
			{
				SerialParser serialParser = new SerialParser(iSerial);
				// The major and minor are hex text, read as the Serial setter reads them; text that
				// is not hex gives -1.
				result = generateReaderID(Utility.TryParseInt(serialParser.BeaconMajor), Utility.TryParseInt(serialParser.BeaconMinor));
			}
			else
			{
				result = generateReaderID(-1, -1);
			}
			return result;
		}

		private double iAccuracy;

        /// <summary>
        /// The accuracy of the validation fence (meters)
        /// Ideally, the value would come from the device.
        ///</summary>
		public double Accuracy
		{
			// Unlike ActivationDistance, this setter raises no property change, so bound views are
			// not told when Accuracy changes.
			set
			{
				this.iAccuracy = value;
			}
			get
			{
				return this.iAccuracy;
			}
		}

		private long iActivationDistance;

		public const long ActivationDistanceScale = 1L;

		/// <summary>
		/// signal distance of a validation fence (centimetres)
		/// </summary>
		public long ActivationDistance
		{
			get
			{
				return this.iActivationDistance;
			}
			set
			{
				this.iActivationDistance = value;
				// The notification is raised after the field is written, so listeners reading
				// ActivationDistance already see the new value. The name string must match the
				// property name exactly.
				base.OnPropertyChanged("ActivationDistance");
			}
		}

		private long iCardSystemID;
		private double iDistance;

        private string iName;

		private string iAdvertisement;

		/// <summary>
		/// Plain storage with no change notification. Any string, including null, is kept as given.
		/// </summary>
		public string Advertisement
		{
			get
			{
				return this.iAdvertisement;
			}
			set
			{
				this.iAdvertisement = value;
			}
		}

		private int iRSSI;
		private string iSerial;
		private Version iVersion;
		private string iFullAdvertisedName;
		private IList<LeashingConfig> iLeashingConfigs;

		/// <summary>
		/// Leashing config of this reader
		/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		public IList<LeashingConfig> LeashingConfigs{
			// The JsonIgnore attribute makes Newtonsoft.Json skip this list, so a serialized
			// Reader carries no leashing configs. After deserialization the list keeps whatever
			// value the field had. The getter hands out the stored list itself, so edits by a
			// caller change this reader's list.
			get
			{
				return this.iLeashingConfigs;
			}
			set
			{
				// The reference is stored as given, null included, with no copy and no
				// notification.
				this.iLeashingConfigs = value;
			}
		}
		private bool iAllowRequestAccess;
		
		/// <summary>
		/// Plain storage of the flag with no change notification.
		/// </summary>
		public bool AllowRequestAccess
		{
			get
			{
				return this.iAllowRequestAccess;
			}
			set
			{
				this.iAllowRequestAccess = value;
			}
		}

		/// <summary>
		/// The getter returns the stored value, and the setter keeps only positive whole or half
		/// values. Anything else becomes USER_MANAGE_ANTI_PASS_BACK.
		/// </summary>
		public double AntiPassBack
		{
			get
			{
				return this.iAntiPassBack;
			}
			set
			{
				// Zero, negative numbers and NaN all fail this test and store 65280.
				if (value > 0d)
				{
					// Subtracting the truncated integer part leaves the fraction. For example, 2.5
					// leaves 0.5 and is kept, while 2.25 leaves 0.25 and becomes 65280.
					double fraction = value - (int)value;
					// Exact comparison works because 0.5 and 0 are exact in binary floating point.
					// A value such as 2.5000001 is rejected.
					if (fraction == 0d || fraction == 0.5)
					{
						// USER_MANAGE_ANTI_PASS_BACK is itself whole, so assigning the stored
						// value back keeps it unchanged.
						this.iAntiPassBack = value;
					}
					else
					{
						this.iAntiPassBack = USER_MANAGE_ANTI_PASS_BACK;
					}
				}
				else
				{
					this.iAntiPassBack = USER_MANAGE_ANTI_PASS_BACK;
				}
			}
		}

		private string yy;
		private string yz;
		private bool za;
		private bool zb;
		private bool zc;
		private bool zd;
		private byte[] ze;
		private string zf;
		private uint zh;
		private BuildingMap zi;
		private double zl;
		private double zm;
		private long zn;
		private ReaderCustom zo;
		private string zp;
		private string zq;
		private Version zr;
		private string zs;
		private string zt;
		private string iIdentifier;
		private string iHelperIdentifier;
		private DateTime lastChange;
		private long iLastConfigTime;
		private ResponseUIType iHelperResponseMode;
		private long lastSeeByWhichMobile;
		private double iLastSeeLatitude;
		private double iLastSeeLongtitude;
		private double iLastSeeAltitude;
		private DateTime iLastSeeTime;
		private double iLocationInstalledLatitude;
		private double iLocationInstalledLongtitude;
		private double iLocationInstalledAltitude;
		private double iLocationLatitude;
		private double iLocationLongtitude;
		private double iLocationAltitude;
		private string iLTEImei;
		private string iLTEVersion;
		private bool iIsReset;
		private string iPowerSource;
		private string iRequestAccessDomain;
		private string iRFIDVersion;
		private string iSecondChipBootLoaderVersion;
		private string iSecondChipVersion;
		private bool iEnableWifiConfig;
		private bool iConfigWifiPassword;
		private byte[] iWifiRootCert;
		/// <summary>
		/// Pkcs12Store is BouncyCastle's in-memory PKCS#12 container. Its password and alias are
		/// held apart in iWifiClientP12Password and iWifiClientP12Alias.
		/// </summary>
		private Pkcs12Store iWifiClientP12;
		private IList<WifiSSID> iWifiSSIDs;
		private long iWifiProfileID;
		private bool iUseWifiExternalAntenna;
		private TxPowerUnit iTxPowerUnit;
		private int iTapInOutDistance;
		private int iKeypadFormatType;
		private ReaderType iType;
		private SensorType sensorType;
		private int iReadInfoFailedAttempt;
		private string iWiegandReaderType;
		private WifiFirmware iWifiFirmware;
		private string iWifiVersion;
		private int iPinMaxDaysStore;
		private long iOtpPin;
		private bool iAllowEmergencyKeypadAccess;
		private IList<long> iExtenderConfiguration;
		private string iServerHost;
		private string iAuthenToken;
		private string iPollingApi;
		private int iPollingInterval;
		private OSDPConf iOsdpConfiguration;

        private bool iIsOsdpInstallMode;
        /// <summary>
        /// TransformationAlgorithm comes from the imported BitTransformation namespace. This list
        /// sits beside the iEnableBitTransform flag.
        /// </summary>
        private IList<TransformationAlgorithm> iTransformationAlgorithms;
        private bool iEnableBitTransform;
		private string mqttConnectionStatus;
		private MqttConnectionStatus iConnectionStatusOfMqtt;
		private string iReaderUpdateConfigStatus;
		private string iOsdpScbk;
		private string iServerConfigApi;
		private DateTime iStartTimeUpdateFirmware;
		private string iDeviceName;
		private bool iOsdpSecureChannel;
		private string pollingType;
        private string iDeviceUdid;
		private DateTime iEndTimeUpdateFirmware;
		private DateTime iEnrollmentTime;
		private DateTime iLastPollingTime;
		private long iOsdpDeviceId;
		private bool iLogoUsed;
		private ReaderPollingType readerPollingType;
		/// <summary>
		/// Declared as the concrete List&lt;int&gt;, unlike the IList fields around it.
		/// </summary>
		private List<int> _inLineIotModuleOutput;
		private string iIdleColor;
		private string iCardReadColor;
		private string iHostControlledColor;
		private bool iIsSupportSTF;
		private bool iIsSWDKConfigured;
		private RelayStatus iRelayStatus;
		private IList<Firmware> iFirmwaresToUpdate;
		private IList<long> iFirmwaresKeyToUpdate;
		private bool iIsCasiOutput;
		private User iPrimaryContact;
		private User iSecondaryContact;
		private ConfigSupportTags iConfigSupportTag;
		private ConfigSupportTags iWifiConfigSupportTag;
		private ReaderStatus readerStatus;
		private long iSensorProfileKey;
		private long iSensorConfTemplateKey;
		private string iConfigProcessUuid;
		private HardwareInfoResponse iHardwareInfo;
		private string iCustomOSDP;
		private SensorVersion iSensorVersion;
		private SamDetail iSamDetail;
		private FactoryConfig iFactoryConfig;
		private IList<WifiProfileModel> iWifiProfiles;
		private bool iIsUpdateLED;
		private bool iIsEnableLED;
        private string iConnectedLEDState;
        private string iPowerLEDState;
        private bool iIsWifiEnterpriseChanged;
        private string iClientCertString;
        private string aev;
        private string aew;
        private int aey;
        private bool aez;
        private string iExtenderReaderData;
        private long iOldConfigTime;
        private int iPeripheralId;
        private DateTime iLastAntipassbackTime;
        private long iPrimaryContactID;
        private string iSABRID;
        private long iSecondaryContactID;
        private bool iAllowSelfUpdate;
        private string iWifiPassword;
        private string iWifiClientP12Password;
        private string iWifiClientP12Alias;
        private int iWifiType;
        private bool iStatus;
        /// <summary>
        /// Starting at TX_POWER_NO_VALUE means a reader whose power was never set can be told apart
        /// from one set to a real value.
        /// </summary>
        private int iTxPower = TX_POWER_NO_VALUE;
        /// <summary>
        /// The int constant -120 converts implicitly to sbyte only because it fits -128 to 127. A
        /// default outside that range would not compile here.
        /// </summary>
        private sbyte iAutoDisconnect = DEFAULT_AUTO_DISCONNECT;
        private bool iLeashingEnable;
        private long iJitterFilterRange;
        private int iJitterFilterSample;
        private string iWifiMacAddress;
        private int iMifareSectorsToRead;
        private string iDeviceId;
        private string iHidRouterVersion;
        private string iHidSamVersion;
        private long iBuildingSystemId;
        private string iVirtualWalletCredentials;
        private string iVirtualWalletEncryptionKey;
        private long iPhoneAuthenticationTimestamp;
        private DecodedWifiInfo iWifiInfoData;
        private bool iAllowSendDeviceNumber;

    }
}
