/*
 * Checks a 2D zone given as a polygon or as points, returning a ValidationStatus plus a message
 * through the out parameter.
 */
using System.Collections.Generic;
using SafeMoveCommon.Math;

namespace SafeMoveCommon
{
    public interface IZoneValidator
    {
        ValidationStatus Validate(Polygon2D polygon, out string errorMessage);
        ValidationStatus Validate(IEnumerable<Vector2D> points, out string errorMessage);
    }

    public enum ValidationStatus
    {
        /// <summary>
        /// Zero means the zone passed; every other value names a failed rule.
        /// </summary>
        PASSED = 0,
        ZONE_CAN_ONLY_CONTAIN_X_POINTS = 1,
        ZONE_IS_NOT_A_VALID_PLYGON = 2,
        MINIMUM_NUMBER_OF_VERTICES = 3,
        COORDINATES_OUT_OF_RANGE = 4,
        MINIMUM_EDGE_LENGTH = 5,
        INTERIOR_ANGLE_OUT_OF_RANGE = 6,
        MINIMUM_ZONE_DIMENSION = 7
    }
}
