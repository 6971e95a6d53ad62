using Android.Runtime;
using Java.Interop;
using VOSDK;
using Net.Cyrodor.Wallet.Sdk;
using Log = Android.Util.Log;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// CIAM
    /// <para>================================================================================</para>
    /// <para>This service provides action about user. </para>
    /// <para>Call to this service will last a period of time, This can not be called from Main thread.</para>
    /// <para>================================================================================</para>
    /// </summary>
    [Register("com.cyrodor.wallet.sdk.UserServiceAndroid")]
    public partial class UserServiceAndroid : BaseServiceAndroid
    {
        /// <summary>
        /// Lazily created by GetInstance and reused for every call.
        /// </summary>
        static UserServiceAndroid mInstanceAndroid;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserServiceAndroid()
        {
            // Unlike the other services this constructor is public, so a caller can make its own
            // instance beside the shared one.
            TAG = GetType().Name;
        }

        /// <summary>
        /// Get a singleton instance of this service
        /// </summary>
        /// <returns></returns>
        [Export("getInstance")]
        public static UserServiceAndroid GetInstance()
        {
            // The check and assignment are unlocked; concurrent first calls can each create an
            // instance.
            if (null == mInstanceAndroid)
                mInstanceAndroid = new UserServiceAndroid();
            return mInstanceAndroid;
        }

        /// <summary>
        /// Get the active user information store in SWDK storage.
        /// </summary>
        /// <returns>User information in Json format</returns>
        [Export("getActiveUser")]
        public string GetActiveUser()
        {
            // Reads from storage through UserSideWallet and returns its string unchanged.
            return UserSideWallet.getInstance().getActiveUser();
        }

        /// <summary>
        /// Request to change password
        /// </summary>
        /// <param name="userName">Username</param>
        /// <param name="oldPassword">Old password</param>
        /// <param name="newPassword">New password</param>
        /// <returns>
        /// True if request is put successfully.
        /// <para>Please call registerPasswordChangedEvent to get result.</para>
        /// </returns>
        [Export("changePassword")]
        public string ChangePassword(string userName, string oldPassword, string newPassword)
        {
            // The result only says whether the request was queued; the outcome of the change
            // arrives through the password changed event.
            return UserSideWallet.getInstance().changePassword(userName, oldPassword, newPassword);
        }

        /// <summary>
        /// Update user avatar
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <param name="avatarFullPath">Avatar full path</param>
        /// <returns>
        /// <para>True if request is put successfully.</para>
        /// Please call registerAvatarDownloadedEvent to get result.
        /// </returns>
        [Export("updateAvatar")]
        public string UpdateAvatar(long userId, string avatarFullPath)
        {
            // The avatar path is passed on unchecked; the download result arrives later through
            // the avatar downloaded event.
            return UserSideWallet.getInstance().updateAvatar(userId, avatarFullPath);
        }

        /// <summary>
        /// Reset the password for the user
        /// </summary>
        /// <param name="username">Username</param>
        /// <returns>
        /// True if request is put successfully.
        /// <para>Please call registerPasswordResetEvent to get result.</para>
        /// </returns>
        [Export("resetPassword")]
        public string ResetPassword(string username)
        {
            // Only reports whether the reset request was queued; the outcome comes through the
            // password reset event.
            return UserSideWallet.getInstance().resetPassword(username);
        }

        /// <summary>
        /// Get the latest user information from the SWDK storage.
        /// </summary>
        /// <returns>
        /// User information in Json in Json format
        /// </returns>
        [Export("refreshAll")]
        public string RefreshAll()
        {
            // Returns whatever UserSideWallet.refreshAll yields, without parsing.
            return UserSideWallet.getInstance().refreshAll();
        }
    }
}
