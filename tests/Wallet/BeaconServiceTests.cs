/*
 * Integration tests drive the beacon service through the static CacheFacade, putting the stub
 * beacons of Devices in and out of range and running one scan cycle by hand with Manager.Scan.
 * xUnit makes a new instance for each test, so the constructor puts the shared static state back
 * to a known start, and Dispose removes every handler a test attached. Most tests follow the same
 * order: find a region, start the service on it, change which stubs are in range, scan, and then
 * check the cached pages or the events recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using com.cyrodor.wallet.sdk;
using Cyrodor.Access.Beacon.Droid;
using Org.Altbeacon.Beacon;
using Org.Altbeacon.Beacon.Distance;
using Xunit;

namespace WalletTests
{
    /// <summary>The beacon service that initialize registers, through CacheFacade, over the beacons of stubs/Devices.</summary>
    public class BeaconServiceTests : IDisposable
    {
        /// <summary>
        /// The region UUID that every test searches under; the measurement test expects it back as
        /// the Label of a reading.
        /// </summary>
        const string SiteUuid = "5a4bcfce-174e-4bac-a814-092e77f6b7e5";
        static readonly Guid Site = Guid.Parse(SiteUuid);
        /// <summary>
        /// One manager for the whole process; its Scan runs each scan cycle in these tests, and the
        /// scan period test reads its BackgroundMode.
        /// </summary>
        static readonly BeaconManager Manager = BeaconManager.GetInstanceForApplication(Application.Context);
        static BeaconDevice Lobby => Devices.Beacon("lobby");
        static BeaconDevice Door => Devices.Beacon("door");
        /// <summary>
        /// Holds the removal actions queued by Heard and by tests that attach handlers directly;
        /// Dispose runs them so that no handler on the static facade outlives its test.
        /// </summary>
        readonly List<Action> unsubscribe = new List<Action>();

        /// <summary>
        /// Runs before every test and undoes whatever earlier tests changed: it turns Bluetooth on,
        /// clears the cache and stops the service, turns scanning on, allows writes, sets
        /// foreground mode, sets the default scan count and expiry, removes any test clock, and
        /// puts every stub beacon out of range.
        /// </summary>
        public BeaconServiceTests()
        {
            Wallet.Start();
            BluetoothAdapter.DefaultAdapter.Enable();
            CacheFacade.ClearAll();
            CacheFacade.Flush();
            CacheFacade.Compact();
            CacheFacade.Activate(true);
            CacheFacade.SetReadOnly(false);
            CacheFacade.SetCompression();
            CacheFacade.SetCount(60000); // the tests run the scan cycles
            CacheFacade.Enabled = true;
            CacheFacade.SetTimeProvider(null);
            foreach (var beacon in Devices.Beacons)
                beacon.InRange = false;
        }

        public void Dispose() => unsubscribe.ForEach(remove => remove());

        /// <summary>
        /// Records every event of type T for the length of the test. The list is locked because
        /// events may arrive on the scanning thread instead of the test's thread, and the matching
        /// removal is queued for Dispose.
        /// </summary>
        List<T> Heard<T>(Action<EventHandler<T>> add, Action<EventHandler<T>> remove)
        {
            var heard = new List<T>();
            EventHandler<T> handler = (sender, e) => { lock (heard) heard.Add(e); };
            add(handler);
            unsubscribe.Add(() => remove(handler));
            return heard;
        }

        /// <summary>
        /// Records ranging reports, one for each scan of a ranged region, including scans that find
        /// nothing; the update test expects counts of 1 and then 0.
        /// </summary>
        List<ItemsChangedArgs> Ranged() => Heard<ItemsChangedArgs>(CacheFacade.AddConnectivityChanged, CacheFacade.RemoveConnectivityChanged);

        /// <summary>
        /// Finds a region and starts the service on it. SavePage alone does not range, as the first
        /// test shows, so Purge must follow it. A null major or minor matches any value, as the
        /// FindPage theory shows.
        /// </summary>
        static IItem Ranging(string name = "site", int? major = null, int? minor = null)
        {
            var region = CacheFacade.FindPage(Site, name, major, minor);
            CacheFacade.SavePage(region);
            CacheFacade.Purge();
            return region;
        }

        [Fact]
        public void PurgeAndFlush_StartAndStopTheService()
        {
            // The region is saved but not started, so a scan with the lobby in range must leave
            // the service offline with nothing cached.
            CacheFacade.SavePage(CacheFacade.FindPage(Site, "site"));
            Lobby.InRange = true;
            Manager.Scan();
            Assert.False(CacheFacade.IsOnline());
            Assert.False(CacheFacade.HasChanges());
            Assert.Empty(CacheFacade.GetCachedPages());

            // Purge starts the service, so the same scan now goes online and caches the lobby.
            CacheFacade.Purge();
            Manager.Scan();
            Assert.True(CacheFacade.IsOnline());
            Assert.True(CacheFacade.HasChanges());
            Assert.Single(CacheFacade.GetCachedPages());

            // After Flush and Compact, another scan must find the service offline with nothing
            // cached.
            CacheFacade.Flush();
            CacheFacade.Compact();
            Manager.Scan();
            Assert.False(CacheFacade.IsOnline());
            Assert.Empty(CacheFacade.GetCachedPages());
        }

        [Fact]
        public void Activate_SwitchesScanningOffAndOn()
        {
            Ranging();
            Lobby.InRange = true;

            // With scanning switched off, a scan caches nothing and CanLoad is false; switching it
            // back on resumes ranging without starting the service again.
            CacheFacade.Activate(false);
            Manager.Scan();
            Assert.False(CacheFacade.CanLoad);
            Assert.False(CacheFacade.HasChanges());
            Assert.Empty(CacheFacade.GetCachedPages());

            CacheFacade.Activate(true);
            Manager.Scan();
            Assert.True(CacheFacade.CanLoad);
            Assert.Single(CacheFacade.GetCachedPages());
        }

        [Theory]
        [InlineData(null, null, "1,2")]
        [InlineData(1, 2, "2")]
        [InlineData(2, null, "")]
        public void FindPage_RangesTheBeaconsOfItsUuidMajorAndMinor(int? major, int? minor, string minors)
        {
            // The handler is attached before Ranging so that the report of the very first scan is
            // caught.
            var ranged = Ranged();
            var region = Ranging("site", major, minor);
            foreach (var beacon in Devices.Beacons)
                beacon.InRange = true;

            // Every stub is in range, so the single report shows which beacons the region matches.
            // The lobby has Limit 1 and the door Limit 2, both under major 1. Null and null
            // therefore give "1,2", major 1 with minor 2 gives "2", and major 2 gives an empty
            // string.
            Manager.Scan();

            var report = Assert.Single(ranged);
            Assert.Same(region, report.Owner);
            Assert.Equal(minors, string.Join(",", report.Items.Cast<Element>().Select(e => e.Limit).OrderBy(m => m)));
        }

        [Fact]
        public void UpdatePage_MonitorsAndRanges_RemovePageMarkDirtyAndClearAllStopThem()
        {
            // TargetChangedArgs arrive through the same AddConnectivityChanged overloads as
            // ranging reports, so each call to Heard picks its kind of event by type.
            var states = Heard<TargetChangedArgs>(CacheFacade.AddConnectivityChanged, CacheFacade.RemoveConnectivityChanged);
            var ranged = Ranged();
            var region = CacheFacade.FindPage(Site, "door", 1, 2);
            CacheFacade.Purge();
            // Unlike SavePage, UpdatePage starts monitoring as well as ranging, so the region also
            // gets Inside and Outside state events.
            CacheFacade.UpdatePage(region, false, null);

            Door.InRange = true;
            Manager.Scan();
            Door.InRange = false;
            Manager.Scan();
            Assert.Equal(new[] { Priority.Inside, Priority.Outside }, states.Select(s => s.Target));
            // Ranging reports every scan, so when the door leaves range there is a report with 0
            // items instead of no report.
            Assert.Equal(new[] { 1, 0 }, ranged.Select(r => r.Items.Count));

            // RemovePage ends monitoring only: the third scan adds no state event but still adds
            // one ranging report, for three in all.
            CacheFacade.RemovePage(region);
            Door.InRange = true;
            Manager.Scan();
            Assert.Equal(2, states.Count);
            Assert.Equal(3, ranged.Count);

            // MarkDirty ends ranging, so the count stays at three.
            CacheFacade.MarkDirty(region);
            Manager.Scan();
            Assert.Equal(3, ranged.Count);
            Assert.False(CacheFacade.HasChanges());

            // ClearAll must also stop a region that UpdatePage has just started again.
            CacheFacade.UpdatePage(region, false, null);
            CacheFacade.ClearAll();
            Manager.Scan();
            Assert.Equal(3, ranged.Count);
            Assert.False(CacheFacade.HasChanges());
        }

        [Fact]
        public void ARegionFoundAgain_IsStoppedByRemovePageAndMarkDirty()
        {
            var states = Heard<TargetChangedArgs>(CacheFacade.AddConnectivityChanged, CacheFacade.RemoveConnectivityChanged);
            var ranged = Ranged();
            CacheFacade.Purge();
            CacheFacade.UpdatePage(CacheFacade.FindPage(Site, "door", 1, 2), false, null);
            // A second lookup with the same arguments; the test expects stopping through it to end
            // both the monitoring and the ranging that were started through the first lookup.
            var again = CacheFacade.FindPage(Site, "door", 1, 2);

            CacheFacade.RemovePage(again);
            CacheFacade.MarkDirty(again);
            Door.InRange = true;
            Manager.Scan();

            Assert.Empty(states);
            Assert.Empty(ranged);
        }

        [Fact]
        public void RangedBeacons_AreElementsWithTheirReadings_AndTheChangedListMeasuresThem()
        {
            // A fixed clock lets LastAccessed be compared exactly.
            var now = new DateTime(2030, 1, 1, 8, 0, 0, DateTimeKind.Utc);
            CacheFacade.SetTimeProvider(() => now);
            IList<Measurement> changed = null;
            CacheFacade.PagesChangedHandler onChanged = beacons => changed = beacons;
            CacheFacade.AddChangedHandler(onChanged);
            // The changed handler is not an EventHandler, so its removal is queued by hand.
            unsubscribe.Add(() => CacheFacade.RemoveChangedHandler(onChanged));
            // The string array passed to UpdatePage comes back joined by commas as the Tag of each
            // measurement.
            CacheFacade.UpdatePage(CacheFacade.FindPage(Site, "site"), true, new[] { "hall", "main" });
            CacheFacade.Purge();
            Lobby.InRange = true;

            Manager.Scan();

            var lobby = (Element) Assert.Single(CacheFacade.GetCachedPages());
            Assert.Equal((1, 1, -59, -65, now), (lobby.Rank, lobby.Limit, lobby.Total, lobby.Count, lobby.LastAccessed));
            var measurement = Assert.Single(changed);
            // In the measurement, the region UUID becomes the Label, the lobby's Rank and Limit
            // become Index and Size, and its Count of -65 becomes Total.
            Assert.Equal((SiteUuid, 1, 1, -65, "hall,main"), (measurement.Label, measurement.Index, measurement.Size, measurement.Total, measurement.Tag));
            // Amount must equal what the AltBeacon model-specific calculator gives for -59 and
            // -65, the element's Total and Count.
            Assert.Equal(new ModelSpecificDistanceCalculator(Application.Context, null).CalculateDistance(-59, -65), measurement.Amount);
            Assert.InRange(measurement.Amount, 1.5, 2.5);
        }

        [Fact]
        public void ConnectivityChanged_TellsTheFiveEventsUntilRemoved()
        {
            // Each handler writes a short tag into one shared list, so the list records the order
            // across all five kinds of event.
            var heard = new List<string>();
            EventHandler<TargetChangedArgs> state = (s, e) => heard.Add("state " + e.Target);
            EventHandler<ItemsChangedArgs> ranged = (s, e) => heard.Add("ranged " + e.Items.Count);
            EventHandler<FlagChangedArgs> flushed = (s, e) => heard.Add($"flushed {e.FirstFlag} {e.SecondFlag}");
            EventHandler<bool> enabled = (s, e) => heard.Add("enabled " + e);
            EventHandler<SessionArgs> error = (s, e) => heard.Add("error " + ((BeaconRegion) e.Item).Name);
            // Run repeats the same steps, so the second call, made after the handlers are removed,
            // proves that none of them still fires.
            void Run()
            {
                CacheFacade.UpdatePage(CacheFacade.FindPage(Site, "site"), false, null);
                CacheFacade.Purge();
                Lobby.InRange = true;
                Manager.Scan();
                CacheFacade.FlushAsync(false).Wait();
                CacheFacade.Activate(false);
                BluetoothAdapter.DefaultAdapter.Disable();
                CacheFacade.Activate(true);
                BluetoothAdapter.DefaultAdapter.Enable();
                // ClearAll stops the region, so the next Run starts from nothing.
                CacheFacade.ClearAll();
            }
            CacheFacade.AddConnectivityChanged(state);
            CacheFacade.AddConnectivityChanged(ranged);
            CacheFacade.AddConnectivityChanged(flushed);
            CacheFacade.AddConnectivityChanged(enabled);
            CacheFacade.AddConnectivityChanged(error);

            Run();
            // The whole list is compared, so an extra event or a change of order fails the test.
            // The flush reports both flags true, and the error carries the name of the region that
            // was ranging.
            Assert.Equal(new[] { "ranged 1", "state Inside", "flushed True True", "enabled False", "error site", "enabled True" }, heard);

            CacheFacade.RemoveConnectivityChanged(state);
            CacheFacade.RemoveConnectivityChanged(ranged);
            CacheFacade.RemoveConnectivityChanged(flushed);
            CacheFacade.RemoveConnectivityChanged(enabled);
            CacheFacade.RemoveConnectivityChanged(error);
            heard.Clear();
            Run();
            Assert.Empty(heard);
        }

        [Fact]
        public void LoadPageIdsAsync_SamplesTheBeaconsRssiDuringTheWindow()
        {
            Ranging();
            Lobby.InRange = true;
            Door.InRange = true;
            Manager.Scan();

            // Samples the lobby (major 1, minor 1) for two seconds. The scan made before this call
            // and the door, which is also in range, are not counted.
            var sampling = CacheFacade.LoadPageIdsAsync("site", 1, 1, TimeSpan.FromSeconds(2));
            Manager.Scan();
            Lobby.Rssi = -75;
            Manager.Scan();
            // Sets the lobby back to -65, the value the other tests expect, after the last sampled
            // scan.
            Lobby.Rssi = -65;

            // Result blocks until the window ends; the two scans inside it give -65 and then -75,
            // in scan order.
            Assert.Equal(new[] { -65, -75 }, sampling.Result);
        }

        [Fact]
        public void SetCount_IsTheScanPeriod_AndTheBackgroundFlagsSwitchBackgroundMode()
        {
            // A short period makes the manager scan by itself; this test never calls Scan.
            CacheFacade.SetCount(50);
            Ranging();
            Lobby.InRange = true;
            Assert.Equal(50, CacheFacade.GetCount());
            // Waits up to five seconds for the automatic scans to cache the lobby.
            Assert.True(SpinWait.SpinUntil(() => CacheFacade.GetCachedPages().Count == 1, 5000));

            // SetVerbose switches the manager into background mode and SetCompression switches it
            // back; the constructor relies on SetCompression for a foreground start.
            CacheFacade.SetVerbose();
            Assert.True(Manager.BackgroundMode);
            CacheFacade.SetCompression();
            Assert.False(Manager.BackgroundMode);
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void ABeaconNotSeenForAWhile_IsRemovedOnlyWhenEnabled(bool enabled, int left)
        {
            // Time only moves when the test moves it.
            var now = DateTime.UtcNow;
            CacheFacade.SetTimeProvider(() => now);
            CacheFacade.Enabled = enabled;
            Ranging();
            Lobby.InRange = true;
            Manager.Scan();
            Lobby.InRange = false;

            // Twenty seconds without the lobby is not yet enough to drop it. Forty seconds is
            // enough, but only when Enabled is true. The second check runs with no scan in
            // between.
            now += TimeSpan.FromSeconds(20);
            Manager.Scan();
            Assert.Single(CacheFacade.GetCachedPages());
            now += TimeSpan.FromSeconds(20);
            Assert.Equal(left, CacheFacade.GetCachedPages().Count);
        }

        [Fact]
        public void SetReadOnly_KeepsTheBeaconsSeen_CompactForgetsThem()
        {
            var ranged = Ranged();
            Ranging();
            Lobby.InRange = true;
            Manager.Scan();

            // While read-only, ranging still reports what is in range now (the door, Limit 2), but
            // the cache keeps only what it already held (the lobby, Limit 1).
            CacheFacade.SetReadOnly(true);
            Lobby.InRange = false;
            Door.InRange = true;
            Manager.Scan();
            Assert.Equal(2, ((Element) Assert.Single(ranged.Last().Items)).Limit);
            Assert.Equal(1, ((Element) Assert.Single(CacheFacade.GetCachedPages())).Limit);

            // Once writes are allowed again, the next scan adds the door beside the kept lobby,
            // making two, until Compact forgets both.
            CacheFacade.SetReadOnly(false);
            Manager.Scan();
            Assert.Equal(2, CacheFacade.GetCachedPages().Count);
            CacheFacade.Compact();
            Assert.Empty(CacheFacade.GetCachedPages());
        }

        [Fact]
        public void BluetoothOff_SeesNoBeacons_UntilBeaconReceiverRestartsTheService()
        {
            var ranged = Ranged();
            var flushed = Heard<FlagChangedArgs>(CacheFacade.AddConnectivityChanged, CacheFacade.RemoveConnectivityChanged);
            // An active context lets the Bluetooth receiver restart the service; it is cleared
            // again in Dispose.
            SessionAsyncAndroid.GetInstance().SetActiveContext(Application.Context);
            unsubscribe.Add(() => SessionAsyncAndroid.GetInstance().SetActiveContext(null));
            Ranging();
            Lobby.InRange = true;

            // While Bluetooth is off, a scan reports nothing. Turning Bluetooth on restarts the
            // service, which shows as a flushed event with both flags true, and only then does the
            // next scan find the lobby.
            BluetoothAdapter.DefaultAdapter.Disable();
            Manager.Scan();
            BluetoothAdapter.DefaultAdapter.Enable();
            // Waits for the restart, which comes asynchronously.
            Assert.True(SpinWait.SpinUntil(() => flushed.Count == 1, 10000));
            Manager.Scan();

            Assert.Equal(new[] { 0, 1 }, ranged.Select(r => r.Items.Count));
            Assert.True(flushed[0].FirstFlag && flushed[0].SecondFlag);
        }
    }
}
