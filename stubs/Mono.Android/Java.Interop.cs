// Stand-in for Java.Interop (Mono.Android): no JVM runs here. JavaVM keeps "Java" objects in a
// table of references, whose non-zero ids are the JNI handles; the Java side of a bound class is a
// managed stand-in marked [JavaClass] (stubs/AltBeacon), and a managed subclass of
// Java.Lang.Object is its own Java side.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }
    }

    /// <summary>Makes a managed method callable from Java under the name given (its own name when none).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }

        public ExportAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    /// <summary>Names the Java class that a stand-in type plays.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    public sealed class JniType
    {
        internal JniType(IntPtr handle) { PeerReference = new JniObjectReference(handle); }
        public JniObjectReference PeerReference { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(double value) : this() { d = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }
    }

    public class JniPeerMembers
    {
        JniType peerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }

        // Looked up on first use, so that building the members in a static initializer never throws.
        public JniType JniPeerType => peerType ??= new JniType(JavaVM.FindClass(JniPeerTypeName, ManagedPeerType.Assembly));

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                var type = (Type) JavaVM.Resolve(members.JniPeerType.PeerReference.Handle);
                var args = JavaVM.Unmarshal(constructorSignature, parameters);
                var ctor = type.GetConstructors().First(c => c.GetParameters().Length == args.Length);
                return new JniObjectReference(JavaVM.NewRef(ctor.Invoke(JavaVM.Convert(args, ctor.GetParameters()))));
            }

            // The Java constructor already ran in StartCreateInstance.
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => new JniObjectReference(JavaVM.ToHandle(Invoke(encodedMember, self, parameters)));

            public unsafe double InvokeVirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => (double) Invoke(encodedMember, self, parameters);

            unsafe object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                int dot = encodedMember.IndexOf('.');
                var name = encodedMember.Substring(0, dot);
                var signature = encodedMember.Substring(dot + 1);
                return JavaVM.Call(JavaVM.Resolve(((IJavaObject) self).Handle), name, signature, JavaVM.Unmarshal(signature, parameters));
            }
        }
    }

    /// <summary>
    /// The stand-in Java VM: a table of references (handle → object) and the managed peer of each object.
    /// </summary>
    public static class JavaVM
    {
        static readonly ConcurrentDictionary<IntPtr, object> references = new ConcurrentDictionary<IntPtr, object>();
        static readonly ConditionalWeakTable<object, IJavaObject> peers = new ConditionalWeakTable<object, IJavaObject>();
        static long lastHandle;

        /// <summary>A new reference to the object: a non-zero id, or zero for null.</summary>
        public static IntPtr NewRef(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            var handle = new IntPtr(System.Threading.Interlocked.Increment(ref lastHandle));
            references[handle] = value;
            return handle;
        }

        public static object Resolve(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            if (!references.TryGetValue(handle, out var value))
                throw new ObjectDisposedException($"JNI handle 0x{handle.ToInt64():x} is not a live reference.");
            return value;
        }

        public static void DeleteRef(IntPtr handle) => references.TryRemove(handle, out _);

        /// <summary>A new reference for a value on its way to Java: a managed peer gives its own object.</summary>
        public static IntPtr ToHandle(object value) => value is IJavaObject peer ? NewRef(Resolve(peer.Handle)) : NewRef(value);

        internal static void SetPeer(object javaObject, IJavaObject peer) => peers.AddOrUpdate(javaObject, peer);

        internal static IJavaObject PeerOf(object javaObject) => javaObject != null && peers.TryGetValue(javaObject, out var peer) ? peer : null;

        /// <summary>The class named in JNI form, in the assembly, its references or the loaded ones: the [JavaClass] stand-in, else the [Register]ed type.</summary>
        public static IntPtr FindClass(string jniName, Assembly hint)
        {
            var types = Assemblies(hint).SelectMany(Types).Where(t => ClassName(t) == jniName).ToList();
            var type = types.FirstOrDefault(t => t.IsDefined(typeof(JavaClassAttribute), false)) ?? types.FirstOrDefault()
                ?? throw new TypeLoadException($"java.lang.ClassNotFoundException: {jniName.Replace('/', '.')}");
            return NewRef(type);
        }

        public static string ClassName(Type type)
            => type.GetCustomAttribute<JavaClassAttribute>(false)?.Name ?? type.GetCustomAttribute<RegisterAttribute>(false)?.Name;

        static IEnumerable<Assembly> Assemblies(Assembly hint)
        {
            var seen = new HashSet<string>();
            var pending = new Stack<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            pending.Push(hint);
            while (pending.Count > 0) {
                var assembly = pending.Pop();
                if (!seen.Add(assembly.FullName))
                    continue;
                yield return assembly;
                foreach (var name in assembly.GetReferencedAssemblies()) {
                    if (seen.Contains(name.FullName))
                        continue;
                    try { pending.Push(Assembly.Load(name)); } catch (Exception) { }
                }
            }
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Reads the arguments of a JNI method signature such as "(ID)D" out of the argument array.</summary>
        public static unsafe object[] Unmarshal(string signature, JniArgumentValue* parameters)
        {
            var args = new List<object>();
            for (int p = 1; signature[p] != ')'; p++) {
                var value = parameters[args.Count];
                switch (signature[p]) {
                    case 'I': args.Add(value.i); break;
                    case 'D': args.Add(value.d); break;
                    default:
                        while (signature[p] == '[') p++;
                        if (signature[p] == 'L') p = signature.IndexOf(';', p);
                        args.Add(Resolve(value.l));
                        break;
                }
            }
            return args.ToArray();
        }

        public static unsafe object[] Unmarshal(string signature, JValue* parameters)
            => Unmarshal(signature, (JniArgumentValue*) parameters);

        /// <summary>Hands each argument over as the parameter's type wants it: a Java object to a bound type gets its managed peer.</summary>
        public static object[] Convert(object[] args, ParameterInfo[] parameters)
        {
            for (int i = 0; i < args.Length; i++) {
                var type = parameters[i].ParameterType;
                if (args[i] != null && !type.IsInstanceOfType(args[i]) && typeof(IJavaObject).IsAssignableFrom(type))
                    args[i] = Java.Lang.Object.GetObject(NewRef(args[i]), JniHandleOwnership.TransferLocalRef, type);
            }
            return args;
        }

        /// <summary>Calls a Java method on a Java object: a [Register]ed member of a managed peer, or the stand-in's method of that name.</summary>
        public static object Call(object target, string name, string signature, object[] args)
        {
            if (target == null)
                throw new NullReferenceException($"Attempt to invoke {name}{signature} on a null object reference");
            var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            var method = methods.FirstOrDefault(m => Registered(target.GetType(), m, name, signature))
                ?? methods.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
                ?? throw new MissingMethodException($"java.lang.NoSuchMethodError: {name}{signature}");
            try {
                return method.Invoke(target, Convert(args, method.GetParameters()));
            } catch (TargetInvocationException e) when (e.InnerException != null) {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static bool Registered(Type type, MethodInfo method, string name, string signature)
        {
            bool Matches(MethodInfo m) => m.GetCustomAttributes<RegisterAttribute>().Any(r => r.Name == name && r.Signature == signature);
            if (Matches(method))
                return true;
            foreach (var contract in type.GetInterfaces()) {
                var map = type.GetInterfaceMap(contract);
                int i = Array.IndexOf(map.TargetMethods, method);
                if (i >= 0 && Matches(map.InterfaceMethods[i]))
                    return true;
            }
            return false;
        }
    }
}
