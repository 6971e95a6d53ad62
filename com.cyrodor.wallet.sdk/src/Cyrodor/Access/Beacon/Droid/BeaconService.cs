using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Org.Altbeacon.Beacon;
using Org.Altbeacon.Beacon.Distance;
using AltBeacon = Org.Altbeacon.Beacon.Beacon;

namespace Cyrodor.Access.Beacon.Droid
{
    /// <summary>
    /// The beacon service behind CacheFacade, over AltBeacon's BeaconManager: it watches its regions while
    /// it is open and enabled, and keeps the beacons seen as Elements (major, minor, txPower; Count is the
    /// RSSI, LastAccessed when last seen). Each ranging raises SizeChanged and CacheFacade's changed list,
    /// whose Measurements are: Amount metres, Index major, Size minor, Label UUID, Total RSSI, Tag the
    /// region's tags. A monitored region's state raises StateChanged.
    /// </summary>
    public class BeaconService : Java.Lang.Object, ICacheService, IRangeNotifier, IMonitorNotifier
    {
        const string TAG = nameof(BeaconService);
        static readonly TimeSpan InactiveAfter = TimeSpan.FromSeconds(30);
        static BeaconService instance;

        readonly object gate = new object();
        readonly BeaconManager manager = BeaconManager.GetInstanceForApplication(Android.App.Application.Context);
        readonly Dictionary<string, BeaconRegion> regions = new Dictionary<string, BeaconRegion>();
        readonly Dictionary<(string, int, int), Element> entries = new Dictionary<(string, int, int), Element>();
        readonly List<(string Name, int Major, int Minor, List<int> Readings)> samples = new List<(string, int, int, List<int>)>();
        bool open;
        bool enabled = true;
        bool readOnly;

        event EventHandler<TargetChangedArgs> StateChanged;
        event EventHandler<ItemsChangedArgs> SizeChanged;
        event EventHandler<FlagChangedArgs> Flushed;
        event EventHandler<bool> EnabledChanged;
        event EventHandler<SessionArgs> ErrorRaised;

        BeaconService()
        {
            AltBeacon.SetDistanceCalculator(new ModelSpecificDistanceCalculator(Android.App.Application.Context, null));
        }

        /// <summary>The one service, so that CacheFacade and BeaconReceiver reach the same.</summary>
        public static BeaconService Instance() => instance ??= new BeaconService();

        public IList<IEntryState> Entries {
            get { lock (gate) { RemoveInactive(); return entries.Values.ToList<IEntryState>(); } }
        }

        /// <summary>The scanning switch: regions are watched only while it is on (and the service open).</summary>
        public bool IsEnabled { get { lock (gate) return enabled; } }

        public void SetIsEnabled(bool value)
        {
            bool changed = false;
            Update(() => { changed = enabled != value; enabled = value; });
            if (changed)
                EnabledChanged?.Invoke(this, value);
        }

        /// <summary>The scan period in milliseconds.</summary>
        public int Size => (int) manager.ForegroundScanPeriod;

        public void SetSize(int value) => manager.ForegroundScanPeriod = value;

        public void AddStateChanged(EventHandler<TargetChangedArgs> handler) => StateChanged += handler;
        public void RemoveStateChanged(EventHandler<TargetChangedArgs> handler) => StateChanged -= handler;
        public void AddSizeChanged(EventHandler<ItemsChangedArgs> handler) => SizeChanged += handler;
        public void RemoveSizeChanged(EventHandler<ItemsChangedArgs> handler) => SizeChanged -= handler;
        public void AddFlushed(EventHandler<FlagChangedArgs> handler) => Flushed += handler;
        public void RemoveFlushed(EventHandler<FlagChangedArgs> handler) => Flushed -= handler;
        public void AddEnabledChanged(EventHandler<bool> handler) => EnabledChanged += handler;
        public void RemoveEnabledChanged(EventHandler<bool> handler) => EnabledChanged -= handler;
        public void AddErrorRaised(EventHandler<SessionArgs> handler) => ErrorRaised += handler;
        public void RemoveErrorRaised(EventHandler<SessionArgs> handler) => ErrorRaised -= handler;

