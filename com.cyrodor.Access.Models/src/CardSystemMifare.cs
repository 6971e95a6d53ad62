/*
 * Parses Mifare card settings from server JSON: the UID-only flag and embedded Wiegand format key
 * map straight to properties, while the INFO key is handled in parseCustom, which builds the
 * MifareSector list, each parsed by its own field map.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class CardSystemMifare : Base
    {
        public const string INFO_API = "INFO";
        public const string IS_U_I_D_ONLY_API = "IS_U_I_D_ONLY";
        public const string WIEGAND_API = "WEIGAND";

        public IList<MifareSector> Sectors { get; set; }
        public bool IsUidOnly { get; set; }
        /// <summary>
        /// Starts at -1 until parsing assigns a value.
        /// </summary>
        public long EmbeddedWiegandFormatKey { get; set; } = -1;

        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> results = base.fieldMap();
            results[INFO_API] = CUSTOM_FIELD_API;
            results[IS_U_I_D_ONLY_API] = nameof(IsUidOnly);
            results[WIEGAND_API] = nameof(EmbeddedWiegandFormatKey);
            return results;
        }
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (string.Equals(serverKey, INFO_API))
            {
                // Sectors is replaced on every INFO parse, so an empty payload leaves an empty
                // list rather than old entries.
                Sectors = new List<MifareSector>();
                object valueRaw = jObj.Get(serverKey);
                JArray jsonArray = valueRaw as JArray;
                // The INFO value may arrive as a JSON array or as a string holding one; the string
                // form is parsed here, and malformed text makes JArray.Parse throw.
                if (null == jsonArray)
                {
                    string embeddedData = valueRaw as string;
                    if (StringUtils.Empty(embeddedData))
                        return true;
                    jsonArray = JArray.Parse(embeddedData);
                }
                if (null == jsonArray)
                    return true;
                int i = 0, count = jsonArray.Length();
                while (i < count)
                {
                    JObject jo = jsonArray.Get(i);
                    MifareSector mi = new MifareSector();
                    mi.Parse(jo);
                    Sectors.Add(mi);
                    ++i;
                }
                return true;
            }
            // Keys other than INFO fall through to the base handling.
            return base.parseCustom(serverKey, jObj);
        }
    }
}
