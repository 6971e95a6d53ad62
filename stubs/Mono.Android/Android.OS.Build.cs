// Stand-in for Android.OS.Build (Mono.Android): the stand-in device describes the machine it runs on,
// as an Android 13 (API 33) phone.
using System;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Tiramisu = 33,
    }

    public static class Build
    {
        public static string Manufacturer => Environment.OSVersion.Platform.ToString();

        public static string Model => Environment.MachineName;

        public static class VERSION
        {
            public static string Release => "13";

            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}
