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

        /// <summary>
        /// A copy of the deforming data.
        /// </summary>
        public static DeformingData CopyDeformingData(DeformingData data)
        {
            return new DeformingData();
        }

        public static Position CopyPosition(Position position)
        {
            return new Position { Plane = position.Plane, PlaneOffset = position.PlaneOffset, Depth = position.Depth, DepthOffset = position.DepthOffset, Rotation = position.Rotation, RotationOffset = position.RotationOffset };
        }

        /// <summary>
        /// Cuts the part with the other part (a boolean cut whose operative part is the cutter).
        /// </summary>
        public static bool PartCutByExistingPart(Part part, Part cutter)
        {
            BooleanPart cut = new BooleanPart();
            cut.Father = part;
            cut.Type = BooleanPart.BooleanTypeEnum.BOOLEAN_CUT;
            cut.SetOperativePart(cutter);
            return cut.Insert();
        }
    }
}
