/*
 * Tekla connection plugin that cuts or fits a primary and a secondary beam against each other,
 * then adds, detaches or welds them. Run checks permission, loads both beams and calls BeamModif.
 * BeamModif begins nested SetPlane work planes, records both centre-line ends in fields and
 * dispatches on ConnectionType to a mode handler. Each handler runs, by ExtraFittingOption, one or
 * two cut routines in a set order; these build face lines from bounding-box edges and insert
 * CutPlane or Fitting objects. Fields link the calls: workPlane must be begun before GetFaceLine,
 * which sets oppositeLine, and lastCut from one cut steers the next tilted cut.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tekla.Structures.Model;
using Tekla.Structures.Catalogs;

using Tekla.Structures.Plugins;
using Tekla.Structures.Geometry3d;

using TS = Tekla.Structures.Model;
using TSM = Tekla.Structures.Model;
using pelnovel;
using System.Collections;
using Tekla.Structures;

namespace CS_Part_to_part_fitting  
{
    /// <summary>
    /// SECONDARYTYPE_ONE limits the connection to one secondary part, which Run reads as
    /// Secondaries[0]. COLLISION_PLANE and AUTODIR_BASIC set how Tekla places and orients the
    /// connection; nothing in this class computes them.
    /// </summary>
    [Plugin("CS_Part_to_part_fitting_Net_j003")]
    [PluginUserInterface("CS_Part_to_part_fitting_Net_j003")]
    [SecondaryType(ConnectionBase.SecondaryType.SECONDARYTYPE_ONE)]
    [PositionType(PositionTypeEnum.COLLISION_PLANE)]
    [AutoDirectionType(AutoDirectionTypeEnum.AUTODIR_BASIC)]
    public class CS_Part_to_part_fitting_Net_j003Plugin : ConnectionBase
    {
        #region Constants(s)

        /// <summary>
        /// Read by JoinBeams through a direct cast of connection.FittingWhichEdge, so these numbers
        /// must stay in step with that setting. Any value outside 0 to 3 hits the default branch,
        /// and only assembly.Modify runs.
        /// </summary>
        private enum AssemblyAction
        {
            NONE = 0,
            ASSEMBLY_SECONDARY = 1,
            ASSEMBLY = 2,
            WELD = 3,
        }

        /// <summary>
        /// Read through a direct cast of connection.ConnectionType. BeamModif dispatches on it, and
        /// the sign tables in createFitting and GetLookLine compare against these members, so
        /// renumbering changes geometry. KAIT has no case in BeamModif: it cuts nothing and only
        /// JoinBeams runs.
        /// </summary>
        private enum FittingMode
        {
            Kesim_Parca = 0,
            Dayali_Kesim_Ust = 1,
            Dayali_Kesim_Alt = 2,
            Kaynak_Parca = 3,
            Dayali_Kaynak_Ust = 4,
            Kayna_Ust = 5,
            Dayali_Kaynak_Alt = 6,
            Kayna_Alt = 7,
            KAIT = 8,
        }

        #endregion

        #region Variable(s)

        private const double ExtensionLength = 100;
        /// <summary>
        /// Created once in the constructor. Run stores both beams in it, and every method reads the
        /// model, the beams and the settings through it.
        /// </summary>
        private readonly ConnectionData connection;
        /// <summary>
        /// Written by each successful GetFaceLine call as the box edge at the opposite extreme from
        /// the chosen face line. GetLookLine's tilt step reads whatever the latest GetFaceLine call
        /// left, so the order of face lookups before it matters.
        /// </summary>
        private LineSegment oppositeLine;
        /// <summary>
        /// Built and begun in BeamModif before any handler runs, and ended after JoinBeams.
        /// GetFaceLine adds beams and points to it, so face lookups only work inside that window.
        /// </summary>
        private SetPlane workPlane;
        /// <summary>
        /// Horizontal direction used to shift face lines by Gap. createFitting sets it when nearest
        /// is true, cutPart1PivotDown90Plate computes it only while it is still null, and
        /// GetFaceLine reads it. Nothing in this class resets it.
        /// </summary>
        private Vector offsetVector;
        /// <summary>
        /// Plane of the latest cut or fitting made by createFitting or GetLookLine. The tilted
        /// Dayali_Kesim step in GetLookLine intersects a face line with it, so an earlier cut must
        /// have set it.
        /// </summary>
        private CoordinateSystem lastCut;
        /// <summary>
        /// Set in BeamModif from the centre lines: first* lie along beam a and second* along beam
        /// c, each pair ordered so that Start is nearer the work origin. In the swapped modes a is
        /// SecondaryBeam. createFitting and GetLookLine measure a cut point against these ends.
        /// </summary>
        private Point firstStart, firstEnd, secondStart, secondEnd;
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Plugin's input data</param>
        public CS_Part_to_part_fitting_Net_j003Plugin(StructuresData data)
        {
            // Only the input wrapper is built here; beams and geometry are loaded later in Run.
            connection = new ConnectionData(this, data);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Run
        /// </summary>
        /// <returns>True when successful, false if failed</returns>
        public override bool Run()
        {
            // Every exception below is caught and discarded, including one caused by a null beam
            // after a failed cast.
            try
            {
                // Nothing is modelled unless ObtainPermission returns true. The name and version
                // strings come from StringTable and are set on the Security singleton before the
                // check.
                Security Security = Security.GetInstance();
                Security.SecretProgramNameString = StringTable.aju(3611);
                Security.SecretVersionNumberString = StringTable.aju(3634);
                var val = Security.ObtainPermission(true);
                if (val)
                {
                    // SelectModelObject gives a ModelObject, and the as-cast yields null for a
                    // part that is not a Beam; the Name assignment then throws into the catch.
                    // Both beams' Name properties are set from StringTable before any geometry
                    // work.
                    connection.PrimaryBeam = connection.Model.SelectModelObject(Primary) as TSM.Beam;
                    connection.PrimaryBeam.Name = StringTable.aju(3632);
                    connection.SecondaryBeam = connection.Model.SelectModelObject(Secondaries[0]) as TSM.Beam;
                    connection.SecondaryBeam.Name = StringTable.aju(3660);
                    // Cuts are made only when ModelConnected allows it.
                    if (connection.ModelConnected)
                    {
                        BeamModif();
                    }
                }
            }
            catch (Exception Exc)
            {
                Exc.ToString();
            }

            // Run reports success in every case, including refused permission and caught
            // exceptions.
            return true;
        }

        #endregion

        #region Fitting modes

        /// <summary>
        /// Kesim_Parca mode. TwoBeamRelation fits both beams to one shared plane when their centre
        /// lines cross. cutPart1 runs only when it returns false, with PrimaryBeam as sub_beam and
        /// SecondaryBeam as main_beam.
        /// </summary>
        void CutPart()
        {
            if (!TwoBeamRelation())
            {
                cutPart1(connection.PrimaryBeam, connection.SecondaryBeam, false);
            }
        }

        /// <summary>
        /// Dayali_Kesim_Ust mode, run after BeamModif has swapped roles and begun its plane along
        /// SecondaryBeam. SecondaryBeam takes the Gap: through createFitting in odd cases and
        /// cutPart1PivotUp90Plate in even ones. PrimaryBeam goes through createFitting in cases
        /// 1-2, cutPart3 in 3-4 and cutPart1PivotUp90 in 5-6. In even cases the PrimaryBeam call
        /// comes first, so lastCut is set before the tilted GetLookLine inside
        /// cutPart1PivotUp90Plate reads it.
        /// </summary>
        void ButtCutTop()
        {
            // The cases are ExtraFittingOption + 1 (1..6) and choose how each beam is finished. Any other value
            // makes no cut.
            switch (connection.ExtraFittingOption + 1)
            {
                case 1:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, true, connection.Gap);
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, false, 0);
                    break;
                case 2:
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, false, 0);
                    cutPart1PivotUp90Plate(connection.PrimaryBeam, connection.SecondaryBeam, connection.Gap);
                    break;
                case 3:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, true, connection.Gap);
                    cutPart3(connection.PrimaryBeam, connection.SecondaryBeam);
                    break;
                case 4:
                    cutPart3(connection.PrimaryBeam, connection.SecondaryBeam);
                    cutPart1PivotUp90Plate(connection.PrimaryBeam, connection.SecondaryBeam, connection.Gap);
                    break;
                case 5:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, true, connection.Gap);
                    cutPart1PivotUp90(connection.PrimaryBeam, connection.SecondaryBeam);
                    break;
                case 6:
                    cutPart1PivotUp90(connection.PrimaryBeam, connection.SecondaryBeam);
                    cutPart1PivotUp90Plate(connection.PrimaryBeam, connection.SecondaryBeam, connection.Gap);
                    break;
            }
        }

        /// <summary>
        /// Dayali_Kesim_Alt mode, the mirror of ButtCutTop. Here PrimaryBeam takes the Gap, through
        /// createFitting in odd cases and cutPart1PivotDown90Plate in even ones. SecondaryBeam goes
        /// through createFitting (1-2), cutPart3 (3-4) or cutPart1PivotUp90 (5-6). In even cases
        /// SecondaryBeam is cut first, so lastCut exists for the tilted step. In odd cases
        /// createFitting with nearest true sets offsetVector, which in this mode ends as (0, 1, 0).
        /// </summary>
        void ButtCutBottom()
        {
            switch (connection.ExtraFittingOption + 1)
            {
                case 1:
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, true, connection.Gap);
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, false, 0);
                    break;
                case 2:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, false, 0);
                    cutPart1PivotDown90Plate(connection.SecondaryBeam, connection.PrimaryBeam, connection.Gap);
                    break;
                case 3:
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, true, connection.Gap);
                    cutPart3(connection.SecondaryBeam, connection.PrimaryBeam);
                    break;
                case 4:
                    cutPart3(connection.SecondaryBeam, connection.PrimaryBeam);
                    cutPart1PivotDown90Plate(connection.SecondaryBeam, connection.PrimaryBeam, connection.Gap);
                    break;
                case 5:
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, true, connection.Gap);
                    cutPart1PivotUp90(connection.SecondaryBeam, connection.PrimaryBeam);
                    break;
                case 6:
                    cutPart1PivotUp90(connection.SecondaryBeam, connection.PrimaryBeam);
                    cutPart1PivotDown90Plate(connection.SecondaryBeam, connection.PrimaryBeam, connection.Gap);
                    break;
            }
        }

        /// <summary>
        /// Kaynak_Parca mode. Both branches cut only SecondaryBeam, because
        /// cutPart1PivotDown90Plate cuts its main_beam argument. PrimaryBeam stays whole for the
        /// JoinBeams step.
        /// </summary>
        void WeldPart()
        {
            // ExtraFittingOption = 1 cuts at a plate offset; every other value makes a fitting.
            if (connection.ExtraFittingOption + 1 == 2)
            {
                cutPart1PivotDown90Plate(connection.PrimaryBeam, connection.SecondaryBeam, connection.Gap);
                return;
            }
            createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, true, connection.Gap);
        }

        /// <summary>
        /// Dayali_Kaynak_Ust mode, with roles swapped by BeamModif. Only PrimaryBeam is cut: by
        /// cutPart1PivotDown90Plate for ExtraFittingOption 1, and otherwise by createFitting with
        /// the Gap offset.
        /// </summary>
        void ButtWeldTop()
        {
            if (connection.ExtraFittingOption + 1 == 2)
            {
                cutPart1PivotDown90Plate(connection.SecondaryBeam, connection.PrimaryBeam, connection.Gap);
                return;
            }
            createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, true, connection.Gap);
        }

        /// <summary>
        /// Kayna_Ust mode, which finishes both beams. SecondaryBeam goes through createFitting in
        /// cases 1 and 3 and cutPart2 in 2 and 4. PrimaryBeam goes through createFitting in 1 and 2
        /// and cutPart2 in 3 and 4. Gap is not used, and options above 3 cut nothing.
        /// </summary>
        void WeldTop()
        {
            switch (connection.ExtraFittingOption + 1)
            {
                case 1:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, false, 0);
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, false, 0);
                    break;
                case 2:
                    cutPart2(connection.SecondaryBeam, connection.PrimaryBeam);
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, false, 0);
                    break;
                case 3:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, false, 0);
                    cutPart2(connection.PrimaryBeam, connection.SecondaryBeam);
                    break;
                case 4:
                    cutPart2(connection.SecondaryBeam, connection.PrimaryBeam);
                    cutPart2(connection.PrimaryBeam, connection.SecondaryBeam);
                    break;
            }
        }

        /// <summary>
        /// Dayali_Kaynak_Alt mode: only SecondaryBeam is cut, by createFitting for option 0 or
        /// cutPart2 for option 1. Other options cut nothing.
        /// </summary>
        void ButtWeldBottom()
        {
            switch (connection.ExtraFittingOption + 1)
            {
                case 1:
                    createFitting(connection.SecondaryBeam, connection.PrimaryBeam, false, false, 0);
                    break;
                case 2:
                    cutPart2(connection.SecondaryBeam, connection.PrimaryBeam);
                    break;
            }
        }

        /// <summary>
        /// Kayna_Alt mode: only PrimaryBeam is cut, with the same option pattern as ButtWeldBottom.
        /// </summary>
        void WeldBottom()
        {
            switch (connection.ExtraFittingOption + 1)
            {
                case 1:
                    createFitting(connection.PrimaryBeam, connection.SecondaryBeam, true, false, 0);
                    break;
                case 2:
                    cutPart2(connection.PrimaryBeam, connection.SecondaryBeam);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Finds the points that a temporary boolean cut of SecondaryBeam adds to PrimaryBeam's solid, then places one
        /// fitting through three of those points on both beams. The boolean is deleted before the
        /// fittings are inserted.
        /// </summary>
        void fittingPrimary()
        {
            connection.SecondaryBeam.Class = StringTable.aju(3678);
            BooleanPart BooleanPa = new BooleanPart();
            BooleanPa.Father = connection.PrimaryBeam;
            BooleanPa.SetOperativePart(connection.SecondaryBeam);
            BooleanPa.Insert();

            // Distinct relies on Point equality to drop corners repeated across faces. AddedPoints
            // then keeps the NORMAL-solid points that are missing from the RAW one.
            List<Point> FirstPoint = Intersect.GetPartFacesPoints(connection.PrimaryBeam, Solid.SolidCreationTypeEnum.RAW).SelectMany(a => a).ToList();
            FirstPoint = FirstPoint.Distinct().ToList();

            List<Point> SecPoint = Intersect.GetPartFacesPoints(connection.PrimaryBeam, Solid.SolidCreationTypeEnum.NORMAL).SelectMany(a => a).ToList();
            SecPoint = SecPoint.Distinct().ToList();
            var addedPoints = AddedPoints(FirstPoint, SecPoint);

            BooleanPa.Delete();

            var p = Geo.GetCenterPoint3D(connection.SecondaryBeam.StartPoint, connection.SecondaryBeam.EndPoint);
            // look_line orders each centre line so that Point1 is the end farther from the other
            // beam's midpoint. The two resulting directions span the plane begun below, whose
            // origin is the primary end nearer the secondary.
            LineSegment _work_line = look_line(connection.PrimaryBeam.GetCenterLine(false), p);
            var centerPoint = Geo.GetCenterPoint3D(connection.PrimaryBeam.StartPoint, connection.PrimaryBeam.EndPoint);
            LineSegment _sub_line = look_line(connection.SecondaryBeam.GetCenterLine(false), centerPoint);

            Vector _1_vector = new Vector(_work_line.Point1 - _work_line.Point2);
            Vector _2_vector = new Vector(_sub_line.Point1 - _sub_line.Point2);

            SetPlane CP = new SetPlane(connection.Model);
            CP.Add(connection.PrimaryBeam, connection.SecondaryBeam);
            CP.Add(addedPoints);
            CP.Begin(_work_line.Point2, _1_vector, _2_vector);

            // Convex_Hull_3D returns exactly three input points, which GetMiddlePlane needs. With
            // no added points, the LINQ Max calls inside it throw InvalidOperationException.
            List<Point> hullPoints = Convex_Hull_3D(addedPoints);

            Plane newCplane = GetMiddlePlane(hullPoints);
            // One Fitting object is inserted twice with a different Father, so both beams end at
            // the same plane. CP.End runs after both inserts.
            Fitting fitting = new Fitting() { Plane = newCplane };
            fitting.Father = connection.PrimaryBeam;
            fitting.Insert();
            fitting.Father = connection.SecondaryBeam;
            fitting.Insert();
            CP.End();
        }

        /// <summary>
        /// Flips plane.AxisY in place; Plane is a reference type, so the caller sees the change.
        /// The flip happens when the beam's centre-line end farther from plane.Origin, read after
        /// Begin in the plane's own system, has negative Z. For example, a far end at Z = -250
        /// negates AxisY, which also negates the normal AxisX × AxisY, so that end then lies on the
        /// positive side.
        /// </summary>
        void AdjustPlaneDirection(TS.Beam beam, Plane plane)
        {
            SetPlane setPlane = new SetPlane(connection.Model);
            setPlane.Add(beam);
            setPlane.Begin(new CoordinateSystem(plane.Origin, plane.AxisX, plane.AxisY));
            ArrayList centerLine = beam.GetCenterLine(true);
            double startDistance = Distance.PointToPoint(plane.Origin, (Point)centerLine[0]);
            double endDistance = Distance.PointToPoint(plane.Origin, (Point)centerLine[1]);

            if (Compare.GT(startDistance, endDistance))
            {
                if (Compare.LT(((Point)centerLine[0]).Z, 0))
                {
                    plane.AxisY *= -1;
                }
            }
            else if (Compare.LT(((Point)centerLine[1]).Z, 0))
            {
                plane.AxisY *= -1;
            }

            setPlane.End();
        }

        /// <summary>
        /// Inserts one Weld between PrimaryBeam and SecondaryBeam, built only from connection
        /// settings. Size, type, angle, contour, finish, length and pitch are set per side, while
        /// root face, effective throat and root opening use one value for both sides. Contour and
        /// finish ints are cast straight to Tekla enums; type and stitch go through WeldType and
        /// WeldIntermittentType.
        /// </summary>
        void weldMaking()
        {
            Weld weld = new Weld();
            try
            {
                weld.MainObject = connection.PrimaryBeam;
                weld.SecondaryObject = connection.SecondaryBeam;
                weld.SizeAbove = connection.WeldingSizeAbove;
                weld.SizeBelow = connection.WeldingSizeBelow;
                weld.TypeAbove = WeldType(connection.WeldingTypeAbove);
                weld.TypeBelow = WeldType(connection.WeldingTypeBelow);
                weld.AngleAbove = connection.WeldingAngleAbove;
                weld.AngleBelow = connection.WeldingAngleBelow;
                weld.ContourAbove = (BaseWeld.WeldContourEnum)connection.WeldingContourAbove;
                weld.ContourBelow = (BaseWeld.WeldContourEnum)connection.WeldingContourBelow;
                weld.FinishAbove = (BaseWeld.WeldFinishEnum)connection.WeldingFinishAbove;
                weld.FinishBelow = (BaseWeld.WeldFinishEnum)connection.WeldingFinishBelow;
                weld.LengthAbove = connection.WeldingLengthAbove;
                weld.LengthBelow = connection.WeldingLengthBelow;
                weld.PitchAbove = connection.WeldingPitchAbove;
                weld.PitchBelow = connection.WeldingPitchBelow;
                // These flags come from comparisons: WeldingEdge 0 means a weld all around,
                // WeldingShop 1 a shop weld, and WeldingConnect 1 below joins the assemblies. Any
                // other value gives false.
                weld.AroundWeld = connection.WeldingEdge == 0;
                weld.ShopWeld = connection.WeldingShop == 1;
                weld.RootFaceAbove = connection.WeldingRFT;
                weld.RootFaceBelow = connection.WeldingRFT;
                weld.IntermittentType = WeldIntermittentType(connection.WeldingStitch);
                weld.ReferenceText = connection.WeldingText;
                weld.EffectiveThroatAbove = connection.WeldingEfThroat;
                weld.EffectiveThroatBelow = connection.WeldingEfThroat;
                weld.RootOpeningAbove = connection.WeldingRootOpening;
                weld.RootOpeningBelow = connection.WeldingRootOpening;
                weld.ConnectAssemblies = connection.WeldingConnect == 1;
                // The position is fixed at minus X and is not taken from the settings.
                weld.Position = Weld.WeldPositionEnum.WELD_POSITION_MINUS_X;
                weld.Insert();
            }
            catch (Exception exception)
            {
                exception.ToString();
                // weld is created before the try and is never null here, so a failure at any step,
                // Insert included, leads to Delete on it.
                if (weld != null)
                {
                    weld.Delete();
                    weld = null;
                }
            }
        }

        /// <summary>
        /// Runs in the beam's own coordinate system. QuarterTurnSystems gives four candidate Y axes
        /// turned about the beam axis. FilterCoordinateSystems keeps those whose Y ray from the
        /// start point hits an end-face edge plane. Of the kept axes, the one whose 1000-long tip
        /// lies nearest the other beam's centre wins. If none survive, result stays the zero
        /// vector.
        /// </summary>
        Vector GetRotatedAxis(TS.Beam beam, TS.Beam otherBeam)
        {
            Point origin = new Point(0, 0, 0);
            SetPlane setPlane = new SetPlane(connection.Model);
            setPlane.Add(origin);
            setPlane.Add(beam, otherBeam);
            setPlane.Begin(beam.GetCoordinateSystem());

            // The start point keeps its Y and Z but takes X = 0, so it sits in the local
            // cross-section at the origin.
            Point startPoint = new Point((Point)beam.GetCenterLine(false)[0]) { X = origin.X };
            List<LineSegment> endLines = GetEndFacePlateLineSegments(beam);
            List<CoordinateSystem> systems = QuarterTurnSystems(beam.GetCoordinateSystem());
            double length = Geo.GetDistanceBeetveenTwoPoints2D(beam.StartPoint, beam.EndPoint);
            // length is the 2D distance between the beam ends, and it sizes the X span of each
            // filter plane.
            FilterCoordinateSystems(startPoint, endLines, ref systems, length);

            ArrayList otherCenterLine = otherBeam.GetCenterLine(false);
            Point otherCenter = Geo.GetCenterPoint3D((Point)otherCenterLine[0], (Point)otherCenterLine[1]);
            double minDistance = double.MaxValue;
            Vector result = new Vector();

            // A system can be kept once per matching edge, so duplicates are possible; they do not
            // change which axis is nearest.
            foreach (CoordinateSystem system in systems)
            {
                Vector axis = new Vector(system.AxisY);
                axis.Normalize(1000);
                double distance = Geo.GetDistanceBeetveenTwoPoints3D(origin + axis, otherCenter);
                if (Compare.LT(distance, minDistance))
                {
                    minDistance = distance;
                    result = axis;
                }
            }
            result.Normalize();

            // axisPoint is added to setPlane before End, and the vector is rebuilt from it
            // afterwards. The returned direction therefore comes from the point as it stands after
            // End, not from the local result.
            Point axisPoint = new Point(origin + result);
            setPlane.Add(axisPoint);
            setPlane.End();

            result = new Vector(axisPoint - origin);
            return result;
        }

        #region Assembling

        /// <summary>
        /// Applies the FittingWhichEdge choice: add the secondary beam, add its whole assembly, detach it, or
        /// weld. A failure is ignored.
        /// </summary>
        void JoinBeams(TS.Beam beam1, TS.Beam beam2)
        {
            try
            {
                // beam1 is a from BeamModif, which is SecondaryBeam in the swapped modes, so
                // assembly changes start from that beam's assembly. The closing Modify commits
                // whichever branch ran.
                var assembly = beam1.GetAssembly();
                switch ((AssemblyAction)connection.FittingWhichEdge)
                {
                    case AssemblyAction.ASSEMBLY_SECONDARY:
                        assembly.Add(beam2);
                        break;
                    case AssemblyAction.ASSEMBLY:
                        assembly.Add(beam2.GetAssembly());
                        break;
                    // When secondaries are present, only the entry whose Identifier equals beam2's
                    // is removed. When there are none, beam2's own assembly is removed instead.
                    case AssemblyAction.NONE:
                        var secondaries = beam1.GetAssembly().GetSecondaries();
                        if (secondaries.Count != 0)
                        {
                            foreach (ModelObject _ass2 in secondaries)
                            {
                                if (_ass2.Identifier.Equals(beam2.Identifier))
                                {
                                    assembly.Remove(_ass2);
                                }
                            }
                        }
                        else
                        {
                            assembly.Remove(beam2.GetAssembly());
                        }
                        break;
                    // weldMaking does not change the assembly, but Modify below still runs.
                    case AssemblyAction.WELD:
                        weldMaking();
                        break;
                    default:
                        break;
                }
                assembly.Modify();
            }
            catch (Exception exception)
            {
                exception.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Builds the cut from two face lines. Each face is the plane through its line and the Z
        /// axis, and the planes' intersection line gives the origin. firstFaceAxes chooses which face
        /// supplies the cut plane's axes. k is the side value from GetLineConveFace2.
        /// </summary>
        void GetLookLine(Tuple<LineSegment, Point> face, Tuple<LineSegment, Point> otherFace, TS.Beam beam, bool firstFaceAxes, int k, bool tilt = false)
        {
            Vector get_vector_1 = new Vector(face.Item1.Point2 - face.Item1.Point1);
            Vector get_vector_2 = new Vector(0, 0, (face.Item1.Point1.Z - 1000));

            Vector get_vector_3 = new Vector(otherFace.Item1.Point2 - otherFace.Item1.Point1);
            Vector get_vector_4 = new Vector(0, 0, (otherFace.Item1.Point1.Z - 1000));

            // PlaneToPlane returns null for parallel faces, and then no cut is made.
            Line interSec_line = Intersection.PlaneToPlane(new GeometricPlane(face.Item1.Point1, get_vector_1, get_vector_2), new GeometricPlane(otherFace.Item1.Point1, get_vector_3, get_vector_4));
            if (interSec_line != null)
            {
                try
                {
                    var mode = (FittingMode)connection.ConnectionType;
                    // The origin is a point on the vertical line where the two face planes meet.
                    var _plane = new Plane() { Origin = interSec_line.Origin };
                    Point get_intersection = null;
                    // The chosen face's vertical vector becomes AxisX, and its horizontal normal
                    // (face line × vertical) becomes AxisY. The plane therefore contains the
                    // vertical through the origin and stands across that face line.
                    // get_intersection is where the face line itself meets this plane.
                    if (firstFaceAxes)
                    {
                        _plane.AxisX = get_vector_2;
                        _plane.AxisY = new Vector(Vector.Cross(get_vector_1, get_vector_2));
                        get_intersection = Intersection.LineToPlane(new Line(face.Item1.Point1, face.Item1.Point2), new GeometricPlane(_plane.Origin, _plane.AxisX, _plane.AxisY));
                    }
                    else
                    {
                        _plane.AxisX = get_vector_4;
                        _plane.AxisY = new Vector(Vector.Cross(get_vector_3, get_vector_4));
                        get_intersection = Intersection.LineToPlane(new Line(otherFace.Item1.Point1, otherFace.Item1.Point2), new GeometricPlane(_plane.Origin, _plane.AxisX, _plane.AxisY));
                    }

                    // With tilt and EdgeGapSet == 0, the plane is tilted towards oppositeLine (set by the
                    // last GetFaceLine call). The tilt applies only when the gap between the two
                    // face hits is larger than EdgeGap.
                    if (tilt && connection.EdgeGapSet == 0)
                    {
                        // get_inter_line is where oppositeLine meets the cut plane, and
                        // _3_get_inter_line is where it meets the other face's plane. Of the two
                        // directions between these points, the one kept is the one whose tip,
                        // placed at the origin, lies nearer the beam's far centre-line end
                        // (getXYZCode()[0]).
                        if (mode == FittingMode.Kaynak_Parca || mode == FittingMode.Dayali_Kaynak_Ust)
                        {
                            GeometricPlane get_plane_2 = new GeometricPlane(_plane.Origin, _plane.AxisX, _plane.AxisY);
                            Point get_inter_line = Intersection.LineToPlane(new Line(oppositeLine), get_plane_2);
                            GeometricPlane get_plane_3 = new GeometricPlane(otherFace.Item1.Point1, get_vector_3, get_vector_4);
                            Point _3_get_inter_line = Intersection.LineToPlane(new Line(oppositeLine), get_plane_3);
                            Vector _4_vector = new Vector();
                            Point[] _page_list = getXYZCode(interSec_line.Origin, beam);
                            Vector get_vector_11 = new Vector(get_inter_line - _3_get_inter_line);
                            Vector get_vector_12 = new Vector(_3_get_inter_line - get_inter_line);
                            double _1_return_2_distance = Geo.GetDistanceBeetveenTwoPoints3D(new Point(interSec_line.Origin + get_vector_11), _page_list[0]);
                            double _2_return_2_distance = Geo.GetDistanceBeetveenTwoPoints3D(new Point(interSec_line.Origin + get_vector_12), _page_list[0]);
                            if (Compare.LE(_1_return_2_distance, _2_return_2_distance))
                            {
                                _4_vector = get_vector_11;
                            }
                            else
                            {
                                _4_vector = get_vector_12;
                            }

                            // The offset is clamped to EdgeGap. For example, a 40 gap with EdgeGap = 25 puts
                            // the tilt point 25 from the other face's hit, along the chosen
                            // direction.
                            if (Compare.GT(_4_vector.GetLength(), connection.EdgeGap))
                            {
                                _4_vector.Normalize(connection.EdgeGap);
                                Point _calculate_point = new Point(_3_get_inter_line + _4_vector);
                                // AxisX stays vertical and only AxisY turns, to point from the
                                // offset point back to the origin, which tilts the plane about the
                                // vertical.
                                _plane.AxisY = new Vector(_plane.Origin - _calculate_point);
                            }
                        }
                        else if (mode == FittingMode.Dayali_Kesim_Ust || mode == FittingMode.Dayali_Kesim_Alt)
                        {
                            Line _inter_Line;
                            GeometricPlane _1_get_plane_2;
                            if (mode == FittingMode.Dayali_Kesim_Ust)
                            {
                                _inter_Line = new Line(face.Item1.Point1, face.Item1.Point2);
                                _1_get_plane_2 = new GeometricPlane(_plane.Origin, _plane.AxisX, _plane.AxisY);
                            }
                            else
                            {
                                _inter_Line = new Line(otherFace.Item1.Point1, otherFace.Item1.Point2);
                                _1_get_plane_2 = new GeometricPlane(_plane.Origin, _plane.AxisX, _plane.AxisY);
                            }
                            Point get_ine_line = Intersection.LineToPlane(_inter_Line, new GeometricPlane(lastCut));
                            Point get_inter_line = Intersection.LineToPlane(new Line(oppositeLine), _1_get_plane_2);

                            // Both points are set to Z = 0, so the offset direction, and with it
                            // the tilt, is horizontal.
                            get_ine_line.Z = 0;
                            get_inter_line.Z = 0;

                            Vector _4_vector = new Vector();
                            Point[] _page_list = getXYZCode(interSec_line.Origin, beam);
                            Vector get_vector_11 = new Vector(get_ine_line - get_inter_line);
                            Vector get_vector_12 = new Vector(get_inter_line - get_ine_line);
                            double _1_return_2_distance = Geo.GetDistanceBeetveenTwoPoints3D(new Point(interSec_line.Origin + get_vector_11), _page_list[0]);
                            double _2_return_2_distance = Geo.GetDistanceBeetveenTwoPoints3D(new Point(interSec_line.Origin + get_vector_12), _page_list[0]);
                            if (Compare.LE(_1_return_2_distance, _2_return_2_distance))
                            {
                                _4_vector = get_vector_11;
                            }
                            else
                            {
                                _4_vector = get_vector_12;
                            }
                            if (Compare.GT(_4_vector.GetLength(), connection.EdgeGap))
                            {
                                _4_vector.Normalize(connection.EdgeGap);
                                Point _calculate_point = new Point(get_ine_line + _4_vector);
                                _plane.AxisY = new Vector(_plane.Origin - _calculate_point);
                            }
                        }
                    }

                    // get_intersection is null when the face line is parallel to the cut plane;
                    // that case skips to AdjustPlaneDirection below.
                    if (get_intersection != null)
                    {
                        double _compare_distance;
                        double _open_calculate;
                        int cutting_value = 1;

                        // k1 is the raw ExtraFittingOption, one below the case numbers used by the
                        // mode handlers.
                        int k1 = connection.ExtraFittingOption;

                        // The cut beam is measured against the first* ends when it equals
                        // PrimaryBeam and against second* otherwise. Both pairs hold whatever
                        // BeamModif recorded for a and c.
                        if (beam.Equals(connection.PrimaryBeam))
                        {
                            _compare_distance = Distance.PointToPoint(get_intersection, firstStart);
                            _open_calculate = Distance.PointToPoint(get_intersection, firstEnd);
                            if (k == 2)
                            {
                                // These mode and ExtraFittingOption combinations need the cut normal reversed so
                                // that the kept side is the right one. The table is empirical and
                                // tied to the FittingMode numbering.
                                if ((mode == FittingMode.Dayali_Kesim_Ust && k1 > 1)
                                    || (mode == FittingMode.Dayali_Kesim_Alt && (k1 == 1 || k1 == 3 || k1 == 5))
                                    || (mode == FittingMode.Dayali_Kaynak_Ust && k1 == 1))
                                {
                                    cutting_value = -1;
                                }
                            }
                        }
                        else
                        {
                            _compare_distance = Distance.PointToPoint(get_intersection, secondStart);
                            _open_calculate = Distance.PointToPoint(get_intersection, secondEnd);
                            // For the other beam, an end joint (k == 0) reverses the normal
                            // whatever the mode.
                            if (k == 0)
                            {
                                cutting_value = -1;
                            }
                            if (k == 2)
                            {
                                if ((mode == FittingMode.Dayali_Kesim_Alt && (k1 == 1 || k1 == 4 || k1 == 5))
                                    || (mode == FittingMode.Dayali_Kaynak_Alt && k1 == 0)
                                    || mode == FittingMode.Kayna_Alt)
                                {
                                    cutting_value = -1;
                                }
                            }
                        }

                        // Mid-span joints (k > 0), or a crossing nearer the end point, get a plain
                        // cut plane. Any other case falls through to AdjustPlaneDirection and the
                        // PrimaryPartFit/SecondaryPartFit choice.
                        if (Compare.LT(_open_calculate, _compare_distance) || k > 0)
                        {
                            _plane.AxisY *= cutting_value;

                            CutPlane _cutting_planle_1 = new CutPlane();
                            _cutting_planle_1.Father = beam;
                            _cutting_planle_1.Plane = _plane;
                            _cutting_planle_1.Insert();
                            lastCut = new CoordinateSystem(_plane.Origin, _plane.AxisX, _plane.AxisY);

                            return;
                        }
                    }

                    // Reached for an end joint whose crossing is not nearer the end point, or when
                    // get_intersection is null. lastCut takes the plane after AdjustPlaneDirection
                    // but before cuttingPlan negates AxisY for a cut plane. The beam's PartFit
                    // value, read through getCutPlateOffSet, picks a fitting or a cut.
                    AdjustPlaneDirection(beam, _plane);
                    int i = getCutPlateOffSet(beam);
                    lastCut = new CoordinateSystem(_plane.Origin, _plane.AxisX, _plane.AxisY);
                    cuttingPlan(beam, _plane.Origin, _plane.AxisX, _plane.AxisY, i);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Returns the points of after that are not in before, keeping their order.
        /// </summary>
        List<Point> AddedPoints(List<Point> before, List<Point> after)
        {
            List<Point> added = new List<Point>();
            for (int i = 0; i < after.Count; i++)
            {
                // Contains uses Point equality, so a point counts as present only if the library
                // treats the coordinates as equal. The scan does one lookup per point of after.
                if (before.Contains(after[i]))
                {
                    continue;
                }
                else
                {
                    added.Add(after[i]);
                }
            }
            return added;
        }

        /// <summary>
        /// Takes a base angle from the rotation enum: FRONT 0, TOP 90, BACK 180, BELOW 270, and 360
        /// for FRONT with a negative offset. It adds RotationOffset rounded to two decimals and
        /// tests the sum with IsSkewAngle. For example, BACK with offset 7 gives 187, outside
        /// 175-185, so the result is true; FRONT with offset -3 gives 357, inside 355-360, so the
        /// result is false.
        /// </summary>
        bool IsRotated(TS.Beam beam)
        {
            bool result = false;
            double angle = 0;
            SetPlane setPlane = new SetPlane(connection.Model);
            setPlane.Add(beam);
            setPlane.Begin();

            if (beam.Position.Rotation == TS.Position.RotationEnum.TOP)
            {
                angle = 90;
            }
            else if (beam.Position.Rotation == TS.Position.RotationEnum.BACK)
            {
                angle = 180;
            }
            else if (beam.Position.Rotation == TS.Position.RotationEnum.BELOW)
            {
                angle = 270;
            }
            else if (beam.Position.Rotation == TS.Position.RotationEnum.FRONT && beam.Position.RotationOffset < 0)
            {
                angle = 360;
            }

            double offset = Math.Round(beam.Position.RotationOffset, 2);
            angle += offset;
            if (IsSkewAngle(angle))
            {
                result = true;
            }

            setPlane.End();
            return result;
        }

        /// <summary>
        /// cutType 0 inserts a Fitting on the given plane. Any other value inserts a CutPlane with
        /// AxisY negated, which reverses the plane normal relative to the axes passed in. Callers
        /// pass PrimaryPartFit or SecondaryPartFit here.
        /// </summary>
        void cuttingPlan(ModelObject father, Point origin, Vector axisX, Vector axisY, int cutType)
        {
            if (cutType == 0)
            {
                Fitting fitting = new Fitting() { Plane = { Origin = origin, AxisX = axisX, AxisY = axisY } };
                fitting.Father = father;
                fitting.Insert();
                return;
            }

            CutPlane cutPlane = new CutPlane() { Plane = { Origin = origin, AxisX = axisX, AxisY = axisY } };
            cutPlane.Plane.AxisY *= -1;
            cutPlane.Father = father;
            cutPlane.Insert();
        }

        /// <summary>
        /// Cuts main_beam, not sub_beam. GetLineConveFace2 builds its segment on its second
        /// argument, so mainLine lies along sub_beam, subLine lies along main_beam, and side
        /// describes main_beam's line. sub_beam's near face is found from a point on main_beam's
        /// line, and main_beam's near or far face from a point on sub_beam's line. The tilted
        /// GetLookLine takes its axes from main_beam's face.
        /// </summary>
        void cutPart1PivotUp90Plate(TS.Beam sub_beam, TS.Beam main_beam, double vec0 = 0)
        {
            LineSegment mainLine = GetLineConveFace1(main_beam, sub_beam);
            int side;
            LineSegment subLine = GetLineConveFace2(sub_beam, main_beam, out side);
            Tuple<LineSegment, Point> subFace = GetFaceLine(subLine.Point1, sub_beam, true, 0);
            Point subFacePoint = subFace.Item2;

            // The crossing is built from the two lines, each given as a point and a direction. It
            // is null when they are parallel, which leaves nearest true.
            LineSegment crossing = Intersection.LineToLine(new Line(mainLine.Point1, mainLine.Point2 - mainLine.Point1), new Line(subLine.Point1, subLine.Point2 - subLine.Point1));
            bool nearest = true;
            if (crossing != null)
            {
                SetPlane sidePlane = new SetPlane(connection.Model);
                sidePlane.Add(subLine.Point1, mainLine.Point1, crossing.Point1);
                sidePlane.Begin(sub_beam.GetCoordinateSystem());
                // The test runs in sub_beam's coordinate system after Begin: nearest is true when
                // mainLine.Point1 is no farther in X from subLine.Point1 than from the crossing.
                // For example, X values 0, 300 and 500 give 300 <= 500, so main_beam's near face
                // is used.
                if (Compare.LE(Math.Abs(mainLine.Point1.X - subLine.Point1.X), Math.Abs(mainLine.Point1.X - crossing.Point1.X)))
                {
                    nearest = true;
                }
                else
                {
                    nearest = false;
                }
                sidePlane.End();
            }

            Tuple<LineSegment, Point> mainFace = GetFaceLine(mainLine.Point1, main_beam, nearest, 0);
            // A nonzero vec0 moves sub_beam's face line and its upper point by the vector (0,
            // vec0, 0) before the cut, which opens the gap. For Gap 6, both move 6 along Y.
            if (Compare.NZ(vec0))
            {
                SetPlane offsetPlane = new SetPlane(connection.Model);
                offsetPlane.Add(subFace.Item1.Point1, subFace.Item1.Point2, subFacePoint, subLine.Point1);
                Point offsetPoint = new Point(0, vec0, 0);
                offsetPlane.Add(offsetPoint);
                Vector offset = new Vector(offsetPoint);
                subFace.Item1.Point1 += offset;
                subFace.Item1.Point2 += offset;
                subFacePoint += offset;
                offsetPlane.Add(subFace.Item1.Point1, subFace.Item1.Point2, subFacePoint);
            }

            GetLookLine(subFace, mainFace, main_beam, false, side, true);
        }

        /// <summary>
        /// Cuts sub_beam without tilt. side describes sub_beam's line, because GetLineConveFace2
        /// reads main_beam against sub_beam. sub_beam's near face and main_beam's far face bound
        /// the cut, and the axes come from sub_beam's face.
        /// </summary>
        void cutPart3(TS.Beam sub_beam, TS.Beam main_beam)
        {
            int side;
            LineSegment mainLine = GetLineConveFace2(main_beam, sub_beam, out side);
            LineSegment subLine = GetLineConveFace1(sub_beam, main_beam);
            Tuple<LineSegment, Point> subFace = GetFaceLine(subLine.Point1, sub_beam, true, 0);
            Tuple<LineSegment, Point> mainFace = GetFaceLine(mainLine.Point1, main_beam, false, 0);
            GetLookLine(subFace, mainFace, sub_beam, true, side, false);
        }

        /// <summary>
        /// Cuts sub_beam without tilt, using the far faces of both beams. main_beam's face is
        /// passed first, and the axes come from sub_beam's face because firstFaceAxes is false.
        /// </summary>
        void cutPart1PivotUp90(TS.Beam sub_beam, TS.Beam main_beam)
        {
            int side;
            LineSegment mainLine = GetLineConveFace2(main_beam, sub_beam, out side);
            LineSegment subLine = GetLineConveFace1(sub_beam, main_beam);
            Tuple<LineSegment, Point> mainFace = GetFaceLine(mainLine.Point1, main_beam, false, 0);
            Tuple<LineSegment, Point> subFace = GetFaceLine(subLine.Point1, sub_beam, false, 0);
            GetLookLine(mainFace, subFace, sub_beam, false, side, false);
        }

        /// <summary>
        /// Cuts sub_beam with a plane through the line where the two vertical face planes meet,
        /// with axes from sub_beam's face. It does not use side and does not set lastCut. Unless
        /// the faces are parallel, it ends in AdjustPlaneDirection and cuttingPlan, so sub_beam's
        /// PartFit setting picks a fitting or a cut plane.
        /// </summary>
        void cutPart2(TS.Beam sub_beam, TS.Beam main_beam)
        {
            LineSegment mainLine = GetLineConveFace1(main_beam, sub_beam);
            LineSegment subLine = GetLineConveFace1(sub_beam, main_beam);
            bool nearest = true;
            LineSegment crossing = Intersection.LineToLine(new Line(mainLine.Point1, mainLine.Point2 - mainLine.Point1), new Line(subLine.Point1, subLine.Point2 - subLine.Point1));
            if (crossing != null)
            {
                // This is the same near/far test as in cutPart1PivotUp90Plate, but in the current
                // work-plane coordinates, without a separate SetPlane.
                if (Compare.LE(Math.Abs(mainLine.Point1.X - subLine.Point1.X), Math.Abs(mainLine.Point1.X - crossing.Point1.X)))
                {
                    nearest = true;
                }
                else
                {
                    nearest = false;
                }
            }

            Tuple<LineSegment, Point> subFace = GetFaceLine(subLine.Point1, sub_beam, nearest, 0);
            Tuple<LineSegment, Point> mainFace = GetFaceLine(mainLine.Point1, main_beam, false, 0);
            // Each face plane is spanned by the face line and the vertical step to its upper
            // point. A null result means parallel faces and no cut.
            Line planeCrossing = Intersection.PlaneToPlane(
                new GeometricPlane(subFace.Item1.Point1, new Vector(subFace.Item1.Point2 - subFace.Item1.Point1), new Vector(subFace.Item2 - subFace.Item1.Point1)),
                new GeometricPlane(mainFace.Item1.Point1, new Vector(mainFace.Item1.Point2 - mainFace.Item1.Point1), new Vector(mainFace.Item2 - mainFace.Item1.Point1)));
            if (planeCrossing == null)
            {
                return;
            }

            Plane cutting = new Plane()
            {
                Origin = planeCrossing.Origin,
                AxisX = new Vector(subFace.Item2 - subFace.Item1.Point1),
                AxisY = new Vector(Vector.Cross(new Vector(subFace.Item1.Point2 - subFace.Item1.Point1), new Vector(subFace.Item2 - subFace.Item1.Point1)))
            };
            AdjustPlaneDirection(sub_beam, cutting);
            int cutType = getCutPlateOffSet(sub_beam);
            cuttingPlan(sub_beam, cutting.Origin, cutting.AxisX, cutting.AxisY, cutType);
        }

        /// <summary>
        /// Cuts main_beam with tilt, taking the axes from main_beam's face; side describes
        /// main_beam's line. Face selection and the near/far test match cutPart1PivotUp90Plate,
        /// except that only X coordinates are compared and the gap shift depends on mode.
        /// </summary>
        void cutPart1PivotDown90Plate(TS.Beam sub_beam, TS.Beam main_beam, double vec0 = 0)
        {
            var mode = (FittingMode)connection.ConnectionType;
            LineSegment mainLine = GetLineConveFace1(main_beam, sub_beam);
            int side;
            LineSegment subLine = GetLineConveFace2(sub_beam, main_beam, out side);
            Tuple<LineSegment, Point> subFace = GetFaceLine(subLine.Point1, sub_beam, true, 0);

            LineSegment crossing = Intersection.LineToLine(new Line(mainLine.Point1, mainLine.Point2), new Line(subLine.Point1, subLine.Point2));
            bool nearest = true;
            if (crossing != null)
            {
                SetPlane sidePlane = new SetPlane(connection.Model);
                sidePlane.Add(subLine.Point1, mainLine.Point1, crossing.Point1);
                sidePlane.Begin(sub_beam.GetCoordinateSystem());
                // Points are reduced to their X values, so this compares |mainLine X − subLine X|
                // with |mainLine X − crossing X| in sub_beam's system.
                if (Compare.LE(Distance.PointToPoint(new Point(mainLine.Point1.X, 0), new Point(subLine.Point1.X, 0)), Distance.PointToPoint(new Point(mainLine.Point1.X, 0), new Point(crossing.Point1.X, 0))))
                {
                    nearest = true;
                }
                else
                {
                    nearest = false;
                }
                sidePlane.End();
            }

            Tuple<LineSegment, Point> mainFace = GetFaceLine(mainLine.Point1, main_beam, nearest, 0);
            Point subFacePoint = subFace.Item2;
            if (Compare.NZ(vec0))
            {
                // offsetVector is computed here only if no earlier createFitting set it. It is the
                // horizontal normal (-y, x) of mainLine, flipped for mid-span joints and flipped
                // back for PrimaryBeam in Dayali_Kesim_Alt or Dayali_Kaynak_Ust. For example,
                // direction (1, 0, 0) gives (0, 1, 0), side 1 turns it into (0, -1, 0), and the
                // PrimaryBeam rule restores (0, 1, 0).
                if (offsetVector == null)
                {
                    Vector direction = new Vector(mainLine.Point2 - mainLine.Point1);
                    direction.Z = 0;
                    direction.Normalize();
                    offsetVector = new Vector(-direction.Y, direction.X, 0);
                    if (side > 0)
                    {
                        offsetVector *= -1;
                    }
                    if (side > 0 && main_beam.Equals(connection.PrimaryBeam))
                    {
                        if (mode == FittingMode.Dayali_Kesim_Alt || mode == FittingMode.Dayali_Kaynak_Ust)
                        {
                            offsetVector *= -1;
                        }
                    }
                }

                SetPlane offsetPlane = new SetPlane(connection.Model);
                offsetPlane.Add(subFace.Item1.Point1, subFace.Item1.Point2, subFacePoint, subLine.Point1);
                Point offsetPoint;
                // Dayali_Kesim_Alt and Dayali_Kaynak_Ust shift along offsetVector, Kaynak_Parca
                // shifts along +Y, and every other mode shifts along −Y, each by vec0.
                if (mode == FittingMode.Dayali_Kesim_Alt)
                {
                    offsetPoint = new Point(offsetVector * vec0);
                }
                else if (mode == FittingMode.Kaynak_Parca)
                {
                    offsetPoint = new Point(0, vec0, 0);
                }
                else if (mode == FittingMode.Dayali_Kaynak_Ust)
                {
                    offsetPoint = new Point(offsetVector * vec0);
                }
                else
                {
                    offsetPoint = new Point(0, -vec0, 0);
                }
                offsetPlane.Add(offsetPoint);
                Vector offset = new Vector(offsetPoint);
                subFace.Item1.Point1 += offset;
                subFace.Item1.Point2 += offset;
                subFacePoint += offset;
                offsetPlane.Add(subFace.Item1.Point1, subFace.Item1.Point2, subFacePoint);
            }

            // mainFace is passed first and supplies the axes, and tilt is on. GetLookLine may
            // therefore use oppositeLine left by the mainFace lookup above and, in the
            // Dayali_Kesim modes, lastCut.
            GetLookLine(mainFace, subFace, main_beam, true, side, true);
        }

        /// <summary>
        /// Cuts or fits beam at a face of otherBeam. side describes beam's own line, and the face
        /// is picked on otherBeam from otherLine.Point1, the end of beam's line farther from the
        /// crossing. The face line is moved so that its start sits where beam's centre line crosses
        /// the vertical face plane. Mid-span joints and crossings nearer the end point then get a
        /// direct CutPlane, and other cases go through cuttingPlan. Both paths set lastCut, and
        /// errors are swallowed.
        /// </summary>
        void createFitting(TS.Beam beam, TS.Beam otherBeam, bool isPrimary, bool nearest = true, double offset = 0)
        {
            try
            {
                var mode = (FittingMode)connection.ConnectionType;
                LineSegment beamLine = GetLineConveFace1(beam, otherBeam);
                int side;
                LineSegment otherLine = GetLineConveFace2(otherBeam, beam, out side);

                // With nearest true, offsetVector is reset from otherBeam's horizontal direction
                // (beamLine lies along otherBeam), with the same flips as in
                // cutPart1PivotDown90Plate. Three modes then replace it with (0, 1, 0).
                if (nearest)
                {
                    Vector direction = new Vector(beamLine.Point2 - beamLine.Point1);
                    direction.Z = 0;
                    direction.Normalize();
                    offsetVector = new Vector(-direction.Y, direction.X, 0);
                    if (side > 0)
                    {
                        offsetVector *= -1;
                    }
                    if (side > 0 && beam.Equals(connection.PrimaryBeam))
                    {
                        if (mode == FittingMode.Dayali_Kesim_Alt || mode == FittingMode.Dayali_Kaynak_Ust)
                        {
                            offsetVector *= -1;
                        }
                    }
                    if (mode == FittingMode.Dayali_Kaynak_Ust || mode == FittingMode.Kaynak_Parca || mode == FittingMode.Dayali_Kesim_Alt)
                    {
                        offsetVector = new Vector(0, 1, 0);
                        offsetVector.Normalize();
                    }
                }

                // GetFaceLine also shifts the face by offset, along offsetVector or a plain axis
                // depending on mode.
                Tuple<LineSegment, Point> faceLine = GetFaceLine(otherLine.Point1, otherBeam, nearest, offset);
                Vector axisX = new Vector(faceLine.Item1.Point2 - faceLine.Item1.Point1);
                Vector axisY = new Vector(faceLine.Item2 - faceLine.Item1.Point1);
                // crossing is where beam's centre line meets the vertical face plane. It is null
                // when the line runs parallel to that plane.
                Point crossing = Intersection.LineToPlane(new Line(otherLine), new GeometricPlane(faceLine.Item1.Point1, axisX, axisY));
                // For Kaynak_Parca only, a parallel line is tried against the plane through the
                // face line spanned by axisX and its normal. If it hits, axisY becomes that
                // normal.
                if (mode == FittingMode.Kaynak_Parca && crossing == null)
                {
                    Vector normal = axisX.Cross(axisY);
                    crossing = Intersection.LineToPlane(new Line(otherLine), new GeometricPlane(faceLine.Item1.Point1, axisX, normal));
                    axisY = crossing != null ? normal : axisY;
                }

                if (crossing != null)
                {
                    // Moving both ends by shift puts the face line's start exactly on crossing.
                    // The Tuple's Item2 cannot be reassigned, so the upper point is moved through
                    // its coordinates; Item1's points can be reassigned because LineSegment
                    // exposes setters.
                    Vector shift = new Vector(faceLine.Item1.Point1 - crossing);
                    faceLine.Item1.Point1 -= shift;
                    faceLine.Item1.Point2 -= shift;
                    faceLine.Item2.X -= shift.X;
                    faceLine.Item2.Y -= shift.Y;
                    faceLine.Item2.Z -= shift.Z;
                }

                Plane plane = new Plane() { Origin = faceLine.Item1.Point1, AxisX = axisX, AxisY = axisY };
                // AxisX is scaled to 1000. planeCrossing is then recomputed on the final plane and
                // drives the side and sign checks.
                plane.AxisX.Normalize(1000);
                Point planeCrossing = Intersection.LineToPlane(new Line(otherLine.Point1, otherLine.Point2), new GeometricPlane(plane.Origin, plane.AxisX, plane.AxisY));

                if (planeCrossing != null)
                {
                    double startDistance;
                    double endDistance;
                    int cutSign = 1;
                    int k1 = connection.ExtraFittingOption;

                    // In the cutSign tables, PrimaryBeam has separate mode and option pairs for
                    // each mid-span side, while the other beam has a rule only for side 2.
                    if (beam.Equals(connection.PrimaryBeam))
                    {
                        startDistance = Distance.PointToPoint(planeCrossing, firstStart);
                        endDistance = Distance.PointToPoint(planeCrossing, firstEnd);
                        if (side == 1)
                        {
                            if ((mode == FittingMode.Dayali_Kesim_Alt && k1 < 5) || (mode == FittingMode.Dayali_Kaynak_Ust && k1 == 0) || mode == FittingMode.Dayali_Kesim_Ust)
                            {
                                cutSign = -1;
                            }
                        }
                        if (side == 2)
                        {
                            if ((mode == FittingMode.Dayali_Kesim_Alt && (k1 == 0 || k1 == 2 || k1 == 4))
                                || (mode == FittingMode.Dayali_Kaynak_Ust && k1 == 0)
                                || (mode == FittingMode.Dayali_Kesim_Ust && k1 < 2))
                            {
                                cutSign = -1;
                            }
                        }
                    }
                    else
                    {
                        startDistance = Distance.PointToPoint(planeCrossing, secondStart);
                        endDistance = Distance.PointToPoint(planeCrossing, secondEnd);
                        if (side == 2)
                        {
                            if ((mode == FittingMode.Dayali_Kesim_Ust && (k1 == 0 || k1 == 2 || k1 == 4))
                                || (mode == FittingMode.Kaynak_Parca && k1 == 0))
                            {
                                cutSign = -1;
                            }
                        }
                    }

                    // Dayali_Kaynak_Ust never takes the direct cut plane; it always goes through
                    // cuttingPlan and the PrimaryPartFit/SecondaryPartFit choice.
                    if (mode != FittingMode.Dayali_Kaynak_Ust && (Compare.LT(endDistance, startDistance) || side > 0))
                    {
                        plane.AxisY *= cutSign;
                        CutPlane cutPlane = new CutPlane();
                        cutPlane.Father = beam;
                        cutPlane.Plane = plane;
                        cutPlane.Insert();
                        lastCut = new CoordinateSystem(plane.Origin, plane.AxisX, plane.AxisY);
                        return;
                    }
                }

                // Reached for end joints not nearer the end point, for Dayali_Kaynak_Ust, or when
                // planeCrossing is null. beam's PartFit value picks a fitting or a reversed cut
                // plane.
                int cutType = getCutPlateOffSet(beam);
                lastCut = new CoordinateSystem(plane.Origin, plane.AxisX, plane.AxisY);
                cuttingPlan(beam, plane.Origin, plane.AxisX, plane.AxisY, cutType);
            }
            catch (Exception exception)
            {
                exception.ToString();
            }
        }

        /// <summary>
        /// Cuts both beams at a common plane built from where sub_beam's long edges 0 and 2 meet
        /// main_beam's faces. With Gap &gt; 0, the two cut planes are offset by Gap/2 to either side,
        /// so a gap of Gap is left between the beams.
        /// </summary>
        void cutPart1(TS.Beam sub_beam, TS.Beam main_beam, bool checkSide = true)
        {
            try
            {
                int subSide;
                // GetLineConveFace2 describes its second argument's line, so subSide is about
                // main_beam and mainSide is about sub_beam. Below, mainSide decides how sub_beam
                // is cut and subSide how main_beam is cut.
                LineSegment subLine = GetLineConveFace2(sub_beam, main_beam, out subSide);
                int mainSide;
                GetLineConveFace2(main_beam, sub_beam, out mainSide);
                // Part1Line gives four long box edges in a fixed order. The index pairs below,
                // (0,1), (0,3), (2,1) and (2,3), each name one side face of main_beam through
                // FacePlane.
                List<LineSegment> subLines = Part1Line(sub_beam);
                List<LineSegment> mainLines = Part1Line(main_beam);
                Point origin = new Point(0, 0, 0);

                Line subLine0 = new Line(subLines[0].Point1, subLines[0].Point2);
                Line subLine2 = new Line(subLines[2].Point1, subLines[2].Point2);

                // p00, p20, p22 and p02 are where sub_beam's diagonally opposite edges 0 and 2
                // meet the main_beam faces that hold edge 0 or edge 2. Each takes whichever of its
                // two face hits is nearer the origin.
                Point p00 = NearerPoint(
                    Intersection.LineToPlane(subLine0, FacePlane(mainLines[0], mainLines[1])),
                    Intersection.LineToPlane(subLine0, FacePlane(mainLines[0], mainLines[3])),
                    origin);
                Point p20 = NearerPoint(
                    Intersection.LineToPlane(subLine2, FacePlane(mainLines[0], mainLines[1])),
                    Intersection.LineToPlane(subLine2, FacePlane(mainLines[0], mainLines[3])),
                    origin);
                Point p22 = NearerPoint(
                    Intersection.LineToPlane(subLine2, FacePlane(mainLines[2], mainLines[1])),
                    Intersection.LineToPlane(subLine2, FacePlane(mainLines[2], mainLines[3])),
                    origin);
                Point p02 = NearerPoint(
                    Intersection.LineToPlane(subLine0, FacePlane(mainLines[2], mainLines[1])),
                    Intersection.LineToPlane(subLine0, FacePlane(mainLines[2], mainLines[3])),
                    origin);

                // Any missing hit, such as sub_beam running parallel to a face, ends the cut with
                // nothing inserted.
                if (p00 == null || p22 == null || p20 == null || p02 == null)
                {
                    return;
                }

                Point firstPoint = new Point(p00);
                // These swaps may replace p00 by p20 and p22 by p02, based on the sign of
                // subLine.Point1.Y and the X order of the hits. firstPoint keeps the original p00
                // for the tests, and the Y < 0 half mirrors the Y > 0 half.
                if (Compare.GT(subLine.Point1.Y, 0))
                {
                    if (Compare.GT(p20.Y, 0) && Compare.LT(p02.X, p20.X) && Compare.LT(p22.X, p20.X))
                    {
                        p00 = p20;
                    }
                    else if (Compare.LT(p20.Y, 0) && Compare.GT(p02.X, p20.X) && Compare.GT(p22.X, p20.X))
                    {
                        p00 = p20;
                    }
                    if (Compare.LT(p02.Y, 0) && Compare.GT(p20.X, p02.X) && Compare.GT(firstPoint.X, p22.X))
                    {
                        p22 = p02;
                    }
                    else if (Compare.GT(p02.Y, 0) && Compare.LT(p20.X, Math.Abs(p02.X)) && Compare.LT(firstPoint.X, p22.X))
                    {
                        p22 = p02;
                    }
                }
                else
                {
                    if (Compare.LT(p20.Y, 0) && Compare.LT(p02.X, p20.X) && Compare.LT(p22.X, p20.X))
                    {
                        p00 = p20;
                    }
                    else if (Compare.GT(p20.Y, 0) && Compare.GT(p02.X, p20.X) && Compare.GT(p22.X, p20.X))
                    {
                        p00 = p20;
                    }
                    if (Compare.GT(p02.Y, 0) && Compare.GT(p20.X, p02.X) && Compare.GT(firstPoint.X, p22.X))
                    {
                        p22 = p02;
                    }
                    else if (Compare.LT(p02.Y, 0) && Compare.LT(p20.X, p02.X) && Compare.LT(firstPoint.X, p22.X))
                    {
                        p22 = p02;
                    }
                }

                // direction is the horizontal unit vector of the cut line. With Gap > 0, offset is
                // its horizontal normal, turned to non-negative X and scaled to Gap/2. For
                // example, p22 − p00 = (0, 300, 0) gives normal (−1, 0, 0) and sign −1, and for
                // Gap 10 the offset is (5, 0, 0).
                Vector direction = new Vector(p22 - p00);
                direction.Z = 0;
                direction.Normalize();
                Vector offset = new Vector(0, 0, 0);
                if (Compare.GT(connection.Gap, 0))
                {
                    int sign = 1;
                    offset = new Vector(-direction.Y, direction.X, 0);
                    if (Compare.LT(offset.X, 0))
                    {
                        sign = -1;
                    }
                    offset *= connection.Gap / 2 * sign;
                }

                // The cut plane is vertical: AxisX runs from p00 to p22, and AxisY is a Z-only
                // vector whose length depends on p00.Z. The origin is p00 moved by offset.
                Plane cutting = new Plane()
                {
                    Origin = new Point(p00 + offset),
                    AxisX = new Vector(p22 - p00),
                    AxisY = new Vector(0, 0, p00.Z - 1000)
                };

                if (mainSide == 0)
                {
                    // subCutting, and later mainCutting, are the same Plane object as cutting.
                    // AdjustPlaneDirection's flip and the Origin change for main_beam therefore
                    // act on cutting too.
                    Plane subCutting = cutting;
                    AdjustPlaneDirection(sub_beam, subCutting);
                    // For an end joint, PrimaryPartFit (the primary beam's choice) decides whether this is a
                    // fitting or a cut plane.
                    cuttingPlan(sub_beam, subCutting.Origin, subCutting.AxisX, subCutting.AxisY, connection.PrimaryPartFit);
                }
                else
                {
                    int sign = 1;
                    // The secondary beam is always cut with the normal reversed; for PrimaryBeam, this
                    // happens only when the crossing is mid-span on side 1.
                    if (sub_beam.Equals(connection.SecondaryBeam))
                    {
                        sign = -1;
                    }
                    else if (mainSide == 1)
                    {
                        sign = -1;
                    }
                    cutting.AxisY *= sign;
                    CutPlane subCut = new CutPlane();
                    subCut.Father = sub_beam;
                    subCut.Plane = cutting;
                    subCut.Insert();
                }

                if (subSide == 0)
                {
                    // Origin moves by −2·offset, from p00 + offset to p00 − offset, so the two
                    // beams are cut Gap apart. AxisY still carries any flip made for sub_beam
                    // above.
                    Plane mainCutting = cutting;
                    mainCutting.Origin -= offset * 2;
                    AdjustPlaneDirection(main_beam, mainCutting);
                    // For an end joint, SecondaryPartFit decides whether this is a fitting or a cut plane.
                    cuttingPlan(main_beam, mainCutting.Origin, mainCutting.AxisX, mainCutting.AxisY, connection.SecondaryPartFit);
                }
                else
                {
                    int mainSign = 1;
                    // mainSign stays 1, so main_beam's plane keeps the normal left by the sub_beam
                    // step; only the origin moves to the opposite side.
                    cutting.Origin = new Point(p00 - offset);
                    cutting.AxisY *= mainSign;
                    CutPlane mainCut = new CutPlane();
                    mainCut.Father = main_beam;
                    mainCut.Plane = cutting;
                    mainCut.Insert();
                }
            }
            catch (Exception exception)
            {
                exception.ToString();
            }
        }

        /// <summary>
        /// Plane through baseLine.Point1, spanned by the edge direction and the step from
        /// baseLine's end to sideLine's end. With Part1Line edges 0 and 1, which share max Y, it is
        /// that side face of the box.
        /// </summary>
        GeometricPlane FacePlane(LineSegment baseLine, LineSegment sideLine)
        {
            return new GeometricPlane(baseLine.Point1, new Vector(baseLine.Point1 - baseLine.Point2), new Vector(sideLine.Point2 - baseLine.Point2));
        }

        /// <summary>
        /// Returns the point nearer origin, or the first one on a tie. It returns the non-null
        /// point when only one exists, and null when both are null.
        /// </summary>
        Point NearerPoint(Point first, Point second, Point origin)
        {
            if (first != null && second != null)
            {
                if (Compare.LT(Distance.PointToPoint(second, origin), Distance.PointToPoint(first, origin)))
                {
                    return second;
                }
                return first;
            }
            return first == null ? second : first;
        }

        /// <summary>
        /// Returns the listed point nearest comparison_point, keeping the first one on ties. An
        /// empty list returns a new Point at the origin.
        /// </summary>
        Point Look_Point(Point comparison_point, List<Point> comparison_Points)
        {
            double Distance = double.MaxValue;
            Point a = new Point();

            foreach (Point work_ponit in comparison_Points)
            {
                double get_distance_to_point = Geo.GetDistanceBeetveenTwoPoints3D(work_ponit, comparison_point);
                if (Compare.LT(get_distance_to_point, Distance))
                {
                    a = work_ponit;
                }
                else
                {
                    continue;
                }

                Distance = get_distance_to_point;
            }

            return a;
        }

        /// <summary>
        /// Returns four systems that share the input origin and AxisX: the input itself and three
        /// more, each with AxisY = AxisX × previous AxisY, a quarter turn about X. For X = (1, 0,
        /// 0) and Y = (0, 1, 0), the new Y axes are (0, 0, 1), (0, −1, 0) and (0, 0, −1).
        /// </summary>
        List<CoordinateSystem> QuarterTurnSystems(CoordinateSystem coordinateSystem)
        {
            List<CoordinateSystem> systems = new List<CoordinateSystem>();
            systems.Add(coordinateSystem);
            for (int i = 0; i < 3; i++)
            {
                CoordinateSystem next = new CoordinateSystem();
                next.Origin = coordinateSystem.Origin;
                next.AxisX = coordinateSystem.AxisX;
                next.AxisY = new Vector(systems[i].AxisX.Cross(systems[i].AxisY));
                // next.AxisX is the input's AxisX object, so this Normalize also normalizes the
                // input's X axis.
                next.AxisX.Normalize();
                next.AxisY.Normalize();
                systems.Add(next);
            }
            return systems;
        }

        /// <summary>
        /// Each edge gives a plane spanned by the edge and a step of length along X. A system is
        /// kept when a 10000-long ray from startPoint along its AxisY crosses one of those planes,
        /// and systems is then replaced by the kept list.
        /// </summary>
        void FilterCoordinateSystems(Point startPoint, List<LineSegment> lines, ref List<CoordinateSystem> systems, double length)
        {
            List<CoordinateSystem> result = new List<CoordinateSystem>();
            foreach (LineSegment line in lines)
            {
                Point origin = new Point(line.Point1);
                Vector along = new Vector(line.Point2 - line.Point1);
                Vector across = new Vector(new Point(line.Point1.X + length, line.Point1.Y, line.Point1.Z) - line.Point1);
                GeometricPlane plane = new GeometricPlane(origin, along, across);
                foreach (CoordinateSystem system in systems)
                {
                    Vector axis = system.AxisY;
                    // axis is the system's own AxisY object, so Normalize leaves every tested
                    // system with a 10000-long Y axis.
                    axis.Normalize(10000);
                    if (Intersection.LineSegmentToPlane(new LineSegment(startPoint, startPoint + axis), plane) != null)
                    {
                        result.Add(system);
                    }
                }
            }
            systems = result;
        }

        /// <summary>
        /// Picks the box edge of beam nearest to referencePoint (nearest true) or farthest from it,
        /// measured to the infinite edge lines, and stores the other extreme in oppositeLine. It
        /// returns that edge and a point 100 above its start, optionally shifted by offset. On any
        /// error the tuple holds nulls.
        /// </summary>
        Tuple<LineSegment, Point> GetFaceLine(Point referencePoint, TS.Beam beam, bool nearest = true, double offset = 0)
        {
            LineSegment faceLine = null;
            Point upperPoint = null;
            List<LineSegment> lines = new List<LineSegment>();
            try
            {
                var mode = (FittingMode)connection.ConnectionType;
                workPlane.Add(beam);
                workPlane.Add(referencePoint);
                lines = Part1Line(beam);

                double[] distances = new double[lines.Count];
                foreach (LineSegment line in lines)
                {
                    distances[lines.IndexOf(line)] = Distance.PointToLine(referencePoint, new Line(line.Point1, line.Point2));
                }

                int minIndex = 0;
                int maxIndex = 0;
                int equalMinIndex = -1;
                int equalMaxIndex = -1;
                for (int i = 1; i < lines.Count; i++)
                {
                    if (Compare.LT(distances[i], distances[minIndex]))
                    {
                        minIndex = i;
                    }
                    // A later equal distance is remembered as a tie. When a new minimum is found,
                    // the tie index becomes that same index, so only a true tie leaves the two
                    // indices different.
                    if (Compare.EQ(distances[i], distances[minIndex]))
                    {
                        equalMinIndex = i;
                    }
                    if (Compare.GT(distances[i], distances[maxIndex]))
                    {
                        maxIndex = i;
                    }
                    if (Compare.EQ(distances[i], distances[maxIndex]))
                    {
                        equalMaxIndex = i;
                    }
                }

                if (nearest)
                {
                    // Of two equally near edges, the higher one by Point1.Z wins and is turned to
                    // run toward decreasing X. For the far face, the lower edge wins and runs
                    // toward increasing X.
                    if (equalMinIndex != -1 && minIndex != equalMinIndex && Compare.LT(lines[minIndex].Point1.Z, lines[equalMinIndex].Point1.Z))
                    {
                        minIndex = equalMinIndex;
                        if (Compare.LT(lines[minIndex].Point1.X, lines[minIndex].Point2.X))
                        {
                            lines[minIndex] = new LineSegment(lines[minIndex].Point2, lines[minIndex].Point1);
                        }
                    }
                    faceLine = lines[minIndex];
                    oppositeLine = lines[maxIndex];
                }
                else
                {
                    if (equalMaxIndex != -1 && maxIndex != equalMaxIndex && Compare.GT(lines[maxIndex].Point1.Z, lines[equalMaxIndex].Point1.Z))
                    {
                        maxIndex = equalMaxIndex;
                        if (Compare.GT(lines[maxIndex].Point1.X, lines[maxIndex].Point2.X))
                        {
                            lines[maxIndex] = new LineSegment(lines[maxIndex].Point2, lines[maxIndex].Point1);
                        }
                    }
                    faceLine = lines[maxIndex];
                    oppositeLine = lines[minIndex];
                }

                // upperPoint lies 100 above the face line's start, which gives callers a vertical
                // direction for the face plane.
                upperPoint = new Point(faceLine.Point1.X, faceLine.Point1.Y, faceLine.Point1.Z + 100);

                // A nonzero offset moves the face line and upperPoint together: along offsetVector
                // in some modes when it is set, and otherwise along local X or Y depending on mode
                // and nearest. For example, offset 6 with offsetVector (0, 1, 0) moves both by 6
                // along Y.
                if (!Compare.EQ(offset, 0))
                {
                    if (nearest)
                    {
                        if (mode == FittingMode.Dayali_Kesim_Alt || mode == FittingMode.Dayali_Kaynak_Ust)
                        {
                            if (offsetVector != null)
                            {
                                faceLine.Point1 += offsetVector * offset;
                                faceLine.Point2 += offsetVector * offset;
                                upperPoint += offsetVector * offset;
                            }
                            else
                            {
                                faceLine.Point1.X += offset;
                                faceLine.Point2.X += offset;
                                upperPoint.X += offset;
                            }
                        }
                        else if (offsetVector != null && (mode == FittingMode.Dayali_Kaynak_Ust || mode == FittingMode.Kaynak_Parca) || mode == FittingMode.Dayali_Kesim_Ust)
                        {
                            faceLine.Point1 += offsetVector * offset;
                            faceLine.Point2 += offsetVector * offset;
                            upperPoint += offsetVector * offset;
                        }
                        else
                        {
                            faceLine.Point1.Y += offset;
                            faceLine.Point2.Y += offset;
                            upperPoint.Y += offset;
                        }
                    }
                    else if (mode == FittingMode.Dayali_Kesim_Alt || mode == FittingMode.Kayna_Alt)
                    {
                        if (offsetVector != null)
                        {
                            faceLine.Point1 += offsetVector * offset;
                            faceLine.Point2 += offsetVector * offset;
                            upperPoint += offsetVector * offset;
                        }
                        else
                        {
                            faceLine.Point1.Y += offset;
                            faceLine.Point2.Y += offset;
                            upperPoint.Y += offset;
                        }
                    }
                    else
                    {
                        faceLine.Point1.X += offset;
                        faceLine.Point2.X += offset;
                        upperPoint.X += offset;
                    }
                }
            }
            catch (IndexOutOfRangeException indexException)
            {
                indexException.ToString();
            }
            catch (Exception exception)
            {
                exception.ToString();
            }

            return new Tuple<LineSegment, Point>(faceLine, upperPoint);
        }

        /// <summary>
        /// The origin is the second point and the axes run to the first and third points, so at
        /// least three points are needed; Convex_Hull_3D returns exactly three.
        /// </summary>
        Plane GetMiddlePlane(List<Point> points)
        {
            return new Plane() { Origin = points[1], AxisX = new Vector(points[0] - points[1]), AxisY = new Vector(points[2] - points[1]) };
        }

        /// <summary>
        /// Returns two edges: index 0 is the one whose midpoint is farthest from work_point, and
        /// index 1 the nearest; ties keep the earlier edge. TwoBeamRelation pairs index 0 with
        /// index 0 and 1 with 1.
        /// </summary>
        List<LineSegment> Look_line(List<LineSegment> i, Point work_point)
        {
            LineSegment get_line = new LineSegment();
            LineSegment get_refer_line = new LineSegment();
            double ijk = double.MaxValue;
            double farthest = double.MinValue;
            for (int a = 0; a < i.Count; a++)
            {
                Point middle_point = Geo.GetCenterPoint3D(i[a].Point1, i[a].Point2);

                double get_distance_to_ponit = Geo.GetDistanceBeetveenTwoPoints3D(work_point, middle_point);

                if (Compare.LT(get_distance_to_ponit, ijk))
                {
                    get_line = i[a];

                    ijk = get_distance_to_ponit;
                }
                if (Compare.GT(get_distance_to_ponit, farthest))
                {
                    get_refer_line = i[a];

                    farthest = get_distance_to_ponit;
                }
            }
            return new List<LineSegment> { get_refer_line, get_line };
        }

        /// <summary>
        /// Takes the four edges of the solid's bounding box at minimum X and keeps only the
        /// longest. For a Y extent of 300 and a Z extent of 150, the two 300-long edges at max Z
        /// and min Z remain; a square box keeps all four.
        /// </summary>
        List<LineSegment> GetEndFacePlateLineSegments(TS.Beam beam)
        {
            var solid = beam.GetSolid();

            var max = new Point(solid.MaximumPoint);
            var min = new Point(solid.MinimumPoint);

            var listLs = new List<LineSegment>
            {
                new LineSegment(new Point(min.X, max.Y, min.Z), new Point(min.X, max.Y, max.Z)),
                new LineSegment(new Point(min.X, max.Y, max.Z), new Point(min.X, min.Y, max.Z)),
                new LineSegment(new Point(min.X, min.Y, max.Z), new Point(min.X, min.Y, min.Z)),
                new LineSegment(new Point(min.X, min.Y, min.Z), new Point(min.X, max.Y, min.Z)),
            };

            var resultList = new List<LineSegment>();
            var maxT = 0.0;

            foreach (var lsTemp in listLs)
            {
                var tValue = Geo.GetDistanceBeetveenTwoPoints3D(lsTemp.Point1, lsTemp.Point2);
                if (Compare.GT(tValue, maxT))
                {
                    maxT = tValue;
                }
            }

            foreach (var ls in listLs)
            {
                if (Compare.EQ(Geo.GetDistanceBeetveenTwoPoints3D(ls.Point1, ls.Point2), maxT))
                {
                    resultList.Add(ls);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Returns three input points: those nearest the targets (maxX, maxY, maxZ), (minX, minY,
        /// maxZ) and (minX, minY, minZ), built from the coordinate ranges. The same point can be
        /// returned twice if it is nearest to two targets.
        /// </summary>
        List<Point> Convex_Hull_3D(List<Point> get_Points)
        {
            Point PointLt_1 = new Point();

            Point PointLt_2 = new Point();

            Point PointLt_3 = new Point();

            PointLt_1.X = get_Points.Select(a => a.X).Max();

            PointLt_1.Y = get_Points.Select(a => a.Y).Max();

            PointLt_1.Z = get_Points.Select(a => a.Z).Max();

            PointLt_2.X = get_Points.Select(a => a.X).Min();

            PointLt_2.Y = get_Points.Select(a => a.Y).Min();

            PointLt_2.Z = get_Points.Select(a => a.Z).Max();

            PointLt_3.X = get_Points.Select(a => a.X).Min();

            PointLt_3.Y = get_Points.Select(a => a.Y).Min();

            PointLt_3.Z = get_Points.Select(a => a.Z).Min();

            List<Point> workpoint_list = new List<Point>();
            workpoint_list.Add(Look_Point(PointLt_1, get_Points));
            workpoint_list.Add(Look_Point(PointLt_2, get_Points));
            workpoint_list.Add(Look_Point(PointLt_3, get_Points));

            return workpoint_list;
        }

        /// <summary>
        /// Only 1 selects chain intermittent; every other value, including negatives, gives
        /// continuous.
        /// </summary>
        BaseWeld.WeldIntermittentTypeEnum WeldIntermittentType(int weldTypeIndex)
        {
            var val = BaseWeld.WeldIntermittentTypeEnum.CONTINUOUS;

            if (weldTypeIndex == 1)
            {
                val = BaseWeld.WeldIntermittentTypeEnum.CHAIN_INTERMITTENT;
            }

            return val;
        }

        /// <summary>
        /// Indices 0 to 26 map to Tekla weld types, and anything else falls back to WELD_TYPE_NONE,
        /// the same as 0.
        /// </summary>
        BaseWeld.WeldTypeEnum WeldType(int weldTypeIndex)
        {
            var val = BaseWeld.WeldTypeEnum.WELD_TYPE_NONE;

            switch ((weldTypeIndex))
            {
                case 0:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_NONE;
                    break;
                case 1:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_FILLET;
                    break;
                case 2:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT;
                    break;
                case 3:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT;
                    break;
                case 4:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT;
                    break;
                case 5:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE;
                    break;
                case 6:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE;
                    break;
                case 7:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_U_GROOVE_SINGLE_U_BUTT;
                    break;
                case 8:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_J_GROOVE_J_BUTT;
                    break;
                case 9:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_FLARE_V_GROOVE;
                    break;
                case 10:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_FLARE_BEVEL_GROOVE;
                    break;
                case 11:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_EDGE_FLANGE;
                    break;
                case 12:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_CORNER_FLANGE;
                    break;
                case 13:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_PLUG;
                    break;
                case 14:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_BEVEL_BACKING;
                    break;
                case 15:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_SPOT;
                    break;
                case 16:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_SEAM;
                    break;
                case 17:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_SLOT;
                    break;
                case 18:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET;
                    break;
                case 19:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET;
                    break;
                case 20:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_MELT_THROUGH;
                    break;
                case 21:
                    val = BaseWeld.WeldTypeEnum.STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT;
                    break;
                case 22:
                    val = BaseWeld.WeldTypeEnum.STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT;
                    break;
                case 23:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_EDGE;
                    break;
                case 24:
                    val = BaseWeld.WeldTypeEnum.ISO_SURFACING;
                    break;
                case 25:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_FOLD;
                    break;
                case 26:
                    val = BaseWeld.WeldTypeEnum.WELD_TYPE_INCLINED;
                    break;
                default:
                    break;
            }

            return val;
        }

        /// <summary>
        /// An angle counts as not skewed when it lies within 5° of 0, 90, 180 or 270, or in 355 to
        /// 360; 92 gives false. Values outside 0 to 360 are skewed: TOP with offset 280 gives 370,
        /// which matches no band.
        /// </summary>
        bool IsSkewAngle(double angle)
        {
            bool result = true;
            if (Compare.GE(angle, 355) && Compare.LE(angle, 360))
            {
                result = false;
            }

            angle = angle == 360 ? 0 : angle;
            if (Compare.GE(angle, 0) && Compare.LE(angle, 5))
            {
                result = false;
            }
            else if (Compare.GE(angle, 265) && Compare.LE(angle, 275))
            {
                result = false;
            }
            else if (Compare.GE(angle, 175) && Compare.LE(angle, 185))
            {
                result = false;
            }
            else if (Compare.GE(angle, 85) && Compare.LE(angle, 95))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the same segment as GetLineConveFace2, with the side value dropped.
        /// </summary>
        LineSegment GetLineConveFace1(TS.Beam beam, TS.Beam otherBeam)
        {
            int side;
            return GetLineConveFace2(beam, otherBeam, out side);
        }

        /// <summary>
        /// Builds a segment on otherBeam's centre line, not on beam's. It starts at the otherBeam
        /// end farther from where beam's line crosses it and runs toward the crossing for the
        /// distance to it. side is 0 for an end joint. It is 1 (start farther) or 2 (end farther)
        /// when both distances are within tolerance, and then the whole line is returned from that
        /// far end. Parallel lines give the whole line with side 0, and any error gives null.
        /// </summary>
        LineSegment GetLineConveFace2(TS.Beam beam, TS.Beam otherBeam, out int side)
        {
            LineSegment result = null;
            side = 0;
            try
            {
                ArrayList beamCenterLine = beam.GetCenterLine(false);
                ArrayList otherCenterLine = otherBeam.GetCenterLine(false);
                Line beamLine = new Line((Point)beamCenterLine[0], (Point)beamCenterLine[1]);
                Point[] otherPoints = new Point[] { new Point((Point)otherCenterLine[0]), new Point((Point)otherCenterLine[1]) };

                LineSegment crossing = Intersection.LineToLine(beamLine, new Line(otherPoints[0], otherPoints[1]));
                if (crossing == null)
                {
                    result = new LineSegment(otherPoints[0], otherPoints[1]);
                }
                else
                {
                    double startDistance = Distance.PointToPoint(otherPoints[0], crossing.Point1);
                    double endDistance = Distance.PointToPoint(otherPoints[1], crossing.Point1);
                    Vector direction = new Vector(otherPoints[1] - otherPoints[0]);
                    direction.Normalize();
                    // tolerance is (start + end) / 13.33, about 7.5% of the summed distances. For
                    // a 4000 line crossed at 2100 and 1900, it is about 300, and 1900 lies in 1800
                    // to 2400, so side = 1. At 3000 and 1000, the joint stays an end joint.
                    double tolerance = (startDistance + endDistance) / 26.66 * 2;

                    if (Compare.GE(startDistance, endDistance))
                    {
                        result = new LineSegment(otherPoints[0], otherPoints[0] + direction * startDistance);
                        if (Compare.GE(endDistance, startDistance - tolerance) && Compare.LE(endDistance, startDistance + tolerance))
                        {
                            side = 1;
                            result = new LineSegment(otherPoints[0], otherPoints[1]);
                        }
                    }
                    else
                    {
                        result = new LineSegment(otherPoints[1], otherPoints[1] - direction * endDistance);
                        if (Compare.GE(endDistance, startDistance - tolerance) && Compare.LE(endDistance, startDistance + tolerance))
                        {
                            side = 2;
                            result = new LineSegment(otherPoints[1], otherPoints[0]);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns true only if the two centre lines intersect and both fittings were inserted. In
        /// that case each beam gets a fitting at the shared end plane, and the two fittings are Gap
        /// apart.
        /// </summary>
        bool TwoBeamRelation()
        {
            // look_line puts Point1 at the end farther from the other beam's midpoint, so each
            // vector below points from the end nearer the joint to the far end.
            var p = Geo.GetCenterPoint3D(connection.SecondaryBeam.StartPoint, connection.SecondaryBeam.EndPoint);
            LineSegment listLS = look_line(connection.PrimaryBeam.GetCenterLine(false), p);
            var mm = Geo.GetCenterPoint3D(connection.PrimaryBeam.StartPoint, connection.PrimaryBeam.EndPoint);
            LineSegment ll = look_line(connection.SecondaryBeam.GetCenterLine(false), mm);
            var _user_vector = new Vector(listLS.Point1 - listLS.Point2);
            var _base_vector = new Vector(ll.Point1 - ll.Point2);
            LineSegment inter = Intersection.LineToLine(new Line(listLS), new Line(ll));
            if (inter != null)
            {
                try
                {
                    SetPlane CParts1 = new SetPlane(connection.Model);
                    CParts1.Add(listLS, ll, inter);
                    CParts1.Add(mm, p);
                    // The plane begins at the origin with axes along the two beam directions;
                    // inter and both midpoints are added first.
                    CParts1.Begin(new Point(), _user_vector, _base_vector);

                    var _part1 = Part1Line(connection.PrimaryBeam);
                    var _part2 = Part1Line(connection.SecondaryBeam);

                    // The sum of the two directions points between the beams. It is scaled to the
                    // smaller rounded half-length, so a 4000 beam and a 3000 beam give 1500.
                    Vector _get_vector = new Vector(_user_vector + _base_vector);
                    var _inter_vector_length_1 = Math.Round(Geo.GetDistanceBeetveenTwoPoints3D(listLS.Point1, listLS.Point2) / 2);
                    var _inter_vector_length_2 = Math.Round(Geo.GetDistanceBeetveenTwoPoints3D(ll.Point1, ll.Point2) / 2);

                    if (Compare.LE(_inter_vector_length_1, _inter_vector_length_2))
                    {
                        _get_vector.Normalize(_inter_vector_length_1);
                    }
                    else
                    {
                        _get_vector.Normalize(_inter_vector_length_2);
                    }

                    Point _cutting_interver_point = new Point(Geo.GetCenterPoint3D(inter.Point1, inter.Point2) + _get_vector);

                    // For each beam, Look_line picks the box edges whose midpoints are farthest
                    // from and nearest to this probe point.
                    var listLS_lt_cp = Look_line(_part1, _cutting_interver_point);
                    var listLS_lu_line = Look_line(_part2, _cutting_interver_point);

                    // The far edges of the two beams meet at the plane origin, and the near edges
                    // give the AxisX direction. If either pair has no crossing, .Point1 throws,
                    // the catch sets inter to null, and CutPart falls back to cutPart1.
                    var _intersection_line_1 = Intersection.LineToLine(new Line(listLS_lt_cp[0]), new Line(listLS_lu_line[0]));
                    var _intersection_line_2 = Intersection.LineToLine(new Line(listLS_lt_cp[1]), new Line(listLS_lu_line[1]));

                    // AxisY is a vertical 100 step, so the shared plane is vertical.
                    var _extend_point = new Point(_intersection_line_1.Point1);
                    _extend_point.Z += 100;

                    Plane _cutting_planle_1 = new Plane()
                    {
                        Origin = _intersection_line_1.Point1,
                        AxisX = new Vector(_intersection_line_2.Point1 - _intersection_line_1.Point1),
                        AxisY = new Vector(_extend_point - _intersection_line_1.Point1)
                    };

                    // The shift is perpendicular to the joint line in the XY plane, half the gap
                    // each way. For example, Gap = 10 puts PrimaryBeam's fitting 5 to one side and SecondaryBeam's
                    // fitting 5 to the other.
                    Vector _offset_y = VectorExtensions.SetLength(new Vector(_cutting_planle_1.AxisX.Cross(new Vector(0, 0, 1))), connection.Gap / 2);
                    _cutting_planle_1.Origin += _offset_y;

                    Fitting _first_cutting = new Fitting() { Plane = _cutting_planle_1 };
                    _first_cutting.Father = connection.PrimaryBeam;
                    _first_cutting.Insert();

                    // The same Fitting object is reused: it is moved to the opposite side and
                    // inserted again, this time under SecondaryBeam.
                    _cutting_planle_1.Origin -= _offset_y * 2;
                    _first_cutting.Plane = _cutting_planle_1;

                    _first_cutting.Father = connection.SecondaryBeam;
                    _first_cutting.Insert();

                    CParts1.End();
                }
                catch
                {
                    inter = null;
                }
            }

            return inter != null;
        }

        /// <summary>
        /// Orders the two centre-line ends so that Point1 is the one farther from work_point; a tie
        /// keeps the start as Point1.
        /// </summary>
        LineSegment look_line(ArrayList centerLine, Point work_point)
        {
            LineSegment result = new LineSegment();
            double startDistance = Geo.GetDistanceBeetveenTwoPoints3D((Point)centerLine[0], work_point);
            double endDistance = Geo.GetDistanceBeetveenTwoPoints3D((Point)centerLine[1], work_point);
            if (Compare.GE(startDistance, endDistance))
            {
                result.Point1 = (Point)centerLine[0];
                result.Point2 = (Point)centerLine[1];
            }
            else
            {
                result.Point1 = (Point)centerLine[1];
                result.Point2 = (Point)centerLine[0];
            }
            return result;
        }

        /// <summary>
        /// In beam's coordinate system, takes otherBeam's direction from its end nearer the origin
        /// to its other end. Among the four quarter turns of the default system, it picks the one
        /// whose Y axis has the smallest Geo.GetAngle3D with that direction. The chosen axis points
        /// are added to setPlane before End, and the result is built from them.
        /// </summary>
        CoordinateSystem GetWorkCoordinateSystem(TS.Beam beam, TS.Beam otherBeam)
        {
            Point origin = new Point(0, 0, 0);
            SetPlane setPlane = new SetPlane(connection.Model);
            setPlane.Add(origin);
            setPlane.Add(beam, otherBeam);
            setPlane.Begin(beam.GetCoordinateSystem());

            double startDistance = Distance.PointToPoint(origin, otherBeam.StartPoint);
            Vector direction;
            if (Compare.LT(Distance.PointToPoint(origin, otherBeam.EndPoint), startDistance))
            {
                direction = new Vector(otherBeam.StartPoint - otherBeam.EndPoint);
                direction.Normalize();
            }
            else
            {
                direction = new Vector(otherBeam.EndPoint - otherBeam.StartPoint);
                direction.Normalize();
            }

            List<CoordinateSystem> systems = QuarterTurnSystems(new CoordinateSystem());
            Point originPoint = new Point();
            Point axisXPoint = new Point();
            Point axisYPoint = new Point();
            double minAngle = double.MaxValue;
            foreach (CoordinateSystem system in systems)
            {
                // For direction (0.2, −0.9, 0.1), the system with Y = (0, −1, 0) has the smallest
                // angle and wins.
                double angle = Geo.GetAngle3D(origin, new Point(origin + direction), new Point(origin + system.AxisY));
                if (Compare.LT(angle, minAngle))
                {
                    minAngle = angle;
                    originPoint = system.Origin;
                    axisXPoint = new Point(system.Origin + system.AxisX);
                    axisYPoint = new Point(system.Origin + system.AxisY);
                }
            }

            setPlane.Add(originPoint, axisXPoint, axisYPoint);
            setPlane.End();

            // The axes are read from the points after End. BeamModif begins its plane with this
            // system's AxisY as X and its AxisX as Y.
            return new CoordinateSystem(origin, new Vector(axisXPoint - originPoint), new Vector(axisYPoint - originPoint));
        }

        /// <summary>
        /// Main flow. It chooses which beam is a and which is c, sets up a work plane along the
        /// first line, runs the mode-specific cuts, and then joins the parts. Modes 1, 2 and 4 work
        /// with the roles swapped and in a plane oriented along SecondaryBeam.
        /// </summary>
        void BeamModif()
        {
            TS.Beam a = connection.PrimaryBeam;
            TS.Beam c = connection.SecondaryBeam;
            SetPlane d = new SetPlane(connection.Model);
            var mode = (FittingMode)connection.ConnectionType;

            // These three modes swap roles, so a is SecondaryBeam and c is PrimaryBeam, and they
            // begin plane d from GetWorkCoordinateSystem before any other plane.
            if (mode == FittingMode.Dayali_Kaynak_Ust || mode == FittingMode.Dayali_Kesim_Ust || mode == FittingMode.Dayali_Kesim_Alt)
            {
                a = connection.SecondaryBeam;
                c = connection.PrimaryBeam;
                CoordinateSystem workSystem = GetWorkCoordinateSystem(a, c);
                // first* and second* are assigned only further down, so here they are null unless
                // BeamModif already ran on this object; only the ones that are set are added to d.
                if (firstStart != null)
                {
                    d.Add(firstStart);
                }
                if (firstEnd != null)
                {
                    d.Add(firstEnd);
                }
                if (secondStart != null)
                {
                    d.Add(secondStart);
                }
                if (secondEnd != null)
                {
                    d.Add(secondEnd);
                }
                d.Add(a, c);
                d.Begin(workSystem.Origin, workSystem.AxisY, workSystem.AxisX);
            }

            Point origin = new Point(0, 0, 0);
            // Each GetLineConveFace1 segment lies on its second argument, so firstLine runs along
            // a and secondLine along c, each starting at the end farther from the crossing.
            LineSegment secondLine = GetLineConveFace1(a, c);
            LineSegment firstLine = GetLineConveFace1(c, a);
            firstStart = firstLine.Point1;
            firstEnd = firstLine.Point2;
            secondStart = secondLine.Point1;
            secondEnd = secondLine.Point2;

            SetPlane alignPlane = new SetPlane(connection.Model);
            Vector direction = new Vector(firstEnd - firstStart);
            bool aligned = false;
            // The align plane is begun only when firstLine has an X or Z component after rounding
            // to 0.01; a line already along Y skips it. Its X axis is (1000, 0, 0) in the current
            // coordinates, and its Y runs along firstLine.
            if (Compare.NZ(Math.Round(direction.X, 2)) || Compare.NZ(Math.Round(direction.Z, 2)))
            {
                alignPlane.Add(direction, firstStart, firstEnd, secondStart, secondEnd);
                alignPlane.Add(a, c);
                alignPlane.Begin(origin, new Vector(1000, 0, 0), direction);
                aligned = true;
            }

            // After any alignment, each pair is reordered so that Start is the end nearer the
            // origin.
            double startDistance = Distance.PointToPoint(origin, firstStart);
            if (Compare.LT(Distance.PointToPoint(origin, firstEnd), startDistance))
            {
                firstStart = firstLine.Point2;
                firstEnd = firstLine.Point1;
            }
            startDistance = Distance.PointToPoint(origin, secondStart);
            if (Compare.LT(Distance.PointToPoint(origin, secondEnd), startDistance))
            {
                secondStart = secondLine.Point2;
                secondEnd = secondLine.Point1;
            }

            workPlane = new SetPlane(connection.Model);
            workPlane.Add(firstStart, firstEnd, secondStart, secondEnd);
            workPlane.Add(a, c);
            direction = new Vector(firstEnd - firstStart);

            // yGap, zGap and xGap are the extents of c's segment along each axis. Together with
            // firstLine's dominant component, they choose axisY by swapping or negating components
            // of direction. For example, direction (4000, 0, 0) with yGap 3000 and zGap 0 gives
            // axisY (0, 4000, 0).
            double yGap = Distance.PointToPoint(new Point(0, secondEnd.Y, 0), new Point(0, secondStart.Y, 0));
            double zGap = Distance.PointToPoint(new Point(0, 0, secondEnd.Z), new Point(0, 0, secondStart.Z));
            double xGap = Distance.PointToPoint(new Point(secondEnd.X, 0, 0), new Point(secondStart.X, 0, 0));
            double absX = Math.Abs(direction.X);
            double absY = Math.Abs(direction.Y);
            double absZ = Math.Abs(direction.Z);

            Vector axisY;
            if (Compare.GT(absX, absY) && Compare.GT(absX, absZ))
            {
                if (Compare.GT(yGap, zGap))
                {
                    axisY = new Vector(-direction.Y, direction.X, direction.Z);
                }
                else
                {
                    axisY = new Vector(direction.Z, direction.Y, direction.X);
                }
            }
            else if (Compare.GT(absZ, absY) && Compare.GT(absZ, absX))
            {
                if (Compare.GT(yGap, xGap))
                {
                    axisY = new Vector(direction.X, direction.Z, direction.Y);
                }
                else
                {
                    axisY = new Vector(direction.Z, direction.Y, direction.X);
                }
            }
            else if (Compare.GT(zGap, xGap))
            {
                axisY = new Vector(direction.X, direction.Z, direction.Y);
            }
            else if (Compare.LT(secondEnd.X, origin.X))
            {
                int sign = 1;
                if (Compare.LT(direction.Y, 0))
                {
                    sign = -1;
                }
                axisY = new Vector(direction.Y * sign, direction.X, direction.Z);
            }
            else
            {
                axisY = new Vector(Math.Abs(direction.Y), direction.X, direction.Z);
            }

            // With FittingType == 0, a beam rotated off the 90° steps and skewed more than 5° against the
            // other beam takes its axis from its own rotated profile instead.
            if (connection.FittingType == 0)
            {
                if (mode == FittingMode.Kaynak_Parca || mode == FittingMode.Dayali_Kaynak_Ust || mode == FittingMode.Dayali_Kesim_Ust || mode == FittingMode.Dayali_Kesim_Alt)
                {
                    if (IsRotated(a) && IsAngled(a, c))
                    {
                        axisY = GetRotatedAxis(a, c);
                    }
                }
            }

            // firstLine becomes local X from firstStart, and every mode handler runs inside this
            // plane.
            workPlane.Begin(firstStart, direction, axisY);
            switch (mode)
            {
                case FittingMode.Kesim_Parca:
                    CutPart();
                    break;
                case FittingMode.Dayali_Kesim_Ust:
                    ButtCutTop();
                    break;
                case FittingMode.Dayali_Kesim_Alt:
                    ButtCutBottom();
                    break;
                case FittingMode.Kaynak_Parca:
                    WeldPart();
                    break;
                case FittingMode.Dayali_Kaynak_Ust:
                    ButtWeldTop();
                    break;
                case FittingMode.Kayna_Ust:
                    WeldTop();
                    break;
                case FittingMode.Dayali_Kaynak_Alt:
                    ButtWeldBottom();
                    break;
                case FittingMode.Kayna_Alt:
                    WeldBottom();
                    break;
            }
            // JoinBeams runs after all cuts, still inside workPlane.
            JoinBeams(a, c);
            // Planes are ended in reverse order of Begin: workPlane first, then the align plane,
            // then d.
            workPlane.End();
            if (aligned)
            {
                alignPlane.End();
            }

            if (mode == FittingMode.Dayali_Kaynak_Ust || mode == FittingMode.Dayali_Kesim_Ust || mode == FittingMode.Dayali_Kesim_Alt)
            {
                // d's points and objects are removed before it ends.
                d.RemoveAllPoints();
                d.RemoveAllModelObjects();
                d.End();
            }
        }

        /// <summary>
        /// Uses reference identity, so only the exact PrimaryBeam instance gets PrimaryPartFit; every other beam gets
        /// SecondaryPartFit.
        /// </summary>
        int getCutPlateOffSet(TS.Beam beam)
        {
            if (ReferenceEquals(beam, connection.PrimaryBeam))
            {
                return connection.PrimaryPartFit;
            }
            return connection.SecondaryPartFit;
        }

        /// <summary>
        /// Returns the four long edges of beam's solid bounding box, built in the beam's own
        /// coordinate system, each running from min X to max X. Edge 0 is at max Y/min Z, 1 at max
        /// Y/max Z, 2 at min Y/max Z and 3 at min Y/min Z. Neighbouring indices share a face, while
        /// 0/2 and 1/3 are diagonal, and callers index by these positions.
        /// </summary>
        List<LineSegment> Part1Line(TS.Beam beam)
        {
            SetPlane setPlane = new SetPlane(connection.Model);
            List<LineSegment> lines = new List<LineSegment>();
            try
            {
                setPlane.Add(beam);
                setPlane.Begin(beam.GetCoordinateSystem());
                Solid solid = beam.GetSolid();

                lines.Add(new LineSegment(new Point(solid.MinimumPoint.X, solid.MaximumPoint.Y, solid.MinimumPoint.Z), new Point(solid.MaximumPoint.X, solid.MaximumPoint.Y, solid.MinimumPoint.Z)));
                setPlane.Add(lines[lines.Count - 1].Point1, lines[lines.Count - 1].Point2);
                lines.Add(new LineSegment(new Point(solid.MinimumPoint.X, solid.MaximumPoint.Y, solid.MaximumPoint.Z), new Point(solid.MaximumPoint.X, solid.MaximumPoint.Y, solid.MaximumPoint.Z)));
                setPlane.Add(lines[lines.Count - 1].Point1, lines[lines.Count - 1].Point2);
                lines.Add(new LineSegment(new Point(solid.MinimumPoint.X, solid.MinimumPoint.Y, solid.MaximumPoint.Z), new Point(solid.MaximumPoint.X, solid.MinimumPoint.Y, solid.MaximumPoint.Z)));
                setPlane.Add(lines[lines.Count - 1].Point1, lines[lines.Count - 1].Point2);
                lines.Add(new LineSegment(new Point(solid.MinimumPoint.X, solid.MinimumPoint.Y, solid.MinimumPoint.Z), new Point(solid.MaximumPoint.X, solid.MinimumPoint.Y, solid.MinimumPoint.Z)));
                setPlane.Add(lines[lines.Count - 1].Point1, lines[lines.Count - 1].Point2);

                setPlane.End();
            }
            catch (IndexOutOfRangeException indexException)
            {
                indexException.ToString();
            }
            catch (Exception exception)
            {
                exception.ToString();
            }
            // On an exception, the list may hold fewer than four edges.
            return lines;
        }

        /// <summary>
        /// In beam's own system, finds which of local ±Y and ±Z lies nearest otherBeam's centre and
        /// takes a point 100 along it. It returns true when Geo.GetAngle2D of the origin,
        /// otherBeam's far end and that point exceeds 5°.
        /// </summary>
        bool IsAngled(TS.Beam beam, TS.Beam otherBeam)
        {
            bool result = false;
            SetPlane setPlane = new SetPlane(connection.Model);
            setPlane.Add(beam, otherBeam);
            setPlane.Begin(beam.GetCoordinateSystem());

            Point origin = new Point(0, 0, 0);
            Point sidePoint = new Point();
            Vector up = new Vector(0, 10, 0);
            Vector down = new Vector(0, -10, 0);
            Vector front = new Vector(0, 0, 10);
            Vector back = new Vector(0, 0, -10);
            LineSegment beamLine = new LineSegment(beam.StartPoint, beam.EndPoint);
            LineSegment otherLine = new LineSegment(otherBeam.StartPoint, otherBeam.EndPoint);
            // farPoint is the otherBeam end farther from the closest point on beam's line.
            Point[] closestPoints = Geo.GetClosestPointsBetweenTwoLineSegments3D(beamLine, otherLine, false);
            double startDistance = Geo.GetDistanceBeetveenTwoPoints3D(closestPoints[0], otherBeam.StartPoint);
            double endDistance = Geo.GetDistanceBeetveenTwoPoints3D(closestPoints[0], otherBeam.EndPoint);
            Point farPoint = Compare.LT(startDistance, endDistance) ? otherBeam.EndPoint : otherBeam.StartPoint;
            Point otherCenter = Geo.GetCenterPoint3D(otherBeam.StartPoint, otherBeam.EndPoint);

            double upDistance = Geo.GetDistanceBeetveenTwoPoints3D(otherCenter, origin + up);
            double downDistance = Geo.GetDistanceBeetveenTwoPoints3D(otherCenter, origin + down);
            double frontDistance = Geo.GetDistanceBeetveenTwoPoints3D(otherCenter, origin + front);
            double backDistance = Geo.GetDistanceBeetveenTwoPoints3D(otherCenter, origin + back);
            double minDistance = Math.Min(Math.Min(upDistance, downDistance), Math.Min(frontDistance, backDistance));

            // Ties go to up, then down, front and back, since the checks run in that order.
            if (minDistance == upDistance)
            {
                sidePoint = new Point(0, 100, 0);
            }
            else if (minDistance == downDistance)
            {
                sidePoint = new Point(0, -100, 0);
            }
            else if (minDistance == frontDistance)
            {
                sidePoint = new Point(0, 0, 100);
            }
            else if (minDistance == backDistance)
            {
                sidePoint = new Point(0, 0, -100);
            }

            // sidePlane's X and Y are the default system's Y axis and its normal Z, so the 2D
            // angle is taken in beam's local Y-Z cross-section.
            CoordinateSystem localSystem = new CoordinateSystem();
            Vector normal = localSystem.AxisX.Cross(localSystem.AxisY);
            SetPlane sidePlane = new SetPlane(connection.Model);
            sidePlane.Add(origin, farPoint, sidePoint);
            sidePlane.Begin(localSystem.Origin, localSystem.AxisY, normal);
            if (Compare.GT(Geo.GetAngle2D(origin, farPoint, sidePoint) * Constants.RAD_TO_DEG, 5))
            {
                result = true;
            }
            sidePlane.End();
            setPlane.End();

            return result;
        }

        /// <summary>
        /// Returns [farther end, nearer end] of beam's centre line relative to point, with a tie
        /// putting the start first. A null point leaves both entries null.
        /// </summary>
        Point[] getXYZCode(Point point, TS.Beam beam)
        {
            Point[] result = new Point[2];
            ArrayList centerLine = beam.GetCenterLine(false);
            Point startPoint = new Point((Point)centerLine[0]);
            Point endPoint = new Point((Point)centerLine[1]);
            if (point != null)
            {
                double startDistance = Geo.GetDistanceBeetveenTwoPoints3D(startPoint, point);
                double endDistance = Geo.GetDistanceBeetveenTwoPoints3D(endPoint, point);
                if (Compare.GE(startDistance, endDistance))
                {
                    result[0] = startPoint;
                    result[1] = endPoint;
                }
                else
                {
                    result[0] = endPoint;
                    result[1] = startPoint;
                }
            }
            return result;
        }
    }
}
