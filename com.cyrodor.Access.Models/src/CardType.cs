/*
 * Turns server JSON for one card type into typed properties by overriding the BaseIdentity parsing
 * hooks. fieldMap maps server keys to property names, and the base class handles the plain keys.
 * parseCustom takes over two keys: it builds nested CardFormat objects from CARD_FORMATS, and it
 * converts the TYPE display string into a CardTypes value through cardTypeMaps. parseList fills
 * SuggestionCards from the SUGGESTION_CARD_U_R_L array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using com.cyrodor.Access.CoreUtils;
using com.cyrodor.Network;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Cyteno.CoreHttp;
using Cyteno.CoreJsonParser;

namespace com.cyrodor.Access.Models
{
    public class CardType: BaseIdentity
    {
        /// <summary>
        /// Server JSON keys used by fieldMap and the parse hooks to pick out each field.
        /// </summary>
        public const string CARD_U_R_L_API = "CARD_U_R_L";
        public const string CARD_FORMATS_API = "CARD_FORMATS";
        public const string CARD_TYPE_KEY_API = "CARD_TYPE_KEY";
        public const string NAME_API = "NAME";
        public const string STATUS_API = "STATUS";
        public const string SUGGESTION_CARD_U_R_L_API = "SUGGESTION_CARD_U_R_L";
        public const string TYPE_API = "TYPE";
        
        /// <summary>
        /// Exact display strings the server sends in TYPE; they are the keys of cardTypeMaps, so
        /// any change here must match the server's spelling.
        /// </summary>
        public const string HID = "HID Global Prox";
        public const string HID_INDALA = "HID Global/Motorola Indala";
        public const string PKI = "PKI";
        public const string CASI = "Casi Rusco";
        public const string FAR_POINT = "Farpointe";
        public const string MIFARE = "MIFARE Classic";
        public const string NXP_DESFIRE = "NXP DESFire EV1/EV2/EV3";
        public const string LF_CUSTOM = "LF Custom";
        public const string XCEED = "XceedID 40-bit RS2";

        private IList<CardFormat> cardFormats;
        private string cardUrl;
        private string name;
        private bool status;
        private CardTypes type;
        private IList<string> suggestionCards;

        public IList<CardFormat> CardFormats
        {
            get
            {
                return cardFormats;
            }
            set
            {
                cardFormats = value;
            }
        }

        public string CardURL
        {
            get
            {
                return cardUrl;
            }
            set
            {
                cardUrl = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public bool Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public CardTypes Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        [DataMember(Name = SUGGESTION_CARD_U_R_L_API)]
        public IList<string> SuggestionCards
        {
            get
            {
                return suggestionCards;
            }
            set
            {
                suggestionCards = value;
            }
        }

        /// <summary>
        /// Extends the inherited map. Indexer assignment overwrites a base entry with the same key
        /// rather than throwing. The server's CARD_TYPE_KEY is routed to the inherited ID property.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            var map = base.fieldMap();
            map[CARD_TYPE_KEY_API] = "ID";
            map[CARD_U_R_L_API] = "CardURL";
            map[NAME_API] = "Name";
            map[CARD_FORMATS_API] = "CardFormats";
            map[STATUS_API] = "Status";
            map[TYPE_API] = "Type";

            return map;
        }

        /// <summary>
        /// Returning true marks the key as handled here; any other key falls through to the base
        /// implementation.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (serverKey == CARD_FORMATS_API)
            {
                // A new list is created on each parse, so formats from an earlier parse of this
                // instance are dropped.
                CardFormats = new List<CardFormat>();
                // Falls back to an empty array when the key is absent, so CardFormats ends up
                // empty rather than null.
                var array = jObj.OptJSONArray(CARD_FORMATS_API, new JArray());
                for (int i = 0; i < array.Length(); i++)
                {
                    var cardFormat = new CardFormat();
                    var cardFormatJson = array.OptJSONObject(i);
                    // Elements that are not JSON objects are skipped, so the list can be shorter
                    // than the array. For example, an array of three with one non-object yields
                    // two formats.
                    if (cardFormatJson != null)
                    {
                        cardFormat.Parse(cardFormatJson);
                        CardFormats.Add(cardFormat);
                    }
                }

                return true;
            }
            else if (serverKey == TYPE_API)
            {
                var type = jObj.OptString(serverKey);
                // A display string with no entry in cardTypeMaps becomes CardTypes.Unknown instead
                // of failing.
                Type = parseCardTypes(type);
                return true;
            }
            return base.parseCustom(serverKey, jObj);
        }

        protected override void parseList(string serverKey, JArray array)
        {
            // The base handling runs first, then the suggestion list is set for its key.
            base.parseList(serverKey, array);
            if (serverKey == SUGGESTION_CARD_U_R_L_API)
            {
                // Each element is turned into a string with Convert.ToString, whatever its JSON
                // type.
                SuggestionCards = genericParse(array, (item) => { return Convert.ToString(item); });
            }
        }

        /// <summary>
        /// Built per instance. The default string comparer is case-sensitive, so a lookup only
        /// matches when the server string equals a constant exactly.
        /// </summary>
        private IDictionary<string, CardTypes> cardTypeMaps = new Dictionary<string, CardTypes>()
        {
            { HID, CardTypes.HID_Global_Prox },
            { HID_INDALA, CardTypes.HID_Global_Motorola_Indala},
            { PKI, CardTypes.PKI },
            { CASI, CardTypes.Casi_Rusco },
            { FAR_POINT, CardTypes.Farpointe },
            { MIFARE, CardTypes.Mifare_Classic },
            { NXP_DESFIRE, CardTypes.NXP_DESFire_EV1_EV2_EV3 },
            { LF_CUSTOM, CardTypes.LF_Custom },
            { XCEED, CardTypes.XceedID_40bit_RS2 }
        };
        /// <summary>
        /// Traced example: "MIFARE Classic" returns Mifare_Classic, while "Mifare Classic" or an
        /// unlisted vendor returns Unknown.
        /// </summary>
        private CardTypes parseCardTypes(string cardTypeValue)
        {
            if (cardTypeMaps.TryGetValue(cardTypeValue, out CardTypes cardType))
            {
                return cardType;
            }

            return CardTypes.Unknown;
        }
    }
}
