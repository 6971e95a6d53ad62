/*
 * Model of a privacy policy, holding its version and detail text, built from a JObject. It adds
 * two JSON keys to the inherited BaseIdentity field map. It supports reading only: building POST
 * or PUT bodies throws.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// PrivacyPolicy
    /// </summary>
    public class PrivacyPolicy : BaseIdentity
    {
        private const string PRIVACY_VERSION_API = "PRIVACY_VERSION";
        private const string PRIVACY_DETAIL_API = "PRIVACY_DETAIL";

        /// <summary>
        /// PrivacyVersion
        /// </summary>
        public string PrivacyVersion { get; set; }

        /// <summary>
        /// PrivacyDetail
        /// </summary>
        public string PrivacyDetail { get; set; }

        /// <summary>
        /// PrivacyPolicy
        /// </summary>
        public PrivacyPolicy()
        {
        }

        /// <summary>
        /// PrivacyPolicy
        /// </summary>
        /// <param name="json">json</param>

        public PrivacyPolicy(JObject json)
        {
            // Filling the properties is left to the inherited Parse.
            Parse(json);
        }

        /// <summary>
        /// fieldMap
        /// </summary>
        /// <returns></returns>
        protected override IDictionary<string, string> fieldMap()
        {
            // Starts from the base map, so the inherited keys stay mapped and the two privacy keys
            // are added to them.
            var map = base.fieldMap();
            // The keys are JSON field names and the values are strings matching this class's
            // property names.
            map[PRIVACY_VERSION_API] = "PrivacyVersion";
            map[PRIVACY_DETAIL_API] = "PrivacyDetail";
            return map;
        }

        /// <summary>
        /// toPost
        /// </summary>
        /// <returns></returns>
        protected override JObject toPost()
        {
            // Throws NotSupportedException on any call, so this model can't produce a POST body.
            throw new NotSupportedException("PrivacyPolicy is a special entity. Don't support ToPost in model.");
        }

        /// <summary>
        /// toPut
        /// </summary>
        /// <returns></returns>
        protected override JObject toPut()
        {
            // Like toPost, throws on any call, so no PUT body can be produced either.
            throw new NotSupportedException("PrivacyPolicy is a special entity. Don't support ToPut in model.");
        }

    }
}
