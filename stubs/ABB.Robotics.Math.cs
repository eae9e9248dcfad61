// Stand-in for the host SDK's ABB.Robotics.Math, written from this library's calls.

namespace ABB.Robotics.Math
{
    /// <summary>
    /// Point or direction in space.
    /// </summary>
    public struct Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 v, double factor)
        {
            return new Vector3(v.x * factor, v.y * factor, v.z * factor);
        }

        public Vector3 Cross(Vector3 other)
        {
            return new Vector3(this.y * other.z - this.z * other.y, this.z * other.x - this.x * other.z, this.x * other.y - this.y * other.x);
        }

        public double Dot(Vector3 other)
        {
            return this.x * other.x + this.y * other.y + this.z * other.z;
        }

        public double SquareLength()
        {
            return this.Dot(this);
        }
    }

    /// <summary>
    /// Axis-aligned box between two corners.
    /// </summary>
    public struct BoundingBox
    {
        public Vector3 min;
        public Vector3 max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// Rotation as a quaternion; q1 is the scalar part, q2 to q4 the vector part.
    /// </summary>
    public struct Quaternion
    {
        public double q1;
        public double q2;
        public double q3;
        public double q4;
    }

    /// <summary>
    /// Rigid transform: a rotation given by its three axes, then a translation.
    /// </summary>
    public struct Matrix4
    {
        private Vector3 xAxis;
        private Vector3 yAxis;
        private Vector3 zAxis;
        private Vector3 translation;

        /// <summary>
        /// Builds the rotation that the quaternion stands for, whatever its length; a zero
        /// quaternion gives no rotation.
        /// </summary>
        public Matrix4(Vector3 translation, Quaternion rotation)
        {
            double w = rotation.q1, x = rotation.q2, y = rotation.q3, z = rotation.q4;
            double norm = w * w + x * x + y * y + z * z;
            double s = norm > 0 ? 2 / norm : 0;
            this.xAxis = new Vector3(1 - s * (y * y + z * z), s * (x * y + w * z), s * (x * z - w * y));
            this.yAxis = new Vector3(s * (x * y - w * z), 1 - s * (x * x + z * z), s * (y * z + w * x));
            this.zAxis = new Vector3(s * (x * z + w * y), s * (y * z - w * x), 1 - s * (x * x + y * y));
            this.translation = translation;
        }

        /// <summary>
        /// Makes the rotation axes unit length and perpendicular again, keeping the x axis and the
        /// xy plane.
        /// </summary>
        public void CleanRigid()
        {
            this.xAxis = Normalize(this.xAxis);
            this.zAxis = Normalize(this.xAxis.Cross(this.yAxis));
            this.yAxis = this.zAxis.Cross(this.xAxis);
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return this.xAxis * p.x + this.yAxis * p.y + this.zAxis * p.z + this.translation;
        }

        private static Vector3 Normalize(Vector3 v)
        {
            return v * (1 / System.Math.Sqrt(v.SquareLength()));
        }
    }

    /// <summary>
    /// Half-line from an origin along a direction.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }
}
