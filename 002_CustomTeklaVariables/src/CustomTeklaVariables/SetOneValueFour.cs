/*
 * Publishes CUSTOM.B1P4: for a model object id that resolves to a Beam, it runs
 * BeamAngleCalculator.CalculateBeamAngles and returns StartSkew, and any other object gives 0. The
 * integer getter rounds that double to the nearest integer, ties to even, and the string getter
 * formats it with the invariant culture.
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
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.B1P4")]
    public class SetOneValueFour : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {

        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double AngleMeasure = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Only Beam parts reach the calculator; everything else keeps the 0 default.
            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                // StartSkew is read only after CalculateBeamAngles has filled the calculator for
                // this part.
                AngleMeasure = calculator.StartSkew;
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
