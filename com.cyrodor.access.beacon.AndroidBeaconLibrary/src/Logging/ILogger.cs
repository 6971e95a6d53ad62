using Android.Runtime;
using Java.Lang;

namespace Org.Altbeacon.Beacon.Logging
{
    [global::Android.Runtime.Register ("org/altbeacon/beacon/logging/Logger", "", "Org.Altbeacon.Beacon.Logging.ILoggerInvoker")]
    public partial interface ILogger : global::Android.Runtime.IJavaObject, global::Java.Interop.IJavaPeerable, System.IDisposable
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='d' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object...']]"
        [Register ("d", "(Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetD_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void D (string p0, string p1, params global::Java.Lang.Object[]? p2);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='d' and count(parameter)=4 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.Object...']]"
        [Register ("d", "(Ljava/lang/Throwable;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetD_Ljava_lang_Throwable_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void D (global::Java.Lang.Throwable? p0, string? p1, string? p2, params global::Java.Lang.Object[]? p3);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='e' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object...']]"
        [Register ("e", "(Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetE_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void E (string p0, string p1, params global::Java.Lang.Object[]? p2);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='e' and count(parameter)=4 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.Object...']]"
        [Register ("e", "(Ljava/lang/Throwable;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetE_Ljava_lang_Throwable_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void E (global::Java.Lang.Throwable? p0, string? p1, string? p2, params global::Java.Lang.Object[]? p3);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='i' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object...']]"
        [Register ("i", "(Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetI_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void I (string p0, string p1, params global::Java.Lang.Object[]? p2);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='i' and count(parameter)=4 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.Object...']]"
        [Register ("i", "(Ljava/lang/Throwable;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetI_Ljava_lang_Throwable_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void I (global::Java.Lang.Throwable? p0, string? p1, string? p2, params global::Java.Lang.Object[]? p3);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='v' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object...']]"
        [Register ("v", "(Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetV_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void V (string p0, string p1, params global::Java.Lang.Object[]? p2);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='v' and count(parameter)=4 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.Object...']]"
        [Register ("v", "(Ljava/lang/Throwable;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetV_Ljava_lang_Throwable_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void V (global::Java.Lang.Throwable? p0, string? p1, string? p2, params global::Java.Lang.Object[]? p3);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='w' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Object...']]"
        [Register ("w", "(Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetW_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void W (string p0, string p1, params global::Java.Lang.Object[]? p2);

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.logging']/interface[@name='Logger']/method[@name='w' and count(parameter)=4 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.Object...']]"
        [Register ("w", "(Ljava/lang/Throwable;Ljava/lang/String;Ljava/lang/String;[Ljava/lang/Object;)V", "GetW_Ljava_lang_Throwable_Ljava_lang_String_Ljava_lang_String_arrayLjava_lang_Object_Handler:Org.Altbeacon.Beacon.Logging.ILoggerInvoker, com.cyrodor.access.beacon.AndroidBeaconLibrary")]
        void W (global::Java.Lang.Throwable? p0, string? p1, string? p2, params global::Java.Lang.Object[]? p3);

    }
}
