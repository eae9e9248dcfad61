/*
 * X and Y have private setters, so each point keeps the coordinates it was built with.
 */
namespace SafeMoveCommon.Math
{
    /// <summary>
    /// Point in a plane.
    /// </summary>
    public class Vector2D
    {
        public double X { get; private set; }
        public double Y { get; private set; }

        /// <summary>
        /// Any double is stored as given, NaN and infinity included.
        /// </summary>
        public Vector2D(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
