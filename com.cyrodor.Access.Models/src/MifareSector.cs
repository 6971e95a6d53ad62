/*
 * Holds one Mifare sector parsed from server JSON, with its number and a hex string value, and
 * converts both into the byte forms callers use.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class MifareSector : Base
    {
        private const string INDEX = "SECTOR";
        private const string VALUE = "VALUE";
        public int Index { get; set; }
        public string Value { get; set; }

        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> results = base.fieldMap();
            results[INDEX] = nameof(Index);
            results[VALUE] = nameof(Value);
            return results;
        }

        public byte[] GetSectorData()
        {
            MemoryStream msm = new MemoryStream();
            var msg = Value.Hex2Bytes();
            msm.Write(msg, 0, msg.Length);
            return msm.ToArray();
        }
        public byte GetSectorIndex()
        {
            byte idx = 0;
            // Index goes through text, so values outside 0-255, such as 300 or -1, fail TryParse
            // and yield 0 instead of wrapping.
            byte.TryParse($"{Index}", out idx);
            return idx;
        }
    }
}
