/*
 * Traces the outer outlines of a set of 2D polygons, such as the projected faces of a part, and
 * returns them as closed point polygons. The public GetShape overloads look up a model object by
 * identifier and pass it on only when it is a Part. Init turns the input polygons into one list of
 * border segments and then repeats a pass: build the convex hull of what is left, pick the
 * segments lying on hull edges, let OutlineTracer.TraceOutline walk the outline by choosing the
 * largest signed turn angle at each vertex, turn the walk into an ordered point list, and drop the
 * segments the new polygon covers. The border segment list is shared and shrinks in place across
 * passes. A ShapeException during tracing ends the loop with a false result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.CustomPropertyPlugin;

namespace pelnovel
{
    /// <summary>
    /// Gets the projected shape of a model object.
    /// </summary>
    public static partial class GetProjectedShape
    {
        /// <summary>
        /// Gets the projected shape polygons of a model object.
        /// </summary>
        public static bool GetShape(Identifier partId, ref List<Polygon> resultShapePolygons)
        {
            // Any selection result that is not a Part, a null one included, fails the type test
            // and leaves result false.
            var model = new Model();
            var part = model.SelectModelObject(partId);
            bool result = false;
            if (part is Part)
            {
                // The return value and the filled ref list both come from the Part overload.
                result = GetShape((part as Part), ref resultShapePolygons);
            }

            return result;
        }
        
        /// <summary>
        /// Gets the projected shape polygons of a model object.
        /// </summary>
        /// <param name="partId">The id of the source part, which shape will be projected to its upper view plane.</param>
        /// <param name="coordinateSystem">The coordinate system in which the results will be defined.<pararef name="GetProjectedShape.CoordinateSystem(string, string)"/></param>
        /// <param name="resultShapePolygons">Resulting ordered (counter-clockwise) and closed polygon points of the shape of the source part projected to its upper view plane, defined in the <paramref name="coordinateSystem"/> coordinate system.<pararef name="GetProjectedShape.CoordinateSystem(string, string)"/></param>
        /// <returns>True if the method was successfully completed, false in the case of an error.</returns>
        public static bool GetShape(Identifier partId, CoordinateSystem coordinateSystem, ref List<Polygon> resultShapePolygons)
        {
            // Same lookup as the overload above; the coordinate system is only passed on to the
            // Part overload.
            var model = new Model();
            var part = model.SelectModelObject(partId);
            bool result = false;
            if (part is Part)
            {
                result = GetShape((part as Part), coordinateSystem, ref resultShapePolygons);
            }

            return result;
        }

        /// <summary>
        /// Fills resultsPolygons with one closed outline per pass and returns false when a pass
        /// throws ShapeException. The ref list is replaced with a new list first, so the caller's
        /// earlier contents are discarded. Polygons found before a failing pass stay in the new
        /// list.
        /// </summary>
        private static bool Init(List<Polygon> shapePolygons, ref List<Polygon> resultsPolygons)
        {
            resultsPolygons = new List<Polygon>();
            var polygon = new Polygon();
            // Receives, by ref, the vertex where tracing starts; it is overwritten on every pass.
            var firstExpPoint = new Point();
            bool success = true;

            // Each input polygon becomes a closed ring of segments: points A, B, C give AB, BC and
            // CA.
            List<LineSegment> borderLines = SegmentHelper.PolygonsToSegments(shapePolygons);
            // Repeated and zero-length segments are removed once, before any tracing; the angle
            // calculations take a direction from each segment, which a zero-length one lacks.
            borderLines = SegmentHelper.RemoveDegenerateSegments(borderLines);

            // Each pass extracts one outline from the segments still left; the loop ends when
            // borderLines has been emptied or a pass has failed.
            while (true)
            {
                // The hull is built from the endpoints of the remaining segments, so each hull
                // vertex is a segment endpoint, and a segment running exactly between two adjacent
                // hull vertices lies on the outer boundary.
                var convexHull = OutlineTracer.GetConvexHull(borderLines);
                // Collects the segments whose ends match a hull edge's two vertices and sets
                // firstExpPoint to the end vertex of the first such edge.
                var outerLines = OutlineTracer.CollectConnectedSegments(borderLines, convexHull, ref firstExpPoint);
                // When no segment matches a whole hull edge, the start is built at the first hull
                // vertex: among the segments touching it, the longest one at the largest signed
                // angle from the direction hull[1] to hull[0] is taken, and the walk expects to
                // continue at its far end.
                if (outerLines.Count is 0)
                {
                    List<LineSegment> possibleOuterLines = SegmentHelper.SegmentsAtPoint(convexHull[0], borderLines);
                    var newOuterLine = OutlineTracer.FindNextSegment(convexHull[0], convexHull[1], possibleOuterLines);
                    firstExpPoint = OutlineTracer.GetOtherEndPoint(newOuterLine, convexHull[0]);
                    outerLines.Add(newOuterLine);
                }

                try
                {
                    // TraceOutline removes entries from outerLines as it uses them and returns the
                    // segments in walking order. It throws ShapeException when the walk does not
                    // close within its step limit or finds no direction.
                    List<LineSegment> loopedLines = OutlineTracer.TraceOutline(borderLines, outerLines, firstExpPoint);
                    // This call may swap the ends of the first traced segment in place; those
                    // segment objects are the ones held in borderLines, so the swap is visible
                    // there too.
                    ArrayList loopedPoints = OutlineTracer.CollectOrderedPointList(firstExpPoint, loopedLines);

                    // Points is an ArrayList of Point, which matches what CollectOrderedPointList
                    // returns.
                    polygon.Points = loopedPoints;

                    // Segments whose Point1 the 2D test places inside the new polygon are removed
                    // from borderLines. This runs before point simplification, so the test sees
                    // every traced point. Whatever is left feeds the next pass's hull.
                    SegmentHelper.RemoveSegmentsInside(borderLines, polygon);
                    PolygonOperation.RemoveUnnecessaryPolygonPoints(polygon);
                    
                    resultsPolygons.Add(polygon);

                    // A new object for the next pass, so the stored polygon is not changed
                    // afterwards.
                    polygon = new Polygon();
                }
                catch (ShapeException)
                {
                    // Polygons already added stay in resultsPolygons; only the return value
                    // reports the failure.
                    success = false;
                }
                
                if (borderLines.Count is 0 || !success)
                {
                    break;
                }
            }

            return success;
        }

        #region SubMethods

        /// <summary>
        /// Static helpers that build, filter and query flat lists of segments, with points compared
        /// through Geo's 2D comparisons.
        /// </summary>
        private static class SegmentHelper
        {
            /// <summary>
            /// Removes, in place, every segment whose Point1 lies inside the polygon. Point2 is not
            /// tested, so a segment that starts inside and ends outside is removed too.
            /// </summary>
            public static void RemoveSegmentsInside(List<LineSegment> borderLines, Polygon polygon)
            {
                // Walking from the end keeps RemoveAt from shifting indices that have not been
                // visited yet.
                for (int i = borderLines.Count - 1; i > -1; i--)
                {
                    if (!Geo.IsPointInsidePolygon2D(polygon, borderLines[i].Point1, true))
                    {
                        continue;
                    }

                    borderLines.RemoveAt(i);
                }
            }

            /// <summary>
            /// Returns, in list order, the segments with either end equal to point; the list is
            /// empty when none touch it.
            /// </summary>
            public static List<LineSegment> SegmentsAtPoint(Point point, List<LineSegment> lines)
            {
                var foundLines = new List<LineSegment>();
                foreach (var line in lines)
                {
                    if (!Geo.CompareTwoPoints2D(point, line.Point1) && !Geo.CompareTwoPoints2D(point, line.Point2))
                    {
                        continue;
                    }
                    
                    foundLines.Add(line);
                }

                return foundLines;
            }

            /// <summary>
            /// Joins consecutive points of each polygon and closes the ring with a segment from the
            /// last point back to the first, giving as many segments as points. A one-point polygon
            /// yields one zero-length segment, and an empty one yields none.
            /// </summary>
            public static List<LineSegment> PolygonsToSegments(List<Polygon> polygons)
            {
                var borderLines = new List<LineSegment>();
                foreach (var polygon in polygons)
                {
                    var polygonPoints = polygon.Points;
                    for (int j = 0; j < polygonPoints.Count; j++)
                    {
                        if (j < polygonPoints.Count - 1)
                        {
                            borderLines.Add(new LineSegment(((Point) polygonPoints[j]), ((Point) polygonPoints[j + 1])));
                        }
                        else
                        {
                            borderLines.Add(new LineSegment(((Point) polygonPoints[j]), ((Point) polygonPoints[0])));
                        }
                    }
                }

                return borderLines;
            }

            public static List<Polygon> SolidToPolygons(Solid solid)
            {
                // Projects onto a default-constructed GeometricPlane through
                // SolidToPolygonsOnPlane.
                var plane = new GeometricPlane();
                return SolidToPolygonsOnPlane(solid, plane);
            }

            /// <summary>
            /// Produces one polygon per face from the vertices of the face's first loop, each
            /// projected onto plane; later loops of a face are skipped. A face lying edge-on to the
            /// plane projects onto a line, which later shows up as overlapping or zero-length
            /// segments.
            /// </summary>
            public static List<Polygon> SolidToPolygonsOnPlane(Solid solid, GeometricPlane plane)
            {
                var polygons = new List<Polygon>();
                // Refilled per face and replaced after being added, so each list entry is a
                // separate object.
                var polygon = new Polygon();
                var faceEnumerator = solid.GetFaceEnumerator();
                while (faceEnumerator.MoveNext())
                {
                    var face = faceEnumerator.Current;
                    if (face is null)
                    {
                        continue;
                    }

                    int loopNumber = 0;
                    var loopEnumerator = face.GetLoopEnumerator();
                    while (loopEnumerator.MoveNext())
                    {
                        var loop = loopEnumerator.Current;
                        if (loop is null)
                        {
                            continue;
                        }

                        // Only loop 0 is read; loopNumber still counts the other loops, so they
                        // are passed over.
                        if (loopNumber is 0)
                        {
                            var vertexEnumerator = loop.GetVertexEnumerator();
                            while (vertexEnumerator.MoveNext())
                            {
                                var vertex = vertexEnumerator.Current;
                                if (vertex is null)
                                {
                                    continue;
                                }

                                // vertex is reassigned to its projection, and the projected Point
                                // is what gets stored.
                                vertex = Projection.PointToPlane(new Point(vertex), plane);
                                polygon.Points.Add(vertex);
                            }

                            polygons.Add(polygon);
                            polygon = new Polygon();
                        }

                        loopNumber++;
                    }
                }

                return polygons;
            }

            /// <summary>
            /// Works in place on edgeLines and returns the same list. The first pass keeps the
            /// first of any group of segments that Geo.CompareTwoLinesSegment2D reports equal and
            /// drops the later ones. The second pass drops segments whose two ends compare equal.
            /// Example: [AB, CD, AB, EE] becomes [AB, CD, EE] after the first pass and [AB, CD]
            /// after the second.
            /// </summary>
            public static List<LineSegment> RemoveDegenerateSegments(List<LineSegment> edgeLines)
            {
                int i = 0;
                while (i < edgeLines.Count)
                {
                    // j runs backwards so removals behind it skip no entries; entries at or before
                    // i are not removed here.
                    for (int j = edgeLines.Count - 1; j > i; j--)
                    {
                        if (!Geo.CompareTwoLinesSegment2D(edgeLines[i], edgeLines[j]))
                        {
                            continue;
                        }

                        edgeLines.RemoveAt(j);
                    }
                    i++;
                }

                int k = edgeLines.Count - 1;

                while (k > -1)
                {
                    if (Geo.CompareTwoPoints2D(edgeLines[k].Point1, edgeLines[k].Point2))
                    {
                        edgeLines.RemoveAt(k);
                    }

                    k--;
                }

                return edgeLines;
            }
        }

        /// <summary>
        /// Walks an outline through a set of segments. Turn angles are measured in degrees at a
        /// shared point, comparing the incoming direction with the outgoing one. For vectors in the
        /// XY plane, left turns come out positive, right turns negative, straight on as zero and a
        /// reversal as -180, so taking the maximum chooses the sharpest left turn.
        /// </summary>
        private static class OutlineTracer
        {
            /// <summary>
            /// Example: line arrives at point heading along +X, so lineVector is (1,0,0) and its
            /// rotation (0,-1,0) points to the clockwise side. If nextLine leaves along +Y,
            /// rotatedAngle is 180 and angle is 90, so 90 is returned. Leaving along -Y gives
            /// rotatedAngle 0 and -90. Leaving back along -X gives rotatedAngle 90 and -180.
            /// </summary>
            public static double GetAngleAtPoint(LineSegment line, Point point, LineSegment nextLine)
            {
                Point otherPoint = GetOtherPoint(point, line);
                var lineVector = new Vector(point - otherPoint);
                var rotatedVectorWith90Deg = new Vector(lineVector.Y, -lineVector.X, 0);
                otherPoint = GetOtherPoint(point, nextLine);
                var nextVector = new Vector(otherPoint - point);

                double rotatedAngle = CalculateAngleBetweenLines(rotatedVectorWith90Deg, nextVector);
                double angle = CalculateAngleBetweenLines(lineVector, nextVector);

                // An outgoing direction within 90 degrees of the clockwise side is a right turn or
                // straight on, and it gets a negative sign; straight on yields -0, which the
                // comparisons treat as zero.
                if (Compare.LE(rotatedAngle, 90))
                {
                    return angle * -1;
                }

                // A reversal that reaches this branch is also made -180, so it ranks below every
                // other turn.
                if (Compare.EQ(angle, 180))
                {
                    angle *= -1;
                }

                return angle;
            }

            /// <summary>
            /// Applies the same signed-angle rule as GetAngleAtPoint from one incoming segment to
            /// each candidate; the returned list is index-aligned with lines. For a candidate not
            /// touching originalPoint, GetOtherPoint yields its Point1, so the vector runs from
            /// originalPoint to that end.
            /// </summary>
            public static List<double> GetAnglesToSegments(LineSegment line0, Point originalPoint, List<LineSegment> lines)
            {
                List<double> angles = new List<double>();

                double angle;

                Point otherPoint = GetOtherPoint(originalPoint, line0);
                Vector lineVector = new Vector(originalPoint - otherPoint);
                Vector rotatedVectorWith90Deg = new Vector(lineVector.Y, -lineVector.X, 0);

                foreach (LineSegment line in lines)
                {
                    otherPoint = GetOtherPoint(originalPoint, line);
                    Vector otherLine = new Vector(otherPoint - originalPoint);

                    double rotatedAngle = CalculateAngleBetweenLines(rotatedVectorWith90Deg, otherLine);
                    angle = CalculateAngleBetweenLines(lineVector, otherLine);

                    if (Compare.LE(rotatedAngle, 90))
                    {
                        angles.Add(angle * -1);
                    }
                    else
                    {
                        if (Compare.EQ(angle, 180))
                        {
                            angle *= -1;
                        }

                        angles.Add(angle);
                    }
                }

                return angles;
            }

            /// <summary>
            /// Returns Point1 unless Point1 equals point, in which case it returns Point2; a point
            /// matching neither end still gets Point1.
            /// </summary>
            public static Point GetOtherEndPoint(LineSegment line, Point point)
            {
                if (!Geo.CompareTwoPoints2D(point, line.Point1))
                {
                    return line.Point1;
                }

                return line.Point2;
            }

            /// <summary>
            /// Measures the candidates against the direction from refPoint to point and returns the
            /// longest of those sharing the largest signed angle. It throws ShapeException when
            /// possibleLines is empty.
            /// </summary>
            public static LineSegment FindNextSegment(Point point, Point refPoint, List<LineSegment> possibleLines)
            {
                var angles = GetAnglesToSegments(new LineSegment(refPoint, point), point, possibleLines);
                return GetLongestLine(GetLinesWithTheExpectedAngle(possibleLines, angles));
            }

            /// <summary>
            /// Goes round the hull edges in order, ending with the edge from the last vertex back
            /// to the first, and collects every segment whose two ends equal an edge's two vertices
            /// in either direction. firstExpectedPoint is set once, to the second vertex of the
            /// first edge that matched, and is left as passed in when no edge matches.
            /// </summary>
            public static List<LineSegment> CollectConnectedSegments(
                List<LineSegment> lines,
                List<Point> hullPoints,
                ref Point firstExpectedPoint)
            {
                var connectedLines = new List<LineSegment>();
                var foundLines = new List<LineSegment>();
                bool bHaveFirstExpectedPoint = false;

                for (int i = 0; i < hullPoints.Count; i++)
                {
                    if (i == hullPoints.Count - 1)
                    {
                        // FindAll runs immediately, so the lambda sees the current value of i.
                        foundLines = lines.FindAll(line =>
                            (Geo.CompareTwoPoints2D(line.Point1, hullPoints[i]) && Geo.CompareTwoPoints2D(line.Point2, hullPoints[0])) ||
                            (Geo.CompareTwoPoints2D(line.Point2, hullPoints[i]) && Geo.CompareTwoPoints2D(line.Point1, hullPoints[0])));

                        if (!bHaveFirstExpectedPoint && foundLines.Count != 0)
                        {
                            bHaveFirstExpectedPoint = true;
                            firstExpectedPoint = hullPoints[0];
                        }
                    }
                    else
                    {
                        foundLines = lines.FindAll(line =>
                            (Geo.CompareTwoPoints2D(line.Point1, hullPoints[i]) && Geo.CompareTwoPoints2D(line.Point2, hullPoints[i + 1])) ||
                            (Geo.CompareTwoPoints2D(line.Point2, hullPoints[i]) && Geo.CompareTwoPoints2D(line.Point1, hullPoints[i + 1])));

                        if (!bHaveFirstExpectedPoint && foundLines.Count != 0)
                        {
                            bHaveFirstExpectedPoint = true;
                            firstExpectedPoint = hullPoints[i + 1];
                        }
                    }

                    foreach (var line in foundLines)
                    {
                        connectedLines.Add(line);
                    }
                }

                return connectedLines;
            }

            /// <summary>
            /// Same steps as CollectOrderedPointList, but it returns a typed list instead of an
            /// ArrayList.
            /// </summary>
            public static List<Point> CollectOrderedPoints(List<LineSegment> orderedLoopedLines, Point expectedPoint)
            {
                var expectedPoints = new List<Point>();
                bool bHaveFirstExpectedPoint = Geo.CompareTwoPoints2D(expectedPoint, orderedLoopedLines[0].Point1);
                if (bHaveFirstExpectedPoint)
                {
                    var temp = new Point(orderedLoopedLines[0].Point1);
                    var line = orderedLoopedLines[0];
                    var pp = orderedLoopedLines[0].Point2;
                    line.Point1 = pp;
                    orderedLoopedLines[0].Point2 = temp;
                }

                foreach (var line2 in orderedLoopedLines)
                {
                    expectedPoints.Add(line2.Point1);
                    expectedPoints.Add(line2.Point2);
                }

                SortLinePoints(expectedPoints);

                return expectedPoints;
            }

            /// <summary>
            /// Builds the outline's vertex list from the chained segments. If the first segment's
            /// Point1 equals expectedPoint, its ends are swapped on the segment object itself. Both
            /// ends of every segment are then appended, and repeats are removed, keeping first
            /// occurrences. Example: segments (E,A), (A,B), (B,E) with expectedPoint E: the first
            /// becomes (A,E), giving A, E, A, B, B, E and then A, E, B.
            /// </summary>
            public static ArrayList CollectOrderedPointList(Point expectedPoint, List<LineSegment> orderedLoopedLines)
            {
                ArrayList expectedPoints = new ArrayList();
                bool bHaveFirstExpectedPoint = Geo.CompareTwoPoints2D(expectedPoint, orderedLoopedLines[0].Point1);
                if (bHaveFirstExpectedPoint)
                {
                    var temp = new Point(orderedLoopedLines[0].Point1);
                    // line and orderedLoopedLines[0] are the same object, so both assignments
                    // change that one segment.
                    var line = orderedLoopedLines[0];
                    var pp = orderedLoopedLines[0].Point2;
                    line.Point1 = pp;
                    orderedLoopedLines[0].Point2 = temp;
                }

                foreach (var line2 in orderedLoopedLines)
                {
                    expectedPoints.Add(line2.Point1);
                    expectedPoints.Add(line2.Point2);
                }

                SortLinePoints(expectedPoints);

                return expectedPoints;
            }

            /// <summary>
            /// Walks from startingPoint until it reaches the far end of the first segment, or comes
            /// back to startingPoint, and returns the walked segments in order. A hull-edge segment
            /// in processedLines takes priority whenever one touches the current point. Otherwise a
            /// direction is chosen among the segments of lines by largest signed angle, and the
            /// chosen segment is cut short at the nearest crossing where a segment turns left from
            /// it. processedLines is consumed. ShapeException is thrown after more than twice
            /// lines.Count steps or when no direction exists.
            /// </summary>
            public static List<LineSegment> TraceOutline(
                List<LineSegment> lines, 
                List<LineSegment> processedLines,
                Point startingPoint)
            {
                List<LineSegment> sortedLines = new List<LineSegment>();
                LineSegment outerLine = new LineSegment();
                Point currentPoint = new Point(startingPoint);
                LineSegment pendingLine = new LineSegment();
                List<Point> interPoints = new List<Point>();
                List<double> angles;
                List<LineSegment> possibleLines = new List<LineSegment>();
                IntersectionResult newRelativePoints;
                IntersectionResult closestRelativePoints;
                IntersectionResult checkableRelativePoints = new IntersectionResult();
                // Selects how the next direction is searched: 0 looks at all segments at the
                // current point, 1 reuses pendingLine found at an intersection, and any other
                // value, including the starting 2, uses FindSearchableBorderLines.
                int state = 2;
                bool bFound = false;
                // Counts steps; it bounds the walk and keeps the closing checks from firing during
                // the first steps.
                int loopCounter = 0;

                sortedLines.Add(processedLines[0]);
                LineSegment currentLine = processedLines[0];
                processedLines.RemoveAt(0);
                // The walk leaves startingPoint away from the first segment and ends on reaching
                // closingPoint, that segment's other end. closingLine is used to detect a later
                // segment crossing the first one.
                Point closingPoint = GetOtherPoint(currentPoint, currentLine);
                var closingLine = new LineSegment(closingPoint, startingPoint);

                while (true)
                {
                    // TakeLineContainingPoint removes the hull-edge segment from processedLines
                    // whether or not it is then used.
                    if (TakeLineContainingPoint(processedLines, currentPoint, ref currentLine))
                    {
                        double angle = GetAngleAtPoint(sortedLines[sortedLines.Count - 1], currentPoint, currentLine);
                        // -180 means the segment doubles back along the last one. It is dropped,
                        // and currentLine reverts to the last walked segment, so the next search
                        // starts from there.
                        if (Compare.EQ(-180, angle))
                        {
                            currentLine = sortedLines[sortedLines.Count - 1];
                        }
                        else
                        {
                            sortedLines.Add(currentLine);
                            currentPoint = GetOtherEndPoint(currentLine, currentPoint);
                            // After a hull edge, any later search uses FindSearchableBorderLines.
                            state = 2;
                        }
                    }
                    else if (Intersect.IntersectLineSegmentToLineSegment2D(closingLine, currentLine, ref interPoints, true) && loopCounter > 2)
                    {
                        // The current segment crosses the first one after at least three steps.
                        // The last walked segment is rewritten to run from the current segment's
                        // other end to closingPoint, which ends the walk at the check below.
                        currentPoint = GetOtherPoint(currentPoint, currentLine);
                        sortedLines[sortedLines.Count - 1].Point2 = closingPoint;
                        sortedLines[sortedLines.Count - 1].Point1 = currentPoint;
                        currentPoint = closingPoint;
                    }
                    else
                    {
                        switch (state)
                        {
                            case 0:
                                // Candidates are all segments touching the current point, measured
                                // from the current segment; FindLinesContainingPoint throws
                                // ShapeException if none touch it.
                                possibleLines = FindLinesContainingPoint(currentPoint, lines);
                                angles = GetAnglesToSegments(currentLine, currentPoint, possibleLines);
                                outerLine = GetLongestLine(GetLinesWithTheExpectedAngle(possibleLines, angles));
                                break;
                            case 1:
                                outerLine = pendingLine;
                                break;
                            default:
                                // Candidates come from FindSearchableBorderLines, which also
                                // splits segments that the current point lies inside.
                                possibleLines = FindSearchableBorderLines(lines, currentLine, currentPoint);
                                angles = GetAnglesToSegments(currentLine, currentPoint, possibleLines);
                                outerLine = GetLongestLine(GetLinesWithTheExpectedAngle(possibleLines, angles));
                                break;
                        }

                        // Finds where the chosen segment, followed from the current point, meets
                        // other segments. Single crossings come back with their distances;
                        // collinear overlaps around the chosen segment's far end are written to
                        // checkableRelativePoints.
                        newRelativePoints = GetNearestSearchedPoints(lines, outerLine, currentPoint, ref checkableRelativePoints);

                        // Crossings are tried nearest first. Each pass moves the group at the
                        // smallest distance out of newRelativePoints, so the loop ends once a
                        // usable turn is found or no groups remain.
                        if (newRelativePoints.Segments.Count > 0)
                        {
                            do
                            {
                                double closestDistance = GetClosestDistance(newRelativePoints);
                                closestRelativePoints = SplitByDistance(newRelativePoints, closestDistance);
                                // Angles are measured at the crossing point, arriving from the
                                // current point; a zero angle means the candidate runs straight
                                // along the path, and it is discarded.
                                angles = GetAnglesToSegments(
                                    new LineSegment(currentPoint, closestRelativePoints.Points[0]),
                                    closestRelativePoints.Points[0],
                                    closestRelativePoints.Segments);

                                for (int i = angles.Count - 1; i > -1; i--)
                                {
                                    if (Compare.ZR(angles[i]))
                                    {
                                        closestRelativePoints.Points.RemoveAt(i);
                                        closestRelativePoints.Segments.RemoveAt(i);
                                        closestRelativePoints.Distances.Remove(i);
                                        angles.RemoveAt(i);
                                    }
                                }

                                // A candidate with a non-negative turn becomes pendingLine. The
                                // walk steps only to the crossing point, and the next step follows
                                // pendingLine through state 1.
                                if (FindLinesInExpectedAngle(angles, closestRelativePoints, ref pendingLine))
                                {
                                    // If the crossing lies 90 degrees or more away from the
                                    // current point as seen from the chosen segment's far end,
                                    // which is the case past that end, the far end is used
                                    // instead.
                                    if (!PointIsNotTheOriginalIniSub(outerLine, closestRelativePoints.Points[0], currentPoint))
                                    {
                                        closestRelativePoints.Points[0] = GetOtherPoint(currentPoint, outerLine);
                                    }

                                    state = 1;
                                    currentLine = new LineSegment(currentPoint, closestRelativePoints.Points[0]);
                                    sortedLines.Add(currentLine);
                                    currentPoint = closestRelativePoints.Points[0];
                                    bFound = true;
                                }
                            }
                            while (newRelativePoints.Segments.Count > 0 && !bFound);
                        }

                        // With no usable crossing, collinear overlaps are checked, and only
                        // candidates at zero angle, continuing straight on, are kept.
                        if (!bFound && checkableRelativePoints.Segments.Count > 0)
                        {
                            angles = GetAnglesToSegments(
                                new LineSegment(currentPoint, checkableRelativePoints.Points[0]),
                                checkableRelativePoints.Points[0],
                                checkableRelativePoints.Segments);

                            for (int i = angles.Count - 1; i > -1; i--)
                            {
                                if (Compare.NZ(angles[i]))
                                {
                                    checkableRelativePoints.Points.RemoveAt(i);
                                    checkableRelativePoints.Segments.RemoveAt(i);
                                    angles.RemoveAt(i);
                                }
                            }

                            if (FindLinesInExpectedAngle(angles, checkableRelativePoints, ref pendingLine))
                            {
                                state = 1;
                                Point otherPoint = GetOtherPoint(checkableRelativePoints.Points[0], pendingLine);
                                // pendingLine is stretched to start at the current point, so the
                                // next step covers the overlap and the piece beyond it as one
                                // segment. The decrement cancels the increment below, so this step
                                // does not count toward the limit.
                                pendingLine = new LineSegment(currentPoint, otherPoint);
                                loopCounter--;
                                bFound = true;
                            }
                        }

                        // No crossing changed the path, so the whole chosen segment is walked and
                        // the next search looks at all segments at its far end.
                        if (!bFound)
                        {
                            state = 0;
                            currentLine = outerLine;
                            sortedLines.Add(currentLine);
                            currentPoint = GetOtherEndPoint(currentLine, currentPoint);
                        }

                        // Reset so the next step starts a fresh search.
                        bFound = false;
                    }

                    loopCounter++;

                    // Example: with 10 segments in lines, the walk throws when loopCounter reaches
                    // 21 without having closed.
                    if (loopCounter > 2 * lines.Count)
                    {
                        throw new ShapeException("Lineset");
                    }

                    if (Geo.CompareTwoPoints2D(currentPoint, closingPoint))
                    {
                        return sortedLines;
                    }

                    // Coming back to startingPoint also ends the walk, but not during the first
                    // steps, while the walk is still next to it.
                    if (Geo.CompareTwoPoints2D(currentPoint, startingPoint) && loopCounter > 2)
                    {
                        return sortedLines;
                    }
                }
            }

            /// <summary>
            /// Collects both ends of every segment, removes repeated points, and lets
            /// Geo.ConvexHull replace the list with the hull vertices in its own order.
            /// </summary>
            public static List<Point> GetConvexHull(List<LineSegment> lines)
            {
                List<Point> points = new List<Point>();

                foreach (var line in lines)
                {
                    points.Add(line.Point1);
                    points.Add(line.Point2);
                }
                
                SortLinePoints(points);
                Geo.ConvexHull(ref points, false);

                return points;
            }

            /// <summary>
            /// Returns the first of the longest segments, because a tie does not pass the strict
            /// greater-than test. An empty list, or one whose lengths all compare equal to zero,
            /// leaves index at -1, and lines[-1] then throws ArgumentOutOfRangeException.
            /// </summary>
            private static LineSegment GetLongestLine(List<LineSegment> lines)
            {
                double distLength = 0;
                int index = -1;
                for (int i = 0; i < lines.Count; i++)
                {
                    double dist = Geo.GetDistanceBeetveenTwoPoints2D(lines[i].Point1, lines[i].Point2);

                    if (Compare.GT(dist, distLength))
                    {
                        distLength = dist;
                        index = i;
                    }
                }

                return lines[index];
            }

            /// <summary>
            /// Picks the largest angle and returns false when it is below zero, including for an
            /// empty list, since max starts at -1. Otherwise foundLineSegment becomes the longest
            /// of the segments sharing that angle, scanned from its first index. foundLineSegment
            /// is reset to a new segment even when false is returned.
            /// </summary>
            private static bool FindLinesInExpectedAngle(List<double> expectedAngles, IntersectionResult relLine, ref LineSegment foundLineSegment)
            {
                List<LineSegment> foundLines = new List<LineSegment>();
                foundLineSegment = new LineSegment();
                
                var max = -1d;
                int index = -1;
                for (int i = 0; i < expectedAngles.Count; i++)
                {
                    if (Compare.GT(expectedAngles[i], max))
                    {
                        max = expectedAngles[i];
                        index = i;
                    }
                }

                if (Compare.LT(max, 0))
                {
                    return false;
                }

                for (int i = index; i < relLine.Segments.Count; i++)
                {
                    if (Compare.EQ(expectedAngles[i], max))
                    {
                        foundLines.Add(relLine.Segments[i]);
                    }
                }

                foundLineSegment = GetLongestLine(foundLines);

                return true;
            }

            /// <summary>
            /// max starts at -181, below the lowest signed angle of -180, so any angle replaces it;
            /// it stays -181 only for an empty list, which throws ShapeException. Example: angles
            /// [-90, 45, 45, 10] give max 45 at index 1 and return candidates 1 and 2.
            /// </summary>
            private static List<LineSegment> GetLinesWithTheExpectedAngle(List<LineSegment> possibleLines, List<double> angles)
            {
                List<LineSegment> expectedLines = new List<LineSegment>();

                double max = -181;
                int index = -1;

                for (int i = 0; i < angles.Count; i++)
                {
                    if (Compare.GT(angles[i], max))
                    {
                        max = angles[i];
                        index = i;
                    }
                }

                if (Compare.EQ(max, -181))
                {
                    throw new ShapeException(
                        "No search direction found, possible stack overflow or faulty 3D object submitted");
                }

                for (int i = index; i < possibleLines.Count; i++)
                {
                    if (Compare.EQ(angles[i], max))
                    {
                        expectedLines.Add(possibleLines[i]);
                    }
                }

                return expectedLines;
            }

            /// <summary>
            /// Moves every entry whose distance equals the given one from calculatedDistances into
            /// a new result, keeping the three lists aligned. The i-- revisits the index that the
            /// removal shifted into. The input shrinks, which is what lets the nearest-first loop
            /// in TraceOutline end.
            /// </summary>
            private static IntersectionResult SplitByDistance(IntersectionResult calculatedDistances, double distance)
            {
                var closestPoints = new IntersectionResult();

                for (int i = 0; i < calculatedDistances.Distances.Count; i++)
                {
                    if (!Compare.EQ(calculatedDistances.Distances[i], distance))
                    {
                        continue;
                    }

                    closestPoints.Distances.Add(calculatedDistances.Distances[i]);
                    closestPoints.Points.Add(calculatedDistances.Points[i]);
                    closestPoints.Segments.Add(calculatedDistances.Segments[i]);
                    calculatedDistances.Distances.RemoveAt(i);
                    calculatedDistances.Points.RemoveAt(i);
                    calculatedDistances.Segments.RemoveAt(i);
                    i--;
                }

                return closestPoints;
            }

            /// <summary>
            /// Needs at least one distance; TraceOutline calls it only while Segments is non-empty,
            /// and GetNearestSearchedPoints adds a distance with every segment.
            /// </summary>
            private static double GetClosestDistance(IntersectionResult calculatedDistances)
            {
                double min = calculatedDistances.Distances[0];

                foreach (var distance in calculatedDistances.Distances)
                {
                    if (Compare.LT(distance, min))
                    {
                        min = distance;
                    }
                }

                return min;
            }

            /// <summary>
            /// Returns the first segment touching point and removes it from lines. The removal
            /// inside the foreach is followed by an immediate return, so the enumerator is not
            /// advanced again.
            /// </summary>
            private static bool TakeLineContainingPoint(List<LineSegment> lines, Point point, ref LineSegment foundLine)
            {
                foreach (var line in lines)
                {
                    if (!Geo.CompareTwoPoints2D(point, line.Point1) && !Geo.CompareTwoPoints2D(point, line.Point2))
                    {
                        continue;
                    }

                    foundLine = line;
                    lines.Remove(line);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Works like SegmentHelper.SegmentsAtPoint, but an empty result throws ShapeException
            /// with a message made of MessageStrings text and the point's X and Y.
            /// </summary>
            private static List<LineSegment> FindLinesContainingPoint(Point point, List<LineSegment> lines)
            {
                var foundLines = new List<LineSegment>();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (Geo.CompareTwoPoints2D(point, lines[i].Point1) || Geo.CompareTwoPoints2D(point, lines[i].Point2))
                    {
                        foundLines.Add(lines[i]);
                    }
                }

                if (foundLines.Count == 0)
                {
                    throw new ShapeException(MessageStrings.bcn(122322) + point.X + MessageStrings.bcn(122352) + point.Y);
                }

                return foundLines;
            }

            /// <summary>
            /// Gives the same result as GetOtherEndPoint with the arguments swapped: Point1 unless
            /// it equals pt.
            /// </summary>
            private static Point GetOtherPoint(Point pt, LineSegment line)
            {
                if (!Geo.CompareTwoPoints2D(line.Point1, pt))
                {
                    return line.Point1;
                }

                return line.Point2;
            }

            /// <summary>
            /// Follows initLine from point to its other end and checks it against every segment in
            /// initLines. A single crossing with a segment whose ends differ from both point and
            /// the far end, and which PointIsBelowSearchedLine accepts, is returned with its
            /// distance from point. The whole segment is returned when the crossing is at one of
            /// its ends; otherwise the two pieces on either side are returned. A reported pair of
            /// points with the far end strictly inside a segment goes to outParams as the two
            /// pieces from the far end, without distances.
            /// </summary>
            private static IntersectionResult GetNearestSearchedPoints(List<LineSegment> initLines, LineSegment initLine,
                Point point,
                ref IntersectionResult outParams)
            {
                List<Point> interPoints = new List<Point>();
                IntersectionResult relLines = new IntersectionResult();
                // Replaced on every call, so the caller's earlier contents are dropped.
                outParams = new IntersectionResult();
                Point otherPoint = GetOtherPoint(point, initLine);
                LineSegment searchLine = new LineSegment(point, otherPoint);
                foreach (LineSegment line in initLines)
                {
                    if (!Intersect.IntersectLineSegmentToLineSegment2D(searchLine, line, ref interPoints, true))
                    {
                        continue;
                    }

                    // Two points were reported. For segments that are not parallel, one point is
                    // dropped: the first if the second coincides with an end of either segment,
                    // otherwise the second if the first does.
                    if (interPoints.Count > 1)
                    {
                        double angle = CalculateAngleBetweenLines(new Vector(searchLine.Point2 - searchLine.Point1), new Vector(line.Point2 - line.Point1));
                        if (AngleCanBeCalculated(angle))
                        {
                            if (Geo.CompareTwoPoints2D(interPoints[1], searchLine.Point1) ||
                                Geo.CompareTwoPoints2D(interPoints[1], searchLine.Point2) ||
                                Geo.CompareTwoPoints2D(interPoints[1], line.Point1) ||
                                Geo.CompareTwoPoints2D(interPoints[1], line.Point2))
                            {
                                interPoints.Remove(interPoints[0]);
                            }
                            else if (Geo.CompareTwoPoints2D(interPoints[0], searchLine.Point1) ||
                                     Geo.CompareTwoPoints2D(interPoints[0], searchLine.Point2) ||
                                     Geo.CompareTwoPoints2D(interPoints[0], line.Point1) ||
                                     Geo.CompareTwoPoints2D(interPoints[0], line.Point2))
                            {
                                interPoints.Remove(interPoints[1]);
                            }
                        }
                        else if (Geo.CompareTwoPoints2D(interPoints[1], otherPoint) &&
                                 !Geo.CompareTwoPoints2D(interPoints[1], line.Point1) &&
                                 !Geo.CompareTwoPoints2D(interPoints[1], line.Point2))
                        {
                            double originalIniSubIniDist =
                                Geo.GetDistanceBeetveenTwoPoints2D(interPoints[0], searchLine.Point2);
                            Point endPoint;
                            if (Compare.ZR(angle))
                            {
                                endPoint = line.Point2;
                            }
                            else
                            {
                                endPoint = line.Point1;
                            }
                            
                            double distance = Geo.GetDistanceBeetveenTwoPoints2D(interPoints[0], endPoint);
                            if (Compare.LT(distance, originalIniSubIniDist))
                            {
                                interPoints[1] = endPoint;
                            }
                        }

                        // If the far end still lies strictly inside line, line is split there, and
                        // both pieces go to outParams for the collinear check in TraceOutline.
                        if (interPoints.Count != 1 && Geo.CompareTwoPoints2D(interPoints[1], otherPoint) &&
                            !Geo.CompareTwoPoints2D(interPoints[1], line.Point1) &&
                            !Geo.CompareTwoPoints2D(interPoints[1], line.Point2))
                        {
                            outParams.Points.Add(otherPoint);
                            outParams.Segments.Add(new LineSegment(otherPoint, line.Point1));
                            outParams.Points.Add(otherPoint);
                            outParams.Segments.Add(new LineSegment(otherPoint, line.Point2));
                        }
                    }

                    // PointIsOnTheLine is true when a point equals neither end of the segment, so
                    // these conditions exclude segments touching the search's start or far end.
                    if (interPoints.Count == 1 && PointIsOnTheLine(line, point) &&
                        PointIsOnTheLine(line, otherPoint) &&
                        PointIsBelowSearchedLine(searchLine, interPoints[0], line))
                    {
                        if (Geo.CompareTwoPoints2D(interPoints[0], line.Point1) ||
                            Geo.CompareTwoPoints2D(interPoints[0], line.Point2))
                        {
                            relLines.Segments.Add(line);
                            relLines.Points.Add(interPoints[0]);
                            relLines.Distances.Add(Geo.GetDistanceBeetveenTwoPoints2D(point, interPoints[0]));
                        }
                        else
                        {
                            // The crossing splits line in two. Both pieces share the crossing
                            // point and the distance, so they are compared together later.
                            relLines.Segments.Add(new LineSegment(interPoints[0], line.Point1));
                            relLines.Points.Add(interPoints[0]);
                            relLines.Distances.Add(Geo.GetDistanceBeetveenTwoPoints2D(point, interPoints[0]));
                            relLines.Segments.Add(new LineSegment(interPoints[0], line.Point2));
                            relLines.Points.Add(interPoints[0]);
                            relLines.Distances.Add(Geo.GetDistanceBeetveenTwoPoints2D(point, interPoints[0]));
                        }
                    }
                }

                return relLines;
            }

            /// <summary>
            /// Gathers candidates for leaving point after arriving along initLine. A segment that
            /// does not cross it is kept when exactly one of its ends is point; a segment with both
            /// ends at point is not. A crossing segment with an end at point and a single reported
            /// point is kept whole. When two points are reported and the second is point lying
            /// strictly inside the segment, the segment is split at point and both pieces are kept.
            /// </summary>
            private static List<LineSegment> FindSearchableBorderLines(List<LineSegment> initLines, LineSegment initLine, Point point)
            {
                List<Point> interPoints = new List<Point>();
                List<LineSegment> outputLines = new List<LineSegment>();
                var reversedLine = new LineSegment(GetOtherPoint(point, initLine), point);

                foreach (var line in initLines)
                {
                    bool bHasInterSection =
                        Intersect.IntersectLineSegmentToLineSegment2D(reversedLine, line, ref interPoints, true);

                    if (!bHasInterSection)
                    {
                        if (Geo.CompareTwoPoints2D(point, line.Point1) ^ Geo.CompareTwoPoints2D(point, line.Point2))
                        {
                            outputLines.Add(line);
                        }

                        continue;
                    }

                    bool isNotEndPoint = PointIsOnTheLine(line, point);

                    if (!isNotEndPoint && interPoints.Count == 1)
                    {
                        outputLines.Add(line);
                        continue;
                    }

                    if (interPoints.Count <= 1 || !Geo.CompareTwoPoints2D(interPoints[1], point) ||
                        Geo.CompareTwoPoints2D(interPoints[1], line.Point1) ||
                        Geo.CompareTwoPoints2D(interPoints[1], line.Point2))
                    {
                        continue;
                    }

                    outputLines.Add(new LineSegment(point, line.Point1));
                    outputLines.Add(new LineSegment(point, line.Point2));
                }

                return outputLines;
            }

            /// <summary>
            /// GetAngleBetween gives radians, which are converted to degrees in the range 0 to 180.
            /// The result becomes 360 minus the angle only when the Y part of the normalized cross
            /// product is positive. For two vectors with zero Z, the cross product lies along Z, so
            /// their angle stays within 0 to 180.
            /// </summary>
            private static double CalculateAngleBetweenLines(Vector referenceVector, Vector activeVector)
            {
                double angle = referenceVector.GetAngleBetween(activeVector) * Constants.RAD_TO_DEG;

                if (Compare.GT(
                    referenceVector.GetNormal().Cross(activeVector.GetNormal()).GetNormal().Y, 0))
                {
                    angle = 360 - angle;
                }

                return angle;
            }

            /// <summary>
            /// True unless the angle compares equal to 0 or 180, that is, unless the two directions
            /// are parallel.
            /// </summary>
            private static bool AngleCanBeCalculated(double angle)
            {
                return Compare.NZ(angle) && Compare.NE(angle, 180);
            }

            /// <summary>
            /// Measures, at the end of line away from originalIniSub, the angle between the
            /// directions to originalIniSub and to pointIsOnToLine. Below 90 degrees it returns
            /// true; at 90 degrees or more it returns false. Example: for line C to F and a point
            /// beyond F, the two directions from F are opposite, 180 degrees, so the result is
            /// false.
            /// </summary>
            private static bool PointIsNotTheOriginalIniSub(LineSegment line, Point pointIsOnToLine, Point originalIniSub)
            {
                bool origIni = true;

                if (Compare.GE(CalculateAngleBetweenLines(new Vector(originalIniSub - GetOtherPoint(originalIniSub, line)), new Vector(pointIsOnToLine - GetOtherPoint(originalIniSub, line))), 90))
                {
                    origIni = false;
                }

                return origIni;
            }

            /// <summary>
            /// Returns true when pt lies along line's direction from its Point1, at zero angle.
            /// Otherwise it returns true only if the direction from pt to the other end of
            /// searchedLine, signed like the turn angles, is strictly between 0 and 90 degrees,
            /// that is, a left turn from line of less than a right angle.
            /// </summary>
            private static bool PointIsBelowSearchedLine(LineSegment line, Point pt, LineSegment searchedLine)
            {
                bool cw = true;

                var lineVector = new Vector(line.Point2 - line.Point1);
                var firstPLine = new Vector(pt - line.Point1);
                
                var angToLine = CalculateAngleBetweenLines(lineVector, firstPLine);
                
                Point otherPoint = GetOtherPoint(pt, searchedLine);

                double angToOtherPoint;
                
                Vector rotatedVectorWith90Deg = new Vector(lineVector.Y, -lineVector.X, 0);

                if (Compare.GT(angToLine, 0))
                {
                    firstPLine = new Vector(otherPoint - pt);
                    var angToLineRotated = CalculateAngleBetweenLines(rotatedVectorWith90Deg, firstPLine);
                    
                    var angToOtherPointOrigin = CalculateAngleBetweenLines(lineVector, firstPLine);
                    angToOtherPoint = angToOtherPointOrigin;

                    if (Compare.LE(angToLineRotated, 90))
                    {
                        angToOtherPoint = angToOtherPointOrigin * -1;
                    }
                    
                    if (Compare.LE(angToOtherPoint, 0) ||
                        Compare.GE(angToOtherPoint, 90))
                    {
                        cw = false;
                    }
                }

                return cw;
            }

            /// <summary>
            /// True when point equals neither end of line; a point off the segment altogether also
            /// gives true.
            /// </summary>
            private static bool PointIsOnTheLine(LineSegment line, Point point)
            {
                return !Geo.CompareTwoPoints2D(point, line.Point1) && !Geo.CompareTwoPoints2D(point, line.Point2);
            }

            /// <summary>
            /// Removes, in place, every point that compares equal in 2D to an earlier one, keeping
            /// first occurrences in their original order. Taking IList lets it serve both
            /// List&lt;Point&gt; and ArrayList.
            /// </summary>
            private static void SortLinePoints(IList points)
            {
                int i = 0;
                while (i < points.Count)
                {
                    for (int j = points.Count - 1; j > i; j--)
                    {
                        if (!Geo.CompareTwoPoints2D((Point)points[i], (Point)points[j]))
                        {
                            continue;
                        }

                        points.RemoveAt(j);
                    }

                    i++;
                }
            }
        }

        /// <summary>
        /// Holds three index-aligned lists. Entry i is a point where a segment was met, the segment
        /// or piece to continue on from there, and its distance from the search start. The lists
        /// filled through outParams in GetNearestSearchedPoints carry no distances.
        /// </summary>
        private class IntersectionResult
        {
            public IntersectionResult()
            {
                Points = new List<Point>();
                Segments = new List<LineSegment>();
                Distances = new List<double>();
            }

            public List<double> Distances { get; set; }

            public List<Point> Points { get; set; }

            public List<LineSegment> Segments { get; set; }
        }

        /// <summary>
        /// Private, so only this class can catch it; Init turns it into a false result when it is
        /// thrown inside its try block.
        /// </summary>
        private class ShapeException : Exception
        {
            public ShapeException(string message) : base(message)
            {
            }
        }

        #endregion
    }
}
