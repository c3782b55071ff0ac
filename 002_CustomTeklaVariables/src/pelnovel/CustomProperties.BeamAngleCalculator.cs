/*
 * Derives cut angles and cut depths for a part from its fitting, cut plane and boolean children.
 * CalculateBeamAngles resets every output first. For each such child it builds the cut's
 * coordinate system and skips the child unless the unit normal's X passes Compare.NZ. Inside a
 * SetPlane on that system it then calls GetSide, CalculateDepths and CalculateAngles in that
 * order. Side 1 fills the Start/End angles and BottomDepth/OtherDepth, and side 2 fills the
 * Left/Right angles and TopDepth/SideDepth. CalculateAngles reads the depths CalculateDepths has
 * just written, and two ref flags carried across cuts let only the first cut on a side also fill
 * the opposite end.
 */
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Polygon = Tekla.Structures.Model.Polygon;

namespace pelnovel
{
    public static partial class CustomProperties
    {
        /// <summary>
        /// Results live in the properties below; each CalculateBeamAngles call overwrites them, so
        /// one instance holds one part's results at a time.
        /// </summary>
        internal class BeamAngleCalculator
        {
            /// <summary>
            /// Side codes that GetSide returns; GetOrientation compares against these constants,
            /// while CalculateDepths and CalculateAngles test the literals 1 and 2, so the values
            /// have to stay 1 and 2.
            /// </summary>
            private const int FirstSide = 1;
            private const int SecondSide = 2;
            /// <summary>
            /// Each flag records that its depth was taken directly from a cut rather than as the
            /// remaining height beside another cut. Once a flag is set, a later cut may replace
            /// that depth as a complement only while it still passes Compare.EQ with the full
            /// height. All four are reset on each CalculateBeamAngles call.
            /// </summary>
            private bool topDepthSet, bottomDepthSet, sideDepthSet, otherDepthSet;
            /// <summary>
            /// Written only by side 2 cuts; each Bottom value is 180 minus the Top value on the
            /// same side, e.g. TopLeftAngle 75 gives BottomLeftAngle 105.
            /// </summary>
            public double TopLeftAngle { get; private set; }
            public double TopRightAngle { get; private set; }
            public double TopLeftSkew { get; private set; }
            public double TopRightSkew { get; private set; }
            public double BottomLeftAngle { get; private set; }
            public double BottomRightAngle { get; private set; }
            public double BottomLeftSkew { get; private set; }
            public double BottomRightSkew { get; private set; }
            /// <summary>
            /// Written only by side 1 cuts; each Complement value is 180 minus its partner, e.g.
            /// StartAngle 120 gives StartComplementAngle 60.
            /// </summary>
            public double StartAngle { get; private set; }
            public double EndAngle { get; private set; }
            public double StartSkew { get; private set; }
            public double EndSkew { get; private set; }
            public double StartComplementAngle { get; private set; }
            public double EndComplementAngle { get; private set; }
            public double StartComplementSkew { get; private set; }
            public double EndComplementSkew { get; private set; }
            /// <summary>
            /// Depths along the part's Z: side 2 writes TopDepth and SideDepth, side 1 writes
            /// BottomDepth and OtherDepth, and within each pair one is the cut's Z span and the
            /// other the height left over.
            /// </summary>
            public double TopDepth { get; private set; }
            public double BottomDepth { get; private set; }
            public double SideDepth { get; private set; }
            public double OtherDepth { get; private set; }
            /// <summary>
            /// All angles are reset to 90 and the depths to the full height (Top, Bottom) or zero
            /// (Side, Other), so a part without a qualifying child reports 90 degrees and undivided
            /// depths.
            /// </summary>
            public void CalculateBeamAngles(Part part)
            {
                StartAngle = 90; StartSkew = 90; StartComplementAngle = 90;
                StartComplementSkew = 90; EndAngle = 90; EndSkew = 90; EndComplementAngle = 90; EndComplementSkew = 90;
                TopLeftAngle = 90; TopLeftSkew = 90; BottomLeftAngle = 90; BottomLeftSkew = 90; TopRightAngle = 90; TopRightSkew = 90; BottomRightAngle = 90; BottomRightSkew = 90;
                topDepthSet = false; bottomDepthSet = false; sideDepthSet = false; otherDepthSet = false;
                // The part-plane pair opens first and closes last; each qualifying cut opens and
                // closes its own nested pair inside it.
                SetPlane partPlane = new SetPlane(new Model());
                partPlane.Begin(part.GetCoordinateSystem());
                // max and min bound the finished solid and feed the depth step; rawMax and rawMin
                // below bound the RAW solid and feed the angle step.
                Solid solid = part.GetSolid();
                Point max = new Point(solid.MaximumPoint);
                Point min = new Point(solid.MinimumPoint);
                TopDepth = max.Z - min.Z; BottomDepth = max.Z - min.Z;
                SideDepth = 0; OtherDepth = 0;
                ModelObjectEnumerator children = part.GetChildren();
                children.GetSize();
                Solid rawSolid = part.GetSolid(Solid.SolidCreationTypeEnum.RAW);
                Point rawMax = rawSolid.MaximumPoint;
                Point rawMin = rawSolid.MinimumPoint;
                // Kept across loop passes and handed by ref to CalculateAngles, which sets them
                // after the first cut on each side.
                bool secondSideFound = false; bool firstSideFound = false;
                while (children.MoveNext())
                {
                    ModelObject child = children.Current;
                    // Any other child type is skipped before a cut system is built.
                    if (!(child is Fitting) && !(child is CutPlane) && !(child is BooleanPart)) continue;
                    CoordinateSystem cutSystem;
                    // Exact type tests: a child that passed the is-check but is not exactly
                    // Fitting or CutPlane takes the last branch.
                    if (child.GetType() == typeof(Fitting))
                    {
                        Fitting fitting = child as Fitting;
                        cutSystem = new CoordinateSystem(fitting.Plane.Origin, fitting.Plane.AxisX, fitting.Plane.AxisY);
                    }
                    else if (child.GetType() == typeof(CutPlane))
                    {
                        CutPlane cutPlane = child as CutPlane;
                        cutSystem = new CoordinateSystem(cutPlane.Plane.Origin, cutPlane.Plane.AxisX, cutPlane.Plane.AxisY);
                    }
                    else
                    {
                        // For a boolean child the plane comes from the part's own faces, not from
                        // the boolean object: if SelectOuterPolygons leaves exactly one face, its
                        // first three points give the system, otherwise a default CoordinateSystem
                        // is used.
                        ProfileExtractor extractor = new ProfileExtractor();
                        List<Polygon> faces = extractor.ConvertFacesToPolygons(solid.GetFaceEnumerator());
                        List<Polygon> outerFaces = extractor.SelectOuterPolygons(faces, part);
                        if (outerFaces.Count == 1)
                        {
                            cutSystem = extractor.GetPolygonCoordinateSystem(outerFaces[0]);
                        }
                        else
                        {
                            cutSystem = new CoordinateSystem();
                        }
                    }
                    GeometricPlane cutGeometricPlane = new GeometricPlane(cutSystem);
                    cutGeometricPlane.Normal.Normalize();
                    // The normal is normalised first so the Compare.NZ test on its X component
                    // works on a unit vector; children failing it reach neither the depth nor the
                    // angle step.
                    if (!Compare.NZ(cutGeometricPlane.Normal.X)) continue;
                    SetPlane cutSetPlane = new SetPlane(new Model());
                    // Both bounding boxes are registered with this cut's SetPlane before Begin,
                    // and End runs after both calculations, so the pair brackets GetSide,
                    // CalculateDepths and CalculateAngles.
                    cutSetPlane.Add(rawMax, rawMin, max, min);
                    cutSetPlane.Begin(cutSystem);
                    // Order matters: CalculateDepths updates the depths that CalculateAngles then
                    // compares with the height when deciding whether to copy an angle to the other
                    // end.
                    int side = GetSide(part);
                    CalculateDepths(part, side, max, min);
                    CalculateAngles(part, side, rawMax, rawMin, ref secondSideFound, ref firstSideFound);
                    cutSetPlane.End();
                }
                partPlane.End();
            }
            /// <summary>
            /// Intersects the cut plane with the side planes y = min.Y and y = max.Y, takes the Z
            /// span of each crossing line within the bounding box, and stores the smaller span as a
            /// depth for the given side.
            /// </summary>
            private void CalculateDepths(Part part, int side, Point max, Point min)
            {
                // These points, 100 apart on X and Y, are registered with min and max before
                // Begin; the GeometricPlane built from them below serves as the cut plane.
                Point origin = new Point(); Point xPoint = new Point(100, 0, 0); Point yPoint = new Point(0, 100, 0);
                SetPlane setPlane = new SetPlane(new Model());
                Point[] points = { origin, xPoint, yPoint, min, max };
                setPlane.Add(points);
                setPlane.Begin(part.GetCoordinateSystem());
                Vector planeAxisX = new Vector(xPoint - origin);
                Vector planeAxisY = new Vector(yPoint - origin);
                GeometricPlane cutPlane = new GeometricPlane(origin, planeAxisX, planeAxisY);
                cutPlane.Normal.Normalize(1);
                Point first = null, second = null;
                Vector xAxis = new Vector(100, 0, 0); Vector yAxis = new Vector(0, 100, 0); Vector zAxis = new Vector(0, 0, 100);
                // Spanned by X and Z, these planes have Y normals: they are y = max.Y and y =
                // min.Y. Intersection.PlaneToPlane returns null for a parallel pair, and a null
                // minLine skips the depth step entirely.
                GeometricPlane maxSidePlane = new GeometricPlane(max, xAxis, zAxis);
                GeometricPlane minSidePlane = new GeometricPlane(min, xAxis, zAxis);
                Line maxLine = Intersection.PlaneToPlane(cutPlane, maxSidePlane); Line minLine = Intersection.PlaneToPlane(cutPlane, minSidePlane);
                AABB box = new AABB(min, max);
                bool isReversed = false;
                if (minLine != null)
                {
                    try
                    {
                        // Top planes are z = min.Z and z = max.Z; end planes, spanned by Z and Y,
                        // are x = min.X and x = max.X.
                        GeometricPlane maxTopPlane = new GeometricPlane(max, xAxis, yAxis); GeometricPlane minTopPlane = new GeometricPlane(min, xAxis, yAxis); GeometricPlane minEndPlane = new GeometricPlane(min, zAxis, yAxis); GeometricPlane maxEndPlane = new GeometricPlane(max, zAxis, yAxis);
                        first = Intersection.LineToPlane(minLine, minTopPlane); second = Intersection.LineToPlane(minLine, maxTopPlane);
                        // reference is the same point as altSecond; with first and second it feeds
                        // GetOrientation, and any result other than 1 marks the cut as reversed.
                        Point altFirst = Intersection.LineToPlane(maxLine, minTopPlane); Point altSecond = Intersection.LineToPlane(maxLine, maxTopPlane); Point reference = Intersection.LineToPlane(maxLine, maxTopPlane);
                        isReversed = !(GetOrientation(first, second, reference, side) == 1);
                        // A crossing outside the AABB is dropped, and both lines are
                        // re-intersected with the end plane instead: x = max.X for side 1, x =
                        // min.X for side 2.
                        if (!box.IsInside(first))
                        {
                            first = null;
                        }
                        if (!box.IsInside(second))
                        {
                            second = null;
                        }
                        if (first == null)
                        {
                            if (side == 1)
                            {
                                first = Intersection.LineToPlane(minLine, maxEndPlane);
                                altFirst = Intersection.LineToPlane(maxLine, maxEndPlane);
                            }
                            else
                            {
                                first = Intersection.LineToPlane(minLine, minEndPlane);
                                altFirst = Intersection.LineToPlane(maxLine, minEndPlane);
                            }
                        }
                        if (second == null)
                        {
                            if (side == 1)
                            {
                                second = Intersection.LineToPlane(minLine, maxEndPlane);
                                altSecond = Intersection.LineToPlane(maxLine, maxEndPlane);
                            }
                            else
                            {
                                second = Intersection.LineToPlane(minLine, minEndPlane);
                                altSecond = Intersection.LineToPlane(maxLine, minEndPlane);
                            }
                        }
                        // Example: if minLine spans Z 0 to 300 and maxLine spans 100 to 300, depth
                        // is 300; when Compare.LT(200, 300) holds, the maxLine pair replaces it.
                        double depth = System.Math.Abs(first.Z - second.Z);
                        if (Compare.LT(System.Math.Abs(altFirst.Z - altSecond.Z), depth))
                        {
                            first = altFirst;
                            second = altSecond;
                        }
                    }
                    catch (System.Exception) { }
                }
                if (first != null && second != null)
                {
                    double cutDepth = System.Math.Abs(first.Z - second.Z);
                    double height = max.Z - min.Z;
                    // Example for a reversed side 1 cut with height 300 and cutDepth 120:
                    // BottomDepth becomes 120, and if otherDepthSet is still false OtherDepth
                    // becomes 300 - 120 = 180.
                    if (side == 1)
                    {
                        if (isReversed)
                        {
                            BottomDepth = cutDepth;
                            if ((!otherDepthSet) || (Compare.EQ(OtherDepth, height)))
                            {
                                OtherDepth = height - cutDepth;
                            }
                            bottomDepthSet = true;
                        }
                        else
                        {
                            // Taken when Compare.GT(height, cutDepth) holds, or when
                            // Compare.EQ(height, cutDepth) holds together with
                            // Compare.ZR(OtherDepth); && binds before ||, so the zero test applies
                            // only to the equal case.
                            if (Compare.EQ(height, cutDepth) && Compare.ZR(OtherDepth) || Compare.GT(height, cutDepth))
                            {
                                OtherDepth = cutDepth;
                                if ((!bottomDepthSet) || (Compare.EQ(BottomDepth, height)))
                                {
                                    BottomDepth = height - cutDepth;
                                }
                                otherDepthSet = true;
                            }
                        }
                    }
                    else
                    {
                        if (isReversed)
                        {
                            TopDepth = cutDepth;
                            if ((!sideDepthSet) || (Compare.EQ(SideDepth, height)))
                            {
                                SideDepth = height - cutDepth;
                            }
                            topDepthSet = true;
                        }
                        else
                        {
                            // Same rule as for side 1, with SideDepth and TopDepth in place of
                            // OtherDepth and BottomDepth.
                            if (Compare.EQ(height, cutDepth) && Compare.ZR(SideDepth) || Compare.GT(height, cutDepth))
                            {
                                SideDepth = cutDepth;
                                if ((!topDepthSet) || (Compare.EQ(TopDepth, height)))
                                {
                                    TopDepth = height - cutDepth;
                                }
                                sideDepthSet = true;
                            }
                        }
                    }
                }
                setPlane.End();
            }
            /// <summary>
            /// Builds the same cut plane and side lines as CalculateDepths, but from the RAW box.
            /// It takes the cut's edge on the y = max.Y side and turns its angle to the X axis,
            /// plus the skew between two normals, into start/end values (side 1) or left/right
            /// values (side 2).
            /// </summary>
            private void CalculateAngles(Part part, int side, Point max, Point min, ref bool secondSideFound, ref bool firstSideFound)
            {
                Point origin = new Point(); Point xPoint = new Point(100, 0, 0); Point yPoint = new Point(0, 100, 0);
                SetPlane setPlane = new SetPlane(new Model());
                Point[] points = { origin, xPoint, yPoint, min, max };
                setPlane.Add(points);
                setPlane.Begin(part.GetCoordinateSystem());
                Vector planeAxisX = new Vector(xPoint - origin);
                Vector planeAxisY = new Vector(yPoint - origin);
                GeometricPlane cutPlane = new GeometricPlane(origin, planeAxisX, planeAxisY);
                cutPlane.Normal.Normalize(1);
                Point first = null, second = null, third = null, fourth = null;
                Vector xAxis = new Vector(100, 0, 0); Vector yAxis = new Vector(0, 100, 0); Vector zAxis = new Vector(0, 0, 100);
                GeometricPlane maxSidePlane = new GeometricPlane(max, xAxis, zAxis);
                GeometricPlane minSidePlane = new GeometricPlane(min, xAxis, zAxis);
                Line maxLine = Intersection.PlaneToPlane(cutPlane, maxSidePlane);
                Line minLine = Intersection.PlaneToPlane(cutPlane, minSidePlane);
                if (maxLine != null && minLine != null)
                {
                    try
                    {
                        GeometricPlane maxTopPlane = new GeometricPlane(max, xAxis, yAxis); GeometricPlane minTopPlane = new GeometricPlane(min, xAxis, yAxis); GeometricPlane minEndPlane = new GeometricPlane(min, zAxis, yAxis); GeometricPlane maxEndPlane = new GeometricPlane(max, zAxis, yAxis);
                        // first and second lie on the max-Y line (at max Z, then min Z), third and
                        // fourth on the min-Y line (at min Z, then max Z); each null crossing
                        // falls back to an end plane instead.
                        first = Intersection.LineToPlane(maxLine, maxTopPlane); second = Intersection.LineToPlane(maxLine, minTopPlane);
                        third = Intersection.LineToPlane(minLine, minTopPlane); fourth = Intersection.LineToPlane(minLine, maxTopPlane);
                        if (first == null)
                        {
                            first = Intersection.LineToPlane(maxLine, minEndPlane);
                        }
                        if (second == null)
                        {
                            second = Intersection.LineToPlane(maxLine, maxEndPlane);
                        }
                        if (third == null)
                        {
                            third = Intersection.LineToPlane(minLine, maxEndPlane);
                        }
                        if (fourth == null)
                        {
                            fourth = Intersection.LineToPlane(minLine, minEndPlane);
                        }
                    }
                    catch (System.Exception) { }
                }
                if (first != null && second != null && fourth != null)
                {
                    // edge runs along the cut on the max-Y side; crossEdge, a unit vector toward
                    // fourth on the min-Y side, and edge together give planeNormal through
                    // Geo.GetNormalVectorInPlane.
                    Vector edge = new Vector(second - first);
                    Vector reference = new Vector(100, 0, 100);
                    Vector referenceNormal = Geo.GetNormalVectorInPlane(edge, reference);
                    Vector crossEdge = new Vector(fourth - first).GetNormal();
                    Vector planeNormal = Geo.GetNormalVectorInPlane(edge, crossEdge);
                    // The flip of referenceNormal depends on the side, so the skew below is
                    // measured against a reference whose X sign is set by the side.
                    if (Compare.GT(referenceNormal.X, 0) && side == 1)
                    {
                        referenceNormal *= -1;
                    }
                    else if (Compare.LT(referenceNormal.X, 0) && side == 2)
                    {
                        referenceNormal *= -1;
                    }
                    // GetAngleBetween gives 0 to 180 degrees; e.g. an edge at 60 degrees to X
                    // stays 60 on side 2 and becomes 180 - 60 = 120 on side 1.
                    double angle = ToDegrees(xAxis.GetAngleBetween(edge));
                    double skew = GetSkewAngle(planeNormal, referenceNormal);
                    double height = max.Z - min.Z;
                    if (side == 1)
                    {
                        angle = 180 - angle;
                        // Orientation 1 fills the Start values, anything else the End values. On
                        // the first side 1 cut, the opposite end gets the same values when
                        // OtherDepth (Start branch) or BottomDepth (End branch) passes Compare.EQ
                        // with the RAW height. That lets a single cut fill both ends.
                        if (GetOrientation(first, second, third, side) == 1)
                        {
                            StartAngle = angle;
                            StartSkew = skew;
                            StartComplementAngle = 180 - angle;
                            StartComplementSkew = 180 - skew;
                            if (!firstSideFound && Compare.EQ(OtherDepth, height))
                            {
                                EndAngle = angle;
                                EndSkew = skew;
                                EndComplementAngle = 180 - angle;
                                EndComplementSkew = 180 - skew;
                            }
                        }
                        else
                        {
                            EndAngle = angle;
                            EndSkew = skew;
                            EndComplementAngle = 180 - angle;
                            EndComplementSkew = 180 - skew;
                            if (!firstSideFound)
                            {
                                if (Compare.EQ(BottomDepth, height))
                                {
                                    StartAngle = angle;
                                    StartSkew = skew;
                                    StartComplementAngle = 180 - angle;
                                    StartComplementSkew = 180 - skew;
                                }
                            }
                        }
                        // Set after either branch, so only the first side 1 cut can copy its
                        // values to the other end.
                        firstSideFound = true;
                    }
                    else
                    {
                        // Side 2 mirrors the side 1 logic with Left in place of Start and Right in
                        // place of End, copying across on the first side 2 cut when SideDepth or
                        // TopDepth passes Compare.EQ with the height.
                        if (GetOrientation(first, second, third, side) == 1)
                        {
                            TopLeftAngle = angle;
                            TopLeftSkew = skew;
                            BottomLeftAngle = 180 - angle;
                            BottomLeftSkew = 180 - skew;
                            if (!secondSideFound && Compare.EQ(SideDepth, height))
                            {
                                TopRightAngle = angle;
                                TopRightSkew = skew;
                                BottomRightAngle = 180 - angle;
                                BottomRightSkew = 180 - skew;
                            }
                        }
                        else
                        {
                            TopRightAngle = angle;
                            TopRightSkew = skew;
                            BottomRightAngle = 180 - angle; BottomRightSkew = 180 - skew;
                            if (!secondSideFound && Compare.EQ(TopDepth, height))
                            {
                                TopLeftAngle = angle;
                                TopLeftSkew = skew;
                                BottomLeftAngle = 180 - angle;
                                BottomLeftSkew = 180 - skew;
                            }
                        }
                        secondSideFound = true;
                    }
                }
                setPlane.End();
            }
            /// <summary>
            /// Uses the normal of the plane through first, second and third. The normal is flipped
            /// when its X passes Compare.LT against 0 for FirstSide or Compare.GT for SecondSide.
            /// Returns 2 when the unit normal's Z passes Compare.LT against 0, otherwise 1; no
            /// other value is returned.
            /// </summary>
            private int GetOrientation(Point first, Point second, Point third, int side)
            {
                int orientation = 1;
                Vector firstVector = new Vector(second - first);
                Vector secondVector = new Vector(third - first);
                GeometricPlane plane = new GeometricPlane(first, firstVector, secondVector);
                if ((side == FirstSide && Compare.LT(plane.Normal.X, 0)) || (side == SecondSide && Compare.GT(plane.Normal.X, 0)))
                {
                    plane.Normal *= -1;
                }
                if (Compare.LT(plane.Normal.GetNormal().Z, 0))
                {
                    orientation = 2;
                }
                return orientation;
            }
            /// <summary>
            /// Extends the unsigned 0 to 180 degree angle to the range 0 to 360 using the Y of the
            /// normalised cross product, e.g. 30 becomes 360 - 30 = 330 when the Compare.GT test on
            /// that Y holds.
            /// </summary>
            private double GetSkewAngle(Vector first, Vector second)
            {
                double angle = ToDegrees(first.GetAngleBetween(second));
                if (Compare.GT(first.GetNormal().Cross(second.GetNormal()).GetNormal().Y, 0))
                {
                    angle = 360 - angle;
                }
                return angle;
            }
            /// <summary>
            /// Example: PI / 2 radians gives 90.
            /// </summary>
            private double ToDegrees(double radians)
            {
                return radians * (180 / System.Math.PI);
            }
            /// <summary>
            /// Returns 2 when Compare.LT holds for the absolute Z of the part solid's minimum
            /// against that of its maximum, and 1 otherwise. Both points were registered with Add
            /// before End, and the comparison runs after End.
            /// </summary>
            private int GetSide(Part part)
            {
                int side = 1;
                SetPlane setPlane = new SetPlane(new Model());
                setPlane.Begin(part.GetCoordinateSystem());
                Point min = part.GetSolid().MinimumPoint;
                Point max = part.GetSolid().MaximumPoint;
                setPlane.Add(max, min);
                setPlane.End();
                if (Compare.LT(System.Math.Abs(min.Z), System.Math.Abs(max.Z)))
                {
                    side = 2;
                }
                return side;
            }
        }
    }
}
