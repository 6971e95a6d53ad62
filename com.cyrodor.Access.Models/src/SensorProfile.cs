using System;
using System.IO;
using System.Collections.Generic;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Represents an Sensor profile.
    /// </summary>
    public class SensorProfile : Base
    {
        protected const string SENSOR_PROFILE_KEY_API = "SENSOR_PROFILE_KEY";
        protected const string WIFI_PROFILE_KEY_API = "WIFI_PROFILE_KEY";
        protected const string SENSOR_PROFILE_NAME_API = "SENSOR_PROFILE_NAME";
        protected const string SENSOR_PROFILE_DESCRIPTION_API = "SENSOR_PROFILE_DESCRIPTION";
        protected const string DEVICE_TYPE_API = "DEVICE_TYPE";
        protected const string SENSOR_TYPE_API = "SENSOR_TYPE";
        protected const string SENSOR_CONF_TEMPLATE_KEY_API = "SENSOR_CONF_TEMPLATE_KEY";
        protected const string ALLOW_SELF_UPDATE_API = "ALLOW_SELF_UPDATE";
        protected const string CONFIGURATIONS_API = "CONFIGURATIONS";
        protected const string LOCATION_CONFIGURATION_API = "LOCATION_CONFIGURATION";
        protected const string SHIPPING_ADDRESS_API = "SHIPPING_ADDRESS";
        protected const string BUILDING_SYSTEM_API = "BUILDING_SYSTEM";
        protected const string BUILDING_SYSTEM_KEY_API = "BUILDING_SYSTEM_KEY";
        protected const string CARD_SYSTEM_KEY_API = "CARD_SYSTEM_KEY";
        protected const string DOMAIN_API = "DOMAIN";
        protected const string SDK_CONFIG_API = "SDK_CONFIG";
        protected const string CREATED_DATE_API = "CREATED_DATE";
        protected const string B_L_E_SELF_ENROLLMENT_API = "B_L_E_SELF_ENROLLMENT";
        protected const string PRIMARY_CONTACT_KEY_API = "PRIMARY_CONTACT_KEY";
        protected const string SECONDARY_CONTACT_KEY_API = "SECONDARY_CONTACT_KEY";
        protected const string ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION_API = "ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION";


        /// <summary>
        /// Gets or sets the key of the s profile.
        /// </summary>
        /// <value>The key of the s profile.</value>
        public long SensorProfileKey{ get; set; }

        /// <summary>
        /// Gets or sets the Wifi profile key associated with sensor profile.
        /// </summary>
        /// <value>The key.</value>
        public long WifiProfileKey { get; set; }


        /// <summary>
        /// Gets or sets the configuration template key used by this sensor profile.
        /// </summary>
        /// <value>The configuration template key.</value>
        public long ConfigurationTemplateKey { get; set; }

        /// <summary>
        /// Gets or sets the card system key.
        /// </summary>
        /// <value>The card system key.</value>
        public long CardSystemKey { get; set; }

        /// <summary>
        /// Gets or sets the building system key.
        /// </summary>
        /// <value>The building system key.</value>
        public long BuildingSystemKey { get; set; }

        /// <summary>
        /// Gets or sets the name of the sensor profile.
        /// </summary>
        /// <value>The name of the sensor profile.</value>
        public string SensorProfileName { get; set; }

        /// <summary>
        /// Gets or sets the sensor profile description.
        /// </summary>
        /// <value>The s profile description.</value>
        public string SensorProfileDescription { get; set; }

        /// <summary>
        /// Gets or sets the type of the sensor.
        /// </summary>
        /// <value>The type of the s.</value>
        public SensorType SensorType { get; set; }

        /// <summary>
        /// Gets or sets the type of the hardware.
        /// </summary>
        /// <value>The type of the hardware.</value>
        public int HardwareType { get; set; } = -1;


        /// <summary>
        /// Gets or sets the address where the sensor is shipped to.
        /// </summary>
        /// <value>The shipping address.</value>
        public string ShippingAddress { get; set; }

        /// <summary>
        /// Gets or sets the This represents the sensor have the capability to perform BLE Self Enrollment process.
        /// </summary>
        /// <value><c>true</c> if b le self enrollment; otherwise, <c>false</c>.</value>
        public bool BLESelfEnrollment { get; set; }

        /// <summary>
        /// Gets or sets the primary contact I.
        /// </summary>
        /// <value>The primary contact I.</value>
        public long PrimaryContactID { get; set; } = -1;

        /// <summary>
        /// Gets or sets the secondary contact I.
        /// </summary>
        /// <value>The secondary contact I.</value>
        public long SecondaryContactID { get; set; } = -1;


        /// <summary>
        /// Gets or sets the card configuration.
        /// This method converts the data to the card config object ready to be stored
        /// To the card.
        /// </summary>
        /// <value>The card configuration.</value>
        public Cyrodor.SafeAccess.CardSimLib.Proto.Configuration OneConfigData { get; set; } = new Cyrodor.SafeAccess.CardSimLib.Proto.Configuration();


        /// <summary>
        /// Gets or sets the sdk configurations. Refer to SDKConfig for use.
        /// </summary>
        /// <value>The sdk configurations.</value>
        public IList<SDKConfig> SDKConfigurations { get; set; }

        /// <summary>
        /// The doamin.
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Sets whether sensor device can be updated. Default:true
        /// </summary>
        public bool AllowSelfUpdate { get; set; } = true;

        /// <summary>
        /// Sets whether Customer can allocate a device number or Not. Default:false
        /// </summary>
        public bool AllowCustomerDeviceNumberAllocation { get; set; }


        /// <summary>
        /// Gets or sets the location latitude.
        /// </summary>
        /// <value>The location latitude.</value>
        public double LocationLatitude { get; set; }

        /// <summary>
        /// Gets or sets the location longtitude.
        /// </summary>
        /// <value>The location longtitude.</value>
        public double LocationLongtitude { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="SensorProfile"/> class.
        /// </summary>
        public SensorProfile()
        {
          
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorProfile"/> class.
        /// </summary>
        /// <param name="json">Json.</param>
        public SensorProfile(JObject json)
        {
            // Property initializers run before Parse, so HardwareType -1, both contact IDs -1,
            // AllowSelfUpdate true and an empty OneConfigData stay as defaults for keys absent
            // from the JSON.
            this.Parse(json);
        }



        /// <summary>
        /// Maps API field names to property names. BUILDING_SYSTEM and LOCATION_CONFIGURATION map
        /// to CUSTOM_FIELD_API instead of a property, because their values need the handling in
        /// parseCustom. DEVICE_TYPE fills HardwareType.
        /// </summary>
        protected override IDictionary<string, string> fieldMap(){

            // Starting from the base map keeps inherited fields parsed. Entries assigned here
            // replace any base entry with the same key.
            var map = base.fieldMap();
            	map[SENSOR_PROFILE_KEY_API] = "SensorProfileKey";
			map[WIFI_PROFILE_KEY_API] = "WifiProfileKey";
			map[SENSOR_CONF_TEMPLATE_KEY_API] = "ConfigurationTemplateKey";
			map[BUILDING_SYSTEM_API] = CUSTOM_FIELD_API;
			map[SENSOR_PROFILE_NAME_API] = "SensorProfileName";
			map[DEVICE_TYPE_API] = "HardwareType";
			map[SENSOR_TYPE_API] = "SensorType";
			map[SENSOR_PROFILE_DESCRIPTION_API] = "SensorProfileDescription";
			map[CONFIGURATIONS_API] = "OneConfigData";
			map[LOCATION_CONFIGURATION_API] = CUSTOM_FIELD_API;
			map[SHIPPING_ADDRESS_API] = "ShippingAddress";
			map[B_L_E_SELF_ENROLLMENT_API] = "BLESelfEnrollment";
			map[PRIMARY_CONTACT_KEY_API] = "PrimaryContactID";
			map[SECONDARY_CONTACT_KEY_API] = "SecondaryContactID";
			map[ALLOW_SELF_UPDATE_API] = "AllowSelfUpdate";

            return map;
        }
    


        protected override bool parseCustom(string key, JObject json)
        {
            // The raw sensor type string goes through SensorTypeConverter instead of a direct
            // assignment.
            if (key.Equals(SENSOR_TYPE_API))
            {
                SensorType = SensorTypeConverter.From((string)json.GetValue(SENSOR_TYPE_API));
                return true;
            }
            if(key.Equals(CONFIGURATIONS_API))
            {
                // A null value becomes empty here, so both null and empty skip decoding and keep
                // the existing OneConfigData rather than setting it to null.
                string value = (string)json.GetValue(CONFIGURATIONS_API) ?? string.Empty;
                if (!string.IsNullOrEmpty(value))
                {
                    // The API sends the card configuration as hex text. The decoded bytes are read
                    // as a protobuf message, and the result replaces the default Configuration
                    // outright; for example, a 16-character hex string yields 8 bytes.
                    Byte[] data = CryptoHelper.FromHex(value);
                    OneConfigData = Serializer.Deserialize<Cyrodor.SafeAccess.CardSimLib.Proto.Configuration>(
                        new MemoryStream(data)
                    );
                }
                // Returns true even when the value is empty, so the key counts as handled here.
                return true;
            }
    
            if (key.Equals(LOCATION_CONFIGURATION_API))
            {
                
                // The '@' marker is stripped before splitting on commas. For example,
                // "@12.5,-3.25,0" gives three parts, so latitude is 12.5 and longitude is -3.25.
                String[] coordinates = ((string)json.GetValue(LOCATION_CONFIGURATION_API)).Replace("@", "").Split(',');
                // Latitude and longitude are set only when there are more than two parts;
                // otherwise both keep their previous values.
                if (coordinates.Length > 2)
                {
                    this.LocationLatitude = AccessReport.LocationStrToDouble(coordinates[0]);
                    this.LocationLongtitude = AccessReport.LocationStrToDouble(coordinates[1]);
                }
                // Returns true whether or not coordinates were set.
                return true;
            }

            if (key.Equals(BUILDING_SYSTEM_API))
            {
                // BUILDING_SYSTEM is a nested object. When it is missing or not an object, none of
                // Domain, BuildingSystemKey, CardSystemKey, SDKConfigurations or
                // AllowCustomerDeviceNumberAllocation is changed.
                JObject buildingSystem = json.GetValue(BUILDING_SYSTEM_API, (JObject)null);
                if (buildingSystem != null)
                {
                    // Each nested key is checked on its own, so a partial object overwrites only
                    // the fields it contains and leaves the rest as they were.
                    if (buildingSystem.ContainsKey(DOMAIN_API))
                        this.Domain = (string)buildingSystem.GetValue(DOMAIN_API);

                    if (buildingSystem.ContainsKey(BUILDING_SYSTEM_KEY_API))
                        this.BuildingSystemKey = (long)buildingSystem.GetValue(BUILDING_SYSTEM_KEY_API);

                    if (buildingSystem.ContainsKey(CARD_SYSTEM_KEY_API))
                        this.CardSystemKey = (long)buildingSystem.GetValue(CARD_SYSTEM_KEY_API);

                    // SDKConfigurations stays null unless SDK_CONFIG is present in the nested
                    // object.
                    if (buildingSystem.ContainsKey(SDK_CONFIG_API))
                    {
                        JArray jArray = buildingSystem.GetValue(SDK_CONFIG_API, (JArray)null);
                        SDKConfigurations = this.genericParse<SDKConfig>(jArray);
                    }

                    if (buildingSystem.ContainsKey(ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION_API))
                    {
                        // A present but unreadable value falls back to false, the same as the
                        // property's default.
                        this.AllowCustomerDeviceNumberAllocation = buildingSystem.GetValue(ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION_API, false);
                    }
                }
                return true;
            }
        
            // Keys not handled here are passed on to the base class.
            return base.parseCustom(key, json);
        }
    }
  
}
