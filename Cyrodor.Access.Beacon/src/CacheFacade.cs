/*
 * Gives static access to a beacon cache service that Xamarin.Forms' DependencyService supplies,
 * looked up on first use under a lock and reused after that. Nearly every member passes one call
 * to that service, so behaviour and threading are the service's own. The facade keeps only three
 * pieces of state of its own: a pages-changed event that only RaisePagesChanged raises, the
 * Enabled flag, and an optional clock for GetUtcNow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

public static class CacheFacade
{
    public delegate void PagesChangedHandler(IList<Measurement> beacons);

    /// <summary>
    /// Private, so handlers join only through AddChangedHandler and leave only through
    /// RemoveChangedHandler.
    /// </summary>
    private static event PagesChangedHandler UpdateEvent;
    public static IList<IEntryState> GetCachedPages() => Instance.Entries;

    /// <summary>
    /// The static constructor sets this before any static member is used, so the lock in Instance
    /// never gets a null object.
    /// </summary>
    private static readonly object instanceLock;
    private static ICacheService beaconService;
    /// <summary>
    /// Double-checked lazy lookup: the outer check skips the lock once the service is found, and
    /// the inner check stops two threads that both saw null from both calling
    /// DependencyService.Get. If nothing is registered, the getter throws and the field stays null,
    /// so each later call looks up again and throws again until an implementation is registered.
    /// </summary>
    private static ICacheService Instance
    {
        get {
            if(beaconService == null)
            {
                lock(instanceLock)
                {
                    if(beaconService == null)
                        beaconService = DependencyService.Get<ICacheService>();
                    if(beaconService == null)
                        throw new Exception($"{nameof(ICacheService)} is not implemented or injected.");
                }
            }
            return beaconService;
        }
    }

    /// <summary>
    /// Starts true and is read and written only through Enabled; CanLoad and Activate go to the
    /// service and never touch it.
    /// </summary>
    private static bool isInactiveRemovalEnabled = true;
    public static bool Enabled { get => isInactiveRemovalEnabled; set => isInactiveRemovalEnabled = value; }

    public static bool CanLoad => Instance.IsEnabled;
    public static void Activate(bool value) => Instance.SetIsEnabled(value);

    private static Func<DateTime> beaconRemovalClock;
    /// <summary>
    /// With a provider set, as in SetTimeProvider(() =&gt; fixedTime), this returns fixedTime; with
    /// no provider, or after SetTimeProvider(null), it returns DateTime.UtcNow.
    /// </summary>
    public static DateTime GetUtcNow() => GetTimeProvider() != null ? GetTimeProvider().Invoke() : DateTime.UtcNow;
    public static Func<DateTime> GetTimeProvider() => beaconRemovalClock;
    public static void SetTimeProvider(Func<DateTime> value) => beaconRemovalClock = value;

    public static void AddChangedHandler(PagesChangedHandler handler) => UpdateEvent += handler;
    public static void RemoveChangedHandler(PagesChangedHandler handler) => UpdateEvent -= handler;


    public static int GetCount() => Instance.Size;
    public static void SetCount(int value) => Instance.SetSize(value);
    /// <summary>
    /// The overload is chosen by the handler's argument type: TargetChangedArgs goes to the
    /// service's state-changed pair, ItemsChangedArgs to size-changed, FlagChangedArgs to flushed,
    /// bool to enabled-changed and SessionArgs to error-raised.
    /// </summary>
    public static void AddConnectivityChanged(EventHandler<TargetChangedArgs> handler) => Instance.AddStateChanged(handler);
    public static void RemoveConnectivityChanged(EventHandler<TargetChangedArgs> handler) => Instance.RemoveStateChanged(handler);
    public static void AddConnectivityChanged(EventHandler<ItemsChangedArgs> handler) => Instance.AddSizeChanged(handler);
    public static void RemoveConnectivityChanged(EventHandler<ItemsChangedArgs> handler) => Instance.RemoveSizeChanged(handler);
    public static void AddConnectivityChanged(EventHandler<FlagChangedArgs> handler) => Instance.AddFlushed(handler);
    public static void RemoveConnectivityChanged(EventHandler<FlagChangedArgs> handler) => Instance.RemoveFlushed(handler);
    public static void AddConnectivityChanged(EventHandler<bool> handler) => Instance.AddEnabledChanged(handler);
    public static void RemoveConnectivityChanged(EventHandler<bool> handler) => Instance.RemoveEnabledChanged(handler);
    public static void AddConnectivityChanged(EventHandler<SessionArgs> handler) => Instance.AddErrorRaised(handler);
    public static void RemoveConnectivityChanged(EventHandler<SessionArgs> handler) => Instance.RemoveErrorRaised(handler);

    public static void Purge() => Instance.Open();
    public static void Flush() => Instance.Close();
    /// <summary>
    /// major and minor default to null and reach Register unchanged.
    /// </summary>
    public static IItem FindPage(Guid uuid, string name, int? major = null, int? minor = null) => Instance.Register(uuid, name, major, minor);
    public static Task<IList<int>> LoadPageIdsAsync(string name, int major, int minor, TimeSpan measureWindow) => Instance.LoadIdsAsync(name, major, minor, measureWindow);

    public static void RaisePagesChanged(IList<Measurement> beacons)
    {
       // Does nothing when no handler is attached. Otherwise the handlers run one after another on
       // the caller's thread, and an exception from one skips the rest and reaches the caller.
       UpdateEvent?.Invoke(beacons);
    }

    public static void SavePage(IItem item) => Instance.Remove(item);
    public static Task FlushAsync(bool value) => Instance.FlushAsync(value);
    public static void SetReadOnly(bool value) => Instance.SetReadOnly(value);
    public static void Compact() => Instance.Reset();
    public static void AddTags(IItem item, string[] tags) => Instance.AddTags(item, tags);

    /// <summary>
    /// Runs Pin, then AddTags only when addTags is true, then Remove, all on the same item; when
    /// addTags is false the tags argument is ignored.
    /// </summary>
    public static void UpdatePage(IItem item, bool addTags, string[] tags)
    {
        Instance.Pin(item);
        if (addTags)
            Instance.AddTags(item, tags);
        Instance.Remove(item);
    }

    public static void RemovePage(IItem item) => Instance.Unpin(item);
    public static void ClearAll() => Instance.Clear();
    public static void MarkDirty(IItem item) => Instance.Evict(item);

    /// <summary>
    /// The parameter, true by default, goes to the service's Save unchanged.
    /// </summary>
    public static void SetVerbose(bool registerForBackgroundExecution = true)
    {
        Instance.Save(registerForBackgroundExecution);
    }

    public static void SetCompression(bool unregisterFromBackgroundExecution = true)
    {
        Instance.Refresh(unregisterFromBackgroundExecution);
    }

    public static bool IsOnline()
    {
        return Instance.IsLocked();
    }

    public static bool HasChanges()
    {
        return Instance.IsFull();
    }

    static CacheFacade()
    {
        instanceLock = new object();
    }
}
