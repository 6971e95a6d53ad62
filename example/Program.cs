// The host's part of a Java app on this machine: it starts the server stand-in on a free loopback
// port, creates the application context through the Android stand-in, and runs scripts of calls,
// one a line: a Java class name, an exported method name and its arguments ("quoted" text, the
// word context for the application context, callback for a callback that prints what it is sent,
// null, $HOST for the server's address, $CODE and $LINK for what the person last read). A line
// "host ..." makes the host act instead: "host bluetooth on|off", "host beacon <name> in|out|<rssi>" (a
// beacon of stubs/Devices/devices.json, with the reader that advertises with it, comes into range, leaves
// it, or is received at that signal strength; the phone scans at once), "host read <phone or e-mail>" (the
// person reads the last SMS or mail the server sent there: its code and link), "host read captcha" (the
// person reads the captcha image last shown), "host close" (the person will press Close on the next
// dialog shown). A line "CacheFacade <method> <arguments>" is an app's call of the beacon service's
// facade ($PAGE: the region FindPage gave last). Each result and each callback payload is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using com.cyrodor.wallet.sdk;
using Java.Interop;

static class Program
{
    static int Main(string[] scripts)
    {
        var server = AccessServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().Wait();
        var host = server.Urls.First();
        Console.WriteLine($"server stand-in at {host}");
        typeof(SessionAsyncAndroid).Assembly.GetTypes();
        foreach (var line in scripts.SelectMany(File.ReadLines).Select(l => l.Trim()))
            if (line.Length > 0 && !line.StartsWith("#"))
                Run(line.Replace("$HOST", host).Replace("$CODE", code).Replace("$LINK", link));
        server.StopAsync().Wait();
        return 0;
    }

    static string code = "", link = "", shown = "";

    static void Run(string line)
    {
        Console.WriteLine($"> {line}");
        var words = Regex.Matches(line, "\"((?:[^\"\\\\]|\\\\.)*)\"|\\S+").Select(m => m.Groups[1].Success ? Regex.Unescape(m.Groups[1].Value) : m.Value).ToList();
        try {
            if (words[0] == "host")
                Host(words.Skip(1).ToList());
            else if (words[0] == nameof(CacheFacade))
                Facade(words[1], words.Skip(2).ToList());
            else
                Call(words[0], words[1], words.Skip(2).ToList());
        } catch (Exception e) {
            e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Console.WriteLine($"  ! {e.GetType().Name}: {e.Message}");
        }
    }

