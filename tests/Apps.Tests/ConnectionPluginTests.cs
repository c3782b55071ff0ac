using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CS_Part_to_part_fitting;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// The 003 connection plug-in, from behind its licence check: each test does what the host and
    /// then Run do once the check has passed (the host makes the connection's plane current, with
    /// its origin at the joint; Run selects the two picked beams, then BeamModif trims and joins
    /// them). The primary beam runs along +Y and ends at the joint J; the secondary starts at J and
    /// runs 30 degrees off +X, so the beams meet at 120 degrees. Both are 200 wide (the primary
    /// 400 high in one test, 200 in the others), so each side face lies 100 from its beam's axis.
    /// </summary>
    [Collection("Tekla model")]
    public class ConnectionPluginTests
    {
        static readonly Point J = new Point(1000, 2000, 500);
        static readonly Vector Along = new Vector(Math.Cos(Math.PI / 6), Math.Sin(Math.PI / 6), 0);
        // The secondary's side normal pointing away from the primary, which comes from -Y.
        static readonly Vector Across = new Vector(-Math.Sin(Math.PI / 6), Math.Cos(Math.PI / 6), 0);

        Beam primary, secondary;
        string primaryProfile = "200*200";

        static Beam NewBeam(Point start, Point end, string profile = "200*200")
        {
            Beam beam = new Beam(start, end);
            beam.Profile.ProfileString = profile;
            beam.Insert();
            return beam;
        }

        /// <summary>
        /// Builds the plug-in from a StructuresData filled as the host fills it (fields not named
        /// hold the host's unset value) and the two picked beams.
        /// </summary>
        CS_Part_to_part_fitting_Net_j003Plugin Plugin(params object[] attributes)
        {
            primary = NewBeam(new Point(1000, -1000, 500), J, primaryProfile);
            secondary = NewBeam(J, new Point(J + Along * 3000));
            StructuresData data = new StructuresData();
            foreach (FieldInfo field in typeof(StructuresData).GetFields())
            {
                int index = Array.IndexOf(attributes, field.GetCustomAttribute<StructuresFieldAttribute>().AttributeName);
                object value = index >= 0 ? attributes[index + 1]
                    : field.FieldType == typeof(int) ? int.MinValue : field.FieldType == typeof(double) ? (object)(double)int.MinValue : string.Empty;
                field.SetValue(data, value);
            }
            CS_Part_to_part_fitting_Net_j003Plugin plugin = new CS_Part_to_part_fitting_Net_j003Plugin(data);
            plugin.Primary = primary.Identifier;
            plugin.Secondaries.Add(secondary.Identifier);
            return plugin;
        }

        /// <summary>
        /// Selects the picked beams as Run does, in the plane current at the call.
        /// </summary>
        static ConnectionData Select(CS_Part_to_part_fitting_Net_j003Plugin plugin)
        {
            ConnectionData connection = Connection(plugin);
            connection.PrimaryBeam = connection.Model.SelectModelObject(plugin.Primary) as Beam;
            connection.SecondaryBeam = connection.Model.SelectModelObject(plugin.Secondaries[0]) as Beam;
            return connection;
        }

        /// <summary>
        /// Runs the plug-in as the host runs it, from behind the licence check: in the connection's
        /// plane (origin at the joint), the beams selected there, then BeamModif.
        /// </summary>
        void Run(params object[] attributes)
        {
            CS_Part_to_part_fitting_Net_j003Plugin plugin = Plugin(attributes);
            WorkPlaneHandler handler = new Model().GetWorkPlaneHandler();
            TransformationPlane saved = handler.GetCurrentTransformationPlane();
            handler.SetCurrentTransformationPlane(new TransformationPlane(new CoordinateSystem(J, new Vector(1, 0, 0), new Vector(0, 1, 0))));
            try
            {
                Select(plugin);
                Call(plugin, "BeamModif");
                // BeamModif leaves the connection's plane current, as it found it.
                Point point = handler.GetCurrentTransformationPlane().TransformationMatrixToGlobal.Transform(new Point(1, 2, 3));
                Assert.Equal(0, Distance.PointToPoint(point, J + new Vector(1, 2, 3)), 6);
            }
            finally
            {
                handler.SetCurrentTransformationPlane(saved);
            }
        }

        [Fact]
        public void CutMitresBothBeamsHalfTheGapEachSideOfTheJoint()
        {
            Run("ConnectionType", 0, "Gap", 10.0);

            Plane first = Single<Fitting>(primary).Plane;
            Plane second = Single<Fitting>(secondary).Plane;
            // The mitre plane stands upright along the bisector of the 120 degree corner.
            Vector bisector = new Vector(0, -1, 0) + Along;
            foreach (Plane plane in new[] { first, second })
            {
                Assert.Equal(0, Normal(plane).Dot(bisector), 6);
                Assert.Equal(0, Normal(plane).Z, 6);
                Assert.Equal(5, Math.Abs(DistanceTo(plane, J)), 3);
            }
            // The primary's plane lies on the primary's side, 10 from the secondary's.
            Assert.Equal(10, Math.Abs(DistanceTo(first, second.Origin)), 3);
            Assert.True(Math.Abs(DistanceTo(first, primary.StartPoint)) < Math.Abs(DistanceTo(second, primary.StartPoint)));
        }

        [Fact]
        public void ButtCutTopEndsTheSecondaryAGapOffThePrimaryAndRunsThePrimaryToItsFarFace()
        {
            primaryProfile = "400*200";
            Run("ConnectionType", 1, "ExtraFittingOption", 0, "Gap", 10.0);

            // The primary's near side face is x = 1100; the secondary stops 10 beyond it.
            Plane secondaryEnd = Single<Fitting>(secondary).Plane;
            Assert.Equal(1, Math.Abs(Normal(secondaryEnd).X), 6);
            Assert.Equal(1110, secondaryEnd.Origin.X, 3);
            // The primary runs through to the secondary's face away from it.
            Plane primaryEnd = Single<Fitting>(primary).Plane;
            Assert.Equal(1, Math.Abs(Normal(primaryEnd).Dot(Across)), 6);
            Assert.Equal(100, new Vector(primaryEnd.Origin - J).Dot(Across), 3);
        }

        [Fact]
        public void ButtCutTopLeansTheSecondarysPlateCutByTheEdgeGap()
        {
            Run("ConnectionType", 1, "ExtraFittingOption", 1, "Gap", 10.0, "TxtEdgeGap", 5.0);

            // The cut's second axis leans 5 (the edge gap) across the secondary off the upright.
            Vector axisY = Single<Fitting>(secondary).Plane.AxisY;
            Assert.Equal(5, Math.Abs(new Vector(axisY.X, axisY.Y, 0).Dot(Across)), 3);
        }

        [Fact]
        public void WeldPartFitsOnlyTheSecondaryAGapOffThePrimary()
        {
            Run("ConnectionType", 3, "ExtraFittingOption", 0, "Gap", 10.0);

            Assert.Empty(primary.GetBooleans().Cast<object>());
            Plane secondaryEnd = Single<Fitting>(secondary).Plane;
            Assert.Equal(1, Math.Abs(Normal(secondaryEnd).X), 6);
            Assert.Equal(1110, secondaryEnd.Origin.X, 3);
        }

        [Fact]
        public void JoiningAddsTheSecondaryToThePrimarysAssemblyOrWeldsThem()
        {
            Run("ConnectionType", 0, "CBFittingWhichEdge", 1);
            Assert.Contains(primary.GetAssembly().GetSecondaries().Cast<ModelObject>(), o => o.Identifier.Equals(secondary.Identifier));

            Run("ConnectionType", 0, "CBFittingWhichEdge", 3, "WeldingSizeAbove", 6.0, "WeldingTypeAbove", 1, "WeldingShop", 0);
            Weld weld = Assert.Single(primary.GetWelds().Cast<object>().OfType<Weld>());
            Assert.True(weld.SecondaryObject.Identifier.Equals(secondary.Identifier));
            Assert.Equal(6, weld.SizeAbove);
            Assert.Equal(BaseWeld.WeldTypeEnum.WELD_TYPE_FILLET, weld.TypeAbove);
            Assert.False(weld.ShopWeld);
        }

        [Fact]
        public void AJointWithinAboutSevenAndAHalfPercentOfTheMiddleCountsAsMidSpan()
        {
            CS_Part_to_part_fitting_Net_j003Plugin plugin = Plugin();
            Select(plugin);
            Beam other = NewBeam(new Point(0, 0, 0), new Point(1000, 0, 0));
            foreach (double x in new[] { 520.0, 600.0 })
            {
                object[] arguments = { NewBeam(new Point(x, -500, 0), new Point(x, 500, 0)), other, 0 };
                LineSegment line = (LineSegment)Call(plugin, "GetLineConveFace2", arguments);
                // 520 of 1000 is in the band and gives the whole line; 600 is not and gives the
                // part from the far end to the crossing.
                Assert.Equal(x == 520 ? 1 : 0, arguments[2]);
                Assert.Equal(x == 520 ? 1000 : 600, line.Length(), 3);
            }
        }

        [Fact]
        public void EachBeamGetsAFittingOrACutPlaneWithTheNormalReversedAsItsPartFitSays()
        {
            CS_Part_to_part_fitting_Net_j003Plugin plugin = Plugin("PrimaryPartFit", 0, "SecondaryPartFit", 1);
            ConnectionData connection = Select(plugin);
            foreach (Beam beam in new[] { connection.PrimaryBeam, connection.SecondaryBeam })
            {
                Call(plugin, "cuttingPlan", beam, J, new Vector(0, 0, 1), new Vector(1, 0, 0), Call(plugin, "getCutPlateOffSet", beam));
            }

            Assert.Equal(1, Single<Fitting>(primary).Plane.AxisY.X, 6);
            Assert.Empty(secondary.GetBooleans().Cast<object>().OfType<Fitting>());
            Assert.Equal(-1, Single<CutPlane>(secondary).Plane.AxisY.X, 6);
        }

        [Fact]
        public void OnlyAnAngleMoreThanFiveDegreesOffEveryQuarterTurnIsSkew()
        {
            CS_Part_to_part_fitting_Net_j003Plugin plugin = Plugin();
            Assert.Equal(new[] { false, true }, new[] { 92.0, 100.0 }.Select(angle => (bool)Call(plugin, "IsSkewAngle", angle)));
        }

        static T Single<T>(Beam beam)
        {
            return Assert.Single(beam.GetBooleans().Cast<object>().OfType<T>());
        }

        static ConnectionData Connection(CS_Part_to_part_fitting_Net_j003Plugin plugin)
        {
            return (ConnectionData)typeof(CS_Part_to_part_fitting_Net_j003Plugin).GetField("connection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
        }

        static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
        }

        static Vector Normal(Plane plane)
        {
            return plane.AxisX.Cross(plane.AxisY).GetNormal();
        }

        static double DistanceTo(Plane plane, Point point)
        {
            return Normal(plane).Dot(new Vector(point - plane.Origin));
        }
    }
}
