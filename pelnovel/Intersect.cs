using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// Intersections of lines and planes with part solids, in the current work plane.
    /// </summary>
    public static class Intersect
    {
        public class LineSolidIntersect
        {
            /// <summary>
            /// Works on the model's parts in the current work plane.
            /// </summary>
            public LineSolidIntersect(Model model)
            {
            }

            public List<Point> LineIntersect(Part part, Point start, Point end, Solid.SolidCreationTypeEnum type)
            {
                return LineIntersect(part, new LineSegment(start, end), type);
            }

            /// <summary>
            /// The points where the segment crosses the surface of the part's solid.
            /// </summary>
            public List<Point> LineIntersect(Part part, LineSegment segment, Solid.SolidCreationTypeEnum type)
            {
                return part.GetSolid(type).Intersect(segment).Cast<Point>().ToList();
            }
        }

        public class PlaneSolidIntersect
        {
            /// <summary>
            /// Works on the model's parts in the current work plane.
            /// </summary>
            public PlaneSolidIntersect(Model model)
            {
            }

            /// <summary>
            /// The closed sections of the part's solid by the plane through the three points, each
            /// as its corner points in order.
            /// </summary>
            public List<List<Point>> PlaneIntersectList(Part part, Point first, Point second, Point third, Solid.SolidCreationTypeEnum type)
            {
                List<LineSegment> edges = new List<LineSegment>();
                foreach (List<Point> cut in IntersectAllFaces(part.GetSolid(type), first, second, third))
                {
                    for (int index = 0; index + 1 < cut.Count; index += 2)
                    {
                        edges.Add(new LineSegment(cut[index], cut[index + 1]));
                    }
                }
                return ChainSegments(edges);
            }
        }

        /// <summary>
        /// For each face of the solid that the plane through the three points cuts (vertices on
        /// both sides), the points where the face outline meets the plane, in order along the
        /// cut line. A plane that only touches the solid gives an empty list.
        /// </summary>
        public static List<List<Point>> IntersectAllFaces(Solid solid, Point first, Point second, Point third)
        {
            Vector normal = new Vector(second - first).Cross(new Vector(third - first)).GetNormal();
            List<List<Point>> result = new List<List<Point>>();
            foreach (List<Point> face in GetFacesPoints(solid))
            {
                List<double> distances = face.Select(point => normal.Dot(new Vector(point - first))).ToList();
                if (!distances.Any(distance => Compare.GT(distance, 0)) || !distances.Any(distance => Compare.LT(distance, 0)))
                {
                    continue;
                }
                List<Point> cut = new List<Point>();
                for (int index = 0; index < face.Count; index++)
                {
                    int next = (index + 1) % face.Count;
                    double here = distances[index];
                    double there = distances[next];
                    if (Compare.ZR(here))
                    {
                        cut.Add(new Point(face[index]));
                    }
                    else if ((Compare.GT(here, 0) && Compare.LT(there, 0)) || (Compare.LT(here, 0) && Compare.GT(there, 0)))
                    {
                        Vector edge = new Vector(face[next] - face[index]);
                        cut.Add(face[index] + edge * (here / (here - there)));
                    }
                }
                Vector along = normal.Cross(new Vector(face[1] - face[0]).Cross(new Vector(face[2] - face[0])));
                result.Add(cut.OrderBy(point => along.Dot(new Vector(point - first))).ToList());
            }
            return result;
        }

        /// <summary>
        /// Where the two segments meet in X and Y (Z is ignored), into points (the list is
        /// replaced): the crossing point, or for segments on one line the ends of their overlap in
        /// the direction of first (one point where they only touch). Without endPointsCount, a
        /// point at an end of either segment is left out. True when a point is left.
        /// </summary>
        public static bool IntersectLineSegmentToLineSegment2D(LineSegment first, LineSegment second, ref List<Point> points, bool endPointsCount)
        {
            points = new List<Point>();
            Vector along = new Vector(first.Point2 - first.Point1);
            Line firstLine = new Line(new Point(first.Point1.X, first.Point1.Y), new Point(first.Point2.X, first.Point2.Y));
            if (Compare.ZR(Distance.PointToLine(new Point(second.Point1.X, second.Point1.Y), firstLine))
                && Compare.ZR(Distance.PointToLine(new Point(second.Point2.X, second.Point2.Y), firstLine)))
            {
                List<Point> ends = new[] { first.Point1, first.Point2, second.Point1, second.Point2 }
                    .Where(point => Geo.IsOnSegment2D(point, first.Point1, first.Point2) && Geo.IsOnSegment2D(point, second.Point1, second.Point2))
                    .OrderBy(point => along.X * (point.X - first.Point1.X) + along.Y * (point.Y - first.Point1.Y)).ToList();
                if (ends.Count > 0)
                {
                    points.Add(new Point(ends[0]));
                    if (!Geo.CompareTwoPoints2D(ends[0], ends[ends.Count - 1]))
                    {
                        points.Add(new Point(ends[ends.Count - 1]));
                    }
                }
            }
            else
            {
                double cross = along.X * (second.Point2.Y - second.Point1.Y) - along.Y * (second.Point2.X - second.Point1.X);
                if (cross != 0)
                {
                    double part = ((second.Point1.X - first.Point1.X) * (second.Point2.Y - second.Point1.Y)
                        - (second.Point1.Y - first.Point1.Y) * (second.Point2.X - second.Point1.X)) / cross;
                    Point crossing = first.Point1 + along * part;
                    if (Geo.IsOnSegment2D(crossing, first.Point1, first.Point2) && Geo.IsOnSegment2D(crossing, second.Point1, second.Point2))
                    {
                        points.Add(crossing);
                    }
                }
            }
            if (!endPointsCount)
            {
                points.RemoveAll(point => new[] { first.Point1, first.Point2, second.Point1, second.Point2 }.Any(end => Geo.CompareTwoPoints2D(point, end)));
            }
            return points.Count > 0;
        }

        /// <summary>
        /// The vertices of each face of the part's solid, one list per face.
        /// </summary>
        public static List<List<Point>> GetPartFacesPoints(Part part, Solid.SolidCreationTypeEnum type)
        {
            return GetFacesPoints(part.GetSolid(type));
        }

        private static List<List<Point>> GetFacesPoints(Solid solid)
        {
            List<List<Point>> faces = new List<List<Point>>();
            Tekla.Structures.Solid.FaceEnumerator faceEnumerator = solid.GetFaceEnumerator();
            while (faceEnumerator.MoveNext())
            {
                List<Point> face = new List<Point>();
                Tekla.Structures.Solid.LoopEnumerator loops = faceEnumerator.Current.GetLoopEnumerator();
                while (loops.MoveNext())
                {
                    Tekla.Structures.Solid.VertexEnumerator vertices = loops.Current.GetVertexEnumerator();
                    while (vertices.MoveNext())
                    {
                        face.Add(vertices.Current);
                    }
                }
                if (face.Count > 2)
                {
                    faces.Add(face);
                }
            }
            return faces;
        }

        /// <summary>
        /// Joins segments that share end points into closed outlines.
        /// </summary>
        private static List<List<Point>> ChainSegments(List<LineSegment> segments)
        {
            List<List<Point>> outlines = new List<List<Point>>();
            List<LineSegment> remaining = new List<LineSegment>(segments);
            while (remaining.Count > 0)
            {
                List<Point> outline = new List<Point> { remaining[0].Point1 };
                Point end = remaining[0].Point2;
                remaining.RemoveAt(0);
                while (!Geo.CompareTwoPoints3D(end, outline[0]))
                {
                    int index = remaining.FindIndex(segment => Geo.CompareTwoPoints3D(segment.Point1, end) || Geo.CompareTwoPoints3D(segment.Point2, end));
                    if (index < 0)
                    {
                        break;
                    }
                    outline.Add(end);
                    end = Geo.CompareTwoPoints3D(remaining[index].Point1, end) ? remaining[index].Point2 : remaining[index].Point1;
                    remaining.RemoveAt(index);
                }
                if (outline.Count > 2)
                {
                    outlines.Add(outline);
                }
            }
            return outlines;
        }
    }
}
