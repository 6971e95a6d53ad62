namespace com.cyrodor.wallet.sdk.enums
{
    /// <summary>The answer to a passcode check (verifyPasscode), as its code.</summary>
    public enum ValidatePasswordStatus
    {
        Valid = 0,
        Invalid = 1,
        NotSet = 2,
    }
}
