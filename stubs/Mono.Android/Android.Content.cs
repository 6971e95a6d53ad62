// Stand-in for Android.Content, Android.OS and Android.Bluetooth (Mono.Android): plain objects that keep their state.
namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
    }

    public class Intent : Java.Lang.Object
    {
    }

    public interface IServiceConnection : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Bluetooth
{
    public sealed class BluetoothDevice : Java.Lang.Object
    {
    }
}