    static void Host(List<string> words)
    {
        if (words[0] == "close") {
            var shownBefore = Android.App.Dialog.Showing;
            Task.Run(() => {
                for (int i = 0; (Android.App.Dialog.Showing == null || Android.App.Dialog.Showing == shownBefore) && i < 1500; i++)
                    Thread.Sleep(20);
                var layout = (Android.Views.ViewGroup) ((Android.Views.ViewGroup) Android.App.Dialog.Showing?.Window.DecorView)?.GetChildAt(0);
                Enumerable.Range(0, layout?.ChildCount ?? 0).Select(layout.GetChildAt).OfType<Android.Widget.Button>().SingleOrDefault(b => b.Text == "Close")?.PerformClick();
            });
            Console.WriteLine("  the person will press Close on the next dialog");
            return;
        }
        if (words[0] == "read") {
            var text = words[1] == "captcha"
                ? Regex.Match(Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Match(shown, "\"base64Image\":\"([^\"]+)\"").Groups[1].Value)), "<text[^>]*>([^<]*)<").Groups[1].Value
                : Outbox.Last(words[1]);
            code = Regex.Match(text ?? "", "\\b(\\d{4,}|[0-9A-F]{5})\\b").Value;
            link = Regex.Match(text ?? "", "link=(\\w+)").Groups[1].Value;
            Console.WriteLine($"  read: {text ?? "nothing"}");
            return;
        }
        if (words[0] == "beacon") {
            var beacon = Android.Bluetooth.Devices.Beacon(words[1]);
            if (int.TryParse(words[2], out var rssi))
                beacon.Rssi = rssi;
            else
                beacon.InRange = words[2] switch { "in" => true, "out" => false, _ => throw new ArgumentException("unknown host action") };
            Org.Altbeacon.Beacon.BeaconManager.GetInstanceForApplication(Android.App.Application.Context).Scan();
            Console.WriteLine($"  beacons in range: {string.Join(", ", Android.Bluetooth.Devices.Beacons.Where(b => b.InRange).Select(b => b.Name))}");
            return;
        }
        var adapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
        switch (string.Join(" ", words)) {
            case "bluetooth on": adapter.Enable(); break;
            case "bluetooth off": adapter.Disable(); break;
            default: throw new ArgumentException("unknown host action");
        }
        Console.WriteLine($"  bluetooth is {adapter.State}");
    }

    static void Call(string javaClass, string javaMethod, List<string> words)
    {
        var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .First(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == javaClass);
        var exported = type.GetMethods().Where(m => m.GetCustomAttribute<ExportAttribute>() != null).ToList();
        var instance = exported.Single(m => m.GetCustomAttribute<ExportAttribute>().Name == "getInstance").Invoke(null, null);
        var method = exported.Single(m => m.GetCustomAttribute<ExportAttribute>().Name == javaMethod && m.GetParameters().Length == words.Count);
        var callback = new PrintingCallback(javaMethod);
        var args = method.GetParameters().Select((p, i) => Argument(words[i], p.ParameterType, callback)).ToArray();
        var result = method.Invoke(instance, args);
        if (method.ReturnType != typeof(void))
            Console.WriteLine($"  = {shown = result?.ToString() ?? "null"}");
        if (args.Contains(callback) && !Regex.IsMatch(javaMethod, "^regist.*(Event|Passcode|Biometric)$"))
            callback.WaitForFirst();
    }

    static IItem page;

    /// <summary>An app's call of the beacon service's facade: $PAGE is the region FindPage gave last.</summary>
    static void Facade(string name, List<string> words)
    {
        var method = typeof(CacheFacade).GetMethods().First(m => m.Name == name && m.GetParameters().Length == words.Count);
        var args = method.GetParameters().Select((p, i) => words[i] == "$PAGE" ? page : words[i] == "null" ? null
            : (Nullable.GetUnderlyingType(p.ParameterType) ?? p.ParameterType) switch {
                var t when t == typeof(Guid) => Guid.Parse(words[i]),
                var t when t == typeof(TimeSpan) => TimeSpan.Parse(words[i]),
                var t when t == typeof(string[]) => words[i].Split(','),
                var t => Convert.ChangeType(words[i], t, System.Globalization.CultureInfo.InvariantCulture),
            }).ToArray();
        var result = method.Invoke(null, args);
        if (result is Task task) {
            task.Wait();
            result = task.GetType().GetProperty("Result")?.GetValue(task);
        }
        if (result is IItem item)
            page = item;
        if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
            Console.WriteLine($"  = {Newtonsoft.Json.JsonConvert.SerializeObject(result)}");
    }

    static object Argument(string word, Type type, PrintingCallback callback)
    {
        if (word == "null")
            return null;
        if (word == "callback" && type == typeof(IJavaCallback))
            return callback;
        if (word == "context" && type == typeof(Android.Content.Context))
            return Android.App.Application.Context;
        return Convert.ChangeType(word, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A Java callback: prints each payload it is sent.</summary>
    sealed class PrintingCallback : Java.Lang.Object, IJavaCallback
    {
        readonly ManualResetEventSlim sent = new ManualResetEventSlim();
        readonly string method;

        public PrintingCallback(string method) { this.method = method; }

        public void Send(string text)
        {
            Console.WriteLine($"  <- {method}: {shown = text}");
            sent.Set();
        }

        public void WaitForFirst()
        {
            if (!sent.Wait(TimeSpan.FromSeconds(30)))
                Console.WriteLine("  (no callback within 30 s)");
        }
    }
}
