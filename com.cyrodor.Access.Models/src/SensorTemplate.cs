/*
 * Holds a sensor template's key, name and description, and extends the base field map so that the
 * JSON keys SENSOR_CONF_TEMPLATE_KEY, NAME and DESCRIPTION pair with those three properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class SensorTemplate : Base
    {
        protected const string SENSOR_CONF_TEMPLATE_KEY_API = "SENSOR_CONF_TEMPLATE_KEY";
        protected const string SENSOR_TEMPALTE_NAME_API = "NAME";
        protected const string SENSOR_TEMPLATE_DESCRIPTION_API = "DESCRIPTION";

        private long _sensorTemplateKey;
        private string _sensorTemplateName;
        private string _sensorTemplateDescription;

        public long SensorTemplateKey
        {
            get => _sensorTemplateKey;
            set => this._sensorTemplateKey = value;
        }

        public string SensorTemplateName
        {
            get => _sensorTemplateName;
            set => this._sensorTemplateName = value;
        }

        public string SensorTemplateDescription
        {
            get => _sensorTemplateDescription;
            set => this._sensorTemplateDescription = value;
        }

        public SensorTemplate()
        {

        }

        /// <summary>
        /// Hands the JSON to the inherited Parse, while the parameterless constructor leaves the
        /// key at 0 and both strings null.
        /// </summary>
        public SensorTemplate(JObject json)
        {
            this.Parse(json);
        }

        /// <summary>
        /// Takes the base map and sets three entries on it, replacing any base entry with the same
        /// key. The values are property names written as strings, so renaming a property means
        /// changing its string here too.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            var defaultMap = base.fieldMap();
            defaultMap[SENSOR_CONF_TEMPLATE_KEY_API] = "SensorTemplateKey";
            defaultMap[SENSOR_TEMPALTE_NAME_API] = "SensorTemplateName";
            defaultMap[SENSOR_TEMPLATE_DESCRIPTION_API] = "SensorTemplateDescription";

            return defaultMap;
        }
    }
}
