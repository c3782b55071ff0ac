// Stand-in for the Tekla Structures API (not the real product): 3D geometry, plain vector math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tekla.Structures.Geometry3d
{
    public class Point
    {
        internal const double EPSILON = 0.001;
        public double X;
        public double Y;
        public double Z;

        public Point()
        {
        }

        public Point(double x, double y)
            : this(x, y, 0.0)
        {
        }

        public Point(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point(Point point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
        }

        public static Point operator +(Point p1, Point p2)
        {
            return new Point(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
        }

        public static Point operator -(Point p1, Point p2)
        {
            return new Point(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
        }

        /// <summary>
        /// Point.AreEqual is public in Tekla but internal here, so code outside this assembly has
        /// to use Equals, which gives the same tolerant result for two points.
        /// </summary>
        internal static bool AreEqual(Point p1, Point p2)
        {
            if (ReferenceEquals(p1, p2))
            {
                return true;
            }
            if (ReferenceEquals(p1, null) || ReferenceEquals(p2, null))
            {
                return false;
            }
            return Math.Abs(p1.X - p2.X) < EPSILON && Math.Abs(p1.Y - p2.Y) < EPSILON && Math.Abs(p1.Z - p2.Z) < EPSILON;
        }

        public override bool Equals(object obj)
        {
            return AreEqual(this, obj as Point);
        }

        // Equality has a tolerance, so equal points must share one hash.
        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000}, {1:0.000}, {2:0.000})", X, Y, Z);
        }
    }

    public class Vector : Point
    {
        public Vector()
        {
        }

        public Vector(double x, double y, double z)
            : base(x, y, z)
        {
        }

        public Vector(Point point)
            : base(point)
        {
        }

        public double GetLength()
        {
            return Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        public double Normalize()
        {
            return Normalize(1.0);
        }

        public double Normalize(double newLength)
        {
            double length = GetLength();
            if (length > 0.0)
            {
                X = X / length * newLength;
                Y = Y / length * newLength;
                Z = Z / length * newLength;
            }
            return length;
        }

        public Vector GetNormal()
        {
            Vector v = new Vector(this);
            v.Normalize();
            return v;
        }

        public double Dot(Vector v)
        {
            return X * v.X + Y * v.Y + Z * v.Z;
        }

        public Vector Cross(Vector v)
        {
            return Cross(this, v);
        }

        public static Vector Cross(Vector v1, Vector v2)
        {
            return new Vector(v1.Y * v2.Z - v1.Z * v2.Y, v1.Z * v2.X - v1.X * v2.Z, v1.X * v2.Y - v1.Y * v2.X);
        }

        public double GetAngleBetween(Vector v)
        {
            double l = GetLength() * v.GetLength();
            if (l == 0.0)
            {
                return 0.0;
            }
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, Dot(v) / l)));
        }

        public static Vector operator *(Vector v, double m)
        {
            return new Vector(v.X * m, v.Y * m, v.Z * m);
        }

        public static Vector operator *(double m, Vector v)
        {
            return v * m;
        }

        public static Vector operator +(Vector v1, Vector v2)
        {
            return new Vector(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }

        public static Vector operator -(Vector v1, Vector v2)
        {
            return new Vector(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        public static Vector operator -(Vector v)
        {
            return new Vector(-v.X, -v.Y, -v.Z);
        }

        // Any vector perpendicular to this one.
        internal Vector GetPerpendicular()
        {
            Vector axis = Math.Abs(X) < 0.9 * GetLength() ? new Vector(1, 0, 0) : new Vector(0, 1, 0);
            return Cross(axis).GetNormal();
        }
    }

    // Row-vector form: rows 0-2 are the images of the axes, row 3 the translation.
    public class Matrix
    {
        private readonly double[,] m = new double[4, 3];

        public Matrix()
        {
            m[0, 0] = 1.0;
            m[1, 1] = 1.0;
            m[2, 2] = 1.0;
        }

        internal double this[int row, int column]
        {
            get { return m[row, column]; }
            set { m[row, column] = value; }
        }

        public Point Transform(Point p)
        {
            return new Point(
                p.X * m[0, 0] + p.Y * m[1, 0] + p.Z * m[2, 0] + m[3, 0],
                p.X * m[0, 1] + p.Y * m[1, 1] + p.Z * m[2, 1] + m[3, 1],
                p.X * m[0, 2] + p.Y * m[1, 2] + p.Z * m[2, 2] + m[3, 2]);
        }

        internal Vector TransformVector(Point v)
        {
            return new Vector(
                v.X * m[0, 0] + v.Y * m[1, 0] + v.Z * m[2, 0],
                v.X * m[0, 1] + v.Y * m[1, 1] + v.Z * m[2, 1],
                v.X * m[0, 2] + v.Y * m[1, 2] + v.Z * m[2, 2]);
        }

        /// <summary>
        /// GetTranspose is public on Tekla's Matrix but internal here.
        /// </summary>
        internal Matrix GetTranspose()
        {
            Matrix r = new Matrix();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    r.m[i, j] = m[j, i];
                }
            }
            return r;
        }
    }

    /// <summary>
    /// MatrixFactory is a public class in Tekla with these same factory methods; here it and its
    /// methods are internal, so code outside this assembly reaches these matrices only through
    /// TransformationPlane.
    /// </summary>
    internal static class MatrixFactory
    {
        // Local coordinates of the coordinate system -> global.
        internal static Matrix FromCoordinateSystem(CoordinateSystem cs)
        {
            Vector x = cs.AxisX.GetNormal();
            Vector z = x.Cross(cs.AxisY).GetNormal();
            Vector y = z.Cross(x).GetNormal();
            Matrix r = new Matrix();
            Vector[] axes = { x, y, z };
            for (int i = 0; i < 3; i++)
            {
                r[i, 0] = axes[i].X;
                r[i, 1] = axes[i].Y;
                r[i, 2] = axes[i].Z;
            }
            r[3, 0] = cs.Origin.X;
            r[3, 1] = cs.Origin.Y;
            r[3, 2] = cs.Origin.Z;
            return r;
        }

        // Global coordinates -> local coordinates of the coordinate system.
        internal static Matrix ToCoordinateSystem(CoordinateSystem cs)
        {
            Matrix r = FromCoordinateSystem(cs).GetTranspose();
            Point t = r.TransformVector(cs.Origin);
            r[3, 0] = -t.X;
            r[3, 1] = -t.Y;
            r[3, 2] = -t.Z;
            return r;
        }

        internal static Matrix Rotate(double angle, Vector axis)
        {
            Vector u = axis.GetNormal();
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            double t = 1.0 - c;
            Matrix r = new Matrix();
            // Column form R, stored transposed (row vectors).
            double[,] rc =
            {
                { t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y },
                { t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X },
                { t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c },
            };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    r[i, j] = rc[j, i];
                }
            }
            return r;
        }
    }

    public class CoordinateSystem
    {
        public Point Origin { get; set; }
        public Vector AxisX { get; set; }
        public Vector AxisY { get; set; }

        public CoordinateSystem()
            : this(new Point(), new Vector(1, 0, 0), new Vector(0, 1, 0))
        {
        }

        public CoordinateSystem(Point origin, Vector axisX, Vector axisY)
        {
            Origin = origin;
            AxisX = axisX;
            AxisY = axisY;
        }
    }

    public class GeometricPlane
    {
        public Point Origin { get; set; }
        public Vector Normal { get; set; }

        public GeometricPlane()
            : this(new Point(), new Vector(0, 0, 1))
        {
        }

        public GeometricPlane(Point origin, Vector normal)
        {
            Origin = origin;
            Normal = normal;
        }

        public GeometricPlane(Point origin, Vector xAxis, Vector yAxis)
            : this(origin, xAxis.Cross(yAxis))
        {
        }

        public GeometricPlane(CoordinateSystem cs)
            : this(cs.Origin, cs.AxisX, cs.AxisY)
        {
        }

        public Vector GetNormal()
        {
            return Normal.GetNormal();
        }
    }

    public class Line
    {
        public Point Origin { get; set; }
        public Vector Direction { get; set; }

        public Line(Point p1, Point p2)
            : this(p1, new Vector(p2 - p1))
        {
        }

        public Line(Point origin, Vector direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Line(LineSegment segment)
            : this(segment.Point1, segment.Point2)
        {
        }
    }

    public class LineSegment
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public LineSegment()
            : this(new Point(), new Point())
        {
        }

        public LineSegment(Point p1, Point p2)
        {
            Point1 = p1;
            Point2 = p2;
        }

        public double Length()
        {
            return Distance.PointToPoint(Point1, Point2);
        }
    }

    public class AABB
    {
        public Point MinPoint { get; set; }
        public Point MaxPoint { get; set; }

        public AABB()
            : this(new Point(), new Point())
        {
        }

        public AABB(Point minPoint, Point maxPoint)
        {
            MinPoint = minPoint;
            MaxPoint = maxPoint;
        }

        public bool IsInside(Point p)
        {
            return p.X >= MinPoint.X - Point.EPSILON && p.X <= MaxPoint.X + Point.EPSILON
                && p.Y >= MinPoint.Y - Point.EPSILON && p.Y <= MaxPoint.Y + Point.EPSILON
                && p.Z >= MinPoint.Z - Point.EPSILON && p.Z <= MaxPoint.Z + Point.EPSILON;
        }

        /// <summary>
        /// GetCenterPoint is public on Tekla's AABB but internal here.
        /// </summary>
        internal Point GetCenterPoint()
        {
            return new Point((MinPoint.X + MaxPoint.X) / 2, (MinPoint.Y + MaxPoint.Y) / 2, (MinPoint.Z + MaxPoint.Z) / 2);
        }
    }

    public static class Distance
    {
        public static double PointToPoint(Point p1, Point p2)
        {
            return new Vector(p1 - p2).GetLength();
        }

        public static double PointToLine(Point p, Line line)
        {
            return PointToPoint(p, Projection.PointToLine(p, line));
        }

        public static double PointToLineSegment(Point p, LineSegment segment)
        {
            Vector d = new Vector(segment.Point2 - segment.Point1);
            double l2 = d.Dot(d);
            double t = l2 == 0.0 ? 0.0 : new Vector(p - segment.Point1).Dot(d) / l2;
            t = Math.Max(0.0, Math.Min(1.0, t));
            return PointToPoint(p, segment.Point1 + d * t);
        }

        public static double PointToPlane(Point p, GeometricPlane plane)
        {
            return Math.Abs(new Vector(p - plane.Origin).Dot(plane.GetNormal()));
        }
    }

    public static class Projection
    {
        public static Point PointToPlane(Point p, GeometricPlane plane)
        {
            Vector n = plane.GetNormal();
            return p - n * new Vector(p - plane.Origin).Dot(n);
        }

        /// <summary>
        /// Projection.PointToLine is public in Tekla but internal here; outside code can only reach
        /// it through Distance.PointToLine.
        /// </summary>
        internal static Point PointToLine(Point p, Line line)
        {
            Vector d = line.Direction.GetNormal();
            return line.Origin + d * new Vector(p - line.Origin).Dot(d);
        }
    }

    public static class Parallel
    {
        /// <summary>
        /// Parallel.VectorToVector and Parallel.LineToLine are public in Tekla but internal here,
        /// and they take no tolerance argument; this stub uses a fixed limit instead.
        /// </summary>
        internal static bool VectorToVector(Vector v1, Vector v2)
        {
            return v1.GetNormal().Cross(v2.GetNormal()).GetLength() < 1e-6;
        }

        public static bool PlaneToPlane(GeometricPlane plane1, GeometricPlane plane2)
        {
            return VectorToVector(plane1.Normal, plane2.Normal);
        }

        public static bool LineToPlane(Line line, GeometricPlane plane)
        {
            return Math.Abs(line.Direction.GetNormal().Dot(plane.GetNormal())) < 1e-6;
        }

        internal static bool LineToLine(Line line1, Line line2)
        {
            return VectorToVector(line1.Direction, line2.Direction);
        }
    }

    public static class Intersection
    {
        public static Point LineToPlane(Line line, GeometricPlane plane)
        {
            if (Parallel.LineToPlane(line, plane))
            {
                return null;
            }
            Vector n = plane.GetNormal();
            double t = new Vector(plane.Origin - line.Origin).Dot(n) / line.Direction.Dot(n);
            return line.Origin + line.Direction * t;
        }

        public static Point LineSegmentToPlane(LineSegment segment, GeometricPlane plane)
        {
            Point p = LineToPlane(new Line(segment), plane);
            if (p == null || Distance.PointToLineSegment(p, segment) > Point.EPSILON)
            {
                return null;
            }
            return p;
        }

        public static Line PlaneToPlane(GeometricPlane plane1, GeometricPlane plane2)
        {
            if (Parallel.PlaneToPlane(plane1, plane2))
            {
                return null;
            }
            Vector n1 = plane1.GetNormal();
            Vector n2 = plane2.GetNormal();
            Vector d = n1.Cross(n2);
            // Point on both planes: from plane1's origin along the in-plane direction towards plane2.
            Vector inPlane = d.Cross(n1);
            Point p = LineToPlane(new Line(plane1.Origin, inPlane), plane2);
            return new Line(p, d.GetNormal());
        }

        // The shortest segment between two lines; null when they are parallel.
        public static LineSegment LineToLine(Line line1, Line line2)
        {
            Vector d1 = line1.Direction;
            Vector d2 = line2.Direction;
            Vector r = new Vector(line1.Origin - line2.Origin);
            double a = d1.Dot(d1);
            double b = d1.Dot(d2);
            double c = d2.Dot(d2);
            double d = d1.Dot(r);
            double e = d2.Dot(r);
            double den = a * c - b * b;
            if (Math.Abs(den) < 1e-12 * a * c || Parallel.LineToLine(line1, line2))
            {
                return null;
            }
            double s = (b * e - c * d) / den;
            double t = (a * e - b * d) / den;
            return new LineSegment(line1.Origin + d1 * s, line2.Origin + d2 * t);
        }
    }
}
