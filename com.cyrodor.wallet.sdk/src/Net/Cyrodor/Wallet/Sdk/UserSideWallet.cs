using System;
using System.Net.Http;
using System.Threading.Tasks;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.lib.Models;
using com.cyrodor.wallet.sdk.lib.Services;
using Cyteno.Core.Device;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Net.Cyrodor.Wallet.Sdk
{
    /// <summary>
    /// The signed-in user: kept in the wallet's store as the server sent it, changed through the
    /// server; its avatar is downloaded among the app's files.
    /// </summary>
    public class UserSideWallet
    {
        internal const string ActiveUserKey = "ACTIVE_USER";
        static readonly UserSideWallet instance = new UserSideWallet();

        public static UserSideWallet getInstance() => instance;

        /// <summary>Told the user's id when the avatar has been downloaded.</summary>
        internal Action<string> AvatarDownloaded { get; set; }

        static IDeviceService Device => DependencyService.Get<IDeviceService>();

        static string AvatarPath(long userId) => Device.PathCombine(Android.App.Application.Context.FilesDir.AbsolutePath, "avatars", userId.ToString());

        public string getActiveUser()
        {
            var user = Store.Get(ActiveUserKey);
            return new DataBody { Data = user == null ? null : ToJava(Server.Read<User>(JObject.Parse(user))) }.toJson();
        }

        public string changePassword(string user, string oldPassword, string newPassword)
            => Server.Send(HttpMethod.Put, "api/users/password", new JObject { ["USERNAME"] = user, ["PASSWORD"] = oldPassword, ["NEW_PASSWORD"] = newPassword }).toJson();

        /// <summary>Data true once the server has the image; the download of the new avatar is told later.</summary>
        public string updateAvatar(long userId, string avatarFullPath)
        {
            var answer = Server.Send(HttpMethod.Put, $"api/users/{userId}/avatar", new JObject { ["AVATAR"] = Convert.ToBase64String(Device.FileReadBytes(avatarFullPath)) });
            if (answer.Error != null)
                return answer.toJson();
            Task.Run(() => DownloadAvatar(Server.Read<User>((JObject) answer.Data)));
            return new DataBody { Data = true }.toJson();
        }

        public string resetPassword(string username)
            => Server.Send(HttpMethod.Post, "api/users/password/reset", new JObject { ["USERNAME"] = username }).toJson();

        /// <summary>The user as the server has it now, kept as the active user.</summary>
        public string refreshAll()
        {
            var answer = Server.Send(HttpMethod.Get, "api/users/me");
            return answer.Error == null ? SignedIn((JObject) answer.Data) : answer.toJson();
        }

        /// <summary>Keeps the server's user as the active one and answers it as the app sees it.</summary>
        internal string SignedIn(JObject user)
        {
            Store.Set(ActiveUserKey, user.ToString(Newtonsoft.Json.Formatting.None));
            return new DataBody { Data = ToJava(Server.Read<User>(user)) }.toJson();
        }

        static JObject ToJava(User user)
        {
            var avatar = AvatarPath(user.ID);
            return new JObject {
                ["Id"] = user.ID.ToString(),
                ["Username"] = user.UserName,
                ["AccountId"] = user.AccountID.ToString(),
                ["OrganizationId"] = user.CompanyID.ToString(),
                ["Name"] = user.FullName?.ToString(),
                ["Email"] = user.Email,
                ["Phone"] = user.Phone,
                ["AvatarPath"] = Device.FileExists(avatar) ? avatar : null,
            };
        }

        void DownloadAvatar(User user)
        {
            var image = string.IsNullOrEmpty(user.AvatarUrl) ? null : Server.Download(user.AvatarUrl);
            if (image == null)
                return;
            var path = AvatarPath(user.ID);
            Device.DirectoryCreate(System.IO.Path.GetDirectoryName(path));
            Device.FileWrite(path, image);
            AvatarDownloaded?.Invoke(user.ID.ToString());
        }
    }

    /// <summary>The user core for the async wrapper: each call runs off the caller's thread and answers through its callback.</summary>
    public class AsyncUserSideWallet
    {
        static readonly AsyncUserSideWallet instance = new AsyncUserSideWallet();

        public static AsyncUserSideWallet getInstance() => instance;

        static void Run(Func<UserSideWallet, string> call, Action<string> onResult) => Task.Run(() => onResult(call(UserSideWallet.getInstance())));

        public void getActiveUser(Action<string> onResult) => Run(u => u.getActiveUser(), onResult);

        /// <summary>Null stops the event.</summary>
        public void registerAvatarDownloadedEvent(Action<string> onAvatarDownloaded) => UserSideWallet.getInstance().AvatarDownloaded = onAvatarDownloaded;

        public void changePassword(string userName, string oldPassword, string newPassword, Action<string> onResult) => Run(u => u.changePassword(userName, oldPassword, newPassword), onResult);

        public void updateAvatar(long userId, string avatarFullPath, Action<string> onResult) => Run(u => u.updateAvatar(userId, avatarFullPath), onResult);

        public void resetPassword(string username, Action<string> onResult) => Run(u => u.resetPassword(username), onResult);

        public void refreshAll(Action<string> onResult) => Run(u => u.refreshAll(), onResult);
    }
}
