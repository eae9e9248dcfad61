/*
 * Gives the componentwise minimum and maximum of two vectors, as Merge uses them, comparing each
 * axis on its own; for example, ElementMin((1,5,2),(3,0,2)) is (1,0,2).
 */
using ABB.Robotics.Math;
using System;

namespace SafeMoveCommon.Extensions
{
    using Math = System.Math;

    public static class Vector3Extensions
    {
        public static Vector3 ElementMin(this Vector3 a, Vector3 b)
        {
            var min = new Vector3();

            min.x = Math.Min(a.x, b.x);
            min.y = Math.Min(a.y, b.y);
            min.z = Math.Min(a.z, b.z);

            return min;
        }

        public static Vector3 ElementMax(this Vector3 a, Vector3 b)
        {
            var max = new Vector3();

            max.x = Math.Max(a.x, b.x);
            max.y = Math.Max(a.y, b.y);
            max.z = Math.Max(a.z, b.z);

            return max;
        }
    }
}
