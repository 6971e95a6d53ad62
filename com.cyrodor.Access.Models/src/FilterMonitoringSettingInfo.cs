/*
 * Stores monitoring display settings: an on/off flag per sensor type, auto-focus, zoom, Latitue
 * and Longitude values, and the readers chosen through a filter along with a selected index.
 */
using System;
using System.Collections.Generic;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Sessions;

namespace com.cyrodor.Access.Models
{
    public class FilterMonitoringSettingInfo : BaseFilterInfo
    {
        #region Field

        IDictionary<SensorType, bool> sensorTypes = new Dictionary<SensorType, bool>();
        bool isAutoFocus;
        double zoom;
        double latitue;
        double longitude;

        int filterSensorSelectedIndex;
        IList<Reader> selectedSensors;
        #endregion

        #region Constructor

        /// <summary>
        /// Fills SensorTypes with false for every SensorType value except ALL_TYPE_READERS, so each
        /// concrete type starts switched off. The field initializer has already created the
        /// dictionary before this body runs. Assigning SensorTypes later replaces this prefilled
        /// map.
        /// </summary>
        public FilterMonitoringSettingInfo()
        {

            foreach (SensorType sensorType in Enum.GetValues(typeof(SensorType)))
            {
                if (sensorType == SensorType.ALL_TYPE_READERS)
                {
                    continue;
                }
                SensorTypes.Add(sensorType, false);
            }


        }

        #endregion

        #region Properties
        public IDictionary<SensorType, bool> SensorTypes { get => sensorTypes; set => sensorTypes = value; }
        public bool IsAutoFocus { get => isAutoFocus; set => isAutoFocus = value; }
        public double Zoom { get => zoom; set => zoom = value; }
        public double Latitue { get => latitue; set => latitue = value; }
        public double Longitude { get => longitude; set => longitude = value; }
        public int FilterSensorSelectedIndex { get => filterSensorSelectedIndex; set => filterSensorSelectedIndex = value; }
        public IList<Reader> SelectedSensors { get => selectedSensors; set => selectedSensors = value; }
        #endregion
    }
}
