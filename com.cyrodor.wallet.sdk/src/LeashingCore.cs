using System;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The leashing core for the async wrapper: Start() starts and Stop() stops opening doors by themselves
/// (each false when it already was so); the watcher itself is a LeashingWatcher.</summary>
internal abstract class LeashingCore
{
    public static LeashingCore Instance() => LeashingWatcher.instance;

    public abstract bool Start();

    public abstract bool Stop();
}

/// <summary>Opened hears the credential's id of each door opened.</summary>
internal sealed class LeashingWatcher : LeashingCore
{
    internal static readonly LeashingWatcher instance = new LeashingWatcher();

    public Action<string> Opened
    {
        get => ScanningService.Instance.LeashingOpened;
        set => ScanningService.Instance.LeashingOpened = value;
    }

    public override bool Start() => ScanningService.Instance.Leash(true);

    public override bool Stop() => ScanningService.Instance.Leash(false);
}
