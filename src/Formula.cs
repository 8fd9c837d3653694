using System;
using RealCoordinatesCalculation.Models;
using System.Runtime.CompilerServices;

namespace RealCoordinatesCalculation
{
    /// <summary>
    /// The steps of the refraction model. Vector methods expect unit vectors unless a parameter
    /// says otherwise.
    /// </summary>
    public static class Formula
    {

        /// <summary>
        /// Расчет проекции, вектора на плоскость
        /// </summary>
        /// <param name="directorTarget">Координаты измеряемого объекта в локальной системе координат: x, y, z</param>
        /// <param name="frontalSurface">Коэффициенты плоскости: {a, b, c}</param>
        /// <returns></returns>
        public static Vector3D CalcProjectionPointOnPlane(Vector3D directorTarget, Vector3D frontalSurface)
        {
            // Computes d*|n|² - n*(d·n), which is the component of d perpendicular to n, scaled by
            // |n|². It needs no division, so a zero n just yields zero.
            decimal x = directorTarget.X *
                   (frontalSurface.X * frontalSurface.X + frontalSurface.Y * frontalSurface.Y + frontalSurface.Z * frontalSurface.Z) - frontalSurface.X *
                   (directorTarget.X * frontalSurface.X + directorTarget.Y * frontalSurface.Y + directorTarget.Z * frontalSurface.Z);
            decimal y = directorTarget.Y *
                   (frontalSurface.X * frontalSurface.X + frontalSurface.Y * frontalSurface.Y + frontalSurface.Z * frontalSurface.Z) - frontalSurface.Y *
                   (directorTarget.X * frontalSurface.X + directorTarget.Y * frontalSurface.Y + directorTarget.Z * frontalSurface.Z);
            decimal z = directorTarget.Z *
                   (frontalSurface.X * frontalSurface.X + frontalSurface.Y * frontalSurface.Y + frontalSurface.Z * frontalSurface.Z) - frontalSurface.Z *
                   (directorTarget.X * frontalSurface.X + directorTarget.Y * frontalSurface.Y + directorTarget.Z * frontalSurface.Z);

            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Вычисление координат направляющего вектора в толще стекла
        /// </summary>
        /// <param name="g">Координаты вектора воспомогательного для построения локальной системы координат x, y, z</param>
        /// <param name="sinCornerFall">Синус угол падения луча на рассматриваемую плоскость(грани) с с учетом вычисленной величины коэффициента преломления воздуха na </param>
        /// <param name="m">Координаты вектора нормали</param>
        /// <returns></returns>
        public static Vector3D CalculateDirectionVectorInGlass(Vector3D g, decimal sinCornerFall, Vector3D m)
        {
            // The result is sin·g + cos·m with cos = √(1-sin²). It stays unit length only when g ⟂
            // m and both are unit vectors. A |sin|>1 makes the square root undefined.
            decimal x = sinCornerFall * g.X + m.X * DecimalMath.DecimalEx.Sqrt(1M - DecimalMath.DecimalEx.Pow(sinCornerFall, 2));
            decimal y = sinCornerFall * g.Y + m.Y * DecimalMath.DecimalEx.Sqrt(1M - DecimalMath.DecimalEx.Pow(sinCornerFall, 2));
            decimal z = sinCornerFall * g.Z + m.Z * DecimalMath.DecimalEx.Sqrt(1M - DecimalMath.DecimalEx.Pow(sinCornerFall, 2));
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Вычисление координат касательного вектора к поверхности стекла
        /// </summary>
        /// <param name="eta_g">Координаты вектора направляющего в толще стекла: x, y, z</param>
        /// <param name="m">Координаты нормали к поверхности стекла с единичной длиной: x, y, z</param>
        /// <returns>Задает коэффициенты плоскости в стекле из полученного вычилсения результата</returns>
        public static Vector3D CalculateTangentVectorSurfaceGlass(Vector3D eta_g, Vector3D m)
        {
            // Computes v - m(m·v), the part of v lying in the plane with unit normal m.
            decimal x = eta_g.X - m.X * (m.X * eta_g.X + m.Y * eta_g.Y + m.Z * eta_g.Z);
            decimal y = eta_g.Y - m.Y * (m.X * eta_g.X + m.Y * eta_g.Y + m.Z * eta_g.Z);
            decimal z = eta_g.Z - m.Z * (m.X * eta_g.X + m.Y * eta_g.Y + m.Z * eta_g.Z);
            return new Vector3D(x, y, z);
        }
        /// <summary>
        ///  Вычисление координат нормали обратной стекла
        /// </summary>
        /// <param name="m">Координаты единичной нормали: x, y, z</param>
        /// <param name="g">Координаты вектора воспомогательного1: x, y, z</param>
        /// <param name="f">Координаты вектора воспомогательного2: x, y, z</param>
        /// <param name="alpha">Угол 1</param>
        /// <param name="beta">Угол 2</param>
        /// <returns></returns>
        public static Vector3D CalculateNormalReverseSideGlass(Vector3D m, Vector3D g, Vector3D f, decimal alpha, decimal beta)
        {
            // Degrees are converted to radians by multiplying by π/180. The two spellings of the
            // product are equal.
            decimal x = m.X * DecimalMath.DecimalEx.Cos(alpha * 3.1415926535897932384626433833M / 180) -
                        f.X * DecimalMath.DecimalEx.Sin(alpha / 180 * 3.1415926535897932384626433833M) * DecimalMath.DecimalEx.Cos(beta * 3.1415926535897932384626433833M / 180) +
                        g.X * DecimalMath.DecimalEx.Sin(alpha / 180 * 3.1415926535897932384626433833M) * DecimalMath.DecimalEx.Sin(beta * 3.1415926535897932384626433833M / 180);

            decimal y = m.Y * DecimalMath.DecimalEx.Cos(alpha * 3.1415926535897932384626433833M / 180) - 
                        f.Y * DecimalMath.DecimalEx.Sin(alpha / 180 * 3.1415926535897932384626433833M) * DecimalMath.DecimalEx.Cos(beta * 3.1415926535897932384626433833M / 180) +
                        g.Y * DecimalMath.DecimalEx.Sin(alpha / 180 * 3.1415926535897932384626433833M) * DecimalMath.DecimalEx.Sin(beta * 3.1415926535897932384626433833M / 180);

            decimal z = m.Z * DecimalMath.DecimalEx.Cos(alpha * 3.1415926535897932384626433833M / 180) - 
                        f.Z * DecimalMath.DecimalEx.Sin(alpha / 180 * 3.1415926535897932384626433833M) * DecimalMath.DecimalEx.Cos(beta * 3.1415926535897932384626433833M / 180) +
                        g.Z * DecimalMath.DecimalEx.Sin(alpha / 180 * 3.1415926535897932384626433833M) * DecimalMath.DecimalEx.Sin(beta * 3.1415926535897932384626433833M / 180);
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Вычисление координат точки пересечения лучом задней поверхности стекла
        /// </summary>
        /// <param name="p1">Координат точки пересечения лучом плоскости стекла: P1 = {x, y, z}</param>
        /// <param name="eta_g">Координат направляющего вектора в толще стекла: ηg = {x, y, z}</param>
        /// <param name="mb">Координат вектора обратной стороны стекла: mb = {x, y, z}</param>
        /// <param name="pmb">Координат точки, принадлежащей задней поверхности стекла: Pm' = {x, y, z}</param>
        /// <returns></returns>
        public static Vector3D CalculatePointIntersectionGlassBeam(Vector3D p1,
                                                                   Vector3D eta_g,
                                                                   Vector3D mb,
                                                                   Vector3D pmb)
        {
        // Solves for t in (P1 + t·η)·mb = Pm'·mb and returns P1 + t·η. The divisor is zero when
        // the ray is parallel to the back face.
        decimal x = p1.X + eta_g.X * (pmb.X * mb.X + pmb.Y * mb.Y + pmb.Z * mb.Z - p1.X * mb.X - p1.Y * mb.Y - p1.Z * mb.Z) /
                    (eta_g.X * mb.X + eta_g.Y * mb.Y + eta_g.Z * mb.Z);
        decimal y = p1.Y + eta_g.Y * (pmb.X * mb.X + pmb.Y * mb.Y + pmb.Z * mb.Z - p1.X * mb.X - p1.Y * mb.Y - p1.Z * mb.Z) /
                    (eta_g.X * mb.X + eta_g.Y * mb.Y + eta_g.Z * mb.Z);
        decimal z = p1.Z + eta_g.Z * (pmb.X * mb.X + pmb.Y * mb.Y + pmb.Z * mb.Z - p1.X * mb.X - p1.Y * mb.Y - p1.Z * mb.Z) /
                    (eta_g.X * mb.X + eta_g.Y * mb.Y + eta_g.Z * mb.Z);
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// Вычисление координат направляющего вектора в атмосфере вакуумной камеры
        /// </summary>
        /// <param name="mb">Координаты вектора нормали задней поверхности стекла</param>
        /// <param name="u">Координаты вектора воспомогательного для вычисления нормали задней поверхности стекла</param>
        /// <param name="ng">Коэффициент преломления стекла</param>
        /// <param name="nc">Коэффициент преломления камеры, определяющий по результатам измерения тех. плотности среды внутри камеры</param>
        /// <param name="beta3">Вычисленная величина угла падения на заднюю плоскость стекла </param>
        /// <returns>Координаты направляющего вектора в атмосфере камеры</returns>
        public static Vector3D CalculateDirectionBeamInCamera(Vector3D mb, Vector3D u, decimal ng, decimal nc, decimal beta3)
        {
            // Refraction in vector form: cos·mb + (ng/nc)·sin·u. The square-root argument goes
            // negative past the critical angle.
            decimal x = mb.X * DecimalMath.DecimalEx.Sqrt(1 - DecimalMath.DecimalEx.Pow(ng / nc, 2) * DecimalMath.DecimalEx.Pow(beta3, 2)) +
                        u.X * ng / nc * beta3;
            decimal y = mb.Y * DecimalMath.DecimalEx.Sqrt(1 - DecimalMath.DecimalEx.Pow(ng / nc, 2) * DecimalMath.DecimalEx.Pow(beta3, 2)) +
                        u.Y * ng / nc * beta3;
            decimal z = mb.Z * DecimalMath.DecimalEx.Sqrt(1 - DecimalMath.DecimalEx.Pow(ng / nc, 2) * DecimalMath.DecimalEx.Pow(beta3, 2)) +
                        u.Z * ng / nc * beta3;
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// 6.Вычисление показателя преломления воздуха
        /// </summary>
        /// <param name="h">Влажность в окрестности лазерного радара в единицах давления (в мм рт. ст.)</param>
        /// <param name="pa">Давление в окрестности лазерного радара в единицах давления (в мм рт. ст.)</param>
        /// <param name="ta">Температура воздуха в окрестности лазерного радара в градусах Цельсия</param>
        /// <param name="lambda">Длина волны лазерного радара</param>
        public static decimal CalculateAirCoefficient(decimal h, decimal pa, decimal ta, decimal lambda)
        {
            // Any exception, such as a division by zero when Lambda is 0, gives -1, which is not a
            // valid refractive index.
            try
            {
                // 133.322 converts mmHg to Pa. The humidity term is expressed through a
                // saturation-style exponential in TA.
                decimal index = 1 + 
                                DecimalMath.DecimalEx.Pow(10, -8) * 
                                ((8342.13m + 2406030M / (130 - DecimalMath.DecimalEx.Pow(1M / lambda, 2)) + 15997M / (38.9m - DecimalMath.DecimalEx.Pow(1M / lambda, 2))) * pa *
                                1.38739M * DecimalMath.DecimalEx.Pow(10, -3) * (1 + pa * 133.322M * (6.13m - 0.100m * ta) * DecimalMath.DecimalEx.Pow(10, -9)) / (1 + 0.0036610M * ta) -
                                13.801M * DecimalMath.DecimalEx.Pow(10, 6) * DecimalMath.DecimalEx.Exp(-(5330M / (273.15M + ta))) * h * 133.322M * DecimalMath.DecimalEx.Pow(10, -3) * 
                                (42.92M - 0.343M * DecimalMath.DecimalEx.Pow(1M / lambda, 2)));
                return index;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// 7.Вычисление показателя преломления воздуха внутри камеры по формуле 
        /// Центра оптики и спектроскопии Томского государственного университета
        /// </summary>
        public static decimal CalculateRefractiveOfAirInsideChamber(decimal f, decimal pc, decimal tc, decimal lambda)
        {
            try
            {
                // Same dispersion form as the outside air. Here f is already a partial pressure,
                // so no exponential factor is applied.
                decimal index = 1 +
                               DecimalMath.DecimalEx.Pow(10, -8) *
                               ((8342.13m + 2406030m / (130 - DecimalMath.DecimalEx.Pow(1 / lambda, 2)) + 15997m / (38.9m - DecimalMath.DecimalEx.Pow(1m / lambda, 2))) * pc *
                                1.38739m * DecimalMath.DecimalEx.Pow(10, -3) * (1 + pc * 133.322m * (6.13m - 0.100m * tc) * DecimalMath.DecimalEx.Pow(10, -9)) / (1 + 0.0036610m * tc) -
                                f * 133.322m * DecimalMath.DecimalEx.Pow(10, -3) * (42.92m - 0.343m * DecimalMath.DecimalEx.Pow(1 / lambda, 2)));
                return index;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// 9.Вычисление равновесного давления насыщенных паров воды в камере(формула Центра оптики и спектроскопии Томского государственного университета)
        /// </summary>
        /// <param name="temperature">температура внутри камеры</param>
        /// <returns></returns>
        public static decimal F0C(decimal temperature)
        {
            // The result is 13.801e8·exp(-5330/T) with T in kelvin. For example, 20 °C gives
            // T=293.15 and roughly 1.7e1 in the same units.
            decimal temp = 273.15M + temperature;
            double exponent = Math.Exp((double)(-5330M / temp));
            return (decimal)(13.801 * Math.Pow(10, 8) * exponent);
        }
        /// <summary>
        /// 10.Вычисление парциального давления паров воды в воздухе в окрестности лазерного радара
        /// </summary>
        /// <param name="ha">влажность в окрестности радара</param>
        /// <param name="ta">температура внешней среды</param>
        public static decimal FA(decimal ha, decimal ta)
        {
            // Uses the same exponential as F0C, scaled by humidity ha and 1e6 instead of 1e8.
            return 13.801M * ha * DecimalMath.DecimalEx.Pow(10, 6) * DecimalMath.DecimalEx.Exp(-5330M / (273.15M + ta));
        }
        /// <summary>
        /// 11.Вычисление парциального давления водяных паров в камере 
        /// </summary>
        public static decimal FC(decimal foc, decimal fa, decimal pc, decimal pa)
        {
            // The chamber cannot hold more vapour than saturation allows, so the smaller value is
            // taken. PA=0 divides by zero.
            if (foc > fa)
                return fa * pc / pa;
            return foc * pc / pa;
        }
        /// <summary>
        /// 11.*Вычисление проекция точки на плоскость
        /// </summary>
        /// <param name="directorTarget"></param>
        /// <param name="plane"></param>
        public static Vector3D GetProjectionPointOnPlane(Vector3D directorTarget, Plane plane)
        {
            // Scales the ray to the point t·d where A·x+B·y+C·z = -1, so t = -1/(plane·d). Rays
            // with a zero dot product divide by zero.
            decimal x = -directorTarget.X / (plane.A * directorTarget.X + plane.B * directorTarget.Y + plane.C * directorTarget.Z);
            decimal y = -directorTarget.Y / (plane.A * directorTarget.X + plane.B * directorTarget.Y + plane.C * directorTarget.Z);
            decimal z = -directorTarget.Z / (plane.A * directorTarget.X + plane.B * directorTarget.Y + plane.C * directorTarget.Z);

            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// 12.Вычисление координат точки, принадлежащей задней поверхности стекла
        /// </summary>
        /// <param name="dgm">толщина стекла</param>
        /// <param name="frontalSurface">Координаты нормали к фронтальной плоскости стекла - система координат x, y, z</param>
        /// <param name="reflectionFromMirror">Координаты отраженной поверхности Pm - система координат x, y, z</param>
        public static Vector3D CalculatePointBackGlassOppositeMirror(decimal dgm, Vector3D frontalSurface, Vector3D reflectionFromMirror)
        {
            // Moves the point dgm units along the given normal. The normal must be unit length for
            // dgm to be a true thickness.
            decimal x = dgm * frontalSurface.X + reflectionFromMirror.X;
            decimal y = dgm * frontalSurface.Y + reflectionFromMirror.Y;
            decimal z = dgm * frontalSurface.Z + reflectionFromMirror.Z;
            return new Vector3D(x, y, z);
        }
        /// <summary>
        /// 17 Вычисление длины пути, пройденного лучом в атмосфере камеры
        /// </summary>
        /// <param name="na">Коэф. преломления воздушной атмосферы</param>
        /// <param name="ng">Коэф. преломления стекла</param>
        /// <param name="nc">Коэф. преломления внутренней атмосферы</param>
        /// <param name="L_g">Длина, пройденная лучом в толще стекла l_g</param>
        /// <param name="L_goal">Расстояние до измеряемого объекта, определяемое, на основе измеренных координат методом лазерной локации</param>
        /// <param name="L_a">Длина пути пройденного лучом в атмосфере l_a</param>
        public static decimal CalculateLengthOpticalPathInCamera(decimal na, decimal ng, decimal nc, decimal L_g, decimal L_goal, decimal L_a)
        {
            // Example: na=1, ng=1.5, nc=1, L_goal=10, L_a=5 and L_g=1 give (10-5-1.5)/1 = 3.5.
            return (L_goal * na - L_a * na - L_g * ng) / nc;
        }

        /// <summary>
        /// Перерасчет цели в камере
        /// </summary>
        /// <param name="distanceInCamera">Длина пути в камере</param>
        /// <param name="directorC">Координаты направляющего вектора в атмосфере камеры</param>
        /// <param name="BeamCrossingRearGlassSurface">Координаты точки пересечения лучом задней поверхности стекла P2 = {x, y, z}</param>
        /// <returns>Координаты действительной цели в</returns>
        public static Vector3D RecalculateTargetInCamera(decimal distanceInCamera, Vector3D directorC, Vector3D BeamCrossingRearGlassSurface)
        {
            // Returns P2 + distance·direction. The result is exact only if the direction is unit
            // length.
            decimal x = distanceInCamera * directorC.X + BeamCrossingRearGlassSurface.X;
            decimal y = distanceInCamera * directorC.Y + BeamCrossingRearGlassSurface.Y;
            decimal z = distanceInCamera * directorC.Z + BeamCrossingRearGlassSurface.Z;

            return new Vector3D(x, y, z);
        }
    }
}
