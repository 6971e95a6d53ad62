/*
 * Checks the Android view helpers: Forms-unit to pixel conversion, image size lookup, gesture
 * recognizers fed synthetic touches through a real renderer, the Bluetooth state receiver and
 * helpers, the activity asked to switch Bluetooth on, and bitmap and MIME helpers. Each test
 * starts Host, drives the platform objects directly and asserts what the helpers report. The
 * receiver callback and the Forms context are static and shared, so the Bluetooth tests undo their
 * registrations in finally blocks.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Cyteno.Core;
using Cyteno.Core.Android;
using Cyteno.Core.Android.Gestures;
using Cyteno.Core.Android.Services;
using Cyteno.Core.Shared.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Application = Android.App.Application;
using AndroidUtils = Cyteno.Core.Android.Utils.Utils;

namespace CoreTests
{
    public class ViewTests
    {
        public ViewTests() => Host.Start();

        [Fact]
        public void DimensionsFollowTheScreenDensity()
        {
            // The IApp service must also be an IWindowService; 10 units give 30 pixels and 30
            // pixels give 10 units back, a factor of 3.
            var window = (IWindowService) DependencyService.Get<IApp>();
            Assert.Equal(30, window.XFToPixel(10));
            Assert.Equal(10, DependencyService.Get<IApp>().PixelToXF(30));
            var file = Host.Png(System.IO.Path.Combine(Host.Folder("images"), "photo.png"), 40, 20);
            Host.Png(System.IO.Path.Combine(Host.Folder("apk", "res", "drawable"), "my_icon.png"), 24, 12);

            // A path is measured from that file. A bare name is looked up among drawables with '-'
            // read as '_' and the extension ignored, so both my-icon.png and my-icon.jpg resolve
            // to my_icon.png at 24x12.
            Assert.Equal(new Size(40, 20), window.SizeOf(new FileImageSource { File = file }));
            Assert.Equal(new Size(24, 12), window.SizeOf(new FileImageSource { File = "my-icon.png" }));
            Assert.Equal(new Size(24, 12), window.SizeOf(new FileImageSource { File = "my-icon.jpg" }));
        }

        /// <summary>
        /// Sends a down at time down and an up at time up at the same point; the gap up - down
        /// separates taps from long taps, 50 ms versus 700 ms below.
        /// </summary>
        static void Touch(IVisualElementRenderer renderer, long down, long up, float x = 30, float y = 60)
        {
            renderer.ViewGroup.DispatchTouchEvent(MotionEvent.Obtain(down, down, MotionEventActions.Down, x, y, MetaKeyStates.None));
            renderer.ViewGroup.DispatchTouchEvent(MotionEvent.Obtain(down, up, MotionEventActions.Up, x, y, MetaKeyStates.None));
        }

        [Fact]
        public void RecognizersFireOnTheViewsTouchesUntilDetached()
        {
            // The 100x50 layout gives the renderer a size. The touch at pixel (30, 60) reaches
            // handlers as (10, 20), the same factor of 3.
            var view = new BoxView();
            view.Layout(new Rectangle(0, 0, 100, 50));
            var renderer = Platform.CreateRendererWithContext(view, Application.Context);
            var hits = new List<string>();
            var tap = new TapRecognizer { Handler = (e, p) => hits.Add($"tap {p.X},{p.Y}") };
            var doubleTap = new TapRecognizer { NumberOfTapsRequired = 2, Handler = (e, p) => hits.Add("double") };
            var longTap = new LongTapRecognizer { Handler = (e, p) => hits.Add(e == view ? "long" : "?") };
            var gestures = new GestureImpl();
            gestures.Attach(view, tap);
            gestures.Attach(view, doubleTap);
            gestures.Attach(view, longTap);

            // The touches at 1000 and 5000 each give a single tap, the touch at 5200, 200 ms
            // later, completes the double with no further single tap, and the 700 ms press at 9000
            // gives only the long tap.
            Touch(renderer, 1000, 1050);
            Touch(renderer, 5000, 5050);
            Touch(renderer, 5200, 5250);
            Touch(renderer, 9000, 9700);
            Assert.Equal(new[] { "tap 10,20", "tap 10,20", "double", "long" }, hits);

            hits.Clear();
            // With the single-tap recognizer detached, a 200 ms pair still triggers only the
            // double.
            gestures.Detach(view, tap);
            Touch(renderer, 20000, 20050);
            Touch(renderer, 20200, 20250);
            Assert.Equal(new[] { "double" }, hits);

            hits.Clear();
            gestures.Detach(view, doubleTap);
            gestures.Detach(view, longTap);
            // A second Detach of the same recognizer must not throw; with all three detached, no
            // short or long touch reaches a handler.
            gestures.Detach(view, longTap);
            Touch(renderer, 30000, 30050);
            Touch(renderer, 30100, 30150);
            Touch(renderer, 40000, 40900);
            Assert.Empty(hits);
        }

        [Fact]
        public void BluetoothReceiverReportsTheAdaptersState()
        {
            var states = new List<BluetoothState>();
            // StateChanged is a static hook, so finally both unregisters the receiver and clears
            // the hook, keeping later tests from receiving these events.
            var receiver = new BluetoothReceiver();
            BluetoothReceiver.StateChanged = states.Add;
            Application.Context.RegisterReceiver(receiver, new IntentFilter(BluetoothAdapter.ActionStateChanged));
            try {
                BluetoothAdapter.DefaultAdapter.Disable();
                Assert.False(AndroidUtils.CheckBluetooth());
                BluetoothAdapter.DefaultAdapter.Enable();
                Assert.True(AndroidUtils.CheckBluetooth());
            } finally {
                Application.Context.UnregisterReceiver(receiver);
                BluetoothReceiver.StateChanged = null;
            }
            // Unknown appears before Off and again before On, so each Disable and each Enable is
            // expected to produce two reports.
            Assert.Equal(new[] { BluetoothState.Unknown, BluetoothState.Off, BluetoothState.Unknown, BluetoothState.On }, states);
        }

        [Fact]
        public void FormsAppActivityAsksToSwitchBluetoothOn()
        {
            var activity = new CytenoActivity();
            // OnCreate runs and the activity is passed to Forms.Init so GetActivity returns it;
            // finally re-initialises Forms with the application context so later tests do not keep
            // this activity.
            new Instrumentation().CallActivityOnCreate(activity, new Bundle());
            Forms.Init(activity, null);
            try {
                Assert.Same(activity, CytenoActivity.GetActivity());
                BluetoothAdapter.DefaultAdapter.Disable();
                // With the adapter just turned off, RequestBluetooth must leave it enabled.
                AndroidUtils.RequestBluetooth();
                Assert.True(BluetoothAdapter.DefaultAdapter.IsEnabled);
            } finally {
                Forms.Init(Application.Context, null);
            }
        }

        [Fact]
        public void BitmapAndMimeHelpers()
        {
            // GetBytes output is checked only by its first three bytes, a null bitmap gives null
            // rather than throwing, and GetType takes the MIME type from the file's extension even
            // with a dot in a folder name.
            var jpeg = AndroidUtils.GetBytes(BitmapFactory.DecodeFile(Host.Png(System.IO.Path.Combine(Host.Folder("images"), "helper.png"), 8, 8)));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, jpeg[..3]);
            Assert.Null(AndroidUtils.GetBytes(null));
            Assert.Equal("application/pdf", AndroidUtils.GetType("file:///sdcard/a.b/report.pdf"));
        }
    }
}
