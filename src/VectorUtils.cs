/*
 * Static Unity vector helpers for per-component clamping, rounding and interpolation, projections
 * onto lines, segments and planes, a 2D line intersection, a ray-sphere test, bounds building,
 * random picks and a frame-time step. No method keeps state; vectors arrive as struct copies,
 * MoveTowards reads Time.deltaTime and the Random methods draw from Unity's shared generator.
 * NearestPointOnPlane backs PlaneSqrDistance; the rest stand alone.
 */
using UnityEngine;

public class VectorUtils
{
    /// <summary>
    /// Min against max runs first and Max against min last, so min wins if a min component exceeds
    /// its max: vec 4, min 5, max 3 gives 5.
    /// </summary>
    public static Vector3 Clamp(Vector3 vec, Vector3 min, Vector3 max)
    {
        return Vector3.Max(min,Vector3.Min(vec,max));
    }

    /// <summary>
    /// Projects onto the infinite line with U unclamped, so results may lie past either end: start
    /// (0,0,0), end (2,0,0), point (3,1,0) gives U 1.5 and (3,0,0).
    /// </summary>
    public static Vector3 PointOnLine(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {
        Vector3 projectedPoint;
        float U = ((point.x - lineStart.x)*(lineEnd.x - lineStart.x) + (point.y - lineStart.y)*(lineEnd.y - lineStart.y) + (point.z - lineStart.z)*(lineEnd.z - lineStart.z))/Vector3.SqrMagnitude(lineEnd - lineStart);
        projectedPoint.x = lineStart.x + U * (lineEnd.x - lineStart.x);
        projectedPoint.y = lineStart.y + U * (lineEnd.y - lineStart.y);
        projectedPoint.z = lineStart.z + U * (lineEnd.z - lineStart.z);
        return projectedPoint;
    }

    /// <summary>
    /// Same arithmetic as Lerp with no clamping, so percent outside 0 to 1 extrapolates: 0 to 10 at
    /// 1.5 gives 15.
    /// </summary>
    public static Vector3 LerpWrap(Vector3 start, Vector3 end, float percent)
    {
        Vector3 result;
        result.x = (end.x - start.x) * percent + start.x;
        result.y = (end.y - start.y) * percent + start.y;
        result.z = (end.z - start.z) * percent + start.z;
        return result;
    }

    public static Vector3 Lerp(Vector3 start, Vector3 end, float t)
    {
        Vector3 result;
        result.x = (end.x - start.x) * t + start.x;
        result.y = (end.y - start.y) * t + start.y;
        result.z = (end.z - start.z) * t + start.z;
        return result;
    }

    public static float PlaneSqrDistance(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
    {
        return Vector3.SqrMagnitude(point - NearestPointOnPlane(planeNormal,planePoint,point));
    }

    /// <summary>
    /// Dividing by the normal's squared length lets non-unit normals work: normal (0,2,0), plane
    /// point origin, point (1,3,0) gives t -1.5 and (1,0,0).
    /// </summary>
    public static Vector3 NearestPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
    {
        float d, denom, t;
        d = -Vector3.Dot(planeNormal, point - planePoint);
        //denominator
        denom = Vector3.Dot(planeNormal, planeNormal);
        t = d / denom;
        return point + t * planeNormal;
    }

    public static float xyzMax(Vector3 v)
    {
        return Mathf.Max(v.x,Mathf.Max(v.y,v.z));
    }

    /// <summary>
    /// Scales by 10 to the power of places before rounding: places 2 turns 1.234 into 123.4, rounds
    /// to 123, then divides back to 1.23.
    /// </summary>
    public static Vector3 Round(Vector3 v, int places)
    {
        float mul = Mathf.Pow(10f, places);
        v.x = Mathf.Round(v.x * mul) / mul;
        v.y = Mathf.Round(v.y * mul) / mul;
        v.z = Mathf.Round(v.z * mul) / mul;
        return v;
    }

    public static Vector3 Round(Vector3 v)
    {
        v.x = Mathf.Round(v.x);
        v.y = Mathf.Round(v.y);
        v.z = Mathf.Round(v.z);
        return v;
    }

    public static void RoundToInt(Vector3 v, out int x, out int y, out int z)
    {
        x = Mathf.RoundToInt(v.x);
        y = Mathf.RoundToInt(v.y);
        z = Mathf.RoundToInt(v.z);
    }

    public static bool Approximately(Vector3 v1, Vector3 v2)
    {
        return Mathf.Approximately(v1.x,v2.x) && Mathf.Approximately(v1.y,v2.y) && Mathf.Approximately(v1.z,v2.z);
    }

    /// <summary>
    /// Determinant form of two-line intersection; only x and y of point3 are read. Parallel lines
    /// give d zero, a warning and (0,0). Lines (0,0)-(2,2) and (0,2)-(2,0) give d -8 and (1,1).
    /// </summary>
    public static Vector2 LineIntersection2D(Vector2 point1, Vector2 point2, Vector3 point3, Vector2 point4)
    {
        float d = (point1.x - point2.x) * (point3.y - point4.y) - (point1.y - point2.y) * (point3.x - point4.x);
        if (d == 0f)
        {
            Debug.LogWarning("Lines were parallel");
            return new Vector2(0f,0f);
        }
        float xy12 = point1.x * point2.y - point1.y * point2.x;
        float xy34 = point3.x * point4.y - point3.y * point4.x;
        return new Vector2((xy12 * (point3.x - point4.x) - (point1.x - point2.x) * xy34)/d,(xy12 * (point3.y - point4.y) - (point1.y - point2.y)*xy34)/d);
    }

    public static Vector4 Multiply(Vector4 v_1, Vector4 v_2)
    {
        return new Vector4(v_1.x * v_2.x, v_1.y * v_2.y, v_1.z * v_2.z, v_1.w * v_2.w);
    }

    /// <summary>
    /// Builds the quadratic for where the line origin plus s times direction times distance meets
    /// the sphere; c equals squared origin-to-center distance minus squared radius. A non-negative
    /// discriminant, tangents included, returns true.
    /// </summary>
    public static bool CheckRaySphere(Ray r, float distance, Vector3 spherePosition, float sphereRadius)
    {
        Vector3 rayDistance = r.direction * distance;
        float a = rayDistance.x * rayDistance.x + rayDistance.y * rayDistance.y + rayDistance.z * rayDistance.z;
        float b = 2 * rayDistance.x * (r.origin.x - spherePosition.x) + 2 * rayDistance.y * (r.origin.y - spherePosition.y) + 2 * rayDistance.z * (r.origin.z - spherePosition.z);
        float c = spherePosition.x * spherePosition.x
            + spherePosition.y * spherePosition.y + spherePosition.z * spherePosition.z
            + r.origin.x * r.origin.x + r.origin.y * r.origin.y + r.origin.z * r.origin.z
            + -2 * (spherePosition.x * r.origin.x + spherePosition.y * r.origin.y + spherePosition.z * r.origin.z)
            - sphereRadius * sphereRadius;
        float d = b * b - 4 * a * c;

        return d >= 0f;
    }

    /// <summary>
    /// Quarter turn counterclockwise in the XY plane, keeping z: (1,0,5) becomes (0,1,5).
    /// </summary>
    public static Vector3 PerpXY(Vector3 v)
    {
        float originalX = v.x;
        v.x = -v.y;
        v.y = originalX;
        return v;
    }

    public static Vector3 Add(Vector3 v, float f)
    {
        v.x += f;
        v.y += f;
        v.z += f;
        return v;
    }

    /// <summary>
    /// Values outside the range pass through; inside values snap to the nearer bound, ties going to
    /// max: range 0 to 10 turns 3 into 0 and 5 into 10.
    /// </summary>
    public static float Outside(float val, float min, float max)
    {
        if (val < min || val > max)
        {
            return val;
        }
        float deltaMin = Mathf.Abs(val - min);
        float deltaMax = Mathf.Abs(val - max);
        if (deltaMin < deltaMax)
        {
            return min;
        }
        return max;
    }

    /// <summary>
    /// Leaves points farther than distance untouched and pushes nearer ones out to exactly that
    /// radius along their direction from center.
    /// </summary>
    public static Vector3 EnforceDistance(Vector3 point, Vector3 center, float distance)
    {
        if (Vector3.SqrMagnitude(point - center) > distance * distance)
        {
            return point;
        }
        Vector3 outwardDir = (point - center).normalized;
        // A point on the center has no direction, so a fixed diagonal is used.
        if (outwardDir == Vector3.zero)
        {
            outwardDir = Vector3.one.normalized;
        }
        return center + outwardDir * distance;
    }

    /// <summary>
    /// Each point is transformed by m first, so the box is axis-aligned in that space; an empty
    /// array gives a unit cube at the origin.
    /// </summary>
    public static Bounds GetBounds(Vector3[] points, Matrix4x4 m)
    {
        if (points.Length == 0)
        {
            return new Bounds(Vector3.zero,Vector3.one);
        }
        Vector3 max = new Vector3(float.NegativeInfinity,float.NegativeInfinity,float.NegativeInfinity);
        Vector3 min = new Vector3(float.PositiveInfinity,float.PositiveInfinity,float.PositiveInfinity);
        for(int i=0;i<points.Length;++i)
        {
            Vector3 v = m.MultiplyPoint(points[i]);
            if (v.x < min.x)
            {
                min.x = v.x;
            }
            if (v.y < min.y)
            {
                min.y = v.y;
            }
            if (v.z < min.z)
            {
                min.z = v.z;
            }

            if (v.x > max.x)
            {
                max.x = v.x;
            }
            if (v.y > max.y)
            {
                max.y = v.y;
            }
            if (v.z > max.z)
            {
                max.z = v.z;
            }
        }
        Vector3 size = max - min;
        Vector3 center = min + size * 0.5f;
        return new Bounds(center,size);
    }

    public static Vector3 RandomInBounds(Bounds b)
    {
        return new Vector3(
            UnityEngine.Random.Range(b.min.x,b.max.x),
            UnityEngine.Random.Range(b.min.y, b.max.y),
            UnityEngine.Random.Range(b.min.z, b.max.z)
            );
    }

    public static Vector3 RandomBetweenRange(Vector3 min, Vector3 max)
    {
        return new Vector3(
            UnityEngine.Random.Range(min.x, max.x),
            UnityEngine.Random.Range(min.y, max.y),
            UnityEngine.Random.Range(min.z, max.z)
            );
    }

    /// <summary>
    /// Clamps the projection to the segment, and a zero-length segment returns a: a (0,0), b
    /// (10,0), p (4,3) gives fraction 0.4 and (4,0).
    /// </summary>
    public static Vector2 ClosestPointOnLine2D(Vector2 a, Vector2 b, Vector2 p)
    {
        float sqrLength = Vector2.SqrMagnitude(a - b);
        if (sqrLength == 0f)
        {
            return a;
        }
        float fraction = Vector2.Dot(p-a,b-a)/sqrLength;
        if (fraction < 0f)
        {
            return a;
        }
        if (fraction > 1f)
        {
            return b;
        }
        return Vector2.Lerp(a,b,fraction);
    }

    /// <summary>
    /// Each axis steps separately by speed times frame time toward end without overshooting, so
    /// axes may arrive on different frames; equal components resolve to end.
    /// </summary>
    public static Vector3 MoveTowards(Vector3 start, Vector3 end, Vector3 speed)
    {
        Vector3 current = start;
        Vector3 delta = speed * Time.deltaTime;
        if (start.x < end.x) current.x = Mathf.Min(start.x + delta.x, end.x);
        else current.x = Mathf.Max(start.x - delta.x, end.x);
        if (start.y < end.y) current.y = Mathf.Min(start.y + delta.y, end.y);
        else current.y = Mathf.Max(start.y - delta.y, end.y);
        if (start.z < end.z) current.z = Mathf.Min(start.z + delta.z, end.z);
        else current.z = Mathf.Max(start.z - delta.z, end.z);
        return current;
    }
}
