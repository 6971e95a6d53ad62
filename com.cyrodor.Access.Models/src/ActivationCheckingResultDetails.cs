/*
 * Holds the details returned for an activation check: company and country keys, an avatar URL, a
 * salutation, two phones with their SMS flags, an email and a FullName. Each property is a plain
 * get/set over a private field. fieldMap pairs each server key with the name of the property it
 * fills, adding to whatever Base already maps.
 */
using com.cyteno.Access.Models;

namespace com.cyrodor.Access.Models
{
    public class ActivationCheckingResultDetails : Base
    {
        /// <summary>
        /// Protected, so a subclass can reuse these keys in its own fieldMap.
        /// </summary>
        protected const string COMPANY_KEY_API = "COMPANY_KEY";
        protected const string AVATAR_U_R_L_API = "AVATAR_U_R_L";
        protected const string SALUTATION_API = "SALUTATION";
        protected const string PHONE_API = "PHONE";
        protected const string PHONE_2_SMS_API = "PHONE_2_SMS";
        protected const string PHONE_2_API = "PHONE_2";
        protected const string EMAIL_API = "EMAIL";
        protected const string PHONE_SMS_API = "PHONE_SMS";
        protected const string NAME_API = "NAME";
        protected const string COUNTRY_KEY_API = "COUNTRY_KEY";

        private long _companyKey;
        private string _avatarUrl;
        /// <summary>
        /// Backs CountryID; no property carries this field's name.
        /// </summary>
        private long _countryKey;
        private string _salutation;
        private string _phone;
        /// <summary>
        /// The SMS flags are plain bools that stay false until set.
        /// </summary>
        private bool _phone2Sms;
        private string _phone2;
        private string _email;
        private bool _phoneSms;
        /// <summary>
        /// Holds a FullName object and stays null until set.
        /// </summary>
        private FullName _name;
        public long CompanyKey
        {
            get => _companyKey;
            set => _companyKey = value;
        }
        public string AvatarUrl
        {
            get => _avatarUrl;
            set => _avatarUrl = value;
        }
        public long CountryID
        {
            get => _countryKey;
            set => _countryKey = value;
        }
        public string Salutation
        {
            get => _salutation;
            set => _salutation = value;
        }
        public string Phone
        {
            get => _phone;
            set => _phone = value;
        }
        public bool Phone2Sms
        {
            get => _phone2Sms;
            set => _phone2Sms = value;
        }
        public string Phone2 
        {
            get => _phone2;
            set => _phone2 = value;
        }
        public string Email
        {
            get => _email;
            set => _email = value;
        }
        public bool PhoneSms
        {
            get => _phoneSms;
            set => _phoneSms = value;
        }
        public FullName Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Each value is a property name held as a string, so renaming a property means changing
        /// its entry here too.
        /// </summary>
        protected override System.Collections.Generic.IDictionary<string, string> fieldMap()
        {
            // The base entries are kept, and the keys added below overwrite any base entry with
            // the same key.
            var fields = base.fieldMap();

            // Entries are written by key, so if a key is repeated, only the last name assigned to
            // it is kept.
            fields[COMPANY_KEY_API] = "CompanyKey";
            fields[AVATAR_U_R_L_API] = "AvatarUrl";
            fields[SALUTATION_API] = "Salutation";
            fields[PHONE_API] = "Phone";
            fields[PHONE_2_SMS_API] = "Phone2Sms";
            fields[PHONE_2_API] = "Phone2";
            fields[EMAIL_API] = "Email";
            fields[PHONE_SMS_API] = "PhoneSms";
            fields[NAME_API] = "Name";
            // The server's COUNTRY_KEY field fills CountryID, whose name differs from the
            // server's.
            fields[COUNTRY_KEY_API] = "CountryID";

            // This is the same dictionary that base.fieldMap returned, now holding the added keys
            // as well.
            return fields;
        }
    }
}
