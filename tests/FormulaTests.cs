/*
 * Checks Formula functions in isolation. The outside-air and chamber indices agree for identical
 * air, and both return -1 for a zero wavelength. FC takes the smaller of two vapour pressures
 * scaled by pressure, and the rear-face normal tilts by the given angles.
 */
using RealCoordinatesCalculation.Models;
using Xunit;

namespace RealCoordinatesCalculation.Tests;

public class FormulaTests
{
    [Fact]
    public void ChamberIndex_AgreesWithAirIndexForTheSameAir()
    {
        var air = Formula.CalculateAirCoefficient(50, 760, 20, 1.55m);
        var chamber = Formula.CalculateRefractiveOfAirInsideChamber(Formula.FA(50, 20), 760, 20, 1.55m);

        Assert.True(System.Math.Abs(air - chamber) < 1e-18m, $"air {air}, chamber {chamber}");
    }

    [Fact]
    public void AirIndex_IsMinusOneWhenLambdaIsZero()
    {
        Assert.Equal(-1, Formula.CalculateAirCoefficient(50, 760, 20, 0));
        Assert.Equal(-1, Formula.CalculateRefractiveOfAirInsideChamber(10, 760, 20, 0));
    }

    [Fact]
    public void FC_TakesTheSmallerVapourPressureScaledByPressure()
    {
        // Here min(20, 10) = 10 times 380/760 gives 5, and min(8, 10) = 8 times 0.5 gives 4.
        Assert.Equal(5m, Formula.FC(20, 10, 380, 760));
        Assert.Equal(4m, Formula.FC(8, 10, 380, 760));
    }

    [Fact]
    public void NormalReverseSideGlass_TiltsByDegrees()
    {
        var m = new Vector3D(0, 0, 1);
        var g = new Vector3D(0, 1, 0);
        var f = new Vector3D(1, 0, 0);

        Assert.True(Vector3D.Length(new Vector3D(-1, 0, 0), Formula.CalculateNormalReverseSideGlass(m, g, f, 90, 0)) < 1e-12m);
        Assert.True(Vector3D.Length(new Vector3D(0, 1, 0), Formula.CalculateNormalReverseSideGlass(m, g, f, 90, 90)) < 1e-12m);
    }
}
