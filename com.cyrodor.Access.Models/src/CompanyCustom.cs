/*
 * Extends the Base model with one long value and registers it in the field map, pairing the API
 * key OFF_LINE_LIMIT_HOURS with the property name LimitOffine.
 */
using System.Collections.Generic;
using com.cyrodor.Access.CoreUtils;
namespace com.cyrodor.Access.Models
{
    public class CompanyCustom : Base
    {
        protected string OFF_LINE_LIMIT_HOURS_API = "OFF_LINE_LIMIT_HOURS";

        private long limitOffine;
        public long LimitOffine
        {
            get
            {
                return limitOffine;
            }
            set
            {
                limitOffine = value;
            }
        }

        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> dictionary = base.fieldMap();
            // Assigning through the indexer keeps the entries built by Base and overwrites any
            // entry that already has the same key.
            dictionary[OFF_LINE_LIMIT_HOURS_API] = "LimitOffine";
            return dictionary;
        }
    }
}
