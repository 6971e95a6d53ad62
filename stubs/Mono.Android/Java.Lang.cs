// Stand-in for Java.Lang (Mono.Android): Object is a peer over a reference in the stand-in Java VM
// (Java.Interop.JavaVM); a subclass made in managed code is its own Java object.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));
        IntPtr handle;

        public Object()
        {
            handle = JavaVM.NewRef(this);
            JavaVM.SetPeer(this, this);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle => handle;

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            handle = value == IntPtr.Zero || (transfer & (JniHandleOwnership.TransferLocalRef | JniHandleOwnership.TransferGlobalRef)) != 0
                ? value
                : JavaVM.NewRef(JavaVM.Resolve(value));
            if (handle != IntPtr.Zero)
                JavaVM.SetPeer(JavaVM.Resolve(handle), this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => (T) GetObject(handle, transfer, typeof(T));

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);

        /// <summary>The managed peer of a Java object: the one it has, or a new wrapper of the type asked for (an interface's invoker).</summary>
        public static IJavaObject GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
                return null;
            var javaObject = JavaVM.Resolve(handle);
            var peer = JavaVM.PeerOf(javaObject) ?? javaObject as IJavaObject;
            if (peer != null && type.IsInstanceOfType(peer)) {
                if ((transfer & JniHandleOwnership.TransferLocalRef) != 0)
                    JavaVM.DeleteRef(handle);
                return peer;
            }
            var wrapper = type;
            if (type.IsInterface) {
                var invoker = type.GetCustomAttribute<RegisterAttribute>()?.Connector;
                wrapper = string.IsNullOrEmpty(invoker) ? null : type.Assembly.GetType(invoker);
            }
            var ctor = wrapper?.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null)
                ?? throw new InvalidCastException($"No managed peer of type '{type.FullName}' for a Java '{javaObject.GetType().Name}'.");
            try {
                return (IJavaObject) ctor.Invoke(new object[] { handle, transfer });
            } catch (TargetInvocationException e) when (e.InnerException != null) {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (handle != IntPtr.Zero)
                JavaVM.DeleteRef(handle);
            handle = IntPtr.Zero;
        }
    }

    public class Throwable : System.Exception, IJavaObject, IJavaPeerable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));

        public Throwable() : this(null, null) { }

        public Throwable(string message) : this(message, null) { }

        public Throwable(string message, Throwable cause) : base(message, cause)
        {
            Handle = JavaVM.NewRef(this);
        }

        public IntPtr Handle { get; private set; }

        public virtual JniPeerMembers JniPeerMembers => _members;

        public void Dispose()
        {
            JavaVM.DeleteRef(Handle);
            Handle = IntPtr.Zero;
        }
    }

    public class Exception : Throwable
    {
        public Exception() { }

        public Exception(string message) : base(message) { }

        public Exception(string message, Throwable cause) : base(message, cause) { }
    }

    public abstract class Number : Object
    {
    }

    public sealed class Double : Number
    {
        public Double(double value) { Value = value; }

        public double Value { get; }

        /// <summary>
        /// Java's Double.toString always keeps a decimal point or an exponent, giving 1.0 and
        /// 1.0E10; this stub gives .NET's shortest invariant text, so those come out as 1 and
        /// 10000000000.
        /// </summary>
        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Integer : Number
    {
        public Integer(int value) { Value = value; }

        public int Value { get; }

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
