using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Android.Runtime;
using Android.Security;
using Cyteno.Common.Extensions;
using Cyteno.Core.Shared.Services;
using Java.Security;

namespace Cyteno.Core.Android.Services
{
    /// <summary>
    /// Keeps secrets in SecurityBase.SecureStorage as UTF-8 text (other bytes as Base64 after
    /// BINARY_PREFIX) and, on construction, moves entries from the older keystore file.
    /// </summary>
    public class SecurityDroid : SecurityDroidBase
    {
        #region Class Members
        private const string KEYSTORE_NAME = "cyrodor.keystore";
        // Leads with U+FFFD, which began text saved earlier only where bytes that were not UTF-8
        // had been lost.
        private const string BINARY_PREFIX = "\uFFFDbase64:";

        private static readonly object _synch;
        private static readonly char[] _password;
        #endregion Class Members

        #region Private Members

        private KeyStore _internalStore;
        private KeyStore.PasswordProtection _internalStoreProtectionParameter;
        /// <summary>
        /// Copies each secret-key entry into secure storage, then deletes the file so the move
        /// happens only once. Each alias must hold a secret-key entry.
        /// </summary>
        private void loadKeystore()
        {
            var aliases = _internalStore.Aliases();
            while (aliases.HasMoreElements)
            {
                var alias = aliases.NextElement().ToString();
                var secretKey = _internalStore.GetEntry(alias, _internalStoreProtectionParameter) as KeyStore.SecretKeyEntry;

                var data = secretKey.SecretKey.GetEncoded();
                doSave(alias, data, true);
            }
            //Delete the current, we shoud have migrated everything across.
            CytenoActivity.GetContext().DeleteFile(KEYSTORE_NAME);
        }
        #endregion Private Members

        #region Public Members     
        static SecurityDroid()
        {
            _synch = new object();
            _password = "CYRODOR".ToCharArray();
        }

        public SecurityDroid() : base()
        {
            _internalStore = KeyStore.GetInstance(KeyStore.DefaultType);
            _internalStoreProtectionParameter = new KeyStore.PasswordProtection(_password);

            // The static lock stops instances created at the same time from moving the same file
            // together.
            lock (_synch)
            {
                // When the old file is absent there is nothing to move, and that exception is
                // ignored.
                try
                {
                    using(var stream = CytenoActivity.GetContext().OpenFileInput(KEYSTORE_NAME))
                    {
                        _internalStore.Load(stream, _password);
                        loadKeystore();
                    };
                }
                catch (Java.IO.FileNotFoundException)
                {
                }
            }
        }
        #endregion Public Members     

        #region Instance Members
        #region ISecurityService Implementaion

        protected override byte[] doLoad(string key, bool synchronizable)
        {
            if (SecurityBase.SecureStorage == null)
            {
                throw new Exception("ISecureStorage is not implemented");
            }

            // Waits on the async read; null means no stored entry.
            var value = SecurityBase.SecureStorage?.GetAsync(key).Result;
            
            if (value == null)
            {
                return null;
            }

            // Read back as doSave keeps it: Base64 after BINARY_PREFIX, else UTF-8 text.
            if (value.StartsWith(BINARY_PREFIX, StringComparison.Ordinal))
            {
                return Convert.FromBase64String(value.Substring(BINARY_PREFIX.Length));
            }
            return System.Text.Encoding.UTF8.GetBytes(value);
        }

        protected override bool doRemove(string key)
        {
            if (SecurityBase.SecureStorage == null)
            {
                throw new Exception("ISecureStorage is not implemented");
            }

            SecurityBase.SecureStorage?.Remove(key);
            // Always reports success.
            return true;
        }

        protected override bool doSave(string key, byte[] data, bool synchronizable)
        {
            if (SecurityBase.SecureStorage == null)
            {
                throw new Exception("ISecureStorage is not implemented");
            }

            // Null data is not stored and returns false.
            if (data == null)
            {
                return false;
            }
            
            // Bytes that are not UTF-8, such as raw key bytes, or whose text starts with
            // BINARY_PREFIX are kept as Base64 after it, so a load gives the same bytes back.
            var value = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            if (!data.AsSpan().SequenceEqual(System.Text.Encoding.UTF8.GetBytes(value)) || value.StartsWith(BINARY_PREFIX, StringComparison.Ordinal))
            {
                value = BINARY_PREFIX + Convert.ToBase64String(data);
            }

            // The write is not awaited, so true only means the write was started.
            SecurityBase.SecureStorage?.SetAsync(key, value);

            return true;
        }
        #endregion ISecurityService Implementaion
        #endregion Instance Members
    }
}
