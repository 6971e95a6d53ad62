/*
 * Android side of the localization service. Language and country codes come from the locale in the
 * app's current resource configuration, and translation files are read whole as text from the APK
 * assets.
 */
using System.IO;
using Cyteno.Core.Services;

namespace Cyteno.Core.Android.Services
{
    public class LocalizeServiceAndroid : LocalizeService
    {
        public LocalizeServiceAndroid()
        {
        }

        protected override string doGetLanguage() => CytenoActivity.GetContext().Resources.Configuration.Locale.Language;

        protected override string doGetLocale() => CytenoActivity.GetContext().Resources.Configuration.Locale.Country;

        protected override string doGetTranslationFile(string name)
        {
            string text;
            using (StreamReader streamReader = new StreamReader(CytenoActivity.GetContext().Assets.Open(name)))
            {
                text = streamReader.ReadToEnd();
            }
            return text;
        }
    }
}
