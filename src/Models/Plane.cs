/*
 * Stores a plane as three coefficients, set directly or built from a normal and two points, and
 * prints them for the debug log.
 */
namespace RealCoordinatesCalculation.Models;

public struct Plane
{
    public decimal A { get; private set; }
    public decimal B { get; private set; }
    public decimal C { get; private set; }

    /// <summary>
    /// p1 serves as the normal and the plane passes through the midpoint of p2 and p3, scaled so
    /// A·x + B·y + C·z = -1 there; a zero p1·midpoint divides by zero.
    /// </summary>
    public Plane(Vector3D p1, Vector3D p2, Vector3D p3)
    {
        this.A = -p1.X / (p1.X * (p2.X + p3.X) / 2 + p1.Y * (p2.Y + p3.Y) / 2 + p1.Z * (p2.Z + p3.Z) / 2);
        this.B = -p1.Y / (p1.X * (p2.X + p3.X) / 2 + p1.Y * (p2.Y + p3.Y) / 2 + p1.Z * (p2.Z + p3.Z) / 2);
        this.C = -p1.Z / (p1.X * (p2.X + p3.X) / 2 + p1.Y * (p2.Y + p3.Y) / 2 + p1.Z * (p2.Z + p3.Z) / 2);
    }
    public Plane(decimal a, decimal b, decimal c)
    { 
        this.A = a;
        this.B = b;
        this.C = c;
    }
    public Plane(double a, double b, double c)
    {
        this.A = (decimal)a;
        this.B = (decimal)b;
        this.C = (decimal)c;
    }

    public override string ToString()
    {
        return $"Ax + By + Cz = 0, где A={this.A}, B={this.B}, C={this.C}";
    }

}
