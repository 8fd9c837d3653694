/*
 * Tests CalculateVectorCore on a hand-solved scene with fixed indices and on a weather scene with
 * derived indices. It checks single-point correction, that collections keep their order and leave
 * the input unchanged, that unset indices are derived on each call without being written back, and
 * that debug notifications appear only in debug mode.
 */
using System;
using System.Collections.Generic;
using RealCoordinatesCalculation.Models;
using Xunit;

namespace RealCoordinatesCalculation.Tests;

public class CalculateVectorCoreTests
{
    // Front face at z = 300 with normal +z: the sphere at (50, 50, 350) and its image at (50, 50, 250).
    static readonly Vector3D BallInMirror = new Vector3D(50, 50, 250);
    static readonly Vector3D Ball = new Vector3D(50, 50, 350);

    /// <summary>
    /// Air and chamber indices are fixed at 1 and the glass at 4/3 with equal pressures, so the
    /// refracted paths come out as round numbers.
    /// </summary>
    static CalculationSettings HandSolvedScene(bool isDebug = false)
    {
        return new CalculationSettings { NA = 1, NC = 1, NG = 4m / 3, Dgm = 24, PA = 760, PC = 760, IsDebug = isDebug };
    }

    /// <summary>
    /// NA and NC stay unset, so the core must derive them from humidity, pressure, temperature and
    /// wavelength.
    /// </summary>
    static CalculationSettings Weather()
    {
        return new CalculationSettings { NG = 1.5m, Dgm = 24, HA = 50, PA = 760, TA = 20, PC = 700, TC = 25, Lambda = 1.55m };
    }

    /// <summary>
    /// Results pass through square roots, so closeness within 1e-9 is checked instead of exact
    /// equality.
    /// </summary>
    static void AssertClose(Vector3D expected, Vector3D actual)
    {
        Assert.True(Vector3D.Length(expected, actual) < 1e-9m, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void CalculateData_RefractsThroughTheWindow()
    {
        // For (512, 0, 384), the optical length of 640 along (0.8, 0, 0.6) reaches the face z =
        // 300 after 500. In the 4/3 glass the sine drops to 0.6, so 30 units cross the 24-thick
        // pane to (418, 0, 324). The chamber leg of 100 then ends at (498, 0, 384). Along z, 408 =
        // 300 + 32 + 76 shrinks to 300 + 24 + 76 = 400.
        var core = new CalculateVectorCore(HandSolvedScene());

        // Oblique: 500 in air, 30 in glass (optical 40), the remaining 100 in the chamber.
        AssertClose(new Vector3D(498, 0, 384), core.CalculateData(new Vector3D(512, 0, 384), BallInMirror, Ball));
        // Normal incidence: no bending, only the glass's extra optical length is removed.
        AssertClose(new Vector3D(0, 0, 400), core.CalculateData(new Vector3D(0, 0, 408), BallInMirror, Ball));
    }

    [Fact]
    public void CalculateDataCollection_CorrectsEachTargetInOrder()
    {
        var core = new CalculateVectorCore(HandSolvedScene());
        var targets = new List<Vector3D> { new Vector3D(0, 0, 408), new Vector3D(512, 0, 384) };

        // This method takes the sphere before its image, the reverse of CalculateData, so named
        // arguments pin each point to its parameter.
        var result = core.CalculateDataCollection(targets, coordinatesBall: Ball, coordinatesBallInMirror: BallInMirror);

        Assert.Equal(2, result.Count);
        AssertClose(new Vector3D(0, 0, 400), result[0]);
        AssertClose(new Vector3D(498, 0, 384), result[1]);
        // The input list must come back unmodified.
        Assert.Equal(new Vector3D(0, 0, 408), targets[0]);
        Assert.Equal(new Vector3D(512, 0, 384), targets[1]);
        Assert.Empty(core.CalculateDataCollection(new List<Vector3D>(), Ball, BallInMirror));
    }

    [Fact]
    public void UnsetIndices_AreComputedFromTheWeatherOnEveryCall()
    {
        var weather = Weather();
        var core = new CalculateVectorCore(weather);
        var target = new Vector3D(512, 0, 384);
        // The expected indices are computed directly through Formula from the same weather values.
        var na = Formula.CalculateAirCoefficient(weather.HA, weather.PA, weather.TA, weather.Lambda);
        var fc = Formula.FC(Formula.F0C(weather.TC), Formula.FA(weather.HA, weather.TA), weather.PC, weather.PA);
        var nc = Formula.CalculateRefractiveOfAirInsideChamber(fc, weather.PC, weather.TC, weather.Lambda);
        var given = new CalculateVectorCore(new CalculationSettings
        {
            NA = na, NC = nc, NG = weather.NG, Dgm = weather.Dgm, HA = weather.HA, PA = weather.PA, TA = weather.TA, PC = weather.PC, TC = weather.TC
        });

        var first = core.CalculateData(target, BallInMirror, Ball);

        // The derived indices are not stored back into the settings object.
        Assert.Null(weather.NA);
        Assert.Null(weather.NC);
        // The same formulas on the same decimals give identical values, so exact equality holds.
        Assert.Equal(given.CalculateData(target, BallInMirror, Ball), first);
        Assert.Equal(first, core.CalculateData(target, BallInMirror, Ball));
    }

    [Fact]
    public void Notify_ReportsEveryStepOnlyInDebug()
    {
        var messages = new List<string>();
        var target = new Vector3D(512, 0, 384);
        // Without IsDebug, a subscribed handler receives nothing.
        var quiet = new CalculateVectorCore(HandSolvedScene());
        quiet.Notify += messages.Add;
        quiet.CalculateData(target, BallInMirror, Ball);
        Assert.Empty(messages);

        var debug = new CalculateVectorCore(HandSolvedScene(isDebug: true));
        debug.Notify += messages.Add;
        var result = debug.CalculateData(target, BallInMirror, Ball);

        // One point yields 37 messages: a fixed start line, the object coordinates, the
        // intermediate steps, the result at index 35 and a fixed end line.
        Assert.Equal(37, messages.Count);
        Assert.Equal("Запуск работы математической модели.", messages[0]);
        Assert.Equal($"[G] Координаты объекта: {target}", messages[1]);
        Assert.EndsWith(result.ToString(), messages[35]);
        Assert.Equal("Конец работы математической модели", messages[36]);
    }
}
