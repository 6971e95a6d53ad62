/*
 * Filters log messages against a static threshold and hands the ones that pass to whatever
 * ILogService DependencyService has registered, looking it up again on every write. LogService is
 * one such writer: it maps the four levels onto an NLog logger.
 */
using System.Runtime.CompilerServices;
using Cyteno.Core.Log;
using Xamarin.Forms;

namespace Cyteno.Core
{
    /// <summary>The static log: messages at or above the level set go to the registered ILogService.</summary>
    public class Logger
    {
        /// <summary>
        /// Debug is the lowest level, so every message passes until SetLogLevel raises the
        /// threshold.
        /// </summary>
        static LogLevel level = LogLevel.Debug;

        /// <summary>
        /// Protected, so Cyteno.Core.Log.Logger can derive from this class while no instance can be
        /// made from outside.
        /// </summary>
        protected Logger() { }

        public static void SetLogLevel(LogLevel value) => level = value;

        public static void Debug(string tag, string message) => Write(LogLevel.Debug, tag, message, null);

        public static void Info(string tag, string message) => Write(LogLevel.Information, tag, message, null);

        public static void Warning(string tag, string message) => Write(LogLevel.Warning, tag, message, null);

        public static void Error(string tag, string message) => Write(LogLevel.Error, tag, message, null);

        public static void Exception(string tag, string message, System.Exception exception) => Write(LogLevel.Error, tag, message, exception);

        static void Write(LogLevel at, string tag, string message, System.Exception exception)
        {
            // Example: with the level set to Warning, Info is dropped because Information is below
            // Warning, while Error passes. With no ILogService registered, the ?. turns the write
            // into a no-op.
            if (at >= level)
                DependencyService.Get<ILogService>()?.Write(at, tag, message, exception);
        }
    }

    /// <summary>Writes to an NLog logger.</summary>
    public class LogService : Shared.ILogService
    {
        readonly global::NLog.Logger logger;

        public LogService(global::NLog.Logger logger) { this.logger = logger; }

        public void Write(LogLevel level, string tag, string message, System.Exception exception = null)
        {
            // Error is the starting value, so LogLevel.Error and any value the switch does not
            // list map to NLog's Error.
            var nlogLevel = global::NLog.LogLevel.Error;
            switch (level) {
                case LogLevel.Debug:
                    nlogLevel = global::NLog.LogLevel.Debug;
                    break;
                case LogLevel.Information:
                    nlogLevel = global::NLog.LogLevel.Info;
                    break;
                case LogLevel.Warning:
                    nlogLevel = global::NLog.LogLevel.Warn;
                    break;
            }
            // Tag and message are joined as "tag: message", so tag "Http" with message "--> GET"
            // logs "Http: --> GET"; exception may be null.
            logger.Log(nlogLevel, exception, "{0}: {1}", tag, message);
        }
    }
}

namespace Cyteno.Core.Shared
{
    public interface ILogService : Cyteno.Core.Log.ILogService
    {
    }
}

namespace Cyteno.Core.Default.Share.NLog
{
    /// <summary>A platform's factory of loggers named after the calling file.</summary>
    public abstract class NLogManagerBase
    {
        /// <summary>
        /// When the caller leaves out the argument, C# fills in the path of the calling source
        /// file.
        /// </summary>
        public abstract Cyteno.Core.Shared.ILogService GetLogger([CallerFilePath] string callerFilePath = "");

        public abstract bool ForceCreateLogDir(string path);
    }
}

namespace Cyteno.Core.Utils
{
    public static class Debug
    {
        public static void Warning(string tag, string message) => Logger.Warning(tag, message);

        public static void Error(string tag, string message, System.Exception exception) => Logger.Exception(tag, message, exception);
    }
}
