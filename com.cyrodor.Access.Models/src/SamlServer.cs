/*
 * Maps a server's SSO and identity-provider JSON fields onto a model. fieldMap extends the base
 * mapping so that four keys fill the plain properties by name and two keys are marked as custom.
 * parseCustom reads those two keys itself, sets the Google, generic OAuth and bypass flags, and
 * then passes every key on to the base class.
 */
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class SamlServer : Base
    {
        /// <summary>
        /// Compared against the lower-cased provider value, so "Google" and "GOOGLE" both match.
        /// </summary>
        private const string GOOGLE_PROVIDER = "google";
        protected const string SSO_IS_SUPPORT_API = "SSO_IS_SUPPORT";
        protected const string IDP_DESCRIPTION_API = "IDP_DESCRIPTION";
        protected const string IDP_DISPLAY_NAME_API = "IDP_DISPLAY_NAME";
        protected const string IDP_LOGO_API = "IDP_LOGO";
        protected const string OAUTH_PROVIDER_API = "OAUTH_PROVIDER";
        protected const string SAML_BY_PASS_ACTIVATE_ACCOUNT_API = "SAML_BY_PASS_ACTIVATE_ACCOUNT";
        private bool _isSupported;
        private string _description;
        private string _name;
        private string _logo;
        private bool _isSupportGoogle;
        private bool _isByPassActive;
        private bool _isSupportGenericOauth;
        public bool IsSupport
        {
            get { return _isSupported; }
            set { _isSupported = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Logo
        {
            get { return _logo; }
            set { _logo = value; }
        }

        /// <summary>
        /// These three flag properties have private setters, so only parseCustom in this class
        /// changes them.
        /// </summary>
        public bool IsSupportGoogle { get => _isSupportGoogle; private set => _isSupportGoogle = value; }
        public bool IsByPassActive { get => _isByPassActive; private set => _isByPassActive = value; }
        public bool IsSupportGenericOauth { get => _isSupportGenericOauth; private set => _isSupportGenericOauth = value; }

        protected override System.Collections.Generic.IDictionary<string, string> fieldMap()
        {
            // Starts from the base mapping and adds or overwrites entries, so a base entry under
            // any of these keys is replaced.
            var fields = base.fieldMap();

            fields[SSO_IS_SUPPORT_API] = "IsSupport";
            fields[IDP_DESCRIPTION_API] = "Description";
            fields[IDP_DISPLAY_NAME_API] = "Name";
            fields[IDP_LOGO_API] = "Logo";
            // These two keys are not bound to a property name; they are the keys that parseCustom
            // below reads and turns into flags.
            fields[OAUTH_PROVIDER_API] = CUSTOM_FIELD_API;
            fields[SAML_BY_PASS_ACTIVATE_ACCOUNT_API] = CUSTOM_FIELD_API;

            return fields;
        }
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            var provider = "";
            var byPassActivate = "";

            switch (serverKey)
            {
                // If jObj lacks the key, the when guard fails and no case runs, so the flags keep
                // their previous values.
                case OAUTH_PROVIDER_API when jObj.ContainsKey(OAUTH_PROVIDER_API):
                    provider = jObj[OAUTH_PROVIDER_API].ToString();
                    if (string.IsNullOrEmpty(provider))
                    {
                        // An empty provider and any other provider name both leave Google sign-in
                        // off; any other provider name turns generic OAuth on.
                        IsSupportGoogle = false;
                    }
                    else if (provider.ToLower().Equals(GOOGLE_PROVIDER))
                    {
                        IsSupportGoogle = true;
                    }
                    else
                    {
                        IsSupportGoogle = false;
                        // Only this branch sets generic OAuth, so a later empty or "google" value
                        // leaves it true. For example, "Custom" gives Google off and generic OAuth
                        // on.
                        IsSupportGenericOauth = true;
                    }
                    break;
                case SAML_BY_PASS_ACTIVATE_ACCOUNT_API when jObj.ContainsKey(SAML_BY_PASS_ACTIVATE_ACCOUNT_API):
                    byPassActivate = jObj[SAML_BY_PASS_ACTIVATE_ACCOUNT_API].ToString();
                    if (string.IsNullOrEmpty(byPassActivate))
                    {
                        IsByPassActive = false;
                    }
                    else
                    {
                        // The match is a case-insensitive single letter: "T" or "t" turns bypass
                        // on, while "true", "1" or "yes" turn it off.
                        if (byPassActivate.ToLower().Equals("t"))
                        {
                            IsByPassActive = true;
                        }
                        else
                        {
                            IsByPassActive = false;
                        }
                    }
                    break;
            }

            // Runs for every key, whether or not it was handled above, and the caller receives the
            // base result.
            return base.parseCustom(serverKey, jObj);
        }
    }
}
