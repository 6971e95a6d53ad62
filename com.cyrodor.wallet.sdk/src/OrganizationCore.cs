using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

/// <summary>The organization core for the async wrapper: each call runs off the caller's thread and answers through its callback.</summary>
internal class ru
{
    static readonly ru instance = new ru();

    public static ru j() => instance;

    public void j(string accountId, Action<string> onResult) => Task.Run(() => onResult(OrganizationService.Instance.GetAllByAccount(accountId)));

    /// <summary>Null stops the event.</summary>
    public void j(Action<string> onLogoDownloaded) => OrganizationService.Instance.LogoDownloaded = onLogoDownloaded;

    public void j(string accountId, string orgId, bool isAccept, Action<string> onResult) => Task.Run(() => onResult(OrganizationService.Instance.SetInvitation(accountId, orgId, isAccept)));
}
