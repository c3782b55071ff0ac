/*
 * Publishes three numeric custom properties, CUSTOM.B1P1 to CUSTOM.B1P3. Each takes a model object
 * id and returns one BeamAngleCalculator result: BottomRightSkew, EndComplementSkew and
 * TopLeftSkew respectively. The object is selected through a new Model connection, and only Beam
 * parts reach the calculator; any other object, or an id that selects nothing, returns 0. The
 * integer and string forms call the double getter, so each request redoes the selection and
 * calculation.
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
using TSD=Tekla.Structures.Drawing;
using System.Windows.Forms;
using static pelnovel.CustomProperties;

namespace CustomTeklaVariables
{
    /// <summary>
    /// CUSTOM.B1P1 is the key that templates use. The local PointX below receives BottomRightSkew.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B1P1")]
    public class SetOneValueOne : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double PointX = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Both the null test and the Beam type test must pass; other Part types such as
            // contour plates keep 0.
            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                // BottomRightSkew is only meaningful after CalculateBeamAngles has run on this
                // part.
                calculator.CalculateBeamAngles(part);
                PointX = calculator.BottomRightSkew;                
            }

            return PointX;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Rounds half to even, e.g. 12.5 gives 12 and 13.5 gives 14; NaN or out-of-range
            // values throw OverflowException.
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // Invariant formatting keeps a '.' decimal point regardless of the Windows locale.
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
    /// <summary>
    /// Returns EndComplementSkew through the same lookup and Beam check.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B1P2")]
    public class SetOneValueTwo : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double PointXDistance = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                PointXDistance = calculator.EndComplementSkew;
            }

            return PointXDistance;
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
    /// Returns TopLeftSkew through the same lookup and Beam check.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B1P3")]
    public class SetOneValueThree : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double ElevBp = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                ElevBp = calculator.TopLeftSkew;
            }

            return ElevBp;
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
