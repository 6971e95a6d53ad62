using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The credential core for the async wrapper: answers off the caller's thread; a refresh answers the kept cards first.</summary>
internal class ro
{
    static readonly ro instance = new ro();

    public static ro k() => instance;

    /// <summary>Told a card's id when its images have been downloaded; null stops the event.</summary>
    public Action<string> d
    {
        get => CredentialService.Instance.ImageDownloaded;
        set => CredentialService.Instance.ImageDownloaded = value;
    }

    public void j(bool isRefresh, Action<string> onResult) => Task.Run(() => {
        var credentials = CredentialService.Instance;
        if (isRefresh && credentials.Kept(CredentialService.ActiveUser()) != null)
            onResult(credentials.GetAll(false));
        onResult(credentials.GetAll(isRefresh));
    });
}
