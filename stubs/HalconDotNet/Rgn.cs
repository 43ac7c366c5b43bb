// Stand-in for HALCON's region engine: one region as a bitmap over its bounding box.
// Instances are never changed after they are built, so objects may share them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>
    /// Holds one region as a row-major bool mask B over its bounding box, offset by R0 and C0, and
    /// builds new regions through Where or From, which crop the kept pixels to their tight bounding
    /// box. Keep, Erode, Dilate, Affine, FillUp and Skeleton read the old mask and return a fresh
    /// Rgn. Has answers false outside the box, so InnerRadius and FillUp can read one pixel beyond
    /// each edge. Aff supplies the forward and inverse 2×3 maps, and Affine reads each target pixel
    /// back from the source through the inverse.
    /// </summary>
    [Serializable]
    internal sealed class Rgn
    {
        internal readonly int R0, C0, H, W;
        internal readonly bool[] B;
        internal static readonly Rgn Empty = new Rgn(0, 0, 0, 0);

        private Rgn(int r0, int c0, int h, int w)
        {
            R0 = r0; C0 = c0; H = Math.Max(h, 0); W = Math.Max(w, 0);
            B = new bool[H * W];
        }

        internal bool Has(int r, int c)
        {
            r -= R0; c -= C0;
            return r >= 0 && c >= 0 && r < H && c < W && B[r * W + c];
        }

        internal IEnumerable<(int r, int c)> Points()
        {
            for (int r = 0; r < H; r++)
                for (int c = 0; c < W; c++)
                    if (B[r * W + c]) yield return (R0 + r, C0 + c);
        }

        internal int Area => B.Count(b => b);

        /// <summary>The pixels of the window r0,c0,h,w that pass the test, on their tight bounding box.</summary>
        internal static Rgn Where(int r0, int c0, int h, int w, Func<int, int, bool> test)
        {
            var pts = new List<(int r, int c)>();
            for (int r = r0; r < r0 + h; r++)
                for (int c = c0; c < c0 + w; c++)
                    if (test(r, c)) pts.Add((r, c));
            return From(pts);
        }

        internal static Rgn From(ICollection<(int r, int c)> pts)
        {
            if (pts.Count == 0) return Empty;
            int r0 = pts.Min(p => p.r), c0 = pts.Min(p => p.c);
            var g = new Rgn(r0, c0, pts.Max(p => p.r) - r0 + 1, pts.Max(p => p.c) - c0 + 1);
            foreach (var p in pts) g.B[(p.r - r0) * g.W + p.c - c0] = true;
            return g;
        }

        internal static Rgn Rect(double r1, double c1, double r2, double c2)
        {
            if (r2 < r1 || c2 < c1) throw new HalconException("rectangle with row2 < row1 or column2 < column1");
            int a = (int)Math.Round(r1), b = (int)Math.Round(c1);
            return Where(a, b, (int)Math.Round(r2) - a + 1, (int)Math.Round(c2) - b + 1, (r, c) => true);
        }

        internal static Rgn Union(IEnumerable<Rgn> rs)
        {
            var list = rs.ToList();
            if (list.Count == 1) return list[0];
            return From(list.SelectMany(g => g.Points()).Distinct().ToList());
        }

        internal Rgn Keep(Func<int, int, bool> test) => Where(R0, C0, H, W, (r, c) => Has(r, c) && test(r, c));

        internal (double row, double col) Centre()
        {
            var pts = Points().ToList();
            return pts.Count == 0 ? (0, 0) : (pts.Average(p => p.r), pts.Average(p => p.c));
        }

        /// <summary>8-connected components, in scan order of their first pixel.</summary>
        internal List<Rgn> Components()
        {
            var seen = new bool[B.Length];
            var result = new List<Rgn>();
            for (int i = 0; i < B.Length; i++)
            {
                if (!B[i] || seen[i]) continue;
                var comp = new List<(int r, int c)>();
                var stack = new Stack<int>();
                stack.Push(i); seen[i] = true;
                while (stack.Count > 0)
                {
                    int k = stack.Pop(), r = k / W, c = k % W;
                    comp.Add((R0 + r, C0 + c));
                    for (int dr = -1; dr <= 1; dr++)
                        for (int dc = -1; dc <= 1; dc++)
                        {
                            int rr = r + dr, cc = c + dc, j = rr * W + cc;
                            if (rr < 0 || cc < 0 || rr >= H || cc >= W || !B[j] || seen[j]) continue;
                            seen[j] = true; stack.Push(j);
                        }
                }
                result.Add(From(comp));
            }
            return result;
        }

        internal double Circularity()
        {
            var pts = Points().ToList();
            if (pts.Count == 0) return 0;
            var (cr, cc) = Centre();
            double d2 = pts.Max(p => (p.r - cr) * (p.r - cr) + (p.c - cc) * (p.c - cc));
            return d2 == 0 ? 1 : Math.Min(1, pts.Count / (Math.PI * d2));
        }

        /// <summary>Largest distance of a pixel to the nearest pixel outside, less one.</summary>
        internal double InnerRadius()
        {
            if (Area == 0) return 0;
            int h = H + 2, w = W + 2;
            var g = new double[h * w];
            for (int c = 0; c < w; c++)
            {
                double d = 0;
                for (int r = 0; r < h; r++) { d = Has(R0 + r - 1, C0 + c - 1) ? d + 1 : 0; g[r * w + c] = d; }
                d = 0;
                for (int r = h - 1; r >= 0; r--) { d = Has(R0 + r - 1, C0 + c - 1) ? d + 1 : 0; g[r * w + c] = Math.Min(g[r * w + c], d); }
            }
            double best = 0;
            for (int r = 1; r < h - 1; r++)
                for (int c = 1; c < w - 1; c++)
                {
                    if (g[r * w + c] == 0) continue;
                    double m = g[r * w + c] * g[r * w + c];
                    for (int k = c - 1; k >= 0 && (c - k) * (c - k) < m; k--) m = Math.Min(m, g[r * w + k] * g[r * w + k] + (c - k) * (c - k));
                    for (int k = c + 1; k < w && (c - k) * (c - k) < m; k++) m = Math.Min(m, g[r * w + k] * g[r * w + k] + (c - k) * (c - k));
                    best = Math.Max(best, m);
                }
            return Math.Sqrt(best) - 1;
        }

        internal Rgn Dilate(IList<(int dr, int dc)> se)
        {
            if (Area == 0) return Empty;
            int r0 = R0 + se.Min(o => o.dr), c0 = C0 + se.Min(o => o.dc);
            return Where(r0, c0, H + se.Max(o => o.dr) + R0 - r0, W + se.Max(o => o.dc) + C0 - c0,
                (r, c) => se.Any(o => Has(r - o.dr, c - o.dc)));
        }

        internal Rgn Erode(IList<(int dr, int dc)> se) => Keep((r, c) => se.All(o => Has(r + o.dr, c + o.dc)));

        internal static List<(int, int)> RectSE(int w, int h)
        {
            var se = new List<(int, int)>();
            for (int r = -(h - 1) / 2; r <= h / 2; r++)
                for (int c = -(w - 1) / 2; c <= w / 2; c++) se.Add((r, c));
            return se;
        }

        internal static List<(int, int)> DiscSE(double radius)
        {
            var se = new List<(int, int)>();
            int n = (int)Math.Ceiling(radius);
            for (int r = -n; r <= n; r++)
                for (int c = -n; c <= n; c++)
                    if (r * r + c * c <= radius * radius) se.Add((r, c));
            return se;
        }

        /// <summary>Holes filled: background not 4-connected to the outside becomes region.</summary>
        internal Rgn FillUp()
        {
            int h = H + 2, w = W + 2;
            var outside = new bool[h * w];
            var stack = new Stack<int>();
            stack.Push(0); outside[0] = true;
            while (stack.Count > 0)
            {
                int k = stack.Pop(), r = k / w, c = k % w;
                foreach (var (rr, cc) in new[] { (r - 1, c), (r + 1, c), (r, c - 1), (r, c + 1) })
                {
                    if (rr < 0 || cc < 0 || rr >= h || cc >= w || outside[rr * w + cc] || Has(R0 + rr - 1, C0 + cc - 1)) continue;
                    outside[rr * w + cc] = true; stack.Push(rr * w + cc);
                }
            }
            return Where(R0, C0, H, W, (r, c) => !outside[(r - R0 + 1) * w + c - C0 + 1]);
        }

        /// <summary>
        /// Thinning to a one pixel wide, 8-connected skeleton: border pixels of one side at a time
        /// (north, south, east, west) are removed while they are neither end points nor joints.
        /// </summary>
        internal Rgn Skeleton()
        {
            int h = H + 2, w = W + 2;
            var p = new bool[h * w];
            foreach (var (r, c) in Points()) p[(r - R0 + 1) * w + c - C0 + 1] = true;
            bool changed = true;
            while (changed)
            {
                changed = false;
                foreach (int side in new[] { -w, w, 1, -1 })
                {
                    var remove = new List<int>();
                    for (int k = w; k < h * w - w; k++)
                    {
                        if (!p[k] || p[k + side] || k % w == 0 || k % w == w - 1) continue;
                        // the eight neighbours in turn: north, north-east, east, ..., north-west
                        bool[] n = { p[k - w], p[k - w + 1], p[k + 1], p[k + w + 1], p[k + w], p[k + w - 1], p[k - 1], p[k - w - 1] };
                        int count = n.Count(x => x), trans = 0;
                        for (int i = 0; i < 8; i++) if (!n[i] && n[(i + 1) % 8]) trans++;
                        if (count >= 2 && count <= 6 && trans == 1) remove.Add(k);
                    }
                    foreach (int k in remove) p[k] = false;
                    changed |= remove.Count > 0;
                }
            }
            return Where(R0, C0, H, W, (r, c) => p[(r - R0 + 1) * w + c - C0 + 1]);
        }

        /// <summary>The region mapped by a 2×3 matrix (nearest neighbour, read back through the inverse).</summary>
        internal Rgn Affine(double[] m)
        {
            if (Area == 0) return Empty;
            var corners = new[] { (R0, C0), (R0, C0 + W - 1), (R0 + H - 1, C0), (R0 + H - 1, C0 + W - 1) }
                .Select(q => Aff.Map(m, q.Item1, q.Item2)).ToList();
            int r0 = (int)Math.Floor(corners.Min(q => q.r)) - 1, c0 = (int)Math.Floor(corners.Min(q => q.c)) - 1;
            int r1 = (int)Math.Ceiling(corners.Max(q => q.r)) + 1, c1 = (int)Math.Ceiling(corners.Max(q => q.c)) + 1;
            var inv = Aff.Invert(m);
            return Where(r0, c0, r1 - r0 + 1, c1 - c0 + 1, (r, c) =>
            {
                var (sr, sc) = Aff.Map(inv, r, c);
                return Has((int)Math.Round(sr), (int)Math.Round(sc));
            });
        }

        /// <summary>The pixels a polyline passes through.</summary>
        internal static Rgn Polyline(double[] rows, double[] cols)
        {
            var pts = new HashSet<(int, int)>();
            for (int i = 0; i < rows.Length; i++)
            {
                int j = Math.Min(i + 1, rows.Length - 1);
                double dr = rows[j] - rows[i], dc = cols[j] - cols[i];
                int steps = (int)Math.Ceiling(Math.Max(Math.Abs(dr), Math.Abs(dc)));
                for (int s = 0; s <= steps; s++)
                {
                    double t = steps == 0 ? 0 : (double)s / steps;
                    pts.Add(((int)Math.Round(rows[i] + t * dr), (int)Math.Round(cols[i] + t * dc)));
                }
            }
            return From(pts);
        }
    }

    /// <summary>2×3 matrices (row' = m0·row + m1·col + m2, col' = m3·row + m4·col + m5).</summary>
    internal static class Aff
    {
        internal static (double r, double c) Map(double[] m, double r, double c) =>
            (m[0] * r + m[1] * c + m[2], m[3] * r + m[4] * c + m[5]);

        internal static double[] Invert(double[] m)
        {
            double det = m[0] * m[4] - m[1] * m[3];
            if (det == 0) throw new HalconException("matrix cannot be inverted");
            double a = m[4] / det, b = -m[1] / det, c = -m[3] / det, d = m[0] / det;
            return new[] { a, b, -(a * m[2] + b * m[5]), c, d, -(c * m[2] + d * m[5]) };
        }
    }
}
