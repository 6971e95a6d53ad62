/*
 * Exercises the platform services that DependencyService hands out: hashing, HTTP, localization,
 * logging, reachability, secure key storage and timers. Each test fetches a service, drives it
 * against a real local resource such as a loopback socket, an asset file or a keystore file, and
 * checks its results and the lines captured in Host.Log.Logs. xUnit builds a new class instance
 * for each test, so the constructor runs Host.Start before every one. Tests that read the last log
 * line depend on their own writes being the latest. The secure-storage tests fetch NewInstance
 * services so that each test gets an instance created after the keystore file it prepared.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Cyteno.Core;
using Cyteno.Core.Android.Services;
using Cyteno.Core.Hash;
using Cyteno.Core.Http;
using Cyteno.Core.Interfaces;
using Cyteno.Core.Localize;
using Cyteno.Core.Log;
using Cyteno.Core.Native.Share.NLog;
using Cyteno.Core.Net;
using Cyteno.Core.Security;
using Cyteno.Core.Shared.Services;
using Cyteno.Core.Timers;
using Java.Security;
using Xamarin.Forms;
using Xunit;
using ITimer = Cyteno.Core.Timers.ITimer;
using Application = Android.App.Application;

namespace CoreTests
{
    public class ServiceTests
    {
        public ServiceTests() => Host.Start();

        [Fact]
        public void Sha512IsHexOfTheUtf8Digest()
        {
            var hash = DependencyService.Get<IHash>();
            // The digest of "abc" must come back as exactly the fixed hex string shown, while
            // empty and null input are both rejected with ArgumentNullException rather than
            // hashed.
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f", hash.SHA512("abc"));
            Assert.Throws<ArgumentNullException>(() => hash.SHA512(""));
            Assert.Throws<ArgumentNullException>(() => hash.SHA512(null));
        }

        [Fact]
        public async Task HttpGoesThroughTheAndroidHandlerAndLogsAtBasic()
        {
            var http = DependencyService.Get<IHttp>();
            // The cast throws InvalidCastException unless the IHttp implementation also implements
            // ICustomHttpHandlerService, and the handler it returns must be the Android client
            // handler.
            Assert.IsType<Xamarin.Android.Net.AndroidClientHandler>(((ICustomHttpHandlerService) http).GetHandler());
            // Binding to port 0 lets the operating system pick a free port; the listener is
            // stopped at once so HttpListener can claim that same port for the URL.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint) probe.LocalEndpoint).Port}/ping";
            probe.Stop();
            using var server = new HttpListener();
            // HttpListener prefixes must end with a slash, which is why the request below also
            // adds "/".
            server.Prefixes.Add(url + "/");
            server.Start();
            // The server runs on a pool thread so that SendAsync can complete the single request
            // it accepts; answering 201 with body "pong" lets both status and content be checked.
            var answer = Task.Run(async () => {
                var context = await server.GetContextAsync();
                context.Response.StatusCode = 201;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("pong"));
                context.Response.Close();
            });

            var response = await http.SendAsync(new HttpRequestMessage(HttpMethod.Get, url + "/"));
            // Awaiting the server task surfaces any exception thrown while it was answering.
            await answer;

            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            Assert.Equal("pong", await response.Content.ReadAsStringAsync());
            // The request line is matched by suffix and the response line by substring, so any
            // prefix the logger adds before the tag does not affect the test.
            Assert.Contains(Host.Log.Logs, l => l.EndsWith($"Http: --> GET {url}/"));
            Assert.Contains(Host.Log.Logs, l => l.Contains($"Http: <-- 201 {url}/"));
        }

        [Fact]
        public void TranslationsComeFromTheAppsAssets()
        {
            var template = new global::Resources.Translate().GenerateString();
            Assert.StartsWith("age=20", template);
            // The file is written into the asset folder before Load reads it; loading first would
            // find no file.
            File.WriteAllText(Path.Combine(Host.Folder("apk", "assets"), "translate.txt"), template);
            var localize = DependencyService.Get<ILocalizeService>();
            localize.Load("translate.txt");

            // Language and locale are read inside WithLocale, so they report the locale set for
            // that callback; an unknown key comes back unchanged as its own text.
            Host.WithLocale("en", "US", () => {
                Assert.Equal("en", localize.GetLanguage());
                Assert.Equal("US", localize.GetLocale());
                Assert.Equal("I can speak English. I am 20 years old.", localize.Translate("speak.language"));
                Assert.Equal("no.such.message", localize.Translate("no.such.message"));
            });
            // The same loaded file yields the Vietnamese sentence once the locale changes, so
            // Translate chooses the language when it is called, not when Load runs.
            Host.WithLocale("vi", "VN", () => Assert.Equal("Tôi có thể nói Tiếng Việt. Tôi 20 tuổi .", localize.Translate("speak.language")));
            // A missing asset surfaces as Java's FileNotFoundException, not the .NET exception.
            Assert.Throws<Java.IO.FileNotFoundException>(() => localize.Load("absent.txt"));
        }

        [Theory]
        [InlineData("/work/src/Models/Foo.cs", "Foo.cs")]
        [InlineData(@"C:\work\Foo.cs", @"C:\work\Foo.cs")]
        public void NLogLoggerIsNamedAfterTheCallingFile(string callerFilePath, string name)
        {
            // Row one: "/work/src/Models/Foo.cs" names the logger "Foo.cs". Row two: a backslash
            // path is kept whole, so only '/' acts as a separator here.
            var manager = new NLogManager();
            manager.GetLogger(callerFilePath).Write(LogLevel.Warning, "T", "written " + name);

            // Expected layout is logger name|level|tag: message, with LogLevel.Warning written as
            // "Warn".
            Assert.Equal($"{name}|Warn|T: written {name}", Host.Log.Logs.Last());
            // ForceCreateLogDir is expected to return true for the no-such-dir path under
            // Host.Root.
            Assert.True(manager.ForceCreateLogDir(Path.Combine(Host.Root, "no-such-dir")));
        }

        [Fact]
        public void LoggerDropsMessagesBelowTheLevelSet()
        {
            // Debug is below the configured level and leaves no line, while Exception is logged as
            // Error under the logger name Host.cs rather than this file's name.
            Cyteno.Core.Logger.Debug("T", "below the level");
            Cyteno.Core.Logger.Exception("T", "above the level", new InvalidOperationException("cause"));

            Assert.DoesNotContain(Host.Log.Logs, l => l.Contains("below the level"));
            Assert.Equal("Host.cs|Error|T: above the level", Host.Log.Logs.Last());
        }

        [Fact]
        public async Task ReachabilityOfAHostAndPort()
        {
            // NewInstance gives this test its own INetwork, and the using declaration disposes it
            // when the test ends.
            using var network = DependencyService.Get<INetwork>(DependencyFetchTarget.NewInstance);
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            int port = ((IPEndPoint) server.LocalEndpoint).Port;

            Assert.True(await network.IsReachableAsync("127.0.0.1", port, 2000));
            // After Stop nothing listens on the port, so the second probe must report false within
            // its 2000 ms timeout.
            server.Stop();
            Assert.False(await network.IsReachableAsync("127.0.0.1", port, 2000));
            // 70000 is above the TCP maximum of 65535, and IsReachableAsync must return false for
            // it rather than throw.
            Assert.False(await network.IsReachableAsync("127.0.0.1", 70000, 2000));
        }

        /// <summary>The older keystore file, holding one secret key.</summary>
        static void OldKeystore(string alias, byte[] key)
        {
            // Load(null, ...) initialises an empty store; it then gets one secret-key entry under
            // the alias and is written to the app's private files under the name the migration
            // test later expects to be gone.
            var password = "CYRODOR".ToCharArray();
            var store = KeyStore.GetInstance(KeyStore.DefaultType);
            store.Load(null, password);
            store.SetEntry(alias, new KeyStore.SecretKeyEntry(new OwnerSecretKey(key)), new KeyStore.PasswordProtection(password));
            using (var file = Application.Context.OpenFileOutput("cyrodor.keystore", FileCreationMode.Private))
                store.Store(file, password);
        }

        [Fact]
        public void SecureStorageTakesOverTheOldKeystoreOnce()
        {
            var context = Application.Context;
            // Migration case: the old file holds "1234" under "pin". The first Load on a fresh
            // ISecurity returns it, and afterwards the old file no longer exists, so the takeover
            // cannot repeat.
            OldKeystore("pin", Encoding.UTF8.GetBytes("1234"));

            var security = DependencyService.Get<ISecurity>(DependencyFetchTarget.NewInstance);
            Assert.Equal("1234", Encoding.UTF8.GetString(security.Load("pin")));
            Assert.Throws<Java.IO.FileNotFoundException>(() => context.OpenFileInput("cyrodor.keystore"));

            // The token includes a non-ASCII character, so its UTF-8 bytes outnumber its chars.
            // Save, Load, Remove and Load again must return the bytes and then null, and saving
            // null returns false instead of throwing.
            var token = Encoding.UTF8.GetBytes("token-é");
            Assert.True(security.Save("token", token));
            Assert.Equal(token, security.Load("token"));
            Assert.True(security.Remove("token"));
            Assert.Null(security.Load("token"));
            Assert.False(security.Save("token", null));
        }

        [Fact]
        public void SecureStorageKeepsBytesThatAreNotUtf8()
        {
            // The bytes are compared byte for byte after migration and again after an overwrite,
            // so any step that passed them through a text conversion would change them and fail
            // the test.
            var raw = new byte[] { 0x8f, 0x00, 0xff, 0xc3, 0x28, 0x41, 0xe9, 0x80 };
            OldKeystore("aes", raw);

            var security = DependencyService.Get<ISecurity>(DependencyFetchTarget.NewInstance);
            Assert.Equal(raw, security.Load("aes"));
            Assert.True(security.Save("aes", raw.Reverse().ToArray()));
            Assert.Equal(raw.Reverse(), security.Load("aes"));
            Assert.True(security.Save("text", Encoding.UTF8.GetBytes("token-é")));
            // Bytes saved through ISecurity that form valid UTF-8 read back as the same string
            // through the underlying SecureStorage.
            Assert.Equal("token-é", SecurityBase.SecureStorage.GetAsync("text").Result);
        }

        [Fact]
        public void SecureStorageReadsBackTheLastWrite()
        {
            var security = DependencyService.Get<ISecurity>(DependencyFetchTarget.NewInstance);

            // One hundred save-then-load rounds on one key, each load expected to see the value
            // just written, for example "42" on round 42.
            for (int i = 0; i < 100; i++) {
                Assert.True(security.Save("count", Encoding.UTF8.GetBytes(i.ToString())));
                Assert.Equal(i.ToString(), Encoding.UTF8.GetString(security.Load("count")));
            }
        }

        [Fact]
        public void SecureStorageMustBeSet()
        {
            var security = DependencyService.Get<ISecurity>(DependencyFetchTarget.NewInstance);
            // SecureStorage is static shared state, so it is cleared only to reach the error path
            // and is restored in finally even if the assertion fails.
            var storage = SecurityBase.SecureStorage;
            SecurityBase.SecureStorage = null;
            try {
                // Assert.Throws<Exception> demands that exact type, so Load must throw a plain
                // Exception with exactly this message.
                Assert.Equal("ISecureStorage is not implemented", Assert.Throws<Exception>(() => security.Load("pin")).Message);
            } finally {
                SecurityBase.SecureStorage = storage;
            }
        }

        [Fact]
        public void TimerFiresOnceOrUntilStopped()
        {
            using var timer = DependencyService.Get<ITimer>(DependencyFetchTarget.NewInstance);
            int count = 0;
            var fired = new SemaphoreSlim(0);
            // Each Elapsed increments count atomically and releases the semaphore, so the test
            // waits on each firing with a timeout instead of polling.
            timer.Elapsed += (s, e) => { Interlocked.Increment(ref count); fired.Release(); };
            timer.Interval = TimeSpan.FromMilliseconds(20);
            timer.Start();
            Assert.True(fired.Wait(2000));
            // With Repeat still at its default, the 200 ms pause spans ten 20 ms intervals, yet
            // count must stay 1.
            Thread.Sleep(200);
            Assert.Equal(1, count);

            timer.Repeat = true;
            timer.Start();
            // Three more firings, each within 2000 ms, show repetition. Count is sampled 100 ms
            // after Stop so a firing already under way can finish, and it must not change over the
            // next 200 ms.
            Assert.True(fired.Wait(2000) && fired.Wait(2000) && fired.Wait(2000));
            timer.Stop();
            Thread.Sleep(100);
            int stopped = count;
            Thread.Sleep(200);
            Assert.Equal(stopped, count);
        }
    }
}
