using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using com.cyrodor.Access.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Access report model class implements BaseModel, whose data is receiving from a server as
    /// a JSON: 1) to move data to the Local DB, or 2) show it on screen via an activity.
    /// </summary>
    public class AccessReport : UserIdentity
    {
        private string appVersion;
        private int batteryLevel;
        private bool bleMode;
        private long buildingAccessId;
        private AccessReportNotes notes;


        private Reader reader;
        /// <summary>
        /// -1 means no hardware type has been set, since 0 and 1 are real values.
        /// </summary>
        private int hardwareType = -1;
        private long readerId;
        private SensorType sensorType;
        private double readerLocationLatitude;
        private double readerLocationLongitude;
        private string readerName;
        private string readerDescription;
        private string request;
        private string response;
        private string serialNumber;
        private bool status;
        private long timestamp;
        private OpenResult errorDetails;
        private long transactionId;
        
        public AccessReport()
        {
            // These three start as the "No value" placeholder rather than null, so anything that
            // reads or stores them gets text even if the server omitted them.
            Request = NO_VALUE;
            Response = NO_VALUE;
            SerialNumber = NO_VALUE;
        }

        /// <summary>
        /// This maps server JSON keys to local storage column names. It adds to the base map, and a
        /// key that is already in the base map gets this column instead.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            var map = base.fieldMap();

            // The report's own key is stored in the ID column.
            map[ACCESS_REPORT_KEY_API] = "ID";
            map[APP_VERSION_KEY_API] = "AppVersion";
            map[BATTERY_LEVEL_KEY_API] = "BatteryLevel";
            map[BLE_MODE_KEY_API] = "BLEMode";
            map[SENSOR_TYPE_API] = "SensorType";
            map[BUILDING_ACCESS_KEY_API] = "BuildingAccessID";
            map[READER_KEY_API] = "ReaderID";
            map[SERIAL_NUMBER_API] = "SerialNumber";
            map[STATUS_API] = "Status";
            map[REQUEST_API] = "Request";
            map[RESPONSE_API] = "Response";
            map[NOTES_API] = "Notes";
            map[TIMESTAMP_API] = "Timestamp";
            map[TRANSACTION_ID_API] = "TransactionId";
            map[ALERT_NOTIFICATION_API] = "NotificationMessage";
            // ErrorDetails is stored as its integer code, in the same form that toJsonCustom
            // writes.
            map[ERROR_DETAIL_API] = "ErrorDetails";
            return map;
        }

        /// <summary>
        /// Returning true tells the base class this key has been written, so it does not also
        /// serialize ErrorDetails its own way.
        /// </summary>
        protected override bool toJsonCustom(string key, JObject jObj)
        {
            var strValue = "";
            //remote error report for acesss reports
            if (string.Equals(key, ERROR_DETAIL_API))
            {
                // OpenResult.None goes out as an empty string and any other result as its numeric
                // code, so code 105 is sent as "105". parseCustom reads both forms back.
                strValue = ErrorDetails != OpenResult.None
                                ? string.Format("{0}", (int)ErrorDetails)
                                : string.Empty;

                jObj.Put(ERROR_DETAIL_API, strValue);
                return true;
            }
            return base.toJsonCustom(key, jObj);
        }

        /// <summary>
        /// Returning true for ERROR_DETAIL stops the base class from parsing that key. Every other
        /// key goes to the base class first, and the branches after that call can then overwrite
        /// what it set.
        /// </summary>
        protected  override bool parseCustom(string serverKey, JObject jObj)
        {
            var value = ""; var start = 0; var end = 0;
            // The server may send the error code on its own or wrapped in parentheses after other
            // text.
            if (string.Equals(serverKey, ERROR_DETAIL_API))
            {
                value = jObj.GetString(ERROR_DETAIL_API);

                // Parse (105) to 105 - make sure value string like that
                if (value.Contains("(") && value.Contains(")"))
                {
                    // IndexOf finds the first "(" and the first ")". With "Timeout (105)" the text
                    // between them is "105".
                    start = value.IndexOf("(");
                    end = value.IndexOf(")");

                    // If the first ")" comes before the first "(", as in ")x(", the value is not
                    // trimmed. It goes to the integer conversion unchanged, which then falls back
                    // to Unknow.
                    if (start < end)
                    {
                        value = value.Substring(start + 1, end - start - 1);
                    }
                }

                Logger.Instance.Info("AccessReport model", "ErrorDetail value: " + value);

                // An empty value leaves ErrorDetails as it was (None unless it was set before), so
                // a report with no error is not marked Unknow.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        // The cast does not check that the number is a defined OpenResult, so an
                        // unlisted code such as 999 is stored as that raw value. Only text that is
                        // not an integer, or is outside the Int32 range, throws and falls back to
                        // Unknow.
                        ErrorDetails = (OpenResult)Convert.ToInt32(value);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.Error("AccessReport model", "Not found value: " + value + " for ErrorDetails. Try to map to UNKNOW", e);
                        ErrorDetails = OpenResult.Unknow;
                    }
                }

                // This key is fully handled here, so the base class must not parse it again.
                return true;
            }

            // The base class runs first so that the sensor and location branches below have the
            // final say on those keys.
            var result = base.parseCustom(serverKey, jObj);
            if (string.Equals(serverKey, SENSOR_TYPE_API))
            {
                // SENSOR_TYPE comes as a string and needs converting into the enum.
                SensorType = SensorTypeConverter.From(jObj.GetString(SENSOR_TYPE_API));
                result = true;
            }
            else if (string.Equals(serverKey, READER_LOCATION_LATITUDE_API))
            {
                ReaderLocationLongitude = LocationStrToDouble(jObj.GetString(READER_LOCATION_LATITUDE_API));
                result = true;
            }
            else if (string.Equals(serverKey, READER_LOCATION_LONGITUDE_API))
            {
                ReaderLocationLatitude = LocationStrToDouble(jObj.GetString(READER_LOCATION_LONGITUDE_API));
                result = true;
            }
            return result;
        }

        #region Custom Fields
        /// <summary>
        /// Double parse from string.
        /// </summary>
        /// <returns> The string to double.</returns>
        /// <param name="locStr">Location string.</param>
        public static double LocationStrToDouble(string locStr)
        {
            double result;
            // The invariant culture makes "48.85" parse the same on devices whose culture uses a
            // comma as the decimal separator.
            if (!double.TryParse(locStr,
                    NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                // Text that cannot be parsed, including null or empty, becomes 0 instead of
                // throwing, so a bad coordinate never stops a report from parsing.
                return 0d;
            }
            return result;
        }

        /// <summary>
        /// [JSON] - Response
        /// [SQLite] - Response
        ///  Result NVARCHAR
        ///  Response of a reader via Access interface.
        /// </summary>
        public string Response
        {
            get
            {
                return response;
            }

            set
            {
                response = value;
            }
        }

        /// <summary>
        /// [JSON] - SERIAL_NUMBER
        /// [SQLite] - Serial
        ///  Serial NVARCHAR
        /// Serial number
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        /// <summary>
        /// [JSON] - STATUS
        /// [SQLite] - Status
        /// 	Status NUMBER(1)
        /// Includes two values 0 and 1, 0 represents Failure, 1 represents Success, in Enum class.
        ///  when assign to value 2, it defines for Buzz type is Fail
        /// </summary>
        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// [JSON] - TIMESTAMP
        /// [SQLite] - Timestamp
        /// 	Timestamp NUMBER
        /// The unixtime corresponding to access operation
        /// </summary>
        public long Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// [JSON] - ERROR_DETAIL
        /// [SQLite] - ErrorDetails
        /// 	ErrorDetails int
        /// Error message in case of failure.
        /// </summary>
        public OpenResult ErrorDetails
        {
            get { return errorDetails; }
            set { errorDetails = value; }
        }


        /// <summary>
        /// [JSON] - (Not mapped)
        /// [SQLite] - (Not mapped)
        /// The string represent Date Time in UTC. Convert the timestamp object into string UTC.
        /// </summary>
        [JsonIgnore]
        public string DateTimeInUTC
        {
            get
            {
                // The invariant culture gives the same text on every device, whatever its locale.
                return Timestamp.FromUnixTimeInstant().ToUtcTime().ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// [JSON] - (Not mapped)
        /// [SQLite] - (Not mapped)
        /// string representing the status of an access report even
        /// </summary>
        [JsonIgnore]
        public string StatusString
        {
            get
            {
                // Status is a bool, so only these two strings can ever come back.
                if (Status) return "Success";
                return "Failed";
            }
        }

        /// <summary>
        /// [JSON] - TRANSACTION_ID
        /// [SQLite] - TransactionID
        /// 	TransactionID int
        /// A character string is unique while establishing connection between the reader and the application (Web).
        /// </summary>
        public long TransactionId
        {
            get
            {
                return transactionId;
            }

            set
            {
                transactionId = value;
            }
        }

        /// <summary>
        /// [JSON] - (Not mapped)
        /// [SQLite] - (Not mapped)
        /// [<User Avatar On Server>]/[<User Name>]/[<User Avatar>]
        /// </summary>
        private string userAvatarAbsolutePath = string.Empty;
        /// <summary>
        /// This value is not sent or received as JSON. It is only set locally.
        /// </summary>
        [JsonIgnore]
        public string UserAvatarAbsolutePath
        {
            get
            {
                return userAvatarAbsolutePath;
            }

            set
            {
                userAvatarAbsolutePath = value;
            }
        }

        /// <summary>
        /// [JSON] - (Not mapped)
        /// [SQLite] - (Not mapped)
        /// User Information
        /// </summary>
        private User user;
        /// <summary>
        /// The user is attached locally and is not written to JSON.
        /// </summary>
        [JsonIgnore]
        public User User
        {
            get
            {
                return user;
            }

            set
            {
                user = value;
            }
        }

        /// <summary>
        /// [JSON] - (Not mapped)
        /// [SQLite] - (Not mapped)
        /// Notification message of access report
        /// </summary>
        private AlertNotification notificationMessage;
        /// <summary>
        /// The property is excluded from JSON serialization, even though fieldMap still lists
        /// ALERT_NOTIFICATION.
        /// </summary>
        [JsonIgnore]
        public AlertNotification NotificationMessage
        {
            get
            {
                return notificationMessage;
            }

            set
            {
                notificationMessage = value;
            }
        }
        #endregion

        #region Custom Fields
        /// <summary>
        /// I6
        /// [JSON] - READER
        /// [SQLite] - (Not mapped)
        /// It is an object includes multiple attributes.
        /// </summary>
        [JsonIgnore]
        [DataMember(Name = "READER")]
        public Reader Reader
        {
            get
            {
                return reader;
            }

            set
            {
                reader = value;
            }
        }

        /// <summary>
        /// I7
        /// [JSON] - HARDWARE_TYPE
        /// [SQLite] - HardwareType
        /// 	HardwareType int
        /// Here we have two values at present 0 and 1, 0 for SPY620 or 1 for SPY640, see HardwareType Entity.
        /// </summary>
        [DataMember(Name = "HARDWARE_TYPE")]
        public int HardwareType
        {
            get
            {
                return hardwareType;
            }

            set
            {
                hardwareType = value;
            }
        }

        /// <summary>
        /// I8
        /// [JSON] - READER_KEY
        /// [SQLite] - ReaderID
        /// 	ReaderID int FOREIGN
        /// Reader identification
        /// </summary>
        public long ReaderID
        {
            get
            {
                return readerId;
            }

            set
            {
                readerId = value;
            }
        }

        /// <summary>
        /// [JSON] - SENSOR_TYPE
        /// [SQLite] - SensorType
        /// 	SensorType NUMBER(1)
        /// Sensor used during access operation
        /// </summary>
        public SensorType SensorType
        {
            get
            {
                return sensorType;
            }

            set
            {
                sensorType = value;
            }
        }

        /// <summary>
        /// I10
        /// [JSON] - READER_LOCATION_LONGITUDE
        /// [SQLite] - ReaderLocationLatitude
        /// 	ReaderLocationLatitude NUMBER
        /// Longitude of done reader.
        /// </summary>
        [DataMember(Name = "READER_LOCATION_LONGITUDE")]
        public double ReaderLocationLatitude
        {
            get
            {
                return readerLocationLatitude;
            }

            set
            {
                readerLocationLatitude = value;
            }
        }

        /// <summary>
        /// I11
        /// [JSON] - READER_LOCATION_LATITUDE
        /// [SQLite] - ReaderLocationLongitude
        /// 	ReaderLocationLongitude NUMBER
        /// Latitude of done reader.
        /// </summary>
        [DataMember(Name = "READER_LOCATION_LATITUDE")]
        public double ReaderLocationLongitude
        {
            get
            {
                return readerLocationLongitude;
            }

            set
            {
                readerLocationLongitude = value;
            }
        }

        /// <summary>
        /// I12
        /// [JSON] - READER_NAME
        /// [SQLite] - ReaderName
        /// 	ReaderName NVARCHAR
        /// Nice name reader followingly defined from Web site.
        /// </summary>
        [DataMember(Name = "READER_NAME")]
        public string ReaderName
        {
            get
            {
                return readerName;
            }

            set
            {
                readerName = value;
            }
        }

        /// <summary>
        /// I13
        /// [JSON] - READER_DESCRIPTION
        /// [SQLite] - Description
        /// 	Description NVARCHAR
        /// Description of reader
        /// </summary>
        [DataMember(Name = "READER_DESCRIPTION")]
        public string ReaderDescription
        {
            get
            {
                return readerDescription;
            }

            set
            {
                readerDescription = value;
            }
        }

        /// <summary>
        /// [JSON] - REQUEST
        /// [SQLite] - Request
        /// Request NVARCHAR
        /// Request string sent to the reader.
        /// </summary>
        public string Request
        {
            get
            {
                return request;
            }

            set
            {
                request = value;
            }
        }
        #endregion

        
        /// <summary>
        /// This placeholder is given to Request, Response and SerialNumber before any real value
        /// arrives.
        /// </summary>
        private const string NO_VALUE = "No value";
        public const string ACCESS_REPORT_KEY_API = "ACCESS_REPORT_KEY";
        public const string APP_VERSION_KEY_API = "APP_VERSION";
        public const string BATTERY_LEVEL_KEY_API = "BATTERY_LEVEL";
        public const string BLE_MODE_KEY_API = "BLE_MODE";
        public const string BUILDING_ACCESS_KEY_API = "BUILDING_ACCESS_KEY";
        public const string NOTES_API = "NOTES";
        public const string READER_KEY_API = "READER_KEY";
        public const string REQUEST_API = "REQUEST";
        public const string RESPONSE_API = "RESPONSE";
        public const string SERIAL_NUMBER_API = "SERIAL_NUMBER";
        public const string TIMESTAMP_API = "TIMESTAMP";
        public const string STATUS_API = "STATUS";
        public const string SENSOR_TYPE_API = "SENSOR_TYPE";
        public const string READER_LOCATION_LATITUDE_API = "READER_LOCATION_LATITUDE";
        public const string READER_LOCATION_LONGITUDE_API = "READER_LOCATION_LONGITUDE";
        public const string TRANSACTION_ID_API = "TRANSACTION_ID";
        public const string ALERT_NOTIFICATION_API = "ALERT_NOTIFICATION";
        public const string ERROR_DETAIL_API = "ERROR_DETAIL";
        /// <summary>
        /// I2
        /// [JSON] - APP_VERSION
        /// [SQLite] - AppVersion
        /// - AccessReport.AppVersion : String
        /// Current version of the MobilePass Application
        /// </summary>
        public string AppVersion
        {
            get
            {
                return appVersion;
            }

            set
            {
                appVersion = value;
            }
        }

        /// <summary>
        /// I3
        /// [JSON] - BATTERY_LEVEL
        /// [SQLite] - BatteryLevel
        /// Battery Level Battery NUMBER
        /// Battery level in case of lock using It includes a number from 0 to 100, in if value is -1,
        /// that means battery level is unavailable to be measured
        /// </summary>
        public int BatteryLevel
        {
            get
            {
                return batteryLevel;
            }

            // No range check is made here, so the 0 to 100 and -1 rule depends on the caller.
            set
            {
                batteryLevel = value;
            }
        }

        /// <summary>
        /// I4
        /// [JSON] - BLE_MODE
        /// [SQLite] - BluetoothLowEnergyMode
        /// BluetoothLowEnergyMode	NUMBER(1)
        ///   Whether the Bluetooth low energy is enable to be used during access operation .
        /// It include two numbers 0 or 1, where 0 represents  disable to work Bluetooth low energy for MobilePass,
        /// 1 represents  enable to work Bluetooth low energy for MobilePass
        /// </summary>
        public bool BLEMode
        {
            get
            {
                return bleMode;
            }

            set
            {
                bleMode = value;
            }
        }

        /// <summary>
        /// I5
        /// [JSON] - BUILDING_ACCESS_KEY
        /// [SQLite] - BuildingAccessID
        /// BuildingAccessID int
        /// 	Building and Access identification
        /// </summary>
        public long BuildingAccessID
        {
            get
            {
                return buildingAccessId;
            }

            set
            {
                buildingAccessId = value;
            }
        }

        /// <summary>
        /// I19
        /// [JSON] - NOTES
        /// [SQLite] - Notes  Notes	NVARCHAR
        /// NOTES key has an object as value, it's converted to a Note object, so returns Note object
        /// it contains more information the default reader and the MobilePass like serialnumber,reader name,
        /// etc.  Noted and Read notes has many attributes, see Note and ReaderNotes Classes.
        /// </summary>
        public AccessReportNotes Notes
        {
            get
            {
                return notes;
            }

            set
            {
                notes = value;
            }
        }
    }
}
