using System.Collections.Generic;
using System.Linq;

namespace SafeMoveCommon.Math
{
    /// <summary>
    /// Polygon in a plane, given by its points in order.
    /// </summary>
    public class Polygon2D
    {
        public Vector2D[] Points { get; private set; }

        public Polygon2D(IEnumerable<Vector2D> points)
        {
            this.Points = points.ToArray();
        }
    }
}
