// Stand-in for Javax.Crypto and Javax.Crypto.Spec (Mono.Android): keys and AES-GCM through .NET's
// cryptography; a key generated for the AndroidKeyStore is kept in the device's store.
using System;
using System.Security.Cryptography;
using Java.Security;
using Java.Security.Spec;

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
    }

    public sealed class KeyGenerator : Java.Lang.Object
    {
        readonly string algorithm;
        readonly string provider;
        IAlgorithmParameterSpec spec;

        KeyGenerator(string algorithm, string provider)
        {
            this.algorithm = algorithm;
            this.provider = provider;
        }

        public static KeyGenerator GetInstance(string algorithm, string provider) => new KeyGenerator(algorithm, provider);

        public void Init(IAlgorithmParameterSpec @params) => spec = @params;

        public ISecretKey GenerateKey()
        {
            var key = new Spec.SecretKeySpec(RandomNumberGenerator.GetBytes(32), algorithm);
            if (provider == "AndroidKeyStore")
                KeyStore.Keep(((Android.Security.Keystore.KeyGenParameterSpec) spec).KeystoreAlias, key);
            return key;
        }
    }

    /// <summary>AES/GCM/NoPadding: the output is the cipher text followed by the 128-bit tag.</summary>
    public sealed class Cipher : Java.Lang.Object
    {
        CipherMode mode;
        byte[] key;
        byte[] iv;

        Cipher() { }

        /// <summary>
        /// The transformation is ignored: any name gives AES/GCM, where Java throws
        /// NoSuchAlgorithmException for an unknown one.
        /// </summary>
        public static Cipher GetInstance(string transformation) => new Cipher();

        /// <summary>
        /// Java refuses GCM decryption without parameters; here decrypt mode also gets a fresh
        /// random 12-byte IV.
        /// </summary>
        public void Init(CipherMode opmode, IKey key) => Init(opmode, key, new Spec.GCMParameterSpec(128, RandomNumberGenerator.GetBytes(12)));

        public void Init(CipherMode opmode, IKey key, IAlgorithmParameterSpec @params)
        {
            mode = opmode;
            this.key = key.GetEncoded();
            iv = ((Spec.GCMParameterSpec) @params).GetIV();
        }

        public byte[] GetIV() => (byte[]) iv.Clone();

        public byte[] DoFinal(byte[] input)
        {
            using var aes = new AesGcm(key, 16);
            if (mode == CipherMode.EncryptMode) {
                var output = new byte[input.Length + 16];
                aes.Encrypt(iv, input, output.AsSpan(0, input.Length), output.AsSpan(input.Length));
                return output;
            }
            var plain = new byte[input.Length - 16];
            try {
                aes.Decrypt(iv, input.AsSpan(0, plain.Length), input.AsSpan(plain.Length), plain);
            } catch (CryptographicException e) {
                throw new AEADBadTagException(e.Message);
            }
            return plain;
        }
    }

    public class AEADBadTagException : Java.Lang.Exception
    {
        public AEADBadTagException(string message) : base(message) { }
    }

    public interface ISecretKey : Java.Security.IKey
    {
    }
}

namespace Javax.Crypto.Spec
{
    public class GCMParameterSpec : Java.Lang.Object, IAlgorithmParameterSpec
    {
        readonly byte[] iv;

        /// <summary>
        /// tLen is ignored: the tag is always 128 bits, where Java honours the length asked for.
        /// </summary>
        public GCMParameterSpec(int tLen, byte[] src) { iv = (byte[]) src.Clone(); }

        public byte[] GetIV() => (byte[]) iv.Clone();
    }

    public class SecretKeySpec : Java.Lang.Object, ISecretKey
    {
        readonly byte[] key;

        public SecretKeySpec(byte[] key, string algorithm)
        {
            this.key = (byte[]) key.Clone();
            Algorithm = algorithm;
        }

        public string Algorithm { get; }

        public string Format => "RAW";

        public byte[] GetEncoded() => (byte[]) key.Clone();
    }
}
