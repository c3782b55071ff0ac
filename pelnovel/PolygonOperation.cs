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

        /// <summary>
        /// Removes the points that make no corner: a point on the straight line from the point
        /// before it to the point after it (a repeated point too), until no such point is left.
        /// </summary>
        public static void RemoveUnnecessaryPolygonPoints(Polygon polygon)
        {
            int index = 0;
            while (index < polygon.Points.Count && polygon.Points.Count > 2)
            {
                int count = polygon.Points.Count;
                Point previous = polygon.Points[(index + count - 1) % count] as Point;
                Point next = polygon.Points[(index + 1) % count] as Point;
                if (Geo.IsOnSegment2D(polygon.Points[index] as Point, previous, next))
                {
                    polygon.Points.RemoveAt(index);
                    index = 0;
                }
                else
                {
                    index++;
                }
            }
        }
    }
}
