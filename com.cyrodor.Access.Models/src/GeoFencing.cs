/*
 * Models a geofence that is either a polygon of boundary points or a circle with a centre and
 * radius, filled from server JSON. fieldMap pairs the server keys with property names, starting
 * from the base map. parseCustom takes over two keys. TYPE is turned into the enum and not passed
 * on. BOUNDARY_POINS is parsed into LatLng objects and then still passed to the base handler.
 */
using com.cyrodor.Access.CoreUtils;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace com.cyrodor.Access.Models
{
    public class GeoFencing : Base
    {
        #region Constant

        public const string BOUNDARY_POINS_API = "BOUNDARY_POINS";
        public const string CENTER_POINT_API = "CENTER_POINT";
        public const string RADIUS_API = "RADIUS";
        public const string TYPE_API = "TYPE";

        private const string TYPE_BOUNDARY = "BOUNDARY";
        private const string TYPE_CIRCLE = "RADIUS";
        #endregion

        #region Fields
        private LatLng centerPoint;
        private double radius;
        private GeoFencingType type;
        /// <summary>
        /// Starts as an empty list, so parsing can clear it and add to it without first creating
        /// one.
        /// </summary>
        private IList<LatLng> boundaryPoints = new List<LatLng>();
        #endregion

        #region Properties
        public IList<LatLng> BoundaryPoints { get => boundaryPoints; set => boundaryPoints = value; }
        public LatLng CenterPoint { get => centerPoint; set => centerPoint = value; }
        public double Radius { get => radius; set => radius = value; }
        public GeoFencingType Type { get => type; set => type = value; }
        #endregion
        #region Function

        protected override IDictionary<string, string> fieldMap()
        {
            // Starting from the base map keeps its entries; the four keys below are added to it or
            // replace entries with the same key.
            IDictionary<string, string> map = base.fieldMap();
            map[CENTER_POINT_API] = "CenterPoint";
            map[RADIUS_API] = "Radius";
            map[TYPE_API] = "Type";
            map[BOUNDARY_POINS_API] = "BoundaryPoints";
            return map;
        }

        protected override bool parseCustom(string serverKey, JObject jObj)
        {
            switch (serverKey)
            {
                case TYPE_API:
                    // Only the exact, case-sensitive string "BOUNDARY" gives Boundary; any other
                    // value, such as "RADIUS", gives Circle.
                    if (string.Equals(jObj.OptString(TYPE_API), TYPE_BOUNDARY)) { Type = GeoFencingType.Boundary; } else { Type = GeoFencingType.Circle; }
                    return true;

                case BOUNDARY_POINS_API:
                    { JArray points = jObj.OptJSONArray(BOUNDARY_POINS_API, null);
                        // An absent or empty array leaves the current points as they are; only a
                        // non-empty array replaces them.
                        if (points != null && points.Length() > 0)
                        {
                            int size = points.Length();
                            BoundaryPoints.Clear();
                            for (int i = 0; i < size; i++)
                            {
                                LatLng temp = new LatLng();
                                JObject point = points.OptJSONObject(i);
                                // Each element is read into a new LatLng through the LAT and LNG
                                // keys of LatLng.fieldMap, so three objects give a list of exactly
                                // three points.
                                temp.Parse(point);
                                BoundaryPoints.Add(temp);
                            }
                        }
                        // Breaks instead of returning, so the base parseCustom still sees this
                        // key, unlike TYPE, which returns true.
                        break;
                    }
            }
            return base.parseCustom(serverKey, jObj);
        }
        #endregion
    }
}
