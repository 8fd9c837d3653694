// Stand-in for the NuGet package DecimalMath.DecimalEx, which the registry here does not serve.
// Only the members that the library calls, computed through System.Math in double precision.
using System;

namespace DecimalMath;

public static class DecimalEx
{
    public static decimal Sqrt(decimal x)
    {
        return (decimal)Math.Sqrt((double)x);
    }

    public static decimal Pow(decimal x, decimal y)
    {
        return (decimal)Math.Pow((double)x, (double)y);
    }

    public static decimal Exp(decimal x)
    {
        return (decimal)Math.Exp((double)x);
    }

    public static decimal Sin(decimal x)
    {
        return (decimal)Math.Sin((double)x);
    }

    public static decimal Cos(decimal x)
    {
        return (decimal)Math.Cos((double)x);
    }
}
