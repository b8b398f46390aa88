using System;

/// <summary>
/// An integer 3D point or vector (fixed-point map positions).
/// </summary>
public struct VInt3
{
    public int x;
    public int y;
    public int z;

    public VInt3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>The length, rounded to the nearest integer.</summary>
    public int magnitude
    {
        get { return (int)Math.Round(Math.Sqrt((double)x * x + (double)y * y + (double)z * z)); }
    }

    public static VInt3 operator +(VInt3 a, VInt3 b)
    {
        return new VInt3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static VInt3 operator -(VInt3 a, VInt3 b)
    {
        return new VInt3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    /// <summary>Each component times nom / den (integer division).</summary>
    public static VInt3 operator *(VInt3 a, VFactor f)
    {
        if (f.den == 0)
        {
            return new VInt3();
        }
        return new VInt3((int)(a.x * f.nom / f.den), (int)(a.y * f.nom / f.den), (int)(a.z * f.nom / f.den));
    }
}

/// <summary>
/// A fraction nom / den of two integers (a fixed-point factor).
/// </summary>
public struct VFactor
{
    public long nom;
    public long den;

    public static VFactor zero
    {
        get { return new VFactor() { nom = 0, den = 1 }; }
    }
}
