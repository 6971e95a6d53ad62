// Stand-in for Android.App (Mono.Android): one application runs per process; an activity is started
// by the host through Instrumentation; the system's only answered request is the Bluetooth enable prompt;
// the dialog on screen is Dialog.Showing, for the host to touch its views or press the back key.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Application : Context
    {
        static global::Android.Content.Context context;

        /// <summary>The running app's context, made when the process first asks for it.</summary>
        public static global::Android.Content.Context Context => LazyInitializer.EnsureInitialized(ref context, () => new Application());

        Application()
        {
            // As on Android, the process's local application data is the app's files folder.
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", FilesDir.AbsolutePath);
        }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>The stand-in user accepts the Bluetooth enable prompt; any other request finds no activity to answer it.</summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            var accepted = intent.Action == BluetoothAdapter.ActionRequestEnable && BluetoothAdapter.DefaultAdapter.Enable();
            OnActivityResult(requestCode, accepted ? Result.Ok : Result.Canceled, null);
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    public class Instrumentation : Java.Lang.Object
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);
    }

    /// <summary>Memory figures of the machine (/proc/meminfo).</summary>
    public class ActivityManager : Java.Lang.Object
    {
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            long Read(string key) => File.ReadLines("/proc/meminfo").Where(l => l.StartsWith(key + ":"))
                .Select(l => long.Parse(l.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) * 1024).FirstOrDefault();
            outInfo.TotalMem = Read("MemTotal");
            outInfo.AvailMem = Read("MemAvailable");
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }

            public long AvailMem { get; set; }
        }
    }

    public class Dialog : Java.Lang.Object
    {
        bool canceledOnTouchOutside = true;

        public Dialog(Context context, int themeResId) { }

        /// <summary>The dialog on screen, if one is.</summary>
        public static Dialog Showing { get; private set; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public void SetCanceledOnTouchOutside(bool cancel) => canceledOnTouchOutside = cancel;

        public void AddContentView(Android.Views.View view, Android.Views.ViewGroup.LayoutParams @params)
            => ((Android.Views.ViewGroup) Window.DecorView).AddView(view, @params);

        public void Show()
        {
            Showing = this;
            Window.DecorView.AttachToWindow();
        }

        public void Dismiss()
        {
            if (Showing == this)
                Showing = null;
        }

        /// <summary>Raised when the dialog is cancelled (the back key, or Cancel).</summary>
        public event EventHandler CancelEvent;

        /// <summary>The back key: the dialog is cancelled.</summary>
        public virtual void OnBackPressed() => Cancel();

        /// <summary>As Dismiss, and it tells the cancel listeners first.</summary>
        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Style
        {
            public const int ThemeBlackNoTitleBarFullscreen = 16973831;
        }
    }
}
