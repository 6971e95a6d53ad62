using System.Reflection;
using Android.Runtime;
using Java.Interop;
using VOSDK;
using Net.Cyrodor.Wallet.Sdk;
using com.cyrodor.wallet.sdk;
using Log = Android.Util.Log;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// CIAM
    /// <para>================================================================================</para>
    /// <para>This service provides asynchronous action about user. </para>
    /// <para>Call to this service will last a period of time, This can not be called from Main thread.</para>
    /// <para>Do not use same method for the same action, a subsequent call will cancel the first call. </para>
    /// <para>================================================================================</para>
    /// </summary>
    [Register("com.cyrodor.wallet.sdk.UserServiceAsyncAndroid")]
    public partial class UserServiceAsyncAndroid : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Lazily created by GetInstance and shared by every caller.
        /// </summary>
        static UserServiceAsyncAndroid mInstanceAndroid;

        private UserServiceAsyncAndroid()
        {
            // Private so callers must use GetInstance.
            TAG = GetType().Name;
        }

        /// <summary>
        /// Get a singleton instance of this service
        /// </summary>
        /// <returns></returns>
        [Export("getInstance")]
        public static UserServiceAsyncAndroid GetInstance()
        {
            // Unlocked lazy creation; two threads calling at once for the first time may both
            // build an instance.
            if (null == mInstanceAndroid)
                mInstanceAndroid = new UserServiceAsyncAndroid();
            return mInstanceAndroid;
        }

        /// <summary>
        /// Get the active user information store in SWDK storage.
        /// </summary>
        /// <param name="onResult">Callback with the user information in Json format</param>
        [Export("getActiveUser")]
        public void GetActiveUser(IJavaCallback onResult)
        {
            // This local shadows the TAG field; the log lines in this method use fixed text.
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== GetActiveUser SWDK =======>");
            // Captured per call so this call's callback runs at most once, even if the wallet
            // calls back again.
            bool callback = false;
            AsyncUserSideWallet.getInstance().getActiveUser((result) =>
            {
                if (callback)
                    return;
                Log("<======= GetActiveUser SWDK callback ========");
                callback = true;
                // A null callback is tolerated; the result is then dropped.
                onResult?.Send(result);
            });
        }

        #region Avatar change

        /// <summary>
        /// This method is to regiter avatar change event.
        /// <para>Only work with asynchronous version of SWDK</para> 
        /// </summary>
        /// <param name="onAvatarDownloaded"></param>
        [Export("registerAvatarDownloadedEvent")]
        public void RegisterAvatarDownloadedEvent(IJavaCallback onAvatarDownloaded)
        {
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======");
            // Unlike the request methods this handler is not guarded, so it forwards every avatar
            // event to the caller, and registering again passes a new handler to the wallet.
            AsyncUserSideWallet.getInstance().registerAvatarDownloadedEvent((result) => { onAvatarDownloaded?.Send(result); });
        }

        /// <summary>
        /// This method is to unregiter avatar change event.
        /// <para>Only work with asynchronous version of SWDK</para> 
        /// </summary>
        [Export("unRegisterAvatarDownloadedEvent")]
        public void UnRegisterAvatarDownloadedEvent()
        {
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======");
            // Unregistering passes null as the handler to the same register call instead of using
            // a separate removal call.
            AsyncUserSideWallet.getInstance().registerAvatarDownloadedEvent(null);
        }

        #endregion

        /// <summary>
        /// Request to change password
        /// </summary>
        /// <param name="userName">Username</param>
        /// <param name="oldPassword">Old password</param>
        /// <param name="newPassword">New password</param>
        /// <param name="onResult">Callback with true if the request is put successfully,
        /// otherwise callback with false</param>
        [Export("changePassword")]
        public void ChangePassword(string userName, string oldPassword, string newPassword, IJavaCallback onResult)
        {
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======>");
            // Per-call flag, so the first result is delivered and any later ones are ignored.
            bool callback = false;
            AsyncUserSideWallet.getInstance().changePassword(userName, oldPassword, newPassword, (result) =>
            {
                if (callback)
                    return;
                Log("<======= " + TAG + " SWDK callback ========");
                callback = true;
                // True here means the request was queued; the final outcome depends on a separate
                // event.
                onResult?.Send(result);
            });
        }

        /// <summary>
        /// Update user avatar
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <param name="avatarFullPath">Avatar full path</param>
        /// <param name="onResult">Callback with true if the request is put successfully,
        /// otherwise callback with false in Json format</param>
        [Export("updateAvatar")]
        public void UpdateAvatar(long userId, string avatarFullPath, IJavaCallback onResult)
        {
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======>");
            // Guards against the wallet calling back more than once for one request.
            bool callback = false;
            AsyncUserSideWallet.getInstance().updateAvatar(userId, avatarFullPath, (result) =>
            {
                if (callback)
                    return;
                Log("<======= " + TAG + " SWDK callback ========");
                callback = true;
                onResult?.Send(result);
            });
        }

        /// <summary>
        /// Reset the password for the user
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="onResult">
        /// Callback with true if the request is put successfully,
        /// otherwise callback with false in Json format
        /// </param>
        [Export("resetPassword")]
        public void ResetPassword(string username, IJavaCallback onResult)
        {
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======>");
            bool callback = false;
            // Only the first report is passed on; a null onResult is skipped.
            AsyncUserSideWallet.getInstance().resetPassword(username, (result) =>
            {
                if (callback)
                    return;
                Log("<======= " + TAG + " SWDK callback ========");
                callback = true;
                onResult?.Send(result);
            });
        }

        /// <summary>
        /// Get the latest user information from the SWDK storage.
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="onResult">
        ///  Callback with user's information in Json format
        /// </param>
        [Export("refreshAll")]
        public void RefreshAll(string username, IJavaCallback onResult)
        {
            // The username parameter is not sent to the wallet; refreshAll is called without it.
            var TAG = MethodBase.GetCurrentMethod().Name;
            Log("======== " + TAG + " SWDK =======>");
            bool callback = false;
            // The first result is delivered once and later reports are dropped.
            AsyncUserSideWallet.getInstance().refreshAll((result) =>
            {
                if (callback)
                    return;
                Log("<======= " + TAG + " SWDK callback ========");
                callback = true;
                onResult?.Send(result);
            });
        }
    }
}
