using System.Collections.Generic;
using System.Linq;
using pelnovel;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;

namespace Apps.Tests
{
    public class GetProjectedShapeTests
    {
        [Fact]
        public void PlateOutlineComesCounterClockwiseInThePlatesOwnSystem()
        {
            // An L standing in the plane y = 500, begun at its inner corner: the plate's system has
            // its origin there, X up along the first edge and Y towards -X.
            ContourPlate plate = new ContourPlate();
            plate.Profile.ProfileString = "PL10";
            foreach (Point corner in new[] { new Point(1050, 500, 50), new Point(1050, 500, 150), new Point(1000, 500, 150), new Point(1000, 500, 0), new Point(1200, 500, 0), new Point(1200, 500, 50) })
            {
                plate.AddContourPoint(new ContourPoint(corner, null));
            }
            plate.Insert();

            List<Polygon> shape = null;
            Assert.True(GetProjectedShape.GetShape(plate.Identifier, ref shape));

            Assert.Equal("-50 -150 0|0 -150 0|0 0 0|100 0 0|100 50 0|-50 50 0",
                string.Join("|", shape.Single().Points.Cast<Point>().Select(point => $"{point.X:0} {point.Y:0} {point.Z:0}")));
        }
    }
}
