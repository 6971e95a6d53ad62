/*
 * Implements IAsyncSideWallet by forwarding each key-based get, set and remove straight to
 * SecureStorage, returning its task or result unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VOSDK;
using Cyrodor.Xamarin.Essentials;

namespace com.cyrodor.wallet.sdk
{
    internal class AsyncSideWalletExtended : IAsyncSideWallet
    {
        public Task<string> getAsync(string key)
        {
            return SecureStorage.GetAsync(key);
        }

        /// <summary>
        /// The one synchronous member: it returns SecureStorage's boolean directly.
        /// </summary>
        public bool remove(string key)
        {
            return SecureStorage.Remove(key);
        }

        public Task setAsync(string key, string value)
        {
            return SecureStorage.SetAsync(key, value);
        }
    }
}
