/*
 * A sphere given by its center and radius; its bounding box is a cube of side 2·Radius centred on
 * Center, so center (1,2,3) with radius 1 spans (0,1,2) to (2,3,4).
 */
using ABB.Robotics.Math;

namespace SafeMoveCommon.Geometries
{
    public class Sphere : IGeometry
    {
        public Vector3 Center { get; private set; }
        public double Radius { get; private set; }

        public Sphere(Vector3 center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public BoundingBox GetBoundingBox()
        {
            return new BoundingBox(new Vector3(Center.x - Radius, Center.y - Radius, Center.z - Radius),
                new Vector3(Center.x + Radius, Center.y + Radius, Center.z + Radius));
        }
    }
}
