using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The credential core for the async wrapper: answers off the caller's thread; a refresh answers the kept cards first.</summary>
internal class CredentialCore
{
    static readonly CredentialCore instance = new CredentialCore();

    public static CredentialCore Instance() => instance;

    /// <summary>Told a card's id when its images have been downloaded; null stops the event.</summary>
    public Action<string> ImageDownloaded
    {
        get => CredentialService.Instance.ImageDownloaded;
        set => CredentialService.Instance.ImageDownloaded = value;
    }

    public void GetAll(bool isRefresh, Action<string> onResult) => Task.Run(() => {
        var credentials = CredentialService.Instance;
        if (isRefresh && credentials.Kept(CredentialService.ActiveUser()) != null)
            onResult(credentials.GetAll(false));
        onResult(credentials.GetAll(isRefresh));
    });
}
