// Stand-in for HALCON's iconic object classes (HObject, HRegion, HXLDCont, HalconException),
// only the members the LineAgCheck module and the platform stand-ins call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    public class HalconException : Exception
    {
        public HalconException(string message) : base(message) { }
    }

    /// <summary>A tuple of 0..n iconic objects; uninitialized until an operator fills it.</summary>
    [Serializable]
    public class HObject : IDisposable
    {
        internal List<object> items;

        public HObject() { }

        public HObject(HObject obj) { items = obj.Objs.ToList(); }

        internal HObject(IEnumerable<object> objs) { items = objs.ToList(); }

        internal List<object> Objs => items ?? throw new HalconException("object not initialized");

        public bool IsInitialized() => items != null;

        public void GenEmptyObj() => items = new List<object>();

        public void Dispose() => items = null;

        public int CountObj() => Objs.Count;

        public HObject SelectObj(int index) => new HObject(new[] { Objs[index - 1] });
    }

    [Serializable]
    public class HRegion : HObject
    {
        public HRegion() { }

        public HRegion(HObject obj) : base(obj) { }

        internal HRegion(IEnumerable<Rgn> regions) : base(regions) { }

        internal IEnumerable<Rgn> Regions => Objs.Cast<Rgn>();

        /// <summary>An operator taking one region uses the union of the objects.</summary>
        internal Rgn Union => Rgn.Union(Regions);

        private HRegion Each(Func<Rgn, Rgn> op) => new HRegion(Regions.Select(op).ToList());

        public new HRegion SelectObj(int index) => new HRegion(base.SelectObj(index));

        public void GenRectangle1(double row1, double column1, double row2, double column2) =>
            items = new List<object> { Rgn.Rect(row1, column1, row2, column2) };

        public HRegion Difference(HRegion sub)
        {
            var u = sub.Union;
            return Each(g => g.Keep((r, c) => !u.Has(r, c)));
        }

        public HRegion Intersection(HRegion other)
        {
            var u = other.Union;
            return Each(g => g.Keep(u.Has));
        }

        public HRegion Union2(HRegion other) => new HRegion(new[] { Rgn.Union(Regions.Concat(other.Regions)) });

        public HRegion Connection() => new HRegion(Regions.SelectMany(g => g.Components()).ToList());

        public HRegion SelectShape(string features, string operation, HTuple min, HTuple max)
        {
            Func<Rgn, double> feature;
            switch (features)
            {
                case "area": feature = g => g.Area; break;
                case "circularity": feature = g => g.Circularity(); break;
                case "inner_radius": feature = g => g.InnerRadius(); break;
                // This stub knows only area, circularity and inner_radius and throws for any other
                // feature, whereas HALCON's select_shape also accepts many others, such as width
                // or row.
                default: throw new HalconException("unknown shape feature " + features);
            }
            double low = min, high = max;
            return new HRegion(Regions.Where(g =>
            {
                double value = feature(g);
                return value >= low && value <= high;
            }).ToList());
        }

        public HTuple Area => new HTuple(Regions.Select(g => (double)g.Area).ToArray());

        public HTuple AreaCenter(out HTuple row, out HTuple column)
        {
            var centres = Regions.Select(g => g.Centre()).ToList();
            row = new HTuple(centres.Select(p => p.row).ToArray());
            column = new HTuple(centres.Select(p => p.col).ToArray());
            return Area;
        }

        public int AreaCenter(out double row, out double column)
        {
            var first = Regions.FirstOrDefault() ?? Rgn.Empty;
            (row, column) = first.Centre();
            return first.Area;
        }

        /// <summary>Height of the bounding box; width and height/width per object.</summary>
        public HTuple HeightWidthRatio(out HTuple width, out HTuple ratio)
        {
            var list = Regions.ToList();
            width = new HTuple(list.Select(g => (double)g.W).ToArray());
            ratio = new HTuple(list.Select(g => g.W == 0 ? 0.0 : (double)g.H / g.W).ToArray());
            return new HTuple(list.Select(g => (double)g.H).ToArray());
        }

        public void SmallestRectangle1(out int row1, out int column1, out int row2, out int column2)
        {
            var g = Regions.FirstOrDefault() ?? Rgn.Empty;
            row1 = g.R0; column1 = g.C0; row2 = g.R0 + g.H - 1; column2 = g.C0 + g.W - 1;
        }

        public HRegion Skeleton() => Each(g => g.Skeleton());

        public void GetRegionPoints(out HTuple rows, out HTuple columns)
        {
            var pts = Union.Points().ToList();
            rows = new HTuple(pts.Select(p => (double)p.r).ToArray());
            columns = new HTuple(pts.Select(p => (double)p.c).ToArray());
        }

        public HRegion AffineTransRegion(HHomMat2D homMat2D, string interpolate) => Each(g => g.Affine(homMat2D.M));

        public HRegion ClosingCircle(double radius)
        {
            var se = Rgn.DiscSE(radius);
            return Each(g => g.Dilate(se).Erode(se));
        }

        public HRegion OpeningRectangle1(int width, int height)
        {
            var se = Rgn.RectSE(width, height);
            return Each(g => g.Erode(se).Dilate(se));
        }

        public HRegion ErosionRectangle1(int width, int height) => Each(g => g.Erode(Rgn.RectSE(width, height)));

        public HRegion DilationRectangle1(int width, int height) => Each(g => g.Dilate(Rgn.RectSE(width, height)));

        public HRegion FillUp() => Each(g => g.FillUp());

        public int TestRegionPoint(double row, double column) =>
            Union.Has((int)Math.Round(row), (int)Math.Round(column)) ? 1 : 0;
    }

    /// <summary>Polylines (XLD contours).</summary>
    public class HXLDCont : HObject
    {
        public void GenContourPolygonXld(HTuple row, HTuple col) =>
            items = new List<object> { new[] { row.Values, col.Values } };

        public static explicit operator HRegion(HXLDCont contour) =>
            new HRegion(contour.Objs.Cast<double[][]>().Select(p => Rgn.Polyline(p[0], p[1])).ToList());
    }
}
