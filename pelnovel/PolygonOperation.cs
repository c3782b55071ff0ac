using Tekla.Structures.Geometry3d;
using Polygon = Tekla.Structures.Model.Polygon;

namespace pelnovel
{
    /// <summary>
    /// Operations on polygons in the XY plane of the current work plane.
    /// </summary>
    public static class PolygonOperation
    {
        /// <summary>
        /// True when the points run clockwise seen from +Z (negative signed area), false when
        /// they run counter-clockwise.
        /// </summary>
        public static bool GetPolygonOrientation(Polygon polygon)
        {
            double area = 0;
            int count = polygon.Points.Count;
            for (int index = 0; index < count; index++)
            {
                Point current = polygon.Points[index] as Point;
                Point next = polygon.Points[(index + 1) % count] as Point;
                area += current.X * next.Y - next.X * current.Y;
            }
            return area < 0;
        }
    }
}
