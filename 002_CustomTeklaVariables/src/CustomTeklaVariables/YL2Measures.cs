/*
 * Publishes CUSTOM.YL2, CUSTOM.YL3 and CUSTOM.YL4, which return BottomDepth, SideDepth and
 * OtherDepth from BeamAngleCalculator for a Beam selected by id. The calculator is created and run
 * on every request, and objects that are not Beams return 0. The integer and string getters wrap
 * the double getter, so a change to its result changes all three forms.
 */
using System;
using System.Globalization;

using System.ComponentModel.Composition;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Geometry3d;

using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using TSD = Tekla.Structures.Drawing;
using System.Windows.Forms;
using static pelnovel.CustomProperties;

namespace CustomTeklaVariables
{
    /// <summary>
    /// CUSTOM.YL2 is the key that templates use; the local YL2PointX receives BottomDepth.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.YL2")]
    public class YieldLineValueTwo : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double YL2PointX = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Non-Beam parts and non-parts skip the calculator and return 0.
            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                // BottomDepth is only set once CalculateBeamAngles has run on this part.
                calculator.CalculateBeamAngles(part);
                YL2PointX = calculator.BottomDepth;
            }

            return YL2PointX;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Rounds half to even, so 7.5 gives 8 and 6.5 gives 6; NaN or out-of-range values
            // throw OverflowException.
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // The invariant culture fixes '.' as the decimal separator.
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
    /// <summary>
    /// Returns SideDepth through the same lookup and Beam check.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.YL3")]
    public class YieldLineValueThree : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double YLPointXDistance = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                YLPointXDistance = calculator.SideDepth;
            }

            return YLPointXDistance;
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
    /// Returns OtherDepth through the same lookup and Beam check.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.YL4")]
    public class YieldLineValueFour : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double ElevYL = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                ElevYL = calculator.OtherDepth;
            }

            return ElevYL;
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
