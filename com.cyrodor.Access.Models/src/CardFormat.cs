/*
 * Models a card format record from the server and turns its type text into the card kinds used
 * when building credentials. fieldMap ties each server key to a property name, and CARD_FORMAT_KEY
 * goes to the inherited ID. Setting Type also builds a CardFormatType from the same text, and a
 * switch resolves that text to a bit type and a card technology. The extension method separately
 * converts Type into a CredentialFormat enum value by name. When that conversion fails, it logs
 * the failure and keeps the enum's default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Cyrodor.SafeAccess.CardSimLib.Proto.WalletWiegand;
using Cyteno.JsonApi.Core;
using com.cyrodor.Access.Sdk;

namespace com.cyrodor.Access.Models
{
        public class CardFormat : BaseIdentity
        {

                public const string CARD_FORMAT_FARPOINTE_2 = "Farpointe 2";
                public const String CARD_RANGE_API = "CARD_RANGE";
                public const string CARD_TYPE_KEY_API = "CARD_TYPE_KEY";
                public const string CARD_U_R_L_API = "CARD_U_R_L";
                public const String COMPANY_CODE_RANGE_API = "COMPANY_CODE_RANGE";
                public const string CARD_FORMAT_WIEGAND_GENERIC = "Generic Wiegand Bitstream";
                public const String FACILITY_API = "FACILITY";
                public const String MODIFIER_API = "MODIFIER";
                public const string NAME_API = "NAME";
                public const string CARD_FORMAT_KEY_API = "CARD_FORMAT_KEY";
                public const string STATUS_API = "STATUS";
                public const string TYPE_API = "TYPE";
                public const string VERSION_API = "VERSION";

                private string cardRange;
                private CardType cardType;
                private long cardTypeKey;
                private string cardUrl;
                private string companyCodeRange;
                private string fullName;
                private string facility;
                private string modifier;
                private string name;
                private bool status;
                private CardFormatType iTypeMapped;
                private string iType;
                private long version;

                public string CardRange
                {
                        get { return cardRange; }
                        set { cardRange = value; }
                }

                /// <summary>
                /// JsonIgnore keeps the nested CardType object out of Newtonsoft serialization and
                /// deserialization; only the numeric CardTypeID has an entry in fieldMap.
                /// </summary>
                [JsonIgnore]
		public CardType CardType {
                        get { return cardType; }
                        set { cardType = value; }
                }

                public long CardTypeID {
                        get { return cardTypeKey; }
                        set { cardTypeKey = value; }
                }

                public string CardURL {
                        get { return cardUrl; }
                        set { cardUrl = value; }
                }

                public string CompanyCodeRange {
                        get { return companyCodeRange; }
                        set { companyCodeRange = value; }
                }

                public string FullName {
                        get { return fullName; }
                        set { fullName = value; }
                }

                public string Facility {
                        get { return facility; }
                        set { facility = value; }
                }

                public string Modifier {
                        get { return modifier; }
                        set { modifier = value; }
                }

                public string Name {
                        get { return this.name; }
                        set { this.name = value; }
                }

                public bool Status {
                        get { return status; }
                        set { status = value; }
                }

                public CardFormatType TypeMapped {
                        // If no mapped value has been stored, each read builds a fresh
                        // CardFormatType from iType and does not keep it, so two reads return
                        // different objects with equal contents.
                        get { return (iTypeMapped == null) ? new CardFormatType(iType) : iTypeMapped; }
                        set { iTypeMapped = value; }
                }

                public string Type {
                        get { return iType; }
                        set {
                                // TypeMapped is set from the new text before iType is stored,
                                // which keeps the two in step. A null value reaches the switch's
                                // default branch and yields FASC_N.
                                this.TypeMapped = new CardFormatType(value);
                                this.iType = value;

                        }
                }

                public long Version {
                        get { return version; }
                        set { version = value; }
                }

                protected override    IDictionary<string,    string> fieldMap() {
			var map = base.fieldMap();
			// Keys are the exact server field names. The card format key lands on ID from the base
			// class, while fullName and cardType have no entry here.
			map [CARD_FORMAT_KEY_API] = "ID";
			map [CARD_TYPE_KEY_API] =   "CardTypeID";
			map [CARD_RANGE_API] =	    "CardRange";
			map [CARD_U_R_L_API]=	    "CardURL";
			map [COMPANY_CODE_RANGE_API]= "CompanyCodeRange";
			map [FACILITY_API]=		"Facility";
			map [MODIFIER_API] =	    "Modifier";
			map [NAME_API] =		"Name";
			map [STATUS_API]=		"Status";
			map [TYPE_API]=		    "Type";
			map [VERSION_API]=		"Version";
			return map;
                }

                public CardFormat() : base()
                {
                }
        }

        public static class CardFormatExtension
        {
                public static CredentialFormat ToCredentialCommandFormat(this CardFormat cardFormat)
                {

                        // Starts as the enum's zero value, which is what the method returns if
                        // anything inside the try throws.
                        var format = new CredentialFormat();
                        try
                        {
                                // Spaces and hyphens are removed before a case-sensitive name
                                // lookup, so "MIFARE Classic 1k" becomes "MIFAREClassic1k" and
                                // must equal a CredentialFormat member name. A null Type or a null
                                // cardFormat throws inside the try and is caught in the same way
                                // as an unknown name.
                                format = (CredentialFormat) Enum.Parse(typeof(CredentialFormat), cardFormat.Type.Replace(" ", "").Replace("-", ""));

                        }
                        catch (Exception)
                        {
                                // Any failure is only logged, together with the raw type text, and
                                // no exception leaves the method.
                                InfoLog.Write(nameof(CardFormatExtension),
                                        "ToCredentialCommandFormat() - the new card format '" + cardFormat.Type +
                                        "' from server. Need to map on App. Fallback to 'Unknow' format");
                        }

                        return format;
                }
	}

        public class CardFormatType
        {
                public CardBitType Type { get; set; }

                public CardTech Tech { get; set; }

                /// <summary>
                /// Matching is exact and case-sensitive. The EV1 spellings and the short spellings
                /// of 1K and 4K land on the same bit types, and only PKI gets ISO14443 tech.
                /// </summary>
                public CardFormatType(string type)
                {
	    switch (type) {
	    case "PKI":
		    this.Type = CardBitType.PKI;
		    this.Tech = CardTech.ISO14443;
		    break;
	    case "MIFARE Classic EV1 1K":
		    this.Type = CardBitType.MifareClassic_1k;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    case "MIFARE Classic EV1 4K":
		    this.Type = CardBitType.MifareClassic_4k;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    case "MIFARE Classic 4k":
		    this.Type = CardBitType.MifareClassic_4k;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    case "MIFARE Classic 1k":
		    this.Type = CardBitType.MifareClassic_1k;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    case "MIFARE Classic 16k":
		    this.Type = CardBitType.MifareClassic_16k;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    case "MIFARE Classic 256 bytes":
		    this.Type = CardBitType.MifareClassic_256bytes;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    // Any unlisted text, including null, becomes FASC_N with MifareClassic tech.
	    default:
		    this.Type = CardBitType.FASC_N;
		    this.Tech = CardTech.MifareClassic;
		    break;
	    }
                }
        }
}
