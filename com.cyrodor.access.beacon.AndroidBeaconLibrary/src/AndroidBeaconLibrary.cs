/*
 * Declares the managed faces of several Java interfaces of the beacon library: beacon data and its
 * notifier, an internal consumer that binds a service, the monitor and range notifiers, a data
 * factory and a distance calculator. It also declares a set of internal delegate types for native
 * callbacks. Each interface member carries a Register attribute giving the Java method name, its
 * JNI signature and a connector string. The connector names a static handler method and the
 * invoker type in this assembly where that handler is found. Managed code reaches a Java object
 * through an invoker implementing the interface, and Java reaches a managed implementation through
 * the handler's delegate.
 */
using System;
using Android.Runtime;

namespace Org.Altbeacon.Beacon
{
    [global::Android.Runtime.Register ("org/altbeacon/beacon/BeaconData", "", "Org.Altbeacon.Beacon.IBeaconDataInvoker")]
    public partial interface IBeaconData : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable
    {
        /// <summary>
        /// Maps to Java isDirty() with signature ()Z. Only a getter is registered, so the property
        /// is read-only from both sides.
        /// </summary>
        bool IsDirty {
            // The part of the connector before the colon names the static method that supplies the
            // native callback. The part after it names the type and assembly where that method is
            // looked up, here IBeaconDataInvoker.
            [global::Android.Runtime.Register ("isDirty", "()Z", "GetIsDirtyHandler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
        }

        /// <summary>
        /// Typed as java.lang.Double rather than double because the signature ()Ljava/lang/Double;
        /// returns a boxed object, which can be null. Callers must check for null before reading
        /// the number.
        /// </summary>
        global::Java.Lang.Double? Latitude {
            [global::Android.Runtime.Register ("getLatitude", "()Ljava/lang/Double;", "GetGetLatitudeHandler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
            // The setter registers setLatitude with (Ljava/lang/Double;)V, so assigning null hands
            // Java a null reference rather than a number.
            [global::Android.Runtime.Register ("setLatitude", "(Ljava/lang/Double;)V", "GetSetLatitude_Ljava_lang_Double_Handler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] set;
        }

        /// <summary>
        /// Has the same boxed, nullable shape as Latitude, with its own getLongitude and
        /// setLongitude registrations.
        /// </summary>
        global::Java.Lang.Double? Longitude {
            [global::Android.Runtime.Register ("getLongitude", "()Ljava/lang/Double;", "GetGetLongitudeHandler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
            [global::Android.Runtime.Register ("setLongitude", "(Ljava/lang/Double;)V", "GetSetLongitude_Ljava_lang_Double_Handler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] set;
        }

        /// <summary>
        /// String-keyed lookup through Java get(String), which returns a String. Both the key and
        /// the result are nullable, so a missing value arrives as null.
        /// </summary>
        [global::Android.Runtime.Register ("get", "(Ljava/lang/String;)Ljava/lang/String;", "GetGet_Ljava_lang_String_Handler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        string? Get (string? p0);

        /// <summary>
        /// Stores p1 under key p0 through Java set(String, String). Both arguments are nullable at
        /// the managed level.
        /// </summary>
        [global::Android.Runtime.Register ("set", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSet_Ljava_lang_String_Ljava_lang_String_Handler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void Set (string? p0, string? p1);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='BeaconData']/method[@name='sync' and count(parameter)=1 and parameter[1][@type='org.altbeacon.beacon.BeaconDataNotifier']]"
        [global::Android.Runtime.Register ("sync", "(Lorg/altbeacon/beacon/BeaconDataNotifier;)V", "GetSync_Lorg_altbeacon_beacon_BeaconDataNotifier_Handler:Org.Altbeacon.Beacon.IBeaconDataInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void Sync (global::Org.Altbeacon.Beacon.IBeaconDataNotifier? p0);

    }

    [Register ("org/altbeacon/beacon/BeaconDataNotifier", "", "Org.Altbeacon.Beacon.IBeaconDataNotifierInvoker")]
    public partial interface IBeaconDataNotifier : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='BeaconDataNotifier']/method[@name='beaconDataUpdate' and count(parameter)=3 and parameter[1][@type='org.altbeacon.beacon.Beacon'] and parameter[2][@type='org.altbeacon.beacon.BeaconData'] and parameter[3][@type='org.altbeacon.beacon.client.DataProviderException']]"
        [Register ("beaconDataUpdate", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconData;Lorg/altbeacon/beacon/client/DataProviderException;)V", "GetBeaconDataUpdate_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconData_Lorg_altbeacon_beacon_client_DataProviderException_Handler:Org.Altbeacon.Beacon.IBeaconDataNotifierInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void BeaconDataUpdate (global::Org.Altbeacon.Beacon.Beacon? p0, global::Org.Altbeacon.Beacon.IBeaconData? p1, global::Org.Altbeacon.Beacon.Client.DataProviderException? p2);

    }

    [Register ("org/altbeacon/beacon/InternalBeaconConsumer", "", "Org.Altbeacon.Beacon.IInternalBeaconConsumerInvoker")]
    public partial interface IInternalBeaconConsumer : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable
    {
        /// <summary>
        /// Read-only Context taken from getApplicationContext(). The nullable annotation allows a
        /// null result.
        /// </summary>
        global::Android.Content.Context? ApplicationContext {
            [global::Android.Runtime.Register ("getApplicationContext", "()Landroid/content/Context;", "GetGetApplicationContextHandler:Org.Altbeacon.Beacon.IInternalBeaconConsumerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")] get;
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='InternalBeaconConsumer']/method[@name='bindService' and count(parameter)=3 and parameter[1][@type='android.content.Intent'] and parameter[2][@type='android.content.ServiceConnection'] and parameter[3][@type='int']]"
        [Register ("bindService", "(Landroid/content/Intent;Landroid/content/ServiceConnection;I)Z", "GetBindService_Landroid_content_Intent_Landroid_content_ServiceConnection_IHandler:Org.Altbeacon.Beacon.IInternalBeaconConsumerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        bool BindService (global::Android.Content.Intent? p0, global::Android.Content.IServiceConnection? p1, int p2);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='InternalBeaconConsumer']/method[@name='onBeaconServiceConnect' and count(parameter)=0]"
        [Register ("onBeaconServiceConnect", "()V", "GetOnBeaconServiceConnectHandler:Org.Altbeacon.Beacon.IInternalBeaconConsumerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void OnBeaconServiceConnect ();

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='InternalBeaconConsumer']/method[@name='unbindService' and count(parameter)=1 and parameter[1][@type='android.content.ServiceConnection']]"
        [Register ("unbindService", "(Landroid/content/ServiceConnection;)V", "GetUnbindService_Landroid_content_ServiceConnection_Handler:Org.Altbeacon.Beacon.IInternalBeaconConsumerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void UnbindService (global::Android.Content.IServiceConnection? p0);

    }

    [Register ("org/altbeacon/beacon/MonitorNotifier", "", "Org.Altbeacon.Beacon.IMonitorNotifierInvoker")]
    public partial interface IMonitorNotifier : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='MonitorNotifier']/method[@name='didDetermineStateForRegion' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='org.altbeacon.beacon.Region']]"
        [global::Android.Runtime.Register ("didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V", "GetDidDetermineStateForRegion_ILorg_altbeacon_beacon_Region_Handler:Org.Altbeacon.Beacon.IMonitorNotifierInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void DidDetermineStateForRegion (int p0, global::Org.Altbeacon.Beacon.Region? p1);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='MonitorNotifier']/method[@name='didEnterRegion' and count(parameter)=1 and parameter[1][@type='org.altbeacon.beacon.Region']]"
        [global::Android.Runtime.Register ("didEnterRegion", "(Lorg/altbeacon/beacon/Region;)V", "GetDidEnterRegion_Lorg_altbeacon_beacon_Region_Handler:Org.Altbeacon.Beacon.IMonitorNotifierInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void DidEnterRegion (global::Org.Altbeacon.Beacon.Region? p0);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='MonitorNotifier']/method[@name='didExitRegion' and count(parameter)=1 and parameter[1][@type='org.altbeacon.beacon.Region']]"
        [global::Android.Runtime.Register ("didExitRegion", "(Lorg/altbeacon/beacon/Region;)V", "GetDidExitRegion_Lorg_altbeacon_beacon_Region_Handler:Org.Altbeacon.Beacon.IMonitorNotifierInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void DidExitRegion (global::Org.Altbeacon.Beacon.Region? p0);

    }

    [Register ("org/altbeacon/beacon/RangeNotifier", "", "Org.Altbeacon.Beacon.IRangeNotifierInvoker")]
    public partial interface IRangeNotifier : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon']/interface[@name='RangeNotifier']/method[@name='didRangeBeaconsInRegion' and count(parameter)=2 and parameter[1][@type='java.util.Collection&lt;org.altbeacon.beacon.Beacon&gt;'] and parameter[2][@type='org.altbeacon.beacon.Region']]"
        [global::Android.Runtime.Register ("didRangeBeaconsInRegion", "(Ljava/util/Collection;Lorg/altbeacon/beacon/Region;)V", "GetDidRangeBeaconsInRegion_Ljava_util_Collection_Lorg_altbeacon_beacon_Region_Handler:Org.Altbeacon.Beacon.IRangeNotifierInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void DidRangeBeaconsInRegion (global::System.Collections.Generic.ICollection<global::Org.Altbeacon.Beacon.Beacon?>? p0, global::Org.Altbeacon.Beacon.Region? p1);

    }
}

namespace Org.Altbeacon.Beacon.Client {
    [Register ("org/altbeacon/beacon/client/BeaconDataFactory", "", "Org.Altbeacon.Beacon.Client.IBeaconDataFactoryInvoker")]
    public partial interface IBeaconDataFactory : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable {
        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.client']/interface[@name='BeaconDataFactory']/method[@name='requestBeaconData' and count(parameter)=2 and parameter[1][@type='org.altbeacon.beacon.Beacon'] and parameter[2][@type='org.altbeacon.beacon.BeaconDataNotifier']]"
        [global::Android.Runtime.Register ("requestBeaconData", "(Lorg/altbeacon/beacon/Beacon;Lorg/altbeacon/beacon/BeaconDataNotifier;)V", "GetRequestBeaconData_Lorg_altbeacon_beacon_Beacon_Lorg_altbeacon_beacon_BeaconDataNotifier_Handler:Org.Altbeacon.Beacon.Client.IBeaconDataFactoryInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void RequestBeaconData (global::Org.Altbeacon.Beacon.Beacon? p0, global::Org.Altbeacon.Beacon.IBeaconDataNotifier? p1);

    }

}

namespace Org.Altbeacon.Beacon.Distance {
    [global::Android.Runtime.Register ("org/altbeacon/beacon/distance/DistanceCalculator", "", "Org.Altbeacon.Beacon.Distance.IDistanceCalculatorInvoker")]
    public partial interface IDistanceCalculator : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable {

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.distance']/interface[@name='DistanceCalculator']/method[@name='calculateDistance' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='double']]"
        [global::Android.Runtime.Register ("calculateDistance", "(ID)D", "GetCalculateDistance_IDHandler:Org.Altbeacon.Beacon.Distance.IDistanceCalculatorInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        double CalculateDistance (int p0, double p1);

    }

}

/// <summary>
/// Each delegate below fixes the exact native shape of a callback that Java invokes. The first
/// IntPtr is the JNI environment and the second is the receiving Java object or class. The Java
/// arguments follow in order, and every object argument or object result travels as an IntPtr
/// reference. A handler's delegate must match its registered JNI signature exactly, because the
/// runtime binds it to that native method.
/// </summary>
internal delegate double _JniMarshal_PPD_D (IntPtr jnienv, IntPtr klass, double p0);
internal delegate IntPtr _JniMarshal_PPD_L (IntPtr jnienv, IntPtr klass, double p0);
internal delegate void _JniMarshal_PPD_V (IntPtr jnienv, IntPtr klass, double p0);
/// <summary>
/// Takes an int and a double and returns a double, the shape of calculateDistance (ID)D. Both
/// n_CalculateDistance_ID callbacks, in the invoker and in ModelSpecificDistanceCalculator, are
/// wrapped in this type.
/// </summary>
internal delegate double _JniMarshal_PPID_D (IntPtr jnienv, IntPtr klass, int p0, double p1);
/// <summary>
/// Takes an int plus one object reference and returns nothing, which matches
/// didDetermineStateForRegion (ILorg/altbeacon/beacon/Region;)V.
/// </summary>
internal delegate void _JniMarshal_PPIL_V (IntPtr jnienv, IntPtr klass, int p0, IntPtr p1);
internal delegate int _JniMarshal_PPI_I (IntPtr jnienv, IntPtr klass, int p0);
internal delegate IntPtr _JniMarshal_PPI_L (IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPI_V (IntPtr jnienv, IntPtr klass, int p0);
internal delegate void _JniMarshal_PPJJZ_V (IntPtr jnienv, IntPtr klass, long p0, long p1, bool p2);
internal delegate void _JniMarshal_PPJ_V (IntPtr jnienv, IntPtr klass, long p0);
internal delegate IntPtr _JniMarshal_PPLILJL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2, long p3, IntPtr p4);
internal delegate IntPtr _JniMarshal_PPLILJ_L (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2, long p3);
internal delegate void _JniMarshal_PPLILJ_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2, long p3);
internal delegate void _JniMarshal_PPLIL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1, IntPtr p2);
internal delegate void _JniMarshal_PPLI_V (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
internal delegate void _JniMarshal_PPLLI_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2);
/// <summary>
/// Takes two references and an int and returns bool, which matches bindService (Intent,
/// ServiceConnection, int) returning boolean.
/// </summary>
internal delegate bool _JniMarshal_PPLLI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, int p2);
internal delegate void _JniMarshal_PPLLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
/// <summary>
/// Takes three references and returns nothing, which matches beaconDataUpdate (Beacon, BeaconData,
/// DataProviderException)V.
/// </summary>
internal delegate void _JniMarshal_PPLLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate bool _JniMarshal_PPLLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, IntPtr p2);
internal delegate IntPtr _JniMarshal_PPLL_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
/// <summary>
/// Takes two references and returns nothing. It matches both didRangeBeaconsInRegion and
/// requestBeaconData, since a Collection and a Region, or a Beacon and a notifier, each cross JNI
/// as plain handles.
/// </summary>
internal delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate bool _JniMarshal_PPLL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
internal delegate int _JniMarshal_PPL_I (IntPtr jnienv, IntPtr klass, IntPtr p0);
/// <summary>
/// Takes one reference and returns one reference, which matches get(String) returning String. The
/// result goes back to Java as a reference handle, not as a managed string.
/// </summary>
internal delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
/// <summary>
/// Takes one reference and returns nothing. This fits setLatitude, setLongitude, sync,
/// didEnterRegion, didExitRegion and unbindService alike, so one delegate type can serve all of
/// those callbacks.
/// </summary>
internal delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
internal delegate void _JniMarshal_PPZI_V (IntPtr jnienv, IntPtr klass, bool p0, int p1);
internal delegate IntPtr _JniMarshal_PPZ_L (IntPtr jnienv, IntPtr klass, bool p0);
internal delegate void _JniMarshal_PPZ_V (IntPtr jnienv, IntPtr klass, bool p0);
internal delegate sbyte _JniMarshal_PP_B (IntPtr jnienv, IntPtr klass);
internal delegate double _JniMarshal_PP_D (IntPtr jnienv, IntPtr klass);
internal delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
internal delegate long _JniMarshal_PP_J (IntPtr jnienv, IntPtr klass);
/// <summary>
/// Takes no arguments and returns one reference. n_GetModel and n_GetRequestedModel use it, and it
/// also fits getLatitude, getLongitude and getApplicationContext.
/// </summary>
internal delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
/// <summary>
/// Takes no arguments and returns nothing, which matches onBeaconServiceConnect ()V.
/// </summary>
internal delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
/// <summary>
/// Takes no arguments and returns a boolean, which matches isDirty ()Z.
/// </summary>
internal delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
