/*
 * Lists an account's organizations and answers their invitations through Server, returning each
 * organization as Id, Name, Status and LogoPath. Logos are fetched apart from the answer.
 * GetAllByAccount starts a pool task that downloads each logo into logos/<id> and returns without
 * waiting, so LogoPath is set only for logos already on disk when the list is built.
 * LogoDownloaded then reports each saved logo by id, on that pool thread.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using com.cyrodor.Access.Models;
using com.cyrodor.wallet.sdk.lib.Models;
using Cyteno.Core.Device;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace com.cyrodor.wallet.sdk.lib.Services
{
    /// <summary>
    /// An account's organizations and its answers to their invitations; each organization's logo is
    /// downloaded among the app's files.
    /// </summary>
    public class OrganizationService
    {
        public static OrganizationService Instance { get; } = new OrganizationService();

        /// <summary>Told an organization's id when its logo has been downloaded.</summary>
        internal Action<string> LogoDownloaded { get; set; }

        static IDeviceService Device => DependencyService.Get<IDeviceService>();

        /// <summary>
        /// The path is logos/&lt;organization id&gt; under the app's files folder, so a later
        /// download overwrites the same file.
        /// </summary>
        static string LogoPath(long organizationId) => Device.PathCombine(Android.App.Application.Context.FilesDir.AbsolutePath, "logos", organizationId.ToString());

        public string GetAllByAccount(string accountId)
        {
            var answer = Server.Send(HttpMethod.Get, $"api/accounts/{accountId}/organizations");
            if (answer.Error != null)
                return answer.toJson();
            var organizations = ((JArray) answer.Data).Select(Server.Read<Company>).ToList();
            // The logos download one after another in this single task; the list below does not
            // wait for them.
            Task.Run(() => organizations.ForEach(DownloadLogo));
            return new DataBody { Data = new JArray(organizations.Select(ToJava)) }.toJson();
        }

        /// <summary>Accepts or declines the organization's invitation.</summary>
        public string SetInvitation(string accountId, string orgId, bool isAccept)
        {
            var answer = Server.Send(HttpMethod.Put, $"api/accounts/{accountId}/organizations/{orgId}",
                new JObject { [Company.USER_STATUS_API] = isAccept ? Company.ACCEPTED_STATUS : Company.REJECTED_STATUS });
            // The answer is the updated organization, in the same shape the listing uses.
            return answer.Error == null ? new DataBody { Data = ToJava(Server.Read<Company>((JObject) answer.Data)) }.toJson() : answer.toJson();
        }

        static JObject ToJava(Company organization)
        {
            var logo = LogoPath(organization.ID);
            return new JObject {
                ["Id"] = organization.ID.ToString(),
                ["Name"] = organization.Name,
                ["Status"] = Status(organization.UserAcceptanceStatus),
                ["LogoPath"] = Device.FileExists(logo) ? logo : null,
            };
        }

        static string Status(AcceptanceStatus status)
        {
            switch (status) {
                case AcceptanceStatus.ACCEPTED:
                    return Company.ACCEPTED_STATUS;
                case AcceptanceStatus.PENDING_ACCEPTANCE:
                    return Company.PENDING_ACCEPTANCE_STATUS;
                case AcceptanceStatus.REJECTED:
                    return Company.REJECTED_STATUS;
                default:
                    // Any other status, including an unknown one, becomes an empty string.
                    return "";
            }
        }

        void DownloadLogo(Company organization)
        {
            // A missing logo URL or a failed download leaves any earlier file in place and raises
            // no event.
            var image = string.IsNullOrEmpty(organization.LogoUrl) ? null : Server.Download(organization.LogoUrl);
            if (image == null)
                return;
            var path = LogoPath(organization.ID);
            // Makes the logos folder before the file is written into it.
            Device.DirectoryCreate(System.IO.Path.GetDirectoryName(path));
            Device.FileWrite(path, image);
            LogoDownloaded?.Invoke(organization.ID.ToString());
        }
    }
}
