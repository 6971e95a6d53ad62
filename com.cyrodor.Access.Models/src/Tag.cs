/*
 * Holds a tag's key, name, description, owning company key and object value, and extends the
 * inherited field map so that each API key constant points to the property that receives its
 * value.
 */
using System.Collections.Generic;
namespace com.cyrodor.Access.Models
{
    public class Tag : Base
    {
        /// <summary>
        /// These constants are protected, so subclasses can reuse the same API keys when they
        /// extend the map.
        /// </summary>
        protected const string KEY_API = "TAG_KEY",
                                NAME_API = "TAG_NAME",
                                DESCRIPTION_API = "TAG_DESCRIPTION",
                                COMPANY_KEY_API = "COMPANY_KEY",
                                OBJECT_API = "TAG_OBJECT";


        private string description, name, tagObject;
        private long key, companyKey;

        public string Description { get => description; set => description = value; }
        public string Name { get => name; set => name = value; }
        public string TagObject { get => tagObject; set => tagObject = value; }

        public long Key { get => key; set => key = value; }
        public long CompanyKey { get => companyKey; set => companyKey = value; }

        protected override IDictionary<string, string> fieldMap()
        {
            // The base map is built first and these entries are added to it, so the inherited
            // entries stay. Setting through the indexer replaces any entry with the same key. The
            // target names are plain strings, so they must be changed by hand if a property is
            // renamed.
            var dict = base.fieldMap();
            dict[KEY_API] = "Key";
            dict[NAME_API] = "Name";
            dict[DESCRIPTION_API] = "Description";
            dict[COMPANY_KEY_API] = "CompanyKey";
            dict[OBJECT_API] = "TagObject";

            return dict;
        }
    }
}
