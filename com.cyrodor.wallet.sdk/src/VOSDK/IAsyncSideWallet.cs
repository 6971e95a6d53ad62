using System.Threading.Tasks;

namespace VOSDK
{
    /// <summary>
    /// The wallet's key/value store.
    /// </summary>
    public interface IAsyncSideWallet
    {
        Task<string> getAsync(string key);

        bool remove(string key);

        Task setAsync(string key, string value);
    }
}
