/*
 * Both the instance methods and the static shortcuts forward each call to the matching
 * Cyteno.Core.Logger level, and AppLogger routes through the shared Instance.
 */
using System;

namespace com.cyrodor.Access
{
    /// <summary>
    /// The one logger behind Logger, Log, AppLogger, Util.Log and InfoLog.Write; it
    /// writes through Cyteno.Core's logger, so the messages reach the SDK's log.
    /// </summary>
    public class Logger
    {
        public static readonly Logger Instance = new Logger();

        public void Info(string tag, string msg) => Cyteno.Core.Logger.Info(tag, msg);
        public void Error(string tag, string msg, Exception ex) => Cyteno.Core.Logger.Exception(tag, msg, ex);

        public static void Debug(string tag, string msg) => Cyteno.Core.Logger.Debug(tag, msg);
        /// <summary>
        /// d folds the exception into the message text, since the Debug level takes no exception;
        /// with no exception the message passes through unchanged.
        /// </summary>
        public static void d(string tag, string msg, Exception ex = null) => Cyteno.Core.Logger.Debug(tag, ex == null ? msg : msg + " " + ex);
        public static void i(string tag, string msg) => Cyteno.Core.Logger.Info(tag, msg);
        public static void e(string tag, string msg, Exception ex = null) => Cyteno.Core.Logger.Exception(tag, msg, ex);
        /// <summary>
        /// f logs at Error level without an exception, unlike e.
        /// </summary>
        public static void f(string tag, string msg) => Cyteno.Core.Logger.Error(tag, msg);
    }

    public static class AppLogger
    {
        public static void Info(string tag, string msg) => Logger.Instance.Info(tag, msg);
        public static void Error(string tag, string msg, Exception ex) => Logger.Instance.Error(tag, msg, ex);
    }
}
