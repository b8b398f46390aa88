/*
 * Integer-friendly math helpers: half-away-from-zero rounding, Min and Max overloads for each
 * built-in numeric type, domain-checked Acos and Sqrt, and point-to-segment queries on VInt3
 * values. DistancePointFromSegment asks NearestPointFactorXZ for the projection of a point onto
 * the segment as a nom/den VFactor. It then clamps that projection to the segment ends and
 * measures from the chosen point. No state is shared between calls.
 */
using UnityEngine;

public class IntMathEx
{
    public static double Round(double x)
    {
        // Returns RoundToInt's result widened back to double, so it follows the same
        // half-away-from-zero rule.
        return RoundToInt(x);
    }

    public static int RoundToInt(double x)
    {
        // Adds or subtracts 0.5 and lets the int cast truncate toward zero: 2.5 becomes 3.0 then
        // 3, -2.5 becomes -3.0 then -3, and 2.4 becomes 2.9 then 2.
        return (int)((x >= 0) ? x + 0.5 : x - 0.5);
    }

    public static long Max(long val1, long val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static sbyte Max(sbyte val1, sbyte val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static short Max(short val1, short val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static uint Max(uint val1, uint val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static ulong Max(ulong val1, ulong val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static ushort Max(ushort val1, ushort val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static float Max(float val1, float val2)
    {
        // Written as !(val1 > val2) so that a NaN in either argument makes the test false and val2
        // is returned: Max(NaN, 1) gives 1 while Max(1, NaN) gives NaN.
        if (!(val1 > val2)) return val2;
        return val1;
    }
    public static double Max(double val1, double val2)
    {
        if (!(val1 > val2)) return val2;
        return val1;
    }
    public static byte Max(byte val1, byte val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static int Max(int val1, int val2)
    {
        if (val1 <= val2) return val2;
        return val1;
    }
    public static decimal Max(decimal val1, decimal val2)
    {
        if (!(val1 > val2)) return val2;
        return val1;
    }

    public static short Min(short val1, short val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static decimal Min(decimal val1, decimal val2)
    {
        if (!(val1 < val2)) return val2;
        return val1;
    }

    public static ushort Min(ushort val1, ushort val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static sbyte Min(sbyte val1, sbyte val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static long Min(long val1, long val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static int Min(int val1, int val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static float Min(float val1, float val2)
    {
        // Same NaN rule as the floating Max overloads: Min(NaN, 1) gives 1 while Min(1, NaN) gives
        // NaN.
        if (!(val1 < val2)) return val2;
        return val1;
    }

    public static double Min(double val1, double val2)
    {
        if (!(val1 < val2)) return val2;
        return val1;
    }

    public static ulong Min(ulong val1, ulong val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static uint Min(uint val1, uint val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static byte Min(byte val1, byte val2)
    {
        if (val1 >= val2) return val2;
        return val1;
    }

    public static double Ceiling(double a)
    {
        // Builds the ceiling from Floor: Floor(2.3) is 2, which differs from 2.3, so 3 is
        // returned. Floor(-2.3) is -3, giving -2. A whole number such as 4 equals its floor and is
        // returned unchanged.
        double floor = Floor(a);

        if (floor != a)
        {
            floor += 1;
        }

        return floor;
    }

    public static double Floor(double a)
    {
        return System.Math.Floor(a);
    }

    public static double Acos(double x)
    {
        // Out-of-range arguments return NaN before reaching System.Math; a NaN argument fails both
        // comparisons and goes on to System.Math.Acos.
        if(x < -1d || x > 1d)
            return double.NaN;
        return System.Math.Acos(x);
    }

    public static double Sqrt(double x)
    {
        // Negative input returns NaN directly; zero and positive values go to System.Math.Sqrt.
        if(x < 0d)
            return double.NaN;
        return System.Math.Sqrt(x);
    }

    //和xz有关得逻辑 必须传入水平面的噢
    public static int DistancePointFromSegment(VInt3 lineStart, VInt3 lineEnd, VInt3 point)
    {
        // The factor places the point's XZ projection along the segment as nom/den, with nom at 0
        // meaning lineStart and nom equal to den meaning lineEnd.
        VFactor factor = IntMathEx.NearestPointFactorXZ(lineStart, lineEnd, point);

        VInt3 intersectionPoint;

        // A fraction at or below 0 clamps to lineStart, and one at or above 1 (nom >= den) clamps
        // to lineEnd. The result is therefore the distance to the segment, not to the infinite
        // line.
        if (factor.nom <= 0)
        {
            intersectionPoint = lineStart;
        }
        else if (factor.nom >= factor.den)
        {
            intersectionPoint = lineEnd;
        }
        else
        {
            // Interior case, the segment direction scaled by the factor: for start (0,0,0), end
            // (10,0,0) and point (4,0,3), the factor is 40/100, giving (4,0,0), which is 3 units
            // from the point.
            intersectionPoint = ((lineEnd - lineStart) * factor) + lineStart;
        }

        return (point - intersectionPoint).magnitude;
    }

    //和xz有关得逻辑 必须传入水平面的噢
    public static VFactor NearestPointFactorXZ(VInt3 lineStart, VInt3 lineEnd, VInt3 point)
    {
        VInt2 lineDirection = new VInt2(lineEnd.x - lineStart.x, lineEnd.z - lineStart.z);
        VInt2 pointDirection = new VInt2(point.x - lineStart.x, point.z - lineStart.z);

        // Only x and z are used, so any y difference is ignored in the projection.
        long lineLengthSquared = lineDirection.sqrMagnitudeLong;

        VFactor factor = VFactor.zero;

        // nom is the dot product of the point offset and the segment direction, and den is the
        // squared segment length. Direction (10,0) and offset (4,3) give 40/100.
        factor.nom = pointDirection.Dot64(lineDirection);
        // For a zero-length segment, den keeps the value from VFactor.zero instead of being set to
        // 0.
        if (lineLengthSquared != 0)
        {
            factor.den = lineLengthSquared;
        }

        return factor;
    }
}
