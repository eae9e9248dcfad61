/*
 * Finds the closest pair of points between the two lines the rays lie on. It returns false, and
 * gives the two origins, when the directions are parallel.
 */
using ABB.Robotics.Math;
using System;

namespace SafeMoveCommon.Extensions
{
    using Math = System.Math;

    public static class RayExtensions
    {
        public static bool ClosestPoint(this Ray r1, Ray r2, out Vector3 pointOnRay1, out Vector3 pointOnRay2)
        {
            Vector3 d = r1.origin - r2.origin;
            double a = r1.direction.SquareLength();
            double b = r1.direction.Dot(r2.direction);
            double c = r2.direction.SquareLength();
            double e = r1.direction.Dot(d);
            double f = r2.direction.Dot(d);
            // divisor is |d1|²|d2|² − (d1·d2)², which is zero for parallel directions; the 1e-10
            // threshold also catches nearly parallel ones.
            double divisor = (a * c) - (b * b);

            if (Math.Abs(divisor) < 1e-10)
            {
                pointOnRay1 = r1.origin;
                pointOnRay2 = r2.origin;

                return false;
            }

            // t1 and t2 aren't clamped, so points can lie behind the origins. Example: r1 from
            // (0,0,0) along x and r2 from (0,1,1) along y give a=c=1, b=0, e=0, f=-1, so t1=0 and
            // t2=-1, and the points are (0,0,0) and (0,0,1).
            double t1 = ((b * f) - (c * e)) / divisor;
            double t2 = ((a * f) - (b * e)) / divisor;

            pointOnRay1 = r1.origin + (r1.direction * t1);
            pointOnRay2 = r2.origin + (r2.direction * t2);

            return true;
        }
    }
}
