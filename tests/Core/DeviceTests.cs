/*
 * Exercises the Android IDeviceService that Host registers: activity start-up state, device
 * information and its UDID, file and folder operations, environment queries, MIME lookup and image
 * checks. Each test's constructor calls Host.Start so the registrations exist before
 * DependencyService.Get resolves the service. Tests run one at a time because they change shared
 * settings such as the Android ID and the locale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.OS;
using Android.Provider;
using Com.Cyrodor.Access.Core.Models;
using Cyteno.Core.Android;
using Cyteno.Core.Device;
using Cyteno.Core.Services;
using Xamarin.Forms;
using Xunit;
using Environment = System.Environment;
using Application = Android.App.Application;

namespace CoreTests
{
    public class DeviceTests
    {
        readonly IDeviceService device;

        public DeviceTests()
        {
            // Start does nothing itself; calling it makes sure Host's static constructor has run
            // before the service is looked up.
            Host.Start();
            device = DependencyService.Get<IDeviceService>();
        }

        [Fact]
        public void HostStartsTheActivity()
        {
            var activity = new CytenoActivity();
            var bundle = new Bundle();
            // Running OnCreate through Instrumentation is what fills CytenoActivity's static
            // AppBundle and AppActivity checked below.
            new Instrumentation().CallActivityOnCreate(activity, bundle);

            Assert.Same(bundle, CytenoActivity.AppBundle);
            Assert.Same(activity, CytenoActivity.AppActivity);
            Assert.Same(Application.Context, CytenoActivity.GetContext());
            // 004 starts Forms with the application, which is no activity.
            Assert.Null(CytenoActivity.GetActivity());
            Assert.Equal(0x7F100000, Resource.Xml.image_share_filepaths);
        }

        [Fact]
        public void DeviceInformationCarriesTheUdidMadeFromTheAndroidId()
        {
            var resolver = Application.Context.ContentResolver;
            var androidId = Settings.Secure.GetString(resolver, Settings.Secure.AndroidId);
            // Under vi-VN the locale field must read "vi-VN", built as language-COUNTRY from the
            // device configuration.
            Host.WithLocale("vi", "VN", () => {
                var info = Assert.IsType<AppDeviceInformation>(device.GetDeviceInformation());
                Assert.Equal(Application.Context.PackageName, info.appId);
                Assert.False(string.IsNullOrEmpty(info.appVersion));
                Assert.Equal("vi-VN", info.locale);
                Assert.Equal(Build.Model, info.deviceName);
                Assert.Equal("", info.macAddress);
                Assert.Equal(new Size(360, 640), info.screenInfo.Size);
                Assert.Equal(Orientation.Vertical, info.screenInfo.Orientation);
                Assert.True(info.memory > 0);
                Assert.Equal("not-available", info.memoryAvailable);
                // The UDID has the layout of an RFC 4122 version-3 UUID: the third group starts
                // with 3, the fourth with 8, 9, a or b.
                Assert.Matches("^[0-9a-f]{8}-[0-9a-f]{4}-3[0-9a-f]{3}-[89ab][0-9a-f]{3}-[0-9a-f]{12}$", info.udid);
                // Asking twice must give the same UDID, so it is derived, not drawn anew per call.
                Assert.Equal(info.udid, device.GetDeviceInformation().udid);
                try {
                    // A new Android ID gives a new UDID, while "abc123" and "ABC123" must give the
                    // same one, so the case of the Android ID is ignored.
                    Settings.Secure.PutString(resolver, Settings.Secure.AndroidId, "abc123");
                    var udid = device.GetDeviceInformation().udid;
                    Assert.NotEqual(info.udid, udid);
                    Settings.Secure.PutString(resolver, Settings.Secure.AndroidId, "ABC123");
                    Assert.Equal(udid, device.GetDeviceInformation().udid);
                } finally {
                    // The original Android ID is put back even when an assertion fails, so later
                    // tests see their usual UDID.
                    Settings.Secure.PutString(resolver, Settings.Secure.AndroidId, androidId);
                }
            });
        }

        [Fact]
        public void FilesAndFolders()
        {
            var dir = device.PathCombine(Host.Root, "storage");
            Assert.True(device.DirectoryCreate(dir));
            // Creating a directory that exists already still returns true.
            Assert.True(device.DirectoryCreate(dir));
            string a = device.PathCombine(dir, "a.txt"), b = device.PathCombine(dir, "b.txt"), c = device.PathCombine(dir, "c.txt");

            Assert.True(device.FileWrite(a, "one"));
            Assert.True(device.FileAppend(a, "two"));
            // Appending a list writes each item followed by a newline: "" ends the line "onetwo"
            // and "three" adds "three\n", giving the "onetwo\nthree\n" that FileRead returns
            // below.
            Assert.True(device.FileAppend(a, new List<string> { "", "three" }));
            Assert.Equal(new[] { "onetwo", "three" }, device.FileReadToList(a));
            device.FileCopy(a, b, false);
            // With overwrite false, copying onto an existing file throws IOException rather than
            // returning false.
            Assert.Throws<IOException>(() => device.FileCopy(a, b, false));
            device.FileMove(b, c);
            Assert.False(device.FileExists(b));
            Assert.Equal("onetwo\nthree\n", device.FileRead(c));
            using (var reader = device.FileReader(c))
                Assert.Equal("onetwo", reader.ReadLine());
            // Writing bytes or a list replaces the whole file; the list {"x"} becomes "x\n".
            Assert.True(device.FileWrite(c, new byte[] { 1, 2, 3 }));
            Assert.Equal(new byte[] { 1, 2, 3 }, device.FileReadBytes(c));
            Assert.True(device.FileWrite(c, new List<string> { "x" }));
            Assert.Equal("x\n", device.FileRead(c));
            Assert.Equal("c.txt", device.FileName(c));

            // A directory that still holds files is not removed; the call throws IOException.
            Assert.Throws<IOException>(() => device.DirectoryRemove(dir));
            Assert.True(device.FileDelete(a) && device.FileDelete(c));
            // Deleting a file that is gone already still returns true, as does removing a missing
            // directory further down.
            Assert.True(device.FileDelete(c));
            Assert.True(device.DirectoryRemove(dir));
            Assert.False(device.DirectoryExists(dir));
            Assert.True(device.DirectoryRemove(dir));
        }

        [Fact]
        public void EnvironmentQueries()
        {
            Assert.True(device.GetUptime() > TimeSpan.Zero);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), device.GetPath(ItemFolder.Personal));
            // ItemFolder.None maps to an empty string, not to null.
            Assert.Equal("", device.GetPath(ItemFolder.None));
            Assert.False(device.StartTrackingPowerMode());
            Assert.Equal(Environment.CurrentManagedThreadId, device.ThreadId());
            // The de-DE locale must report a 24-hour clock.
            Host.WithLocale("de", "DE", () => Assert.True(device.IsFormat24h()));
        }

        [Fact]
        public void MimeTypeOfAFileName() => Assert.Equal("image/png", device.MineType("photo.PNG"));

        [Fact]
        public void ValidImageReadsTheImageHeader()
        {
            var dir = Host.Folder("images");
            var text = System.IO.Path.Combine(dir, "note.png");
            // A text file named .png shows that ValidImage reads the content rather than the name;
            // a missing file gives false, not an exception.
            File.WriteAllText(text, "not an image");

            Assert.True(device.ValidImage(Host.Png(System.IO.Path.Combine(dir, "valid.png"), 4, 2)));
            Assert.False(device.ValidImage(text));
            Assert.False(device.ValidImage(System.IO.Path.Combine(dir, "missing.png")));
        }
    }
}
