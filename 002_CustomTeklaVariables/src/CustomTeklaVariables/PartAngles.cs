/*
 * Four exported plugins give the in-plane and out-of-plane angle of a part's axis, in degrees or
 * radians, and each one delegates to the private AngleCalculator. get_point reads the start and
 * end points of a Beam, CustomPart, Seam or Brep into a LineSegment inside a SetPlane Begin and
 * End pair. ComputeAngle then picks the arc-cosine form for the in-plane angle or the arc-tangent
 * form for the out-of-plane angle, both built on SegmentDeltas. An unresolved or unsupported
 * object, or a NaN result, gives 0.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using pelnovel;
using Tekla.Structures;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace CustomTeklaVariables
{
    /// <summary>
    /// Holds no members of its own besides the nested plugin classes and the shared private
    /// calculator.
    /// </summary>
    public class PartAngles
    {
        #region GET IN PLANE ANGLE
        /// <summary>
        /// CUSTOM.IP_ANGLE is the in-plane angle in degrees; the _RAD keys below give the same
        /// angles in radians.
        /// </summary>
        [Export(typeof(ICustomPropertyPlugin)), ExportMetadata("CustomProperty", "CUSTOM.IP_ANGLE")]
        internal class IpAngleProperty : ICustomPropertyPlugin
        {
            public double GetDoubleProperty(int objectId)
            {
                return AngleCalculator.ComputeAngle(objectId, true, false);
            }

            public int GetIntegerProperty(int objectId)
            {
                // Half-to-even rounding of the angle: 44.5 gives 44 and 45.5 gives 46.
                return System.Convert.ToInt32(GetDoubleProperty(objectId));
            }

            public string GetStringProperty(int objectId)
            {
                // Rounds to one decimal first, then F pads to two, so 45.678 becomes 45.7 and
                // prints as 45.70.
                return System.Math.Round(GetDoubleProperty(objectId), 1).ToString("F", CultureInfo.InvariantCulture);
            }
        }

        [Export(typeof(ICustomPropertyPlugin)), ExportMetadata("CustomProperty", "CUSTOM.IP_ANGLE_RAD")]
        internal class IpAngleRadiansProperty : ICustomPropertyPlugin
        {
            public double GetDoubleProperty(int objectId)
            {
                return AngleCalculator.ComputeAngle(objectId, true, true);
            }

            public int GetIntegerProperty(int objectId)
            {
                // For radians the integer form keeps very little: 3π/2, about 4.712, becomes 5.
                return System.Convert.ToInt32(GetDoubleProperty(objectId));
            }

            public string GetStringProperty(int objectId)
            {
                return System.Math.Round(GetDoubleProperty(objectId), 1).ToString("F", CultureInfo.InvariantCulture);
            }
        }
        #endregion

        #region GET OUT OF PLANE ANGLE
        [Export(typeof(ICustomPropertyPlugin)), ExportMetadata("CustomProperty", "CUSTOM.OOP_ANGLE")]
        internal class OutOfPlaneAngleProperty : ICustomPropertyPlugin
        {
            public double GetDoubleProperty(int objectId)
            {
                return AngleCalculator.ComputeAngle(objectId, false, false);
            }

            public int GetIntegerProperty(int objectId)
            {
                return System.Convert.ToInt32(GetDoubleProperty(objectId));
            }

            public string GetStringProperty(int objectId)
            {
                return System.Math.Round(GetDoubleProperty(objectId), 1).ToString("F", CultureInfo.InvariantCulture);
            }
        }

        [Export(typeof(ICustomPropertyPlugin)), ExportMetadata("CustomProperty", "CUSTOM.OOP_ANGLE_RAD")]
        internal class OutOfPlaneAngleRadiansProperty : ICustomPropertyPlugin
        {
            public double GetDoubleProperty(int objectId)
            {
                return AngleCalculator.ComputeAngle(objectId, false, true);
            }

            public int GetIntegerProperty(int objectId)
            {
                return System.Convert.ToInt32(GetDoubleProperty(objectId));
            }

            public string GetStringProperty(int objectId)
            {
                return System.Math.Round(GetDoubleProperty(objectId), 1).ToString("F", CultureInfo.InvariantCulture);
            }
        } 
        #endregion

        private static class AngleCalculator
        {
            /// <summary>
            /// inPlane chooses the arc-cosine formula over the arc-tangent one, and radians skips
            /// the degree conversion; both flags go straight through to the chosen helper.
            /// </summary>
            internal static double ComputeAngle(int objectId, bool inPlane, bool radians)
            {
                double angle = 0d;
                LineSegment ls = get_point(objectId);
                if (ls != null)
                {
                    angle = inPlane ? ArcCosAngle(ls, radians) : ArcTanAngle(ls, radians);
                    // A segment with no horizontal length divides zero by zero in the in-plane
                    // formula, and the NaN this produces is reported as 0.
                    return double.IsNaN(angle) ? 0d : angle;
                }
                // Reached when get_point found no supported object or reading its points failed.
                return 0d;
            }

            internal static double ArcCosAngle(LineSegment ls, bool radians)
            {
                var line = SegmentDeltas(ls);
                // Acos of the X delta over the horizontal length gives 0 to π; the vertical rise
                // is left out of this angle.
                var h_angle = Math.Acos(line.Item1 / line.Item4);
                // When the segment runs toward negative Y the angle is mirrored to 2π minus it, so
                // the result covers a full turn: from (0,0,0) to (0,-10,0), Acos(0/10) is π/2, and
                // the result is 3π/2, about 4.712 radians.
                var angle = Compare.LT(ls.Point2.Y - ls.Point1.Y, 0d) ? (2 * Math.PI - h_angle) : h_angle;
                // Multiplies by Constants.RAD_TO_DEG only when degrees are asked for.
                return angle * (radians ? 1d : Constants.RAD_TO_DEG);
            }

            internal static double ArcTanAngle(LineSegment ls, bool radians)
            {
                var line = SegmentDeltas(ls);
                // Rise over horizontal length: from (0,0,0) to (3,4,5) the horizontal length is 5,
                // so Atan(5/5) gives π/4, about 0.785; the result stays within minus π/2 to π/2.
                var angle = Math.Atan(line.Item3 / line.Item4);
                return angle * (radians ? 1d : Constants.RAD_TO_DEG);
            }

            internal static Tuple<double , double, double, double> SegmentDeltas(LineSegment ls)
            {
                var xA = ls.Point2.X - ls.Point1.X;
                var xY = ls.Point2.Y - ls.Point1.Y;
                var xZ = ls.Point2.Z - ls.Point1.Z;
                // Length of the XY projection only, which both angle formulas divide by; for a
                // purely vertical segment it is 0.
                var xR = Math.Sqrt(Math.Pow(xA, 2.0) + Math.Pow(xY, 2.0));
                return new Tuple<double, double, double, double>(xA, xY, xZ, xR);
            }

            private static LineSegment get_point(int objectId)
            {
                LineSegment ls = null;
                Model m_model = new Model();
                // Begin and End bracket every point read for the selected object.
                SetPlane saved_plane = new SetPlane(m_model);
                saved_plane.Begin();
                try
                {
                    ModelObject mobj = m_model.SelectModelObject(new Identifier(objectId));
                    // Both points are created up front because ref arguments must be assigned
                    // before the call.
                    Point point1 = new Point();
                    Point point2 = new Point();
                    // Beam is tested first; an object that matches none of the four types leaves
                    // ls null, which ComputeAngle turns into 0.
                    if (mobj is Beam)
                    {
                        ls = new LineSegment(((Beam)mobj).StartPoint, ((Beam)mobj).EndPoint);
                    }
                    else if (mobj is CustomPart)
                    {
                        ((CustomPart)mobj).GetStartAndEndPositions(ref point1, ref point2);
                        ls = new LineSegment(point1, point2);
                    }
                    else if (mobj is Seam)
                    {
                        ((Seam)mobj).GetStartAndEndPositions(ref point1, ref point2);
                        ls = new LineSegment(point1, point2);
                    }
                    else if (mobj is Brep)
                    {
                        ls = new LineSegment(((Brep)mobj).StartPoint, ((Brep)mobj).EndPoint);
                    }
                }
                catch (Exception E)
                {
                    E.ToString();
                }
                // Runs after the catch, so End also follows a failed read, and ls is still null
                // unless it was assigned before the exception.
                saved_plane.End();
                return ls;
            }
        }
    }
}
