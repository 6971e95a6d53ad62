using Java.Interop;
using static com.cyrodor.wallet.sdk.lib.Services.LogService;

namespace com.cyrodor.wallet.sdk
{
    /// <summary>
    /// The Java class name keeps the Android suffix, as this file's name LogServiceAndroid.cs does.
    /// </summary>
    [Android.Runtime.Register("com.cyrodor.wallet.sdk.LogServiceAndroid")]
    public class LogServiceAndroid : BaseServiceAndroid
    {
        /// <summary>
        /// One shared instance per process, created lazily.
        /// </summary>
        private static LogServiceAndroid Current;

        private LogServiceAndroid()
        {
            TAG = GetType().Name;
        }

        [Export("getInstance")]
        public static LogServiceAndroid GetInstance()
        {
            if (Current == null)
            {
                Current = new LogServiceAndroid();
            }
            return Current;
        }

        /// <summary>
        /// Get all logs (sdk, server)
        /// </summary>
        /// <param name="fromDateTick">The start date (ticks from 1970)</param>
        /// <param name="toDateTick">The end date (ticks from 1970)</param>
        /// <returns>List of log (remote and local logs)</returns>
        [Export("get")]
        public string Get(long fromDateTick, long toDateTick)
        {
            // Both bounds are passed through as given; this method does not check their order or
            // range.
            return Instance.Get(fromDateTick, toDateTick);
        }

        /// <summary>
        /// Get all logs (sdk, server)
        /// </summary>
        /// <param name="fromDateTick">The start date (ticks from 1970)</param>
        /// <param name="toDateTick">The end date (ticks from 1970)</param>
        /// <returns>List of log (remote and local logs)</returns>
        [Export("get")]
        public string Get(long fromDateTick, long toDateTick, int startIndex, int limit)
        {
            // This overload adds paging: startIndex and limit go to the library unchanged, so an
            // out-of-range page is handled there.
            return Instance.Get(fromDateTick, toDateTick, startIndex, limit);
        }
    }
}
