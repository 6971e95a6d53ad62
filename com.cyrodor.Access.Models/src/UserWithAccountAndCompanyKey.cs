/*
 * Adds to the inherited user identity an account, an authenticating flag and a company key.
 */
using System;

namespace com.cyrodor.Access.Models
{
    public class UserWithAccountAndCompanyKey : UserIdentity
    {
        private Account mAccount;
        private Boolean mAuthenticating;
        private long mCompanyKey;
        public Account Account { get { return mAccount; } set { mAccount = value; } }
        public Boolean Authenticating { get { return mAuthenticating; } set { mAuthenticating = value; } }
        /// <summary>
        /// Exposed as CompanyID but stored in mCompanyKey.
        /// </summary>
        public long CompanyID { get { return mCompanyKey; } set { mCompanyKey = value; } }
    }
}
