/*
 * Models an organization record exchanged with the server as JSON. It holds the organization's
 * identity, contacts, building and card systems, allowed login methods, and the current user's
 * roles and acceptance status. fieldMap ties each server key to a property. Keys that need
 * conversion are decoded in parseCustom and encoded in toJsonCustom, and arrays are decoded in
 * parseList. Several values are packed into single strings on the wire: login methods as
 * comma-separated tokens, the card range with a dash, approved domains with commas, and the
 * acceptance status as a name. Setters for Name, Selected, UserAcceptanceStatus,
 * OrgUniversalIdentity and AuthenticationRequired raise change notifications.
 */
using com.cyrodor.Access.CoreUtils;
using com.cyrodor.Access.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Extends BaseIdentity by overriding its fieldMap, parseCustom, parseList and toJsonCustom
    /// hooks to add this type's keys, deferring to the base for any key it does not handle.
    /// </summary>
    public class Company : BaseIdentity
    {
        /// <summary>
        /// Wire values of USER_STATUS. parseCustom maps them to AcceptanceStatus and toJsonCustom
        /// maps them back; any other value is read as NONE, and NONE is written as an empty string.
        /// </summary>
        public const String PENDING_ACCEPTANCE_STATUS = "PENDING_ACCEPTANCE";
        public const String ACCEPTED_STATUS = "ACCEPTED";
        public const String REJECTED_STATUS = "REJECTED";
        public const String STATUS_DENY = "D";
        public const String FILTER = "FILTER";
        /// <summary>
        /// Server-side key names. fieldMap pairs most of them with a property name, and the rest
        /// are converted by hand in parseCustom and toJsonCustom.
        /// </summary>
        public const String ADDRESS_API = "ADDRESS";
        public const String ALLOW_AUTHENTICATE_API = "ALLOW_AUTHENTICATE";
        public const String AUTO_ALLOCATE_LICENSES_API = "AUTO_ALLOCATE_LICENSES";
        public const String BUILDING_MAPS_API = "BUILDING_MAPS";
        public const String BUILDING_SYSTEMS_API = "BUILDING_SYSTEMS";
        public const String CARD_SYSTEMS_API = "CARD_SYSTEMS";
        public const String CARD_RANGE_API = "CARD_RANGE";
        public const String COMPANY_KEY_API = "COMPANY_KEY";
        public const String CONTACTS_API = "CONTACTS";
        public const String CUSTOM_API = "CUSTOM";
        public const String DELETE_ALLOW_API = "DELETE_ALLOW";
        public const String DOMAIN_API = "DOMAIN";
        public const String DUNS_API = "D_U_N_S";
        public const String FIRMWARE_UPDATE_TYPE_API = "FIRMWARE_UPDATE_TYPE";
        /// <summary>
        /// Tokens inside the ALLOW_AUTHENTICATE string, one per permitted login method. Reading
        /// tests for each with a substring match, and writing joins the ones that are set with
        /// commas.
        /// </summary>
        public const String KEY_BASIC = "em";
        public const String KEY_CERT = "ce";
        public const String KEY_GOOGLE = "g+";
        public const String KEY_SAML = "saml";
        public const String LOGO_URL_API = "LOGO_U_R_L";
        public const String NAME_API = "NAME";
        public const String NAME_PROPERTY = "Name";
        public const String PRIMARY_CONTACT_API = "PRIMARY_CONTACT_KEY";
        public const String STATUS_API = "STATUS";
        public const String TYPE_API = "TYPE";
        public const String VENDOR_API = "VENDOR";
        public const String USER_STATUS_API = "USER_STATUS";
        public const String APPROVED_DOMAINS_API = "APPROVED_DOMAINS";
        public const String USER_DEVICE_STATUS = "USER_DEVICE_STATUS";
        public const String SUPPORT_VIRTUAL_CREDENTIAL_API = "SUPPORT_VIRTUAL_CREDENTIAL";
        public const string UNIVERSAL_IDENTITY_API = "UNIVERSAL_IDENTITY";
        public const string UNIVERSAL_CRED_SUPPORT_API = "UNIVERSAL_CRED_SUPPORT";
        public const string SYSTEM_COMPANY_NAME = "System";
        public const string SYSTEM_COMPANY_ROLE = "Cyrodor System Administrator";
        public const long SYSTEM_COMPANY_ID = -2;

        private IList<string> iApprovedDomains;
        /// <summary>
        /// Filled by parseCustom from a comma-separated string. The value assigned there is a
        /// string array, so this list has a fixed size: Add or Remove on it throws
        /// NotSupportedException until a new list is assigned.
        /// </summary>
        [DataMember(Name = APPROVED_DOMAINS_API)]
        public IList<string> ApprovedDomains
        {
            get
            {
                return this.iApprovedDomains;
            }
            set
            {
                this.iApprovedDomains = value;
            }
        }

        private Address iAddress;
        public Address Address
        {
            get
            {
                return this.iAddress;
            }
            set
            {
                this.iAddress = value;
            }
        }

        /// <summary>
        /// One of four login flags that are decoded from and encoded into the single
        /// ALLOW_AUTHENTICATE string. The conversion is in parseCustom and toJsonCustom.
        /// </summary>
        private bool iBasicAuthAllowed;
        public bool BasicAuthAllowed
        {
            get
            {
                return this.iBasicAuthAllowed;
            }
            set
            {
                this.iBasicAuthAllowed = value;
            }
        }

        private long iAllowAllocateLicenses;
        public long AllowAllocateLicenses
        {
            get
            {
                return this.iAllowAllocateLicenses;
            }
            set
            {
                this.iAllowAllocateLicenses = value;
            }
        }

        /// <summary>
        /// Starts as an empty list so callers can enumerate it before any parse. parseList replaces
        /// it with a new list rather than adding to it. It is excluded from Newtonsoft
        /// serialization, and toJsonCustom also skips its key.
        /// </summary>
        private IList<BuildingMap> iBuildingMaps = new List<BuildingMap>();
        [JsonIgnore]
        public IList<BuildingMap> BuildingMaps
        {
            get
            {
                return this.iBuildingMaps;
            }
            set
            {
                this.iBuildingMaps = value;
            }
        }

        /// <summary>
        /// Replaced wholesale by parseList on BUILDING_SYSTEMS. Like building maps, it is excluded
        /// from Newtonsoft serialization, and toJsonCustom writes nothing for its key.
        /// </summary>
        private IList<BuildingSystem> iBuildingSystems = new List<BuildingSystem>();
        [JsonIgnore]
        public IList<BuildingSystem> BuildingSystems
        {
            get
            {
                return this.iBuildingSystems;
            }
            set
                  {
                this.iBuildingSystems = value;
            }
        }

        /// <summary>
        /// Replaced wholesale by parseList on CARD_SYSTEMS. Unlike building maps and systems,
        /// toJsonCustom has no branch for this key and passes it to the base.
        /// </summary>
        private IList<CardSystem> iCardSystems = new List<CardSystem>();
        [JsonIgnore]
        public IList<CardSystem> CardSystems
        {
            get
            {
                return this.iCardSystems;
            }
            set
                  {
                this.iCardSystems = value;
            }
        }

        /// <summary>
        /// Created up front because parseCustom fills this existing instance through FromJsonValue
        /// instead of assigning a new Range. Setting it to null would make that call throw
        /// NullReferenceException.
        /// </summary>
        private Range iCardRange = new Range();
        public Range CardRange
        {
            get
            {
                return this.iCardRange;
            }
            set
            {
                this.iCardRange = value;
            }
        }

        private bool iCertAuthAllowed;
        public bool CertAuthAllowed
        {
            get
            {
                return this.iCertAuthAllowed;
            }
            set
            {
                this.iCertAuthAllowed = value;
            }
        }

        /// <summary>
        /// Replaced by parseList on CONTACTS. toJsonCustom does not intercept this key, so the base
        /// handles it when writing.
        /// </summary>
        private IList<Contact> iContacts = new List<Contact>();
        [JsonIgnore]
        public IList<Contact> Contacts
        {
            get
            {
                return this.iContacts;
            }
            set
                  {
                this.iContacts = value;
            }
        }

        private CompanyCustom iCustom;
        public CompanyCustom Custom
        {
            get
            {
                return iCustom;
            }
            set
            {
                iCustom = value;
            }
        }

        bool iDeleteAllow;
        public bool DeleteAllow
        {
            get
            {
                return iDeleteAllow;
            }
            set
            {
                this.iDeleteAllow = value;
            }
        }

        String iDomain;
        public String Domain
        {
            get
            {
                return iDomain;
            }
            set
            {
                iDomain = value;
            }
        }

        String iDUNS;
        public String DUNS
        {
            get
            {
                return iDUNS;
            }
            set
            {
                this.iDUNS = value;
            }
        }

        bool iGoogleOAuth2Allowed;
        public bool GoogleOAuth2Allowed
        {
            get
            {
                return iGoogleOAuth2Allowed;
            }
            set
            {
                iGoogleOAuth2Allowed = value;
            }
        }

        bool iSamlOAuth2Allowed;
        public bool SamlOAuth2Allowed
        {
            get
            {
                return iSamlOAuth2Allowed;
            }
            set
            {
                this.iSamlOAuth2Allowed = value;
            }
        }

        String iFirmwareUpdateType;
        public String FirmwareUpdateType
        {
            get
            {
                return iFirmwareUpdateType;
            }
            set
            {
                this.iFirmwareUpdateType = value;
            }
        }

        bool iIsVendor;
        public bool IsVendor
        {
            get
            {
                return iIsVendor;
            }
            set
            {
                iIsVendor = value;
            }
        }

        String iLogoUrl;
        public String LogoUrl
        {
            get
            {
                return iLogoUrl;
            }
            set
            {
                this.iLogoUrl = value;
            }
        }

        /// <summary>
        /// The change notification uses NAME_PROPERTY, so bindings to Name refresh. NameEncoded
        /// also writes through this setter.
        /// </summary>
        String iName;
        public String Name
        {
            get
            {
                return this.iName;
            }
            set
            {
                this.iName = value;
                OnPropertyChanged(NAME_PROPERTY);
            }
        }

        long iPrimaryContactID;
        public long PrimaryContactID
        {
            get
            {
                return iPrimaryContactID;
            }
            set
            {
                iPrimaryContactID = value;
            }
        }

        String iStatus;
        public String Status
        {
            get
            {
                return iStatus;
            }
            set
            {
                iStatus = value;
            }
        }

        /// <summary>
        /// The NAME server key maps here. Because both accessors forward to Name, a parsed NAME
        /// value goes through the Name setter and raises its notification.
        /// </summary>
        String iNameEncoded;
        public String NameEncoded
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        public String Type
        {
            get
            {
                return iNameEncoded;
            }
            set
            {
                iNameEncoded = value;
            }
        }

        String iVersion = "1.0";
        public String Version
        {
            get
            {
                return this.iVersion;
            }
            set
            {
                this.iVersion = value;
            }
        }

        /// <summary>
        /// Selection flag kept out of JSON. It is cleared whenever the acceptance status becomes
        /// PENDING_ACCEPTANCE.
        /// </summary>
        bool iSelected;
        [JsonIgnore]
        public bool Selected
        {
            get
            {
                return iSelected;
            }
            set
            {
                this.iSelected = value;
                OnPropertyChanged("Selected");
            }
        }

        AcceptanceStatus iUserAcceptanceStatus;
        public AcceptanceStatus UserAcceptanceStatus
        {
            get
            {
                return this.iUserAcceptanceStatus;
            }
            set
            {
                this.iUserAcceptanceStatus = value;
                OnPropertyChanged("UserAcceptanceStatus");
                // A pending invitation cannot stay selected, so PENDING_ACCEPTANCE clears
                // Selected. Selected then raises its own notification after the one for this
                // property. Other statuses leave Selected as it is.
                switch (value)
                {
                    case AcceptanceStatus.PENDING_ACCEPTANCE:
                        {
                            this.Selected = false;
                            break;
                        }
                }
            }
        }

        UniversalIdentity iOrgUniversalIdentity;
        public UniversalIdentity OrgUniversalIdentity
        {
            get
            {
                return this.iOrgUniversalIdentity;
            }
            set
            {
                this.iOrgUniversalIdentity = value;
                OnPropertyChanged("OrgUniversalIdentity");
            }
        }

        /// <summary>
        /// Flag set rebuilt by parseCustom from a JSON object that maps role names to booleans. The
        /// rebuild starts from General and ORs in each role found true.
        /// </summary>
        UserRole iUserRoles;
        [DataMember(Name = "USER_ROLES")]
        public UserRole UserRoles
        {
            get
            {
                return iUserRoles;
            }
            set
            {
                this.iUserRoles = value;
            }
        }

        /// <summary>
        /// The value is reachable both as a public field and through the property. It starts as an
        /// empty string rather than null, is excluded from Newtonsoft output, and raises a change
        /// notification when set through the property.
        /// </summary>
        public String iAuthenticationRequired = String.Empty;
        [IgnoreComparision]
        [JsonIgnore]
        public String AuthenticationRequired
        {
            get
            {
                return this.iAuthenticationRequired;
            }
            set
            {
                this.iAuthenticationRequired = value;
                OnPropertyChanged("AuthenticationRequired");
            }
        }

        private UserDeviceStatus iUserDeviceStatus;
        public UserDeviceStatus UserDeviceStatus
        {
            get
            {
                return this.iUserDeviceStatus;
            }
            set
            {
                this.iUserDeviceStatus = value;
            }
        }

        bool iIsSupportVirtualWallet;
        public bool IsSupportVirtualWallet
        {
            get
            {
                return iIsSupportVirtualWallet;
            }
            set
            {
                iIsSupportVirtualWallet = value;
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison of Name, so Name must be non-null whenever this is
        /// read.
        /// </summary>
        public bool IsUniversalOrg
        {
            get
            {
                return this.Name.Equals("Cyrodor Universal Identity");
            }
        }

        /// <summary>
        /// Extends the base map of server keys to property names; an assignment here overrides any
        /// same key set by the base. CARD_RANGE and ALLOW_AUTHENTICATE map to CUSTOM_FIELD_API
        /// instead of a property, and parseCustom and toJsonCustom convert their values.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<String, String> map = base.fieldMap();

            map[COMPANY_KEY_API] = "ID";
            map[CONTACTS_API] = "Contacts";
            map[CUSTOM_API] = "Custom";
            map[DELETE_ALLOW_API] = "DeleteAllow";
            map[LOGO_URL_API] = "LogoUrl";
            // NAME is routed through NameEncoded, which forwards to Name.
            map[NAME_API] = "NameEncoded";
            map[ADDRESS_API] = "Address";
            map[DUNS_API] = "DUNS";
            map[VENDOR_API] = "IsVendor";
            map[BUILDING_MAPS_API] = "BuildingMaps";
            map[BUILDING_SYSTEMS_API] = "BuildingSystems";
            map[CARD_SYSTEMS_API] = "CardSystems";
            map[CARD_RANGE_API] = CUSTOM_FIELD_API;
            map[ALLOW_AUTHENTICATE_API] = CUSTOM_FIELD_API;
            map[PRIMARY_CONTACT_API] = "PrimaryContactID";
            map[TYPE_API] = "Type";
            map[AUTO_ALLOCATE_LICENSES_API] = "AllowAllocateLicenses";
            map[FIRMWARE_UPDATE_TYPE_API] = "FirmwareUpdateType";
            map[STATUS_API] = "Status";
            map[DOMAIN_API] = "Domain";
            map[USER_STATUS_API] = "UserAcceptanceStatus";
            map[USER_DEVICE_STATUS] = "UserDeviceStatus";
            map[SUPPORT_VIRTUAL_CREDENTIAL_API] = "IsSupportVirtualWallet";
            map[UNIVERSAL_IDENTITY_API] = "OrgUniversalIdentity";
            return map;
        }

        /// <summary>
        /// Handles the server keys that need conversion and returns true once one is handled. Any
        /// key it does not recognise falls through to the base implementation, whose result is
        /// returned.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (string.Equals(serverKey, GetPropertyAPIName("UserRoles")))
            {
                // Reset before reading so that roles from an earlier parse do not linger. If the
                // key yields no object, only General remains.
                UserRoles = UserRole.General;

                JObject obj = jObj.GetObject(serverKey, null);
                if (obj == null)
                {
                    return true;
                }
                // The JSON keys are the enum names with underscores turned into spaces. For
                // example, People_Management is looked up as "People Management"; single-word
                // names are used as they are.
                String peopleManagementText = Enum.GetName(typeof(UserRole), UserRole.People_Management).Replace("_", " ");
                String updategraphicsText = Enum.GetName(typeof(UserRole), UserRole.Update_Graphics).Replace("_", " ");
                String developerText = Enum.GetName(typeof(UserRole), UserRole.Developer).Replace("_", " ");
                String installerText = Enum.GetName(typeof(UserRole), UserRole.Installer);
                String monitoringText = Enum.GetName(typeof(UserRole), UserRole.Monitoring);
                String reportingText = Enum.GetName(typeof(UserRole), UserRole.Reporting);
                String adminText = Enum.GetName(typeof(UserRole), UserRole.Admin);
                String addOrganizationText = Enum.GetName(typeof(UserRole), UserRole.Add_Organization).Replace("_", " ");

                if (obj.Has(developerText) && obj.GetBoolean(developerText, false))
                {
                    UserRoles |= UserRole.Developer;
                }
                if (obj.Has(addOrganizationText) && obj.GetBoolean(addOrganizationText, false))
                {
                    UserRoles |= UserRole.Add_Organization;
                }
                // Admin ends the parse. Developer and Add_Organization, checked earlier, are kept,
                // but Installer, Monitoring, Reporting, People_Management and Update_Graphics are
                // not added even when true. For {"Developer":true,"Admin":true,"Reporting":true}
                // the result is General | Developer | Admin.
                if (obj.Has(adminText) && obj.GetBoolean(adminText, false))
                {
                    UserRoles |= UserRole.Admin;
                    return true;
                }
                if (obj.Has(installerText) && obj.GetBoolean(installerText, false))
                {
                    UserRoles |= UserRole.Installer;
                }
                if (obj.Has(monitoringText) && obj.GetBoolean(monitoringText, false))
                {
                    UserRoles |= UserRole.Monitoring;
                }
                if (obj.Has(reportingText) && obj.GetBoolean(reportingText, false))
                {
                    UserRoles |= UserRole.Reporting;
                }
                if (obj.Has(peopleManagementText) && obj.GetBoolean(peopleManagementText, false))
                {
                    UserRoles |= UserRole.People_Management;
                }
                if (obj.Has(updategraphicsText) && obj.GetBoolean(updategraphicsText, false))
                {
                    UserRoles |= UserRole.Update_Graphics;
                }
            }
            else if (string.Equals(serverKey, APPROVED_DOMAINS_API))
            {
                // Empty entries are dropped, so "a.com,,b.com" gives ["a.com","b.com"] and an
                // empty string gives an empty array.
                ApprovedDomains = jObj.Get(APPROVED_DOMAINS_API).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (string.Equals(serverKey, CARD_RANGE_API))
            {
                // Fills the existing CardRange in place from a dash-separated value. toJsonCustom
                // writes it back with the same separator.
                CardRange.FromJsonValue(jObj.Get(CARD_RANGE_API), "-");
            }
            else if (string.Equals(serverKey, ALLOW_AUTHENTICATE_API))
            {
                string authAllowedStr = jObj.Get(ALLOW_AUTHENTICATE_API);
                // Each flag comes from a substring test, so token order and separators do not
                // matter: "g+,em" sets Basic and Google and clears SAML and Cert. All four flags
                // are assigned, so any method absent from the string is turned off.
                this.BasicAuthAllowed = authAllowedStr.Contains(KEY_BASIC);
                this.GoogleOAuth2Allowed = authAllowedStr.Contains(KEY_GOOGLE);
                this.SamlOAuth2Allowed = authAllowedStr.Contains(KEY_SAML);
                this.CertAuthAllowed = authAllowedStr.Contains(KEY_CERT);
            }
            else if (string.Equals(serverKey, USER_STATUS_API))
            {
                String userStatusStr = jObj.Get(USER_STATUS_API);

                    // Exact, case-sensitive match against the three status constants. Anything
                    // else, including null, becomes NONE through the final branch.
                    if (string.Equals(userStatusStr, ACCEPTED_STATUS))
                {
                    UserAcceptanceStatus = AcceptanceStatus.ACCEPTED;
                }
                else if (string.Equals(userStatusStr, PENDING_ACCEPTANCE_STATUS))
                {
                    UserAcceptanceStatus = AcceptanceStatus.PENDING_ACCEPTANCE;
                }
                else if (string.Equals(userStatusStr, REJECTED_STATUS))
                {
                    UserAcceptanceStatus = AcceptanceStatus.REJECTED;
                }
                else
                {
                    UserAcceptanceStatus = AcceptanceStatus.NONE;
                }
            }
            else if (string.Equals(serverKey, UNIVERSAL_IDENTITY_API))
            {
                string orgStr = jObj.Get(UNIVERSAL_IDENTITY_API);
                    // An empty value leaves OrgUniversalIdentity unchanged. A non-empty value must
                    // be an enum member name or numeric value, or Enum.Parse throws
                    // ArgumentException.
                    if (!StringUtils.IsEmpty(orgStr))
                {
                    OrgUniversalIdentity = (UniversalIdentity)Enum.Parse(typeof(UniversalIdentity), orgStr);
                }
            }
            else
            {
                return base.parseCustom(serverKey, jObj);
            }
            return true;
        }

        /// <summary>
        /// The base handles the array first. Then each of the four collection keys replaces its
        /// matching list with items built by genericParse; other keys are left to the base alone.
        /// </summary>
        protected override void parseList(string serverKey, JArray array)
        {
            base.parseList(serverKey, array);
            if (string.Equals(serverKey, BUILDING_MAPS_API))
            {
                BuildingMaps = this.genericParse<BuildingMap>(array);
            }
            else if (string.Equals(serverKey, BUILDING_SYSTEMS_API))
            {
                BuildingSystems = this.genericParse<BuildingSystem>(array);
            }
            else if (string.Equals(serverKey, CARD_SYSTEMS_API))
            {
                CardSystems = this.genericParse<CardSystem>(array);
            }
            else if (string.Equals(serverKey, CONTACTS_API))
            {
                Contacts = this.genericParse<Contact>(array);
            }
        }

        /// <summary>
        /// Writes the keys whose wire form differs from their property and returns true after
        /// handling one. Any other key is delegated to the base, whose result is returned.
        /// </summary>
        protected override bool toJsonCustom(string key, JObject jObj)
        {
            if (string.Equals(key, ALLOW_AUTHENTICATE_API))
            {
                // Builds a comma-separated token list in a fixed order (basic, Google, SAML, cert)
                // and trims the trailing separator. With Basic and SAML set the result is
                // "em,saml"; with no flag set an empty string is written.
                string allowed = "";
                string separator = ",";
                if (BasicAuthAllowed)
                {
                    allowed = allowed + KEY_BASIC + separator;
                }
                if (GoogleOAuth2Allowed)
                {
                    allowed = allowed + KEY_GOOGLE + separator;
                }
                if (SamlOAuth2Allowed)
                {
                    allowed = allowed + KEY_SAML + separator;
                }
                if (CertAuthAllowed)
                {
                    allowed = allowed + KEY_CERT + separator;
                }
                if (allowed.Length > 0)
                {
                    allowed = allowed.Substring(0, allowed.Length - separator.Length);
                }
                jObj.Put(ALLOW_AUTHENTICATE_API, allowed);
                return true;
            }
            else if (string.Equals(key, CARD_RANGE_API))
            {
                jObj.Put(CARD_RANGE_API, CardRange.ToJsonValue("-"));
                return true;
            }
            else if (string.Equals(key, USER_STATUS_API))
            {
                // NONE, or any status other than the three handled here, writes an empty string,
                // which parseCustom reads back as NONE.
                String value = string.Empty;
                if (UserAcceptanceStatus == AcceptanceStatus.ACCEPTED)
                {
                    value = ACCEPTED_STATUS;
                }
                else if (UserAcceptanceStatus == AcceptanceStatus.PENDING_ACCEPTANCE)
                {
                    value = PENDING_ACCEPTANCE_STATUS;
                }
                else if (UserAcceptanceStatus == AcceptanceStatus.REJECTED)
                {
                    value = REJECTED_STATUS;
                }
                jObj.Put(USER_STATUS_API, value);
                return true;
            }
            else if (StringUtils.EqualsAny(key, new string[] { BUILDING_MAPS_API, BUILDING_SYSTEMS_API }))
            {
                return true;
            }
            else if(string.Equals(key, PRIMARY_CONTACT_API))
            {
                // A zero PrimaryContactID is treated as no contact, and the key is left out. Any
                // other value is written by the base.
                if(PrimaryContactID != 0)
                {
                    return base.toJsonCustom(key, jObj);
                }
                return true;
            }
            else
            {
                return base.toJsonCustom(key, jObj);
            }
        }
    }
}
