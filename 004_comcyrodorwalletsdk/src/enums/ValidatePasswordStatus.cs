namespace com.cyrodor.wallet.sdk.enums
{
    public enum ValidatePasswordStatus
    {
    }
}
