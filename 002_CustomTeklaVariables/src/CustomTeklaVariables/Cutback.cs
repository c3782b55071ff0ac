/*
 * Reads values stored as user-defined attributes on a part's boolean cut parts and exposes them as
 * CUSTOM.CUTBACK, a number, and CUSTOM.CUTBACKSIDE, a string. Both walk part.GetBooleans() and
 * skip entries that are not BooleanPart, such as cut planes or fittings. Each BooleanPart is asked
 * for one attribute through a single shared ref variable, so a value read from a later boolean can
 * replace an earlier one. No geometry is computed.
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

namespace CustomTeklaVariables
{
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.CUTBACK")]
    public class Cutback : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // Any Part qualifies here, not only beams; a non-part or an unresolved id returns 0.
            if (part != null)
            {
                return Cutback_old(part);
            }

            return 0;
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

        private double Cutback_old(Part part)
        {
            // Starts at -1, so a part with no BooleanPart returns -1, which sets it apart from the
            // 0 given for an object that is not a part.
            double cutback = -(1);


            foreach (object obj in part.GetBooleans())
            {
                if (obj is BooleanPart)
                {
                    BooleanPart BooleanPart = obj as BooleanPart;
                    // The found/not-found result of GetUserProperty is not checked; cutback is
                    // whatever the ref holds after the last BooleanPart is visited.
                    BooleanPart.GetUserProperty("WN_VARIABLE", ref cutback);
                    
                }
            }

            return cutback;
        }

    }

    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.CUTBACKSIDE")]
    public class CutbackSide : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        /// <summary>
        /// Only the string form carries data; numeric requests for CUSTOM.CUTBACKSIDE return 0
        /// without touching the model.
        /// </summary>
        public double GetDoubleProperty(int objectId)
        {
            return 0;
        }

        public int GetIntegerProperty(int objectId)
        {
            return 0;    
        }

        public string GetStringProperty(int objectId)
        {
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null)
            {
                return CutbackSide_old(part);
            }

            // An object that is not a Part yields an empty string.
            return string.Empty;
        }
        #endregion

        private string CutbackSide_old(Part part)
        {
            // Stays empty when the part has no BooleanPart.
            string cbs = string.Empty;
                
            foreach (object obj in part.GetBooleans())
            {
                if (obj is BooleanPart)
                {
                    BooleanPart BooleanPart = obj as BooleanPart;
                    // Reads the attribute named STRING into the shared cbs, so the last
                    // BooleanPart that supplies it decides the returned text.
                    BooleanPart.GetUserProperty("STRING", ref cbs);
                }
            }
            return cbs;
        }
    }
}
