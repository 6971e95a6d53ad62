/*
 * Reads a device profile from a JSON object (three numeric coefficients, OS, manufacturer, model,
 * version, build number and a default flag) and scores how closely it fits a device. The score
 * climbs through OS, manufacturer, model and version in that order, stopping at the first miss, so
 * it runs from 0 to 4. The parameterless MatchScore scores against CoreUtils.DeviceInfo.Instance()
 * once and keeps the result for the life of the object.
 */
using System;
using System;
using com.cyrodor.Access.CoreUtils;
using System.Globalization;
using com.cyrodor.Access.Models;
using Newtonsoft.Json.Linq;


namespace com.cyrodor.Access.Models
{
    public class DeviceModel
    {
        public const string BUILD_NUMBER_KEY = "build_number";
        public const string COEFFICIENT1_KEY = "coefficient1";
        public const string COEFFICIENT2_KEY = "coefficient2";
        public const string COEFFICIENT3_KEY = "coefficient3";
        public const string DEFAULT_KEY = "default";
        public const string MANUFACTURER_KEY = "manufacturer";
        public const string MODEL_KEY = "model";
        public const string MODELS_KEY = "models";
        public const string OS_KEY = "os";
        public const string VERSION_KEY = "version";
        private String buildNumber;
        private double coefficient1;
        private double coefficient2;
        private double coefficient3;
        private bool iDefault;
        private String manufacturer;
        /// <summary>
        /// -1 marks the score as not yet computed; real scores are 0 to 4, so it cannot be mistaken
        /// for one.
        /// </summary>
        private int iMatchScore = -1;
        private String model;
        private String oS;
        private String version;

        public DeviceModel(JObject jObject)
        {
            
            // The invariant culture makes textual numbers parse with a dot as the decimal
            // separator whatever the machine's locale.
            Coefficient1 = Convert.ToDouble(jObject.Opt(COEFFICIENT1_KEY,0),CultureInfo.InvariantCulture);
            Coefficient2 = Convert.ToDouble(jObject.Opt(COEFFICIENT2_KEY,0),CultureInfo.InvariantCulture);
            Coefficient3 = Convert.ToDouble(jObject.Opt(COEFFICIENT3_KEY,0), CultureInfo.InvariantCulture);
            Version = jObject.Opt(VERSION_KEY);
            BuildNumber = jObject.Opt(BUILD_NUMBER_KEY);
            Model = jObject.Opt(MODEL_KEY);
            Manufacturer = jObject.Opt(MANUFACTURER_KEY);
            OS = jObject.Opt(OS_KEY);
            Default = jObject.Opt(DEFAULT_KEY, false);
        }

        public String BuildNumber
        {
            get { return this.buildNumber; }
            private set { this.buildNumber = value; }
        }

        public double Coefficient1
        {
            get { return this.coefficient1; }
            private set { this.coefficient1 = value; }
        }

        public double Coefficient2
        {
            get { return this.coefficient2; }
            private set { this.coefficient2 = value; }
        }

        public double Coefficient3
        {
            get { return this.coefficient3; }
            private set { this.coefficient3 = value; }
        }

        public bool Default
        {
            get { return this.iDefault; }
            private set { this.iDefault = value; }
        }

        public String Manufacturer
        {
            get { return this.manufacturer; }
            private set { this.manufacturer = value; }
        }

        public String Model
        {
            get { return this.model; }
            private set { this.model = value; }
        }

        public String OS
        {
            get { return this.oS; }
            private set { this.oS = value; }
        }

        public String Version
        {
            get { return this.version; }
            private set { this.version = value; }
        }

        public int MatchScore()
        {
            // After the first call the cached value is returned, so later changes to the current
            // device are not seen by this instance.
            if (iMatchScore == -1)
            {
                this.iMatchScore = MatchScore(CoreUtils.DeviceInfo.Instance());
            }

            return this.iMatchScore;
        }

        /// <summary>
        /// Unlike the parameterless overload, this one neither reads nor writes the cached score.
        /// </summary>
        public int MatchScore(CoreUtils.DeviceInfo deviceInfo)
        {
            var matchScore = 0;

            // OS and manufacturer are prefix checks: a profile OS of "win" matches a device OS of
            // "Windows".
            if (deviceInfo.OS.StartsWith(OS, StringComparison.OrdinalIgnoreCase))
                matchScore = 1;

            // Requiring the previous level makes each level count only if all earlier ones
            // matched. If OS and model match but manufacturer does not, the score is 1 and the
            // model is never compared.
            if (matchScore == 1 && deviceInfo.Manufacturer.StartsWith(Manufacturer, StringComparison.OrdinalIgnoreCase))
                matchScore = 2;

            // Model and version must match exactly, ignoring case.
            if (matchScore == 2 && deviceInfo.Model.Equals(Model, StringComparison.OrdinalIgnoreCase))
                matchScore = 3;

            if (matchScore == 3 && deviceInfo.Version.Equals(Version, StringComparison.OrdinalIgnoreCase))
                matchScore = 4;

            return matchScore;
        }
    }
}
