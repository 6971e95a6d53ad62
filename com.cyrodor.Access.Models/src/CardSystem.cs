/*
 * Models a card system record whose properties are filled from and written to server JSON through
 * hooks in BaseIdentity. fieldMap pairs each server key constant with a property name, adding to
 * whatever the base class maps. CardFormat and BuildingSystem are not serialized by Newtonsoft;
 * each is fetched on first read from a delegate supplied by the caller, then cached. Readers
 * arrive as a JSON array handled in parseList and are skipped in toJsonCustom. DisplayName builds
 * a label from the card format and facility.
 */
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class CardSystem : BaseIdentity, HasParent
    {
        /// <summary>
        /// A string rather than a bool; its backing field starts as "D" until a value is assigned.
        /// </summary>
        public string AllowRequestAccess { get => allowRequestAccess; set => allowRequestAccess = value; }

        /// <summary>
        /// Does this entity allow Access in general.
        /// </summary>
        public bool AllowAccess { get => allowAccess; set => allowAccess = value; }

        /// <summary>
        /// Does this entity use BLE self-enrollment.
        /// </summary>
        public bool BLESelfEnrollment { get => bLESelfEnrollment; set => bLESelfEnrollment = value; }

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string ALLOW_ACCESS_API = "ALLOW_ACCESS";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string ALLOW_REQUEST_ACCESS_API = "ALLOW_REQUEST_ACCESS";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string B_L_E_SELF_ENROLLMENT = "B_L_E_SELF_ENROLLMENT";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string BUILDING_SYSTEM_KEY_API = "BUILDING_SYSTEM_KEY";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string CARD_FORMAT_KEY_API = "CARD_FORMAT_KEY";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string CARD_NUMBER_ALLOCATION_API = "CARD_NUMBER_ALLOCATION";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string CARD_NUMBER_RANGE_API = "CARD_NUMBER_RANGE";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string CARD_SYSTEM_KEY_API = "CARD_SYSTEM_KEY";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string A_E_S_KEY = "A_E_S_KEY";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string CARD_URL = "CARD_U_R_L";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string FACILITY_API = "FACILITY";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string READER_LIST = "READERS";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string MIFARE_CUSTOM_API = "MIFARE_CUSTOM";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string STATUS_API = "STATUS";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string ALLOW_EMERGENCY_ACCESS_WITH_KEYPAD_API = "ALLOW_EMERGENCY_ACCESS_WITH_KEYPAD";

        /// <summary>
        /// Mapping with API documentation.
        /// </summary>
        public const string BUILDING_SYSTEM_API = "BUILDING_SYSTEM";


        
        private bool allowAccess;
        
        private bool bLESelfEnrollment;
        
        /// <summary>
        /// Also serves as the parent identifier returned by GetParentID.
        /// </summary>
        private long buildingSystemID;

        public long BuildingSystemID { get => buildingSystemID; set => buildingSystemID = value; }
        
        /// <summary>
        /// Marked obsolete, so callers get a compiler warning; it simply returns ID.
        /// </summary>
        [System.Obsolete]
        public override long LocalStoreId()
        {
            return ID;
        }

        /// <summary>
        /// Only the setter is public, so outside code can inject the loader but only this class can
        /// call it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore()]
        public System.Func<CardFormat> CardFormatProvider { private get; set; }

        private CardFormat _cardFormat;
        [Newtonsoft.Json.JsonIgnore()]
        public CardFormat CardFormat
        {
            get
            {
                if (_cardFormat == null)
                {
                    // If no provider is set, or it returns null, the field stays null and the
                    // provider is called again on the next read. A value assigned through the
                    // setter is kept and the provider is skipped.
                    _cardFormat = CardFormatProvider?.Invoke();
                }

                return _cardFormat;
            }

            set { _cardFormat = value; }
        }


        /// <summary>
        /// Identifier of the card format; it is kept separately from the lazily loaded CardFormat
        /// object.
        /// </summary>
        private long cardFormatID;

        public long CardFormatID { get => cardFormatID; set => cardFormatID = value; }
        
        private string cardNumberAllocation;

        public string CardNumberAllocation { get => cardNumberAllocation; set => cardNumberAllocation = value; }
        
        private string cardNumberRange;

        public string CardNumberRange { get => cardNumberRange; set => cardNumberRange = value; }
        
        private string cardURL;

        public string CardURL { get => cardURL; set => cardURL = value; }
        
        private string aesKey;

        public string AesKey { get => aesKey; set => aesKey = value; }
        
        private string facility;

        public string Facility { get => facility; set => facility = value; }
        
        private CardSystemMifare mifareCustom;

        public CardSystemMifare MifareCustom { get => mifareCustom; set => mifareCustom = value; }
        
        private bool status;

        public bool Status { get => status; set => status = value; }
        
        private bool allowEmergencyKeypadAccess;

        public bool AllowEmergencyKeypadAccess { get => allowEmergencyKeypadAccess; set => allowEmergencyKeypadAccess = value; }
        
        [Newtonsoft.Json.JsonIgnore()]
        public System.Func<BuildingSystem> BuildingSystemProvider { private get; set; }

        /// <summary>
        /// Cached result of BuildingSystemProvider, following the same lazy pattern as _cardFormat.
        /// </summary>
        private BuildingSystem _buildingSystem;
        [Newtonsoft.Json.JsonIgnore()]
        public BuildingSystem BuildingSystem
        {
            get
            {
                if (_buildingSystem == null)
                {
                    _buildingSystem = BuildingSystemProvider?.Invoke();
                }

                return _buildingSystem;
            }

            set { _buildingSystem = value; }
        }


        [Newtonsoft.Json.JsonIgnore()]
        public System.Collections.Generic.IList<Reader> Readers { get; set; } = new System.Collections.Generic.List<Reader>();

        [Newtonsoft.Json.JsonIgnore()]
        public string DisplayName
        {
            get
            {
                // Reading CardFormat here can invoke the provider. For example, a non-PKI format
                // named "F" with Facility "12" gives "F - 12"; a PKI format "F" with ID 5 gives "F
                // ID: 5"; with no format the result is Facility, which may be null.
                if (CardFormat != null && CardFormat.CardType.Type != CardTypes.PKI)
                {
                    return CardFormat.Name + " - " + Facility;
                }
                else if (CardFormat != null)
                {
                    return string.Format("{0} ID: {1}", CardFormat.Name, ID);
                }

                return Facility;
            }
        }

        protected override System.Collections.Generic.IDictionary<string, string> fieldMap()
        {
            // Entries from the base map come first; any key set below overwrites a base entry with
            // the same key.
            System.Collections.Generic.IDictionary<string, string> d = base.fieldMap();
            // The server's card system key is mapped onto the inherited ID property.
            d[CARD_SYSTEM_KEY_API] = "ID";
            d[ALLOW_ACCESS_API] = "AllowAccess";
            d[ALLOW_REQUEST_ACCESS_API] = "AllowRequestAccess";
            d[B_L_E_SELF_ENROLLMENT] = "BLESelfEnrollment";
            d[BUILDING_SYSTEM_KEY_API] = "BuildingSystemID";
            d[CARD_FORMAT_KEY_API] = "CardFormatID";
            d[CARD_NUMBER_ALLOCATION_API] = "CardNumberAllocation";
            d[CARD_NUMBER_RANGE_API] = "CardNumberRange";
            d[CARD_URL] = "CardURL";
            d[A_E_S_KEY] = "AesKey";
            d[FACILITY_API] = "Facility";
            // Readers and BuildingSystem are mapped here even though both carry JsonIgnore;
            // Readers is parsed by parseList below.
            d[READER_LIST] = "Readers";
            d[MIFARE_CUSTOM_API] = "MifareCustom";
            d[STATUS_API] = "Status";
            d[ALLOW_EMERGENCY_ACCESS_WITH_KEYPAD_API] = "AllowEmergencyKeypadAccess";
            d[BUILDING_SYSTEM_API] = "BuildingSystem";
            return d;
        }
        
        /// <summary>
        /// Default for every new instance until the server or a caller sets AllowRequestAccess.
        /// </summary>
        private string allowRequestAccess = "D";

        /// <summary>
        /// Satisfies HasParent: the parent of a card system is the building system identified by
        /// BuildingSystemID.
        /// </summary>
        public long GetParentID()
        {
            return BuildingSystemID;
        }

        protected override void parseList(string serverKey, JArray array)
        {
            // Only the READERS key is handled, replacing the whole Readers list; any other array
            // key is ignored here because the base method is not called.
            if (string.Equals(serverKey, READER_LIST))
            {
                Readers = genericParse<Reader>(array);
            }
        }

        protected override bool toJsonCustom(string key, JObject jObj)
        {
            // Returning true reports READERS as handled without writing anything into jObj, so
            // readers are never emitted from this override; other keys fall through to the base
            // implementation.
            if (string.Equals(key, READER_LIST))
            {
                return true;
            }

            return base.toJsonCustom(key, jObj);
        }
    }
}
