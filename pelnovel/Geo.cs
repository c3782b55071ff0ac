using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Polygon = Tekla.Structures.Model.Polygon;

namespace pelnovel
{
    /// <summary>
    /// Plane and distance helpers over the Geometry3d types.
    /// </summary>
    public static class Geo
    {
        public static double GetDistanceBeetveenTwoPoints3D(Point first, Point second)
        {
            return Distance.PointToPoint(first, second);
        }

        public static double GetDistancePointFromLine(Point point, Line line)
        {
            return Distance.PointToLine(point, line);
        }

        /// <summary>
        /// Tests the point against the polygon in the XY plane of the current system (Z is
        /// ignored). A point on an edge gives onEdgeCounts.
        /// </summary>
        public static bool IsPointInsidePolygon2D(Polygon polygon, Point point, bool onEdgeCounts)
        {
            bool inside = false;
            int count = polygon.Points.Count;
            for (int index = 0, previous = count - 1; index < count; previous = index++)
            {
                Point first = polygon.Points[index] as Point;
                Point second = polygon.Points[previous] as Point;
                if (IsOnSegment2D(point, first, second))
                {
                    return onEdgeCounts;
                }
                if ((first.Y > point.Y) != (second.Y > point.Y)
                    && point.X < (second.X - first.X) * (point.Y - first.Y) / (second.Y - first.Y) + first.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        public static CoordinateSystem GetCoordinateSystemFromPolygon(Polygon polygon)
        {
            List<Point> points = new List<Point>();
            foreach (Point point in polygon.Points)
            {
                points.Add(point);
            }
            return GetCoordinateSystemFromPolygon(points);
        }

        /// <summary>
        /// Origin at the first point, X toward the second, Y in the polygon's plane square to X
        /// (taken from the first point that is not on the X line).
        /// </summary>
        public static CoordinateSystem GetCoordinateSystemFromPolygon(List<Point> points)
        {
            Point origin = new Point(points[0]);
            Vector axisX = new Vector(points[1] - points[0]);
            Vector axisY = new Vector();
            for (int index = 2; index < points.Count; index++)
            {
                axisY = GetNormalVectorInPlane(axisX, new Vector(points[index] - points[0]));
                if (Compare.NZ(axisY.Dot(axisY)))
                {
                    break;
                }
            }
            return new CoordinateSystem(origin, axisX.GetNormal(), axisY);
        }

        /// <summary>
        /// The unit vector in the plane of both vectors that is square to the first, on the side
        /// of the second.
        /// </summary>
        public static Vector GetNormalVectorInPlane(Vector first, Vector second)
        {
            Vector axis = first.GetNormal();
            Vector normal = new Vector(second - axis * second.Dot(axis));
            if (Compare.ZR(System.Math.Sqrt(normal.Dot(normal))))
            {
                return new Vector();
            }
            return normal.GetNormal();
        }

        internal static bool IsOnSegment2D(Point point, Point first, Point second)
        {
            Point flatPoint = new Point(point.X, point.Y, 0);
            LineSegment segment = new LineSegment(new Point(first.X, first.Y, 0), new Point(second.X, second.Y, 0));
            return Compare.ZR(Distance.PointToLineSegment(flatPoint, segment));
        }

        /// <summary>
        /// True when the two points lie within the comparison tolerance on every axis.
        /// </summary>
        public static bool CompareTwoPoints3D(Point first, Point second)
        {
            return Compare.EQ(first.X, second.X) && Compare.EQ(first.Y, second.Y) && Compare.EQ(first.Z, second.Z);
        }

        /// <summary>
        /// True when the two points lie within the comparison tolerance in X and Y (Z is ignored).
        /// </summary>
        public static bool CompareTwoPoints2D(Point first, Point second)
        {
            return Compare.EQ(first.X, second.X) && Compare.EQ(first.Y, second.Y);
        }

        /// <summary>
        /// True when the two segments join the same two points in X and Y, in either direction.
        /// </summary>
        public static bool CompareTwoLinesSegment2D(LineSegment first, LineSegment second)
        {
            return (CompareTwoPoints2D(first.Point1, second.Point1) && CompareTwoPoints2D(first.Point2, second.Point2))
                || (CompareTwoPoints2D(first.Point1, second.Point2) && CompareTwoPoints2D(first.Point2, second.Point1));
        }

        /// <summary>
        /// Replaces the points with the corners of their convex hull in X and Y, starting at the
        /// lowest of the leftmost points, clockwise seen from +Z (counter-clockwise when
        /// counterClockwise is set). Points on a hull edge are not corners.
        /// </summary>
        public static void ConvexHull(ref List<Point> points, bool counterClockwise)
        {
            List<Point> sorted = new List<Point>(points);
            sorted.Sort((first, second) => first.X != second.X ? first.X.CompareTo(second.X) : first.Y.CompareTo(second.Y));
            List<Point> hull = new List<Point>();
            // Monotone chain, counter-clockwise: the lower chain left to right, then the upper chain back.
            for (int pass = 0; pass < 2; pass++)
            {
                int chainStart = hull.Count;
                foreach (Point point in sorted)
                {
                    while (hull.Count >= chainStart + 2 && Compare.LE(Turn2D(hull[hull.Count - 2], hull[hull.Count - 1], point), 0))
                    {
                        hull.RemoveAt(hull.Count - 1);
                    }
                    hull.Add(point);
                }
                hull.RemoveAt(hull.Count - 1);
                sorted.Reverse();
            }
            if (!counterClockwise && hull.Count > 1)
            {
                hull.Reverse(1, hull.Count - 1);
            }
            points = hull;
        }

        /// <summary>
        /// Positive when first, second, third turn counter-clockwise seen from +Z.
        /// </summary>
        private static double Turn2D(Point first, Point second, Point third)
        {
            return (second.X - first.X) * (third.Y - first.Y) - (second.Y - first.Y) * (third.X - first.X);
        }

        public static Point GetCenterPoint3D(Point first, Point second)
        {
            return new Point((first.X + second.X) / 2.0, (first.Y + second.Y) / 2.0, (first.Z + second.Z) / 2.0);
        }

        /// <summary>
        /// The point reached from point by distance along the line towards the other point.
        /// </summary>
        public static Point MovePointOnLine(Point point, Point towards, double distance)
        {
            Vector direction = new Vector(towards.X - point.X, towards.Y - point.Y, towards.Z - point.Z).GetNormal();
            return new Point(point.X + direction.X * distance, point.Y + direction.Y * distance, point.Z + direction.Z * distance);
        }

        /// <summary>
        /// The angle in radians between the vector first-second and the vector third-fourth.
        /// </summary>
        public static double VectorAngle(Point first, Point second, Point third, Point fourth)
        {
            Vector one = new Vector(second.X - first.X, second.Y - first.Y, second.Z - first.Z);
            Vector two = new Vector(fourth.X - third.X, fourth.Y - third.Y, fourth.Z - third.Z);
            return one.GetAngleBetween(two);
        }

        /// <summary>
        /// The distance in plan (X and Y only).
        /// </summary>
        public static double GetDistanceBeetveenTwoPoints2D(Point first, Point second)
        {
            return Math.Sqrt((first.X - second.X) * (first.X - second.X) + (first.Y - second.Y) * (first.Y - second.Y));
        }

        /// <summary>
        /// The angle at origin between the directions to first and second, in radians.
        /// </summary>
        public static double GetAngle3D(Point origin, Point first, Point second)
        {
            return new Vector(first - origin).GetAngleBetween(new Vector(second - origin));
        }

        /// <summary>
        /// The angle at origin between the directions to first and second seen in plan (Z
        /// dropped), in radians.
        /// </summary>
        public static double GetAngle2D(Point origin, Point first, Point second)
        {
            return GetAngle3D(new Point(origin.X, origin.Y), new Point(first.X, first.Y), new Point(second.X, second.Y));
        }

        /// <summary>
        /// The point of each segment nearest to the other: index 0 on first, 1 on second. With
        /// infinite set, the segments are taken as whole lines.
        /// </summary>
        public static Point[] GetClosestPointsBetweenTwoLineSegments3D(LineSegment first, LineSegment second, bool infinite)
        {
            Vector u = new Vector(first.Point2 - first.Point1);
            Vector v = new Vector(second.Point2 - second.Point1);
            Vector w = new Vector(first.Point1 - second.Point1);
            double a = u.Dot(u), b = u.Dot(v), c = v.Dot(v), d = u.Dot(w), e = v.Dot(w);
            double denominator = a * c - b * b;
            double s = denominator > 1e-12 ? (b * e - c * d) / denominator : 0;
            if (!infinite)
            {
                s = Math.Max(0, Math.Min(1, s));
            }
            double t = c > 1e-12 ? (b * s + e) / c : 0;
            if (!infinite && (t < 0 || t > 1))
            {
                t = Math.Max(0, Math.Min(1, t));
                s = a > 1e-12 ? Math.Max(0, Math.Min(1, (b * t - d) / a)) : 0;
            }
            return new[] { new Point(first.Point1 + u * s), new Point(second.Point1 + v * t) };
        }
    }
}
