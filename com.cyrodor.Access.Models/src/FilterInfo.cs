/*
 * Plain data models for a filter record owned by a user, a company-scoped identity, and the
 * parameters, results and version used in a Bluetooth LE exchange. BaseFilterInfo assigns a random
 * 64-bit ID when its ID is -1, reuses that ID as its cache key, and stamps ModifiedDate on later
 * calls. CompanyIdentity adds a CompanyID and a lazily loaded Company object that is in the field
 * map but kept out of JSON output. BLEOutputParams holds a ConfigResult's code and its next-step
 * flag alongside the command data, and SetResult updates both of them together.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public abstract class BaseFilterInfo : BaseIdentity, IFilterInfo
    {
        long userID; // keep this as long
        /// <summary>
        /// Both timestamps default to local time when the object is constructed; the setters
        /// overwrite them.
        /// </summary>
        DateTime createdDate = DateTime.Now;
        DateTime modifiedDate = DateTime.Now;
        bool isDefault;
        string name;

        public long UserID
        {
            get
            {
                return userID;
            }

            set
            {
                userID = value;
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return createdDate;
            }

            set
            {
                createdDate = value;
            }
        }

        public DateTime ModifiedDate
        {
            get
            {
                return modifiedDate;
            }

            set
            {
                modifiedDate = value;
            }
        }

        public bool IsDefault
        {
            get
            {
                return isDefault;
            }

            set
            {
                isDefault = value;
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

        /// <summary>
        /// The parent of a filter is its owning user.
        /// </summary>
        public long GetParentID()
        {
            return UserID;
        }

        public override long LocalStoreId()
        {
            //ID为-1时 用新的GUID生成唯一ID
            if (ID == -1)
            {
                // Reads the first 8 bytes of a fresh GUID as an Int64, so the new ID can be any
                // long value, including a negative one; once it is set, later calls take the
                // update path below.
                ID = BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0);
                return ID;
            }

            //有ID 说明已经插入，是Update操作,要更新ModifiedDate
            ModifiedDate = DateTime.Now;
            return ID;
        }

        /// <summary>
        /// Because this goes through LocalStoreId, asking for the cache key also assigns an ID when
        /// it is -1, and otherwise refreshes ModifiedDate.
        /// </summary>
        public override string CacheId()
        {
            return LocalStoreId().ToString();
        }
    }

    public class CompanyIdentity : BaseIdentity, HasParent
    {
        /// <summary>
        /// The Company getter calls this on each read until it gets a non-null Company to cache.
        /// </summary>
        [JsonIgnore]
        public Func<Company> CompanyProvider { private get; set; }

        Company iCompany;

        [JsonIgnore]
        public Company Company
        {
            get
            {
                // A null provider or a null result leaves iCompany null, so the provider is tried
                // again on the next read. Assigning Company directly bypasses the provider and
                // does not change CompanyID.
                if (iCompany == null)
                {
                    iCompany = CompanyProvider?.Invoke();
                }
                return iCompany;
            }

            set
            {
                iCompany = value;
                OnPropertyChanged("Company");
            }
        }

        long companyID;

        public long CompanyID
        {
            get
            {
                return companyID;
            }

            set
            {
                companyID = value;
            }
        }

        public const string COMPANY_API = "COMPANY";
        public const string COMPANY_KEY_API = "COMPANY_KEY";
       

        /// <summary>
        /// Extends the base map from API key to property name so that COMPANY_KEY maps to CompanyID
        /// and COMPANY maps to Company, replacing any base entries for those keys.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> map = base.fieldMap();
            map[COMPANY_KEY_API] = "CompanyID";
            map[COMPANY_API] = "Company";
            return map;
        }

        public long GetParentID()
        {
            return CompanyID;
        }

        protected override bool toJsonCustom(string key, JObject jObj)
        {
            // Returning true for COMPANY stops the base handling for that key, which matches
            // Company being JsonIgnore; every other key falls through to the base.
            if (string.Equals(key, COMPANY_API))
            {
                return true;
            }
            return base.toJsonCustom(key, jObj);
        }
    }

    public class BLEParams
    {
        public string AdvertisementServiceUUID { get; private set; }
        public string NotifyCharacteristicUUID { get; private set; }
        public string PeripheralUUID { get; set; }
        public string ReadCharacteristicUUID { get; private set; }
        public string ServiceUUID { get; private set; }
        public string WriteCharacteristicUUID { get; private set; }

        /// <summary>
        /// Arguments are stored as given, with no validation. PeripheralUUID is not set here and is
        /// the only property writable after construction.
        /// </summary>
        public BLEParams(string advertisementServiceUUID, string serviceUUID, string notifyCharacteristicUUID, string writeCharacteristicUUID, string readCharacteristicUUID)
        {
            AdvertisementServiceUUID = advertisementServiceUUID;
            ServiceUUID = serviceUUID;
            NotifyCharacteristicUUID = notifyCharacteristicUUID;
            ServiceUUID = serviceUUID;
            WriteCharacteristicUUID = writeCharacteristicUUID;
            ReadCharacteristicUUID = readCharacteristicUUID;
        }
    }

    public class BLEInputParams
    {
        public string EncryptCommand { get; private set; }

        public bool Established { get; private set; }

        public BLEInputParams(string encryptCommand, bool established)
        {
            EncryptCommand = encryptCommand;
            Established = established;
        }
    }

    public class BLEOutputParams
    {
        public bool CanNextStep { get; private set; }

        public string Data { get; private set; }

        public BLEInputParams Input { get; private set; }

        public ConfigResultCode Result { get; private set; }

        public SabreActionCode ActionCode { get; private set; }

        /// <summary>
        /// Defaults to a Success result, empty command and data, established set to true, and
        /// CanNextStep taken from that Success result.
        /// </summary>
        public BLEOutputParams() : this(new ConfigResult { Code = ConfigResultCode.Success })
        {
        }

        public BLEOutputParams(ConfigResult result) : this(string.Empty, true, result, string.Empty)
        {
        }

        public BLEOutputParams(string encryptCommand, bool established, ConfigResult result, string data, SabreActionCode actionCode = SabreActionCode.NONE)
        {
            Input = new BLEInputParams(encryptCommand, established);
            Result = result.Code;
            Data = data;
            // CanNextStep is computed once from the result here; only SetResult changes it later,
            // and it always does so together with Result.
            CanNextStep = result.CanNextStep();
            ActionCode = actionCode;
        }

        /// <summary>
        /// Replaces only the result code and the next-step flag; Input, Data and ActionCode keep
        /// their constructed values.
        /// </summary>
        public void SetResult(ConfigResult result)
        {
            Result = result.Code;
            CanNextStep = result.CanNextStep();
        }
    }

    public class BLEVersion
    {
        public int TxPower { get; set; }
        public System.Version Ver { get; set; }

        /// <summary>
        /// TxPower is not set here and stays 0 until it is assigned.
        /// </summary>
        public BLEVersion(System.Version ver)
        {
            Ver = ver;
        }
    }
}
