/*
 * Gives managed code a peer for the Java ModelSpecificDistanceCalculator, which implements the
 * distance calculator interface. The two public constructors create the Java object through JNI
 * unless a handle already exists, while the protected constructor adopts an existing reference.
 * Model, RequestedModel and CalculateDistance call the Java methods through the static _members
 * table. Each of them also has a static handler and callback that let Java reach a managed
 * override. The Java strings made for the constructors are released in finally blocks.
 */
using System;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Org.Altbeacon.Beacon.Distance
{
    [global::Android.Runtime.Register ("org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator", DoNotGenerateAcw=true)]
    public class ModelSpecificDistanceCalculator : global::Java.Lang.Object, global::Org.Altbeacon.Beacon.Distance.IDistanceCalculator
    {
        /// <summary>
        /// The Java class reference for ModelSpecificDistanceCalculator, shared by all instances.
        /// It is held by _members, not by callers.
        /// </summary>
        internal static IntPtr class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            // Unlike the invoker, the threshold class here is the declared Java class rather than
            // each instance's runtime class.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Adopts an existing Java reference, as when a Java-side object is surfaced to managed
        /// code. The transfer argument says whether this peer takes ownership of that reference.
        /// </summary>
        protected ModelSpecificDistanceCalculator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.distance']/class[@name='ModelSpecificDistanceCalculator']/constructor[@name='ModelSpecificDistanceCalculator' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
        [Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
        public unsafe ModelSpecificDistanceCalculator (global::Android.Content.Context context, string remoteUpdateUrlString)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means a Java instance is bound to this peer, so
            // creating another one is skipped.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            // NewString makes a local reference for the Java constructor. It is deleted in the
            // finally block even if construction throws.
            IntPtr native_remoteUpdateUrlString = JNIEnv.NewString (remoteUpdateUrlString);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null context passes a null Java reference, even though the parameter type is
                // not nullable.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (native_remoteUpdateUrlString);
                // Passing the runtime type lets a managed subclass be built through its own Java
                // class rather than through this one.
                var __r = global::Org.Altbeacon.Beacon.Distance.ModelSpecificDistanceCalculator._members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", ((object) this).GetType (), __args);
                // SetHandle sits between the start and finish steps, so the peer owns the new
                // object's reference before construction completes. TransferLocalRef hands the
                // returned local reference to the peer.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                global::Org.Altbeacon.Beacon.Distance.ModelSpecificDistanceCalculator._members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_remoteUpdateUrlString);
                // Only the raw handle of context went into the arguments. KeepAlive stops the
                // managed wrapper, and with it its reference, from being collected before the JNI
                // call ends.
                GC.KeepAlive (context);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='org.altbeacon.beacon.distance']/class[@name='ModelSpecificDistanceCalculator']/constructor[@name='ModelSpecificDistanceCalculator' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='org.altbeacon.beacon.distance.AndroidModel']]"
        [Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;Lorg/altbeacon/beacon/distance/AndroidModel;)V", "")]
        public unsafe ModelSpecificDistanceCalculator (global::Android.Content.Context context, string remoteUpdateUrlString, Org.Altbeacon.Beacon.Distance.AndroidModel? model)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            IntPtr native_remoteUpdateUrlString = JNIEnv.NewString (remoteUpdateUrlString);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (native_remoteUpdateUrlString);
                // The optional model follows the same null rule as context.
                __args [2] = new JniArgumentValue ((model == null) ? IntPtr.Zero : ((global::Java.Lang.Object) model).Handle);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;Lorg/altbeacon/beacon/distance/AndroidModel;)V", this.GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;Lorg/altbeacon/beacon/distance/AndroidModel;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_remoteUpdateUrlString);
                GC.KeepAlive (context);
                // The same reason as for context applies, because model's handle was also passed
                // raw.
                GC.KeepAlive (model);
            }
        }

        static Delegate cb_getModel;
