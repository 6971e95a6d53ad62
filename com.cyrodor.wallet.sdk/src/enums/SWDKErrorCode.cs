namespace com.cyrodor.wallet.sdk.enums
{
    /// <summary>
    /// The codes of the SDK's answers; an error envelope carries one as its Error.Code.
    /// </summary>
    public enum SWDKErrorCode
    {
        Success = 0,
        NotInitialized = 1,
        InvalidParameter = 2,
        NetworkError = 3,
        ServerError = 4,
        Unauthorized = 5,
        NoSession = 6,
        WrongPasscode = 7,
        NotPermitted = 8,
        InvalidCredential = 9,
        DoorNotOpened = 10,
    }
}
