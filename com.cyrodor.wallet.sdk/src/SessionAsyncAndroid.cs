/*
 * Exposes to Java one shared session object that sets up the platform services, forwards
 * initialization and session calls to JavaModulePlugin or TrustedIssuerPlugin, and sends their
 * results back through IJavaCallback. GetInstance creates the object on first use, and the
 * constructor routes the plugin's logout notifications to UpdateLogoutCallBack, which forwards
 * them to the callback stored by RegisterLogoutEvent. Each initialize entry point runs
 * InitializeServices before calling its plugin, and the Sync variants block until the plugin's
 * callback fires. SetActiveContext moves the Bluetooth and beacon receivers from the previous
 * context to the new one. RegisterStrongboxSettingEvent captures the key builder that
 * SecureStorage hands over, which GetStorageKeyBuilder then returns.
 */
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Security.Keystore;
using Java.Interop;
using Cyrodor.Access.Beacon;
using Cyrodor.Access.Beacon.Droid;
using Cyrodor.Access.Leashing;
using Cyteno.Core.Android.Services;
using Cyrodor.Xamarin.Essentials;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using SQLitePCL;
using System.Text;
using I18N.West;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.SessionAsyncAndroid")]
    public class SessionAsyncAndroid : BaseServiceAsyncAndroid
    {
        /// <summary>
        /// Created by the first GetInstance call and returned by every later call.
        /// </summary>
        static SessionAsyncAndroid _instance;
        /// <summary>
        /// Both receivers are created once per instance so that SetActiveContext can unregister the
        /// same objects it registered earlier.
        /// </summary>
        BluetoothReceiver _bluetoothReceiver = new BluetoothReceiver();
        BeaconReceiver _beaconReceiver = new BeaconReceiver();
        /// <summary>
        /// Null until RegisterLogoutEvent runs; until then, logout messages from the plugin are
        /// dropped.
        /// </summary>
        private IJavaCallback _logoutCallBack;
        /// <summary>
        /// Holds the active context, whose receivers the next SetActiveContext unregisters. It is
        /// null until SetActiveContext is called.
        /// </summary>
        Context context;
        /// <summary>
        /// Stays null until SecureStorage invokes the action installed by
        /// RegisterStrongboxSettingEvent.
        /// </summary>
        KeyGenParameterSpec.Builder _keyBuilder;

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        SessionAsyncAndroid()
        {
            TAG = this.GetType().Name;
            ServiceLocator.LogService = new Logger();
            JavaModulePlugin.Instance().LogoutCallBack = UpdateLogoutCallBack;
        }

        [Export("getInstance")]
        public static SessionAsyncAndroid GetInstance()
        {
            if (_instance == null) {
                _instance = new SessionAsyncAndroid();
            }

            return _instance;
        }

        /// <summary>
        /// Constructs a CP1252 encoding and writes its name to the console; the object is not kept
        /// afterwards.
        /// </summary>
        void IncludeStandardEncodings()
        {
            const string methodName = nameof(IncludeStandardEncodings);

            CP1252 cp1252 = new CP1252();
            Console.WriteLine($"{TAG} {methodName} CP1252 Encoding Name: {cp1252.EncodingName}");
        }

        /// <summary>
        /// Selects e_sqlite3 as the raw provider, then opens and disposes an in-memory database,
        /// returning sqlite3_open's result code (0 means success).
        /// </summary>
        int InitializeSQLiteProvider()
        {
            Batteries_V2.Init();

            raw.SetProvider(new SQLite3Provider_e_sqlite3());

            int result = 0;
            sqlite3 db = null;
            try
            {
                result = raw.sqlite3_open(":memory:", out db);
            }
            finally
            {
                // Runs even if sqlite3_open throws, so a handle that was obtained is never left
                // open.
                if (db != null) db.Dispose();
            }

            return result;
        }

        void InitializeServices()
        {
            InitializeSQLiteProvider();

            // Initialized with the application context rather than an activity.
            Forms.Init(Android.App.Application.Context, null);
            DependencyService.Register<Cyteno.Core.Http.IHttp, HttpHandlerDroid>();
            DependencyService.Register<Cyteno.Core.Location.IGPSService, GPSServiceAndroid>();
            DependencyService.Register<Cyteno.Core.Hash.IHash, HashDroid>();
            DependencyService.Register<Cyteno.Core.Localize.ILocalizeService, LocalizeServiceAndroid>();
            DependencyService.Register<Cyteno.Core.Net.INetwork, NetworkDroid>();
            // Resolves the HttpHandlerDroid registered above, so this line must stay after that
            // registration.
            DependencyService.Get<Cyteno.Core.Http.IHttp>().SetLogLevel(Cyteno.Core.Http.HttpLogLevel.Basic);
            Cyteno.Core.Android.Assembly.Init();

            DependencyService.Register<IDeviceServiceAndroid, DeviceExtensionAndroid>();
            DependencyService.Register<Cyteno.Core.Device.IDeviceService, DeviceServiceAndroid>();
            DependencyService.Register<Cyteno.Core.IApp, DimensionService>();
            // Assigned directly instead of through DependencyService;
            // RegisterStrongboxSettingEvent hooks this same SecureStorage class through its static
            // action.
            Cyteno.Core.Shared.Services.SecurityBase.SecureStorage = new SecureStorage();
            DependencyService.Register<Cyteno.Core.Security.ISecurity, SecurityDroid>();
            // Registered as one instance, so every resolution of ILogService returns the same NLog
            // logger.
            DependencyService.RegisterSingleton<Cyteno.Core.Log.ILogService>(new Cyteno.Core.Native.Share.NLog.NLogManager().GetLogger());

            //Init SDK
            SWDK.Shared.Assembly.Init();
            SWDK.Shared.Droid.Assembly.Init();
            DependencyService.Register<Cyteno.Core.Timers.ITimer, Cyteno.Core.Android.Services.Timer>();
            DependencyService.Register<SWDK.Shared.Device.IBLEService, SWDK.Shared.Droid.Device.BLEService>();
            // The beacon service instance is registered as the singleton cache service.
            DependencyService.RegisterSingleton<ICacheService>(BeaconService.Instance());
            Cyteno.Core.Log.Logger.SetLogLevel(Cyteno.Core.Log.LogLevel.Information);
            lib.Services.LogService.Configure();
            IncludeStandardEncodings();
        }

        [Export("initialize")]
        public void Initialize(string host, string applicationUUID, string sdkUUID, IJavaCallback onResult = null)
        {
            const string methodName = nameof(Initialize);

            try {
                InitializeServices();
                JavaModulePlugin.Instance().Initialize(host, applicationUUID, sdkUUID, (version) => {
                    onResult?.Send(version);
                    Console.WriteLine($"{TAG} {methodName} version ====> {version}");
                });
            } catch (Exception exception) {
                onResult?.Send(exception.Message);
                Console.WriteLine($"{TAG} {methodName} exception ====> {exception.Message} ==== {exception.StackTrace}");
            }
        }

        [Export("initializeSync")]
        public String InitializeSync(string host, string applicationUUID, string sdkUUID)
        {
            var taskCompletionSource = new TaskCompletionSource<String>();
            const string methodName = nameof(InitializeSync);

            try {
                InitializeServices();
                JavaModulePlugin.Instance().Initialize(host, applicationUUID, sdkUUID, (version) => {
                    // TrySetResult keeps a repeated callback from throwing once the task has
                    // already completed.
                    taskCompletionSource.TrySetResult(version);
                    Console.WriteLine($"{TAG} {methodName} version ====> {version}");
                });
            } catch (Exception exception) {
                taskCompletionSource.TrySetException(exception);
                Console.WriteLine($"{TAG} {methodName} exception ====> {exception.Message} ==== {exception.StackTrace}");
            }

            return taskCompletionSource.Task.Result;
        }

        [Export("trustedIssuerInitialize")]
        public void TrustedIssuerInitialize(string data, string applicationUUID, IJavaCallback onResult = null)
        {
            const string methodName = nameof(TrustedIssuerInitialize);

            try
            {
                InitializeServices();
                TrustedIssuerPlugin.Instance().Initialize(data, applicationUUID, (result) => {
                    onResult?.Send(result);
                    Console.WriteLine($"{TAG} {methodName} result ====> {result}");
                });
            } catch (Exception exception) {
                onResult?.Send(exception.Message);
                Console.WriteLine($"{TAG} {methodName} exception ====> {exception.Message} ==== {exception.StackTrace}");
            }
        }

        [Export("trustedIssuerInitializeSync")]
        public String TrustedIssuerInitializeSync(string data, string applicationUUID)
        {
            var taskCompletionSource = new TaskCompletionSource<String>();
            var methodName = nameof(TrustedIssuerInitializeSync);

            try {
                InitializeServices();
                TrustedIssuerPlugin.Instance().Initialize(data, applicationUUID, (result) => {
                    Console.WriteLine($"{TAG} {methodName} result ====> {result}");
                    taskCompletionSource.TrySetResult(result);
                });
            } catch (Exception exception) {
                Console.WriteLine($"{methodName} exception ====> {exception.Message} ==== {exception.StackTrace}");
                taskCompletionSource.TrySetException(exception);
            }

            return taskCompletionSource.Task.Result;
        }

        [Export("startSession")]
        public void StartSession(IJavaCallback onResult) {
            var methodName = nameof(StartSession);

            Log($"======== {methodName} SWDK =======>");
            JavaModulePlugin.Instance().StartSession((message) => {
                Log($"<======= {methodName} SWDK callback ========");
                onResult?.Send(message);
            });
        }

        [Export("terminateSession")]
        public void TerminateSession(IJavaCallback onResult) {
            JavaModulePlugin.Instance().TerminateSession((message) => {
                // The plugin's message is forwarded unchanged.
                onResult?.Send(message);
            });
        }

        [Export("registerLogoutEvent")]
        public void RegisterLogoutEvent(IJavaCallback onResult) {
            // Replaces any earlier callback; passing null stops logout delivery.
            _logoutCallBack = onResult;
        }

        [Export("setActiveContext")]
        public void SetActiveContext(Android.Content.Context context) {
            // Unregisters from the old context first, so the same receiver objects are never
            // registered with two contexts at once.
            Android.Content.Context currentContext = this.context;
            if (currentContext != null) {
                currentContext.UnregisterReceiver(_bluetoothReceiver);
                currentContext.UnregisterReceiver(_beaconReceiver);
            }
            this.context = context;
            // A null context only detaches the receivers from the previous context.
            if (context == null) {
                return;
            }
            // Both receivers share one filter, so they receive only Bluetooth adapter state-change
            // broadcasts.
            var eventDispatcher = new Android.Content.IntentFilter(BluetoothAdapter.ActionStateChanged);
            context.RegisterReceiver(_bluetoothReceiver, eventDispatcher);
            context.RegisterReceiver(_beaconReceiver, eventDispatcher);
        }

        [Export("getStorageKeyBuilder")]
        public KeyGenParameterSpec.Builder GetStorageKeyBuilder() {
            var methodName = nameof(GetStorageKeyBuilder);
            Log($"======== {methodName} ========");
            return _keyBuilder;
        }

        [Export("registerStrongboxSettingEvent")]
        public void RegisterStrongboxSettingEvent(IJavaCallback onResult) {
            // Only the first registration installs the action. For example, if this is called with
            // callback A and then with callback B, only A is ever notified.
            if (SecureStorage.TrySetStrongBoxForBuilderAction == null) {
                SecureStorage.TrySetStrongBoxForBuilderAction = (keyBuilder) => {
                    Log($"======== {MethodBase.GetCurrentMethod().Name} ========");
                    // The builder is stored before the Java side is notified, so a
                    // getStorageKeyBuilder call made from inside onResult sees it.
                    _keyBuilder = keyBuilder;
                    onResult?.Send("TRY_SET_STRONG_BOX_FOR_BUILDER");
                };
            }
        }

        /// <summary>
        /// Target of the plugin's LogoutCallBack, set in the constructor; it reads _logoutCallBack
        /// on each message, so re-registering takes effect immediately.
        /// </summary>
        void UpdateLogoutCallBack(string message) {
            _logoutCallBack?.Send(message);
        }
    }
}
