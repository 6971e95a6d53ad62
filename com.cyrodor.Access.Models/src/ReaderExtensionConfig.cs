/*
 * Reads a reader's extension settings from JSON: an original step string and a list of extension
 * step strings. fieldMap adds both server keys to Base's map, and parseCustom builds the step list
 * element by element from the JSON array before deferring to the base hook for every key.
 */
using com.cyrodor.Access.CoreUtils;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class ReaderExtensionConfig : Base
    {
        protected string ORIGINAL_STEP_API = "ORIGINAL_STEP";
        protected string EXTENSION_STEPS_API = "EXTENSION_STEPS";
        /// <summary>
        /// parseCustom has no branch for ORIGINAL_STEP, so OriginalStep relies on its field map
        /// entry.
        /// </summary>
        private string strOringalStep;
        private IList<string> strListExtensionSteps;
        public string OriginalStep { get { return this.strOringalStep; } set { this.strOringalStep = value; } }
        public IList<string> ExtensionSteps { get { return this.strListExtensionSteps; } set { this.strListExtensionSteps = value; } }

        public ReaderExtensionConfig()
        {

        }

        public ReaderExtensionConfig(JObject json)
        {
            this.Parse(json);
        }

        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> fMap = base.fieldMap();
            fMap[this.ORIGINAL_STEP_API] = "OriginalStep";
            fMap[this.EXTENSION_STEPS_API] = "ExtensionSteps";
            return fMap;
        }

        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            int iter;
            JArray valueJArray;
            if (serverKey == this.EXTENSION_STEPS_API)
            {
                // Falls back to default(JArray) when the key is missing, so the loop below needs a
                // non-null value.
                valueJArray = jObj.OptJSONArray(serverKey, default(JArray));
                // Each call for this key replaces the list with a new one, discarding any earlier
                // entries.
                this.ExtensionSteps = new List<string>();
                for (iter = 0; iter < valueJArray.Length(); iter++)
                {
                    // Every element's ToString result is stored, so non-string entries are kept in
                    // text form rather than rejected.
                    this.ExtensionSteps.Add(valueJArray.Opt(iter).ToString());
                }
            }
            return base.parseCustom(serverKey, jObj);
        }
    }
}
