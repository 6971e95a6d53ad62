using System;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The leashing watcher for the async wrapper: k() starts and l() stops opening doors by themselves
/// (each false when it already was so); the watcher itself is an rq.</summary>
internal abstract class rs
{
    public static rs j() => rq.instance;

    public abstract bool k();

    public abstract bool l();
}

/// <summary>b hears the credential's id of each door opened.</summary>
internal sealed class rq : rs
{
    internal static readonly rq instance = new rq();

    public Action<string> b
    {
        get => ScanningService.Instance.LeashingOpened;
        set => ScanningService.Instance.LeashingOpened = value;
    }

    public override bool k() => ScanningService.Instance.Leash(true);

    public override bool l() => ScanningService.Instance.Leash(false);
}
