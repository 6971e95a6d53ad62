// Stand-in for Android.Net (Mono.Android): the active network is the machine's own, when one of its
// non-loopback interfaces is up.
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo
            => NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? new NetworkInfo(true) : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(bool connected) { IsConnected = connected; }

        public bool IsConnected { get; }
    }
}

namespace Android.Net.Wifi
{
    // Only imported by the code so far.
    public class WifiManager : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    // Only named by the code so far (IWebResourceRequest.Url).
    public abstract class Uri : Java.Lang.Object
    {
    }
}
