// Stand-in for the AltBeacon classes that 002 names but does not bind (org.altbeacon.beacon): each
// is its own Java object in the stand-in Java VM.
namespace Org.Altbeacon.Beacon
{
    [Android.Runtime.Register("org/altbeacon/beacon/Beacon", DoNotGenerateAcw = true)]
    public class Beacon : Java.Lang.Object
    {
    }

    [Android.Runtime.Register("org/altbeacon/beacon/Region", DoNotGenerateAcw = true)]
    public class Region : Java.Lang.Object
    {
    }
}

namespace Org.Altbeacon.Beacon.Client
{
    [Android.Runtime.Register("org/altbeacon/beacon/client/DataProviderException", DoNotGenerateAcw = true)]
    public class DataProviderException : Java.Lang.Exception
    {
        public DataProviderException() { }

        public DataProviderException(string message) : base(message) { }

        public DataProviderException(string message, Java.Lang.Throwable cause) : base(message, cause) { }
    }
}
