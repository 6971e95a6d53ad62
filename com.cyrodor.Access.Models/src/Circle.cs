namespace com.cyrodor.Access.Models
{
    /// <summary>
    /// Circle
    /// </summary>
    public class Circle : IShape
    {
        /// <summary>
        /// Center
        /// </summary>
        public LatLng Center { get; set; }

        /// <summary>
        /// Radius
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// Circle
        /// </summary>
        public Circle()
        {
        }

        /// <summary>
        /// Circle
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="radius">Radius</param>

        public Circle(double x, double y, double radius)
        {
            // x is stored as Lat and y as Lng, matching the order FindPoint compares against.
            Center = new LatLng(x, y);
            Radius = radius;
        }

        /// <summary>
        /// FindPoint
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns>bool</returns>

        public bool FindPoint(double x, double y,double accuracy)
        {
            // Accuracy shrinks the usable radius: with radius 100 and accuracy 30, only distances
            // under 70 return true.
            if (CommonUtils.Math.SimpleDistanceBetween(x,y, Center.Lat,Center.Lng) + accuracy < Radius) {
                return true;
            } 
            return false;
        }
    }
}
