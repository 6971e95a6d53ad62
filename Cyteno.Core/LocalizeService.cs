using System.Collections.Generic;
using System.Text.RegularExpressions;
using Cyteno.Core.Localize;

namespace Cyteno.Core.Services
{
    /// <summary>
    /// Translations read from a named file of "name=value" variables and "translate.msg.key[language]=text"
    /// messages; a message may name another as $Msg{key} and a variable as ${name}.
    /// </summary>
    public abstract class LocalizeService : ILocalizeService
    {
        const string MessagePrefix = "translate.msg.";
        readonly Dictionary<string, string> variables = new Dictionary<string, string>();
        readonly Dictionary<string, string> messages = new Dictionary<string, string>();

        public string GetLanguage() => doGetLanguage();

        public string GetLocale() => doGetLocale();

        public void Load(string name)
        {
            foreach (var line in doGetTranslationFile(name).Split('\n')) {
                int equals = line.IndexOf('=');
                if (equals <= 0)
                    continue;
                var key = line.Substring(0, equals).Trim();
                (key.EndsWith("]") ? messages : variables)[key] = line.Substring(equals + 1).Trim();
            }
        }

        /// <summary>The message in the device's language with its references filled in, or the key when there is none.</summary>
        public string Translate(string key) => Translate(key, GetLanguage());

        string Translate(string key, string language)
        {
            if (!messages.TryGetValue(MessagePrefix + key + "[" + language + "]", out var text))
                return key;
            text = Regex.Replace(text, @"\$Msg\{([^}]*)\}", m => Translate(m.Groups[1].Value, language));
            return Regex.Replace(text, @"\$\{([^}]*)\}", m => variables.TryGetValue(m.Groups[1].Value, out var value) ? value : m.Value);
        }

        protected abstract string doGetLanguage();
        protected abstract string doGetLocale();
        protected abstract string doGetTranslationFile(string name);
    }
}
