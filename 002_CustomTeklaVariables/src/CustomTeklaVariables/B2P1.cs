/*
 * Publishes four numeric custom properties, CUSTOM.B2P1 to CUSTOM.B2P4, which Tekla Structures
 * finds through MEF exports and evaluates for a model object id. Every class follows the same
 * path. It opens a Model connection and selects the object by id. Only when the object is a Beam
 * does it run BeamAngleCalculator.CalculateBeamAngles and read one result: TopRightSkew, EndSkew,
 * BottomLeftSkew or StartComplementSkew. Any other object yields 0. The integer and string getters
 * call the double getter, so each request repeats the lookup and calculation, and no state is kept
 * between calls.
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
    /// The ExportMetadata string is the name that templates and reports use to ask for this value,
    /// so renaming it breaks every layout that refers to CUSTOM.B2P1.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B2P1")]
    public class SetBValueOne : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            // Stays 0 when the id does not resolve to a Beam, so the property reads 0 for plates,
            // assemblies and other objects.
            double ElevMeasureDist = 0;

            Model model = new Model();
            // The as-cast turns any model object that is not a Part into null instead of throwing.
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Only Beam instances reach the calculator; contour plates and other non-Beam parts
            // keep the 0 default.
            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                // CalculateBeamAngles must run before any result property is read. Creating a new
                // calculator on each call keeps one object's results from leaking into the next.
                calculator.CalculateBeamAngles(part);
                ElevMeasureDist = calculator.TopRightSkew;
            }

            return ElevMeasureDist;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 gives 2 and
            // 3.5 gives 4. It throws OverflowException for NaN or for values outside the Int32
            // range.
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // InvariantCulture keeps '.' as the decimal separator whatever the regional settings,
            // so 12.5 becomes "12.5", never "12,5".
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
    /// <summary>
    /// Same lookup as CUSTOM.B2P1, but returns the calculator's EndSkew.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B2P2")]
    public class SetBValueTwo : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double PointYDistance = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                PointYDistance = calculator.EndSkew;
            }

            return PointYDistance;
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
    /// Same lookup as CUSTOM.B2P1, but returns BottomLeftSkew.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B2P3")]
    public class SetBValueThree : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double ElevMarkDist = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                ElevMarkDist = calculator.BottomLeftSkew;
            }

            return ElevMarkDist;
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
    /// Same lookup as CUSTOM.B2P1, but returns StartComplementSkew.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B2P4")]
    public class SetBValueFour : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double Angle = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                Angle = calculator.StartComplementSkew;
            }

            return Angle;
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
