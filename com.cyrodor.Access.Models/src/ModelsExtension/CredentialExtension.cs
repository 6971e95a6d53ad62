/*
 * Decides from a credential's runtime type whether it allows a password change.
 */
namespace com.cyrodor.Access.Models.ModelsExtension {
    public static class CredentialExtension {

        public static bool SupportPasswordChanging (this Credential credential) {
            // OTP, Google, OAuth and certificate credentials yield false; any other type, and also
            // null, falls to default and yields true.
            switch (credential) {
                case OTPCredential otp:
                case GoogleCredential g:
                case OAuthCredential oa:
                case CertificateCredential ce:
                    return false;
                default:
                    return true;
            }
        }
    }
}
