/*
 * Pairs a credential id with a CredentialProximity value as a plain settable holder; nothing
 * checks that the id matches any Credential.
 */
namespace com.cyrodor.wallet.sdk.lib.Models
{
    public class CredentialRangingEvent
    {
        string credentialId;
        public string CredentialId
        {
            get { return credentialId; }
            set { credentialId = value; }
        }

        CredentialProximity credentialProximity;
        public CredentialProximity CredentialProximity
        {
            get { return credentialProximity; }
            set { credentialProximity = value; }
        }
    }
}
