using System;
using System.Diagnostics;

namespace com.cyrodor.Access
{
    /// <summary>
    /// The one logger behind Logger, Log, Logging, AppLogger, ConsoleLogger, Util.Log and L.g.
    /// </summary>
    public class Logger
    {
        public static readonly Logger Instance = new Logger();

        public void Info(string tag, string msg) => Write("I", tag, msg, null);
        public void Error(string tag, string msg, Exception ex) => Write("E", tag, msg, ex);

        public static void Debug(string tag, string msg) => Instance.Write("D", tag, msg, null);
        public static void d(string tag, string msg, Exception ex = null) => Instance.Write("D", tag, msg, ex);
        public static void i(string tag, string msg) => Instance.Write("I", tag, msg, null);
        public static void e(string tag, string msg, Exception ex = null) => Instance.Write("E", tag, msg, ex);
        public static void f(string tag, string msg) => Instance.Write("F", tag, msg, null);

        private void Write(string level, string tag, string msg, Exception ex)
        {
            Trace.WriteLine($"{DateTime.Now:O} {level} {tag}: {msg}{(ex == null ? "" : " " + ex)}");
        }
    }

    public static class AppLogger
    {
        public static void Info(string tag, string msg) => Logger.Instance.Info(tag, msg);
        public static void Error(string tag, string msg, Exception ex) => Logger.Instance.Error(tag, msg, ex);
    }
}
