/*
 * Corrects laser-radar target coordinates for refraction through a tilted glass plate by tracing
 * the measured ray from the origin through the plate's front and back faces into the chamber. The
 * front face is located from a calibration sphere and its mirror image. The back face is tilted
 * from it by Alpha and Beta and shifted by Dgm. Refractive indices come from the settings or are
 * derived through Formula. ReCalculateVector does the work, CalculateData and
 * CalculateDataCollection forward to it, and with IsDebug set each step's value goes out through
 * Notify.
 */
using System.Collections.Generic;
using System.Linq;
using RealCoordinatesCalculation.Models;

namespace RealCoordinatesCalculation
{
    public sealed class CalculateVectorCore
    {
        /// <summary>
        /// Holds the caller's settings object by reference, since CalculationSettings is a class;
        /// IsDebug has a public setter, so switching it on that object changes logging for later
        /// calls.
        /// </summary>
        CalculationSettings option { get; set; }
        public delegate void NotifyHandler(string message);
        /// <summary>
        /// Receives each debug message of ReCalculateVector, only while option.IsDebug is true; the
        /// null-conditional invoke lets the calculation run with no subscriber.
        /// </summary>
        public event NotifyHandler Notify;
        
        public CalculateVectorCore(CalculationSettings options)
        {
            this.option = options;
        }

        public List<Vector3D> CalculateDataCollection(
            List<Vector3D> coordinatesTargets,
            Vector3D coordinatesBall,
            Vector3D coordinatesBallInMirror)
        {
            // ToList copies the input, so the caller's list is left unchanged; each slot is then
            // overwritten in order, and an empty list gives an empty result.
            List<Vector3D> vectors = coordinatesTargets.ToList();
            for (int i = 0; i < coordinatesTargets.Count; i++)
            {
                // The sphere and its mirror image fill ReCalculateVector's sphere and mirror-sphere
                // parameters of the same names.
                vectors[i] = ReCalculateVector(coordinatesTargets[i], coordinatesBallInMirror, coordinatesBall);
            }

            return vectors;
        }
        public Vector3D CalculateData(Vector3D coordinatesTarget,
            Vector3D coordinatesBallInMirror, 
            Vector3D coordinatesBall)
        {
            return ReCalculateVector(coordinatesTarget,
                coordinatesBallInMirror,
                coordinatesBall);
        }

        /// <summary>
        /// Метод пересчитывает полярные координаты в Декартовые, с учетом изменения хода луча в слое стекла 
        /// </summary>
        /// <param name="coordinatesTarget_G">Координаты измеряемого объекта в локальной системе координат</param>
        /// <param name="coordinatesBallInMirror_M1">Координаты калибровочной сферы в отражении</param>
        /// <param name="coordinatesBall_M2">Координаты калибровочной сферы</param>
        /// <returns></returns>
        public Vector3D ReCalculateVector(Vector3D coordinatesTarget_G, Vector3D coordinatesBallInMirror_M1,Vector3D coordinatesBall_M2)
        {
            // A null NA or NC in the settings means that index is derived below; given values are
            // used as they are.
            var na = option.NA;
            var nc = option.NC;

            if (option.IsDebug)
            {
                this.Notify?.Invoke("Запуск работы математической модели.");
                this.Notify?.Invoke($"[G] Координаты объекта: {coordinatesTarget_G}");
                this.Notify?.Invoke($"[M1] Координаты калибровочной сферы в отражении: {coordinatesBallInMirror_M1}");
                this.Notify?.Invoke($"[M2] Координаты калибровочной сферы: {coordinatesBall_M2}");
            }

            //Вычисление показателя преломления воздуха na
            if (na == null)
            {
                if (option.IsDebug)
                {
                    this.Notify?.Invoke($"[na] Параметр не указан, рассчитываю его с помощью параметров HA:{option.HA} PA:{option.PA} TA:{option.TA} Lambda:{option.Lambda}");
                }

                // Formula returns -1 when its calculation throws, and that value then goes on into
                // steps (16) and (31).
                na = Formula.CalculateAirCoefficient(option.HA, option.PA, option.TA, option.Lambda);//коэффициент преломления воздуха (1)
            }

            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[na (1)] коэффициент преломления воздуха: {na}");
            }

            // fa, f0c and fc are computed on every call, though fc is read only when nc has to be
            // derived.
            var fa = Formula.FA(option.HA, option.TA);//(2)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[fa (2)] Вычисление парциального давления паров воды в воздухе в окрестности лазерного радара: {fa}");
            }

