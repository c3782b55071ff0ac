/*
 * Sets three 0/1 flags for a beam from its booleans and cross-section. ClassifyBeam walks
 * beam.GetBooleans(). For a BooleanPart it collects beam faces lying on the cutter's faces and
 * tests them for a clear cut, or flags a PROFILE_D cutter. For a CutPlane it looks for a beam face
 * on the same plane. When cut planes are requested and none was found, it slices the NORMAL solid
 * at mid-length and flags any section that is not a four-point outline with right-angled corners.
 * The check arguments stop the scan once the requested flag is reached.
 */
using System.Collections.Generic;
using System.Collections;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Polygon = Tekla.Structures.Model.Polygon;

namespace pelnovel
{
    public static partial class CustomProperties
    {
        /// <summary>
        /// IsClear starts at 1 and is only ever set to 0; HasCutPlane and HasLibraryProfile start
        /// at 0 and are only ever set to 1. Nothing resets them, so results accumulate over every
        /// call on one instance.
        /// </summary>
        internal class BeamClassifier
        {
            public int IsClear { get; private set; }
            public int HasCutPlane { get; private set; }
            public int HasLibraryProfile { get; private set; }
            public BeamClassifier()
            {
                HasLibraryProfile = 0;
                IsClear = 1;
                HasCutPlane = 0;
            }
            /// <summary>
            /// checkLibraryProfile skips the contact-face test and stops at the first PROFILE_D
            /// cutter. checkCutPlanes enables the CutPlane branch and the mid-length section test,
            /// and stops once HasCutPlane is 1. checkClear stops once IsClear is 0.
            /// </summary>
            internal void ClassifyBeam(Beam beam, bool checkLibraryProfile, bool checkCutPlanes, bool checkClear)
            {
                ModelObjectEnumerator booleans = beam.GetBooleans();
                // All solid and face reads below happen between this Begin and the End at the very
                // end, after the section test.
                SetPlane beamPlane = new SetPlane(new Model());
                beamPlane.Begin(beam.GetCoordinateSystem());
                Solid beamSolid = beam.GetSolid();
                List<Polygon> beamFaces = GetFacePolygons(beamSolid.GetFaceEnumerator());
                bool hasBooleanParts = false;
                while (booleans.MoveNext())
                {
                    if (booleans.Current is BooleanPart)
                    {
                        hasBooleanParts = true;
                        Part operativePart = (booleans.Current as BooleanPart).OperativePart;
                        // A boolean without an operative part is skipped but still counts in
                        // hasBooleanParts.
                        if (operativePart == null) continue;
                        Solid cutSolid = operativePart.GetSolid();
                        List<Polygon> contactFaces = GetContactFaces(operativePart, beamFaces, beam);
                        Tekla.Structures.Catalogs.ParametricProfileItem parametricProfile = new Tekla.Structures.Catalogs.ParametricProfileItem();
                        Tekla.Structures.Catalogs.LibraryProfileItem libraryProfile = new Tekla.Structures.Catalogs.LibraryProfileItem();
                        bool isRoundBar = false;
                        // The profile string is looked up as parametric first, library second; if
                        // neither matches, the cutter is not treated as PROFILE_D.
                        if (parametricProfile.Select(operativePart.Profile.ProfileString))
                        {
                            isRoundBar = parametricProfile.ProfileItemType == Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_D;
                        }
                        else if (libraryProfile.Select(operativePart.Profile.ProfileString))
                        {
                            isRoundBar = libraryProfile.ProfileItemType == Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_D;
                        }
                        // Only cutters that touch beam faces and are not PROFILE_D are tested, and
                        // only while library profiles are not being checked.
                        if (contactFaces.Count > 0 && !isRoundBar && !checkLibraryProfile)
                        {
                            bool isClear = true;
                            foreach (Polygon face in contactFaces)
                            {
                                GeometricPlane facePlane = GetPolygonPlane(face);
                                facePlane.Normal.Normalize(1.0);
                                // Any contact face whose unit normal X passes Compare.NZ ends the
                                // test at once with the cut marked not clear.
                                if (Compare.NZ(facePlane.Normal.X))
                                {
                                    isClear = false;
                                    break;
                                }
                                if (contactFaces.Count == 1)
                                {
                                    Point center = new Point();
                                    foreach (Point point in face.Points)
                                    {
                                        center += point;
                                    }
                                    center.X /= face.Points.Count;
                                    center.Y /= face.Points.Count;
                                    center.Z /= face.Points.Count;
                                    center += facePlane.Normal;
                                    if (!IsPointInsideBox(center, cutSolid.MaximumPoint, cutSolid.MinimumPoint))
                                    {
                                        center -= (2.0 * facePlane.Normal);
                                    }
                                    Vector direction = new Vector(1000000, 0, 0);
                                    Intersect.LineSolidIntersect lineIntersect = new Intersect.LineSolidIntersect(new Model());
                                    if (lineIntersect.LineIntersect(beam, center - direction, center + direction, Solid.SolidCreationTypeEnum.HIGH_ACCURACY).Count > 0)
                                    {
                                        isClear = false;
                                    }
                                }
                            }
                            // A cutter that passes every test sets HasCutPlane instead, so a clear
                            // boolean cut counts as a cut plane.
                            if (!isClear)
                            {
                                IsClear = 0;
                            }
                            else
                            {
                                HasCutPlane = 1;
                            }
                        }
                        else if (isRoundBar)
                        {
                            HasLibraryProfile = 1;
                        }
                        // Stops once a requested flag is reached; otherwise the next boolean is
                        // examined.
                        if ((checkLibraryProfile && HasLibraryProfile == 1) || (checkCutPlanes && HasCutPlane == 1)) break;
                        else if (checkClear && IsClear == 0) break;
                        else continue;
                    }
                    else if (booleans.Current is CutPlane && checkCutPlanes)
                    {
                        CutPlane cutPlane = booleans.Current as CutPlane;
                        GeometricPlane cutGeometricPlane = new GeometricPlane(cutPlane.Plane.Origin, cutPlane.Plane.AxisX, cutPlane.Plane.AxisY);
                        cutGeometricPlane.Normal.Normalize(1.0);
                        // Only planes whose unit normal X passes Compare.ZR are compared. One
                        // counts when it is parallel to a beam face and the distance from its
                        // origin to that face passes Compare.LT against 1.
                        if (Compare.ZR(cutGeometricPlane.Normal.X))
                        {
                            foreach (Polygon beamFace in beamFaces)
                            {
                                GeometricPlane facePlane = new GeometricPlane(Geo.GetCoordinateSystemFromPolygon(beamFace));
                                if (Parallel.PlaneToPlane(cutGeometricPlane, facePlane) && Compare.LT(Distance.PointToPlane(cutGeometricPlane.Origin, facePlane), 1.0))
                                {
                                    HasCutPlane = 1;
                                    break;
                                }
                            }
                            if (HasCutPlane == 1) break;
                        }
                    }
                }
                // Runs when cut planes are requested and either HasCutPlane is still 0 or no
                // BooleanPart was seen; in the second case HasCutPlane may already be 1 from a
                // CutPlane, and this test can only set it again.
                if ((!hasBooleanParts || HasCutPlane == 0) && checkCutPlanes)
                {
                    Solid normalSolid = beam.GetSolid(Solid.SolidCreationTypeEnum.NORMAL);
                    Intersect.PlaneSolidIntersect planeIntersect = new Intersect.PlaneSolidIntersect(new Model());
                    double middleX = (normalSolid.MinimumPoint.X + normalSolid.MaximumPoint.X) / 2.0;
                    // Three points sharing X = middleX define the cross-section plane halfway
                    // along the NORMAL solid's X range.
                    Point firstPoint = new Point(middleX, 0, 0); Point secondPoint = new Point(middleX, 100, 0); Point thirdPoint = new Point(middleX, 0, 100);
                    List<List<Point>> sections = planeIntersect.PlaneIntersectList(beam, firstPoint, secondPoint, thirdPoint, Solid.SolidCreationTypeEnum.NORMAL);
                    SetPlane sectionPlane = new SetPlane(new Model());
                    // Only the first section list returned is examined.
                    sectionPlane.Add(sections[0]);
                    sectionPlane.Begin(Geo.GetCoordinateSystemFromPolygon(sections[0]));
                    List<Point> section = new List<Point>(sections[0]);
                    // Any point count other than four sets HasCutPlane directly, e.g. a section
                    // returned with 12 points.
                    if (section.Count == 4)
                    {
                        bool isRectangular = true;
                        for (int index = 0; index < section.Count; index++)
                        {
                            // previous wraps to the last index for the first corner and next wraps
                            // to 0 for the last, so all four corners are checked against PI / 2
                            // with Compare.NE.
                            int previous = (index == 0) ? (section.Count - 1) : (index - 1);
                            int next = (index + 1) % section.Count;
                            Vector toPrevious = new Vector(section[previous] - section[index]);
                            Vector toNext = new Vector(section[next] - section[index]);
                            if (Compare.NE(toPrevious.GetAngleBetween(toNext), System.Math.PI / 2))
                            {
                                isRectangular = false;
                                break;
                            }
                        }
                        if (!isRectangular)
                        {
                            HasCutPlane = 1;
                        }
                    }
                    else
                    {
                        HasCutPlane = 1;
                    }
                    sectionPlane.End();
                }
                beamPlane.End();
            }
            /// <summary>
            /// With any bolt attached, HasLibraryProfile is set without looking at the booleans;
            /// otherwise only the PROFILE_D search runs, stopping at the first match.
            /// </summary>
            internal void ClassifyBeamIfNoBolts(Beam beam)
            {
                if (beam.GetBolts().GetSize() == 0)
                {
                    ClassifyBeam(beam, true, false, false);
                }
                else
                {
                    HasLibraryProfile = 1;
                }
            }
            /// <summary>
            /// Each coordinate is tested against min with Compare.GE and against max with
            /// Compare.LE; arguments come in the order point, max, min.
            /// </summary>
            private bool IsPointInsideBox(Point point, Point max, Point min)
            {
                return Compare.GE(point.X, min.X) && Compare.GE(point.Y, min.Y) && Compare.GE(point.Z, min.Z)
                    && Compare.LE(point.X, max.X) && Compare.LE(point.Y, max.Y) && Compare.LE(point.Z, max.Z);
            }
            /// <summary>
            /// For each face of the cutting part, builds a frame in that face and collects the
            /// first beam face whose every vertex passes IsPointInsidePolygon2D against it and
            /// whose Z fails Compare.NZ there. Each cutter face contributes at most one beam face,
            /// and one beam face may be collected for several cutter faces.
            /// </summary>
            private List<Polygon> GetContactFaces(Part part, List<Polygon> beamFaces, Part beam)
            {
                List<Polygon> m = new List<Polygon>();
                Tekla.Structures.Solid.FaceEnumerator o = part.GetSolid().GetFaceEnumerator();
                List<Polygon> x = GetFacePolygons(o);
                SetPlane y = new SetPlane(new Model());
                foreach (Polygon by in beamFaces)
                {
                    y.Add(by);
                }
                foreach (Polygon cc in x)
                {
                    // The Y-axis point starts as Points[2] and becomes the first vertex that
                    // differs from origin and for which IsCollinear(origin, first, vertex) is
                    // false; if none qualifies it stays Points[2].
                    Point origin = cc.Points[1] as Point;
                    Point first = cc.Points[0] as Point;
                    Point second = cc.Points[2] as Point;
                    foreach (Point point in cc.Points)
                    {
                        if (ArePointsEqual(point, origin) || IsCollinear(origin, first, point)) continue;
                        second = point;
                        break;
                    }
                    // Each cutter face's points go into the same SetPlane, so its registered set
                    // grows with every pass, alongside the beam faces added before the loop.
                    y.Add(cc.Points);
                    y.Begin(new CoordinateSystem(origin, new Vector(first - origin), new Vector(second - origin)));
                    foreach (Polygon on in beamFaces)
                    {
                        bool isInside = true;
                        foreach (Point point in on.Points)
                        {
                            if (!Geo.IsPointInsidePolygon2D(cc, point, true) || Compare.NZ(point.Z))
                            {
                                isInside = false;
                                break;
                            }
                        }
                        if (isInside)
                        {
                            Polygon copy = new Polygon();
                            // The copy is a new Polygon with a new ArrayList holding the same
                            // point objects.
                            copy.Points = new ArrayList(on.Points);
                            m.Add(copy);
                            break;
                        }
                    }
                    y.End();
                }
                return m;
            }
            /// <summary>
            /// Same loop as ConvertFacesToPolygons in ProfileExtractor, except that collinear
            /// vertices are kept.
            /// </summary>
            private List<Polygon> GetFacePolygons(Tekla.Structures.Solid.FaceEnumerator faces)
            {
                List<Polygon> polygons = new List<Polygon>();
                while (faces.MoveNext())
                {
                    Tekla.Structures.Solid.LoopEnumerator loops = faces.Current.GetLoopEnumerator();
                    if (loops.MoveNext())
                    {
                        Tekla.Structures.Solid.VertexEnumerator vertices = loops.Current.GetVertexEnumerator();
                        Polygon polygon = new Polygon();
                        while (vertices.MoveNext())
                        {
                            polygon.Points.Add(vertices.Current);
                        }
                        if (polygon.Points.Count > 2)
                        {
                            polygons.Add(polygon);
                        }
                    }
                }
                return polygons;
            }
            /// <summary>
            /// Returns a default GeometricPlane rather than null for two points or fewer. The Y
            /// point is the first vertex that is neither collinear by IsCollinear nor equal to the
            /// origin. If none qualifies, third keeps its initial new Point().
            /// </summary>
            private GeometricPlane GetPolygonPlane(Polygon polygon)
            {
                GeometricPlane plane = new GeometricPlane();
                if (polygon.Points.Count > 2)
                {
                    Point origin = polygon.Points[1] as Point;
                    Vector axisX = new Vector((polygon.Points[0] as Point) - (polygon.Points[1] as Point));
                    Point third = new Point();
                    foreach (Point point in polygon.Points)
                    {
                        if (IsCollinear(origin, polygon.Points[0] as Point, point)) continue;
                        if (ArePointsEqual(point, origin)) continue;
                        third = point;
                        break;
                    }
                    Vector axisY = new Vector(third - origin);
                    plane = new GeometricPlane(origin, axisX, axisY);
                }
                return plane;
            }
            /// <summary>
            /// Compares the coordinates one by one with Compare.EQ, Z first, then Y, then X.
            /// </summary>
            private bool ArePointsEqual(Point first, Point second)
            {
                return Compare.EQ(first.Z, second.Z) && Compare.EQ(first.Y, second.Y) && Compare.EQ(first.X, second.X);
            }
            /// <summary>
            /// The middle argument is the one tested: its distance to the line through lineStart
            /// and lineEnd goes to Compare.ZR.
            /// </summary>
            private bool IsCollinear(Point lineStart, Point point, Point lineEnd)
            {
                Line line = new Line(lineStart, lineEnd);
                return Compare.ZR(Distance.PointToLine(point, line));
            }
        }
    }
}
