/*
 * Extends the monitoring filter with a choice between every sensor in the org and a chosen list of
 * sensors.
 */
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Sessions;

namespace com.cyrodor.Access.Models
{
    public class FilterNotificationInfo : FilterMonitoringInfo
    {
        public enum FilterNotificationSensor
        {
            EVERY_SENSOR_IN_ORG = 0,

            BY_A_LIST_OF_SENSORS = 1
        }

        #region Field
        FilterNotificationSensor sensorType;
        #endregion
        #region Constructor
        public FilterNotificationInfo() { }
        #endregion

        #region Properties
        /// <summary>
        /// The new keyword hides the inherited SensorType, so code holding a FilterMonitoringInfo
        /// reference still reads the separate base value.
        /// </summary>
        public new FilterNotificationSensor SensorType { get => sensorType; set => sensorType = value; }
        #endregion
    }
}
