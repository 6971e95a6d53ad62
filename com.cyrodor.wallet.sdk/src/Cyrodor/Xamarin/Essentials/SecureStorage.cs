using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Security.Keystore;
using Cyteno.Core.Shared.Services;
using Java.Security;
using Javax.Crypto;
using Javax.Crypto.Spec;

namespace Cyrodor.Xamarin.Essentials
{
    /// <summary>
    /// The device's secure storage: each value is encrypted (AES-GCM) with a key that the Android
    /// keystore makes and keeps, and written to the app's files. The host may ask for a StrongBox
    /// key when the key is made.
    /// </summary>
    public class SecureStorage : ISecureStorage
    {
        const string Alias = "cyrodor.essentials.securestorage";
        static readonly object locker = new object();

        public static Action<KeyGenParameterSpec.Builder> TrySetStrongBoxForBuilderAction { get; set; }

        /// <summary>Reads the value before it returns, so the task is already complete.</summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(Get(key));

        /// <summary>Writes the value before it returns, so a GetAsync right after reads it back.</summary>
        public static Task SetAsync(string key, string value)
        {
            Set(key, value);
            return Task.CompletedTask;
        }

        static string Get(string key)
        {
            lock (locker) {
                var path = PathOf(key);
                if (!File.Exists(path))
                    return null;
                var stored = File.ReadAllBytes(path);
                var cipher = Cipher.GetInstance("AES/GCM/NoPadding");
                cipher.Init(CipherMode.DecryptMode, Key(), new GCMParameterSpec(128, stored.Take(12).ToArray()));
                try {
                    return Encoding.UTF8.GetString(cipher.DoFinal(stored.Skip(12).ToArray()));
                } catch (AEADBadTagException) {
                    // Sealed with a key the keystore no longer has: the value is lost.
                    File.Delete(path);
                    return null;
                }
            }
        }

        static void Set(string key, string value)
        {
            lock (locker) {
                var cipher = Cipher.GetInstance("AES/GCM/NoPadding");
                cipher.Init(CipherMode.EncryptMode, Key());
                var path = PathOf(key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, cipher.GetIV().Concat(cipher.DoFinal(Encoding.UTF8.GetBytes(value))).ToArray());
            }
        }

        public static bool Remove(string key)
        {
            lock (locker) {
                var path = PathOf(key);
                if (!File.Exists(path))
                    return false;
                File.Delete(path);
                return true;
            }
        }

        Task<string> ISecureStorage.GetAsync(string key) => GetAsync(key);

        Task ISecureStorage.SetAsync(string key, string value) => SetAsync(key, value);

        bool ISecureStorage.Remove(string key) => Remove(key);

        static IKey Key()
        {
            var store = KeyStore.GetInstance("AndroidKeyStore");
            store.Load(null, null);
            var key = store.GetKey(Alias, null);
            if (key != null)
                return key;
            var builder = new KeyGenParameterSpec.Builder(Alias, KeyStorePurpose.Encrypt | KeyStorePurpose.Decrypt)
                .SetBlockModes(KeyProperties.BlockModeGcm)
                .SetEncryptionPaddings(KeyProperties.EncryptionPaddingNone);
            TrySetStrongBoxForBuilderAction?.Invoke(builder);
            var generator = KeyGenerator.GetInstance(KeyProperties.KeyAlgorithmAes, "AndroidKeyStore");
            generator.Init(builder.Build());
            return generator.GenerateKey();
        }

        static string PathOf(string key)
            => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "securestorage", Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(key))));
    }
}
