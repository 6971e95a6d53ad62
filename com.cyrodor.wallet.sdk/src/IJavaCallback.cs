namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// The Java app's callback: the async wrappers send their results through it.
    /// </summary>
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.IJavaCallback", DoNotGenerateAcw = true)]
    public interface IJavaCallback
    {
        [Java.Interop.Export("send")]
        void Send(string text);
    }
}
