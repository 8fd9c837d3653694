namespace RealCoordinatesCalculation
{
    /// <summary>
    /// Inputs for the refraction model. Temperatures are in °C. The pressures and humidity use the
    /// units expected by Formula.
    /// </summary>
    public class CalculationSettings
    {
        /// <summary>
        /// Расчитанные с помощью тех. плотности окружающего воздуха
        /// </summary>
        public decimal? NA { get; init; }

        /// <summary>
        /// Коэффициент преломления стекла
        /// </summary>
        public decimal NG { get; init; }

        /// <summary>
        /// Коэффициент преломления камеры с помощью тех. плотности среды внутри камеры
        /// </summary>
        public decimal? NC { get; init; }
        /// <summary>
        /// Alpha and Beta are angles in degrees, converted to radians in
        /// CalculateNormalReverseSideGlass.
        /// </summary>
        public decimal Alpha { get; init; }
        /// <summary>
        /// Glass thickness, in the same length units as the measured coordinates.
        /// </summary>
        public decimal Dgm {  get; init; }
        /// <summary>
        /// Wavelength. The dispersion terms use 1/Lambda squared, so zero would divide by zero.
        /// </summary>
        public decimal Lambda { get; init; } = 1.55m;
        public bool IsDebug { get; set; } = false;
        public decimal TA { get; init; }
        public decimal TC { get; init; }
        public decimal PA { get; init; }
        public decimal PC { get; init; }
        public decimal HA { get; init; }
        public decimal Beta {  get; init; }
    }
}
