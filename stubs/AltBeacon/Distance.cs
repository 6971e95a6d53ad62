// Stand-in for the Java side of org.altbeacon.beacon.distance: the classes that the 002 binding
// reaches through JNI. The distance follows the log-distance path-loss model: txPower is the RSSI
// measured at one metre, and each tenfold of distance costs ten times the exponent in dB.
using System;
using Java.Interop;

namespace Org.Altbeacon.Beacon.Distance
{
    [Android.Runtime.Register("org/altbeacon/beacon/distance/AndroidModel", DoNotGenerateAcw = true)]
    public class AndroidModel : Java.Lang.Object
    {
        public AndroidModel(string version, string buildNumber, string model, string manufacturer)
        {
            Version = version;
            BuildNumber = buildNumber;
            Model = model;
            Manufacturer = manufacturer;
        }

        public string Version { get; }
        public string BuildNumber { get; }
        public string Model { get; }
        public string Manufacturer { get; }
    }
}

namespace Org.Altbeacon.Beacon.Distance.JavaSide
{
    [JavaClass("org/altbeacon/beacon/distance/DistanceCalculator")]
    public interface DistanceCalculator
    {
        double calculateDistance(int txPower, double rssi);
    }

    [JavaClass("org/altbeacon/beacon/distance/ModelSpecificDistanceCalculator")]
    public class ModelSpecificDistanceCalculator : DistanceCalculator
    {
        /// <summary>Free-space path loss; walls and bodies raise it.</summary>
        const double PathLossExponent = 2.0;

        readonly AndroidModel requestedModel;

        public ModelSpecificDistanceCalculator(Android.Content.Context context, string remoteUpdateUrlString)
            : this(context, remoteUpdateUrlString, null)
        {
        }

        public ModelSpecificDistanceCalculator(Android.Content.Context context, string remoteUpdateUrlString, AndroidModel model)
        {
            requestedModel = model;
        }

        public AndroidModel getModel() => requestedModel;

        public AndroidModel getRequestedModel() => requestedModel;

        /// <summary>Metres from the beacon; -1 when there is no reading (rssi 0).</summary>
        public double calculateDistance(int txPower, double rssi)
        {
            if (rssi == 0)
                return -1;
            return Math.Pow(10, (txPower - rssi) / (10 * PathLossExponent));
        }
    }
}
