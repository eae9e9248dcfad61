/*
 * A single point treated as a geometry; its bounding box has min equal to max, a box of zero size
 * at Value.
 */
using ABB.Robotics.Math;

namespace SafeMoveCommon.Geometries
{
    public class PointGeometry : IGeometry
    {
        public Vector3 Value { get; private set; }

        public PointGeometry(Vector3 value)
        {
            this.Value = value;
        }

        public BoundingBox GetBoundingBox()
        {
            return new BoundingBox(this.Value, this.Value);
        }
    }
}
