/*
 * Carries monitoring-filter choices on top of BaseFilterInfo: an action, a sensor type, a time
 * window and who to include, plus optional start and end dates, users, readers and a selected
 * reader index. Three nested enums define the choices, and the class only stores values without
 * applying any of them.
 */
using System;
using System.Collections.Generic;
using com.cyrodor.Access.Models;
using com.cyrodor.Access.Sessions;

namespace com.cyrodor.Access.Models
{
    public class FilterMonitoringInfo : BaseFilterInfo
    {
        #region TimeFrame
        /// <summary>
        /// Each named window's value is its length in minutes, e.g. 60 * 24 * 30 = 43200 for thirty
        /// days and 60 * 2 = 120 for two hours. ANYTIME is 0, and SEEN_A_SPECIFIC_TIME_DATE is 121,
        /// one past the two-hour value, so it stays distinct from every window.
        /// </summary>
        public enum FilterMonitoringTimeFrame : int
        {
            ANYTIME = 0,
            THE_LAST_30_DAYS = 60 * 24 * 30,
            THE_LAST_5_MINUTES = 5,
            THE_LAST_30_MINUTES = 30,
            THE_LAST_2_HOURS = 60 * 2,
            SEEN_A_SPECIFIC_TIME_DATE = 60 * 2 + 1,
        }
        #endregion

        #region Person
        public enum FilterMonitoringPerson : int
        {
            EVERY_PERSON_IN_ACCOUNT = 0,
            BY_A_LIST_OF_PEOPLE = 1
        }
        #endregion

        #region ActionType
        /// <summary>
        /// Values are implicit, running from ALL_EVENTS = 0 to LAST_LOCATION_SEEN = 4.
        /// </summary>
        public enum ActionFilter : int
        {
            ALL_EVENTS,
            OPEN_DOOR,
            COMPUTER_LOGIN,
            WINDOW_HELLO,
            LAST_LOCATION_SEEN,
        }

        #endregion

        #region Field
        ActionFilter actionType;
        SensorType sensorType;
        FilterMonitoringTimeFrame timeFrame;
        FilterMonitoringPerson personType;
        IList<User> users;
        /// <summary>
        /// Both dates default to DateTime.MinValue, so a filter built without dates reports
        /// MinValue for them.
        /// </summary>
        DateTime startDate = DateTime.MinValue;
        DateTime endDate = DateTime.MinValue;
        int sensorSelectedIndex;
        IList<Reader> sensors;
        #endregion

        #region Constructor

        public FilterMonitoringInfo()
        {
        }

        #endregion

        #region Properties
        public ActionFilter ActionType { get => actionType; set => actionType = value; }
        public SensorType SensorType { get => sensorType; set => sensorType = value; }
        public FilterMonitoringTimeFrame TimeFrame { get => timeFrame; set => timeFrame = value; }
        public FilterMonitoringPerson PersonType { get => personType; set => personType = value; }
        public IList<User> Users { get => users; set => users = value; }
        public DateTime StartDate { get => startDate; set => startDate = value; }
        public DateTime EndDate { get => endDate; set => endDate = value; }
        public int SensorSelectedIndex { get => sensorSelectedIndex; set => sensorSelectedIndex = value; }
        public IList<Reader> Sensors { get => sensors; set => sensors = value; }
        #endregion
    }
}
