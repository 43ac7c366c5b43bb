// Stand-in for HALCON's HTuple, HHomMat2D, HMisc and HOperatorSet: only the members the LineAgCheck module calls.
using System;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>A tuple of numbers, held as double.</summary>
    [Serializable]
    public class HTuple : IDisposable
    {
        internal readonly double[] Values;

        public HTuple() { Values = new double[0]; }

        public HTuple(params double[] values) { Values = (double[])values.Clone(); }

        public int Length => Values.Length;

        public double this[int index] => Values[index];

        private double First => Values.Length > 0 ? Values[0] : throw new HalconException("empty tuple");

        public static implicit operator HTuple(double value) => new HTuple(value);

        public static implicit operator HTuple(int value) => new HTuple(value);

        public static implicit operator double(HTuple tuple) => tuple.First;

        public static explicit operator int(HTuple tuple) => (int)tuple.First;

        public void Dispose() { }
    }

    /// <summary>A 2D homogeneous matrix (row' = m0·row + m1·col + m2, col' = m3·row + m4·col + m5).</summary>
    public class HHomMat2D
    {
        internal double[] M = { 1, 0, 0, 0, 1, 0 };

        public void HomMat2dIdentity() => M = new double[] { 1, 0, 0, 0, 1, 0 };

        public HHomMat2D HomMat2dTranslate(double tx, double ty) =>
            new HHomMat2D { M = new[] { M[0], M[1], M[2] + tx, M[3], M[4], M[5] + ty } };
    }

    public static class HMisc
    {
        public static double DistancePp(double row1, double column1, double row2, double column2) =>
            Math.Sqrt((row2 - row1) * (row2 - row1) + (column2 - column1) * (column2 - column1));
    }

    public static class HOperatorSet
    {
        private static double[] Matrix(HTuple homMat2D) =>
            homMat2D.Length == 6 ? homMat2D.Values : throw new HalconException("not a 2D homogeneous matrix");

        /// <summary>Rotation by angle2 - angle1 about (row1, column1), then the shift to (row2, column2).</summary>
        public static void VectorAngleToRigid(HTuple row1, HTuple column1, HTuple angle1, HTuple row2, HTuple column2,
            HTuple angle2, out HTuple homMat2D)
        {
            double a = (double)angle2 - angle1, cos = Math.Cos(a), sin = Math.Sin(a);
            double r1 = row1, c1 = column1, r2 = row2, c2 = column2;
            homMat2D = new HTuple(cos, -sin, r2 - cos * r1 + sin * c1, sin, cos, c2 - sin * r1 - cos * c1);
        }

        public static void AffineTransPixel(HTuple homMat2D, HTuple row, HTuple col, out HTuple rowTrans, out HTuple colTrans)
        {
            var m = Matrix(homMat2D);
            var pts = row.Values.Zip(col.Values, (r, c) => Aff.Map(m, r, c)).ToList();
            rowTrans = new HTuple(pts.Select(p => p.r).ToArray());
            colTrans = new HTuple(pts.Select(p => p.c).ToArray());
        }

        public static void AffineTransRegion(HObject region, out HObject regionAffineTrans, HTuple homMat2D, string interpolate)
        {
            var m = Matrix(homMat2D);
            regionAffineTrans = new HRegion(new HRegion(region).Regions.Select(g => g.Affine(m)).ToList());
        }

        /// <summary>The image mapped by the matrix; same size, pixels from outside the source are 0.</summary>
        public static void AffineTransImage(HObject image, out HObject imageAffineTrans, HTuple homMat2D, string interpolation, string adaptImageSize)
        {
            // The interpolation and adaptImageSize arguments are ignored: each pixel takes the
            // source pixel nearest its inverse-mapped position, and the size never changes. HALCON
            // instead interpolates as asked and can enlarge the output.
            var inv = Aff.Invert(Matrix(homMat2D));
            imageAffineTrans = new HImage(image).Map((r, c) =>
            {
                var (sr, sc) = Aff.Map(inv, r, c);
                return ((int)Math.Round(sr), (int)Math.Round(sc));
            });
        }
    }
}