            var f0c = Formula.F0C(option.TC);//(3)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[f0c (3)] Вычисление равновесного давления насыщенных паров воды в камере: {f0c}");
            }

            // FC takes the smaller of f0c and fa and scales it by PC/PA; for example fa=12,
            // f0c=30, PC=380, PA=760 gives 12·380/760 = 6.
            var fc = Formula.FC(f0c, fa, option.PC, option.PA);//(4)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[fc (4)] Вычисление парциального давления водяных паров в камере: {fc}");
            }

            //Вычисление показателя преломления воздуха nc
            if (nc == null)
            {
                if (option.IsDebug)
                {
                    this.Notify?.Invoke($"[nc] Параметр не указан, рассчитываю его с помощью параметров FС:{fc} PC:{option.PC} TC:{option.TC} Lambda:{option.Lambda}");
                }

                nc = Formula.CalculateRefractiveOfAirInsideChamber(fc, option.PC, option.TC, option.Lambda);
            }

            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[nc (5)] Коэффициент преломления среды, наполняющей камеру: {nc}");
            }

            // Step (31) treats L_goal·na as the optical length of the whole path.
            var L_goal = coordinatesTarget_G.Length();//(6)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[L_goal (6)] Вычисление расстояния до измеряемого объекта, определяемое, на основе измеренных координат методом лазерной локации: {L_goal}");
            }

            // A point and its mirror image are symmetric about the mirror plane, so their
            // difference is normal to the front face; equal M1 and M2 give a zero vector here.
            var mt = coordinatesBall_M2 - coordinatesBallInMirror_M1;//mt normal m (7)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[mt_ x,y,z (7)]Вычисление координат вектора нормали m к фронтальной плоскости стекла: {mt}");
            }

            mt = mt.Normalize();
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[m_ x,y,z (8)]Нормирование вектора нормали на единицу: {mt}");
            }

            // Plane uses mt as the normal and passes through the midpoint of M1 and M2, the
            // perpendicular bisector of the sphere and its image.
            Plane frontalSurfaceGlass = new Plane(mt, coordinatesBallInMirror_M1, coordinatesBall_M2);//(9)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[a,b,c (9)]Вычисление величин коэффициентов фронтальной плоскости стекла {{a, b, c}}, согласно: {frontalSurfaceGlass}");
            }

            // The ray is taken to start at the origin, which the intersection in (11) relies on.
            Vector3D eta_a = Vector3D.Normalize(coordinatesTarget_G);//(10)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[eta_a_ x,y,z (10)]Вычисление координат направляющего вектора в воздухе ηa: {eta_a}");
            }

            // P1 = t·eta_a with t = -1/(A·ηx + B·ηy + C·ηz), where the ray from the origin meets
            // the front face; a ray parallel to the face makes the divisor zero.
            Vector3D p1 = Formula.GetProjectionPointOnPlane(eta_a, frontalSurfaceGlass);//(11)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[P1 (11)]Вычисление координат точки пересечения лучом плоскости стекла P1: {p1}");
            }

            var la = p1.Length();//(12)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[L_a (12)]Вычисление длины, пройденной лучом в воздушной атмосфере la: {la}");
            }

            // |eta_a × mt| is the sine of the incidence angle because both are unit vectors; for
            // eta_a = (0,0,1) and mt = (0.6,0,0.8) the cross product is (0,0.6,0), giving 0.6.
            var s_bet1 = Vector3D.Length(eta_a.Y * mt.Z - eta_a.Z * mt.Y, eta_a.Z * mt.X - eta_a.X * mt.Z,
                eta_a.X * mt.Y - eta_a.Y * mt.X);//Вычисление синуса угла падения на стекло Sin(β1) (13)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[S_beta_1 (13)] Вычисление синуса угла падения на стекло Sin(β1): {s_bet1}");
            }

            // The component of eta_a perpendicular to mt, eta_a·|mt|² − mt·(eta_a·mt), which is
            // the in-face direction the ray bends along.
            Vector3D g = Formula.CalcProjectionPointOnPlane(eta_a, mt);//g (14)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[g_ x,y,z (14)]Вычисление координат вспомогательного вектора g для построения локальной системы координат: {g}");
            }

            // At normal incidence g is zero before normalizing. s_bet1 is 0 in that case, so g is
            // then multiplied by zero in step (16).
            g = g.Normalize();//(15)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[g_ x,y,z (15)]Нормирование вектора g на единицу: {g}");
            }

            // Snell's law: sin β2 = na/NG·sin β1, and the ray in glass is sin β2 along g plus cos
            // β2 along mt; with na=1, NG=1.5 and s_bet1=0.3 that is 0.2·g + 0.98·mt.
            Vector3D eta_g = Formula.CalculateDirectionVectorInGlass(g, na.Value / option.NG * s_bet1, mt);//eta_g (16)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[eta_g x,y,z (16)]Вычисление координат направляющего вектора ηg в толще стекла: {eta_g}");
            }

            var eta_m = coordinatesBall_M2.Normalize();//(17)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[eta_m x,y,z (17)]Вычисление координат направляющего вектора ηm при калибровке положения фронтальной плоскости стекла по отражению калибровочной сферы в отражении: {eta_m}");
            }

            var pm = Formula.GetProjectionPointOnPlane(eta_m, frontalSurfaceGlass);//(18)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[P_m_ x,y,z (18)]Вычисление координат центра отражающей поверхности Pm: {pm}");
            }

            // ft is eta_m minus its mt component, so f lies in the front face; eta_m parallel to
            // mt leaves f and g without a direction.
            var ft = Formula.CalculateTangentVectorSurfaceGlass(eta_m, mt);//ft (19)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[ft_ x,y,z (19)]Вычисление координат вспомогательного вектора f для построения локальной системы координат: {ft}");
            }

            var f = ft.Normalize();//(20)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[f_ x,y,z (20)] Нормирование вектора f на единицу: {f}");
            }

            // Overwrites the earlier g with eta_m × mt. From here g is the second in-plane axis of the
            // frame tied to the sphere's sight line.
            g.X = eta_m.Y * mt.Z - eta_m.Z * mt.Y;
            g.Y = eta_m.Z * mt.X - eta_m.X * mt.Z;
            g.Z = eta_m.X * mt.Y - eta_m.Y * mt.X;//g (21)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[g_ x,y,z (21)] Вычисление координат вспомогательного вектора g для построения локальной системы координат: {g}");
            }

            // After this, mt, f and g are mutually perpendicular unit vectors that fix how Alpha
            // and Beta tilt the back face.
            g = g.Normalize();//(22)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[g_ x,y,z (22)] Нормирование вектора g на единицу: {g}");
            }
            // m_r = mt·cos α − f·sin α·cos β + g·sin α·sin β with angles in degrees: Alpha tilts
            // the back normal away from mt and Beta turns that tilt around mt; Alpha = 0 gives m_r
            // = mt.
            Vector3D m_r = Formula.CalculateNormalReverseSideGlass(mt, g, f, option.Alpha, option.Beta);//m_r (23)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[m_r_ x,y,z (23)]Координаты вектора нормали обратной стороны стекла: {m_r}");
            }

            // Pm' = Pm + Dgm·mt lies one glass thickness from Pm along the unit front normal and
            // anchors the back face with normal m_r.
            var pm_ = Formula.CalculatePointBackGlassOppositeMirror(option.Dgm, mt, pm);//(24)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[P_m_ x,y,z (24)]Вычисление координат точки, принадлежащей задней поверхности стекла Pm': {pm_}");
            }

            // Moves from P1 along eta_g by ((Pm' − P1)·m_r)/(eta_g·m_r) to reach the back face;
            // eta_g perpendicular to m_r makes the divisor zero.
            var p2 = Formula.CalculatePointIntersectionGlassBeam(p1, eta_g, m_r, pm_);//(25)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[P2 (25)]Вычисление координат точки пересечения лучом задней поверхности стекла P2: {p2}");
            }

            var lc = Vector3D.Length(p1, p2);//(26)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[L_g (26)]Вычисление длины пути, пройденного лучом в толще стекла lc: {lc}");
            }

            // Sine of the incidence angle on the back face, again as a cross-product length of
            // unit vectors.
            var s_bet3 = Vector3D.Length(eta_g.Y * m_r.Z - eta_g.Z * m_r.Y, eta_g.Z * m_r.X - eta_g.X * m_r.Z, eta_g.X * m_r.Y - eta_g.Y * m_r.X);//(27)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[S_beta_3 (27)]Вычисление длины пути, пройденного лучом в толще стекла lc: {s_bet3}");
            }

            Vector3D u_t = Formula.CalculateTangentVectorSurfaceGlass(eta_g, m_r);//u_t (28)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[ut_ x,y,z (28)]Вычисление координат вспомогательного вектора u для построения локальной системы координат: {u_t}");
            }

            var u = u_t.Normalize();//(29)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[u_ x,y,z (29)]Нормирование вектора u на единицу: {u}");
            }

            // Snell's law at the back face with u as the in-face direction: sin β4 = NG/nc·s_bet3,
            // so the square root is real only while that product is at most 1.
            Vector3D eta_c = Formula.CalculateDirectionBeamInCamera(m_r, u, option.NG, nc.Value, s_bet3);//(30)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[eta_c_ x,y,z (30)] Вычисление координат направляющего вектора в атмосфере вакуумной камеры: {eta_c}");
            }

            // Lc = (L_goal·na − la·na − lc·NG)/nc turns the optical length left after air and
            // glass into a length in the chamber; for L_goal=10, la=4, lc=0.02, na=1.0003, NG=1.5,
            // nc=1 it is (10.003 − 4.0012 − 0.03)/1 = 5.9718.
            var Lc = Formula.CalculateLengthOpticalPathInCamera(na.Value, option.NG, nc.Value, lc, L_goal, la);//(31)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[L_c (31)]Вычисление длины пути, пройденного лучом в атмосфере камеры lк: {Lc}");
            }

            // The corrected target is P2 + Lc·eta_c, the end of the path inside the chamber.
            Vector3D g_new = Formula.RecalculateTargetInCamera(Lc, eta_c, p2);//G_new (32)
            if (option.IsDebug)
            {
                this.Notify?.Invoke($"[P3|G_NEW (32)] Вычисление действительных координат положения измеряемого объекта P3: {g_new}");
                this.Notify?.Invoke("Конец работы математической модели");
            }

            return g_new;
        }
    }
}
