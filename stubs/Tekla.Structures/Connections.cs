// Stand-in for the Tekla Structures API (not the real product): bolts, welds and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class BoltGroup : ModelObject
    {
        public enum BoltTypeEnum
        {
            BOLT_TYPE_WORKSHOP,
        }

        public enum BoltHoleTypeEnum
        {
            HOLE_TYPE_OVERSIZED,
        }

        public enum BoltRotateSlotsEnum
        {
            ROTATE_SLOTS_ODD,
        }

        public Part PartToBeBolted { get; set; }
        public Part PartToBoltTo { get; set; }
        public Point FirstPosition { get; set; }
        public Point SecondPosition { get; set; }
        public double BoltSize { get; set; }
        public string BoltStandard { get; set; }
        public BoltTypeEnum BoltType { get; set; }
        public bool Bolt { get; set; }
        public double Tolerance { get; set; }
        public BoltHoleTypeEnum HoleType { get; set; }
        public bool Hole1 { get; set; }
        public bool Hole2 { get; set; }
        public bool Hole3 { get; set; }
        public bool Hole4 { get; set; }
        public bool Hole5 { get; set; }
        public bool Nut1 { get; set; }
        public bool Nut2 { get; set; }
        public bool Washer1 { get; set; }
        public bool Washer2 { get; set; }
        public bool Washer3 { get; set; }
        public double SlottedHoleX { get; set; }
        public double SlottedHoleY { get; set; }
        public BoltRotateSlotsEnum RotateSlots { get; set; }
        protected BoltGroup()
        {
            FirstPosition = new Point();
            SecondPosition = new Point();
            BoltStandard = string.Empty;
            Bolt = true;
        }

        // Nothing here bolts a third part, so there are none.
        public ArrayList GetOtherPartsToBolt()
        {
            return new ArrayList();
        }

        internal override bool IsChildOf(int id)
        {
            return Is(PartToBeBolted, id) || Is(PartToBoltTo, id) || base.IsChildOf(id);
        }

        // The bolts in the group's own coordinates: x along First-SecondPosition, y across.
        internal abstract List<Point> LocalPositions();

        // In the work plane current at the call.
        public ArrayList BoltPositions
        {
            get
            {
                BoltGroup current = (Identifier.ID == 0 ? null : ModelStore.SelectCopy(Identifier) as BoltGroup) ?? this;
                Matrix toGlobal = MatrixFactory.FromCoordinateSystem(current.GetCoordinateSystem());
                return new ArrayList(current.LocalPositions().Select(p => toGlobal.Transform(p)).ToList());
            }
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            Vector x = new Vector(SecondPosition - FirstPosition);
            if (x.GetLength() == 0.0)
            {
                x = new Vector(1, 0, 0);
            }
            return new CoordinateSystem(new Point(FirstPosition), x.GetNormal(), x.GetPerpendicular());
        }

        internal override object Report(string name)
        {
            switch (name)
            {
                case "DIAMETER":
                    return BoltSize;
                case "NUMBER":
                    return LocalPositions().Count;
                case "BOLT_STANDARD":
                    return BoltStandard;
            }
            return base.Report(name);
        }
    }

    // The x and y distance lists that BoltArray and BoltXYList share; each reads them in its own way.
    public abstract class BoltDistanceGroup : BoltGroup
    {
        protected readonly ArrayList DistX = new ArrayList();
        protected readonly ArrayList DistY = new ArrayList();

        public bool AddBoltDistX(double distance)
        {
            DistX.Add(distance);
            return true;
        }

        public bool AddBoltDistY(double distance)
        {
            DistY.Add(distance);
            return true;
        }

        public double GetBoltDistX(int index)
        {
            return (double)DistX[index];
        }

        public double GetBoltDistY(int index)
        {
            return (double)DistY[index];
        }

        public int GetBoltDistXCount()
        {
            return DistX.Count;
        }

        public int GetBoltDistYCount()
        {
            return DistY.Count;
        }
    }

    public class BoltArray : BoltDistanceGroup
    {
        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.BOLT_ARRAY; }
        }

        // The distances are the spaces between bolts: rows start at the first position, columns are centred.
        internal override List<Point> LocalPositions()
        {
            List<double> xs = Steps(DistX);
            List<double> ys = Steps(DistY);
            double shift = ys.Last() / 2.0;
            return xs.SelectMany(x => ys.Select(y => new Point(x, y - shift, 0.0))).ToList();
        }

        private static List<double> Steps(ArrayList distances)
        {
            List<double> r = new List<double> { 0.0 };
            foreach (double d in distances)
            {
                r.Add(r.Last() + d);
            }
            return r;
        }
    }

    public class BoltXYList : BoltDistanceGroup
    {
        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.BOLT_XYLIST; }
        }

        // Each bolt at its own x and y.
        internal override List<Point> LocalPositions()
        {
            int n = Math.Min(DistX.Count, DistY.Count);
            return Enumerable.Range(0, n).Select(i => new Point((double)DistX[i], (double)DistY[i], 0.0)).ToList();
        }
    }

    public class BoltCircle : BoltGroup
    {
        public double Diameter { get; set; }
        public double NumberOfBolts { get; set; }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.BOLT_CIRCLE; }
        }

        // Evenly round the first position, in the plane across the group's x axis.
        internal override List<Point> LocalPositions()
        {
            int n = (int)NumberOfBolts;
            return Enumerable.Range(0, n).Select(i => 2 * Math.PI * i / n)
                .Select(a => new Point(0.0, Diameter / 2 * Math.Cos(a), Diameter / 2 * Math.Sin(a))).ToList();
        }
    }

    public abstract class BaseWeld : ModelObject
    {
        public enum WeldTypeEnum
        {
            WELD_TYPE_NONE,
            WELD_TYPE_EDGE_FLANGE,
            WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_U_GROOVE_SINGLE_U_BUTT,
            WELD_TYPE_J_GROOVE_J_BUTT,
            WELD_TYPE_BEVEL_BACKING,
            WELD_TYPE_FILLET,
            WELD_TYPE_PLUG,
            WELD_TYPE_SPOT,
            WELD_TYPE_SEAM,
            WELD_TYPE_SLOT,
            WELD_TYPE_FLARE_BEVEL_GROOVE,
            WELD_TYPE_FLARE_V_GROOVE,
            WELD_TYPE_CORNER_FLANGE,
            WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET,
            WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET,
            WELD_TYPE_MELT_THROUGH,
            STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT,
            STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_EDGE,
            ISO_SURFACING,
            WELD_TYPE_FOLD,
            WELD_TYPE_INCLINED,
        }

        public enum WeldContourEnum
        {
            WELD_CONTOUR_NONE,
            WELD_CONTOUR_FLUSH,
            WELD_CONTOUR_CONVEX,
            WELD_CONTOUR_CONCAVE,
        }

        public enum WeldFinishEnum
        {
            WELD_FINISH_NONE,
            WELD_FINISH_GRIND,
            WELD_FINISH_MACHINE,
            WELD_FINISH_CHIP,
            WELD_FINISH_FLUSH,
            WELD_FINISH_SMOOTH,
        }

        public enum WeldIntermittentTypeEnum
        {
            CONTINUOUS,
            CHAIN_INTERMITTENT,
        }

        public enum WeldProcessTypeEnum
        {
            WELD_PROCESS_NONE,
        }

        public enum WeldElectrodeClassificationEnum
        {
            WELD_ELECTRODE_CLASSIFICATION_NONE,
        }

        public enum WeldNDTInspectionEnum
        {
            WELD_NDT_INSPECTION_NONE,
        }

        public ModelObject MainObject { get; set; }
        public ModelObject SecondaryObject { get; set; }
        public double SizeAbove { get; set; }
        public double SizeBelow { get; set; }
        public WeldTypeEnum TypeAbove { get; set; }
        public WeldTypeEnum TypeBelow { get; set; }
        public double AngleAbove { get; set; }
        public double AngleBelow { get; set; }
        public WeldContourEnum ContourAbove { get; set; }
        public WeldContourEnum ContourBelow { get; set; }
        public WeldFinishEnum FinishAbove { get; set; }
        public WeldFinishEnum FinishBelow { get; set; }
        public double LengthAbove { get; set; }
        public double LengthBelow { get; set; }
        public double PitchAbove { get; set; }
        public double PitchBelow { get; set; }
        public double RootFaceAbove { get; set; }
        public double RootFaceBelow { get; set; }
        public double RootOpeningAbove { get; set; }
        public double RootOpeningBelow { get; set; }
        public double EffectiveThroatAbove { get; set; }
        public double EffectiveThroatBelow { get; set; }
        public string PrefixAboveLine { get; set; }
        public string PrefixBelowLine { get; set; }
        public bool AroundWeld { get; set; }
        public bool ShopWeld { get; set; }
        public bool ConnectAssemblies { get; set; }
        public WeldIntermittentTypeEnum IntermittentType { get; set; }
        public string ReferenceText { get; set; }
        public WeldProcessTypeEnum ProcessType { get; set; }
        public int WeldNumber { get; set; }
        public string WeldNumberPrefix { get; set; }
        public WeldNDTInspectionEnum NDTInspection { get; set; }
        public WeldElectrodeClassificationEnum ElectrodeClassification { get; set; }
        public double ElectrodeCoefficient { get; set; }
        public double ElectrodeStrength { get; set; }

        protected BaseWeld()
        {
            PrefixAboveLine = string.Empty;
            PrefixBelowLine = string.Empty;
            ReferenceText = string.Empty;
            WeldNumberPrefix = string.Empty;
        }

        internal override bool IsChildOf(int id)
        {
            return Is(MainObject, id) || Is(SecondaryObject, id) || base.IsChildOf(id);
        }
    }

    public class Weld : BaseWeld
    {
        public enum WeldPositionEnum
        {
            WELD_POSITION_PLUS_X,
            WELD_POSITION_MINUS_X,
        }

        public WeldPositionEnum Position { get; set; }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.WELD; }
        }

        // At the centre of where the two parts' boxes meet (of the main part alone when they don't).
        public override CoordinateSystem GetCoordinateSystem()
        {
            ModelObject main = MainObject == null ? null : ModelStore.SelectCopy(MainObject.Identifier);
            ModelObject secondary = SecondaryObject == null ? null : ModelStore.SelectCopy(SecondaryObject.Identifier);
            Part p1 = (main ?? MainObject) as Part;
            Part p2 = (secondary ?? SecondaryObject) as Part;
            if (p1 == null)
            {
                return new CoordinateSystem();
            }
            Solid s1 = p1.GetSolid();
            Point min = s1.MinimumPoint;
            Point max = s1.MaximumPoint;
            if (p2 != null)
            {
                Solid s2 = p2.GetSolid();
                Point min2 = new Point(Math.Max(min.X, s2.MinimumPoint.X), Math.Max(min.Y, s2.MinimumPoint.Y), Math.Max(min.Z, s2.MinimumPoint.Z));
                Point max2 = new Point(Math.Min(max.X, s2.MaximumPoint.X), Math.Min(max.Y, s2.MaximumPoint.Y), Math.Min(max.Z, s2.MaximumPoint.Z));
                if (min2.X <= max2.X && min2.Y <= max2.Y && min2.Z <= max2.Z)
                {
                    min = min2;
                    max = max2;
                }
            }
            CoordinateSystem cs = p1.GetCoordinateSystem();
            return new CoordinateSystem(new AABB(min, max).GetCenterPoint(), cs.AxisX, cs.AxisY);
        }
    }

    public class PolygonWeld : BaseWeld
    {
        public Polygon Polygon { get; set; }

        public PolygonWeld()
        {
            Polygon = new Polygon();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.POLYGON_WELD; }
        }

        // Origin at the first point, x along the first edge.
        public override CoordinateSystem GetCoordinateSystem()
        {
            List<Point> p = Polygon.Points.OfType<Point>().ToList();
            if (p.Count < 2)
            {
                return new CoordinateSystem(p.Count == 1 ? new Point(p[0]) : new Point(), new Vector(1, 0, 0), new Vector(0, 1, 0));
            }
            Vector x = new Vector(p[1] - p[0]).GetNormal();
            return new CoordinateSystem(new Point(p[0]), x, x.GetPerpendicular());
        }
    }

    public abstract class BaseComponent : ModelObject
    {
        public string Name { get; set; }
        public int Number { get; set; }
        internal readonly Dictionary<string, object> Attributes = new Dictionary<string, object>();

        protected BaseComponent()
        {
            Name = string.Empty;
        }

        // True when the model's attributes folder holds the attribute file.
        public bool LoadAttributesFromFile(string fileName)
        {
            string folder = Path.Combine(new Model().GetInfo().ModelPath, "attributes");
            // This only checks that a file named fileName with any extension exists in the model's
            // attributes folder. Nothing from the file is read into Attributes. Tekla loads the
            // file's attribute values into the component.
            return Directory.Exists(folder) && Directory.GetFiles(folder, fileName + ".*").Length > 0;
        }

        public void SetAttribute(string name, int value)
        {
            Attributes[name] = value;
        }

        public void SetAttribute(string name, double value)
        {
            Attributes[name] = value;
        }

        public void SetAttribute(string name, string value)
        {
            Attributes[name] = value;
        }

        internal override object Report(string name)
        {
            return name == "NAME" ? Name : base.Report(name);
        }
    }

    public class Component : BaseComponent
    {
    }

    public class Connection : BaseComponent
    {
        private ModelObject primary;
        private ArrayList secondaries = new ArrayList();

        public bool SetPrimaryObject(ModelObject modelObject)
        {
            primary = modelObject;
            return true;
        }

        public bool SetSecondaryObject(ModelObject modelObject)
        {
            secondaries.Add(modelObject);
            return true;
        }

        public ModelObject GetPrimaryObject()
        {
            return primary == null ? null : ModelStore.SelectCopy(primary.Identifier) ?? primary;
        }

        public ArrayList GetSecondaryObjects()
        {
            return new ArrayList(secondaries.Cast<ModelObject>().Select(s => ModelStore.SelectCopy(s.Identifier) ?? s).ToList());
        }
    }
}
