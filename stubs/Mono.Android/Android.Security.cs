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
            Purposes = builder.purposes;
            IsStrongBoxBacked = builder.strongBox;
        }

        public string KeystoreAlias { get; }
        public KeyStorePurpose Purposes { get; }
        public bool IsStrongBoxBacked { get; }

        public sealed class Builder : Java.Lang.Object
        {
            internal readonly string alias;
            internal readonly KeyStorePurpose purposes;
            internal bool strongBox;

            public Builder(string keystoreAlias, KeyStorePurpose purposes)
            {
                alias = keystoreAlias;
                this.purposes = purposes;
            }

            public Builder SetBlockModes(params string[] blockModes) => this;

            public Builder SetEncryptionPaddings(params string[] paddings) => this;

            public Builder SetIsStrongBoxBacked(bool isStrongBoxBacked)
            {
                strongBox = isStrongBoxBacked;
                return this;
            }

            public KeyGenParameterSpec Build() => new KeyGenParameterSpec(this);
        }
    }
}
