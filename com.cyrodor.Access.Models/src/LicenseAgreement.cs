/*
 * Models a license agreement tied to a building system, filled from server JSON through a
 * key-to-property map. The map extends the one from CompanyIdentity. The agreement's own key is
 * routed to ID, not to a property declared in this class.
 */
using System;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class LicenseAgreement : CompanyIdentity
    {
        #region Constant
        /// <summary>
        /// Server JSON key names. fieldMap pairs each mapped key with the name of the property it
        /// fills.
        /// </summary>
        public const string LICENSE_AGREEMENT_KEY_API = "LICENSE_AGREEMENT_KEY";
        public const string BUILDING_SYSTEM_KEY_API = "BUILDING_SYSTEM_KEY";
        public const string AGREEMENT_API = "AGREEMENT";
        public const string RE_APPROVAL_TO_ALL_BUILDING_ACCESS_API = "RE_APPROVAL_TO_ALL_BUILDING_ACCESS";
        public const string TYPE_API = "TYPE";
        public const string TIMESTAMP_API = "TIMESTAMP";
        public const string STATUS_API = "STATUS";
        #endregion

        #region Fields
        private long buildingSystemKey;
        private string agreement;
        private bool reApproveBuildingAccess;
        private string type;
        private DateTime timestamp;
        #endregion

        #region Properties
        public long BuildingSystemKey { get => buildingSystemKey; set => buildingSystemKey = value; }
        public string Agreement { get => agreement; set => agreement = value; }
        public bool ReApproveBuildingAccess { get => reApproveBuildingAccess; set => reApproveBuildingAccess = value; }
        public string Type { get => type; set => type = value; }
        public DateTime Timestamp { get => timestamp; set => timestamp = value; }
        #endregion

        #region Function

        protected override IDictionary<string, string> fieldMap()
        {
            // Calling the base first keeps the CompanyIdentity entries. An entry below replaces a
            // base entry only where the keys match.
            IDictionary<string, string> map = base.fieldMap();
            // The agreement key fills ID, a name this class does not declare, so the agreement's
            // identity shares the same property as the base identity.
            map[LICENSE_AGREEMENT_KEY_API] = "ID";
            // BuildingSystemKey is a long, so the JSON value must fit a 64-bit integer.
            map[BUILDING_SYSTEM_KEY_API] = "BuildingSystemKey";
            map[AGREEMENT_API] = "Agreement";
            map[RE_APPROVAL_TO_ALL_BUILDING_ACCESS_API] = "ReApproveBuildingAccess";
            map[TYPE_API] = "Type";
            // Timestamp is a DateTime and stays DateTime.MinValue until a value is mapped into it.
            map[TIMESTAMP_API] = "Timestamp";
            return map;
        }
        #endregion
    }
}
