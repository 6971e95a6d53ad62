/*
 * Tests the credential service through the SignIn helpers. Card lists are refused before sign-in,
 * a refresh keeps the user's cards and downloads their images to disk, the async GetAll answers
 * twice, and auto authentication can be changed only on a card that allows it.
 */
using System.IO;
using System.Linq;
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WalletTests
{
    public class CredentialTests
    {
        static CredentialServiceAndroid Cards => CredentialServiceAndroid.GetInstance();

        static CredentialServiceAsyncAndroid Async => CredentialServiceAsyncAndroid.GetInstance();

        /// <summary>
        /// Single fails the test if no card, or more than one card, has the id.
        /// </summary>
        static JToken Card(string answer, string id) => SignIn.Data(answer).Single(c => (string) c["Id"] == id);

        [Fact]
        public void GetAll_BeforeSignIn_IsRefused()
        {
            // A session with no signed-in user, so both the sync and the async GetAll must refuse
            // with error 5.
            SignIn.Session();

            Assert.Equal(5, SignIn.Error(Cards.GetAll(false)));
            Assert.Equal(5, SignIn.Error(SignIn.Called(cb => Async.GetAll(true, cb))));
        }

        [Fact]
        public void GetAll_Refreshed_KeepsTheUsersCardsAndDownloadsTheirImages()
        {
            SignIn.As("ann@example.test", "Spring-2024");
            var downloaded = new Callback();
            // The image event answers with the id of a card whose images were downloaded.
            Async.RegisterImageDownloadedEvent(downloaded);

            var cards = SignIn.Data(Cards.GetAll(true));

            Assert.Equal(new[] { "7001", "7002" }, cards.Select(c => (string) c["Id"]));
            Assert.Equal(new[] { "Northwind Tower", "Northwind Offices", "security@northwind.example.test", "10234", "6001" },
                new[] { "IdentitySystemName", "OrganizationName", "ContactEmail", "CredentialIdentifier", "CredentialSystemId" }.Select(k => (string) cards[0][k]));
            Assert.Equal(1924992000000, (long) cards[0]["ExpireTimeTicks"]);
            Assert.Equal(("Off", false, 1), ((string) cards[1]["AutoAuthenticate"], (bool) cards[1]["AutoAuthenticateChangeable"], (int) cards[1]["LicenseStatus"]));
            Assert.Equal("7001", downloaded.Next());
            Async.UnRegisterImageDownloadedEvent();
            // Read back without refreshing, so the image paths come from what the earlier refresh
            // kept.
            var kept = Card(Cards.GetAll(false), "7001");
            // Checks the first byte of the front image file, so a missing or empty file fails the
            // test.
            Assert.Equal(0x89, File.ReadAllBytes((string) kept["FrontImagePath"])[0]);
            Assert.True(File.Exists((string) kept["BackImagePath"]));
        }

        [Fact]
        public void GetAll_Async_AnswersTheKeptCardsThenTheServers()
        {
            SignIn.As("ann@example.test", "Spring-2024");
            // A first refresh ensures there are kept cards; the async call then answers with them
            // before answering with the server's list, two cards each time.
            Cards.GetAll(true);
            var answers = new Callback();

            Async.GetAll(true, answers);

            Assert.Equal(2, SignIn.Data(answers.Next()).Count());
            Assert.Equal(2, SignIn.Data(answers.Next()).Count());
        }

        [Fact]
        public void AutoAuthentication_KeepsTheChoiceForACardTheUserMayChange()
        {
            SignIn.As("ann@example.test", "Spring-2024");
            Cards.GetAll(true);

            // Card 7001 can be changed and keeps the choice across both a local read and a
            // refresh. Card 7002 cannot be changed and gets 8. Card 7003 is not among the user's
            // cards and gets 2.
            Assert.Equal(0, Cards.AutoAuthentication(7001, false));
            Assert.Equal("Off", (string) Card(Cards.GetAll(false), "7001")["AutoAuthenticate"]);
            Assert.Equal(0, Cards.AutoAuthentication(7001, true));
            Assert.Equal("On", (string) Card(Cards.GetAll(true), "7001")["AutoAuthenticate"]);
            Assert.Equal(8, Cards.AutoAuthentication(7002, true));
            Assert.Equal(2, Cards.AutoAuthentication(7003, true));
        }

        [Fact]
        public void CredentialSystems_AreThoseOfTheUsersOrganization()
        {
            SignIn.As("ann@example.test", "Spring-2024");

            var systems = SignIn.Data(SignIn.Called(cb => CredentialSystemServiceAsyncAndroid.GetInstance().GetAll(cb)));

            Assert.Equal(new[] { "6001:Staff:5001", "6002:Parking:5002" }, systems.Select(s => $"{s["Id"]}:{s["Name"]}:{s["IdentitySystemId"]}"));
        }

        [Fact]
        public void IdentitySystems_AreThoseOfTheUsersOrganization()
        {
            SignIn.As("ann@example.test", "Spring-2024");

            var systems = SignIn.Data(IdentitySystemServiceAndroid.GetInstance().GetAll());

            Assert.Equal(new[] { "5001:Northwind Tower:Building System", "5002:Northwind Garage:Building System" }, systems.Select(s => $"{s["Id"]}:{s["Name"]}:{s["Type"]}"));
        }
    }
}
