/*
 * Holds the notes attached to an access report (reader, action, user, location, BLE stats,
 * security flags and other nearby readers) and maps API field names to properties for Base.
 * Coordinates are stored as strings without '@', and each set also parses them to doubles. The
 * readers list is written to JSON by hand as an array.
 */
using System;
using System.Collections.Generic;
using com.cyrodor.Access.Models.ModelsExtension;

namespace com.cyrodor.Access.Models
{
    public class AccessReportNotes : Base
    {
		public const string ACTION_API = "ACTION";
        public const string BLE_STATS_API = "BLE_STATS";
		public const string LOCATION_LATITUDE_API = "LOCATION_LATITUDE";
		public const string LOCATION_LONGTITUDE_API = "LOCATION_LONGTITUDE";
		public const string READER_NAME_API = "READER_NAME";
		public const string RSSI_API = "RSSI";
		public const string REQUEST_TYPE_API = "REQUEST_TYPE";
		public const string USER_NAME_API = "USER_NAME";
		public const string AUTHENTICATION = "AUTHENTICATION";
		public const string CARD_AUTHENTICATION = "CARD_AUTHENTICATION";
		public const string ENCRYPTION = "ENCRYPTION";
		public const string SIGNING = "SIGNING";

		public const string OTHER_SABRE_API = "OTHER_SABRE_API";

		/// <summary>
		/// Backing strings for the coordinates. They stay empty, and the parsed values stay 0,
		/// until a setter or a coordinate constructor runs.
		/// </summary>
		private string iLat = String.Empty;
		private string iLong = String.Empty;

		public string Action { get; set; }
		public string BleStats { get; set; }
		public bool Authentication { get; set; }
		public bool CardAuthentication { get; set; }
		public bool Encryption { get; set; }
		public bool Signing { get; set; }
		public string Location { get { return "@" + LocationLatitude + ", @" + LocationLongtitude; } }
		public string LocationLatitude { 
			private get { return iLat; } 
			set { 
				// Null, empty or whitespace input becomes "0"; otherwise every '@' is removed, so
				// "@51.5" is stored as "51.5". The parsed double is recomputed on each set, so
				// both forms stay in step.
				iLat = value?.Replace("@", ""); 
				iLat = String.IsNullOrWhiteSpace(value) ? "0" : iLat; 
				ParsedLocationLatitude = AccessReport.LocationStrToDouble(iLat);
			}
		}
		public double ParsedLocationLatitude { get; private set; }
		public string LocationLongtitude { 
			private get { return iLong; } 
			set { 
				// Same rules as the latitude setter.
				iLong = value?.Replace("@", ""); 
				iLong = String.IsNullOrWhiteSpace(value) ? "0" : iLong;
				ParsedLocationLongtitude = AccessReport.LocationStrToDouble(iLong);
			}
		}
		public double ParsedLocationLongtitude { get; private set; }
		public IList<Reader> OtherSabre { get; set; }
		public string ReaderName { get; set; }
		public string RSSI { get; set; }
		public string RequestType { get; set; }
		public string UserName { get; set; }

        public AccessReportNotes()
        {
        }

        public AccessReportNotes(string readerName, string action, string userName, double latitude, double longtitude) {
            initialize(readerName, action, userName, latitude, longtitude);
        }

        public AccessReportNotes(string readerName, string action, string userName, double latitude, double longtitude, string stats, IList<Reader> readers) {
            initialize(readerName, action, userName, latitude, longtitude, stats, readers);
        }

        /// <summary>
        /// Maps API keys to property names. OTHER_SABRE_API is pointed at CUSTOM_FIELD_API instead
        /// of a property, and toJsonCustom below writes that key.
        /// </summary>
        protected override IDictionary<string, string> fieldMap() {
            var fields = base.fieldMap();
            fields[ACTION_API] = "Action";
            fields[BLE_STATS_API] = "BleStats";
			fields[LOCATION_LATITUDE_API] = "LocationLatitude";
			fields[LOCATION_LONGTITUDE_API] = "LocationLongtitude";
			fields[READER_NAME_API] = "ReaderName";
			fields[RSSI_API] = RSSI_API;
			fields[REQUEST_TYPE_API] = "RequestType";
			fields[USER_NAME_API] = "UserName";
			fields[AUTHENTICATION] = "Authentication";
			fields[CARD_AUTHENTICATION] = "CardAuthentication";
			fields[ENCRYPTION] = "Encryption";
			fields[SIGNING] = "Signing";
			fields[OTHER_SABRE_API] = CUSTOM_FIELD_API;

			return fields;
        }

		protected override bool toJsonCustom(string key, Newtonsoft.Json.Linq.JObject jObj)
		{
			if (!string.Equals(key, OTHER_SABRE_API))
				return base.toJsonCustom(key, jObj);

			Newtonsoft.Json.Linq.JArray jsonReaders = null;
			// Builds one object per reader holding only SERIAL_NUMBER and NAME. A null or empty
			// list adds no key at all, yet the method still returns true.
			if (OtherSabre != null && OtherSabre.Count > 0) {
				jsonReaders = new Newtonsoft.Json.Linq.JArray();
                using (var it = OtherSabre.GetEnumerator())
                    while (it.MoveNext())
                    {
						var reader = it.Current;
						var readerJson = new Newtonsoft.Json.Linq.JObject();
						readerJson.Add("SERIAL_NUMBER",reader.Serial);
						readerJson.Add("NAME",reader.GetName());
						jsonReaders.Add(readerJson);
                    }
				jObj.Add(OTHER_SABRE_API,jsonReaders);
			}
			return true;
		}

        /// <summary>
        /// Shared by both coordinate constructors; stats and readers default to null for the
        /// shorter one.
        /// </summary>
        private void initialize(string readerName, string action, string userName, double latitude, double longtitude, string stats = null, IList<Reader> readers = null) {
            Action = action;
            ReaderName = readerName;
            UserName = userName;
            // Formats with en-US so the decimal separator is always '.', e.g. 51.5 becomes "51.5"
            // rather than "51,5".
            LocationLatitude = latitude.ToString(new System.Globalization.CultureInfo("en-US"));
            LocationLongtitude = longtitude.ToString(new System.Globalization.CultureInfo("en-US"));
            BleStats = stats;
			OtherSabre = readers;
		}
	}
}
