// Stand-in for Java.Security (Mono.Android): a KeyStore holds its entries in memory and is stored to a
// stream encrypted for real (AES-GCM under a PBKDF2 key from the store password); a wrong password fails the load.
// The device's "AndroidKeyStore" is one store kept in the device folder, sealed with the device's own secret.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Java.Util;
using Javax.Crypto;
using Javax.Crypto.Spec;

namespace Java.Security
{
    public interface IKey : Android.Runtime.IJavaObject
    {
        string Algorithm { get; }

        string Format { get; }

        byte[] GetEncoded();
    }

    public class KeyStore : Java.Lang.Object
    {
        static readonly KeyStore android = new KeyStore { path = System.IO.Path.Combine(Android.Content.Context.Root, "keystore") };
        static readonly char[] deviceSecret = Android.OS.Build.Model.ToCharArray();
        readonly Dictionary<string, IEntry> entries = new Dictionary<string, IEntry>();
        string path;

        KeyStore() { }

        public static string DefaultType => "BKS";

        /// <summary>
        /// Java throws a KeyStoreException for a type it has no provider for; this stub gives any
        /// other type a new empty in-memory store, and every call for AndroidKeyStore gets the same
        /// shared store.
        /// </summary>
        public static KeyStore GetInstance(string type) => type == "AndroidKeyStore" ? android : new KeyStore();

        /// <summary>A null stream makes an empty store, or loads the device's keys.</summary>
        public void Load(Stream stream, char[] password)
        {
            entries.Clear();
            if (stream == null && path != null && File.Exists(path)) {
                using var stored = File.OpenRead(path);
                Load(stored, deviceSecret);
                return;
            }
            if (stream == null)
                return;
            var file = new MemoryStream();
            stream.CopyTo(file);
            var bytes = file.ToArray();
            if (bytes.Length < 44)
                throw new Java.IO.IOException("Keystore format error");
            var plain = new byte[bytes.Length - 44];
            try {
                using var aes = new AesGcm(Key(password, bytes[..16]), 16);
                aes.Decrypt(bytes[16..28], bytes[44..], bytes[28..44], plain);
            } catch (Exception e) when (e is CryptographicException || e is ArgumentException) {
                throw new Java.IO.IOException("Keystore was tampered with, or password was incorrect");
            }
            using var reader = new BinaryReader(new MemoryStream(plain));
            for (int n = reader.ReadInt32(); n > 0; n--) {
                var alias = reader.ReadString();
                var algorithm = reader.ReadString();
                entries[alias] = new SecretKeyEntry(new SecretKeySpec(reader.ReadBytes(reader.ReadInt32()), algorithm));
            }
        }

        public void Store(Stream stream, char[] password)
        {
            var plain = new MemoryStream();
            using (var writer = new BinaryWriter(plain, Encoding.UTF8, true)) {
                var keys = entries.Where(e => e.Value is SecretKeyEntry).ToList();
                writer.Write(keys.Count);
                foreach (var (alias, entry) in keys) {
                    var key = ((SecretKeyEntry) entry).SecretKey;
                    writer.Write(alias);
                    writer.Write(key.Algorithm);
                    writer.Write(key.GetEncoded().Length);
                    writer.Write(key.GetEncoded());
                }
            }
            var salt = RandomNumberGenerator.GetBytes(16);
            var nonce = RandomNumberGenerator.GetBytes(12);
            var tag = new byte[16];
            var cipher = new byte[plain.Length];
            using (var aes = new AesGcm(Key(password, salt), 16))
                aes.Encrypt(nonce, plain.ToArray(), cipher, tag);
            foreach (var part in new[] { salt, nonce, tag, cipher })
                stream.Write(part);
        }

        public IEnumeration Aliases() => new Enumeration(entries.Keys.ToList());

        /// <summary>
        /// Java throws a KeyStoreException on a store that was never loaded; this stub answers at
        /// any time and ignores the protection parameter.
        /// </summary>
        public IEntry GetEntry(string alias, IProtectionParameter protParam) => entries.TryGetValue(alias, out var entry) ? entry : null;

        /// <summary>
        /// On the real AndroidKeyStore, setEntry keeps the key on the device; here only memory
        /// changes, so the next Load of the device's store drops the entry unless Keep wrote it.
        /// </summary>
        public void SetEntry(string alias, IEntry entry, IProtectionParameter protParam) => entries[alias] = entry;

        public IKey GetKey(string alias, char[] password) => (GetEntry(alias, null) as SecretKeyEntry)?.SecretKey;

        /// <summary>A key the device made: kept in the device's store.</summary>
        internal static void Keep(string alias, ISecretKey key)
        {
            android.Load(null, null);
            android.SetEntry(alias, new SecretKeyEntry(key), null);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(android.path));
            using var file = File.Create(android.path);
            android.Store(file, deviceSecret);
        }

        static byte[] Key(char[] password, byte[] salt) => Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, 10000, HashAlgorithmName.SHA256, 32);

        public interface IEntry : Android.Runtime.IJavaObject
        {
        }

        public interface IProtectionParameter : Android.Runtime.IJavaObject
        {
        }

        public class PasswordProtection : Java.Lang.Object, IProtectionParameter
        {
            public PasswordProtection(char[] password) { }
        }

        public sealed class SecretKeyEntry : Java.Lang.Object, IEntry
        {
            public SecretKeyEntry(ISecretKey secretKey) { SecretKey = secretKey; }

            public ISecretKey SecretKey { get; }
        }

        sealed class Enumeration : Java.Lang.Object, IEnumeration
        {
            readonly Queue<string> aliases;

            public Enumeration(IEnumerable<string> aliases) { this.aliases = new Queue<string>(aliases); }

            public bool HasMoreElements => aliases.Count > 0;

            public Java.Lang.Object NextElement() => new Alias(aliases.Dequeue());
        }

        sealed class Alias : Java.Lang.Object
        {
            readonly string name;

            public Alias(string name) { this.name = name; }

            public override string ToString() => name;
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec : Android.Runtime.IJavaObject
    {
    }
}
