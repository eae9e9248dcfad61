/*
 * Lets a geometry return a BoundingBox for itself.
 */
using ABB.Robotics.Math;

namespace SafeMoveCommon.Geometries
{
    public interface IGeometry
    {
        BoundingBox GetBoundingBox();
    }
}
