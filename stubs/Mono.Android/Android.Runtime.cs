// Stand-in for Android.Runtime (Mono.Android): JNIEnv answers from the stand-in Java VM (Java.Interop.JavaVM).
using System;
using System.Runtime.InteropServices;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 0x10,
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] JniArgumentValue value;

        public JValue(int value) { this.value = new JniArgumentValue(value); }
        public JValue(double value) { this.value = new JniArgumentValue(value); }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    /// <summary>The app's resource ids are fixed when it is built: nothing to update at run time.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    /// <summary>A java.util.HashMap seen as an IDictionary; the stand-in keeps its entries in the order they were put.</summary>
    public class JavaDictionary : Java.Lang.Object, System.Collections.IDictionary
    {
        readonly System.Collections.Specialized.OrderedDictionary entries = new System.Collections.Specialized.OrderedDictionary();

        public object this[object key] { get => entries[key]; set => entries[key] = value; }
        public System.Collections.ICollection Keys => entries.Keys;
        public System.Collections.ICollection Values => entries.Values;
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        public int Count => entries.Count;
        public object SyncRoot => this;
        public bool IsSynchronized => false;
        public void Add(object key, object value) => entries.Add(key, value);
        public void Clear() => entries.Clear();
        public bool Contains(object key) => entries.Contains(key);
        public void Remove(object key) => entries.Remove(key);
        public void CopyTo(Array array, int index) => entries.CopyTo(array, index);
        public System.Collections.IDictionaryEnumerator GetEnumerator() => entries.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => entries.GetEnumerator();
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// The delegate is returned unchanged, whereas Xamarin.Android wraps it so that a managed
        /// exception thrown inside is handed to the Java side and does not escape.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static class JNIEnv
    {
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => ((Type) JavaVM.Resolve(clazz)).IsInstanceOfType(JavaVM.Resolve(obj));

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            var type = JavaVM.Resolve(jobject).GetType();
            return (JavaVM.ClassName(type) ?? type.FullName).Replace('/', '.');
        }

        public static IntPtr GetObjectClass(IntPtr jobject) => JavaVM.NewRef(JavaVM.Resolve(jobject).GetType());

        public static IntPtr NewGlobalRef(IntPtr jobject) => JavaVM.NewRef(JavaVM.Resolve(jobject));

        public static void DeleteGlobalRef(IntPtr jobject) => JavaVM.DeleteRef(jobject);

        public static void DeleteLocalRef(IntPtr jobject) => JavaVM.DeleteRef(jobject);

        public static IntPtr NewString(string text) => JavaVM.NewRef(text);

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : JavaVM.ToHandle(value);

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            // No method lookup is done, so any name and signature get a handle, whereas JNI throws
            // NoSuchMethodError for a method the class lacks.
            JavaVM.Resolve(kls);
            return JavaVM.NewRef(new JavaMethod(name, signature));
        }

        public static unsafe double CallDoubleMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            var method = (JavaMethod) JavaVM.Resolve(jmethod);
            return (double) JavaVM.Call(JavaVM.Resolve(jobject), method.Name, method.Signature, JavaVM.Unmarshal(method.Signature, parms));
        }

        sealed class JavaMethod
        {
            public JavaMethod(string name, string signature) { Name = name; Signature = signature; }
            public string Name { get; }
            public string Signature { get; }
        }
    }
}
