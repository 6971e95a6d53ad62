/*
 * Carries four values read from server data under fixed keys: an existence flag, a usage value
 * kept as text, a card system key and a card number.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class CardSystemCheckResult : Base
    {
        private const string CHECK_EXISTED = "CHECK_EXISTED";
        private const string BEING_USED = "BEING_USED";
        private const string CARD_SYSTEM_KEY = "CARD_SYSTEM_KEY";
        private const string CARD_NUMBER = "CARD_NUMBER";

        public bool Existed { get; set; }
        public string IsBeingUsed { get; set; }
        public long CardSystemKey { get; set; }
        public long CardNumber { get; set; }

        /// <summary>
        /// Extends the inherited key-to-property map, so base entries stay and any base entry with
        /// the same key is replaced by these.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> results = base.fieldMap();
            results[BEING_USED] = nameof(IsBeingUsed);
            results[CHECK_EXISTED] = nameof(Existed);
            results[CARD_SYSTEM_KEY] = nameof(CardSystemKey);
            results[CARD_NUMBER] = nameof(CardNumber);
            return results;
        }
    }
}
