/*
 * Models a building system record exchanged with a server as JSON, built on the field-mapping
 * machinery inherited from CompanyIdentity. fieldMap pairs each server key with a property name.
 * The parseCustom, toJsonCustom and parseList overrides take over the keys that need conversion,
 * skipping or list parsing, and pass every other key to the base class. The two contacts are
 * hidden from Json.NET through JsonIgnore and are loaded lazily from caller-supplied provider
 * delegates, then cached. GetAllLeashingConfigs flattens the leashing configs of whatever SDK
 * configurations were parsed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class BuildingSystem : CompanyIdentity
    {
        /// <summary>
        /// Server-side JSON key names; they must match the server's spelling exactly, because
        /// fieldMap and the parse/serialize switches compare against these strings.
        /// </summary>
        public const string ACTIVATION_DISTANCE_API = "ACTIVATION_DISTANCE";
        public const string BUILDING_SYSTEM_KEY_API = "BUILDING_SYSTEM_KEY";
        public const string DESCRIPTION_API = "DESCRIPTION";
        public const string DISPLAY_NAME_API = "DISPLAY_NAME";
        public const string DOMAIN_API = "DOMAIN";
        public const string GUEST_ACCESS_TTL_API = "GUEST_ACCESS_T_T_L";
        public const string PARENT_KEY_API = "PARENT_KEY";
        public const string PRIMARY_CONTACT_KEY_API = "PRIMARY_CONTACT_KEY";
        public const string PRIMARY_CONTACT_API = "PRIMARY_CONTACT";
        public const string PROVIDE_ACCESS_KEY_API = "PROVIDE_ACCESS_KEY";
        public const string SECONDARY_CONTACT_KEY_API = "SECONDARY_CONTACT_KEY";
        public const string SECONDARY_CONTACT_API = "SECONDARY_CONTACT";
        public const string STATUS_API = "STATUS";
        public const string TYPE_API = "TYPE";
        public const string LICENSE_AGREEMENT_API = "LICENSE_AGREEMENT";
        public const string LICENSE_AGREEMENT_KEY_API = "LICENSE_AGREEMENT_KEY";
        public const string RELAY_LOCK_TRIGGER_API = "RELAY_LOCK_TRIGGER";
        public const string SDK_CONFIG_API = "SDK_CONFIG";
        public const string IDENTITY_SYSTEM_TYPE_API = "IDENTITY_SYSTEM_TYPE";
        /// <summary>
        /// Mapped to CUSTOM_FIELD_API rather than to a property name, and its value is read in
        /// parseCustom into the HasVisualTemplate field.
        /// </summary>
        public const string HAS_VISUAL_TEMPLATE = "HAS_VISUAL_TEMPLATE";
        public const string ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION_API = "ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION";

        private long _activationDistance;
        public long ActivationDistance
        {
            get
            {
                return _activationDistance;
            }
            set
            {
                this._activationDistance = value;
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                this._description = value;
            }
        }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                this._displayName = value;
            }
        }

        private string _domain;
        public string Domain
        {
            get
            {
                return _domain;
            }
            set
            {
                this._domain = value;
            }
        }

        private long _guestAccessTTL;
        public long GuestAccessTTL
        {
            get
            {
                return _guestAccessTTL;
            }
            set
            {
                this._guestAccessTTL = value;
            }
        }

        private long _parentKey;
        public long ParentKey
        {
            get
            {
                return _parentKey;
            }
            set
            {
                this._parentKey = value;
            }
        }

        /// <summary>
        /// Delegate that supplies the primary contact on first read; the private getter means only
        /// this class can invoke it.
        /// </summary>
        [JsonIgnore]
        public Func<Contact> PrimaryContactProvider
        {
            private get;
            set;
        }

        private Contact _primaryContact;
        [JsonIgnore]
        public Contact PrimaryContact
        {
            get
            {
                // Caches the provider's result on first read, so later reads skip the provider. If
                // the provider is unset or returns null, null comes back and the next read tries
                // again. Assigning PrimaryContact directly bypasses the provider entirely.
                return _primaryContact ?? (_primaryContact = PrimaryContactProvider?.Invoke());
            }
            set
            {
                this._primaryContact = value;
            }
        }

        /// <summary>
        /// Key of the primary contact; zero counts as "no contact" when serializing, see
        /// toJsonCustom.
        /// </summary>
        private long _primaryContactId;
        public long PrimaryContactID
        {
            get
            {
                return _primaryContactId;
            }
            set
            {
                this._primaryContactId = value;
            }
        }

        private long _provideAccessKey;
        public long ProvideAccessKey
        {
            get
            {
                return _provideAccessKey;
            }
            set
            {
                this._provideAccessKey = value;
            }
        }

        [JsonIgnore]
        public Func<Contact> SecondaryContactProvider
        {
            private get;
            set;
        }

        private Contact _secondaryContact;
        [JsonIgnore]
        public Contact SecondaryContact
        {
            get
            {
                // Same lazy, cached load as PrimaryContact, using SecondaryContactProvider.
                return _secondaryContact ?? (_secondaryContact = SecondaryContactProvider?.Invoke());
            }
            set
            {
                this._secondaryContact = value;
            }
        }

        private long _secondaryContactId;
        public long SecondaryContactID
        {
            get
            {
                return _secondaryContactId;
            }
            set
            {
                this._secondaryContactId = value;
            }
        }

        private bool _status;
        public bool Status
        {
            get
            {
                return _status;
            }
            set
            {
                this._status = value;
            }
        }

        private LicenseAgreement _licenseAgreement;
        public LicenseAgreement LicenseAgreement
        {
            get
            {
                return _licenseAgreement;
            }
            set
            {
                this._licenseAgreement = value;
            }
        }

        private long _licenseAgreementKey;
        public long LicenseAgreementKey
        {
            get
            {
                return _licenseAgreementKey;
            }
            set
            {
                this._licenseAgreementKey = value;
            }
        }

        private IList<SDKConfig> _sdkConfigurations;
        public IList<SDKConfig> SDKConfigurations
        {
            get
            {
                return _sdkConfigurations;
            }
            set
            {
                this._sdkConfigurations = value;
            }
        }

        /// <summary>
        /// Filled from the TYPE key, while IdentitySystemType is filled from IDENTITY_SYSTEM_TYPE;
        /// both go through IdentitySystemTypeConverter in each direction.
        /// </summary>
        private IdentitySystemType _systemType;
        public IdentitySystemType SystemType
        {
            get
            {
                return _systemType;
            }
            set
            {
                this._systemType = value;
            }
        }

        private IdentitySystemType _identitySystemType;
        public IdentitySystemType IdentitySystemType
        {
            get
            {
                return _identitySystemType;
            }
            set
            {
                this._identitySystemType = value;
            }
        }

        /// <summary>
        /// Starts as None, so a payload without RELAY_LOCK_TRIGGER leaves it at None.
        /// </summary>
        private RelayLockType _relayLockTrigger = RelayLockType.None;
        public RelayLockType RelayLockTrigger
        {
            get
            {
                return _relayLockTrigger;
            }
            set
            {
                this._relayLockTrigger = value;
            }
        }

        /// <summary>
        /// A plain public field rather than a property; it stays false unless a payload sets it
        /// through parseCustom.
        /// </summary>
        public bool HasVisualTemplate = false;
        
        /// <summary>
        /// Defaults to true, so allocation is allowed when the server omits the key.
        /// </summary>
        private bool _allowCustomerDeviceNumberAllocation = true;
        public bool AllowCustomerDeviceNumberAllocation
        {
            get
            {
                return _allowCustomerDeviceNumberAllocation;
            }
            set
            {
                this._allowCustomerDeviceNumberAllocation = value;
            }
        }

        /// <summary>
        /// Starts from the base map and adds or overwrites entries. BUILDING_SYSTEM_KEY maps onto
        /// the inherited ID property, so the building's own key fills the identity ID.
        /// PROVIDE_ACCESS_KEY has no entry here and appears only in toJsonCustom.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> map = base.fieldMap();
            map[ACTIVATION_DISTANCE_API] = "ActivationDistance";
            map[BUILDING_SYSTEM_KEY_API] = "ID";
            map[DESCRIPTION_API] = "Description";
            map[DISPLAY_NAME_API] = "DisplayName";
            map[DOMAIN_API] = "Domain";
            map[GUEST_ACCESS_TTL_API] = "GuestAccessTTL";
            map[PARENT_KEY_API] = "ParentKey";
            map[PRIMARY_CONTACT_API] = "PrimaryContact";
            map[PRIMARY_CONTACT_KEY_API] = "PrimaryContactID";
            map[SECONDARY_CONTACT_API] = "SecondaryContact";
            map[SECONDARY_CONTACT_KEY_API] = "SecondaryContactID";
            map[STATUS_API] = "Status";
            map[TYPE_API] = "SystemType";
            map[LICENSE_AGREEMENT_API] = "LicenseAgreement";
            map[LICENSE_AGREEMENT_KEY_API] = "LicenseAgreementKey";
            map[RELAY_LOCK_TRIGGER_API] = "RelayLockTrigger";
            map[SDK_CONFIG_API] = "SDKConfigurations";
            map[IDENTITY_SYSTEM_TYPE_API] = "IdentitySystemType";
            map[HAS_VISUAL_TEMPLATE] = CUSTOM_FIELD_API;
            map[ALLOW_CUSTOMER_DEVICE_NUMBER_ALLOCATION_API] = "AllowCustomerDeviceNumberAllocation";
            return map;
        }

        /// <summary>
        /// Returns true when the key was handled here. Unmatched keys fall through to
        /// base.parseCustom.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            switch (serverKey)
            {
                case HAS_VISUAL_TEMPLATE:
                    HasVisualTemplate = jObj.ParseOrDefault<bool>(HAS_VISUAL_TEMPLATE);
                    return true;

                case RELAY_LOCK_TRIGGER_API:
                    // Enum.Parse matches member names case-sensitively and also accepts numeric
                    // strings; a null or unrecognized string throws instead of falling back to
                    // None.
                    RelayLockTrigger = (RelayLockType)System.Enum.Parse(typeof(RelayLockType), jObj.ParseOrDefault<string>(RELAY_LOCK_TRIGGER_API));
                    return true;

                case IDENTITY_SYSTEM_TYPE_API:
                    // A null or empty value leaves the previous IdentitySystemType in place. The
                    // case still returns true, so the base class never sees this key.
                    string identitySystemTypeValue = jObj.ParseOrDefault(IDENTITY_SYSTEM_TYPE_API);
                    if (!string.IsNullOrEmpty(identitySystemTypeValue))
                    {
                        IdentitySystemType = IdentitySystemTypeConverter.From(identitySystemTypeValue);
                    }
                    return true;

                case TYPE_API:
                    // Same guard as above: with an empty TYPE value, SystemType keeps its current
                    // value.
                    string systemTypeValue = jObj.ParseOrDefault(TYPE_API);
                    if (!string.IsNullOrEmpty(systemTypeValue))
                    {
                        SystemType = IdentitySystemTypeConverter.From(systemTypeValue);
                    }
                    return true;
            }

            return base.parseCustom(serverKey, jObj);
        }

        /// <summary>
        /// The type cases write the converted enum string and return true. The key cases add
        /// nothing and return whether the key is zero. With ParentKey 0 the result is true with no
        /// property written, the same outcome as a handled key. With ParentKey 42 the result is
        /// false, and base.toJsonCustom is not consulted.
        /// </summary>
        protected override bool toJsonCustom(string key, JObject jObj)
        {
            switch (key)
            {
                case TYPE_API:
                    jObj.AddProp(TYPE_API, IdentitySystemTypeConverter.To(SystemType));
                    return true;
                case IDENTITY_SYSTEM_TYPE_API:
                    jObj.AddProp(IDENTITY_SYSTEM_TYPE_API, IdentitySystemTypeConverter.To(IdentitySystemType));
                    return true;
                case PARENT_KEY_API:
                    // Zero stands for "no parent", so the key is reported as handled without a
                    // value being added.
                    return ParentKey == 0L;
                case SECONDARY_CONTACT_KEY_API:
                    return SecondaryContactID == 0L;
                case PRIMARY_CONTACT_KEY_API:
                    return PrimaryContactID == 0L;
                case PROVIDE_ACCESS_KEY_API:
                    return ProvideAccessKey == 0L; 
            }

            return base.toJsonCustom(key, jObj);
        }

        /// <summary>
        /// The base class parses its own lists first. A later SDK_CONFIG array replaces
        /// SDKConfigurations rather than appending to it.
        /// </summary>
        protected override void parseList(string serverKey, JArray array)
        {
            base.parseList(serverKey, array);
            switch (serverKey)
            {
                case SDK_CONFIG_API:
                    SDKConfigurations = genericParse<SDKConfig>(array);
                    break;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when SDKConfigurations is null or has no items.
        /// Otherwise it concatenates each config's LeashingConfigs in list order: configs holding 2
        /// and 3 leashing entries give one list of 5, the first config's entries first.
        /// </summary>
        public IList<LeashingConfig> GetAllLeashingConfigs()
        {
            if (SDKConfigurations.IsNullOrEmpty())
            {
                return null;
            }

            IList<LeashingConfig> result = new List<LeashingConfig>();
            foreach (SDKConfig config in SDKConfigurations)
            {
                // AddRange is called on an IList, so it comes from an extension in scope rather
                // than from List itself.
                result.AddRange(config.LeashingConfigs);
            }
            return result;
        }
    }
}
