/*
 * Exposes log queries to Java through one lazily created instance, with two overloads both
 * exported as get: one takes only a tick range, the other adds a start index and limit. Each
 * overload wraps the Java callback in a one-shot local function before handing it to LogCore.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Reflection;
using Java.Interop;

namespace com.cyrodor.wallet.sdk
{
    [Register("com.cyrodor.wallet.sdk.LogServiceAsyncAndroid")]
    public class LogServiceAsyncAndroid
    : BaseServiceAsyncAndroid
    {
        static LogServiceAsyncAndroid cInstance;

        private LogServiceAsyncAndroid() {
            TAG = this.GetType().Name;
        }

        [Export("getInstance")]
        public static LogServiceAsyncAndroid GetInstance() {
            if (cInstance == null) {
                cInstance = new LogServiceAsyncAndroid();
            }
            return cInstance;
        }

        [Export("get")]
        public void Get(long fromDateTick, long toDateTick, IJavaCallback onResult) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======>");
            bool called = false;

            // The break and the flag make the loop body run at most once, so only the first result
            // is logged and sent to Java; any later call from LogCore is dropped.
            void onGetLog(string result) {
                while (!called) {
                    Log($"<======= {me} SWDK callback ========");
                    called = true;
                    onResult?.Send(result);
                    break;
                }
            }

            // Both values are passed through unchanged. Their unit and whether the range is
            // inclusive are decided by LogCore.
            LogCore.Instance().Get(fromDateTick, toDateTick, onGetLog);
        }

        [Export("get")]
        public void Get(long fromDateTick, long toDateTick, int startIndex, int limit, IJavaCallback onResult) {
            string me = MethodBase.GetCurrentMethod().Name;
            Log($"======== {me} SWDK =======>");
            bool called = false;

            void onGetLog(string result) {
                while (!called) {
                    Log($"<======= {me} SWDK callback ========");
                    called = true;
                    onResult?.Send(result);
                    break;
                }
            }

            // startIndex and limit reach LogCore unchanged alongside the tick range, and the
            // callback has the same one-shot forwarding as the first overload.
            LogCore.Instance().Get(fromDateTick, toDateTick, startIndex, limit, onGetLog);
        }
    }
}
