/*
 * Helpers for axis-aligned bounding boxes. Merge builds the smallest box covering two boxes from
 * per-axis minima and maxima, and GetBoundingBoxPoints lists a box's eight corners.
 */
using ABB.Robotics.Math;

namespace SafeMoveCommon.Extensions
{
    public static class BoundingBoxExtensions
    {
        public static BoundingBox Merge(this BoundingBox bb1, BoundingBox bb2)
        {
            // Example: (0,0,0)-(1,1,1) merged with (2,-1,0)-(3,0,4) gives (0,-1,0)-(3,1,4).
            return new BoundingBox(bb1.min.ElementMin(bb2.min), bb1.max.ElementMax(bb2.max));
        }

        public static Vector3[] GetBoundingBoxPoints(this BoundingBox bb)
        {
            // Corners 0 to 3 lie on the min.z face and 4 to 7 on the max.z face, in the same order
            // around the box, so corners i and i+4 differ only in z.
            return new Vector3[8] {
                new Vector3(bb.min.x, bb.min.y, bb.min.z),
                new Vector3(bb.max.x, bb.min.y, bb.min.z),
                new Vector3(bb.max.x, bb.max.y, bb.min.z),
                new Vector3(bb.min.x, bb.max.y, bb.min.z),

                new Vector3(bb.min.x, bb.min.y, bb.max.z),
                new Vector3(bb.max.x, bb.min.y, bb.max.z),
                new Vector3(bb.max.x, bb.max.y, bb.max.z),
                new Vector3(bb.min.x, bb.max.y, bb.max.z)
                };
        }
    }
}
