/*
 * Represents a user account as it is exchanged with a server, on top of the inherited
 * CompanyIdentity model. fieldMap pairs each server JSON key with the property it fills. The ROLES
 * and ADMIN_ROLES keys map to CUSTOM_FIELD_API and are decoded by parseCustom and encoded by
 * toJsonCustom, where role flags become a JSON object of booleans. List-valued keys are filled in
 * parseList, and Tags is written back in toJsonArray. Several setters raise OnPropertyChanged with
 * the same names that fieldMap uses as targets, while the others store the value silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using com.cyrodor.ComponentModel;
using com.cyrodor.Access;
using com.cyrodor.Access.CoreUtils;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Keeps a user's contact details, role flags, device data and sync timestamps. Identity and
    /// company data come from CompanyIdentity, such as ID, CompanyID and Company.
    /// </summary>
    public class User : CompanyIdentity
    {
        /// <summary>
        /// Constants ending in _API are server JSON keys used by fieldMap and the parse and
        /// serialize overrides. The _PROPERTY and _PROPERTIES constants are property names or
        /// dotted property paths raised through OnPropertyChanged or used as fieldMap targets.
        /// </summary>
        public const string ACCOUNT_CREDENTIAL_PROPERTY = "Account.Credential";
        public const string ACCOUNT_KEY_API = "ACCOUNT_KEY";
        public const string ADDRESS_API = "ADDRESS";
        public const string ADMIN_ROLES_API = "ADMIN_ROLES";
        public const string ALLOW_AUTO_ALLOCATE_LICENSE = "AUTO_ALLOCATE_LICENSES";
        public const string AVATAR_URL_API = "AVATAR_U_R_L";
        public const string BUILDING_ACCESSES_API = "BUILDING_ACCESSES";
        public const string CARD_TYPES_API = "CARD_TYPES";
        public const string COMPANY_NAME_PROPERTY = "Company.Name";
        public const string COUNTRY_KEY_API = "COUNTRY_KEY";
        public const string DEVICE_ACTIVATE_DATE_PROPERTIES = "DeviceInfo.ActivateDate";
        public const string DEVICE_INFO_API = "DEVICE_INFO";
        public const string DEVICE_INFO_PROPERTIES = "DeviceInfo";
        public const string DEVICE_LICENSE_UUID_PROPERTIES = "DeviceInfo.LicenseUUID";
        public const string EMAIL_API = "EMAIL";
        /// <summary>
        /// IsDeveloper compares Email against each entry as a suffix, so an entry must match the
        /// end of the address exactly.
        /// </summary>
        public static readonly string[] EMAIL_DOMAINS = new[] {
            "cyrodor.example"
        };
        public const string EMAIL_PROPERTIES = "Email";
        public const string USER_NAME_PROPERTIES = "UserName";
        public const string FACEBOOK_ID_API = "FACEBOOK_ID";
        public const string FULLNAME_PROPERTY = "FullName";
        public const string HOME_API = "HOME";
        public const string IS_LOGIN_PHONE_API = "IS_LOGIN_PHONE";
        public const string LINKED_IN_API = "LINKED_IN";
        public const string LOGIN_KEY_API = "LOGIN_KEY";
        public const string LAST_SYNC_TIME_PROPERTY = "LastSync";
        public const string LOGIN_TIME_PROPERTY = "LoginTime";
        public const string NAME_API = "NAME";
        public const string OFFICE_API = "OFFICE";
        public const string PHONE_2_API = "PHONE_2";
        public const string PHONE_2_SMS_API = "PHONE_2_SMS";
        public const string PHONE_API = "PHONE";
        public const string PHONE_SMS_API = "PHONE_SMS";
        public const string ROLE_API = "ROLES";
        public const string ROLE_PROPERTY = "Role";
        /// <summary>
        /// These are the keys inside the ROLES JSON object. ROLE_GENERAL is only written by
        /// toJsonCustom and is never read by parseCustom, because parsing always starts from
        /// General.
        /// </summary>
        public const string ROLE_ADMIN = "Admin";
        public const string ROLE_GENERAL = "General";
        public const string ROLE_INSTALLER = "Installer";
        public const string ROLE_MONITORING = "Monitoring";
        public const string ROLE_REPORTING = "Reporting";
        /// <summary>
        /// These keys are read from the ADMIN_ROLES JSON object in parseCustom to set ResetSabre,
        /// CyrodorAppTester and HasCyrodorAdminRoles.
        /// </summary>
        public const string ROLE_RESET_SABRE = "Reset-SABRE";
        public const string ROLE_CYRODOR_APP_TESTER = "ST-App-Tester";
        public const string ROLE_CYRODOR_ADMIN = "ST-Admin";
        public const string ROLE_CYRODOR_SUPPORT_ADMIN = "ST-Support-Admin";
        public const string ROLE_SUB_ADMIN = "Sub-Admin";
        public const string SALUTATION_API = "SALUTATION";
        public const string SKYPE_API = "SKYPE";
        public const string STATUS_API = "STATUS";
        public const string STATUSES_API = "STATUSES";
        public const string USER_STATUS_API = "USER_STATUS";
        public const string USER_STATUSES_API = "USER_STATUSES";
        public const string TOKEN_API = "TOKEN";
        public const string USER_KEY_API = "USER_KEY";
        public const string USERNAME_API = "USERNAME";
        public const string USER_API = "USER";
        public const string TAGS_API = "TAGS";
        public const string HASH_TAGS_API = "HASH_TAGS";
        public const string SUPPORT_VIRTUAL_CREDENTIAL_FILTER = "SUPPORT_VIRTUAL_CREDENTIAL";
        public const string VIRTUAL_WALLET_ENCRYPTION_KEY = "VIRTUAL_WALLET_ENCRYPTION_KEY";
        public const string VIRTUAL_WALLET_DATA = "VIRTUAL_WALLET_DATA";
        public const string USER_INFO = "USER_INFO";
        public const string USER_INFO_1 = "USER_INFO_1";
        public const string USER_INFO_2 = "USER_INFO_2";
        public const string USER_INFO_3 = "USER_INFO_3";
        public const string VISUAL_TEMPLATE_KEY = "VISUAL_TEMPLATE_KEY";
        public const string PENDING_ACCEPTANCE = "PENDING_ACCEPTANCE";
        /// <summary>
        /// The constant's name and its string differ, so compare status text against
        /// DECLINED_ACCEPTANCE itself and not against a literal built from the name.
        /// </summary>
        public const string DECLINED_ACCEPTANCE = "REJECTED";

        private bool iIsActive = false;
        private Account _account = null;
        private long _accountId = 0;
        /// <summary>
        /// Starts at -1 rather than 0, so a user that never received AUTO_ALLOCATE_LICENSES keeps a
        /// value different from both 0 and 1.
        /// </summary>
        private int _autoAllocateLicenses = -1;
        
        private Address _address = null;
        /// <summary>
        /// These lists start out empty and non-null, but their setters accept null, so callers that
        /// replace them must handle null themselves. toJsonArray and toJsonCustom check Tags and
        /// HashTags for null for this reason.
        /// </summary>
        private IList<BuildingAccess> _buildingAccesses = new List<BuildingAccess>();
        private IList<CardType> _cardTypes = new List<CardType>();
        private IList<IFilterInfo> _filters = new List<IFilterInfo>();
        private long _countryId = 0;

        private DeviceInfo iDeviceInfo = null;
        /// <summary>
        /// Starts empty rather than null, though IsDeveloper handles either case.
        /// </summary>
        private string _email = string.Empty;
        private string _faceBookId;
        
        private FullName iFullName = null;
        private string _home;
        private DateTime iLastSync;
        private string _linkedIn;
        private long _loginKey;
        private bool _loginByPhoneAllowed = false;
        private DateTime iLoginTime;
        private string _office;
        private bool _phoneSms;
        private string _phone2;
        private bool _phone2Sms;
        private string _phone = string.Empty;
        private UserRole iRole;
        
        private string _avatarUrl = null;
        private string _userInfo = null;
        private string _userInfo1 = null;
        private string _userInfo2 = null;
        private string _userInfo3 = null;

        /// <summary>
        /// The visual template Id.
        /// </summary>
        private string _visualTemplateId = null;

        private bool _resetSabre = false;
        private bool _cyrodorAppTester = false;
        private bool _hasCyrodorAdminRoles = false;
        private string _salutation;
        private string _skype;
        private IList<string> _tags = new List<string>();
        private IList<Tag> _hashTags = new List<Tag>();
        private string _status;
        private string _userStatus;
        private string _token;
        private string _userName;
        private string _workingHours;

        /// <summary>
        /// Account and AccountID are stored separately. Setting one never updates the other, and
        /// only AccountID is filled from ACCOUNT_KEY through fieldMap.
        /// </summary>
        public Account Account
        {
            get => _account;
            
            set => _account = value;
        }
        
        public long AccountID
        {
            get => _accountId;
            
            set => _accountId = value;
        }
        
        public Address Address
        {
            get => _address;
            
            set => _address = value;
        }
        
        /// <summary>
        /// The name raised here, "AvatarUrl", is also the fieldMap target for AVATAR_URL_API.
        /// </summary>
        public string AvatarUrl
        {
            get => _avatarUrl;
            
            set
            {
                _avatarUrl = value;

                OnPropertyChanged(nameof(AvatarUrl));
            }
        }
        
        /// <summary>
        /// Filled from the AUTO_ALLOCATE_LICENSES key, stored without change notification.
        /// </summary>
        public int AutoAllocateLicenses
        {
            get => _autoAllocateLicenses;
            
            set => _autoAllocateLicenses = value;
        }
        
        /// <summary>
        /// Excluded from Newtonsoft serialization; it is filled in parseList from
        /// BUILDING_ACCESSES, and toJsonCustom returns true without writing it, so it never goes
        /// back to the server.
        /// </summary>
        [JsonIgnore]
        public IList<BuildingAccess> BuildingAccesses
        {
            get => _buildingAccesses;
            
            set => _buildingAccesses = value;
        }
        
        /// <summary>
        /// Filled in parseList from CARD_TYPES and, like BuildingAccesses, skipped by toJsonCustom
        /// and by Newtonsoft serialization.
        /// </summary>
        [JsonIgnore]
        public IList<CardType> CardTypes
        {
            get => _cardTypes;
            
            set => _cardTypes = value;
        }

        /// <summary>
        /// Has no fieldMap entry and is ignored by Newtonsoft, so only code that sets it directly
        /// fills it.
        /// </summary>
        [JsonIgnore]
        public IList<IFilterInfo> Filters
        {
            get => _filters;
            
            set => _filters = value;
        }

        /// <summary>
        /// The checks run in order. A CompanyID of -2 yields "System" even when Company is null.
        /// Otherwise a null Company yields an empty string, and only then is Company.Name read,
        /// which itself may be null.
        /// </summary>
        [JsonIgnore]
        public String CompanyName
        {
            get
            {
                if (CompanyID == -2L)
                    return "System";
                else if (null == Company)
                    return String.Empty;
                else
                    return Company.Name;
            }
        }

        /// <summary>
        /// False when Company is null, because of the null-conditional and the ?? fallback.
        /// </summary>
        public bool IsUniversalUser => this.Company?.IsUniversalOrg ?? false;
        public long CountryID
        {
            get => _countryId;
            
            set => _countryId = value;
        }
        
        
        /// <summary>
        /// Raises "DeviceInfo", the fieldMap target for DEVICE_INFO_API. toJsonCustom skips
        /// DEVICE_INFO, so this value is read from the server but never sent back.
        /// </summary>
        public DeviceInfo DeviceInfo
        {
            get => iDeviceInfo;
            
            set
            {
                iDeviceInfo = value;
                OnPropertyChanged(DEVICE_INFO_PROPERTIES);
            }
        }
        
        public string Email
        {
            get => _email;
            
            set => _email = value;
        }

        public string FaceBookID
        {
            get => _faceBookId;
            
            set => _faceBookId = value;
        }

        /// <summary>
        /// Filled from the NAME key, which fieldMap points at "FullName", the same name raised on
        /// change.
        /// </summary>
        public FullName FullName
        {
            get => iFullName;
            
            set
            {
                iFullName = value;
                OnPropertyChanged(FULLNAME_PROPERTY);
            }
        }
        
        public string Home
        {
            get => _home;
            
            set => _home = value;
        }
        
        /// <summary>
        /// Ignored by Newtonsoft and absent from fieldMap, so it is purely local state with change
        /// notification.
        /// </summary>
        [JsonIgnore]
        public bool IsActive
        {
            get => iIsActive;
            
            set
            {
                iIsActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }
        
        /// <summary>
        /// Set by UpdateLastSync and UpdateLoginTime, which both use local time from DateTime.Now.
        /// </summary>
        public DateTime LastSync
        {
            get
            {
                return iLastSync;
            }
            
            set
            {
                iLastSync = value;
                OnPropertyChanged(LAST_SYNC_TIME_PROPERTY);
            }
        }

        public string Linked_In
        {
            get => _linkedIn;
            
            set => _linkedIn = value;
        }

        public long LoginKey
        {
            get => _loginKey;
            
            set => _loginKey = value;
        }

        /// <summary>
        /// Filled from the IS_LOGIN_PHONE key.
        /// </summary>
        [JsonBoolean]
        public bool LoginByPhoneAllowed
        {
            get => _loginByPhoneAllowed;
            
            set => _loginByPhoneAllowed = value;
        }
        
        /// <summary>
        /// Set by UpdateLoginTime, which also refreshes LastSync right after.
        /// </summary>
        public DateTime LoginTime
        {
            get
            {
                return iLoginTime;
            }
            
            set
            {
                iLoginTime = value;
                OnPropertyChanged(LOGIN_TIME_PROPERTY);
            }
        }

        public string Office
        {
            get => _office;
            
            set => _office = value;
        }

        public string Phone
        {
            get => _phone;
            
            set => _phone = value;
        }

        public bool PhoneSMS
        {
            get => _phoneSms;
            
            set => _phoneSms = value;
        }

        public string Phone2
        {
            get => _phone2;
            
            set => _phone2 = value;
        }

        public bool Phone2SMS
        {
            get => _phone2Sms;
            
            set => _phone2Sms = value;
        }
        
        public string VisualTemplateId
        {
            get => _visualTemplateId;
            
            set => _visualTemplateId = value;
        }
        
        /// <summary>
        /// Each "Role |=" in parseCustom goes through this setter, so parsing one ROLES object can
        /// raise the "Role" notification several times.
        /// </summary>
        public UserRole Role
        {
            get => iRole;
            
            set
            {
                iRole = value;
                OnPropertyChanged(ROLE_PROPERTY);
            }
        }

        /// <summary>
        /// Set only from the ADMIN_ROLES object in parseCustom. It has no fieldMap entry of its own
        /// and toJsonCustom writes nothing for ADMIN_ROLES, so it is never serialized back.
        /// </summary>
        public bool ResetSabre
        {
            get => _resetSabre;
            
            set
            {
                _resetSabre = value;
            }
        }

        /// <summary>
        /// Set from the ROLE_CYRODOR_APP_TESTER key of ADMIN_ROLES and reset to false whenever that
        /// key is absent or false.
        /// </summary>
        public bool CyrodorAppTester
        {
            get => _cyrodorAppTester;
            
            set => _cyrodorAppTester = value;
        }

        /// <summary>
        /// True when ADMIN_ROLES has either ROLE_CYRODOR_SUPPORT_ADMIN or ROLE_CYRODOR_ADMIN set to
        /// true. IsCyrodorAdminInSystemOrg reads it.
        /// </summary>
        public bool HasCyrodorAdminRoles
        {
            get => _hasCyrodorAdminRoles;
            
            set => _hasCyrodorAdminRoles = value;
        }

        public string Salutation
        {
            get => _salutation;
            
            set
            {
                _salutation = value;
            }
        }

        public string Skype
        {
            get => _skype;
            
            set => _skype = value;
        }

        /// <summary>
        /// STATUS and USER_STATUS are separate server keys that fill Status and UserStatus
        /// independently.
        /// </summary>
        public string Status
        {
            get => _status;
            
            set
            {
                _status = value;
            }
        }

        public string UserStatus
        {
            get => _userStatus;
            
            set => _userStatus = value;
        }

        public string Token
        {
            get => _token;
            
            set => _token = value;
        }

        public string UserName
        {
            get => _userName;
            
            set => _userName = value;
        }

        /// <summary>
        /// Each of UserInfo through UserInfo3 maps from its own USER_INFO key in fieldMap and
        /// raises its own property name.
        /// </summary>
        public string UserInfo
        {
            get => _userInfo;
            
            set
            {
                _userInfo = value;
                
                OnPropertyChanged(nameof(UserInfo));
            }
        }
        
        public string UserInfo1
        {
            get => _userInfo1;
            
            set
            {
                _userInfo1 = value;
                
                OnPropertyChanged(nameof(UserInfo1));
            }
        }
        
        public string UserInfo2
        {
            get => _userInfo2;
            
            set
            {
                _userInfo2 = value;
                
                OnPropertyChanged(nameof(UserInfo2));
            }
        }
        
        public string UserInfo3
        {
            get => _userInfo3;
            
            set
            {
                _userInfo3 = value;
                
                OnPropertyChanged(nameof(UserInfo3));
            }
        }

        /// <summary>
        /// Filled in parseList by converting each array item with Convert.ToString, and written
        /// back element by element in toJsonArray.
        /// </summary>
        [DataMember(Name = TAGS_API)]
        public IList<string> Tags
        {
            get => _tags;
            
            set => _tags = value;
        }
        
        /// <summary>
        /// Has no fieldMap entry. Only this DataMember attribute gives it the "WORKING_HOURS" name.
        /// </summary>
        [DataMember(Name = "WORKING_HOURS")]
        public string WorkingHours
        {
            get => _workingHours;
            
            set => _workingHours = value;
        }

        /// <summary>
        /// Parsed in parseList as Tag objects and serialized in toJsonCustom through each tag's
        /// ToPost.
        /// </summary>
        public IList<Tag> HashTags
        {
            get => _hashTags;
            
            set => _hashTags = value;
        }
        
        /// <summary>
        /// Starts from the base class map and assigns through the indexer, so a key already present
        /// in the base map is replaced instead of causing a duplicate-key error. USER_KEY fills the
        /// inherited ID property.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            var map = base.fieldMap();
            map[USER_KEY_API] = nameof(ID);
            map[USERNAME_API] = USER_NAME_PROPERTIES;
            map[COUNTRY_KEY_API] = nameof(CountryID);
            map[AVATAR_URL_API] = nameof(AvatarUrl);
            map[SALUTATION_API] = nameof(Salutation);
            map[STATUS_API] = nameof(Status);
            map[USER_STATUS_API] = nameof(UserStatus);
            map[NAME_API] = FULLNAME_PROPERTY;
            map[EMAIL_API] = EMAIL_PROPERTIES;
            map[DEVICE_INFO_API] = DEVICE_INFO_PROPERTIES;
            map[FACEBOOK_ID_API] = nameof(FaceBookID);
            map[LINKED_IN_API] = nameof(Linked_In);
            map[PHONE_API] = nameof(Phone);
            map[USER_INFO] = nameof(UserInfo);
            map[USER_INFO_1] = nameof(UserInfo1);
            map[USER_INFO_2] = nameof(UserInfo2);
            map[USER_INFO_3] = nameof(UserInfo3);
            map[VISUAL_TEMPLATE_KEY] = nameof(VisualTemplateId);
            map[PHONE_SMS_API] = nameof(PhoneSMS);
            map[PHONE_2_API] = nameof(Phone2);
            map[PHONE_2_SMS_API] = nameof(Phone2SMS);
            map[SKYPE_API] = nameof(Skype);
            map[HOME_API] = nameof(Home);
            map[OFFICE_API] = nameof(Office);
            map[ADDRESS_API] = nameof(Address);
            map[IS_LOGIN_PHONE_API] = nameof(LoginByPhoneAllowed);
            map[BUILDING_ACCESSES_API] = nameof(BuildingAccesses);
            map[CARD_TYPES_API] = nameof(CardTypes);
            map[ACCOUNT_KEY_API] = nameof(AccountID);
            map[LOGIN_KEY_API] = nameof(LoginKey);
            map[TOKEN_API] = nameof(Token);
            map[ALLOW_AUTO_ALLOCATE_LICENSE] = nameof(AutoAllocateLicenses);
            // Both role keys point at CUSTOM_FIELD_API instead of a property, which sends them to
            // the ROLES and ADMIN_ROLES branches of parseCustom and toJsonCustom.
            map[ROLE_API] = CUSTOM_FIELD_API;
            map[ADMIN_ROLES_API] = CUSTOM_FIELD_API;
            map[HASH_TAGS_API] = nameof(HashTags);
            return map;
        }

        /// <summary>
        /// Both conditions must hold. With HasCyrodorAdminRoles true and CompanyID 5 the result is
        /// false, and with CompanyID -2 it is true. Without the admin roles, CompanyID is not
        /// checked at all.
        /// </summary>
        public bool IsCyrodorAdminInSystemOrg()
        {
            if (HasCyrodorAdminRoles) return CompanyID == -2L;
            return false;
        }

        /// <summary>
        /// Works only on the Email text and does not look at the Developer role flag. EndsWith here
        /// is case-sensitive, so an address in different letter case from an EMAIL_DOMAINS entry
        /// does not match. A null or empty Email returns false before any comparison.
        /// </summary>
        public bool IsDeveloper()
        {
            if (string.IsNullOrEmpty(Email))
                return false;
            return EMAIL_DOMAINS.Any(Email.EndsWith);
        }

        #region JsonModel parser
        /// <summary>
        /// Returns true when this class handled serverKey. Otherwise the key goes to
        /// base.parseCustom, which also receives LOGIN_KEY values that are not positive.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            switch (serverKey)
            {
                case ROLE_API:
                    {
                        // Role is reset before reading, so parsing replaces any earlier flags
                        // instead of merging with them. A missing ROLES object leaves only
                        // General.
                        Role = UserRole.General;
                        var rolesObj = jObj.GetObject(ROLE_API, null);
                        if (rolesObj == null)
                            return true;

                        // Each flag needs the key to be present and its value true. For example
                        // {"Admin":true,"Installer":false} gives General combined with Admin.
                        if (rolesObj.Has(ROLE_ADMIN) && rolesObj.GetBool(ROLE_ADMIN, false))
                            Role |= UserRole.Admin;
                        if (rolesObj.Has(ROLE_INSTALLER) && rolesObj.GetBool(ROLE_INSTALLER, false))
                            Role |= UserRole.Installer;
                        if (rolesObj.Has(ROLE_MONITORING) && rolesObj.GetBool(ROLE_MONITORING, false))
                            Role |= UserRole.Monitoring;
                        if (rolesObj.Has(ROLE_REPORTING) && rolesObj.GetBool(ROLE_REPORTING, false))
                            Role |= UserRole.Reporting;

                        // Multi-word role keys come from the enum member names with underscores
                        // replaced by spaces, so People_Management is looked up as "People
                        // Management". Renaming these enum members changes the JSON keys.
                        var ur = System.Enum.GetName(typeof(UserRole), UserRole.People_Management).Replace("_", " ");
                        if (rolesObj.Has(ur) && rolesObj.GetBool(ur, false))
                            Role |= UserRole.People_Management;

                        var ug = System.Enum.GetName(typeof(UserRole), UserRole.Update_Graphics).Replace("_", " ");
                        if (rolesObj.Has(ug) && rolesObj.GetBool(ug, false))
                            Role |= UserRole.Update_Graphics;

                        var urd = System.Enum.GetName(typeof(UserRole), UserRole.Developer).Replace("_", " ");
                        if (rolesObj.Has(urd) && rolesObj.GetBool(urd, false))
                            Role |= UserRole.Developer;

                        var uro = System.Enum.GetName(typeof(UserRole), UserRole.Add_Organization).Replace("_", " ");
                        if (rolesObj.Has(uro) && rolesObj.GetBool(uro, false))
                            Role |= UserRole.Add_Organization;
                    }
                    return true;
                // A missing ADMIN_ROLES object falls back to an empty JObject, so all three flags
                // below end up false instead of keeping their old values.
                case ADMIN_ROLES_API: {
                    var adminRoles = jObj.GetObject(ADMIN_ROLES_API, new JObject());
                    if (adminRoles.Has(ROLE_CYRODOR_APP_TESTER) && adminRoles.GetBool(ROLE_CYRODOR_APP_TESTER, false))
                    {
                        CyrodorAppTester = true;
                    }
                    else
                    {
                        CyrodorAppTester = false;
                    }
                    if (
                        (adminRoles.Has(ROLE_CYRODOR_SUPPORT_ADMIN) && adminRoles.GetBool(ROLE_CYRODOR_SUPPORT_ADMIN, false))
                        || (adminRoles.Has(ROLE_CYRODOR_ADMIN) && adminRoles.GetBool(ROLE_CYRODOR_ADMIN, false))
                    )
                    {
                        HasCyrodorAdminRoles = true;
                    }
                    else
                    {
                        HasCyrodorAdminRoles = false;
                    }

                    if (adminRoles.Has(ROLE_RESET_SABRE) && adminRoles.GetBool(ROLE_RESET_SABRE, false))
                    {
                        ResetSabre = true;
                    }
                    else
                    {
                        ResetSabre = false;
                    }
                } return true;
                // Convert.ToInt64 returns 0 for a null string and throws FormatException for
                // non-numeric text. For example "0" or "-5" break out of the switch to
                // base.parseCustom and leave LoginKey unchanged, while "42" is stored and handled
                // here.
                case LOGIN_KEY_API:
                    var loginKey = Convert.ToInt64(jObj.GetString(LOGIN_KEY_API));
                    if (loginKey > 0)
                    {
                        LoginKey = loginKey;
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return base.parseCustom(serverKey, jObj);
        }
        /// <summary>
        /// Runs the base list parsing first, so the assignments below overwrite anything the base
        /// class set for the same key. Each branch replaces the whole list with a newly parsed one.
        /// </summary>
        protected override void parseList(string serverKey, JArray array)
        {
            base.parseList(serverKey, array);
            switch (serverKey)
            {
                case BUILDING_ACCESSES_API:
                    this.BuildingAccesses = this.genericParse<BuildingAccess>(array);
                    break;
                default:
                    if (string.Equals(serverKey, CARD_TYPES_API))
                    {
                        this.CardTypes = this.genericParse<CardType>(array);
                    }
                    else if (string.Equals(serverKey, TAGS_API))
                    {
                        // Each array item is turned into its string form, so numeric tags arrive
                        // as their text.
                        this.Tags = this.genericParse<string>(array, item => Convert.ToString(item));
                    }
                    else if (string.Equals(serverKey, HASH_TAGS_API))
                    {
                        this.HashTags = this.genericParse<Tag>(array);
                    }
                    break;
            }
        }
        /// <summary>
        /// Only TAGS is built here, with each string added in list order. A null Tags list or any
        /// other key falls through to the base implementation.
        /// </summary>
        protected override JArray toJsonArray(string key)
        {
            if (Tags != null && string.Equals(key, TAGS_API))
            {
                var array = new JArray();
                using (var tagIt = Tags.GetEnumerator())
                {
                    while (tagIt.MoveNext())
                    {
                        var tag = tagIt.Current;
                        array.Put(tag);
                    }
                }
                return array;
            }
            return base.toJsonArray(key);
        }
        /// <summary>
        /// Returning true tells the caller the key is handled. BUILDING_ACCESSES, CARD_TYPES,
        /// DEVICE_INFO and ADMIN_ROLES return true without writing anything, which leaves them out
        /// of the outgoing JSON.
        /// </summary>
        protected override bool toJsonCustom(string key, JObject jObj)
        {
            switch (key)
            {
                case BUILDING_ACCESSES_API:
                case CARD_TYPES_API:
                case DEVICE_INFO_API:
                    return true;
                // Writes only the flags that are set, each as true. Cleared flags are left out
                // instead of being written as false. Multi-word keys use the same
                // underscore-to-space naming that parseCustom reads.
                case ROLE_API:
                    {
                        JObject roles = new JObject();
                        // Unlike parseCustom, this branch writes General explicitly whenever its
                        // bits are set in Role.
                        if ((Role & UserRole.General) == UserRole.General)
                        {
                            roles.Put(ROLE_GENERAL, true);
                        }
                        if ((Role & UserRole.Admin) == UserRole.Admin)
                            roles.Put(ROLE_ADMIN, true);
                        if ((Role & UserRole.Installer) == UserRole.Installer)
                            roles.Put(ROLE_INSTALLER, true);
                        if ((Role & UserRole.Monitoring) == UserRole.Monitoring)
                            roles.Put(ROLE_MONITORING, true);
                        if ((Role & UserRole.Reporting) == UserRole.Reporting)
                            roles.Put(ROLE_REPORTING, true);

                        if ((Role & UserRole.People_Management) == UserRole.People_Management)
                        {
                            var tag = System.Enum.GetName(typeof (UserRole), UserRole.People_Management).Replace("_", " ");
                            roles.Put(tag, true);
                        }

                        if ((Role & UserRole.Update_Graphics) == UserRole.Update_Graphics)
                        {
                            var tag = System.Enum.GetName(typeof (UserRole), UserRole.Update_Graphics).Replace("_", " ");
                            roles.Put(tag, true);
                        }

                        if ((Role & UserRole.Developer) == UserRole.Developer)
                        {
                            var tag = System.Enum.GetName(typeof(UserRole), UserRole.Developer).Replace("_", " ");
                            roles.Put(tag, true);
                        }

                        if ((Role & UserRole.Add_Organization) == UserRole.Add_Organization)
                        {
                            var tag = System.Enum.GetName(typeof(UserRole), UserRole.Add_Organization).Replace("_", " ");
                            roles.Put(tag, true);
                        }
                        
                        jObj.Put(key, roles);
                    }
                    return true;
                case ADMIN_ROLES_API:
                    return true;
                case HASH_TAGS_API: {
                    // A null list omits the key entirely, while an empty list writes an empty
                    // array.
                    if (HashTags == null) return true;

                    var hashTags = new JArray();
                    using (var it = HashTags.GetEnumerator())
                    {
                        while (it.MoveNext())
                        {
                            var hashTag = it.Current;
                            hashTags.Put(hashTag.ToPost());
                        }
                    }
                    jObj.Put(key, hashTags);
                } return true;
                default:
                    return base.toJsonCustom(key, jObj);
            }
        }
        #endregion
        
        
        /// <summary>
        /// Uses local time, not UTC.
        /// </summary>
        public void UpdateLastSync()
        {
            LastSync = DateTime.Now;
        }
        
        /// <summary>
        /// The two DateTime.Now calls are separate, so LastSync can be a tick later than LoginTime.
        /// LoginTime is notified before LastSync.
        /// </summary>
        public void UpdateLoginTime()
        {
            LoginTime = DateTime.Now;
            LastSync = DateTime.Now;
        }

        /// <summary>
        /// Returns UserRole values in Enum.GetValues order, leaving out SubAdmin, Add_Organization,
        /// Update_Graphics and any member whose value is 0.
        /// </summary>
        public static List<UserRole> GetPopulateRoles()
        {
            return Enum.GetValues(typeof (UserRole)).Cast<UserRole>().Where(w =>
            {
                switch (w)
                {
                    case UserRole.SubAdmin:
                        return false;
                    // Matches whichever UserRole member has the underlying value 0, so a
                    // zero-valued role never appears in the result.
                    case 0:
                    case UserRole.Add_Organization:
                    case UserRole.Update_Graphics:
                        return false;
                    default:
                        return true;
                }
            }).ToList();
        }
    }
}
