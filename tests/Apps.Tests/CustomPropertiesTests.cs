using System;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using static Apps.Tests.CustomPropertiesHost;

namespace Apps.Tests
{
    /// <summary>
    /// The 002 custom properties as the host calls them: the built DLL composed with MEF, one
    /// property looked up by its CUSTOM.* name, its getter called with the object's id.
    /// </summary>
    [Collection("Tekla model")]
    public class CustomPropertiesTests
    {
        [Fact]
        public void EndCutsGiveAnglesAndSkews()
        {
            Beam square = Beam(0, 0, 0, 4000, 0, 0);
            Fitting(square, 3900, 0);
            Assert.Equal("90.0000", Text("CUSTOM.S1P4", square));
            Assert.Equal("90", Text("CUSTOM.B1P4", square));
            // A fitting turned 30 degrees in plan, read in the beam's frame (x along, y the 300 up,
            // z the 200 across): the cut edge on the top face runs 60 degrees off x, so the angle is
            // 180 - 60 and its complement 60; the cut stands plumb (skew 90). It runs across the
            // whole 200, so the top and other depths are 200, the rest 0.
            Beam skewed = Beam(0, 0, 0, 4000, 0, 0);
            Fitting(skewed, 3900, 30);
            Assert.Equal(120, Number("CUSTOM.S1P4", skewed), 6);
            Assert.Equal(60, Number("CUSTOM.S2P4", skewed), 6);
            Assert.Equal(90, Number("CUSTOM.B1P4", skewed), 6);
            Assert.Equal(new[] { 200.0, 0, 0, 200 }, new[] { "CUSTOM.YL1", "CUSTOM.YL2", "CUSTOM.YL3", "CUSTOM.YL4" }.Select(name => Math.Round(Number(name, skewed), 6)));
        }

        [Fact]
        public void UnnotchedBeamHasNoNotchDistances()
        {
            Beam beam = Beam(0, 0, 0, 4000, 0, 0);
            Assert.Equal("0", Text("CUSTOM.TOPB1", beam));
            Assert.Equal("0.00", Text("CUSTOM.BOTB4", beam));
        }

        [Fact]
        public void ShapeFlags()
        {
            Beam beam = Beam(0, 0, 0, 4000, 0, 0);
            Assert.Equal("0", Text("CUSTOM.PART_IS_PROFILED", beam));
            Assert.Equal("0", Text("CUSTOM.PART_HAS_HOLES", beam));
            // A round cutter makes a hole.
            Beam drill = Beam(2000, -200, 0, 2000, 200, 0, "D20");
            new BooleanPart { Father = beam, OperativePart = drill }.Insert();
            Assert.Equal("1", Text("CUSTOM.PART_HAS_HOLES", beam));
            // A cutter whose face lies on the whole end face: a face across the axis.
            Assert.Equal("1", Text("CUSTOM.PART_IS_CONVEX", beam));
            new BooleanPart { Father = beam, OperativePart = Beam(4000, 0, 0, 4200, 0, 0, "400*400") }.Insert();
            Assert.Equal("0", Text("CUSTOM.PART_IS_CONVEX", beam));
            // The same with a plate cutter whose face on the end starts with three points on one
            // edge (an extra vertex on that edge).
            Beam plated = Beam(0, 0, 0, 4000, 0, 0);
            ContourPlate cutter = new ContourPlate();
            cutter.Profile.ProfileString = "PL20";
            cutter.Position.Depth = Position.DepthEnum.FRONT;
            foreach (double[] yz in new[] { new[] { -500.0, -500 }, new[] { 500.0, -500 }, new[] { 500.0, 500 }, new[] { 0.0, 500 }, new[] { -500.0, 500 } })
                cutter.AddContourPoint(new ContourPoint(new Point(4000, yz[0], yz[1]), null));
            cutter.Insert();
            new BooleanPart { Father = plated, OperativePart = cutter }.Insert();
            Assert.Equal("0", Text("CUSTOM.PART_IS_CONVEX", plated));
            // A cut plane on the top face, 150 above the axis, is read in the beam's plane.
            Beam cut = Beam(0, 0, 0, 4000, 0, 0);
            CutPlane top = new CutPlane { Father = cut };
            top.Plane.Origin = new Point(2000, 0, 150);
            top.Insert();
            Assert.Equal("1", Text("CUSTOM.PART_IS_PROFILED", cut));
        }

        [Fact]
        public void CogInAssemblyIsMeasuredFromTheAssemblyCorner()
        {
            Beam beam = Beam(1000, 500, 0, 5000, 500, 0);
            Assert.Equal("2000.0", Text("CUSTOM.PART_COG_X_IN_ASSEMBLY", beam));
            // From the corner of the assembly's box: half the 300 up (y) and half the 200 across (z).
            Assert.Equal("150.0", Text("CUSTOM.PART_COG_Y_IN_ASSEMBLY", beam));
            Assert.Equal("100.0", Text("CUSTOM.PART_GROSS_COG_Z_IN_ASSEMBLY", beam));
            Assert.Equal("-2000.0", Text("CUSTOM.CS_COG_IN_ASM_RIGHT_X", beam));
        }

