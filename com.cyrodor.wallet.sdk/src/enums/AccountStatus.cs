namespace com.cyrodor.wallet.sdk.enums
{
    /// <summary>Where an account stands with the server; getAccountStatus answers its code.</summary>
    public enum AccountStatus
    {
        NotExisted = 0,
        NotActivated = 1,
        Activated = 2,
    }
}
