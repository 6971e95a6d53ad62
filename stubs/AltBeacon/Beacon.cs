// Stand-in for the AltBeacon classes that 002 names but does not bind (org.altbeacon.beacon): each
// is its own Java object in the stand-in Java VM.
using System.Globalization;
using System.Linq;
using Java.Interop;

namespace Org.Altbeacon.Beacon
{
    [Android.Runtime.Register("org/altbeacon/beacon/Beacon", DoNotGenerateAcw = true)]
    public class Beacon : Java.Lang.Object
    {
        static global::Org.Altbeacon.Beacon.Distance.JavaSide.DistanceCalculator distanceCalculator;

        internal Beacon(Identifier id1, Identifier id2, Identifier id3, int txPower, int rssi)
        {
            Id1 = id1;
            Id2 = id2;
            Id3 = id3;
            TxPower = txPower;
            Rssi = rssi;
            Distance = distanceCalculator?.calculateDistance(txPower, rssi) ?? -1;
        }

        public Identifier Id1 { get; }
        public Identifier Id2 { get; }
        public Identifier Id3 { get; }
        public int TxPower { get; }
        public int Rssi { get; }

        /// <summary>Metres, from the distance calculator; -1 when none is set.</summary>
        public double Distance { get; }

        /// <summary>
        /// Takes a Java DistanceCalculator (the 002 binding's interface, which this assembly cannot name:
        /// 002 builds on it); beacons made from then on get their distance from it.
        /// </summary>
        public static void SetDistanceCalculator(Android.Runtime.IJavaObject calculator)
            => distanceCalculator = (global::Org.Altbeacon.Beacon.Distance.JavaSide.DistanceCalculator) JavaVM.Resolve(calculator.Handle);
    }

    [Android.Runtime.Register("org/altbeacon/beacon/Identifier", DoNotGenerateAcw = true)]
    public class Identifier : Java.Lang.Object
    {
        readonly string value;

        Identifier(string value) { this.value = value; }

        public static Identifier Parse(string stringValue) => new Identifier(stringValue.ToLowerInvariant());

        public static Identifier FromInt(int intValue) => new Identifier(intValue.ToString(CultureInfo.InvariantCulture));

        public int ToInt() => int.Parse(value, CultureInfo.InvariantCulture);

        public override string ToString() => value;

        public override bool Equals(object obj) => obj is Identifier other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();
    }

    [Android.Runtime.Register("org/altbeacon/beacon/Region", DoNotGenerateAcw = true)]
    public class Region : Java.Lang.Object
    {
        readonly Identifier[] identifiers;

        /// <summary>A null identifier matches any beacon's.</summary>
        public Region(string uniqueId, Identifier id1, Identifier id2, Identifier id3)
        {
            UniqueId = uniqueId;
            identifiers = new[] { id1, id2, id3 };
        }

        public string UniqueId { get; }

        internal bool MatchesBeacon(Beacon beacon)
            => identifiers.Zip(new[] { beacon.Id1, beacon.Id2, beacon.Id3 }, (mine, its) => mine == null || mine.Equals(its)).All(match => match);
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
