/*
 * Static 2D geometry helpers for overlap tests, clamping, squared distances and signed angles; the
 * circle test uses Clamp to find the nearest rectangle point.
 */
using UnityEngine;

public class CMath
{
    /// <summary>
    /// Overlap test of two ranges; touching ends count only when range 1 starts first, so
    /// (0,1),(1,2) gives true but (1,2),(0,1) gives false.
    /// </summary>
    public static bool IsInside(float minpos1,float maxpos1, float minpos2, float maxpos2)
    {
        if(minpos1 < minpos2)
        {
            if(maxpos1 >= minpos2) return true;
            return false;
        }
        else
        {
            if(minpos1 < maxpos2) return true;
            return false;
        }
    }

    /// <summary>
    /// When min exceeds max the min check runs last, so min wins.
    /// </summary>
    public static T Clamp<T>(T value,T min,T max) where T : System.IComparable<T>
    {
        T v = value;
        if(value.CompareTo(max) > 0)
            v = max;
        if(value.CompareTo(min) < 0)
            v = min;
        return v;
    }
    public static double DistanceSquare(double x1, double y1, double x2, double y2)
    {
        double dx = x1 - x2;
        double dy = y1 - y2;

        return dx * dx + dy * dy;
    }
    public static float DistanceSquare<T>(float x1, float y1, float x2, float y2)
    {
        float dx = x1 - x2;
        float dy = y1 - y2;

        return dx * dx + dy * dy;
    }
    /// <summary>
    /// Vector2.Angle is unsigned 0..180; a negative cross z turns it into 360 minus it, e.g. (1,0)
    /// to (0,-1) gives 270.
    /// </summary>
    public static float SAngle(Vector2 from, Vector2 to)
    {
        float angle = Vector2.Angle(from, to);
        if (Vector3.Cross(from, to).z < 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }

    /// <summary>
    /// 基于分离轴的AABB-AABB碰撞检测。
    /// 这种方法虽然比Minkowski方法较复杂，但快。
    /// ExtA	Extents of AABB A
    /// PosA	Position of AABB A
    /// ExtB	Extents of AABB B
    /// PosB	Position of AABB B
    /// return if A intersects B, else false
    /// </summary>
    public static bool IsAABBIntersectAABB(Vector2 ExtA, Vector2 PosA, Vector2 ExtB, Vector2 PosB)
    {
        // Extents are half-sizes; the strict comparison means boxes that only touch do not
        // intersect.
        if (Mathf.Abs(PosA.x - PosB.x) < (ExtA.x + ExtB.x) 
            && Mathf.Abs(PosA.y - PosB.y) < (ExtA.y + ExtB.y))
        {
            return true;
        }
        return false;
    }

    /// 算法思路来自WildMagic3，
    /// 找到和矩形距离最近的点。然后计算想减长度，如果比半径小，则相交。
    public static bool IsAABBIntersectCircle(float RectLeft, float RectRight, float RectTop, float RectBottom,
        float cx, float cy, float cr)
    {
        // Clamp needs RectTop numerically below RectBottom; rect x 0..2 with circle (3,1) radius 1
        // gives closest (2,1), squared distance 1, not below 1, so tangency is false.
        float closestX = Clamp(cx, RectLeft, RectRight);
        float closestY = Clamp(cy, RectTop, RectBottom);
        float diffX = cx - closestX;
        float diffY = cy - closestY;
        float diff = diffX * diffX + diffY * diffY;

        return diff < cr * cr;
    }
}
