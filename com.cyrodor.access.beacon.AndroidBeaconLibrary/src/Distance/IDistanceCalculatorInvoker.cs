/*
 * Wraps an existing Java object that implements DistanceCalculator so managed code can call it
 * through IDistanceCalculator. The constructor first checks that the handle is an instance of that
 * interface, then keeps a global reference to the object's own runtime class. CalculateDistance
 * resolves its method ID against that class on first use and calls through JNI. The static handler
 * pair routes calls from Java to a managed implementation. Dispose releases the class reference
 * before the base object is disposed.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Org.Altbeacon.Beacon.Distance
{
    [global::Android.Runtime.Register ("org/altbeacon/beacon/distance/DistanceCalculator", DoNotGenerateAcw=true)]
    internal partial class IDistanceCalculatorInvoker : global::Java.Lang.Object, Org.Altbeacon.Beacon.Distance.IDistanceCalculator {

        /// <summary>
        /// Global reference to the wrapped object's concrete class. This instance owns it and frees
        /// it in Dispose, after which it is zero.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// The interface class itself, which Validate uses for its instanceof check.
        /// </summary>
        static IntPtr java_class_ref {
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
            get { return class_ref; }
        }

        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        public static new IDistanceCalculator GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<IDistanceCalculator> (handle, transfer);
        }

        /// <summary>
        /// Runs inside the base constructor call, so a handle of the wrong Java type throws
        /// InvalidCastException instead of being wrapped.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        JNIEnv.GetClassNameFromInstance (handle), "org.altbeacon.beacon.distance.DistanceCalculator"));
            return handle;
        }

        protected override void Dispose (bool disposing)
        {
            // Zeroing the field after the delete makes a second Dispose skip the delete instead of
            // freeing the same reference twice.
            if (this.class_ref != IntPtr.Zero)
                JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        public IDistanceCalculatorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass yields a local reference. It is promoted to a global one that
            // outlives this call, and the local one is released right away.
            IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
            this.class_ref = JNIEnv.NewGlobalRef (local_ref);
            JNIEnv.DeleteLocalRef (local_ref);
        }

        static Delegate cb_calculateDistance_ID;
#pragma warning disable 0169
        static Delegate GetCalculateDistance_IDHandler ()
        {
            // The delegate is built once and cached in a static, so every registration reuses the
            // same instance.
            if (cb_calculateDistance_ID == null)
                cb_calculateDistance_ID = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPID_D) n_CalculateDistance_ID);
            return cb_calculateDistance_ID;
        }

        static double n_CalculateDistance_ID (IntPtr jnienv, IntPtr native__this, int p0, double p1)
        {
            // DoNotTransfer is used because Java still owns native__this. The managed peer found
            // for it receives the call.
            return global::Java.Lang.Object.GetObject<global::Org.Altbeacon.Beacon.Distance.IDistanceCalculator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).CalculateDistance (p0, p1);
        }
#pragma warning restore 0169

        IntPtr id_calculateDistance_ID;
        public unsafe double CalculateDistance (int p0, double p1)
        {
            // The method ID is cached per instance and resolved on the first call against
            // class_ref, the concrete class.
            if (id_calculateDistance_ID == IntPtr.Zero)
                id_calculateDistance_ID = JNIEnv.GetMethodID (class_ref, "calculateDistance", "(ID)D");
            // Two slots in signature order. For CalculateDistance(-59, -70.5), slot 0 holds the
            // int -59 and slot 1 the double -70.5, matching (ID)D.
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            return JNIEnv.CallDoubleMethod (Handle, id_calculateDistance_ID, __args);
        }

        static readonly JniPeerMembers _members = new XAPeerMembers ("org/altbeacon/beacon/distance/DistanceCalculator", typeof (IDistanceCalculatorInvoker));
    }
}
