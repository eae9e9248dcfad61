using ABB.Robotics.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SafeMoveCommon.Geometries
{
    using Math = System.Math;

    /// <summary>
    /// Flat shape made of corner points, each grown by a sphere of the given radius.
    /// </summary>
    public class Lozenge : IGeometry
    {
        public Vector3[] Points { get; private set; }
        public double Radius { get; private set; }

        /// <summary>
        /// Points needs to be defined in a counter clockwise order
        /// </summary>
        /// <param name="points"></param>
        /// <param name="radius"></param>
        public Lozenge(IEnumerable<Vector3> points, double radius)
        {
            // Count() enumerates the sequence once here and ToArray enumerates it again, so a
            // one-shot sequence would fail.
            if (points.Count() != 4)
            {
                throw new ArgumentException("Number of points has to be 4");
            }

            this.Points = points.ToArray();

            var v1 = this.Points[1] - this.Points[0];
            var v2 = this.Points[2] - this.Points[0];
            var v3 = this.Points[3] - this.Points[0];

            // The scalar triple product is zero only when the fourth point lies in the plane of
            // the first three. The tolerance is absolute, so it scales with the size of the
            // coordinates.
            if (Math.Abs(v1.Cross(v2).Dot(v3)) > 1e-10)
            {
                throw new ArgumentException("The points must lie on the same plane");
            }

            this.Radius = radius;
        }



        /// <summary>
        /// Builds the corners of a width by height rectangle centred on the pose origin; Radius is
        /// added to them in GetBoundingBox, as for the other constructor.
        /// </summary>
        public Lozenge(Matrix4 pose, double width, double height, double radius)
        {
            this.Radius = radius;

            double halfWidth = width / 2.0;
            double halfHeight = height / 2.0;

            List<Vector3> points = new List<Vector3>();

            // base, counter clockwise
            points.Add(new Vector3(-halfWidth, -halfHeight, 0));
            points.Add(new Vector3(halfWidth, -halfHeight, 0));
            points.Add(new Vector3(halfWidth, halfHeight, 0));
            points.Add(new Vector3(-halfWidth, halfHeight, 0));

            // top, on the same corners: GetBoundingBox adds the radius above and below
            points.Add(new Vector3(-halfWidth, -halfHeight, 0));
            points.Add(new Vector3(halfWidth, -halfHeight, 0));
            points.Add(new Vector3(halfWidth, halfHeight, 0));
            points.Add(new Vector3(-halfWidth, halfHeight, 0));

            // Corners are built in the local frame and only then moved into world space by the
            // pose.
            this.Points = points.Select(p => pose.MultiplyPoint(p)).ToArray();
        }

        public BoundingBox GetBoundingBox()
        {
            // Starting from opposite extremes lets the first point set both bounds. With no points
            // the box would stay inverted, but both constructors ensure there are points.
            var min = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
            var max = new Vector3(double.MinValue, double.MinValue, double.MinValue);

            foreach (Vector3 p in this.Points)
            {
                min.x = Math.Min(min.x, p.x - this.Radius);
                min.y = Math.Min(min.y, p.y - this.Radius);
                min.z = Math.Min(min.z, p.z - this.Radius);

                max.x = Math.Max(max.x, p.x + this.Radius);
                max.y = Math.Max(max.y, p.y + this.Radius);
                max.z = Math.Max(max.z, p.z + this.Radius);
            }

            return new BoundingBox(min, max);
        }
    }
}
