// Stand-in for Android.Text.Format (Mono.Android): the clock style follows the locale of the context.
using System.Globalization;
using Android.Content;

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        public static bool Is24HourFormat(Context context)
        {
            var locale = context.Resources.Configuration.Locale;
            var culture = CultureInfo.GetCultureInfo(locale.Country == "" ? locale.Language : locale.Language + "-" + locale.Country);
            return !culture.DateTimeFormat.ShortTimePattern.Contains('h');
        }
    }
}
