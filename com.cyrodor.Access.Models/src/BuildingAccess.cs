/*
 * Holds one user's building-access credential: card data and signatures, access rules,
 * certificates, validity dates and the readers currently in range. fieldMap ties server JSON keys
 * to property names. The parseCustom, parseList, toJsonCustom, toPost and toPut overrides hook
 * that map into the UserIdentity base's parsing and serialization, and POST and PUT both send the
 * wrapper built by ToSubmitData. Callers set AccessibilityOnlineReaders, which is never
 * serialized. The reader queries then filter and rank that list by comparing each reader's
 * distance with an activation distance taken from the reader, the access itself or the building
 * system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using com.cyrodor.Access.CoreUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Most members are plain properties. The behaviour lives in the lazy Type resolution, the
    /// CardInfo setter, the parse and submit overrides, and the reader and distance checks at the
    /// end.
    /// </summary>
    public class BuildingAccess : UserIdentity
    {
        /// <summary>
        /// Upper-case constants are server JSON keys used by fieldMap, parseCustom and
        /// ToSubmitData.
        /// </summary>
        public const string ACCESS_RULES = "ACCESS_RULES";
        public const string SYNC_ACCESS_RULES = "SYNC_ACCESS_RULES";
        public const string ACTIVATION_DISTANCE_API = "ACTIVATION_DISTANCE";
        public const string AUTO_AUTHENTICATE_API = "AUTO_AUTHENTICATE";
        public const string BUILDING_ACCESSES_API = "BUILDING_ACCESSES";
        public const string BUILDING_ACCESS_API = "BUILDING_ACCESS";
        public const string BUILDING_ACCESS_KEY_API = "BUILDING_ACCESS_KEY";
        public const string BUILDING_SYSTEM_KEY_API = "BUILDING_SYSTEM_KEY";
        public const string CARD_BACKSIDE_U_R_L = "CARD_BACKSIDE_U_R_L";
        public const string CARD_INFO_API = "CARD_INFO";
        public const string CARD_NUMBER_API = "CARD_NUMBER";
        public const string CARD_SYSTEM = "CARD_SYSTEM";
        public const string CARD_SYSTEM_KEY_API = "CARD_SYSTEM_KEY";
        public const string CARD_U_R_L_API = "CARD_U_R_L";
        public const string CARD_WIEGAND_API = "CARD_WIEGAND";
        public const string CERTIFICATES = "CERTIFICATES";
        public const string CERTIFICATES_KEY_API = "CERTIFICATES_KEY";
        public const string SYNC_CERTIFICATES = "SYNC_CERTIFICATES";
        public const string CUSTOM_API = "CUSTOM";
        public const string EXPIRY_API = "EXPIRY";
        public const string EFFECT_DATE_API = "START_TIME";
        /// <summary>
        /// These lower-case values are not JSON keys. Type matches them as substrings against the
        /// lower-cased card format name.
        /// </summary>
        public const string FARPOINTE_TYPE = "farpointe";
        public const string INDALA_TYPE = "indala";
        public const string PKI_TYPE = "pki";
        public const string LAST_LOCATION_API = "LAST_LOCATION";
        public const string LAST_USED_API = "LAST_USED";
        /// <summary>
        /// Used only as the logger tag in the Type getter.
        /// </summary>
        private const string TAG = "BuldingAccess";
        public const string TIMESTAMP_API = "TIMESTAMP";
        public const string TRANSMIT_TIMES = "TRANSMIT_TIMES";
        public const string BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY = "BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY";
        public const string VISIBLE_API = "VISIBLE";
        public const string WINDOWS_HELLO_CERTIFICATE_API = "WINDOWS_HELLO_CERTIFICATE";
        public const string WINDOWS_HELLO_COMPATIBLE_API = "WINDOWS_HELLO_COMPATIBLE";
        public const string PRIVACY_SEND_LOCATION = "PRIVACY_SEND_LOCATION";
        public const string LICENSE_AGREEMENT_STATUS_API = "LICENSE_AGREEMENT_STATUS";
        public const string U_I_D_HEX = "U_I_D_HEX";
        public const string USER_PIN_API = "USER_PIN";
        public const string RAW_LF_DATA_API = "RAW_LF_DATA";
        public const string RAW_WIEGAND_ALIGN_API = "RAW_WIEGAND_ALIGN";
        public const string RAW_LF_DATA_WITH_MANCHESTER_DECODED_API = "RAW_LF_DATA_WITH_MANCHESTER_DECODED";
        public const string RAW_WIEGAND_DATA_API = "RAW_WIEGAND_DATA";

        public const string IS_SUPPORT_PASS_DESIGN_API = "IS_SUPPORT_PASS_DESIGN";
        public const string CARD_WIEGAND_SIGNATURE_API = "CARD_WIEGAND_SIGNATURE";
        public const string CARD_INFO_SIGNATURE_API = "CARD_INFO_SIGNATURE";
        public const string RELAY_LOCK_WIEGAND_SIGNATURE_API = "RELAY_LOCK_WIEGAND_SIGNATURE";
        public const string CUSTOM_CARD_WIEGAND_API = "CUSTOM_CARD_WIEGAND";


        private string iCardInfo;

        /// <summary>
        /// Returns the same ID that fieldMap maps to BUILDING_ACCESS_KEY.
        /// </summary>
        [Obsolete]
        public override long LocalStoreId()
        {
            return ID;
        }

        /// <summary>
        /// Cache for Type. BuildingAccessType.Default means "not resolved yet", so the getter keeps
        /// retrying until the card format name matches a known family.
        /// </summary>
        private BuildingAccessType iType;

        private long activationDistance;
		public long ActivationDistance
		{
			get { return activationDistance; }
			set { activationDistance = value; }
        }

        /// <summary>
        /// Set by the caller, not by JSON. When it is null or empty, AccessibilityReaderNearest
        /// returns null and ActivationOnlineReaders returns null.
        /// </summary>
        private IList<Reader> accessibilityOnlineReaders;
        [JsonIgnore]
		public IList<Reader> AccessibilityOnlineReaders
		{
			get { return accessibilityOnlineReaders; }
			set { accessibilityOnlineReaders = value; }
		}

        [JsonIgnore]
        public Reader AccessibilityReaderNearest
        {
            get
            {
                IList<Reader> readerss = AccessibilityOnlineReaders;
                if (readerss != null&&readerss.Count > 0)
                {
                    // OrderBy is a stable sort, so on equal distances the earlier reader in the
                    // list wins. For distances 3.2, 1.5, 1.5 the first 1.5 entry is returned.
                    return readerss.OrderBy(p => p.Distance).First();
                }
                return null;
            }
        }

        /// <summary>
        /// 获取最近的读卡器距离
        /// </summary>
        [JsonIgnore]
        public double AccessibilityReaderNearestDistance
        {
            // A missing reader reports double.MaxValue, not 0, so any "is it closer than X"
            // comparison by a caller comes out false.
            get {
                Reader readerss = AccessibilityReaderNearest;
                if (readerss != null) {
                    return readerss.Distance;
                }
                return double.MaxValue;
            }
        }

        /// <summary>
        /// Filled by parseList when the server key is SYNC_ACCESS_RULES, which replaces the whole
        /// list.
        /// </summary>
        private IList<AccessRule> accessRules;
        public IList<AccessRule> AccessRules
        {
            get { return accessRules; }
            set { accessRules = value ; }
        }


        [JsonIgnore]
        public AccessRule CurrentAccessRule
        {
            get
            {
                if (AccessRules != null && AccessRules.Count > 0)
                {
                    // Picks the rule with the smallest ID, whatever its position. IDs 7, 3, 9 give
                    // rule 3. If several rules share the minimum ID, FirstOrDefault keeps the
                    // earliest in list order.
                    return AccessRules.Where(r => r.ID == AccessRules.Min(x => x.ID)).FirstOrDefault();
                }
                return null;
            }
        }

        /// <summary>
        /// Starts at -1 until fieldMap parsing or the nested shape in parseCustom assigns it.
        /// </summary>
        private long buildingSystemId = -1;

        public long BuildingSystemID
        {
            get { return buildingSystemId; }
            set { buildingSystemId = value; }
        }

        private string cardBackSideUrl;
        public string CardBackSideUrl
        {
            get { return cardBackSideUrl; }
            set { cardBackSideUrl = value; }
        }

        public string CardInfo
        {
            get
            {
                return iCardInfo;
            }

            set
            {
                // Replace removes every occurrence of the marker anywhere in the value, not only a
                // leading one. "FF2056001A2B" is stored as "1A2B". Null or empty values are stored
                // unchanged.
                if (!StringUtils.IsNullOrEmpty(value))
                {
                    value = value.Replace("FF205600", string.Empty);
                }
                iCardInfo = value;
            }
        }

        private long cardNumber;
        public long CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        /// <summary>
        /// Ignored by Json.NET. toJsonCustom also skips the CARD_SYSTEM key, so the card system
        /// object is never written back.
        /// </summary>
        private CardSystem cardSystem;
        [JsonIgnore]
        public CardSystem CardSystem
        {
            get { return cardSystem; }
            set { cardSystem = value; }
        }

        private long cardSystemId;
        public long CardSystemID
        {
            get { return cardSystemId; }
            set { cardSystemId = value; }
        }

        private string cardUrl;
        public string CardURL
        {
            get { return cardUrl; }
            set { cardUrl = value; }
        }

        /// <summary>
        /// Fallback order: this access's own URL, then the card system's, then the card format's,
        /// then the card type's, and finally an empty string. The first non-empty value wins.
        /// </summary>
        public string CardURLDisplay
        {
            get
            {
                if (!StringUtils.IsNullOrEmpty(CardURL))
                {
                    return CardURL;
                }
                if (CardSystem != null && !StringUtils.IsNullOrEmpty(CardSystem.CardURL))
                {
                    return CardSystem.CardURL;
                }
                if (CardSystem?.CardFormat != null && !StringUtils.IsNullOrEmpty(CardSystem.CardFormat.CardURL))
                {
                    return CardSystem.CardFormat.CardURL;
                }
                if (CardSystem?.CardFormat != null && !StringUtils.IsNullOrEmpty(CardSystem.CardFormat.CardType.CardURL))
                {
                    return CardSystem.CardFormat.CardType.CardURL;
                }
                return string.Empty;
            }
        }

        private string cardWiegand;
        public string CardWiegand
        {
            get { return cardWiegand; }
            set { cardWiegand = value; }
        }

        /// <summary>
        /// Mapped to SYNC_CERTIFICATES in fieldMap. ToSubmitData sends CertificateFiles instead,
        /// not this property.
        /// </summary>
        private Certificate certificates = null;
		public Certificate Certificates
		{
			get { return certificates; }
			set { certificates = value; }
		}

        /// <summary>
        /// Ignored by Json.NET but named CERTIFICATES by DataMember. ToSubmitData looks up its
        /// outgoing key with GetPropertyAPIName("CertificateFiles").
        /// </summary>
        private Certificate certificateFiles;
        /// <summary>
        /// 證書(非pcsc)
        /// </summary>
        [JsonIgnore]
        [DataMember(Name = CERTIFICATES)]
        public Certificate CertificateFiles
		{
			get { return certificateFiles; }
			set { certificateFiles = value; }
		}

        /// <summary>
        /// ToSubmitData sends this key only when it is greater than 0.
        /// </summary>
        private long certificatesKey;

        /// <summary>
        /// 證書Key(非pcsc)
        /// </summary>
        [DataMember(Name = CERTIFICATES_KEY_API)]
        public long CertificatesKey
		{
			get { return certificatesKey; }
			set { certificatesKey = value; }
		}

        private bool scanningStatus;
        /// <summary>
        /// 掃描開關
        /// </summary>
        [DataMember(Name = "SCANNING_STATUS")]
        public bool ScanningStatus
        {
            get { return scanningStatus; }
            set { scanningStatus = value; }
        }
        private bool leashingV3Status;
        /// <summary>
        /// 跟隨開關
        /// </summary>
        [DataMember(Name = "LEASHING_V3_STATUS")]
        public bool LeashingV3Status
        {
            get { return leashingV3Status; }
            set { leashingV3Status = value; }
        }

        private BuildingAccessCustom custom;
        public BuildingAccessCustom Custom
		{
			get { return custom; }
			set { custom = value; }
		}

        /// <summary>
        /// DateTime.MinValue marks "no expiry". IsNeverExpiry tests for it, and ToSubmitData leaves
        /// the EXPIRY key out in that case.
        /// </summary>
        private System.DateTime expiry = DateTime.MinValue;

        public DateTime Expiry
		{
			get { return expiry; }
			set { expiry = value; }
		}

        /// <summary>
        /// Read from the server key START_TIME. It is sent back only when later than
        /// DateTime.MinValue, and at MinValue IsInEffective is true.
        /// </summary>
        private System.DateTime effectDate = DateTime.MinValue;

        public DateTime EffectDate
		{
			get { return effectDate; }
			set { effectDate = value; }
		}

        private bool isDefault;

        public bool IsDefault
		{
			get { return isDefault; }
			set { isDefault = value; }
		}

        private string lastLocation;

        public string LastLocation
		{
			get { return lastLocation; }
			set { lastLocation = value; }
		}

        private System.DateTime lastUsed;

        public DateTime LastUsed
		{
			get { return lastUsed; }
			set { lastUsed = value; }
		}

        /// <summary>
        /// Mapped to the BUILDING_ACCESS server key.
        /// </summary>
        private string name = string.Empty;

        public string Name
		{
			get { return name; }
			set { name = value; }
		}

        private System.DateTime timestamp;
		public DateTime Timestamp
		{
			get { return timestamp; }
			set { timestamp = value; }
		}

        private int transmitTime;
		public int TransmitTime
		{
			get { return transmitTime; }
			set { transmitTime = value; }
		}

        /// <summary>
        /// Resolution is lazy. While CardSystem or its CardFormat is still null, the type stays
        /// Default and is checked again on the next read. Once a family matches, the result is
        /// cached and never re-evaluated.
        /// </summary>
        [JsonIgnore]
        public BuildingAccessType Type
        {
            get {
                if (iType == BuildingAccessType.Default)
                {
                    string cardTypeName = null;
                    if (CardSystem != null && CardSystem.CardFormat != null)
                    {
                        cardTypeName = CardSystem.CardFormat.Name;
                    }
                    if (!StringUtils.IsNullOrEmpty(cardTypeName))
                    {
                        // Lower-casing makes the match case-insensitive, so "INDALA 26" matches
                        // indala.
                        cardTypeName = cardTypeName.ToLower();
                        // Checks run in the order farpointe, pki, indala, so a name containing
                        // several of them takes the first. "Farpointe PKI" resolves to Farpointe.
                        // A name matching none leaves the type Default.
                        if (cardTypeName.Contains(FARPOINTE_TYPE))
                        {
                            Logger.Debug(TAG, "Is farpointe card");
                            iType = BuildingAccessType.Farpointe;
                        }
                        else if (cardTypeName.Contains(PKI_TYPE))
                        {
                            Logger.Debug(TAG, "Is PKI card");
                            iType = BuildingAccessType.PKI;
                        }
                        else if (cardTypeName.Contains(INDALA_TYPE))
                        {
                            Logger.Debug(TAG, "Is Indata card");
                            iType = BuildingAccessType.Indala;
                        }
                    }
                }
                return iType;
            }
        }

        private bool visible = true;

        public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

        /// <summary>
        /// Defaults to true, so a record without PRIVACY_SEND_LOCATION in its JSON keeps sending
        /// location.
        /// </summary>
        private bool sendLocation = true;
        [IgnoreComparisionAttribute]
        public bool SendLocation
		{
			get { return sendLocation; }
			set { sendLocation = value; }
		}

        private bool windowHelloCompatible;
        public bool WindowHelloCompatible
		{
			get { return windowHelloCompatible; }
			set { windowHelloCompatible = value; }
		}

        private string windowHelloCert;

        public string WindowHelloCert
		{
			get { return windowHelloCert; }
			set { windowHelloCert = value; }
		}

        /// <summary>
        /// Stays UNKNOW until LICENSE_AGREEMENT_STATUS is parsed.
        /// </summary>
        private LicenseStatus licenseAgreementStatus = LicenseStatus.UNKNOW;
        /// <summary>
        /// 用戶的授權協議狀態.
        /// </summary>
        public LicenseStatus LicenseAgreementStatus
        {
            get { return licenseAgreementStatus; }
            set { licenseAgreementStatus = value; }
        }

        /// <summary>
        /// 此版本取得的Uid為大端模式(HEX)
        /// </summary>
        private string uidHex = string.Empty;
        public string UidHex
        {
            get { return uidHex; }
            set { uidHex = value; }
        }

        private string userPin = string.Empty;
        public string UserPin
        {
            get { return userPin; }
            set { userPin = value; }
        }

        private string rawLFData = string.Empty;
        public string RawLFData
        {
            get { return rawLFData; }
            set { rawLFData = value; }
        }

        private string rawWiegandData = string.Empty;

        public string RawWiegandData
        {
            get { return rawWiegandData; }
            set { rawWiegandData = value; }
        }

        private string rawLFDataWithManchester = string.Empty;

        public string RawLFDataWithManchester
        {
            get { return rawLFDataWithManchester; }
            set { rawLFDataWithManchester = value; }
        }

        /// <summary>
        /// Starts at -1, and ToSubmitData sends it only when greater than 0, so an unset template
        /// is never posted.
        /// </summary>
        private long cardVisualTemplateId = -1;

        public long CardVisualTemplateId
        {
            get { return cardVisualTemplateId; }
            set { cardVisualTemplateId = value; }
        }

        private int rawWiegandAlign;
        /// <summary>
        /// 校準模式,1:卡片須打左側，0:卡片須打置中
        /// </summary>
        public int RawWiegandAlign
        {
            get { return rawWiegandAlign; }
            set { rawWiegandAlign = value; }
        }


        private bool isSupportPassDesign;
        /// <summary>
        /// 是否支持通票切换读卡界面的设计
        /// </summary>
        public bool IsSupportPassDesign
        {
            get { return isSupportPassDesign; }
            set { isSupportPassDesign = value; }
        }


        private string cardWiegandSignature;
        /// <summary>
        /// 签名数据 cardWigand
        /// </summary>
        public string CardWiegandSignature
        {
            get { return cardWiegandSignature; }
            set { cardWiegandSignature = value; }
        }

        private string cardInfoSignature;
        /// <summary>
        /// 签名数据 cardInfo
        /// </summary>
        public string CardInfoSignature
        {
            get { return cardInfoSignature; }
            set { cardInfoSignature = value; }
        }

        private string relayLockWiegandSignature;
        /// <summary>
        /// 签名数据 relayWiegand
        /// </summary>
        public string RelayLockWiegandSignature
        {
            get { return relayLockWiegandSignature; }
            set { relayLockWiegandSignature = value; }
        }

        private string customCardWiegand;
        /// <summary>
        /// 自定义读取卡片Wiegand
        /// </summary>
        public string CustomCardWiegand
        {
            get { return customCardWiegand; }
            set { customCardWiegand = value; }
        }

		/// <summary>
		/// Starts from the base map and adds or overwrites entries mapping a server key to a
		/// property name. A later assignment to the same key would silently replace an earlier one.
		/// </summary>
		protected override IDictionary<string, string> fieldMap()
		{
			IDictionary<string, string> data = base.fieldMap();

			data[SYNC_ACCESS_RULES] = "AccessRules";
			data[ACTIVATION_DISTANCE_API] = "ActivationDistance";
			data[CUSTOM_API] = "Custom";

			// The record's own ID comes from BUILDING_ACCESS_KEY, the same key ToSubmitData writes
			// it back under.
			data[BUILDING_ACCESS_KEY_API] = "ID";
			data[BUILDING_SYSTEM_KEY_API] = "BuildingSystemID";
			data[BUILDING_ACCESS_API] = "Name";

			data[EFFECT_DATE_API] = "EffectDate";
			data[EXPIRY_API] = "Expiry";

			data[CARD_BACKSIDE_U_R_L] = "CardBackSideUrl";
			data[CARD_INFO_API] = "CardInfo";
			data[CARD_NUMBER_API] = "CardNumber";
			data[CARD_SYSTEM] = "CardSystem";
			data[CARD_SYSTEM_KEY_API] = "CardSystemID";
			data[CARD_U_R_L_API] = "CardURL";
			data[CARD_WIEGAND_API] = "CardWiegand";

			data[SYNC_CERTIFICATES] = "Certificates";
			data[LAST_USED_API] = "LastUsed";
			data[LAST_LOCATION_API] = "LastLocation";
			data[TIMESTAMP_API] = "Timestamp";
			data[TRANSMIT_TIMES] = "TransmitTime";
			// BUILDING_ACCESSES is mapped to CUSTOM_FIELD_API instead of a property. parseCustom
			// below handles that key explicitly.
			data[BUILDING_ACCESSES_API] = CUSTOM_FIELD_API;
			data[VISIBLE_API] = "Visible";
			data[WINDOWS_HELLO_CERTIFICATE_API] = "WindowHelloCert";
			data[WINDOWS_HELLO_COMPATIBLE_API] = "WindowHelloCompatible";
			data[PRIVACY_SEND_LOCATION] = "SendLocation";
			data[LICENSE_AGREEMENT_STATUS_API] = "LicenseAgreementStatus";
            data[U_I_D_HEX] = "UidHex";

			data[USER_PIN_API] = "UserPin";
            data[RAW_LF_DATA_API] = "RawLFData";
            data[RAW_WIEGAND_ALIGN_API] = "RawWiegandAlign";
			data[RAW_LF_DATA_WITH_MANCHESTER_DECODED_API] = "RawLFDataWithManchester";

            data[RAW_WIEGAND_DATA_API] = "RawWiegandData";
			data[BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY] = "CardVisualTemplateId";
			data[IS_SUPPORT_PASS_DESIGN_API] = "IsSupportPassDesign";
			data[CARD_WIEGAND_SIGNATURE_API] = "CardWiegandSignature";
			data[CARD_INFO_SIGNATURE_API] = "CardInfoSignature";

			data[RELAY_LOCK_WIEGAND_SIGNATURE_API] = "RelayLockWiegandSignature";
			data[CUSTOM_CARD_WIEGAND_API] = "CustomCardWiegand";

            return data;
		}

        /// <summary>
        /// 卡片动作
        /// </summary>
        public ActivationMethod GetActivationMethod()
        {
            // With no access rules, CurrentAccessRule is null and the result falls back to
            // ActivationMethod.NONE.
            return CurrentAccessRule?.ActivationMethod ?? ActivationMethod.NONE;
        }

        public bool IsExpired()
        {
            // A never-expiring record short-circuits to false. Otherwise it is expired only when
            // Expiry is strictly earlier than DateTimeKit.Now, so an Expiry equal to now is not
            // yet expired.
            return !IsNeverExpiry() && Expiry.CompareTo(DateTimeKit.Now) < 0;
        }

        public bool IsNeverExpiry()
        {
            return Expiry.Equals(DateTime.MinValue);
        }

        /// <summary>
        /// True only when EffectDate is strictly earlier than now. An unset EffectDate (MinValue)
        /// therefore always counts as in effect.
        /// </summary>
        public bool IsInEffective()
        {
            return EffectDate.CompareTo(DateTimeKit.Now) < 0;
        }

        /// <summary>
        /// Other keys go to the base class. For BUILDING_ACCESSES it accepts two payload shapes and
        /// always returns true, so the key counts as handled even when nothing is read.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (!string.Equals(serverKey, BUILDING_ACCESSES_API))
            {
                return base.parseCustom(serverKey, jObj);
            }
            // A missing or empty array leaves every property unchanged.
            JArray rules = jObj.OptJSONArray(BUILDING_ACCESSES_API, null);
            if (rules == null || rules.Length() <= 0)
            {
                return true;
            }
            // Only the first element is used. Any further accesses in the array are ignored.
            JObject access = rules.GetJSONObject(0);
            // Nested shape: the element has both its own BUILDING_ACCESSES array and a
            // BUILDING_SYSTEM_KEY. The system ID is read here, and the first inner object is
            // parsed into this instance.
            if (access != null && access.Has(BUILDING_ACCESSES_API) && access.Has(BUILDING_SYSTEM_KEY_API))
            {
                // Convert.ToInt64 on the value's string form throws FormatException if the key
                // holds a non-numeric value.
                BuildingSystemID = Convert.ToInt64(access.Opt(BUILDING_SYSTEM_KEY_API, null).ToString());
                JArray ias = access.OptJSONArray(BUILDING_ACCESSES_API, null);
                if (ias != null && ias.Length() > 0)
                {
                    Parse(ias.GetJSONObject(0));
                }
                return true;
            }
            // Flat shape: the element itself is the access record and is parsed directly into this
            // instance.
            Parse(access);
            return true;
        }

        protected override void parseList(string serverKey, JArray array)
        {
            // The base runs first. For SYNC_ACCESS_RULES the list it may have produced is then
            // replaced by typed AccessRule objects.
            base.parseList(serverKey, array);
            if (string.Equals(serverKey, SYNC_ACCESS_RULES))
            {
                AccessRules = this.genericParse<AccessRule>(array);
            }
        }

        /// <summary>
        /// Create and update send the identical body built by ToSubmitData.
        /// </summary>
        protected override JObject toPost()
        {
            return ToSubmitData();
        }

        protected override JObject toPut() {
            return ToSubmitData();
        }

        protected override bool toJsonCustom(string key, JObject jObj) {
            // Returning true tells the base the key is handled, which keeps the card system out of
            // the generated JSON.
            if (string.Equals(key, CARD_SYSTEM))
            {
                return true;
            }
            return base.toJsonCustom(key, jObj);
        }

        /// <summary>
        /// Builds the inner access object, then wraps it as { USER_KEY: UserID, BUILDING_ACCESSES:
        /// [access] }. Required keys always go out, with null URLs sent as empty strings and
        /// Visible sent as "T" or "F". Optional keys are added only when they hold a real value.
        /// </summary>
        private JObject ToSubmitData() {
            JObject ia = new JObject()
                .Put(CARD_SYSTEM_KEY_API, CardSystemID)
                .Put(CARD_U_R_L_API, CardURL ?? string.Empty)
                .Put(CARD_BACKSIDE_U_R_L, CardBackSideUrl ?? string.Empty)
                .Put(VISIBLE_API, Visible ? "T" : "F")
                .Put(ACTIVATION_DISTANCE_API, ActivationDistance)
                .Put(BUILDING_ACCESS_KEY_API, ID);

            if (!StringUtils.IsNullOrEmpty(CustomCardWiegand))
            {
                ia.Put(CUSTOM_CARD_WIEGAND_API, CustomCardWiegand);
            }
            // Leaving EXPIRY out for MinValue keeps the "never expires" meaning that IsNeverExpiry
            // applies locally.
            if (Expiry > DateTime.MinValue)
            {
                ia.Put(EXPIRY_API, DateFormatter.Format(Expiry));
            }
            if (EffectDate > DateTime.MinValue)
            {
                ia.Put(EFFECT_DATE_API, DateFormatter.Format(EffectDate));
            }
            if (CardVisualTemplateId > 0L)
            {
                ia.Put(BUILDING_SYSTEM_VISUAL_TEMPLATE_KEY, CardVisualTemplateId);
            }
            // The card number is sent for an existing record (ID > 0) or when the card system's
            // CardNumberAllocation is exactly "Manual". For a new record under any other
            // allocation, the key is left out.
            if (ID > 0L || (this.CardSystem != null && this.CardSystem.CardNumberAllocation == "Manual"))
            {
                ia.Put(CARD_NUMBER_API, CardNumber);
            }
            if (Custom != null)
            {
                ia.Put(CUSTOM_API, Custom.ToPost());
            }
            if (CertificateFiles != null)
            {
                ia.Put(GetPropertyAPIName("CertificateFiles"), CertificateFiles.ToPost());
            }
            if (CertificatesKey > 0L)
            {
                ia.Put(CERTIFICATES_KEY_API, CertificatesKey);
            }
            // Unlike the other string checks, this uses IsNullOrWhiteSpace, so a PIN of only
            // spaces is not sent.
            if (!string.IsNullOrWhiteSpace(UserPin))
            {
                ia.Put(USER_PIN_API, UserPin);
            }
            return new JObject().Put(USER_KEY_API, UserID).Put(BUILDING_ACCESSES_API, new JArray().Put(ia));
        }

        /// <summary>
        /// The distance is chosen from the first positive value among the reader's, this access's
        /// and the building system's, otherwise 0. Manual, Auto and Shake use it as is, and every
        /// other type multiplies it by 9. Example: reader 0, access 0, building system 5, another
        /// type gives 45.
        /// </summary>
        public long ActivationDistanceRequired(Reader reader, OpenDoorType type)
        {
            long multiple = (type.Equals(OpenDoorType.Manual) || type.Equals(OpenDoorType.Auto) || type.Equals(OpenDoorType.Shake)) ? 1 : 9;
            long activeDistance;
            if (reader.ActivationDistance > 0L)
            {
                activeDistance = reader.ActivationDistance;
            }
            else if (ActivationDistance > 0L)
            {
                activeDistance = ActivationDistance;
            }
            else
            {
                // A missing CardSystem or BuildingSystem makes the chain null, and
                // GetValueOrDefault turns it into 0. A required distance of 0 only admits readers
                // at distance 0 or less in CheckOpenTypeAndDistance.
                activeDistance = (this.CardSystem?.BuildingSystem?.ActivationDistance).GetValueOrDefault();
            }
            return multiple * activeDistance;
        }

        /// <summary>
        /// Returns null, not an empty list, when no readers are known. Otherwise it returns a new
        /// list that may be empty if none pass CheckOpenTypeAndDistance.
        /// </summary>
        public IList<Reader> ActivationOnlineReaders(OpenDoorType type) {
            if (AccessibilityOnlineReaders == null || AccessibilityOnlineReaders.Count == 0)
            {
                return null;
            }
            return new List<Reader>(AccessibilityOnlineReaders.Where(p => CheckOpenTypeAndDistance(p, type)));
        }

        public Reader ActivationReaderNearestForLED(OpenDoorType type) {
            IList<Reader> readers = ActivationOnlineReaders(type);
            if (type == OpenDoorType.Auto)
            {
                // For Auto, readers without hardware info are also dropped. The null-conditional
                // keeps a null list null.
                readers = readers?.Where(p => p.HasHardwareInfo()).ToList();
            }
            if (readers == null || readers.Count == 0)
            {
                return null;
            }
            // Ranks by signal strength, not distance, choosing the highest RSSI. With -70 and -55,
            // the -55 reader is returned.
            return readers.OrderByDescending(p => p.RSSI).First();
        }

        /// <summary>
        /// Manual and Shake are always allowed. Auto is allowed when the custom auto status is On
        /// or Unknown (no custom data counts as Unknown), and every other type is refused.
        /// </summary>
        public bool CanAccessWithType(OpenDoorType type)
        {
            if (type == OpenDoorType.Manual)
            {
                return true;
            }
            if (type == OpenDoorType.Shake)
            {
                return true;
            }
            if (type != OpenDoorType.Auto)
            {
                return false;
            }
            if (Custom?.AutoStatus == AutoAuthenticateStatus.On)
            {
                return true;
            }
            return Custom == null || Custom.AutoStatus == AutoAuthenticateStatus.Unknown;
        }

        /// <summary>
        /// Manual and Shake skip the distance test entirely. Every other type passes only if
        /// distance × 100 does not exceed the required distance.
        /// </summary>
        public bool CheckOpenTypeAndDistance(Reader reader, OpenDoorType type)
        {
            if (type.Equals(OpenDoorType.Manual) || type.Equals(OpenDoorType.Shake))
            {
                return true;
            }
            // Example for Auto with a required distance of 60: distance 0.5 gives 50 ≤ 60 and
            // passes, while 0.61 gives 61 and fails. Because Manual and Shake return above, the
            // multiplier of 1 matters here only for Auto.
            return reader.Distance * 100d <= ActivationDistanceRequired(reader, type);
        }
	}
}
