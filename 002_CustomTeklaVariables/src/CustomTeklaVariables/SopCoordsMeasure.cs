/*
 * Publishes CUSTOM.S2P2, CUSTOM.S2P3 and CUSTOM.S2P4, three numeric properties that select the
 * object by id through a new Model connection. For Beam parts only, they return EndAngle,
 * BottomLeftAngle or StartComplementAngle from BeamAngleCalculator. Non-beams and unresolved ids
 * give 0. Every getter recomputes from scratch: the integer form rounds the double, and the string
 * form formats it with the invariant culture.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;

using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;
using Tekla.Structures;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Dialog;
using Tekla.Structures.Geometry3d;
using TSD=Tekla.Structures.Drawing;
using System.Windows.Forms;
using static pelnovel.CustomProperties;

namespace CustomTeklaVariables
{
    /// <summary>
    /// The local PointXDistance receives EndAngle; templates only ever see the exported name
    /// CUSTOM.S2P2.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.S2P2")]
    public class SetTwoValueTwo : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double PointXDistance = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Objects that are not Beams return 0 without running the calculator.
            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                // CalculateBeamAngles has to come first, since EndAngle is read from the
                // calculator's state afterwards.
                calculator.CalculateBeamAngles(part);
                PointXDistance = calculator.EndAngle;
            }

            return PointXDistance;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Convert.ToInt32 rounds ties to even, so 44.5 becomes 44 and 45.5 becomes 46.
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // Invariant formatting gives "44.5" whatever the user's locale.
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }

    /// <summary>
    /// Returns BottomLeftAngle through the same lookup, Beam check and calculation.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.S2P3")]
    public class SetTwoValueThree : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double ElevDist = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                ElevDist = calculator.BottomLeftAngle;
            }

            return ElevDist;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
    /// <summary>
    /// Returns StartComplementAngle through the same lookup, Beam check and calculation.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.S2P4")]
    public class SetTwoValueFour : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double AngleMeasure = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                AngleMeasure = calculator.StartComplementAngle;
            }

            return AngleMeasure;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
