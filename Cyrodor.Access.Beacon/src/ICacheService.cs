/*
 * Lists what CacheFacade forwards to: the entries, the enabled flag, the size, add/remove pairs
 * for five events, and the cache operations. The facade's lookup throws until some implementation
 * of this interface is registered.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// The beacon service behind CacheFacade, handed out by DependencyService.
/// </summary>
public interface ICacheService
{
    IList<IEntryState> Entries { get; }
    bool IsEnabled { get; }
    void SetIsEnabled(bool value);
    int Size { get; }
    void SetSize(int value);

    /// <summary>
    /// Events are exposed as add/remove method pairs rather than C# events, and the argument class
    /// of each pair picks the matching facade overload.
    /// </summary>
    void AddStateChanged(EventHandler<TargetChangedArgs> handler);
    void RemoveStateChanged(EventHandler<TargetChangedArgs> handler);
    void AddSizeChanged(EventHandler<ItemsChangedArgs> handler);
    void RemoveSizeChanged(EventHandler<ItemsChangedArgs> handler);
    void AddFlushed(EventHandler<FlagChangedArgs> handler);
    void RemoveFlushed(EventHandler<FlagChangedArgs> handler);
    void AddEnabledChanged(EventHandler<bool> handler);
    void RemoveEnabledChanged(EventHandler<bool> handler);
    void AddErrorRaised(EventHandler<SessionArgs> handler);
    void RemoveErrorRaised(EventHandler<SessionArgs> handler);

    void Open();
    void Close();
    IItem Register(Guid uuid, string name, int? major, int? minor);
    Task<IList<int>> LoadIdsAsync(string name, int major, int minor, TimeSpan measureWindow);
    void Remove(IItem item);
    Task FlushAsync(bool value);
    void SetReadOnly(bool value);
    void Reset();
    void AddTags(IItem item, string[] tags);
    void Pin(IItem item);
    void Unpin(IItem item);
    void Clear();
    void Evict(IItem item);
    void Save(bool registerForBackgroundExecution);
    void Refresh(bool unregisterFromBackgroundExecution);
    bool IsLocked();
    bool IsFull();
}
