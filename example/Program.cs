using System;
using System.Collections.Generic;
using RealCoordinatesCalculation;
using RealCoordinatesCalculation.Models;

// The glass (NG 1.5, 24 thick) faces the radar at z = 300: the calibration sphere stands at
// (50, 50, 350) and its image in the glass at (50, 50, 250). The indices of the air outside and
// inside the chamber come from the weather.
var settings = new CalculationSettings
{
    NG = 1.5m, Dgm = 24, HA = 50, PA = 760, TA = 20, PC = 700, TC = 25, Lambda = 1.55m
};
var ballInMirror = new Vector3D(50, 50, 250);
var ball = new Vector3D(50, 50, 350);
var core = new CalculateVectorCore(settings);

var measured = new List<Vector3D> { new Vector3D(0, 0, 408), new Vector3D(512, 0, 384), new Vector3D(-100, 200, 900) };
var real = core.CalculateDataCollection(measured, ball, ballInMirror);
for (int i = 0; i < measured.Count; i++)
{
    Console.WriteLine($"measured {measured[i]}  ->  real {real[i]}");
}

Console.WriteLine();
Console.WriteLine("Trace of the second point:");
settings.IsDebug = true;
core.Notify += Console.WriteLine;
core.CalculateData(measured[1], ballInMirror, ball);