        [Fact]
        public void DirectionAngles()
        {
            Assert.Equal("315.00", Text("CUSTOM.IP_ANGLE", Beam(0, 0, 0, 1000, -1000, 0)));
            Assert.Equal("45.00", Text("CUSTOM.OOP_ANGLE", Beam(0, 0, 0, 1000, 0, 1000)));
            Assert.Equal(Math.PI / 4, Number("CUSTOM.OOP_ANGLE_RAD", Beam(0, 0, 0, 1000, 0, 1000)), 6);
        }

        [Fact]
        public void MostUsedDiameterCountsTheBars()
        {
            // Three 12 bars and five 16 bars in one layer: 16 is the most used, its actual
            // diameter (catalog) is 18.5.
            Beam slab = Beam(0, 0, 0, 3000, 0, 0, "200*1000");
            Bars(slab, "12", 3, 0);
            Bars(slab, "16", 5, 1000);
            Assert.Equal("18.5", Text("CUSTOM.ACTUAL_DIAM_MOST_USED", slab));
            Assert.Equal(0, Number("CUSTOM.ACTUAL_DIAM_LONG_MOST_USED", slab));
        }

        [Fact]
        public void DiameterDifferenceOfABarWithoutFatherValueIsItsNominalDiameter()
        {
            Beam slab = Beam(0, 0, 0, 3000, 0, 0, "200*1000");
            Assert.Equal(16, Number("CUSTOM.DIFF_REBAR_DIAM_MOST_USED", Bars(slab, "16", 2, 0)), 6);
        }

        [Fact]
        public void CutbackComesFromTheLastBoolean()
        {
            Beam beam = Beam(0, 0, 0, 4000, 0, 0);
            Assert.Equal("-1", Text("CUSTOM.CUTBACK", beam));
            BooleanPart cut = new BooleanPart { Father = beam, OperativePart = Beam(0, 0, 0, 100, 0, 0) };
            cut.Insert();
            cut.SetUserProperty("WN_VARIABLE", 25.0);
            cut.SetUserProperty("STRING", "TOP");
            Assert.Equal("25", Text("CUSTOM.CUTBACK", beam));
            Assert.Equal("TOP", Text("CUSTOM.CUTBACKSIDE", beam));
        }

        [Fact]
        public void PlateOrientationOfFilteredPlates()
        {
            Assert.Equal("clockwise", Text("CUSTOM.CPORIENTATION", Plate("PLATE", "PL20", 0, 0, 0, 200, 200, 200, 200, 0)));
            Assert.Equal("", Text("CUSTOM.CPORIENTATION", Plate("PLATE", "PL20", 0, 0, 200, 0, 200, 200, 0, 200)));
            Assert.Equal("", Text("CUSTOM.CPORIENTATION", Plate("OTHER", "PL20", 0, 0, 0, 200, 200, 200, 200, 0)));
        }

        [Fact]
        public void Bricks()
        {
            // A 200 square plate: height 200 falls in the rule "> 115 and <= 240" of the shipped rule file.
            Assert.Equal("2", Text("CUSTOM.CS_BRICK_TYPE", Plate("BRICK", "PL20", 0, 0, 0, 200, 200, 200, 200, 0)));
            Assert.Equal("0", Text("CUSTOM.ISCUSTOMBRICK", Plate("BRICK", "PL20", 0, 0, 0, 200, 200, 200, 200, 0)));
            // Half a square: its box holds more than its volume.
            Assert.Equal("1", Text("CUSTOM.ISCUSTOMBRICK", Plate("BRICK", "PL20", 0, 0, 0, 200, 200, 0)));
        }

        [Fact]
        public void LevelAndPrefixedPosition()
        {
            Beam beam = new Beam(new Point(0, 0, 0), new Point(1000, 0, 0));
            beam.Profile.ProfileString = "300*200";
            beam.AssemblyNumber.Prefix = "B";
            beam.Insert();
            beam.SetUserProperty("ASSEMBLY_POS", "7");
            beam.SetUserProperty("RETAINING.BOTH_WALLS_BOTTOM_OFFSET", 150.0);
            beam.SetUserProperty("RETAINING.MAX_SLOPE_BOTTOM_OFFSET", 25.9);
            Assert.Equal(175, Get("CUSTOM.CS_LEVEL").GetIntegerProperty(beam.Identifier.ID));
            Assert.Equal("B7", Text("CUSTOM.CS_ASSEMBLY_PREFIX_AND_ACN", beam));
            // An id that selects nothing is not checked for.
            Assert.Throws<NullReferenceException>(() => Get("CUSTOM.CS_LEVEL").GetDoubleProperty(999999));
        }
    }
}
