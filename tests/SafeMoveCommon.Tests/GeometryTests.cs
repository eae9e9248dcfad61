/*
 * Checks the shape bounding boxes and their merge and corners, lozenges built from corner points
 * or from a pose with sizes, closest points between two rays, and the collection of mesh vertices
 * through nested component transforms. AssertPoint and QuarterTurn are shared with
 * ConfigurationTests.
 */
using System;
using System.Linq;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using SafeMoveCommon.Extensions;
using SafeMoveCommon.Geometries;
using Xunit;

namespace SafeMoveCommon.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// A quarter turn about z: (x, y, z) becomes (-y, x, z).
        /// </summary>
        internal static readonly Quaternion QuarterTurn = new Quaternion { q1 = System.Math.Sqrt(0.5), q4 = System.Math.Sqrt(0.5) };

        /// <summary>
        /// Compares each coordinate to 9 decimal places, enough to hide rounding from square roots.
        /// </summary>
        internal static void AssertPoint(double x, double y, double z, Vector3 actual)
        {
            Assert.Equal(x, actual.x, 9);
            Assert.Equal(y, actual.y, 9);
            Assert.Equal(z, actual.z, 9);
        }

        [Fact]
        public void ShapesGiveTheirMergedBoundingBox()
        {
            // Sphere (-1, -1, -1) to (3, 3, 3), capsule (-1, -5, -1) to (11, 1, 1) and point (-3,
            // 0, 7) merge to (-3, -5, -1) to (11, 3, 7).
            var box = new Sphere(new Vector3(1, 1, 1), 2).GetBoundingBox()
                .Merge(new Capsule(new Vector3(0, 0, 0), new Vector3(10, -4, 0), 1).GetBoundingBox())
                .Merge(new PointGeometry(new Vector3(-3, 0, 7)).GetBoundingBox());

            AssertPoint(-3, -5, -1, box.min);
            AssertPoint(11, 3, 7, box.max);
            var corners = box.GetBoundingBoxPoints();
            Assert.Equal(8, corners.Length);
            // Corner 1 is (max x, min y, min z) and corner 7 is (min x, max y, max z).
            AssertPoint(11, -5, -1, corners[1]);
            AssertPoint(-3, 3, 7, corners[7]);
        }

        [Fact]
        public void LozengesGiveTheirBoundingBox()
        {
            var flat = new Lozenge(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 2, 0), new Vector3(0, 2, 0) }, 1).GetBoundingBox();
            // The radius grows the flat rectangle in every direction, z included.
            AssertPoint(-1, -1, -1, flat.min);
            AssertPoint(5, 3, 1, flat.max);

            // Corners at x ±2 and y ±1, turned to x ±1, y ±2, moved by 10 in x, then grown by 1.
            var posed = new Lozenge(new Matrix4(new Vector3(10, 0, 0), QuarterTurn), 4, 2, 1).GetBoundingBox();
            AssertPoint(8, -3, -1, posed.min);
            AssertPoint(12, 3, 1, posed.max);

            // Three points, or four points that do not lie in one plane, are refused.
            Assert.Throws<ArgumentException>(() => new Lozenge(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 2, 0) }, 1));
            Assert.Throws<ArgumentException>(() => new Lozenge(new[] { new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 2, 0), new Vector3(0, 2, 1) }, 1));
        }

        [Fact]
        public void RaysGiveTheirClosestPoints()
        {
            var alongX = new Ray { origin = new Vector3(0, 0, 0), direction = new Vector3(1, 0, 0) };
            var alongY = new Ray { origin = new Vector3(-5, 3, 2), direction = new Vector3(0, 2, 0) };
            var parallel = new Ray { origin = new Vector3(0, 1, 0), direction = new Vector3(-2, 0, 0) };

            Assert.True(alongX.ClosestPoint(alongY, out Vector3 onX, out Vector3 onY));
            // The rays cross at x = -5 seen from above, 2 apart in z; the direction (0, 2, 0) need
            // not be unit length.
            AssertPoint(-5, 0, 0, onX);
            AssertPoint(-5, 0, 2, onY);

            Assert.False(alongX.ClosestPoint(parallel, out onX, out Vector3 onParallel));
            // Parallel rays give false, and each out point is then its ray's origin.
            AssertPoint(0, 0, 0, onX);
            AssertPoint(0, 1, 0, onParallel);
        }

        [Fact]
        public void VerticesOfNestedPartsAreMovedByEachLevel()
        {
            var face = new MeshFace();
            face.Vertices.Add(new Vector3(1, 0, 0));
            face.Vertices.Add(new Vector3(0, 1, 0));
            var body = new MeshBody();
            body.Faces.Add(face);
            var meshPart = new MeshPart();
            meshPart.Bodies.Add(body);
            var part = new Part();
            part.Mesh.Add(meshPart);
            part.Transform.Matrix = new Matrix4(new Vector3(0, 0, 5), new Quaternion { q1 = 1 });
            var assembly = new GraphicComponent();
            assembly.ChildInstances.Add(part);
            assembly.Transform.Matrix = new Matrix4(new Vector3(10, 0, 0), QuarterTurn);
            var loosePart = new Part();
            loosePart.Mesh.Add(meshPart);
            var mechanism = new Mechanism();
            mechanism.GraphicComponents.Add(assembly);
            // The same mesh part is reused in a loose part with no transform, so its vertices come
            // back unmoved.
            mechanism.GraphicComponents.Add(loosePart);

            var vertices = mechanism.GetAllVertices().ToArray();

            Assert.Equal(4, vertices.Length);
            // (1, 0, 0) is first lifted to (1, 0, 5) by the part, then turned to (0, 1, 5) and
            // moved by 10 in x by the assembly.
            AssertPoint(10, 1, 5, vertices[0]);
            AssertPoint(9, 0, 5, vertices[1]);
            AssertPoint(1, 0, 0, vertices[2]);
            AssertPoint(0, 1, 0, vertices[3]);
        }
    }
}
