using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The organization core for the async wrapper: each call runs off the caller's thread and answers through its callback.</summary>
internal class OrganizationCore
{
    static readonly OrganizationCore instance = new OrganizationCore();

    public static OrganizationCore Instance() => instance;

    public void GetAllByAccount(string accountId, Action<string> onResult) => Task.Run(() => onResult(OrganizationService.Instance.GetAllByAccount(accountId)));

    /// <summary>Null stops the event.</summary>
    public void SetLogoDownloaded(Action<string> onLogoDownloaded) => OrganizationService.Instance.LogoDownloaded = onLogoDownloaded;

    public void SetInvitation(string accountId, string orgId, bool isAccept, Action<string> onResult) => Task.Run(() => onResult(OrganizationService.Instance.SetInvitation(accountId, orgId, isAccept)));
}
