/*
 * Reports whether a user has reached the device limit and what the maximum device count is. It
 * adds the HAS_REACHED_LIMIT and MAX_NUMBER keys to the inherited field map.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class UserDeviceStatus : BaseIdentity
    {
        //Constants
        public const string HAS_REACHED_LIMIT = "HAS_REACHED_LIMIT", MAX_NUMBER = "MAX_NUMBER";
        //Attributes
        private bool hasReachedLimit = true;
        private int maxNumberDevice;

        //Properties
        [JsonBooleanAttribute]
        public bool HasReachedLimit { get => hasReachedLimit; set => hasReachedLimit = value; }
        public int MaxNumberDevice { get => maxNumberDevice; set => maxNumberDevice = value; }

        protected override IDictionary<string, string> fieldMap()
        {
            var dict = base.fieldMap();
            // nameof keeps these map targets in step with the property names if the properties are
            // renamed.
            dict[HAS_REACHED_LIMIT] = nameof(HasReachedLimit);
            dict[MAX_NUMBER] = nameof(MaxNumberDevice);

            return dict;
        }
    }
}