        /// <summary>Starts the service: it takes the manager's reports and watches its regions.</summary>
        public void Open()
        {
            manager.AddRangeNotifier(this);
            manager.AddMonitorNotifier(this);
            Update(() => open = true);
        }

        /// <summary>Stops the service; its regions are kept for the next Open.</summary>
        public void Close()
        {
            Update(() => open = false);
            manager.RemoveRangeNotifier(this);
            manager.RemoveMonitorNotifier(this);
        }

        public IItem Register(Guid uuid, string name, int? major, int? minor) => new BeaconRegion(uuid, name, major, minor);

        /// <summary>The RSSI readings of one beacon ranged in the region of that name during the window.</summary>
        public async Task<IList<int>> LoadIdsAsync(string name, int major, int minor, TimeSpan measureWindow)
        {
            var sample = (Name: name, Major: major, Minor: minor, Readings: new List<int>());
            lock (gate)
                samples.Add(sample);
            await Task.Delay(measureWindow);
            lock (gate) {
                samples.Remove(sample);
                return sample.Readings.ToList();
            }
        }

        /// <summary>Pin/Unpin start and stop monitoring a region (its state); Remove/Evict start and stop ranging it (its beacons).</summary>
        public void Pin(IItem item) => Update(() => Track(item).Monitored = true);
        public void Unpin(IItem item) => Update(() => Tracked(item).Monitored = false);
        public void Remove(IItem item) => Update(() => Track(item).Ranged = true);
        public void Evict(IItem item) => Update(() => Tracked(item).Ranged = false);

        /// <summary>Stops watching every region and forgets them.</summary>
        public void Clear() => Update(() => { foreach (var region in regions.Values) region.Monitored = region.Ranged = false; });

        /// <summary>Restarts the service if it is open, as when Bluetooth comes back on, off the caller's thread;
        /// value also forgets the beacons seen. Flushed then tells whether it is open and Bluetooth is on.</summary>
        public Task FlushAsync(bool value) => Task.Run(() => {
            if (value)
                Reset();
            if (IsLocked()) {
                Close();
                Open();
            }
            Flushed?.Invoke(this, new FlagChangedArgs(IsLocked(), manager.CheckAvailability()));
        });

        /// <summary>While read-only, the beacons seen stay as they are: ranging still raises its events.</summary>
        public void SetReadOnly(bool value) { lock (gate) readOnly = value; }

        /// <summary>Forgets the beacons seen.</summary>
        public void Reset() { lock (gate) entries.Clear(); }

        /// <summary>Tags a region; its beacons' Measurements carry the tags, comma-separated, as Tag.</summary>
        public void AddTags(IItem item, string[] tags)
        {
            lock (gate) {
                var region = (BeaconRegion) item;
                foreach (var tag in tags.Except(region.Tags).ToList())
                    region.Tags.Add(tag);
            }
        }

        /// <summary>Save(true) keeps scanning in the background (the manager's background mode, a longer
        /// scan period); Refresh(true) ends that.</summary>
        public void Save(bool registerForBackgroundExecution)
        {
            if (registerForBackgroundExecution)
                manager.BackgroundMode = true;
        }

        public void Refresh(bool unregisterFromBackgroundExecution)
        {
            if (unregisterFromBackgroundExecution)
                manager.BackgroundMode = false;
        }

        /// <summary>Whether the service is open.</summary>
        public bool IsLocked() { lock (gate) return open; }

        /// <summary>Whether it is ranging any region now.</summary>
        public bool IsFull() { lock (gate) return open && enabled && regions.Values.Any(r => r.Ranged); }

