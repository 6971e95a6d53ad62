/*
 * Runs LogService queries for a tick range on a pool task and passes the JSON result to onResult.
 * The second overload adds paging by start index and limit, and the service builds both answers.
 */
using System;
using System.Threading.Tasks;
using com.cyrodor.wallet.sdk.lib.Services;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>The log queries answered through a callback, off the caller's thread.</summary>
    public class LogCore
    {
        static readonly LogCore instance = new LogCore();

        public static LogCore Instance() => instance;

        public void Get(long fromDateTick, long toDateTick, Action<string> onResult)
            => Task.Run(() => onResult(LogService.Instance.Get(fromDateTick, toDateTick)));

        public void Get(long fromDateTick, long toDateTick, int startIndex, int limit, Action<string> onResult)
            => Task.Run(() => onResult(LogService.Instance.Get(fromDateTick, toDateTick, startIndex, limit)));
    }
}
