/*
 * Keeps the signed-in user's building accesses in the wallet store as a compact JSON array under a
 * per-user key, fetches them from the server on request, and hands them to Java as Credential
 * objects. GetAll finds the active user, optionally fetches and stores the array, then rebuilds
 * the list through Kept, which applies any per-card auto-authentication choice through Chosen.
 * AutoAuthentication stores such a choice only for a kept card whose organization allows it. After
 * a fetch, card images are downloaded on a background task, and ImageDownloaded is told each card
 * id that got one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.enums;
using com.cyrodor.wallet.sdk.lib.Models;
using Cyteno.Core.Device;
using Net.Cyrodor.Wallet.Sdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Credential = com.cyrodor.wallet.sdk.lib.Models.Credential;
using LicenseStatus = com.cyrodor.wallet.sdk.lib.Models.LicenseStatus;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// The signed-in user's cards: the building accesses the server gives, kept in the wallet's store
    /// per user, with the user's auto-authentication choice kept per card; the card images are
    /// downloaded among the app's files.
    /// </summary>
    public class CredentialService
    {
        public static CredentialService Instance { get; } = new CredentialService();

        /// <summary>Told a card's id when its images have been downloaded.</summary>
        internal Action<string> ImageDownloaded { get; set; }

        static IDeviceService Device => DependencyService.Get<IDeviceService>();

        /// <summary>
        /// Example: card 42's front image is at &lt;FilesDir&gt;/cards/42-front; ToJava and
        /// DownloadImages must build the same path.
        /// </summary>
        static string ImagePath(long id, string side) => Device.PathCombine(Android.App.Application.Context.FilesDir.AbsolutePath, "cards", $"{id}-{side}");

        /// <summary>
        /// The user ID is part of the key, so a different active user reads a different stored
        /// list.
        /// </summary>
        static string CredentialsKey(User user) => "CREDENTIALS_" + user.ID;

        /// <summary>
        /// The key holds the card id only, with no user in it.
        /// </summary>
        static string AutoAuthenticateKey(long cardId) => "AUTO_AUTHENTICATE_" + cardId;

        internal static User ActiveUser()
        {
            var user = Store.Get(UserSideWallet.ActiveUserKey);
            // No stored active-user entry gives null, which GetAll reports as Unauthorized.
            return user == null ? null : Server.Read<User>(JObject.Parse(user));
        }

        /// <summary>The user's building accesses as last kept, with the user's auto-authentication choices; null when none are.</summary>
        internal List<BuildingAccess> Kept(User user)
        {
            var accesses = user == null ? null : Store.Get(CredentialsKey(user));
            // Chosen runs on every parsed access, so each one comes back with a non-null Custom.
            return accesses == null ? null : JArray.Parse(accesses).Select(Server.Read<BuildingAccess>).Select(Chosen).ToList();
        }

        /// <summary>The access with the user's choice where its organization lets the user choose.</summary>
        static BuildingAccess Chosen(BuildingAccess access)
        {
            // Missing settings become an empty BuildingAccessCustom, so ToJava can read
            // custom.AutoStatus directly.
            var custom = access.Custom ??= new BuildingAccessCustom();
            // While the organization forbids changes, a stored choice is ignored but not deleted,
            // so it applies again if permission returns.
            var choice = custom.EnabledChangeStatus ? Store.Get(AutoAuthenticateKey(access.ID)) : null;
            // The stored text comes from bool.ToString, and bool.Parse reads "True" or "False"
            // back.
            if (choice != null)
                custom.AutoStatus = bool.Parse(choice) ? AutoAuthenticateStatus.On : AutoAuthenticateStatus.Off;
            return access;
        }

        public string GetAll(bool isRefresh)
        {
            var user = ActiveUser();
            if (user == null)
                return Server.Fail(SWDKErrorCode.Unauthorized, "No user is signed in.").toJson();
            if (isRefresh) {
                var answer = Server.Send(HttpMethod.Get, "api/building-accesses");
                // On a failed fetch the error is returned and the stored list stays as it was.
                if (answer.Error != null)
                    return answer.toJson();
                Store.Set(CredentialsKey(user), ((JArray) answer.Data).ToString(Formatting.None));
            }
            // A user with nothing stored gets an empty Data array, not an error.
            var accesses = Kept(user) ?? new List<BuildingAccess>();
            // Images download only after a fetch and off the calling thread, so this call returns
            // first and image paths may stay null until a later GetAll.
            if (isRefresh)
                Task.Run(() => accesses.ForEach(DownloadImages));
            return new DataBody { Data = accesses.Select(a => ToJava(user, a)).ToList() }.toJson();
        }

        /// <summary>Keeps the user's choice for a card of theirs whose organization lets them choose.</summary>
        public int AutoAuthentication(long cardId, bool isEnable)
        {
            // With no signed-in user or no stored list this is null, reported as InvalidParameter
            // like an unknown card id.
            var access = Kept(ActiveUser())?.FirstOrDefault(a => a.ID == cardId);
            if (access == null)
                return (int) SWDKErrorCode.InvalidParameter;
            if (!(access.Custom ?? new BuildingAccessCustom()).EnabledChangeStatus)
                return (int) SWDKErrorCode.NotPermitted;
            // Chosen reads this value back on the next Kept.
            Store.Set(AutoAuthenticateKey(cardId), isEnable.ToString());
            return (int) SWDKErrorCode.Success;
        }

        static Credential ToJava(User user, BuildingAccess access)
        {
            var custom = access.Custom;
            var buildingSystem = access.CardSystem?.BuildingSystem;
            // ToJava reports a path only when its file exists.
            string front = ImagePath(access.ID, "front"), back = ImagePath(access.ID, "back");
            return new Credential {
                Id = access.ID.ToString(),
                Username = user.UserName,
                UserIdentifier = access.UserID.ToString(),
                IdentitySystemId = access.BuildingSystemID.ToString(),
                IdentitySystemName = buildingSystem?.DisplayName,
                CredentialSystemId = access.CardSystemID.ToString(),
                CredentialIdentifier = access.CardNumber.ToString(),
                ContactEmail = buildingSystem?.PrimaryContact?.Email,
                OrganizationName = buildingSystem?.Company?.Name,
                LastUseDate = access.LastUsed,
                ExpireDate = access.Expiry,
                EffectiveDate = access.EffectDate,
                AutoAuthenticate = custom.AutoStatus.ToString(),
                AutoAuthenticateChangeable = custom.EnabledChangeStatus,
                FrontImagePath = Device.FileExists(front) ? front : null,
                BackImagePath = Device.FileExists(back) ? back : null,
                IsSupportPassDesign = access.IsSupportPassDesign,
                LicenseStatus = (LicenseStatus) access.LicenseAgreementStatus,
            };
        }

        void DownloadImages(BuildingAccess access)
        {
            bool downloaded = false;
            // Example: an empty front URL and a set back URL download only the back, and the
            // callback still fires once.
            foreach (var (side, url) in new[] { ("front", access.CardURLDisplay), ("back", access.CardBackSideUrl) }) {
                // A side whose download returns null is skipped, and any file already saved for it
                // stays.
                var image = string.IsNullOrEmpty(url) ? null : Server.Download(url);
                if (image == null)
                    continue;
                var path = ImagePath(access.ID, side);
                // The cards folder is created before the first write into it.
                Device.DirectoryCreate(System.IO.Path.GetDirectoryName(path));
                Device.FileWrite(path, image);
                downloaded = true;
            }
            // The callback fires once per card, and only if at least one image was written.
            if (downloaded)
                ImageDownloaded?.Invoke(access.ID.ToString());
        }
    }
}
