/*
 * Holds two flags for an access rule: whether it is enabled and whether device biometrics are
 * required. It extends the inherited field map so that the server keys ENABLE and
 * REQUIRE_DEVICE_BIO resolve to the Enabled and RequireDeviceBio properties.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class AccessRuleActions : Base
    {
        // API Keys
        public const string ENABLE_API = "ENABLE";
        public const string REQUIRE_DEVICE_BIO_API = "REQUIRE_DEVICE_BIO";

        // Properties on device
        private bool enableValue;
        private bool requireDeviceBioValue;
        public bool Enabled
        {
            get
            {
                return enableValue;
            }

            set
            {
                enableValue = value;
            }
        }
        public bool RequireDeviceBio
        {
            get
            {
                return requireDeviceBioValue;
            }

            set
            {
                requireDeviceBioValue = value;
            }
        }

        /// <summary>
        /// Starts from the base map so inherited keys stay present; the indexer adds or overwrites,
        /// so a base entry under the same key would be replaced.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> result = base.fieldMap();

            result[ENABLE_API] = nameof(Enabled);
            result[REQUIRE_DEVICE_BIO_API] = nameof(RequireDeviceBio);

            return result;
        }
    }
}
