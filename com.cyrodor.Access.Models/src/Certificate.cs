using System.Collections.Generic;
using Cyteno.Core;

namespace com.cyrodor.Access.Models
{

    /// <summary>
    /// Certificate class. Represents the card's certificate.
    /// </summary>
    public class Certificate : BaseIdentity
    {
        #region Constants

        /// <summary>
        /// Constant for authentication certificate type.
        /// </summary>
        public const string AUTHENTICATION = "AUTHENTICATION";

        /// <summary>
        /// Constant for card authentication certificate type.
        /// </summary>
        public const string CARD_AUTHENTICATION = "CARD_AUTHENTICATION";

        /// <summary>
        /// Constant for certificates key type.
        /// </summary>
        public const string CERTIFICATES_KEY = "CERTIFICATES_KEY";

        /// <summary>
        /// Constant for chuid API.
        /// </summary>
        public const string CHUID_API = "CHUID";

        /// <summary>
        /// Constant for encryption certificate type.
        /// </summary>
        public const string ENCRYPTION = "ENCRYPTION";

        /// <summary>
        /// Constant for sigining certificate type.
        /// </summary>
        public const string SIGNING = "SIGNING";

        /// <summary>
        /// TAG: Used for logging.
        /// </summary>
        private const string TAG = "[com.cyrodor.Access.Models.Certificate]";

        #endregion

        /// <summary>
        /// Gets or sets the authentication certificate.
        /// </summary>
        /// <value>The authentication certificate.</value>
        public CertificateData Authentication { get; set; }

        /// <summary>
        /// Gets or sets the card's authentication certificate.
        /// </summary>
        /// <value>The card authentication.</value>
        public CertificateData CardAuthentication { get; set; }

        /// <summary>
        /// Gets or sets the CHUID.
        /// </summary>
        /// <value>The chuid.</value>
        [IgnoreComparision]
        public string CHUID { get; set; }

        /// <summary>
        /// Gets or sets the encryption certificate.
        /// </summary>
        /// <value>The encryption certificate.</value>
        public CertificateData Encryption { get; set; }

        /// <summary>
        /// Gets or sets the signing certificate.
        /// </summary>
        /// <value>The signing certificate.</value>
        public CertificateData Signing { get; set; }

        /// <summary>
        /// Maps server response keys to local property names, extending the base map. Each
        /// certificate type key points at its own CertificateData property.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            // Start from the base map so inherited keys keep resolving. Entries added below
            // override base entries with the same key.
            IDictionary<string, string> fieldMap = base.fieldMap();
            fieldMap[AUTHENTICATION] = nameof(Authentication);
            fieldMap[CARD_AUTHENTICATION] = nameof(CardAuthentication);
            fieldMap[ENCRYPTION] = nameof(Encryption);
            fieldMap[SIGNING] = nameof(Signing);
            // The target is the literal "ID", not a nameof, so it must keep matching the inherited
            // property name by hand.
            fieldMap[CERTIFICATES_KEY] = "ID";
            // This works only because the constant's value is "CHUID", the same text as the
            // property name. Changing either one alone breaks the mapping, which nameof(CHUID)
            // would avoid.
            fieldMap[CHUID_API] = CHUID_API;
            return fieldMap;
        }
    }
}