#pragma warning disable 0169
        static Delegate GetGetModelHandler ()
        {
            // Created lazily and cached, so each Java registration receives the same delegate.
            if (cb_getModel == null)
                cb_getModel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetModel);
            return cb_getModel;
        }

        static IntPtr n_GetModel (IntPtr jnienv, IntPtr native__this)
        {
            // Finds the managed peer for native__this without taking ownership and reads Model,
            // which may be an override. The value is returned to Java as a fresh local reference.
            return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Org.Altbeacon.Beacon.Distance.ModelSpecificDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Model);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.distance']/class[@name='ModelSpecificDistanceCalculator']/method[@name='getModel' and count(parameter)=0]"
        public virtual unsafe global::Org.Altbeacon.Beacon.Distance.AndroidModel? Model {
            // The connector has no type part, so the handler is looked up on this class.
            [Register ("getModel", "()Lorg/altbeacon/beacon/distance/AndroidModel;", "GetGetModelHandler")]
            get {
                const string __id = "getModel.()Lorg/altbeacon/beacon/distance/AndroidModel;";

                try {
                    // __id joins the Java name and signature, and the call passes no arguments.
                    // Virtual dispatch is used only when this is exactly the bound type. For a
                    // managed subclass the Java implementation is called nonvirtually, so an
                    // override that calls base does not loop back into itself.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // TransferLocalRef lets the wrapper take over and release the returned local
                    // reference. A Java null yields a null model.
                    return global::Java.Lang.Object.GetObject<global::Org.Altbeacon.Beacon.Distance.AndroidModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_getRequestedModel;
#pragma warning disable 0169
        static Delegate GetGetRequestedModelHandler ()
        {
            if (cb_getRequestedModel == null)
                cb_getRequestedModel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRequestedModel);
            return cb_getRequestedModel;
        }

        static IntPtr n_GetRequestedModel (IntPtr jnienv, IntPtr native__this)
        {
            // Takes the same route as n_GetModel, but reads RequestedModel.
            return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::Org.Altbeacon.Beacon.Distance.ModelSpecificDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RequestedModel);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.distance']/class[@name='ModelSpecificDistanceCalculator']/method[@name='getRequestedModel' and count(parameter)=0]"
        public virtual unsafe global::Org.Altbeacon.Beacon.Distance.AndroidModel? RequestedModel {
            [Register ("getRequestedModel", "()Lorg/altbeacon/beacon/distance/AndroidModel;", "GetGetRequestedModelHandler")]
            get {
                const string __id = "getRequestedModel.()Lorg/altbeacon/beacon/distance/AndroidModel;";

                try {
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::Org.Altbeacon.Beacon.Distance.AndroidModel> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_calculateDistance_ID;
#pragma warning disable 0169
        static Delegate GetCalculateDistance_IDHandler ()
        {
            if (cb_calculateDistance_ID == null)
                cb_calculateDistance_ID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPID_D) n_CalculateDistance_ID);
            return cb_calculateDistance_ID;
        }

        static double n_CalculateDistance_ID (IntPtr jnienv, IntPtr native__this, int txPower, double rssi)
        {
            // Java passes txPower and rssi already unpacked as int and double, so they go straight
            // to the managed method, which may be overridden.
            return global::Java.Lang.Object.GetObject<global::Org.Altbeacon.Beacon.Distance.ModelSpecificDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CalculateDistance (txPower, rssi);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='org.altbeacon.beacon.distance']/class[@name='ModelSpecificDistanceCalculator']/method[@name='calculateDistance' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='double']]"
        [Register ("calculateDistance", "(ID)D", "GetCalculateDistance_IDHandler")]
        public virtual unsafe double CalculateDistance (int txPower, double rssi)
        {
            // The key is the name, a dot, then the JNI signature. It names the same method and
            // signature as the Register attribute above.
            const string __id = "calculateDistance.(ID)D";

            // Arguments go in signature order. For txPower -59 and rssi -75.0, slot 0 holds the
            // int -59 and slot 1 the double -75.0, matching (ID)D.
            JniArgumentValue* __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (txPower);
            __args [1] = new JniArgumentValue (rssi);
            // The result comes back directly as a double. No reference is created, so nothing
            // needs releasing.
            var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, __args);
            return __rm;
        }

        /// <summary>
        /// One static table per class, keyed by the Java class name and this managed type. Every
        /// member above resolves its Java constructor or methods through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator", typeof (ModelSpecificDistanceCalculator));
    }
}
