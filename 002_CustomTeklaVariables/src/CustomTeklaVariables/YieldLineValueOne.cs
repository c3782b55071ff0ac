/*
 * Publishes CUSTOM.YL1, which returns BeamAngleCalculator's TopDepth for a model object id that
 * resolves to a Beam, and 0 otherwise. The integer and string getters reuse that double, so the
 * model lookup and calculation run once for each getter call.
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
    [ExportMetadata("CustomProperty", "CUSTOM.YL1")]
    public class YieldLineValueOne : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double PointX = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Only Beam parts reach the calculator; other objects keep the 0 default.
            if (part != null && part is Beam)
            {
                BeamAngleCalculator calculator = new BeamAngleCalculator();
                calculator.CalculateBeamAngles(part);
                // TopDepth is read after CalculateBeamAngles, which must run first on this part.
                PointX = calculator.TopDepth;                
            }

            return PointX;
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