        public void DidRangeBeaconsInRegion(ICollection<AltBeacon> beacons, Region region)
        {
            var ranged = new List<IEntryState>();
            var measurements = new List<Measurement>();
            BeaconRegion item;
            lock (gate) {
                if (!regions.TryGetValue(region.UniqueId, out item))
                    return;
                var now = CacheFacade.GetUtcNow();
                foreach (var beacon in beacons) {
                    var key = (Uuid: beacon.Id1.ToString(), Major: beacon.Id2.ToInt(), Minor: beacon.Id3.ToInt());
                    if (readOnly || !entries.TryGetValue(key, out var entry))
                        entry = new Element(key.Major, key.Minor, beacon.TxPower);
                    entry.SetCount(beacon.Rssi);
                    entry.SetLastAccessed(now);
                    if (!readOnly)
                        entries[key] = entry;
                    ranged.Add(entry);
                    measurements.Add(new Measurement { Amount = beacon.Distance, Index = key.Major, Size = key.Minor, Label = key.Uuid, Total = beacon.Rssi, Tag = string.Join(",", item.Tags) });
                    foreach (var sample in samples.Where(s => s.Name == item.Name && s.Major == key.Major && s.Minor == key.Minor))
                        sample.Readings.Add(beacon.Rssi);
                }
                RemoveInactive();
            }
            SizeChanged?.Invoke(this, new ItemsChangedArgs(ranged, item));
            CacheFacade.RaisePagesChanged(measurements);
        }

        public void DidDetermineStateForRegion(int state, Region region)
        {
            BeaconRegion item;
            lock (gate)
                regions.TryGetValue(region.UniqueId, out item);
            if (item != null)
                StateChanged?.Invoke(this, new TargetChangedArgs((Priority) state, item));
        }

        public void DidEnterRegion(Region region) => ServiceLocator.LogService?.Info(TAG, $"entered {region.UniqueId}");

        public void DidExitRegion(Region region) => ServiceLocator.LogService?.Info(TAG, $"left {region.UniqueId}");

        BeaconRegion Track(IItem item)
        {
            var region = (BeaconRegion) item;
            return regions[region.Name] = region;
        }

        /// <summary>The region tracked under the item's name, when it has the item's UUID; else the item.</summary>
        BeaconRegion Tracked(IItem item)
        {
            var region = (BeaconRegion) item;
            return regions.TryGetValue(region.Name, out var tracked) && tracked.Uuid == region.Uuid ? tracked : region;
        }

        /// <summary>With CacheFacade.Enabled, drops the beacons not seen for a while by CacheFacade's clock.</summary>
        void RemoveInactive()
        {
            if (!CacheFacade.Enabled || readOnly)
                return;
            var now = CacheFacade.GetUtcNow();
            foreach (var key in entries.Where(e => now - e.Value.LastAccessed > InactiveAfter).Select(e => e.Key).ToList())
                entries.Remove(key);
        }

        /// <summary>
        /// Makes a change, then has the manager watch what is to be watched. ErrorRaised tells of each
        /// region that starts while Bluetooth is off: it sees nothing until Bluetooth is back on.
        /// </summary>
        void Update(Action change)
        {
            var failed = new List<BeaconRegion>();
            lock (gate) {
                change();
                bool on = open && enabled;
                foreach (var region in regions.Values.ToList()) {
                    if (on && region.Monitored) manager.StartMonitoring(region.Region); else manager.StopMonitoring(region.Region);
                    if (on && region.Ranged) manager.StartRangingBeacons(region.Region); else manager.StopRangingBeacons(region.Region);
                    if (!region.Monitored && !region.Ranged)
                        regions.Remove(region.Name);
                }
                if (on && !manager.CheckAvailability())
                    failed.AddRange(regions.Values);
            }
            foreach (var region in failed)
                ErrorRaised?.Invoke(this, new SessionArgs(region));
        }
    }
}
