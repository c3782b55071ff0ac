using System.Collections.Generic;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace pelnovel
{
    public static partial class GetProjectedShape
    {
        /// <summary>
        /// Gets the projected shape polygons of a part, in its own coordinate system (the part's
        /// shape seen from +Z of that system).
        /// </summary>
        /// <param name="part">The source part, which shape will be projected to its upper view plane.</param>
        /// <param name="resultShapePolygons">Resulting ordered (counter-clockwise) and closed polygon points of the shape of the source part projected to its upper view plane, defined in the part's coordinate system.</param>
        /// <returns>True if the method was successfully completed, false in the case of an error.</returns>
        public static bool GetShape(Part part, ref List<Polygon> resultShapePolygons)
        {
            return GetShape(part, part.GetCoordinateSystem(), ref resultShapePolygons);
        }

        /// <summary>
        /// Gets the projected shape polygons of a part: its solid, read in the given coordinate
        /// system, projected to the XY plane of that system (the upper view plane, seen from +Z)
        /// and traced into outlines.
        /// </summary>
        /// <param name="part">The source part, which shape will be projected to its upper view plane.</param>
        /// <param name="coordinateSystem">The coordinate system in which the results will be defined, read in the current work plane.</param>
        /// <param name="resultShapePolygons">Resulting ordered (counter-clockwise) and closed polygon points of the shape of the source part projected to its upper view plane, defined in the <paramref name="coordinateSystem"/> coordinate system.</param>
        /// <returns>True if the method was successfully completed, false in the case of an error.</returns>
        public static bool GetShape(Part part, CoordinateSystem coordinateSystem, ref List<Polygon> resultShapePolygons)
        {
            var setPlane = new SetPlane(new Model());
            setPlane.Begin(coordinateSystem);
            try
            {
                var shapePolygons = SegmentHelper.SolidToPolygonsOnPlane(part.GetSolid(), new GeometricPlane());
                bool result = Init(shapePolygons, ref resultShapePolygons);
                // Init walks each outline clockwise seen from +Z, where the widest left turn keeps
                // to the outside. The points behind the first are reversed to run counter-clockwise.
                foreach (var polygon in resultShapePolygons)
                {
                    polygon.Points.Reverse(1, polygon.Points.Count - 1);
                }

                return result;
            }
            finally
            {
                setPlane.End();
            }
        }
    }
}
