/*
 * Sets up a server on a loopback port and a session initialised against it, sharing one temp root
 * and one in-memory log across all tests. The static constructor runs first and fills Host, which
 * Start passes to InitializeSync. Callback collects the text it is sent so that tests can wait for
 * it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using com.cyrodor.wallet.sdk;
using NLog.Config;
using NLog.Targets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WalletTests
{
    /// <summary>The server stand-in on a loopback port, and a Java app's start against it.</summary>
    static class Wallet
    {
        public const string ApplicationUUID = "2f1c1a52-0d1b-4f7c-9a4e-1b8e7f0a6c11";
        public const string SdkUUID = "7d3e4b1a-6c2f-4e8d-b5a0-3f9c2d1e8a77";
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each run gets its own directory.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "wallet-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly MemoryTarget Log = new MemoryTarget { Layout = "${message}" };
        public static readonly string Host;

        static Wallet()
        {
            Environment.SetEnvironmentVariable("ANDROID_STANDIN_ROOT", Root);
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(Log);
            NLog.LogManager.Configuration = config;
            // Port 0 lets the OS pick a free port; the chosen address is read back from Urls after
            // start.
            var server = AccessServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
            // Blocking here means Host is set before any caller can reach Start.
            server.StartAsync().Wait();
            Host = server.Urls.First();
        }

        /// <summary>initializeSync, as a Java app does it first.</summary>
        public static string Start() => SessionAsyncAndroid.GetInstance().InitializeSync(Host, ApplicationUUID, SdkUUID);
    }

    /// <summary>A Java callback that keeps what it is sent.</summary>
    sealed class Callback : Java.Lang.Object, IJavaCallback
    {
        /// <summary>
        /// Send and Next may run on different threads; Next blocks until an item arrives.
        /// </summary>
        readonly BlockingCollection<string> sent = new BlockingCollection<string>();

        public void Send(string text) => sent.Add(text);

        public string Next()
        {
            // TryTake returns false after 30 seconds with nothing sent, so the test fails instead
            // of hanging.
            Assert.True(sent.TryTake(out var text, TimeSpan.FromSeconds(30)), "no callback within 30 s");
            return text;
        }
    }
}
