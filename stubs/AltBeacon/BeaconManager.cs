// Stand-in for org.altbeacon.beacon.BeaconManager, binding and Java side in one: while it ranges or
// monitors a region, a scan cycle every scan period takes the beacons advertising in range of the
// Bluetooth stand-in and reports them to the notifiers through their Java methods. A cycle that finds
// the adapter off loses the scan, as Android's LE scanner does: nothing is seen until scanning starts again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using Android.Runtime;
using Java.Interop;

namespace Org.Altbeacon.Beacon
{
    [Register("org/altbeacon/beacon/BeaconManager", DoNotGenerateAcw = true)]
    public class BeaconManager : Java.Lang.Object
    {
        const long BackgroundScanPeriod = 10000;
        static BeaconManager instance;

        readonly object gate = new object();
        readonly object cycle = new object();
        readonly Dictionary<string, Region> ranged = new Dictionary<string, Region>();
        readonly Dictionary<string, Region> monitored = new Dictionary<string, Region>();
        readonly Dictionary<string, bool> inside = new Dictionary<string, bool>();
        readonly List<object> rangeNotifiers = new List<object>();
        readonly List<object> monitorNotifiers = new List<object>();
        long foregroundScanPeriod = 1100;
        bool backgroundMode;
        bool scanLost;
        Timer timer;

        public static BeaconManager GetInstanceForApplication(Android.Content.Context context)
            => LazyInitializer.EnsureInitialized(ref instance, () => new BeaconManager());

        public long ForegroundScanPeriod {
            get { lock (gate) return foregroundScanPeriod; }
            set { lock (gate) { foregroundScanPeriod = value; timer?.Change(Period, Period); } }
        }

        public bool BackgroundMode {
            get { lock (gate) return backgroundMode; }
            set { lock (gate) { backgroundMode = value; timer?.Change(Period, Period); } }
        }

        long Period => backgroundMode ? BackgroundScanPeriod : foregroundScanPeriod;

        /// <summary>Whether Bluetooth is on, so that scanning can see beacons.</summary>
        public bool CheckAvailability() => BluetoothAdapter.DefaultAdapter.IsEnabled;

        // The notifiers are the 002 binding's RangeNotifier and MonitorNotifier, which this assembly cannot name.
        public void AddRangeNotifier(IJavaObject notifier) => Add(rangeNotifiers, notifier);
        public void RemoveRangeNotifier(IJavaObject notifier) => Remove(rangeNotifiers, notifier);
        public void AddMonitorNotifier(IJavaObject notifier) => Add(monitorNotifiers, notifier);
        public void RemoveMonitorNotifier(IJavaObject notifier) => Remove(monitorNotifiers, notifier);

        public void StartRangingBeacons(Region region) => Change(() => ranged[region.UniqueId] = region);
        public void StopRangingBeacons(Region region) => Change(() => ranged.Remove(region.UniqueId));
        public void StartMonitoring(Region region) => Change(() => monitored[region.UniqueId] = region);
        public void StopMonitoring(Region region) => Change(() => { inside.Remove(region.UniqueId); monitored.Remove(region.UniqueId); });

        void Add(List<object> notifiers, IJavaObject notifier)
        {
            lock (gate)
                if (!notifiers.Contains(JavaVM.Resolve(notifier.Handle)))
                    notifiers.Add(JavaVM.Resolve(notifier.Handle));
        }

        void Remove(List<object> notifiers, IJavaObject notifier)
        {
            lock (gate)
                notifiers.Remove(JavaVM.Resolve(notifier.Handle));
        }

        /// <summary>Scanning runs while any region is ranged or monitored; starting it afresh gets a new scan.</summary>
        void Change(Action change)
        {
            lock (gate) {
                change();
                bool scanning = ranged.Count + monitored.Count > 0;
                if (scanning && timer == null) {
                    scanLost = false;
                    Timer tick = null;
                    tick = timer = new Timer(_ => { try { Scan(tick); } catch (Exception e) { Console.Error.WriteLine(e); } }, null, Period, Period);
                } else if (!scanning && timer != null) {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        /// <summary>Runs one scan cycle now (the host's hook; the timer runs one every scan period).</summary>
        public void Scan() => Scan(null);

        /// <summary>A cycle of a timer that has been stopped since does nothing.</summary>
        void Scan(Timer tick)
        {
            lock (cycle) {
                List<(Region Region, List<Beacon> Beacons)> ranging;
                List<(Region Region, bool Inside, bool Known)> changes = new List<(Region, bool, bool)>();
                object[] rangeTo, monitorTo;
                lock (gate) {
                    if (tick != null && tick != timer)
                        return;
                    scanLost |= !BluetoothAdapter.DefaultAdapter.IsEnabled;
                    var seen = scanLost ? new List<Beacon>() : Devices.Beacons.Where(b => b.InRange)
                        .Select(b => new Beacon(Identifier.Parse(b.Uuid), Identifier.FromInt(b.Major), Identifier.FromInt(b.Minor), b.TxPower, b.Rssi)).ToList();
                    ranging = ranged.Values.Select(r => (r, seen.Where(r.MatchesBeacon).ToList())).ToList();
                    foreach (var region in monitored.Values) {
                        bool now = seen.Any(region.MatchesBeacon);
                        bool known = inside.TryGetValue(region.UniqueId, out var was);
                        if (!known || was != now)
                            changes.Add((region, now, known));
                        inside[region.UniqueId] = now;
                    }
                    rangeTo = rangeNotifiers.ToArray();
                    monitorTo = monitorNotifiers.ToArray();
                }
                foreach (var (region, beacons) in ranging)
                    foreach (var notifier in rangeTo)
                        JavaVM.Call(notifier, "didRangeBeaconsInRegion", "(Ljava/util/Collection;Lorg/altbeacon/beacon/Region;)V", new object[] { beacons, region });
                foreach (var (region, now, known) in changes)
                    foreach (var notifier in monitorTo) {
                        if (now || known)
                            JavaVM.Call(notifier, now ? "didEnterRegion" : "didExitRegion", "(Lorg/altbeacon/beacon/Region;)V", new object[] { region });
                        JavaVM.Call(notifier, "didDetermineStateForRegion", "(ILorg/altbeacon/beacon/Region;)V", new object[] { now ? 1 : 0, region });
                    }
            }
        }
    }
}
