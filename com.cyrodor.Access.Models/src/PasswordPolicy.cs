/*
 * Holds password rules read from the server as plain typed properties. fieldMap extends the base
 * class's map by pairing each server key constant with the name of the property it fills. A
 * separate small class pairs a validation result with a minimum length.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class PasswordValidationStatus
    {
        /// <summary>
        /// Result of a password check, filled in by the code that runs the check.
        /// </summary>
        public PasswordValidationResult passwordValidationResult;
        /// <summary>
        /// Starts at 8 whatever PasswordPolicy.MinLength says, and MinLength itself starts at 0
        /// until a value is parsed.
        /// </summary>
        public int passwordMinLength = 8;
    }

    /// <summary>
    /// Every rule field keeps its C# default (false or 0) until the server supplies a value through
    /// the keys mapped below.
    /// </summary>
    public class PasswordPolicy : BaseIdentity
    {
        public const string PASSWORD_ALLOW_SEQUENTIAL_CHARACTERS_API = "PASSWORD_ALLOW_SEQUENTIAL_CHARACTERS";
        public const string PASSWORD_MAX_RETRIES_API = "PASSWORD_MAX_RETRIES";
        public const string PASSWORD_MIN_LENGTH_API = "PASSWORD_MIN_LENGTH";
        public const string PASSWORD_REQUIRE_ALPHA_NUMBERIC_CHARACTERS_API = "PASSWORD_REQUIRE_ALPHA_NUMBERIC_CHARACTERS";
        public const string PASSWORD_REQUIRE_MIXED_CASE_API = "PASSWORD_REQUIRE_MIXED_CASE";
        /// <summary>
        /// The server key is PASSWORD_REQUIRE_PUNCTUATION even though the constant and its property
        /// say special characters.
        /// </summary>
        public const string PASSWORD_REQUIRE_SPECIAL_CHARACTERS_API = "PASSWORD_REQUIRE_PUNCTUATION";

        private bool allowSequentialCharaters;
        private int maxRetries;
        private int minLength;
        private bool requireAlphaNumbericCharacters;
        private bool requireMixedCase;
        private bool requireSpecialCharacters;

        #region Properties

        public bool AllowSequentialCharaters
        {
            get { return this.allowSequentialCharaters; }
            set { this.allowSequentialCharaters = value; }
        }

        public int MaxRetries
        {
            get
            {
                return this.maxRetries;
            }
            set
            {
                this.maxRetries = value;
            }
        }

        public int MinLength
        {
            get
            {
                return this.minLength;
            }
            set
            {
                this.minLength = value;
            }
        }

        public bool RequireAlphaNumbericCharacters
        {
            get { return this.requireAlphaNumbericCharacters; }
            set { this.requireAlphaNumbericCharacters = value; }
        }

        public bool RequireMixedCase
        {
            get { return this.requireMixedCase; }
            set { this.requireMixedCase = value; }
        }

        public bool RequireSpecialCharacters
        {
            get { return this.requireSpecialCharacters; }
            set
            {
                this.requireSpecialCharacters = value;
            }
        }

        #endregion

        /// <summary>
        /// The values are property names given as strings, so renaming a property without changing
        /// its string here breaks the link to its server key. Entries overwrite any the base map
        /// has for the same key.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> properties = base.fieldMap();

            properties[PASSWORD_ALLOW_SEQUENTIAL_CHARACTERS_API] = "AllowSequentialCharaters";
            properties[PASSWORD_MAX_RETRIES_API] = "MaxRetries";
            properties[PASSWORD_MIN_LENGTH_API] = "MinLength";
            properties[PASSWORD_REQUIRE_ALPHA_NUMBERIC_CHARACTERS_API] = "RequireAlphaNumbericCharacters";
            properties[PASSWORD_REQUIRE_MIXED_CASE_API] = "RequireMixedCase";
            properties[PASSWORD_REQUIRE_SPECIAL_CHARACTERS_API] = "RequireSpecialCharacters";

            return properties;
        }
    }
}
