using System.Collections.Generic;
using Cyteno.Core;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Represents carton information.
    /// </summary>
    public class CartonInformation : BaseIdentity
    {
        #region API Keys

        /// <summary>
        /// The carton information key API.
        /// </summary>
        public const string CARTON_INFORMATION_KEY_API = "CARTON_INFORMATION_KEY";

        /// <summary>
        /// The carton number API.
        /// </summary>
        public const string CARTON_NUMBER_API = "CARTON_NUMBER";

        /// <summary>
        /// The number of readers API.
        /// </summary>
        public const string NUMBER_OF_READERS_API = "NUMBER_OF_READERS";

        /// <summary>
        /// The production date API.
        /// </summary>
        public const string PRODUCTION_DATE_API = "PRODUCTION_DATE";

        /// <summary>
        /// The sensor activation status API.
        /// </summary>
        public const string SENSOR_ACTIVATION_STATUS_API = "SENSOR_ACTIVATION_STATUS";

        /// <summary>
        /// The Wi-Fi MAC address API.
        /// </summary>
        public const string WI_FI_MAC_ADDR_API = "WI_FI_MAC_ADDR";

        /// <summary>
        /// The shipping address API.
        /// </summary>
        public const string SHIPPING_ADDRESS_API = "SHIPPING_ADDRESS";

        /// <summary>
        /// The shipping notification email API.
        /// </summary>
        public const string SHIPPING_NOTIFICATION_EMAIL_API = "SHIPPING_NOTIFICATION_EMAIL";

        /// <summary>
        /// The tracking number API.
        /// </summary>
        public const string TRACKING_NUMBER_API = "TRACKING_NUMBER";

        /// <summary>
        /// The tracking status API.
        /// </summary>
        public const string TRACKING_STATUS_API = "TRACKING_STATUS";

        /// <summary>
        /// The tracking url API.
        /// </summary>
        public const string TRACKING_URL_API = "TRACKING_URL";

        #endregion

        /// <summary>
        /// Gets or sets the carton number.
        /// </summary>
        /// <value>The carton number.</value>
        public long CartonNumber { get; set; }

        /// <summary>
        /// Gets or sets the shipping notification email.
        /// </summary>
        /// <value>The shipping notification email.</value>
        IList<string> shippingNotificationEmail = new List<string>();
        /// <summary>
        /// The setter accepts any list, including null. The empty default applies only until
        /// something assigns over it.
        /// </summary>
        public IList<string> ShippingNotificationEmail
        {
            get => shippingNotificationEmail; set => shippingNotificationEmail = value;
        }

        /// <summary>
        /// Gets or sets the number of readers.
        /// </summary>
        /// <value>The number of readers.</value>
        public long NumberOfReaders { get; set; }

        /// <summary>
        /// Gets or sets the production date in milliseconds.
        /// </summary>
        /// <value>The production date.</value>
        public long ProductionDate { get; set; }

        /// <summary>
        /// The sensor activation status.
        /// </summary>
        public string SensorActivationStatus { get; set; }

        /// <summary>
        /// Gets or sets the shipping address.
        /// </summary>
        /// <value>The shipping address.</value>
        public string ShippingAddress { get; set; }

        /// <summary>
        /// Gets or sets the package's tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Gets or sets the package's tracking status.
        /// </summary>
        /// <value>The tracking status.</value>
        public string TrackingStatus { get; set; }

        /// <summary>
        /// Gets or sets the package's tracking url.
        /// </summary>
        /// <value>The tracking url.</value>
        public string TrackingUrl { get; set; }

        /**
         * MAP API KEYS TO LOCAL PROPERTIES.
         * String key (not case-sensitive) that represents the API response key.
         * Value is the corresponding local property.
         */
        protected override IDictionary<string, string> fieldMap()
        {
            // Start from the base map so inherited keys stay mapped. An entry assigned below
            // replaces any base entry with the same key.
            IDictionary<string, string> fieldMap = base.fieldMap();
            // The target is the literal "ID", not a nameof, so it must keep matching the inherited
            // property name by hand. Renaming that property would leave this key unmapped without
            // any compile error.
            fieldMap[CARTON_INFORMATION_KEY_API] = "ID";
            // Each value is a property name produced by nameof, so renaming a property here
            // updates its mapping automatically.
            fieldMap[CARTON_NUMBER_API] = nameof(CartonNumber);
            fieldMap[NUMBER_OF_READERS_API] = nameof(NumberOfReaders);
            fieldMap[PRODUCTION_DATE_API] = nameof(ProductionDate);
            fieldMap[SENSOR_ACTIVATION_STATUS_API] = nameof(SensorActivationStatus);
            fieldMap[SHIPPING_ADDRESS_API] = nameof(ShippingAddress);
            fieldMap[SHIPPING_NOTIFICATION_EMAIL_API] = nameof(ShippingNotificationEmail);
            fieldMap[TRACKING_NUMBER_API] = nameof(TrackingNumber);
            fieldMap[TRACKING_STATUS_API] = nameof(TrackingStatus);
            fieldMap[TRACKING_URL_API] = nameof(TrackingUrl);
            return fieldMap;
        }

        /// <summary>
        /// Manually parses arrays the SDK doesn't know about.
        /// </summary>
        /// <param name="serverKey">Server key.</param>
        /// <param name="array">Array.</param>
        protected override void parseList(string serverKey, JArray array)
        {
            // Only the notification e-mail key gets custom handling here. Every other list key
            // goes to the base class unchanged.
            if (serverKey == SHIPPING_NOTIFICATION_EMAIL_API)
            {
                // A null array is treated as empty. The property then ends up as an empty list,
                // not as the previous list and not as null.
                int length = (array == null) ? 0 : array.Length();
                // A fresh list replaces the old one on every parse, so entries are never appended
                // across parses. Code holding the old list reference keeps the stale contents.
                ShippingNotificationEmail = new List<string>();
                for (int i = 0; i < length; i++)
                {
                    object value = array.Opt(i);
                    // Each element is stored as its ToString() text. Non-string entries are
                    // therefore kept as text rather than rejected.
                    ShippingNotificationEmail.Add(value.ToString());
                }
            }
            else
            {
                // Delegating keeps the base class in charge of every list key not handled above.
                base.parseList(serverKey, array);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CartonInformation"/> class. DO NOT USE!
        /// </summary>
        public CartonInformation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CartonInformation"/> class.
        /// </summary>
        /// <param name="jsonObject">Json object.</param>
        public CartonInformation(JObject jsonObject)
        {
            // Parsing runs inside the constructor, so the properties are populated from the
            // response as soon as construction returns.
            Parse(jsonObject);
        }
    }
}
