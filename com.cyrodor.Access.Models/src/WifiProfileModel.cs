/*
 * Holds a Wi-Fi profile read from server JSON. The constructor passes the JSON straight to the
 * inherited Parse. fieldMap pairs four server keys with the properties they fill.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class WifiProfileModel : Base
    {
        #region Constants

        public const string WIFI_PROFILE_NAME_API = "WIFI_PROFILE_NAME";

        #endregion

        #region data memebers
        private long _wifiPorfileKey;
        public long WifiProfileKey { get { return _wifiPorfileKey; } set { _wifiPorfileKey = value; } }
        private string _wifiProfileName;
        public string WifiProfileName { get { return _wifiProfileName; } set { _wifiProfileName = value; } }
        private string _wifiProfileDescription;
        public string WifiProfileDecription { get { return _wifiProfileDescription; } set { _wifiProfileDescription = value; } }
        private long _wifiProfileModified;
        /// <summary>
        /// Filled from the UPDATED_TIME key as a long.
        /// </summary>
        public long WifiProfileModified { get { return _wifiProfileModified; } set { _wifiProfileModified = value; } }
        

        /// <summary>
        /// Unlike WIFI_PROFILE_NAME_API, these are per-instance fields that can be reassigned.
        /// Field initializers run before the constructor calls Parse, so they hold these values
        /// when fieldMap reads them.
        /// </summary>
        protected string WIFI_PROFILE_KEY_API = "WIFI_PROFILE_KEY";
        protected string WIFI_PROFILE_DESCRIPTION_API = "WIFI_PROFILE_DESCRIPTION";
        protected string UPDATED_TIME_API = "UPDATED_TIME";
        #endregion
        
        /// <summary>
        /// Parse runs inside the constructor, so the virtual fieldMap is called before any
        /// derived-class constructor body has run.
        /// </summary>
        public WifiProfileModel(JObject json)
        {
            this.Parse(json);
        }


        #region func members

        override protected IDictionary<string, string> fieldMap()
        {

            var fieldMap = base.fieldMap();

            fieldMap[WIFI_PROFILE_KEY_API] = "WifiProfileKey";
            fieldMap[WIFI_PROFILE_NAME_API] = "WifiProfileName";
            // The value must match the property name exactly, including the WifiProfileDecription
            // spelling.
            fieldMap[WIFI_PROFILE_DESCRIPTION_API] = "WifiProfileDecription";
            fieldMap[UPDATED_TIME_API] = "WifiProfileModified";
            return fieldMap;
        }
        #endregion

    }
}
