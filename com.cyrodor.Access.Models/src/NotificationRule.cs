/*
 * Maps a notification rule between the server's JSON and typed properties by overriding the base
 * class's parse and serialize hooks. Parsing turns the action name into an enum value and fills
 * the user, reader and device lists. It also works out Status from the device list: the rule
 * counts as enabled only when that list holds this device's id from BluetoothLeManager.
 * Serializing writes the id lists as number arrays and both enums by name. Keys that no override
 * handles go to the base implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class NotificationRule : BaseIdentity
    {
        /// <summary>
        /// Log tag used by every caught parse error below.
        /// </summary>
        private const string TAG = "NotificationRule";

        public const string NOTIFICATION_RULE_KEY = "NOTIFICATION_RULE_KEY";

        private string notificationRuleName;
        private string notificationRuleDescription;
        private FilterMonitoringInfo.ActionFilter notificationRuleAction;
        private IList<long> userIds;
        private IList<long> readerIds;
        private IList<User> users;
        private IList<Reader> readers;
        private IList<DeviceInfo> devices;
        /// <summary>
        /// Stays DISABLE unless a parsed device list contains this device.
        /// </summary>
        private NotificationRuleStatus status = NotificationRuleStatus.DISABLE;

        public enum NotificationRuleStatus
        {
            ENABLE,
            DISABLE
        }

        [DataMember(Name = "NAME")]
        public string NotificationRuleName
        {
            get
            {
                return notificationRuleName;
            }
            set { notificationRuleName = value; }
        }

        [DataMember(Name = "DESCRIPTION")]
        public string NotificationRuleDescription
        {
            get
            {
                return notificationRuleDescription;
            }
            set { notificationRuleDescription = value; }
        }

        [DataMember(Name = "ACTION")]
        public FilterMonitoringInfo.ActionFilter NotificationRuleAction
        {
            get
            {
                return notificationRuleAction;
            }
            set { notificationRuleAction = value; }
        }

        [DataMember(Name = "USER_KEYS")]
        public IList<long> UserIds
        {
            get
            {
                return userIds;
            }
            set { userIds = value;  }
        }

        [DataMember(Name = "READER_KEYS")]
        public IList<long> SensorIds
        {
            get
            {
                return readerIds;
            }
            set { readerIds = value; }
        }

        [DataMember(Name = "USERS")]
        public IList<User> Users
        {
            get
            {
                return users;
            }
            set { users = value; }
        }

        [DataMember(Name = "READERS")]
        public IList<Reader> Sensors
        {
            get
            {
                return readers;
            }
            set { readers = value; }
        }

        [DataMember(Name = "DEVICES")]
        public IList<DeviceInfo> Devices
        {
            get
            {
                return devices;
            }
            set { devices = value; }
        }
        [DataMember(Name = "STATUS")]
        public NotificationRuleStatus Status
        {
            get
            {
                return status;
            }
            set { status = value; }
        }

        /// <summary>
        /// Adds NOTIFICATION_RULE_KEY, mapped to "ID", to the base map, overwriting any entry the
        /// base already has for that key.
        /// </summary>
        protected override IDictionary<string, string> fieldMap()
        {
            IDictionary<string, string> properties = base.fieldMap();
            properties[NOTIFICATION_RULE_KEY] = "ID";
            return properties;
        }

        /// <summary>
        /// Returns true only when the action name parses into an ActionFilter. Enum.Parse is
        /// case-sensitive here, so "foo" or a null value throws. The exception is logged, and the
        /// key then falls through to base.parseCustom instead of being dropped.
        /// </summary>
        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            if (serverKey == GetPropertyAPIName("NotificationRuleAction"))
            {
                try
                {
                    string serverValue = jObj.GetStringValue(serverKey);
                    NotificationRuleAction = (FilterMonitoringInfo.ActionFilter)Enum.Parse(typeof(FilterMonitoringInfo.ActionFilter), serverValue);
                    return true;
                }
                catch (Exception e)
                {
                    Log.d(TAG, e.Message, e);
                }
            }
            return base.parseCustom(serverKey, jObj);
        }

        /// <summary>
        /// The base handles the key first, and then the three list keys below replace the matching
        /// property. A failed parse is logged and leaves the previous list, and for devices the
        /// previous Status, as it was.
        /// </summary>
        protected override void parseList(string serverKey, JArray array)
        {
            base.parseList(serverKey, array);

            if (serverKey == GetPropertyAPIName("Sensors"))
            {
                try
                {
                    Sensors = this.genericParse<Reader>(array);
                }
                catch (Exception e)
                {
                    Log.d(TAG, e.Message, e);
                }
            }
            else if (serverKey == GetPropertyAPIName("Users"))
            {
                try
                {
                    Users = this.genericParse<User>(array);
                }
                catch (Exception e)
                {
                    Log.d(TAG, e.Message, e);
                } 
            }
            else if (serverKey == GetPropertyAPIName("Devices"))
            {
                try
                {
                    Devices = this.genericParse<DeviceInfo>(array);
                    // Enabled only when some device's Udid equals this device's id. For example,
                    // two devices with other Udids give DISABLE, and so does an empty list. Any
                    // Status parsed earlier from the server is replaced here.
                    if (Devices.Count == 0 || !Devices.Any(a=>a.Udid == BluetoothLeManager.Instance.DeviceId()))
                    {
                        Status = NotificationRuleStatus.DISABLE;
                    }
                    else
                    {
                        Status = NotificationRuleStatus.ENABLE;
                    }
                }
                catch (Exception e)
                {
                    Log.d(TAG, e.Message, e);
                }
            }
        }

        /// <summary>
        /// Writes the id lists as JSON arrays of numbers, so [3, 7] becomes [3,7]. A null list,
        /// like any other key, is left to base.toJsonArray.
        /// </summary>
        protected override JArray toJsonArray(string key)
        {
            if (key == GetPropertyAPIName("UserIds"))
            {
                if (UserIds != null)
                {
                    var array = new JArray();
                    foreach (var a in UserIds)
                    {
                        array.Put(a);
                    }
                    return array;
                }
            }
            else if (key == GetPropertyAPIName("SensorIds"))
            {
                if (SensorIds != null)
                {
                    var array = new JArray();
                    foreach (var a in SensorIds)
                    {
                        array.Put(a);
                    }
                    return array;
                }
            }

            return base.toJsonArray(key);
        }

        /// <summary>
        /// Writes both enums as their names, so Status DISABLE is sent as "DISABLE". This matches
        /// the name-based Enum.Parse used when reading the action back.
        /// </summary>
        protected override bool toJsonCustom(string key, JObject jObj)
        {
            if (key == GetPropertyAPIName("NotificationRuleAction"))
            {
                jObj.Put(key, Enum.GetName(typeof(FilterMonitoringInfo.ActionFilter), NotificationRuleAction));
                return true;
            }
            if (key == GetPropertyAPIName("Status"))
            {
                jObj.Put(key, Enum.GetName(typeof(NotificationRuleStatus), Status));
                return true;
            }
            return base.toJsonCustom(key, jObj);
        }
    }
}
