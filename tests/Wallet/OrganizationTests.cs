/*
 * Tests the organization calls against a freshly signed-in account. The listing is checked through
 * the async form, whose background logo downloads are announced on a registered callback, and
 * through the synchronous form, which gives each logo's local path. Invitations are answered once
 * and then admit a login to that organization. Answers are read through SignIn.Data and
 * SignIn.Error.
 */
using System.IO;
using System.Linq;
using com.cyrodor.wallet.sdk;
using Xunit;

namespace WalletTests
{
    public class OrganizationTests
    {
        static OrganizationServiceAsyncAndroid Async => OrganizationServiceAsyncAndroid.GetInstance();

        [Fact]
        public void GetAllByAccount_ListsTheAccountsOrganizationsAndDownloadsTheirLogos()
        {
            SignIn.As("ann@example.test", "Spring-2024");
            var logos = new Callback();
            // The logo listener is registered before the listing so no download announcement is
            // missed. The downloads may finish in any order, so the three ids are sorted before
            // they are compared.
            Async.RegisterLogoDownloadedEvent(logos);

            var organizations = SignIn.Data(SignIn.Called(cb => Async.GetAllByAccount("1001", cb)));

            Assert.Equal(new[] { "3001", "3002", "3003" }, organizations.Select(o => (string) o["Id"]));
            Assert.Equal("Northwind Offices", (string) organizations[0]["Name"]);
            Assert.Equal("ACCEPTED", (string) organizations[0]["Status"]);
            Assert.Equal(new[] { "3001", "3002", "3003" }, new[] { logos.Next(), logos.Next(), logos.Next() }.OrderBy(id => id));
            Async.UnRegisterLogoDownloadedEvent();
            // With the listener gone, the synchronous listing gives each logo's LogoPath. Reading
            // the first byte of that file shows the download was written to disk.
            var logo = (string) SignIn.Data(OrganizationServiceAndroid.GetInstance().GetAllByAccount("1001"))[0]["LogoPath"];
            Assert.Equal(0x89, File.ReadAllBytes(logo)[0]);
            Assert.Equal(403, SignIn.Error(OrganizationServiceAndroid.GetInstance().GetAllByAccount("1002")));
        }

        [Fact]
        public void AcceptInvitation_AnswersAPendingInvitationOnce()
        {
            SignIn.As("ann@example.test", "Spring-2024");

            Assert.Equal("ACCEPTED", (string) SignIn.Data(SignIn.Called(cb => Async.AcceptInvitation("1001", "3002", true, cb)))["Status"]);
            Assert.Equal("REJECTED", (string) SignIn.Data(OrganizationServiceAndroid.GetInstance().AcceptInvitation("1001", "3003", false))["Status"]);

            // Answering an invitation a second time is refused with 409. The accepted organization
            // then admits a login for account 1001.
            Assert.Equal(409, SignIn.Error(OrganizationServiceAndroid.GetInstance().AcceptInvitation("1001", "3002", false)));
            Assert.Equal("3002", (string) SignIn.Data(SignIn.Auth.LoginToOrganization("1001", "3002"))["OrganizationId"]);
        }
    }
}
