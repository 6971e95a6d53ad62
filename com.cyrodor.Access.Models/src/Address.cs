/*
 * Holds a postal address in six settable properties and extends the inherited field map so that
 * each upper-case server key is paired with the name of the property that holds its value. The map
 * starts from what base.fieldMap returns, so inherited entries are kept and any key already
 * present is overwritten here.
 */
using System;
using System.Collections.Generic;
using Cyteno.Core;

namespace com.cyrodor.Access.Models
{
    public class Address : Base
    {

        /// <summary>
        /// Server-side key names, each paired with a property name in fieldMap below.
        /// </summary>
        protected const string ADDRESS_API = "ADDRESS";
        
        protected const string ADDRESS2_API = "ADDRESS2";
        protected const string CITY_API = "CITY";
        protected const string COUNTRY_KEY_API = "COUNTRY_KEY";
        protected const string POSTCODE_API = "POSTCODE";
        protected const string STATE_API = "STATE";

        #region Model

        private string _Address1;
        private string _Address2;
        private string _City;
        /// <summary>
        /// Numeric key of the country rather than its name; stays 0 until set.
        /// </summary>
        private long _CountryKey;
        private string _Postcode;
        private string _State;

        public string Address1
        {
            get => this._Address1;
            set => this._Address1 = value;
        }
        public string Address2
        {
            get => this._Address2;
            set => this._Address2 = value;
        }
        public string City
        {
            get => this._City;
            set => this._City = value;
        }
        public long CountryKey
        {
            get => this._CountryKey;
            set => this._CountryKey = value;
        }
        public string Postcode
        {
            get => this._Postcode;
            set => this._Postcode = value;
        }
        public string State
        {
            get => this._State;
            set => this._State = value;
        }
        #endregion

        protected override IDictionary<String, String> fieldMap()
        {
            // Entries are added to the inherited map instead of a new one, which keeps any keys
            // the base class supplies.
            var list = base.fieldMap();
            list[ADDRESS_API] = "Address1";
            list[ADDRESS2_API] = "Address2";
            list[CITY_API] = "City";
            list[COUNTRY_KEY_API] = "CountryKey";
            list[POSTCODE_API] = "Postcode";
            list[STATE_API] = "State";

            return list;
        }
    }
}
