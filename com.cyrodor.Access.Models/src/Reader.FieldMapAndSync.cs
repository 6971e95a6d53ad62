/*
 * Holds part of the Reader model: backing fields with their defaults, serial-connection settings
 * kept out of JSON, equality by serial or identifier, the map from API field names to property
 * names, and a reflection-driven sync over a fixed list of property names. UpdateModelDb and
 * IsChangedModelDb walk the same list with the same null-aware comparison, so IsChangedModelDb
 * returns true exactly when UpdateModelDb would assign at least one property. fieldMap extends the
 * base class map rather than replacing it.
 */
using Cyrodor.SafeAccess.CardSimLib;
using Cyrodor.SafeAccess.CardSimLib.Proto;
using Serialization.Proto;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace com.cyrodor.Access.Models
{
	public partial class Reader : BaseIdentity, IEquatable<Reader>, HasParent
	{
		/// <summary>
		/// These serial-connection properties are skipped by Newtonsoft.Json serialization and read
		/// and write their backing fields directly, with no validation.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore] 
		public string RootCertString
		{
			get => rootCertString;
			set => rootCertString = value;
		}

		[Newtonsoft.Json.JsonIgnore] public string SerialPath
		{
			get => serialPath;
			set => serialPath = value;
		}

		[Newtonsoft.Json.JsonIgnore] public int Baudrate
		{
			get => baudrate;
			set => baudrate = value;
		}

		[Newtonsoft.Json.JsonIgnore] public int SerialDeviceId
		{
			get => serialDeviceId;
			set => serialDeviceId = value;
		}

		[Newtonsoft.Json.JsonIgnore] public bool IsOldSensor
		{
			get => isOldSensor;
			set => isOldSensor = value;
		}

		/// <summary>
		/// Reads and writes delayTime, which starts at 30.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore] public int DelayTime { get => delayTime; set => delayTime = value; }

		private int iCardSystemIdFromSerial = -1;
		private int iReaderIdFromSerial = -1;

		/// <summary>
		/// Names of public instance properties that UpdateModelDb copies and IsChangedModelDb
		/// compares. Each name is resolved by reflection at call time, so a name with no matching
		/// public property is skipped silently; renaming a property without updating this list
		/// quietly stops it syncing. Every entry also appears as a property name in fieldMap.
		/// </summary>
		private readonly IList<string> iPropertiesForSync = new List<string>()
			{
				"BLESelfEnrollment",
				"BLEPushToOpen",
				"OtpPin", 
				"ExtenderConfiguration",
				"LeashingEnable",
				"AutoDisconnect",
				"AntiPassBack",
				"TapInOutDistance",
				"PinMaxDaysStore",
				"AllowEmergencyKeypadAccess",
				"MifareSectorsToRead",
				"UseExternalAntenna",
				"AuthenToken",
				"PollingApi",
				"PollingInterval",
				"AllowSelfUpdate",
				"JitterFilterRange",
				"JitterFilterSample",
			};

		/// <summary>
		/// Starts at 255 * 256, which is 65280.
		/// </summary>
		private double iAntiPassBack = 255 * 256;

		private int iBuildingKeyFromSerial = -1;
		private bool iCanAllowRequestAccess = true;

		private long iCardSystemKey = -1;
		private int iCardSystemKey2 = -1;
		private IList<long> iCardSystems = new List<long>();
		private long iCustomerKey = -1;
		private string iDescription = string.Empty;
		private string iDomain = string.Empty;
		private long iSensorKeyFromSerial = -1;

		private int iKey = -1;

		/// <summary>
		/// Default response mode until another value is assigned.
		/// </summary>
		private Cyrodor.SafeAccess.CardSimLib.Proto.ResponseUIType iResponseMode =
			Cyrodor.SafeAccess.CardSimLib.Proto.ResponseUIType.ISecureAuthenticationResult;

		private string iFriendlyName = string.Empty;
		private DateTime iLastChange = DateTime.MinValue;
		private long iLocationKey = -1;
		private DateTime iReadNameTime = DateTime.MinValue;

		private List<RssiInfo> iRecentBleRssi = new List<RssiInfo>();

		private List<RssiInfo> iRecentBeaconRssi =
			new List<RssiInfo>();

		private string iRSSIImage = "RSSI1.png";
		private string iSensorType = string.Empty;
		private long iSubContractorKey = -1;
		private bool iSynchronized = true;
		private string iWifiName = string.Empty;
		private string iWiegand26HexString = string.Empty;
		private string iWhereLastSee = string.Empty;
		private string iLastSeeByWhichMobile = string.Empty;
		private long iDeviceNumber = -1;
		/// <summary>
		/// Default serial speed of 115200, exposed through Baudrate.
		/// </summary>
		private int baudrate = 115200;
		private int iHidRModuleOutput = 2;
		private WiegandOutput iWiegandOutput = WiegandOutput.READER_WIEGAND_LINES;
		private bool wiegandOutputStatusForCASI = true;
		private int wiegand26ValueForCASI = int.MinValue;
		private sbyte rssiOffsetForCASI = -120;
		private bool recordLocationEnable = true;
		private long speedThresholdToRecordUserLocation = 60;
		private int radiusToSkipJitterFilterRange = 1;
		private string otpPin = string.Empty;

		private StmChipType iStmChipType = StmChipType.UNKNOWN_STM_CHIP;

		private int secondChipBootLoaderVersion = -1;
		private string otpSerial = string.Empty;
		private string deviceUdid = string.Empty;
		private string serverConfigIp = string.Empty;
		private string deviceType = string.Empty;
		private long updateFirmwareStartTime = -1;
		private string deviceName = string.Empty;
		private long updateFirmwareEndTime = -1;
		/// <summary>
		/// These configuration objects are created up front, so the fields start non-null.
		/// </summary>
		private Configuration iOneConfigData = new Configuration();
		private WifiAppConfig iWifiOneConfigData = new WifiAppConfig();
		private Ver communicationVersion = new Ver();
		private bool isSupportStf = true;
		private long lastPollingTime = -1;
		private int delayTime = 30;
		/// <summary>
		/// Unlike the fields above, these four have no initializer: the strings start null,
		/// serialDeviceId starts at 0 and isOldSensor starts false.
		/// </summary>
		private string rootCertString;
		private string serialPath;
		private int serialDeviceId;
		private bool isOldSensor;

		public Reader()
		{
		}

		/// <summary>
		/// Check if this reader has any hardware info
		/// </summary>
		/// <returns>true or false</returns>
		public bool HasHardwareInfo()
		{
			// Compares ReadNameTime against DateTime.MinValue, so a reader whose ReadNameTime has
			// never been set to another value returns false.
			return ReadNameTime != DateTime.MinValue;
		}

		/// <summary>
		/// Readers are matched by Serial, unless either reader still carries DEFAULT_SERIAL, in which
		/// case Identifier decides, so a.Equals(b) and b.Equals(a) agree.
		/// </summary>
		public bool Equals(Reader other)
		{
			// A null argument is never equal.
			if (other == null)
			{
				return false;
			}

			// If either side carries DEFAULT_SERIAL, serials cannot tell readers apart, so
			// Identifier decides. For example, Serial "A" against DEFAULT_SERIAL compares
			// identifiers, while "A" against "B" returns false without looking at identifiers.
			// Both comparisons are ordinal and case-sensitive, and two null serials count as
			// equal.
			if (string.Equals(Serial, DEFAULT_SERIAL) || string.Equals(other.Serial, DEFAULT_SERIAL))
			{
				return string.Equals(Identifier, other.Identifier);
			}

			return string.Equals(Serial, other.Serial);
		}

		/// <summary>
		/// Starts from the base map and sets entries through the indexer, so a key already present
		/// in the base map gets the value set here. Keys mapped to CUSTOM_FIELD_API are marked with
		/// that constant instead of a single property name.
		/// </summary>
		protected override IDictionary<string, string> fieldMap()
		{
			IDictionary<string, string> field = base.fieldMap();
			field[ACTIVATION_DISTANCE_API] = "ActivationDistance";
			field[ALLOW_REQUEST_ACCESS_API] = "AllowRequestAccess";
			field[BUILDING_MAP_KEY_API] = "BuildingMapID";
			field[CARD_SYSTEM_KEY_API] = "CardSystemID";
			field[CARD_SYSTEM2_KEY_API] = "CardSystem2ID";
			field[DESCRIPTION_API] = "Description";
			field[DOMAIN_API] = "Domain";
			field[NAME_API] = "Name";
			field[FRIENDLY_NAME_API] = "FriendlyName";
			field[PRIMARY_CONTACT_KEY_API] = "PrimaryContactID";
			field[READER_KEY_API] = "ID";
			field[SECONDARY_CONTACT_KEY_API] = "SecondaryContactID";
			field[SERIAL_NUMBER_API] = "Serial";
			field[S_A_B_R_KEY_API] = "SABRID";
			field[TYPE_API] = "Type";
			field[SENSOR_TYPE_API] = "SensorType";
			field[UPDATED_API] = "LastChange";
			// Coordinate, location and TX power keys carry CUSTOM_FIELD_API instead of a property
			// name.
			field[CO_ORDINATE_API] = CUSTOM_FIELD_API;
			field[LOCATION_API] = CUSTOM_FIELD_API;
			field[LOCATION_INSTALLED_API] = CUSTOM_FIELD_API;
			field[LOCATION_ALTITUDE_API] = "LocationAltitude";
			field[INSTALLED_LOCATION_ALTITUDE_API] = "LocationInstalledAltitude";
			field[LAST_SEE_LOCATION_ALTITUDE_API] = "LastSeeAltitude";
			field[TX_POWER_API] = CUSTOM_FIELD_API;

			field[REQUEST_ACCESS_DOMAIN_API] = "RequestAccessDomain";
			field[HARDWARE_VERSION_API] = "HardWareVersion";
			field[WIEGAND_READER_TYPE_API] = "WiegandReaderType";
			field[POWER_SOURCE_API] = "PowerSource";
			field[B_L_E_MAC_ADDR_API] = "BLEMacAddress";
			field[B_L_E_SELF_ENROLLMENT] = "BLESelfEnrollment";
			field[B_L_E_PUSH_TO_OPEN] = "BLEPushToOpen";
			field[B_L_E_VERSION_API] = "BLEVersion";
			field[L_T_E_IMEI_API] = "LTEImei";
			field[L_T_E_VERSION_API] = "LTEVersion";
			field[R_F_I_D_VERSION_API] = "RFIDVersion";
			field[WI_FI_MAC_ADDR_API] = "WifiMacAddress";
			field[WI_FI_VERSION_API] = "WifiVersion";
			field[STATUS_API] = "ReaderStatus";
			field[LEASHING_STATUS_API] = "LeashingEnable";
			field[CUSTOM_API] = "Custom";
			field[AUTO_DISCONNECT_API] = "AutoDisconnect";
			field[B_L_E_BOOTLOADER_VERSION_API] = "BLEBootLoaderVersion";
			field[SECOND_CHIP_VERSION_API] = "SecondChipVersion";
			field[SECOND_CHIP_BOOTLOADER_VERSION_API] = "SecondChipBootLoaderVersion";
			field[DEVICE_SERIAL_NUMBER_API] = "DeviceSerialNumber";
			field[LAST_SEE_TIME_API] = "LastSeeTime";
			field[LAST_SEE_BY_WHICH_MOBILE_API] = "LastSeeByWhichMobile";
			// AntiPassBack is also in iPropertiesForSync, as are the other sync-list names mapped
			// in this method.
			field[ANTI_PASSBACK_API] = "AntiPassBack";
			field[LAST_SEE_WHERE_API] = CUSTOM_FIELD_API;
			field[TAP_IN_OUT_DISTANCE_API] = "TapInOutDistance";
			field[MAX_DAY_STORE_USER_PIN_API] = "PinMaxDaysStore";
			field[ALLOW_EMERGENCY_ACCESS_WITH_KEYPAD_API] = "AllowEmergencyKeypadAccess";
			field[REQUEST_OTP_API] = "OtpPin";
			field[EXTENDER_CONFIGURATION_API] = "ExtenderConfiguration";
			field[MIFARE_SECTORS_TO_READ_API] = "MifareSectorsToRead";
			field[USE_EXTERNAL_ANTENNA_API] = "UseExternalAntenna";
			field[AUTHEN_TOKEN_API] = "AuthenToken";
			field[POLLING_API] = "PollingApi";
			field[POLLING_INTERVAL_API] = "PollingInterval";
			field[HARDWARE_TYPE_API] = "HardwareType";
			field[ALLOW_SELF_UPDATE_API] = "AllowSelfUpdate";
			field[LAST_CONFIG_TIME_API] = "LastConfigTime";
			field[JITTER_FILTER_RANGE_API] = "JitterFilterRange";
			field[JITTER_FILTER_SAMPLE_API] = "JitterFilterSample";
			field[ROUTER_VERSION_API] = "HidRouterVersion";
			field[SAM_VERSION_API] = "HidSamVersion";
			field[BUILDING_SYSTEM_KEY_API] = CUSTOM_FIELD_API;
			field[MQTT_CONNECTION_STATUS_API] = "MqttConnectionStatus";
			field[READER_UPDATE_CONFIG_STATUS_API] = "ReaderUpdateConfigStatus";
			field[OSDP_SCBK_API] = "OsdpScbk";
			field[SERVER_CONFIG_API] = "ServerConfigApi";
			field[START_TIME_TO_UPDATE_FIRMWARE_API] = "StartTimeUpdateFirmware";
			field[DEVICE_NAME_API] = "DeviceName";
			field[OSDP_SECURE_CHANNEL_API] = "OsdpSecureChannel";
			field[POLLING_TYPE_API] = "PollingType";
			field[DEVICE_U_D_I_D_API] = "DeviceUdid";
			field[END_TIME_TO_UPDATE_FIRMWARE_API] = "EndTimeUpdateFirmware";
			field[ENROLLMENT_TIME_API] = "EnrollmentTime";
			field[LAST_POLLING_DATETIME_API] = "LastPollingTime";
			field[OSDP_DEVICE_ID_API] = "OsdpDeviceId";
			field[FIRMWARES_TO_UPDATE_API] = "FirmwaresToUpdate";
			field[FIRMWARE_KEYS_TO_UPDATE_API] = "FirmwaresKeyToUpdate";
			field[RELAY_STATE_API] = CUSTOM_FIELD_API;
			field[IDLE_COLOR_API] = "IdleColor";
			field[CARD_READ_COLOR_API] = "CardReadColor";
			field[HOST_CONTROLLED_COLOR_API] = "HostControlledColor";
			field[MODULE_OUTPUT_API] = "HidRModuleOutput";
			field[INLINE_IOT_DEVICE_OUTPUT_API] = "InLineIotModuleOutput";
			field[CASI_OUTPUT_10_DIGITS_API] = "IsCasiOutput";
			field[WIEGAND_OUTPUT_API] = CUSTOM_FIELD_API;
			field[SUPPORT_STF_FIRMWARE_API] = "IsSupportSTF";
			field[CONFIGURATIONS_API] = "OneConfigData";
			field[WIFI_CONFIGURATIONS_API] = "WifiOneConfigData";
			field[SWDK_CONFIGED_API] = "IsSWDKConfigured";
			field[SAM_VERSION_SERIAL_API] = "SamVersionSerial";
			field[SENSOR_PROFILE_KEY_API] = CUSTOM_FIELD_API;
			field[SENSOR_CONF_TEMPLATE_KEY_API] = CUSTOM_FIELD_API;
			field[ALLOW_SEND_DEVICE_NUMBER_API] = CUSTOM_FIELD_API;
			field[DEVICE_NUMBER_API] = CUSTOM_FIELD_API;
			field[CONFIG_PROCESS_UUID_API] = "ConfigProcessUuid";
			return field;
		}

		/// <summary>
		/// Copies each listed property from newReader into this instance when the values differ,
		/// then returns this same instance, not a copy. A null newReader makes
		/// PropertyInfo.GetValue throw for instance properties.
		/// </summary>
		public Reader UpdateModelDb(Reader newReader)
		{
			var thisReader = this;
			PropertyInfo prop;
			// GetType() returns the runtime type, so properties declared on a derived type are
			// also found by name.
			var reader = GetType();
			foreach (var property in iPropertiesForSync)
			{
				prop = reader.GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
				if (prop != null)
				{
					var thisValue = prop.GetValue(thisReader);
					var newReaderValue = prop.GetValue(newReader);

					// Values are compared with the boxed value's Equals: value types and strings
					// compare by value, other types by their own Equals. Example: BLEPushToOpen
					// true here and false on newReader is a difference, so false is written. If
					// both values are null, nothing changes; if only this value is null,
					// newReader's value is written.
					if (thisValue != null)
					{
						if (thisValue.Equals(newReaderValue))
						{
							continue;
						}
					}
					else
					{
						if (newReaderValue == null)
						{
							continue;
						}
					}

					// Assignment goes through the property's setter, so any logic in that setter
					// runs for each changed property.
					prop.SetValue(thisReader, newReaderValue);
				}
			}

			return thisReader;
		}

		/// <summary>
		/// Runs the same lookup and comparison as UpdateModelDb but never writes anything. It
		/// returns false when no listed property is found or when no value differs.
		/// </summary>
		public bool IsChangedModelDb(Reader newReader)
		{
			var isChangedModelDb = false;

			var thisReader = this;
			PropertyInfo prop;
			var reader = GetType();
			foreach (var property in iPropertiesForSync)
			{
				prop = reader.GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
				if (prop != null)
				{
					var thisValue = prop.GetValue(thisReader);
					var newReaderValue = prop.GetValue(newReader);

					if (thisValue != null)
					{
						if (thisValue.Equals(newReaderValue))
						{
							continue;
						}
					}
					else
					{
						if (newReaderValue == null)
						{
							continue;
						}
					}

					// Stops at the first difference, since one difference is enough to report a
					// change.
					isChangedModelDb = true;
					break;
				}
			}

			return isChangedModelDb;
		}
	}
}
