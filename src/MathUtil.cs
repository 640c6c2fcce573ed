using UnityEngine;

/// <summary>
/// Angle helpers for 2D: the direction from one point to another, in degrees about z.
/// </summary>
public static class MathUtil {

    /// <summary>
    /// Angle in degrees, counter-clockwise from the +x axis, of the direction from (x1, y1) to
    /// (x2, y2), in the range -180 to 180: e.g. to a point straight above gives 90, straight to the
    /// left 180. Two equal points give 0.
    /// </summary>
    public static float RotationTo(float x1, float y1, float x2, float y2) {
        return Mathf.Atan2(y2 - y1, x2 - x1) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Angle in degrees of the direction from one point to the other in the xy plane; z is
    /// ignored.
    /// </summary>
    public static float RotationToVector2(Vector3 from, Vector3 to) {
        return RotationTo(from.x, from.y, to.x, to.y);
    }
}
