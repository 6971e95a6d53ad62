/*
 * Models a user account that mixes server-mapped fields with login state held in memory. fieldMap
 * ties each server key to a property name, while LOGIN_KEY goes through the custom field path so
 * parseCustom can copy its value onto the current Credential's ID. Assigning Credential also sets
 * LoginType from the credential's runtime type, so LoginType changes only through that setter.
 * Merge copies registration and country data from another account, and building post or put bodies
 * is refused with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class Account : BaseIdentity
    {
        // API
        protected const string ACCOUNT_KEY_API = "ACCOUNT_KEY";
        protected const string COUNTRY_KEY_API = "COUNTRY_KEY";
        public const long DEFAULT_REGISTRATION_ID = 0;
        protected const string INFO_API = "INFO";
        private const string ACCEPTED_PRIVACY_POLICY_API = "ACCEPTED_PRIVACY_POLICY";
        private const string PRIVACY_VERSION_API = "PRIVACY_VERSION";

        // Change password API
        public const string LOGIN_KEY_API = "LOGIN_KEY";
        protected const string REGISTRATION_KEY_API = "REGISTRATION_KEY";

        // OTP
        private const string PASSWORD_RESET_API = "PASSWORD_RESET";

        // Group policies
        protected const string PASSWORD_DEFINE_API = "PASSWORD_DEFINE";

        // ONETIME API
        protected const string PASSWORD_API = "PASSWORD";
        protected const string PIN_API = "P_I_N";
        protected const string TOKEN_API = "TOKEN";
        protected const string USERNAME_API = "USERNAME";

        public const string PRIVACY_VERSION_PROPERTIES = "PrivacyVersion";
        public const string CREDENTIAL_PROPERTIES = "Credential";

        // data on memory
        private long countryIDValue;
        private Credential iCredential;
        public long CountryID
        {
            get
            {
                return countryIDValue;
            }

            set
            {
                countryIDValue = value;
            }
        }
        public Credential Credential
        {
            get
            {
                return iCredential;
            }

            set
            {
                iCredential = value;

                // The first matching case wins; null or any credential type not listed falls to
                // default and yields NotLogin, so setting Credential to null leaves LoginType as
                // NotLogin.
                switch (value)
                {
                    case GoogleCredential gc:
                        LoginType = LoginType.Google;
                        break;
                    case BasicCredential b:
                        LoginType = LoginType.Basic;
                        break;
                    case CertificateCredential c:
                        LoginType = LoginType.Certificate;
                        break;
                    case OTPCredential o:
                        LoginType = LoginType.Otp;
                        break;
                    case OAuthCredential oa:
                        LoginType = LoginType.OAuth;
                        break;
                    default:
                        LoginType = LoginType.NotLogin;
                        break;
                }
            }
        }

        /// <summary>
        /// Private setter: only the Credential setter changes this, so it stays in step with the
        /// stored credential.
        /// </summary>
        public LoginType LoginType { get; private set; }
        public AccountDetail Detail { get; set; }
        public string Password
        {
            get
            {
                return passwordValue;
            }

            set
            {
                passwordValue = value;
            }
        }
        public string PasswordReset
        {
            get
            {
                return passwordResetValue;
            }

            set
            {
                passwordResetValue = value;
            }
        }
        public bool PasswordDefine
        {
            get
            {
                return passwordDefineValue;
            }

            set
            {
                passwordDefineValue = value;
            }
        }
        /// <summary>
        /// Starts empty rather than null; the P_I_N key maps here.
        /// </summary>
        public string Pin { get; set; } = string.Empty;
        public string RegistrationKey
        {
            get
            {
                return registrationKeyValue;
            }

            set
            {
                registrationKeyValue = value;
            }
        }
        public string RegistrationToken
        {
            get
            {
                return registrationTokenValue;
            }

            set
            {
                registrationTokenValue = value;
            }
        }
        public string UserName
        {
            get
            {
                return userNameValue;
            }

            set
            {
                userNameValue = value;
            }
        }
        public string Version { get; set; } = "1.0";
        /// <summary>
        /// Defaults to true until a parsed or assigned value replaces it; ACCEPTED_PRIVACY_POLICY
        /// maps here.
        /// </summary>
        public bool AcceptedPrivacyPolicy { get; set; } = true;
        public string PrivacyVersion
        {
            get
            {
                return privacyVersionValue;
            }

            set
            {
                privacyVersionValue = value;
            }
        }

        public bool ActivateOneTime
        {
            get
            {
                return activateOneTimeValue;
            }

            set
            {
                activateOneTimeValue = value;
            }
        }
        public IList<string> AuthenticationMethods
        {
            get
            {
                return authenticationMethodsValue;
            }

            set
            {
                authenticationMethodsValue = value;
            }
        }

        private string passwordValue;
        private string passwordResetValue;
        private bool passwordDefineValue;
        private string registrationKeyValue;
        private string registrationTokenValue;
        private string userNameValue;
        private string privacyVersionValue;
        private bool activateOneTimeValue;
        private IList<string> authenticationMethodsValue;

        public Account()
        {
        }

        /// <summary>
        /// Delegates to the inherited Parse; Credential is still null at this point, so any
        /// LOGIN_KEY handling in parseCustom finds no credential to update during this constructor.
        /// </summary>
        public Account(JObject json) : base()
        {
            this.Parse(json);
        }

        /// <summary>
        /// Extends the base map; keys are server names and values are property names, except
        /// PRIVACY_VERSION, which uses a constant equal to nameof(PrivacyVersion), and LOGIN_KEY,
        /// which points at Base.CUSTOM_FIELD_API instead of a property.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> result = base.fieldMap();
            // ACCOUNT_KEY fills the inherited ID.
            result[ACCOUNT_KEY_API] = nameof(ID);
            result[COUNTRY_KEY_API] = nameof(CountryID);
            result[TOKEN_API] = nameof(RegistrationToken);
            result[REGISTRATION_KEY_API] = nameof(RegistrationKey);
            result[INFO_API] = nameof(Detail);
            result[USERNAME_API] = nameof(UserName);
            result[PASSWORD_API] = nameof(Password);
            result[PASSWORD_RESET_API] = nameof(PasswordReset);
            result[PASSWORD_DEFINE_API] = nameof(PasswordDefine);
            result[ACCEPTED_PRIVACY_POLICY_API] = nameof(AcceptedPrivacyPolicy);
            result[PRIVACY_VERSION_API] = PRIVACY_VERSION_PROPERTIES;
            result[PIN_API] = nameof(Pin);
            result[LOGIN_KEY_API] = Base.CUSTOM_FIELD_API;
            return result;
        }

        /// <summary>
        /// Derives a negative ID from RegistrationKey: "42" gives -42, while null or empty gives
        /// DEFAULT_REGISTRATION_ID (0). A non-numeric key makes Convert.ToInt64 throw
        /// FormatException, and one outside the long range throws OverflowException.
        /// </summary>
        public long GetRegistrationID()
        {
            if (string.IsNullOrEmpty(this.RegistrationKey) == false)
            {
                return 0 - Convert.ToInt64(this.RegistrationKey);
            }
            return Account.DEFAULT_REGISTRATION_ID;
        }

        /// <summary>
        /// Handles LOGIN_KEY only when a Credential already exists and the JSON holds that key; the
        /// value becomes the credential's ID. Every key, handled or not, is still passed on to the
        /// base implementation.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (string.Equals(serverKey, LOGIN_KEY_API)
                && this.Credential != null
                && jObj.ContainsKey(LOGIN_KEY_API))
            {
                // Overwrites any ID the credential already had.
                this.Credential.ID = Convert.ToInt64(jObj.GetValue(LOGIN_KEY_API, null));
            }

            return base.parseCustom(serverKey, jObj);
        }

        /// <summary>
        /// Copies CountryID, RegistrationKey and RegistrationToken even when they are null or zero,
        /// but keeps the current Credential when acc has none. A non-null credential goes through
        /// the setter, so LoginType follows it. A null acc throws NullReferenceException.
        /// </summary>
        public void Merge(Account acc)
        {
            this.CountryID = acc.CountryID;
            this.RegistrationKey = acc.RegistrationKey;
            this.RegistrationToken = acc.RegistrationToken;
            if (acc.Credential != null)
            {
                this.Credential = acc.Credential;
            }
        }

        /// <summary>
        /// Account cannot be turned into a POST or PUT body; any code path that asks the model for
        /// one gets NotSupportedException.
        /// </summary>
        protected override JObject toPost()
        {
            throw new NotSupportedException("Account is a special entity. Don't support ToPost in model.");
        }

        protected override JObject toPut()
        {
            throw new NotSupportedException("Account is a special entity. Don't support ToPut in model.");
        }
    }
}
