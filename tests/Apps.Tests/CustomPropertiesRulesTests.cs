using pelnovel;
using pelnovel.Extensions;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using static pelnovel.Constants;

namespace Apps.Tests
{
    /// <summary>
    /// The rules the custom properties rest on: tolerance compares and the work plane stack.
    /// </summary>
    [Collection("Tekla model")]
    public class CustomPropertiesRulesTests
    {
        [Fact]
        public void ComparesAllowTheirTolerance()
        {
            Assert.True(Compare.EQ(1.0, 1.0005));
            Assert.False(Compare.LT(1.0, 1.0005));
            Assert.True(Compare.GT(1.002, 1.0));
            Assert.True(1.004.LessOrEqual(1.0, Tolerance.Hundredths));
            Assert.False(1.02.LessOrEqual(1.0, Tolerance.Hundredths));
        }

        [Fact]
        public void SetPlaneReexpressesAddedPointsAndRestoresThePlane()
        {
            Model model = new Model();
            SetPlane setPlane = new SetPlane(model);
            setPlane.Begin();
            Point point = new Point(100, 50, 0);
            setPlane.Add(point);
            // X along global Y: the point lies 50 along it.
            setPlane.Begin(new CoordinateSystem(new Point(100, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1)));
            Assert.Equal(new[] { 50.0, 0, 0 }, new[] { point.X, point.Y, point.Z });
            // Given in the current plane: 10 further along its X.
            setPlane.Begin(new CoordinateSystem(new Point(10, 0, 0), new Vector(1, 0, 0), new Vector(0, 1, 0)));
            Assert.Equal(new[] { 40.0, 0, 0 }, new[] { point.X, point.Y, point.Z });
            setPlane.End();
            setPlane.End();
            setPlane.End();
            Assert.Equal(new[] { 100.0, 50, 0 }, new[] { point.X, point.Y, point.Z });
            Point probe = model.GetWorkPlaneHandler().GetCurrentTransformationPlane().TransformationMatrixToGlobal.Transform(new Point(1, 2, 3));
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { probe.X, probe.Y, probe.Z });
        }
    }
}
