/*
 * Describes a single sign-on identity provider. fieldMap pairs the description, display name and
 * logo keys with properties, and marks the support flag, OAuth provider and activation-bypass keys
 * as custom. parseCustom turns those three custom keys into SupportProvider and IsByPassActive.
 * Two of the custom keys share SupportProvider, so its final value can depend on the order they
 * are parsed in: a true support flag sets SAML only while the provider is still NONE, a false one
 * resets it to NONE, and a recognised OAuth provider replaces whatever is there. The IsSupport
 * methods are plain checks on that one value.
 */
using System;
using System.Collections.Generic;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json.Linq;
using Cyteno.Core;
using Object = System.Object;

namespace com.cyrodor.Access.Models
{
    public class SsoServerInfo : Base
    {
        /// <summary>
        /// Compared against the lower-cased server value, so "Google" or "GOOGLE" also match.
        /// </summary>
        private const string GOOGLE_PROVIDER = "google";
        private const string GENERIC_PROVIDER = "generic_oauth";

        protected const string SSO_IS_SUPPORT_API = "SSO_IS_SUPPORT";
        protected const string IDP_DESCRIPTION_API = "IDP_DESCRIPTION";
        protected const string IDP_DISPLAY_NAME_API = "IDP_DISPLAY_NAME";
        protected const string IDP_LOGO_API = "IDP_LOGO";

        protected const string OAUTH_PROVIDER_API = "OAUTH_PROVIDER";
        protected const string SAML_BY_PASS_ACTIVATE_ACCOUNT_API = "SAML_BY_PASS_ACTIVATE_ACCOUNT";
        
        #region Model

        private SsoProvider _SupportProvider;
        private string _Description;
        private string _Name;
        private string _Logo;
        private bool _IsByPassActive;

        public SsoProvider SupportProvider
        {
            get => this._SupportProvider;
            set => this._SupportProvider = value;
        }

        public string Description
        {
            get => this._Description;
            set => this._Description = value;
        }

        public string Name
        {
            get => this._Name;
            set => this._Name = value;
        }

        public string Logo
        {
            get => this._Logo;
            set => this._Logo = value;
        }

        /// <summary>
        /// Only parseCustom changes this, through the private setter.
        /// </summary>
        public bool IsByPassActive
        {
            get => this._IsByPassActive;
            private set => this._IsByPassActive = value;
        }

        #endregion

        // ================================ PUBLIC METHOD ====================================

        public bool IsSupportSso()
        {
            // True for every provider other than NONE, including SAML, GOOGLE and GENERIC.
            return SupportProvider != SsoProvider.NONE;
        }

        public bool IsSupportSaml()
        {
            return SupportProvider == SsoProvider.SAML;
        }

        public bool IsSupportGoogle()
        {
            return SupportProvider == SsoProvider.GOOGLE;
        }

        public bool IsSupportGeneric()
        {
            return SupportProvider == SsoProvider.GENERIC;
        }

        // ================================ PROTECTED METHOD ====================================

        protected override IDictionary<String, String> fieldMap()
        {
            var list = base.fieldMap();
            // Keys mapped to CUSTOM_FIELD_API are the ones handled in parseCustom below rather
            // than paired with a property.
            list[SSO_IS_SUPPORT_API] = CUSTOM_FIELD_API;
            list[IDP_DESCRIPTION_API] = "Description";
            list[IDP_DISPLAY_NAME_API] = "Name";
            list[IDP_LOGO_API] = "Logo";
            list[OAUTH_PROVIDER_API] = CUSTOM_FIELD_API;
            list[SAML_BY_PASS_ACTIVATE_ACCOUNT_API] = CUSTOM_FIELD_API;

            return list;
        }

        protected override Boolean parseCustom(String serverKey, JObject jObj)
        {
            switch (serverKey)
            {
                case SSO_IS_SUPPORT_API:
                {
                    // Each case acts only when its key is present, so a missing key leaves the
                    // current value untouched.
                    if (jObj.ContainsKey(SSO_IS_SUPPORT_API))
                    {
                        if (jObj.SafeGetBoolean(SSO_IS_SUPPORT_API, false))
                        {
                            // Keeps GOOGLE or GENERIC if the OAuth key was handled first; SAML is
                            // set only when the provider is still NONE.
                            if (SupportProvider == SsoProvider.NONE)
                            {
                                SupportProvider = SsoProvider.SAML;
                            }
                        }
                        else
                        {
                            SupportProvider = SsoProvider.NONE;
                        }
                    }

                    break;
                }
                case OAUTH_PROVIDER_API:
                {
                    if (jObj.ContainsKey(OAUTH_PROVIDER_API))
                    {
                        var oauthProvider = jObj.SafeGetString(OAUTH_PROVIDER_API);
                        // An empty value, or any non-empty value other than the two known
                        // providers, leaves SupportProvider as it was.
                        if (!string.IsNullOrEmpty(oauthProvider) && oauthProvider.ToLower().Equals(GOOGLE_PROVIDER))
                        {
                            SupportProvider = SsoProvider.GOOGLE;
                        }
                        else if (!string.IsNullOrEmpty(oauthProvider) && oauthProvider.ToLower().Equals(GENERIC_PROVIDER))
                        {
                            SupportProvider = SsoProvider.GENERIC;
                        }
                    }

                    break;
                }
                case SAML_BY_PASS_ACTIVATE_ACCOUNT_API:
                {
                    if (jObj.ContainsKey(SAML_BY_PASS_ACTIVATE_ACCOUNT_API))
                    {
                        var isByPassActive = jObj.SafeGetString(SAML_BY_PASS_ACTIVATE_ACCOUNT_API);
                        // Only the single letter t, in either case, enables the bypass; "true",
                        // "1" or an empty string give false.
                        if (!string.IsNullOrEmpty(isByPassActive) && isByPassActive.ToLower().Equals("t"))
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
            }

            // The base handling still runs for every key, and its result is what this method
            // returns.
            return base.parseCustom(serverKey, jObj);
        }
    }
}
