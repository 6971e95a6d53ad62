/*
 * Model of a user's privacy acceptance, holding the policy version, whether it was accepted and
 * when it was last changed. It is built from a JObject through the inherited Parse. It extends the
 * BaseIdentity field map with three keys. Like PrivacyPolicy, it refuses to produce POST or PUT
 * bodies.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// PrivacyStatus
    /// </summary>
    public class PrivacyStatus : BaseIdentity
    {
        private const string PRIVACY_VERSION_API = "PRIVACY_VERSION";
        /// <summary>
        /// The MODIFIED field supplies UpdatedTime, which is held as a long.
        /// </summary>
        private const string PRIVACY_CREATE_TIME_API = "MODIFIED";
        /// <summary>
        /// AcceptedPrivacyPolicy starts as true, so an object built without this key reports
        /// acceptance unless Parse sets the property otherwise.
        /// </summary>
        private const string ACCEPTED_PRIVACY_POLICY_API = "ACCEPTED_PRIVACY_POLICY";

        /// <summary>
        /// PrivacyVersion
        /// </summary>
        public string PrivacyVersion { get; set; }

        /// <summary>
        /// AcceptedPrivacyPolicy
        /// </summary>
        public bool AcceptedPrivacyPolicy { get; set; } = true;

        /// <summary>
        /// UpdatedTime
        /// </summary>
        public long UpdatedTime { get; set; }

        /// <summary>
        /// PrivacyStatus
        /// </summary>
        public PrivacyStatus()
        {
        }

        /// <summary>
        /// PrivacyStatus
        /// </summary>
        /// <param name="json">json</param>


        public PrivacyStatus(JObject json)
        {
            // The properties are filled through the inherited Parse.
            Parse(json);
        }

        /// <summary>
        /// fieldMap
        /// </summary>
        /// <returns></returns>
        protected override IDictionary<string, string> fieldMap()
        {
            // The base map is kept and three keys are added. The map goes from JSON name to a
            // string matching a property name of this class.
            var map = base.fieldMap();
            map[PRIVACY_VERSION_API] = "PrivacyVersion";
            map[PRIVACY_CREATE_TIME_API] = "UpdatedTime";
            map[ACCEPTED_PRIVACY_POLICY_API] = "AcceptedPrivacyPolicy";
            return map;
        }

        /// <summary>
        /// toPost
        /// </summary>
        /// <returns></returns>
        protected override JObject toPost()
        {
            // Throws NotSupportedException on any call, so this model is never written out as a
            // POST body.
            throw new System.NotSupportedException("PrivacyPolicy is a special entity. Don't support ToPost in model.");
        }

        /// <summary>
        /// toPut
        /// </summary>
        /// <returns></returns>
        protected override JObject toPut()
        {
            // Throws NotSupportedException on any call, the same as toPost, for PUT bodies.
            throw new System.NotSupportedException("PrivacyPolicy is a special entity. Don't support ToPut in model.");
        }

    }
}
