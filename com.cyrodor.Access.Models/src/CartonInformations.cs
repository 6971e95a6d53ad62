/*
 * Holds a server response made of a COUNT total and a DATA array of carton records, parsed as soon
 * as the object is built. The base Parse uses fieldMap to route COUNT into Count. It passes the
 * DATA array to parseList, which wraps each element in a CartonInformation.
 */
using System.Collections.Generic;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class CartonInformations : BaseIdentity
    {
        public const string COUNT_API = "COUNT";
        public const string DATA_API = "DATA";

        private long totalCount;
        /// <summary>
        /// Starts as an empty list so Cartons is never null; it is replaced when DATA is parsed.
        /// </summary>
        private IList<CartonInformation> cartons = new List<CartonInformation>();

        public CartonInformations(JObject json)
        {
            Parse(json);
        }

        public long Count
        {
            get
            {
                return totalCount;
            }
            set
            {
                totalCount = value;
            }
        }

        public IList<CartonInformation> Cartons
        {
            get
            {
                return cartons;
            }
            set
            {
                cartons = value;
            }
        }

        protected override IDictionary<string, string> fieldMap()
        {
            var map = base.fieldMap();
            // Count comes straight from the server's COUNT value, not from the number of parsed
            // DATA elements.
            map[COUNT_API] = "Count";
            map[DATA_API] = "Cartons";
            return map;
        }

        protected override void parseList(string serverKey, JArray array)
        {
            base.parseList(serverKey, array);
            if (serverKey == DATA_API)
            {
                int count = 0;
                // A null array leaves count at zero, so Cartons becomes an empty list.
                if (array != null)
                {
                    count = array.Length();
                }
                Cartons = new List<CartonInformation>();
                for (int i = 0; i < count; i++)
                {
                    // Items that are not JObject reach the CartonInformation constructor as null,
                    // so each array element produces one entry.
                    object item = array.Opt(i);
                    Cartons.Add(new CartonInformation(item as JObject));
                }
            }
        }
    }
}
