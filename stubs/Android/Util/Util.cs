// Stand-in of Android.Util (Mono.Android): the log, the screen metrics and the runtime exception.
using System;
using Android.StandIn;

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
    }

    public static class Log
    {
        static int Escribir(string nivel, string tag, string msg)
        {
            Phone.Actual?.Anotar("log " + nivel + "/" + tag + ": " + msg);
            // Always 0 here, where Android's Log methods return the number of bytes written.
            return 0;
        }

        public static int Info(string tag, string msg) => Escribir("I", tag, msg);

        public static int Error(string tag, string msg) => Escribir("E", tag, msg);
    }

    /// <summary>A 1080 x 2160 phone screen at 420 dpi.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2160;
        public float Density { get; set; } = 2.625f;
    }

    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException() { }
        public AndroidRuntimeException(string message) : base(message) { }
    }
}
