// Stand-in for the Tekla Structures API (not the real product): reinforcing bars, groups, meshes and their bar geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class RebarHookData
    {
        public enum RebarHookShapeEnum
        {
            NO_HOOK,
        }

        public RebarHookShapeEnum Shape { get; set; }
        public double Angle { get; set; }
        public double Length { get; set; }
        public double Radius { get; set; }
    }

    public class PolyLine
    {
        public ArrayList Points { get; set; }

        public PolyLine(ArrayList points)
        {
            Points = points;
        }
    }

    public class RebarGeometry
    {
        public PolyLine Shape { get; set; }
        public double Diameter { get; set; }

        internal RebarGeometry(IEnumerable<Point> points, double diameter)
        {
            Shape = new PolyLine(new ArrayList(points.Select(p => new Point(p)).ToList()));
            Diameter = diameter;
        }
    }

    public abstract class Reinforcement : ModelObject
    {
        public enum RebarOffsetTypeEnum
        {
            OFFSET_TYPE_COVER_THICKNESS,
        }

        public string Name { get; set; }
        public int Class { get; set; }
        public string Grade { get; set; }
        public ModelObject Father { get; set; }
        public NumberingSeries NumberingSeries { get; set; }
        public RebarHookData StartHook { get; set; }
        public RebarHookData EndHook { get; set; }
        public RebarOffsetTypeEnum StartPointOffsetType { get; set; }
        public double StartPointOffsetValue { get; set; }
        public RebarOffsetTypeEnum EndPointOffsetType { get; set; }
        public double EndPointOffsetValue { get; set; }
        public double FromPlaneOffset { get; set; }
        public ArrayList OnPlaneOffsets { get; set; }
        public ArrayList RadiusValues { get; set; }

        protected Reinforcement()
        {
            Name = string.Empty;
            Grade = string.Empty;
            NumberingSeries = new NumberingSeries();
            StartHook = new RebarHookData();
            EndHook = new RebarHookData();
            OnPlaneOffsets = new ArrayList();
            RadiusValues = new ArrayList();
        }

        internal override bool IsChildOf(int id)
        {
            return Is(Father, id) || base.IsChildOf(id);
        }

        // One polyline per bar, in the current plane.
        internal abstract List<RebarGeometry> Bars();

        // In the work plane current at the call.
        public ArrayList GetRebarGeometries(bool withHooks)
        {
            // The withHooks argument is ignored in this stub, and StartHook and EndHook never
            // shape the bars, whereas Tekla adds the hook geometry to each bar when withHooks is
            // true.
            Reinforcement current = Identifier.ID == 0 ? null : ModelStore.SelectCopy(Identifier) as Reinforcement;
            return new ArrayList((current ?? this).Bars());
        }

        // The diameter of a bar size: the catalog's for the size and grade, else the size's number.
        internal double Diameter(string size)
        {
            RebarItem item = CatalogHandler.Rebars().FirstOrDefault(r => r.Size == size && (r.Grade == Grade || string.IsNullOrEmpty(Grade)));
            if (item != null)
            {
                return item.ActualDiameter;
            }
            double d;
            string digits = new string((size ?? string.Empty).Where(c => char.IsDigit(c) || c == '.').ToArray());
            return double.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
        }

        internal static List<Point> PointsOf(object polygon)
        {
            IEnumerable points = polygon is Polygon ? ((Polygon)polygon).Points : polygon as IEnumerable;
            return points == null ? new List<Point>() : points.OfType<Point>().ToList();
        }

        internal override object Report(string name)
        {
            switch (name)
            {
                case "NAME":
                    return Name;
                case "CLASS":
                    return Class;
                case "GRADE":
                case "MATERIAL":
                    return Grade;
                case "NUMBER":
                    return Bars().Count;
                case "LENGTH":
                    List<RebarGeometry> bars = Bars();
                    return bars.Count == 0 ? 0.0 : bars.Max(b => Length(b));
                case "DIAMETER":
                    return Bars().Select(b => b.Diameter).DefaultIfEmpty(0.0).First();
            }
            return base.Report(name);
        }

        internal static double Length(RebarGeometry bar)
        {
            List<Point> p = bar.Shape.Points.Cast<Point>().ToList();
            double length = 0.0;
            for (int i = 1; i < p.Count; i++)
            {
                length += Distance.PointToPoint(p[i - 1], p[i]);
            }
            return length;
        }
    }

    public class SingleRebar : Reinforcement
    {
        public string Size { get; set; }
        public Polygon Polygon { get; set; }

        public SingleRebar()
        {
            Size = string.Empty;
            Polygon = new Polygon();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.SINGLEREBAR; }
        }

        internal override List<RebarGeometry> Bars()
        {
            return new List<RebarGeometry> { new RebarGeometry(PointsOf(Polygon), Diameter(Size)) };
        }
    }

    public class RebarGroup : Reinforcement
    {
        public enum RebarGroupSpacingTypeEnum
        {
            SPACING_TYPE_UNDEFINED,
        }

        public enum ExcludeTypeEnum
        {
            EXCLUDE_TYPE_NONE,
        }

        public enum RebarGroupStirrupTypeEnum
        {
            STIRRUP_TYPE_POLYGONAL,
        }

        public string Size { get; set; }
        public ArrayList Polygons { get; set; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public double StartFromPlaneOffset { get; set; }
        public double EndFromPlaneOffset { get; set; }
        public RebarGroupSpacingTypeEnum SpacingType { get; set; }
        public ArrayList Spacings { get; set; }
        public ExcludeTypeEnum ExcludeType { get; set; }
        public RebarGroupStirrupTypeEnum StirrupType { get; set; }

        public RebarGroup()
        {
            Size = string.Empty;
            Polygons = new ArrayList();
            StartPoint = new Point();
            EndPoint = new Point();
            Spacings = new ArrayList();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.REBARGROUP; }
        }

        // The first polygon repeated from StartPoint to EndPoint at the first spacing (200 when none).
        internal override List<RebarGeometry> Bars()
        {
            List<RebarGeometry> bars = new List<RebarGeometry>();
            if (Polygons.Count == 0)
            {
                return bars;
            }
            List<Point> shape = PointsOf(Polygons[0]);
            Vector along = new Vector(EndPoint - StartPoint);
            double length = along.GetLength();
            double spacing = Spacings.Count > 0 ? Convert.ToDouble(Spacings[0], CultureInfo.InvariantCulture) : 200.0;
            int count = length > 0.0 && spacing > 0.0 ? (int)Math.Floor(length / spacing + 1e-9) + 1 : 1;
            double diameter = Diameter(Size);
            for (int i = 0; i < count; i++)
            {
                Vector shift = length > 0.0 ? along.GetNormal() * Math.Min(i * spacing, length) : new Vector();
                bars.Add(new RebarGeometry(shape.Select(p => p + shift), diameter));
            }
            return bars;
        }
    }

    public class RebarMesh : Reinforcement
    {
        public enum RebarMeshTypeEnum
        {
            RECTANGULAR_MESH,
        }

        public enum LongitudinalSpacingMethodEnum
        {
            SPACING_TYPE_SAME_DISTANCE,
        }

        public enum RebarMeshCrossBarLocationEnum
        {
            LOCATION_TYPE_ABOVE,
        }

        public string CatalogName { get; set; }
        public RebarMeshTypeEnum MeshType { get; set; }
        public Polygon Polygon { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public string CrossSize { get; set; }
        public string LongitudinalSize { get; set; }
        public ArrayList CrossDistances { get; set; }
        public ArrayList LongitudinalDistances { get; set; }
        public LongitudinalSpacingMethodEnum LongitudinalSpacingMethod { get; set; }
        public RebarMeshCrossBarLocationEnum CrossBarLocation { get; set; }
        public double LeftOverhangCross { get; set; }
        public double RightOverhangCross { get; set; }
        public double LeftOverhangLongitudinal { get; set; }
        public double RightOverhangLongitudinal { get; set; }
        public bool CutByFatherPartCuts { get; set; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public double StartFromPlaneOffset { get; set; }
        public double EndFromPlaneOffset { get; set; }

        public RebarMesh()
        {
            CatalogName = string.Empty;
            Polygon = new Polygon();
            CrossSize = string.Empty;
            LongitudinalSize = string.Empty;
            CrossDistances = new ArrayList();
            LongitudinalDistances = new ArrayList();
            StartPoint = new Point();
            EndPoint = new Point();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.REBARMESH; }
        }

        // Longitudinal bars along the polygon's first edge, cross bars across it, over the polygon's extent.
        internal override List<RebarGeometry> Bars()
        {
            List<RebarGeometry> bars = new List<RebarGeometry>();
            List<Point> p = PointsOf(Polygon);
            if (p.Count < 3)
            {
                return bars;
            }
            Vector x = new Vector(p[1] - p[0]).GetNormal();
            Vector n = Solid.Prism.Normal(p).GetNormal();
            Vector y = n.Cross(x).GetNormal();
            double x0 = p.Min(q => new Vector(q - p[0]).Dot(x));
            double x1 = p.Max(q => new Vector(q - p[0]).Dot(x));
            double y0 = p.Min(q => new Vector(q - p[0]).Dot(y));
            double y1 = p.Max(q => new Vector(q - p[0]).Dot(y));
            Func<double, double, Point> at = (u, v) => p[0] + x * u + y * v;
            double longitudinal = Diameter(LongitudinalSize);
            foreach (double v in Positions(y0, y1, LongitudinalDistances))
            {
                bars.Add(new RebarGeometry(new[] { at(x0, v), at(x1, v) }, longitudinal));
            }
            double cross = Diameter(CrossSize);
            foreach (double u in Positions(x0, x1, CrossDistances))
            {
                bars.Add(new RebarGeometry(new[] { at(u, y0), at(u, y1) }, cross));
            }
            return bars;
        }

        private static IEnumerable<double> Positions(double from, double to, ArrayList distances)
        {
            double spacing = distances.Count > 0 ? Convert.ToDouble(distances[0], CultureInfo.InvariantCulture) : 200.0;
            if (spacing <= 0.0)
            {
                yield return from;
                yield break;
            }
            for (double v = from; v <= to + 1e-9; v += spacing)
            {
                yield return v;
            }
        }
    }

    // A set on a part (its Father). Its bars are inserted with the set as their father and are read
    // with the set's part as theirs.
    public class RebarSet : ModelObject
    {
        public ModelObject Father { get; set; }

        public ModelObjectEnumerator GetReinforcements()
        {
            int id = Identifier.ID;
            ModelObject part = ((RebarSet)Current()).Father;
            return new ModelObjectEnumerator(ModelStore.Stored(o => o is Reinforcement && o.IsChildOf(id)).Select(o =>
            {
                Reinforcement bar = (Reinforcement)ModelStore.Copy(o, new Matrix());
                bar.Father = part;
                return bar;
            }));
        }
    }
}
