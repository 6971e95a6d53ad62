/*
 * A polygon shape stored as an ordered ring of LatLng vertices, with a point-in-polygon test.
 * FindPoint walks each edge once, pairing vertex i with the vertex before it. It flips an inside
 * flag whenever a ray from the point crosses that edge, and rejects points the distance helper
 * reports as within accuracy of an edge. Lat is compared with x and Lng with y throughout.
 */
using System.Collections.Generic;

namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// PolyGon
    /// </summary>
    public class PolyGon : IShape
    {
        /// <summary>
        /// Points
        /// </summary>
        public IList<LatLng> Points { get; set; }

        /// <summary>
        /// PolyGon
        /// </summary>
        public PolyGon()
        {
            Points = new List<LatLng>();
        }

        /// <summary>
        /// PolyGon
        /// </summary>
        /// <param name="points">points</param>
        public PolyGon(IList<LatLng> points)
        {
            // Copies the items into a new list, so a later Add changes neither the caller's list
            // nor this one through the other.
            Points = new List<LatLng>();
            foreach (var i in points)
            {
                Points.Add(i);
            }
        }

        /// <summary>
        /// Add
        /// </summary>
        /// <param name="p">p</param>
        public void Add(LatLng p)
        {
            Points.Add(p);
        }

        /// <summary>
        /// Count
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            return Points.Count;
        }

        /// <summary>
        /// FindPoint
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>bool</returns>

        public bool FindPoint(double x, double y, double accuracy)
        {
            // j starts at the last vertex, so the first pass tests the closing edge from the last
            // vertex back to the first; an empty polygon skips the loop and returns false.
            int j = Count() - 1;
            bool inside = false;
            for (int i = 0; i < Count(); j = i++) {
                // One end must be strictly below y and the other at or above it, so a vertex lying
                // exactly on the ray counts once and a horizontal edge never reaches the division
                // below.
                if (Points[i].Lng < y && Points[j].Lng >= y || Points[j].Lng < y && Points[i].Lng >= y) {
                    // Takes the Lat where the edge meets Lng = y; for an edge from (0,0) to (0,10)
                    // and point (5,5), this gives 0 + 5/10 * 0 = 0, which is less than 5, so
                    // inside flips.
                    if (Points[i].Lat + (y - Points[i].Lng) / (Points[j].Lng - Points[i].Lng) * (Points[j].Lat - Points[i].Lat) < x) {
                        inside = !inside;
                    }
                }
                // Returning false here ends the loop early, so a point close to an edge is outside
                // even if its crossings would make it inside.
                if (CommonUtils.Math.SimpleDistanceBetween(x, y, Points[i].Lat, Points[i].Lng, Points[j].Lat, Points[j].Lng) < accuracy) {
                    return false;
                }
            }
            return inside;
        }
    }
}
