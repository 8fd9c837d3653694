/*
 * Holds decimal coordinates of a point or direction, with component-wise subtraction, Euclidean
 * length and normalization; Length(a, b) subtracts the two points and measures the difference, and
 * Normalize divides each component by that length.
 */
namespace RealCoordinatesCalculation.Models;

/// <summary>
/// A point or direction in the radar's coordinate system.
/// </summary>
public struct Vector3D
{
    public decimal X { get; set; }
    public decimal Y { get; set; }
    public decimal Z { get; set; }

    public Vector3D(decimal x, decimal y, decimal z)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
    }

    public static Vector3D operator -(Vector3D a, Vector3D b)
    {
        return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public decimal Length()
    {
        return Length(this.X, this.Y, this.Z);
    }

    public static decimal Length(decimal x, decimal y, decimal z)
    {
        // Square root of the sum of squares, so (3, 4, 0) gives 5.
        return DecimalMath.DecimalEx.Sqrt(x * x + y * y + z * z);
    }

    /// <summary>
    /// Distance between two points.
    /// </summary>
    public static decimal Length(Vector3D a, Vector3D b)
    {
        return (b - a).Length();
    }

    /// <summary>
    /// A zero vector stays zero.
    /// </summary>
    public Vector3D Normalize()
    {
        decimal length = this.Length();
        // Decimal division by zero throws, so a zero vector is returned as it is instead of being
        // divided.
        if (length == 0)
            return this;
        return new Vector3D(this.X / length, this.Y / length, this.Z / length);
    }

    public static Vector3D Normalize(Vector3D v)
    {
        return v.Normalize();
    }

    public override string ToString()
    {
        return $"X={this.X}, Y={this.Y}, Z={this.Z}";
    }
}
