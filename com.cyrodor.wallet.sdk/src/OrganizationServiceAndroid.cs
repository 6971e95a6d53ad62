/*
 * Bridges Java callers to the organization service through one shared wrapper from getInstance.
 * Each exported call passes its arguments on unchanged and returns the service's string result.
 */
using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.OrganizationService;

namespace com.cyrodor.wallet.sdk
{
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.OrganizationServiceAndroid")]
    public class OrganizationServiceAndroid : BaseServiceAndroid
    {
        private static OrganizationServiceAndroid Current;

        private OrganizationServiceAndroid()
        {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static OrganizationServiceAndroid GetInstance()
        {
            if (Current == null)
            {
                Current = new OrganizationServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Get organization by user's account
        /// </summary>
        [Export("getAllByAccount")]
        public string GetAllByAccount(string accountId)
        {
            // No check happens here, so a null or empty accountId reaches GetAllByAccount as is.
            return Instance.GetAllByAccount(accountId);
        }

        /// <summary>
        /// Accept/Reject the invitation to join organization
        /// </summary>
        [Export("acceptInvitation")]
        public string AcceptInvitation(string accountId, string orgId, bool isAccept)
        {
            // The Java name is acceptInvitation, but the call goes to SetInvitation with isAccept
            // as given, so one export covers both accepting and rejecting.
            return Instance.SetInvitation(accountId, orgId, isAccept);
        }
    }
}
