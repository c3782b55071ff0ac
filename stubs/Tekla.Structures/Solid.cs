// Stand-in for the Tekla Structures API (not the real product): solids as swept polygons with faces, loops and vertices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;

namespace Tekla.Structures.Model
{
    public class Solid
    {
        public enum SolidCreationTypeEnum
        {
            NORMAL,
            RAW,
            FITTED,
            HIGH_ACCURACY,
        }

        // A base polygon swept along a vector.
        internal class Prism
        {
            internal readonly List<Point> Section;
            internal readonly Vector Sweep;

            internal Prism(List<Point> section, Vector sweep)
            {
                Section = section;
                Sweep = sweep;
            }

            internal static Vector Normal(List<Point> p)
            {
                Vector n = new Vector();
                for (int i = 0; i < p.Count; i++)
                {
                    Point a = p[i];
                    Point b = p[(i + 1) % p.Count];
                    n.X += (a.Y - b.Y) * (a.Z + b.Z);
                    n.Y += (a.Z - b.Z) * (a.X + b.X);
                    n.Z += (a.X - b.X) * (a.Y + b.Y);
                }
                return n;
            }

            internal double Volume()
            {
                Vector n = Normal(Section);
                // Newell's vector is twice the area along the normal.
                return Math.Abs(n.Dot(Sweep)) / 2.0;
            }

            internal IEnumerable<Face> Faces()
            {
                if (Section.Count < 3)
                {
                    yield break;
                }
                bool ccw = Normal(Section).Dot(Sweep) > 0.0;
                List<Point> bottom = Section.Select(p => new Point(p)).ToList();
                List<Point> top = Section.Select(p => p + Sweep).ToList();
                Vector n = Normal(Section).GetNormal();
                if (ccw)
                {
                    bottom.Reverse();
                }
                else
                {
                    top.Reverse();
                }
                yield return new Face(ccw ? -n : n, bottom);
                yield return new Face(ccw ? n : -n, top);
                for (int i = 0; i < Section.Count; i++)
                {
                    Point a = Section[i];
                    Point b = Section[(i + 1) % Section.Count];
                    Vector side = new Vector(b - a).Cross(Sweep).GetNormal();
                    List<Point> loop = new List<Point> { new Point(a), new Point(b), b + Sweep, a + Sweep };
                    if (!ccw)
                    {
                        side = -side;
                        loop.Reverse();
                    }
                    yield return new Face(side, loop);
                }
            }
        }

        private readonly List<Prism> prisms;
        private readonly List<Face> faces;

        internal Solid(List<Prism> prisms)
        {
            this.prisms = prisms;
            faces = prisms.SelectMany(p => p.Faces()).ToList();
        }

        internal double Volume()
        {
            return prisms.Sum(p => p.Volume());
        }

        private IEnumerable<Point> Vertices()
        {
            return faces.SelectMany(f => f.Loops).SelectMany(l => l);
        }

        public Point MinimumPoint
        {
            get
            {
                List<Point> v = Vertices().ToList();
                return v.Count == 0 ? new Point() : new Point(v.Min(p => p.X), v.Min(p => p.Y), v.Min(p => p.Z));
            }
        }

        public Point MaximumPoint
        {
            get
            {
                List<Point> v = Vertices().ToList();
                return v.Count == 0 ? new Point() : new Point(v.Max(p => p.X), v.Max(p => p.Y), v.Max(p => p.Z));
            }
        }

        public FaceEnumerator GetFaceEnumerator()
        {
            return new FaceEnumerator(faces);
        }

        // Where the segment between the two points crosses the faces, in order from point1.
        public ArrayList Intersect(Point point1, Point point2)
        {
            return new ArrayList(LineHits(point1, point2));
        }

        public ArrayList Intersect(LineSegment segment)
        {
            return new ArrayList(LineHits(segment.Point1, segment.Point2));
        }

        private List<Point> LineHits(Point p1, Point p2)
        {
            const double tMin = -1e-9;
            const double tMax = 1.0 + 1e-9;
            Vector d = new Vector(p2 - p1);
            List<KeyValuePair<double, Point>> hits = new List<KeyValuePair<double, Point>>();
            if (d.GetLength() == 0.0)
            {
                return new List<Point>();
            }
            foreach (Face face in faces)
            {
                Point hit = Intersection.LineToPlane(new Line(p1, d), new GeometricPlane(face.Loops[0][0], face.Normal));
                if (hit == null || !face.Contains(hit))
                {
                    continue;
                }
                double t = new Vector(hit - p1).Dot(d) / d.Dot(d);
                if (t >= tMin && t <= tMax && !hits.Any(h => Point.AreEqual(h.Value, hit)))
                {
                    hits.Add(new KeyValuePair<double, Point>(t, hit));
                }
            }
            return hits.OrderBy(h => h.Key).Select(h => h.Value).ToList();
        }
    }
}

namespace Tekla.Structures.Solid
{
    public class Face
    {
        internal readonly List<List<Point>> Loops;

        internal Face(Vector normal, List<Point> loop)
        {
            Normal = normal;
            // Each face in this stub has exactly one loop; in Tekla a face can also have inner
            // loops for its holes.
            Loops = new List<List<Point>> { loop };
        }

        internal Vector Normal { get; private set; }

        public LoopEnumerator GetLoopEnumerator()
        {
            return new LoopEnumerator(Loops.Select(l => new Loop(l)).ToList());
        }

        // Inside the outer loop (edges count), on the face's plane.
        internal bool Contains(Point p)
        {
            List<Point> loop = Loops[0];
            Vector n = Normal;
            int drop = Math.Abs(n.X) > Math.Abs(n.Y) ? (Math.Abs(n.X) > Math.Abs(n.Z) ? 0 : 2) : (Math.Abs(n.Y) > Math.Abs(n.Z) ? 1 : 2);
            Func<Point, double> u = q => drop == 0 ? q.Y : q.X;
            Func<Point, double> v = q => drop == 2 ? q.Y : q.Z;
            bool inside = false;
            for (int i = 0, j = loop.Count - 1; i < loop.Count; j = i++)
            {
                Point a = loop[i];
                Point b = loop[j];
                if (Distance.PointToLineSegment(p, new LineSegment(a, b)) < Point.EPSILON)
                {
                    return true;
                }
                if ((v(a) > v(p)) != (v(b) > v(p)) && u(p) < (u(b) - u(a)) * (v(p) - v(a)) / (v(b) - v(a)) + u(a))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public class Loop
    {
        private readonly List<Point> vertices;

        internal Loop(List<Point> vertices)
        {
            this.vertices = vertices;
        }

        public VertexEnumerator GetVertexEnumerator()
        {
            return new VertexEnumerator(vertices.Select(p => new Point(p)).ToList());
        }
    }

    public class FaceEnumerator : ItemEnumerator<Face>
    {
        internal FaceEnumerator(List<Face> faces)
            : base(faces)
        {
        }
    }

    public class LoopEnumerator : ItemEnumerator<Loop>
    {
        internal LoopEnumerator(List<Loop> loops)
            : base(loops)
        {
        }
    }

    public class VertexEnumerator : ItemEnumerator<Point>
    {
        internal VertexEnumerator(List<Point> vertices)
            : base(vertices)
        {
        }
    }
}
