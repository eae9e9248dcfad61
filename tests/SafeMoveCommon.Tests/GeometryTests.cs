using ABB.Robotics.Math;
using SafeMoveCommon.Extensions;
using SafeMoveCommon.Geometries;
using Xunit;

namespace SafeMoveCommon.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void ShapesGiveTheirBoundingBoxes()
        {
            var box = new Capsule(new Vector3(0, 0, 0), new Vector3(10, 0, 0), 2).GetBoundingBox()
                .Merge(new Sphere(new Vector3(1, 1, 1), 2).GetBoundingBox());
            Assert.Equal(-2, box.min.x);
            Assert.Equal(12, box.max.x);
            Assert.Equal(3, box.max.y);
        }
    }
}
