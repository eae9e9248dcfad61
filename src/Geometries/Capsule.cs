/*
 * Stores a segment Start–End and a Radius. Its bounding box is the per-axis extent of the two end
 * points widened by Radius on every side, which contains the segment and every point within Radius
 * of it.
 */
using ABB.Robotics.Math;
using System;
using System.Linq;

namespace SafeMoveCommon.Geometries
{
    using Math = System.Math;

    public class Capsule : IGeometry
    {
        public Vector3 Start { get; private set; }
        public Vector3 End { get; private set; }
        public double Radius { get; private set; }

        public Capsule(Vector3 start, Vector3 end, double radius)
        {
            this.Start = start;
            this.End = end;
            this.Radius = radius;
        }

        public BoundingBox GetBoundingBox()
        {
            BoundingBox bb = new BoundingBox();

            // Example: Start (0,0,0), End (10,0,0) and Radius 2 give min (-2,-2,-2) and max
            // (12,2,2).
            bb.min.x = Math.Min(Start.x - this.Radius, End.x - this.Radius);
            bb.min.y = Math.Min(Start.y - this.Radius, End.y - this.Radius);
            bb.min.z = Math.Min(Start.z - this.Radius, End.z - this.Radius);

            bb.max.x = Math.Max(Start.x + this.Radius, End.x + this.Radius);
            bb.max.y = Math.Max(Start.y + this.Radius, End.y + this.Radius);
            bb.max.z = Math.Max(Start.z + this.Radius, End.z + this.Radius);

            return bb;
        }
    }
}
