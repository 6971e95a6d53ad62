/*
 * Two filter models that extend BaseFilterInfo hold criteria for people and for sensors as plain
 * get/set properties with no checks. The ToString of each class returns the inherited Name instead
 * of its own name field.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class FilterPersonInfo : BaseFilterInfo
    {
        private string _name;
        /// <summary>
        /// The list fields stay null until a caller assigns them. The setters store the caller's
        /// list reference, so later changes to that list show through the filter.
        /// </summary>
        private IList<UserRole> _roles;
        private IList<UserStatus> _status;
        private IList<string> _tags;

        public string UserName
        {
            get { return _name; }
            set { _name = value; }
        }

        public IList<UserRole> Roles
        {
            get { return _roles; }
            set { _roles = value; }
        }

        public IList<UserStatus> Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public IList<string> Tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        public override string ToString()
        {
            // The display text comes from the base Name, so changing UserName leaves it unchanged.
            return Name;
        }
    }

    public class FilterSensorInfo : BaseFilterInfo
    {
        private string _sensorName;
        /// <summary>
        /// These id fields are zero until set, and nothing here treats zero specially.
        /// </summary>
        private long _buildingSystemId;
        private long _sensorStatusId;
        private long _hardwareTypeId;
        private long _pollingTypeId;

        public string SensorName
        {
            get { return _sensorName; }
            set { _sensorName = value; }
        }

        public long BuildingSystemId
        {
            get { return _buildingSystemId; }
            set { _buildingSystemId = value; }
        }

        public long SensorStatusId
        {
            get { return _sensorStatusId; }
            set { _sensorStatusId = value; }
        }

        public long HardwareTypeId
        {
            get { return _hardwareTypeId; }
            set { _hardwareTypeId = value; }
        }

        public long PollingTypeId
        {
            get { return _pollingTypeId; }
            set { _pollingTypeId = value; }
        }

        public override string ToString()
        {
            // SensorName likewise plays no part in this text.
            return Name;
        }
    }
}
