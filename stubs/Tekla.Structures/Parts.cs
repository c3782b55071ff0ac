// Stand-in for the Tekla Structures API (not the real product): parts, assemblies and their plain data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Profile
    {
        public string ProfileString { get; set; }

        public Profile()
        {
            ProfileString = string.Empty;
        }

        // The first two numbers of the profile string (one number stands for both).
        internal double[] Numbers()
        {
            // Section sizes are read from the digits in the profile string rather than from a
            // profile catalog as in Tekla Structures. Only the first two numbers count, and a
            // string with a single number gives a square section. For example, "PL20*300" gives 20
            // and 300.
            double[] r = Regex.Matches(ProfileString ?? string.Empty, @"\d+(\.\d+)?").Cast<Match>()
                .Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).Take(2).ToArray();
            if (r.Length == 0)
            {
                return new[] { 0.0, 0.0 };
            }
            return r.Length == 1 ? new[] { r[0], r[0] } : r;
        }
    }

    public class Material
    {
        public string MaterialString { get; set; }

        public Material()
        {
            MaterialString = string.Empty;
        }
    }

    /// <summary>
    /// This class has no members here; in Tekla Structures it carries the part's warping angles,
    /// cambering and shortening.
    /// </summary>
    public class DeformingData
    {
    }

    public class NumberingSeries
    {
        public string Prefix { get; set; }
        public int StartNumber { get; set; }

        public NumberingSeries()
        {
            Prefix = string.Empty;
            StartNumber = 1;
        }
    }

    public class Phase
    {
        public int PhaseNumber { get; set; }

        public Phase()
        {
            PhaseNumber = 1;
        }
    }

    public class Position
    {
        public enum PlaneEnum
        {
            MIDDLE,
            LEFT,
            RIGHT,
        }

        public enum DepthEnum
        {
            MIDDLE,
            FRONT,
            BEHIND,
        }

        public enum RotationEnum
        {
            FRONT,
            TOP,
            BACK,
            BELOW,
        }

        public PlaneEnum Plane { get; set; }
        public double PlaneOffset { get; set; }
        public DepthEnum Depth { get; set; }
        public double DepthOffset { get; set; }
        public RotationEnum Rotation { get; set; }
        public double RotationOffset { get; set; }
    }

    // The chamfer is not kept: nothing reads it back.
    public class ContourPoint : Point
    {
        public ContourPoint(Point point, Chamfer chamfer)
            : base(point)
        {
        }
    }

    /// <summary>
    /// This class has no members here; in Tekla Structures it carries the chamfer type and its
    /// dimensions.
    /// </summary>
    public class Chamfer
    {
    }

    public class Contour
    {
        public ArrayList ContourPoints { get; set; }

        public Contour()
        {
            ContourPoints = new ArrayList();
        }
    }

    public class Polygon
    {
        public ArrayList Points { get; set; }

        public Polygon()
        {
            Points = new ArrayList();
        }
    }

    public class Plane
    {
        public Point Origin { get; set; }
        public Vector AxisX { get; set; }
        public Vector AxisY { get; set; }

        public Plane()
        {
            Origin = new Point();
            AxisX = new Vector(1, 0, 0);
            AxisY = new Vector(0, 1, 0);
        }
    }

    public abstract class Part : ModelObject
    {
        public string Name { get; set; }
        public string Class { get; set; }
        public string Finish { get; set; }
        public Profile Profile { get; set; }
        public Material Material { get; set; }
        public Position Position { get; set; }
        public DeformingData DeformingData { get; set; }
        public NumberingSeries AssemblyNumber { get; set; }
        internal Phase Phase = new Phase();

        protected Part()
        {
            Name = string.Empty;
            Class = "1";
            Finish = string.Empty;
            Profile = new Profile();
            Material = new Material();
            Position = new Position();
            DeformingData = new DeformingData();
            AssemblyNumber = new NumberingSeries();
        }

        // An inserted part gets an assembly of its own.
        public override bool Insert()
        {
            if (!base.Insert())
            {
                return false;
            }
            Assembly assembly = new Assembly { Name = Name, MainPartId = Identifier.ID };
            assembly.AssemblyNumber.Prefix = AssemblyNumber.Prefix;
            assembly.AssemblyNumber.StartNumber = AssemblyNumber.StartNumber;
            return ModelStore.Insert(assembly);
        }

        internal override void OnDeleted()
        {
            Assembly.Detach(Identifier.ID);
        }

        public Solid GetSolid()
        {
            return new Solid(Local(Stored().GetPrisms()));
        }

        // Solid and coordinate system are built from the stored (global) part, not from the fields of
        // the last Select (this part taken to global when it is not inserted), and then read in the
        // work plane current at the call.
        internal Part Stored()
        {
            return (Identifier.ID == 0 ? null : ModelStore.Find(Identifier) as Part) ?? (Part)ModelStore.Copy(this, ModelStore.CurrentPlane.TransformationMatrixToGlobal);
        }

        internal static T Local<T>(T global)
        {
            return (T)ModelStore.Copy(global, ModelStore.CurrentPlane.TransformationMatrixToLocal);
        }

        /// <summary>
        /// The creation type is ignored, so every type gives the same plain body; in Tekla
        /// Structures the type chooses whether cuts and fittings are applied to the solid.
        /// </summary>
        public Solid GetSolid(Solid.SolidCreationTypeEnum type)
        {
            return GetSolid();
        }

        // The body as prisms: a base polygon swept along a vector (in the current plane).
        internal abstract List<Solid.Prism> GetPrisms();

        public ModelObjectEnumerator GetBooleans()
        {
            int id = Identifier.ID;
            return new ModelObjectEnumerator(ModelStore.Stored(o => (o is BooleanPart || o is Fitting || o is CutPlane) && o.IsChildOf(id)));
        }

        public ModelObjectEnumerator GetReinforcements()
        {
            int id = Identifier.ID;
            return new ModelObjectEnumerator(ModelStore.Stored(o => o is Reinforcement && o.IsChildOf(id)));
        }

        public ModelObjectEnumerator GetBolts()
        {
            int id = Identifier.ID;
            return new ModelObjectEnumerator(ModelStore.Stored(o => o is BoltGroup && o.IsChildOf(id)));
        }

        public ModelObjectEnumerator GetWelds()
        {
            int id = Identifier.ID;
            return new ModelObjectEnumerator(ModelStore.Stored(o => o is BaseWeld && o.IsChildOf(id)));
        }

        public Assembly GetAssembly()
        {
            int id = Identifier.ID;
            return ModelStore.SelectAll(o => o is Assembly && ((Assembly)o).Contains(id)).Cast<Assembly>().FirstOrDefault();
        }

        public bool GetPhase(out Phase phase)
        {
            phase = new Phase { PhaseNumber = Phase.PhaseNumber };
            return true;
        }

        internal override object Report(string name)
        {
            if (name.StartsWith("ASSEMBLY.", StringComparison.Ordinal))
            {
                Assembly assembly = GetAssembly();
                return assembly == null ? null : assembly.Report(name.Substring(9));
            }
            double[] section = Profile.Numbers();
            switch (name)
            {
                case "NAME":
                    return Name;
                case "PROFILE":
                    return Profile.ProfileString;
                case "MATERIAL":
                    return Material.MaterialString;
                case "CLASS":
                    return Class;
                case "FINISH":
                    return Finish;
                case "PHASE":
                    return Phase.PhaseNumber;
                case "LENGTH":
                    return GetLength();
                case "HEIGHT":
                case "PROFILE_HEIGHT":
                    return section[0];
                case "WIDTH":
                case "PROFILE_WIDTH":
                    return section[1];
                case "THICKNESS":
                    return Math.Min(section[0], section[1]);
                case "VOLUME":
                    return new Solid(GetPrisms()).Volume();
                // The material string is never consulted, so every part weighs as steel; Tekla
                // Structures takes the density from the part's material.
                case "MASS":
                case "WEIGHT":
                    // Steel, 7850 kg/m3.
                    return new Solid(GetPrisms()).Volume() * 7.85e-6;
            }
            if (name.StartsWith("GLOBAL_CENTER_", StringComparison.Ordinal))
            {
                Solid solid = new Solid(GetPrisms());
                Point c = new AABB(solid.MinimumPoint, solid.MaximumPoint).GetCenterPoint();
                switch (name.Substring(14))
                {
                    case "X":
                        return c.X;
                    case "Y":
                        return c.Y;
                    case "Z":
                        return c.Z;
                }
            }
            return base.Report(name);
        }

        // The longer in-plane extent of the body in the part's own coordinates.
        // The part's own frame, from its fields as they are.
        internal virtual CoordinateSystem LengthFrame()
        {
            return new CoordinateSystem();
        }

        internal virtual double GetLength()
        {
            Matrix toLocal = MatrixFactory.ToCoordinateSystem(LengthFrame());
            List<Point> points = GetPrisms().SelectMany(p => p.Section.Concat(p.Section.Select(q => q + p.Sweep))).Select(toLocal.Transform).ToList();
            if (points.Count == 0)
            {
                return 0.0;
            }
            return Math.Max(points.Max(p => p.X) - points.Min(p => p.X), points.Max(p => p.Y) - points.Min(p => p.Y));
        }

        internal static Solid.Prism Box(Point start, Point end, Profile profile, Position position)
        {
            double[] n = profile.Numbers();
            double height = n[0];
            double width = n[1];
            if ((profile.ProfileString ?? string.Empty).StartsWith("PL", StringComparison.OrdinalIgnoreCase))
            {
                height = n[1];
                width = n[0];
            }
            CoordinateSystem cs = BeamCoordinateSystem(start, end, position);
            Vector y = cs.AxisY.GetNormal();
            Vector z = cs.AxisX.Cross(cs.AxisY).GetNormal();
            double dy = position.Plane == Position.PlaneEnum.LEFT ? height / 2 : position.Plane == Position.PlaneEnum.RIGHT ? -height / 2 : 0.0;
            double dz = position.Depth == Position.DepthEnum.FRONT ? width / 2 : position.Depth == Position.DepthEnum.BEHIND ? -width / 2 : 0.0;
            Point c = start + y * (dy + position.PlaneOffset) + z * (dz + position.DepthOffset);
            List<Point> section = new List<Point>
            {
                c + y * (-height / 2) + z * (-width / 2),
                c + y * (height / 2) + z * (-width / 2),
                c + y * (height / 2) + z * (width / 2),
                c + y * (-height / 2) + z * (width / 2),
            };
            return new Solid.Prism(section, new Vector(end - start));
        }

        // Origin at the start, x along the part, y up (the global x for a vertical part), turned by the rotation.
        internal static CoordinateSystem BeamCoordinateSystem(Point start, Point end, Position position)
        {
            Vector x = new Vector(end - start).GetNormal();
            Vector up = new Vector(0, 0, 1);
            if (Parallel.VectorToVector(x, up) || x.GetLength() == 0.0)
            {
                up = new Vector(-1, 0, 0);
            }
            Vector y = new Vector(up - x * up.Dot(x)).GetNormal();
            double angle = (int)position.Rotation * 90.0 + position.RotationOffset;
            if (angle != 0.0 && x.GetLength() > 0.0)
            {
                y = MatrixFactory.Rotate(angle * Math.PI / 180.0, x).TransformVector(y);
            }
            return new CoordinateSystem(new Point(start), x, y);
        }
    }

    public class Beam : Part
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        public Beam()
        {
            StartPoint = new Point();
            EndPoint = new Point();
        }

        public Beam(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.BEAM; }
        }

        internal override List<Solid.Prism> GetPrisms()
        {
            return new List<Solid.Prism> { Box(StartPoint, EndPoint, Profile, Position) };
        }

        internal override double GetLength()
        {
            return Distance.PointToPoint(StartPoint, EndPoint);
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            Beam beam = (Beam)Stored();
            return Local(BeamCoordinateSystem(beam.StartPoint, beam.EndPoint, beam.Position));
        }

        /// <summary>
        /// The flag is ignored and the line is always the untrimmed start and end points; in Tekla
        /// Structures passing true gives the center line as shortened by cuts and fittings.
        /// </summary>
        public ArrayList GetCenterLine(bool withCutsFittings)
        {
            return new ArrayList { new Point(StartPoint), new Point(EndPoint) };
        }
    }

    public class PolyBeam : Part
    {
        public Contour Contour { get; set; }

        public PolyBeam()
        {
            Contour = new Contour();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.POLYBEAM; }
        }

        /// <summary>
        /// Each pair of neighbouring contour points gives a separate straight box. The pieces can
        /// overlap or leave gaps where the contour turns, whereas a Tekla Structures poly beam
        /// forms one continuous body.
        /// </summary>
        internal override List<Solid.Prism> GetPrisms()
        {
            List<Solid.Prism> prisms = new List<Solid.Prism>();
            for (int i = 1; i < Contour.ContourPoints.Count; i++)
            {
                prisms.Add(Box((Point)Contour.ContourPoints[i - 1], (Point)Contour.ContourPoints[i], Profile, Position));
            }
            return prisms;
        }

        internal override double GetLength()
        {
            double length = 0.0;
            for (int i = 1; i < Contour.ContourPoints.Count; i++)
            {
                length += Distance.PointToPoint((Point)Contour.ContourPoints[i - 1], (Point)Contour.ContourPoints[i]);
            }
            return length;
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            PolyBeam beam = (PolyBeam)Stored();
            if (beam.Contour.ContourPoints.Count < 2)
            {
                return new CoordinateSystem();
            }
            return Local(BeamCoordinateSystem((Point)beam.Contour.ContourPoints[0], (Point)beam.Contour.ContourPoints[1], beam.Position));
        }
    }

    public class ContourPlate : Part
    {
        public Contour Contour { get; set; }

        public ContourPlate()
        {
            Contour = new Contour();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.CONTOURPLATE; }
        }

        public bool AddContourPoint(ContourPoint point)
        {
            Contour.ContourPoints.Add(point);
            return true;
        }

        // The contour's normal (Newell), pointing to the side from which the points turn counter-clockwise.
        internal Vector Normal()
        {
            Vector n = Solid.Prism.Normal(Contour.ContourPoints.Cast<Point>().ToList());
            return n.GetLength() > 0.0 ? n.GetNormal() : new Vector(0, 0, 1);
        }

        internal override List<Solid.Prism> GetPrisms()
        {
            double thickness = Profile.Numbers()[0];
            Vector n = Normal();
            double start = Position.Depth == Position.DepthEnum.FRONT ? 0.0 : Position.Depth == Position.DepthEnum.BEHIND ? -thickness : -thickness / 2;
            start += Position.DepthOffset;
            List<Point> section = Contour.ContourPoints.Cast<Point>().Select(p => new Point(p) + n * start).ToList();
            return new List<Solid.Prism> { new Solid.Prism(section, n * thickness) };
        }

        internal override CoordinateSystem LengthFrame()
        {
            if (Contour.ContourPoints.Count < 2)
            {
                return new CoordinateSystem();
            }
            Vector x = new Vector((Point)Contour.ContourPoints[1] - (Point)Contour.ContourPoints[0]);
            return new CoordinateSystem((Point)Contour.ContourPoints[0], x, Normal().Cross(x));
        }

        // The outline's box in the plate's own frame: HEIGHT across the first edge, PROFILE_WIDTH along it.
        internal override object Report(string name)
        {
            Matrix toLocal = MatrixFactory.ToCoordinateSystem(LengthFrame());
            List<Point> points = Contour.ContourPoints.Cast<Point>().Select(toLocal.Transform).DefaultIfEmpty(new Point()).ToList();
            switch (name)
            {
                case "HEIGHT":
                    return points.Max(p => p.Y) - points.Min(p => p.Y);
                case "PROFILE_WIDTH":
                    return points.Max(p => p.X) - points.Min(p => p.X);
                case "THICKNESS":
                    return Profile.Numbers()[0];
            }
            return base.Report(name);
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            ContourPlate plate = Local((ContourPlate)Stored());
            if (plate.Contour.ContourPoints.Count < 2)
            {
                return new CoordinateSystem();
            }
            Point origin = (Point)plate.Contour.ContourPoints[0];
            Vector x = new Vector((Point)plate.Contour.ContourPoints[1] - origin).GetNormal();
            return new CoordinateSystem(new Point(origin), x, plate.Normal().Cross(x));
        }
    }

    public class Brep : Part
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        public Brep()
        {
            StartPoint = new Point();
            EndPoint = new Point();
        }

        /// <summary>
        /// The body here is a box sized from the profile numbers between the two points; in Tekla
        /// Structures a Brep's body comes from the catalog shape that its profile names.
        /// </summary>
        internal override List<Solid.Prism> GetPrisms()
        {
            return new List<Solid.Prism> { Box(StartPoint, EndPoint, Profile, Position) };
        }

        internal override CoordinateSystem LengthFrame()
        {
            return BeamCoordinateSystem(StartPoint, EndPoint, Position);
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            return Local(Stored().LengthFrame());
        }
    }

    public class Assembly : ModelObject
    {
        public string Name { get; set; }
        public NumberingSeries AssemblyNumber { get; set; }
        internal int MainPartId;
        internal List<int> SecondaryIds = new List<int>();
        internal List<int> SubAssemblyIds = new List<int>();

        public Assembly()
        {
            Name = string.Empty;
            AssemblyNumber = new NumberingSeries();
        }

        internal override ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.ASSEMBLY; }
        }

        internal bool Contains(int partId)
        {
            return MainPartId == partId || SecondaryIds.Contains(partId);
        }

        public ModelObject GetMainPart()
        {
            return MainPartId == 0 ? null : ModelStore.SelectCopy(MainPartId);
        }

        public ArrayList GetSecondaries()
        {
            return new ArrayList(SecondaryIds.Select(ModelStore.SelectCopy).Where(o => o != null).ToList());
        }

        public ArrayList GetSubAssemblies()
        {
            return new ArrayList(SubAssemblyIds.Select(ModelStore.SelectCopy).Where(o => o != null).ToList());
        }

        public Assembly GetAssembly()
        {
            int id = Identifier.ID;
            return ModelStore.SelectAll(o => o is Assembly && ((Assembly)o).SubAssemblyIds.Contains(id)).Cast<Assembly>().FirstOrDefault();
        }

        public bool Add(ModelObject modelObject)
        {
            int id = modelObject.Identifier.ID;
            if (modelObject is Assembly)
            {
                if (!SubAssemblyIds.Contains(id) && id != Identifier.ID)
                {
                    SubAssemblyIds.Add(id);
                }
            }
            else if (!Contains(id))
            {
                SecondaryIds.Add(id);
            }
            return true;
        }

        public bool Add(ArrayList modelObjects)
        {
            foreach (ModelObject o in modelObjects)
            {
                Add(o);
            }
            return true;
        }

        public bool Remove(ModelObject modelObject)
        {
            int id = modelObject.Identifier.ID;
            return SecondaryIds.Remove(id) | SubAssemblyIds.Remove(id);
        }

        // Parts added here leave their old assemblies; removed parts get assemblies of their own.
        public override bool Modify()
        {
            lock (ModelStore.Lock)
            {
                Assembly before = ModelStore.Find(Identifier) as Assembly;
                if (before == null || !base.Modify())
                {
                    return false;
                }
                int self = Identifier.ID;
                foreach (int id in SecondaryIds.ToList())
                {
                    foreach (Assembly other in ModelStore.Stored(o => o is Assembly && o.Identifier.ID != self && ((Assembly)o).Contains(id)).Cast<Assembly>())
                    {
                        if (other.MainPartId == id)
                        {
                            Assembly stored = (Assembly)ModelStore.Find(Identifier);
                            stored.SecondaryIds.AddRange(other.SecondaryIds.Where(s => !stored.Contains(s)));
                            stored.SubAssemblyIds.AddRange(other.SubAssemblyIds.Where(s => !stored.SubAssemblyIds.Contains(s)));
                            ModelStore.Delete(other);
                        }
                        else
                        {
                            other.SecondaryIds.Remove(id);
                        }
                    }
                }
                foreach (int id in SubAssemblyIds)
                {
                    foreach (Assembly other in ModelStore.Stored(o => o is Assembly && o.Identifier.ID != self && ((Assembly)o).SubAssemblyIds.Contains(id)).Cast<Assembly>())
                    {
                        other.SubAssemblyIds.Remove(id);
                    }
                }
                foreach (int id in before.SecondaryIds.Where(s => !SecondaryIds.Contains(s)))
                {
                    Part part = ModelStore.Find(new Identifier(id)) as Part;
                    if (part != null)
                    {
                        ModelStore.Insert(new Assembly { Name = part.Name, MainPartId = id });
                    }
                }
                Select();
                return true;
            }
        }

        // A deleted part leaves its assembly; an assembly left without parts goes too.
        internal static void Detach(int partId)
        {
            lock (ModelStore.Lock)
            {
                foreach (Assembly a in ModelStore.Stored(o => o is Assembly && ((Assembly)o).Contains(partId)).Cast<Assembly>())
                {
                    a.SecondaryIds.Remove(partId);
                    if (a.MainPartId == partId)
                    {
                        a.MainPartId = a.SecondaryIds.FirstOrDefault();
                        a.SecondaryIds.Remove(a.MainPartId);
                    }
                    if (a.MainPartId == 0)
                    {
                        ModelStore.Delete(a);
                    }
                }
            }
        }

        internal override object Report(string name)
        {
            switch (name)
            {
                case "NAME":
                    return Name;
                case "ASSEMBLY_PREFIX":
                case "PREFIX":
                    return AssemblyNumber.Prefix;
                case "ASSEMBLY_POS":
                    return AssemblyNumber.Prefix + "-" + AssemblyNumber.StartNumber.ToString(CultureInfo.InvariantCulture);
            }
            object value = base.Report(name);
            if (value == null && MainPartId != 0)
            {
                ModelObject main = ModelStore.Find(new Identifier(MainPartId));
                if (main != null)
                {
                    value = main.Report(name.StartsWith("MAINPART.", StringComparison.Ordinal) ? name.Substring(9) : name);
                }
            }
            return value;
        }

        public override CoordinateSystem GetCoordinateSystem()
        {
            ModelObject main = GetMainPart();
            return main == null ? new CoordinateSystem() : main.GetCoordinateSystem();
        }
    }
}
