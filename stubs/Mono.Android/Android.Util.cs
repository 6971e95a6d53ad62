// Stand-in for Android.Util (Mono.Android): the log goes to the process's standard error.
using System;

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Android returns bytes written; this returns the line's character count.
        /// </summary>
        public static int Error(string tag, string msg)
        {
            var line = $"E/{tag}: {msg}";
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message) { }
    }
}
