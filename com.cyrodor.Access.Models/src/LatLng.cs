/*
 * Holds a latitude and longitude pair that can be filled from JSON through the LAT and LNG keys.
 * GeoFencing builds one with the empty constructor for each boundary point and then parses it.
 */
using com.cyrodor.Access.CoreUtils;
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    public class LatLng : Base
    {
        #region Constant
        public const string LAT_API = "LAT";
        public const string LNG_API = "LNG";
        #endregion

        #region Fields
        private double lat;
        private double lng;
        #endregion

        #region Properties
        public double Lat { get => lat; set => lat = value; }
        public double Lng { get => lng; set => lng = value; }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves both coordinates at 0 until they are parsed or set.
        /// </summary>
        public LatLng()
        {
        }

        public LatLng(double lat, double lng)
        {
            this.Lat = lat;
            this.Lng = lng;
        }
        #endregion

        #region Function

        protected override IDictionary<string, string> fieldMap()
        {
            // Adds to the base map, so entries defined there are kept.
            IDictionary<string, string> map = base.fieldMap();
            map[LAT_API] = "Lat";
            map[LNG_API] = "Lng";
            return map;
        }
        #endregion
    }
}
