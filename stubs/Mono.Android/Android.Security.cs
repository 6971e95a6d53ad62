// Stand-in for Android.Security and Android.Security.Keystore (Mono.Android): the spec of a key that
// the device's AndroidKeyStore is to make, kept as its builder sets it.
namespace Android.Security
{
    public static class KeyChain
    {
    }
}

namespace Android.Security.Keystore
{
    [System.Flags]
    public enum KeyStorePurpose
    {
        Encrypt = 1,
        Decrypt = 2,
    }

    public static class KeyProperties
    {
        public const string KeyAlgorithmAes = "AES";
        public const string BlockModeGcm = "GCM";
        public const string EncryptionPaddingNone = "NoPadding";
    }

    public sealed class KeyGenParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        KeyGenParameterSpec(Builder builder)
        {
            KeystoreAlias = builder.alias;
        }

        public string KeystoreAlias { get; }

        public sealed class Builder : Java.Lang.Object
        {
            internal readonly string alias;

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                alias = keystoreAlias;
            }

            /// <summary>
            /// These setters drop their arguments, and the builder never keeps the purposes, so the
            /// built spec holds only its alias; Android's spec keeps each of them.
            /// </summary>
            public Builder SetBlockModes(params string[] blockModes) => this;

            public Builder SetEncryptionPaddings(params string[] paddings) => this;

            public Builder SetIsStrongBoxBacked(bool isStrongBoxBacked) => this;

            public KeyGenParameterSpec Build() => new KeyGenParameterSpec(this);
        }
    }
}
