using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Polygon = Tekla.Structures.Model.Polygon;

namespace pelnovel
{
    /// <summary>
    /// A stack of work planes over the model's work plane handler. Begin pushes the current plane
    /// and sets a new one, End restores the pushed one. Points, polygons and parts given to Add are
    /// re-expressed in place each time the plane changes, so they always hold coordinates of the
    /// current plane.
    /// </summary>
    public class SetPlane
    {
        private readonly WorkPlaneHandler handler;
        private readonly Stack<TransformationPlane> saved = new Stack<TransformationPlane>();
        private readonly HashSet<Point> points = new HashSet<Point>(new SameInstance());
        private readonly List<ModelObject> objects = new List<ModelObject>();

        public SetPlane(Model model)
        {
            handler = model.GetWorkPlaneHandler();
        }

        public void Add(params Point[] added)
        {
            foreach (Point point in added)
            {
                AddPoint(point);
            }
        }

        public void Add(List<Point> added)
        {
            Add(added.ToArray());
        }

        public void Add(ArrayList added)
        {
            foreach (object item in added)
            {
                AddPoint(item as Point);
            }
        }

        public void Add(params Polygon[] added)
        {
            foreach (Polygon polygon in added)
            {
                Add(polygon.Points);
            }
        }

        public void Add(List<Polygon> added)
        {
            Add(added.ToArray());
        }

        public void Add(ModelObject added)
        {
            if (!objects.Contains(added))
            {
                objects.Add(added);
            }
        }

        /// <summary>
        /// Sets the global plane.
        /// </summary>
        public void Begin()
        {
            Change(new TransformationPlane());
        }

        /// <summary>
        /// Sets the plane of the given system, which is read in the current plane.
        /// </summary>
        public void Begin(CoordinateSystem system)
        {
            Matrix toGlobal = handler.GetCurrentTransformationPlane().TransformationMatrixToGlobal;
            Point origin = toGlobal.Transform(system.Origin);
            Vector axisX = new Vector(toGlobal.Transform(system.Origin + system.AxisX) - origin).GetNormal();
            Vector axisY = new Vector(toGlobal.Transform(system.Origin + system.AxisY) - origin);
            Vector axisZ = axisX.Cross(axisY);
            axisY = axisZ.Cross(axisX).GetNormal();
            Change(new TransformationPlane(new CoordinateSystem(origin, axisX, axisY)));
        }

        public void End()
        {
            if (saved.Count > 0)
            {
                Move(saved.Pop());
            }
        }

        private void Change(TransformationPlane plane)
        {
            saved.Push(handler.GetCurrentTransformationPlane());
            Move(plane);
        }

        private void Move(TransformationPlane plane)
        {
            Matrix toGlobal = handler.GetCurrentTransformationPlane().TransformationMatrixToGlobal;
            Matrix toLocal = plane.TransformationMatrixToLocal;
            foreach (Point point in points)
            {
                Point moved = toLocal.Transform(toGlobal.Transform(point));
                point.X = moved.X;
                point.Y = moved.Y;
                point.Z = moved.Z;
            }
            handler.SetCurrentTransformationPlane(plane);
            foreach (ModelObject item in objects)
            {
                item.Select();
            }
        }

        /// <summary>
        /// A point reached more than once (a vertex shared by two polygons) is kept once, so it
        /// is moved once.
        /// </summary>
        private void AddPoint(Point point)
        {
            if (point != null)
            {
                points.Add(point);
            }
        }

        private class SameInstance : IEqualityComparer<Point>
        {
            public bool Equals(Point first, Point second)
            {
                return ReferenceEquals(first, second);
            }

            public int GetHashCode(Point point)
            {
                return RuntimeHelpers.GetHashCode(point);
            }
        }

        /// <summary>
        /// Adds points, line segments (both their points), point lists and parts in one call.
        /// </summary>
        public void Add(params object[] added)
        {
            foreach (object item in added)
            {
                if (item is LineSegment)
                {
                    Add(((LineSegment)item).Point1, ((LineSegment)item).Point2);
                }
                else if (item is List<Point>)
                {
                    Add((List<Point>)item);
                }
                else if (item is ModelObject)
                {
                    Add((ModelObject)item);
                }
                else
                {
                    AddPoint(item as Point);
                }
            }
        }

        /// <summary>
        /// Sets the plane through origin with the given axes, all read in the current plane.
        /// </summary>
        public void Begin(Point origin, Vector axisX, Vector axisY)
        {
            Begin(new CoordinateSystem(origin, axisX, axisY));
        }

        public void RemoveAllPoints()
        {
            points.Clear();
        }

        public void RemoveAllModelObjects()
        {
            objects.Clear();
        }
    }
}
