using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// Helpers over model objects.
    /// </summary>
    public static class ModelTools
    {
        /// <summary>
        /// The length of the bar along its shape polyline. The flag is the callers'; the length
        /// is always read from the shape.
        /// </summary>
        public static double GetRebarLength(RebarGeometry geometry, bool realLength)
        {
            double length = 0;
            for (int index = 1; index < geometry.Shape.Points.Count; index++)
            {
                length += Distance.PointToPoint(geometry.Shape.Points[index - 1] as Point, geometry.Shape.Points[index] as Point);
            }
            return length;
        }
    }
}
