/*
 * Defines three credential types, each supplying the user name and password used for API access
 * through overrides of Credential, and copying its own fields when copied from a credential of the
 * same type. The Google and OAuth variants tag the user name with a marker suffix, while the
 * certificate variant passes its name unchanged with an empty password. Token and signature
 * properties carry JsonIgnore, so Json.NET serialization leaves them out.
 */
using System;
using Newtonsoft.Json;

namespace com.cyrodor.Access.Models
{
    public class GoogleCredential : Credential
    {
        [JsonIgnore]
        public string AccessToken { get; set; }

        public string Email { get; set; }

        public long ExpiresIn { get; set; }

        public string FamilyName { get; set; }

        public string GivenName { get; set; }

        [JsonIgnore]
        public string IdToken { get; set; }

        public string Name { get; set; }

        [JsonIgnore]
        public string RefreshToken { get; set; }

        [JsonIgnore]
        public string Signature { get; set; }

        public GoogleCredential(string email, string accessToken, string idToken, string refreshToken, long expiresIn, string signature)
        {
            this.Email = email;
            this.AccessToken = accessToken;
            this.IdToken = idToken;
            this.RefreshToken = refreshToken;
            this.ExpiresIn = expiresIn;
            this.Signature = signature;
        }

        protected override String getApiUserName()
        {
            if (String.IsNullOrEmpty(Email)) return Email; else return Email.Contains(":g+:") ? Email : Email + ":g+:";
        }

        protected override String getApiPassword()
        {
            // The ID token, not the access token, serves as the API password.
            return this.IdToken;
        }

        protected override void doCopyFrom(Credential source)
        {
            base.doCopyFrom(source);
            // When the source is not a GoogleCredential only the base fields are copied;
            // Signature, FamilyName, GivenName and Name are not copied here and keep this
            // instance's values.
            var copy = source as GoogleCredential;
            if (copy != null)
            {
                this.Email = copy.Email;
                this.AccessToken = copy.AccessToken;
                this.IdToken = copy.IdToken;
                this.RefreshToken = copy.RefreshToken;
                this.ExpiresIn = copy.ExpiresIn;
            }
        }
    }

    public class CertificateCredential : Credential
    {
        [JsonIgnore]
        public String UserName { get; set; }

        public CertificateCredential(String username)
        {
            this.UserName = username;
        }

        protected override String getApiUserName()
        {
            return this.UserName;
        }


        protected override String getApiPassword()
        {
            // A certificate credential has no password, so an empty string is returned instead of
            // null.
            return String.Empty;
        }

        protected override void doCopyFrom(Credential source)
        {
            base.doCopyFrom(source);
            var copy = source as CertificateCredential;
            if (copy != null)
            {
                this.UserName = copy.UserName;
            }
        }
    }

    public class OAuthCredential : Credential
    {
        [JsonIgnore]
        public String UserName { get; set; }

        [JsonIgnore]
        public String OAuthToken { get; set; }

        public OAuthCredential(String username, String token)
        {
            this.UserName = username;
            this.OAuthToken = token;
        }

        protected override String getApiUserName()
        {
            // Same rule as the Google user name with the ":oa:" marker: null or empty passes
            // through, otherwise "bob" becomes "bob:oa:" and an already tagged name is left alone.
            return String.IsNullOrEmpty(UserName) ? UserName : UserName.Contains(":oa:") ? UserName : (UserName + ":oa:");
        }

        protected override String getApiPassword()
        {
            return this.OAuthToken;
        }

        protected override void doCopyFrom(Credential source)
        {
            base.doCopyFrom(source);
            // A source of any other credential type contributes only the base fields.
            var copy = source as OAuthCredential;
            if (copy != null)
            {
                this.UserName = copy.UserName;
                this.OAuthToken = copy.OAuthToken;
            }
        }
    }
}
