/*
 * Tests the log service. Entries are read back between two times, optionally as a page; debug
 * entries are written only while debug logging is on; and the log folder can be cleared. Calls to
 * Now bracket the steps under test, so entries logged just before or after fall outside the range.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WalletTests
{
    public class LogTests
    {
        static LogServiceAndroid Logs => LogServiceAndroid.GetInstance();
        static ConfigurationServiceAndroid Settings => ConfigurationServiceAndroid.GetInstance();

        /// <summary>Milliseconds since 1970, as a Java app counts them, a millisecond apart from what is logged before and after.</summary>
        static long Now()
        {
            Thread.Sleep(2);
            var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Thread.Sleep(2);
            return now;
        }

        /// <summary>
        /// The entries are the Data array of the JSON answer, each with a Message, a Time and a
        /// Level.
        /// </summary>
        static JArray Entries(string answer) => (JArray) JObject.Parse(answer)["Data"];

        static string[] Messages(string answer) => Entries(answer).Select(e => (string) e["Message"]).ToArray();

        [Fact]
        public void Get_GivesWhatTheSdkLoggedBetweenTwoTimes()
        {
            Wallet.Start();
            // This entry and the one logged after the second Now fall outside the range, so
            // neither may appear.
            Cyteno.Core.Logger.Info("LogTests", "before");
            var from = Now();
            ConfigurationTests.Await(cb => ConfigurationServiceAsyncAndroid.GetInstance().GetAntiPassbackValues(cb));
            var to = Now();
            Cyteno.Core.Logger.Info("LogTests", "after");

            var answer = Logs.Get(from, to);

            var messages = Messages(answer);
            Assert.Contains("ConfigurationServiceAsyncAndroid: ======== GetAntiPassbackValues SWDK =======>", messages);
            Assert.Contains("ConfigurationServiceAsyncAndroid: <======= GetAntiPassbackValues SWDK callback ========", messages);
            Assert.DoesNotContain("LogTests: before", messages);
            Assert.DoesNotContain("LogTests: after", messages);
            // Every entry's Time must lie within the two bounds, and Assert.InRange includes both
            // ends.
            Assert.All(Entries(answer), e => Assert.InRange((long) e["Time"], from, to));
            Assert.Equal(answer, ConfigurationTests.Await(cb => LogServiceAsyncAndroid.GetInstance().Get(from, to, cb)));
        }

        [Fact]
        public void Get_GivesThePageFromStartIndexWithLimitEntries()
        {
            Wallet.Start();
            var from = Now();
            // Other SDK entries may fall inside the range too, so the page is compared with the
            // unpaged result instead of with fixed messages.
            foreach (var i in Enumerable.Range(1, 4))
                Cyteno.Core.Logger.Info("LogTests", $"entry {i}");
            var to = Now();

            var page = Logs.Get(from, to, 1, 2);

            // Start index 1 with limit 2 gives the second and third entries of the full range.
            Assert.Equal(Messages(Logs.Get(from, to)).Skip(1).Take(2), Messages(page));
            Assert.Equal(2, Messages(page).Length);
            Assert.Equal(page, ConfigurationTests.Await(cb => LogServiceAsyncAndroid.GetInstance().Get(from, to, 1, 2, cb)));
        }

        [Theory]
        [InlineData(-1, 5)]
        [InlineData(0, 0)]
        public void Get_RefusesAPageThatCannotBe(int startIndex, int limit)
        {
            Wallet.Start();

            // A negative start or a zero limit is refused with error code 2.
            Assert.Equal(2, (int) JObject.Parse(Logs.Get(0, Now(), startIndex, limit))["Error"]["Code"]);
        }

        [Fact]
        public void DebugLog_WritesDebugEntriesWhileOnAndOverARestart()
        {
            Wallet.Start();
            var from = Now();
            // Debug logging is switched on with the async call, and the restart that follows
            // checks that it stays on.
            ConfigurationTests.Await(cb => ConfigurationServiceAsyncAndroid.GetInstance().EnableDebugLog(true, cb));
            Wallet.Start();
            Settings.Shake(true);
            Settings.EnableDebugLog(false);
            Settings.Shake(false);

            var debug = Entries(Logs.Get(from, Now())).Where(e => (string) e["Level"] == "Debug").Select(e => (string) e["Message"]);

            // Only two debug entries are expected: the shake change and the switching off itself.
            // The shake made after switching off is not logged at debug level.
            Assert.Equal(new[] { "ConfigurationService: SHAKE_BACKGROUND = true", "ConfigurationService: DEBUG_LOG = false" }, debug);
        }

        [Fact]
        public void GetLogPath_GivesTheDevicesLogFolderAndClearsItsFiles()
        {
            Wallet.Start();
            var from = Now();
            Cyteno.Core.Logger.Info("LogTests", "before clearing");

            // With false, the folder is returned without clearing it. With true, the same folder
            // is returned and its entries are removed, so Get no longer finds the one logged
            // before.
            var path = Settings.GetLogPath(false);

            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "logs"), path);
            Assert.NotEmpty(Directory.GetFiles(path, "*.log"));
            Assert.Equal(path, Settings.GetLogPath(true));
            Assert.DoesNotContain("LogTests: before clearing", Messages(Logs.Get(from, Now())));
        }
    }
}
