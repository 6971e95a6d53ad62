// Stand-in for Android.Security and Android.Security.Keystore (Mono.Android): only imported by the code so far.
namespace Android.Security
{
    public static class KeyChain
    {
    }
}

namespace Android.Security.Keystore
{
    public sealed class KeyGenParameterSpec : Java.Lang.Object
    {
    }
}
