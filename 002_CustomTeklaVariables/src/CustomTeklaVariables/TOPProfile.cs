/*
 * Publishes four profile values, CUSTOM.TOPB1, CUSTOM.TOPH1, CUSTOM.TOPB2 and CUSTOM.TOPH2, taken
 * from a ProfileExtractor rather than from BeamAngleCalculator. For an id that resolves to a Beam,
 * the extractor's CalculateSectionBounds runs on the beam and one of ProfileY, ProfileX,
 * UpperLeftY or UpperRightX is returned; any other object gives 0. The B properties read Y values
 * and the H properties read X values. All three getters of each class go through the same double
 * computation.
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
    /// CUSTOM.TOPB1 returns the extractor's ProfileY.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPB1")]
    public class TOPB1 : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double TOPBdim = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            // The Beam test here also guarantees that the later cast to Beam is not null.
            if (part != null && part is Beam)
            {
                ProfileExtractor extractor = new ProfileExtractor();
                // CalculateSectionBounds must run before ProfileX, ProfileY, UpperLeftY or
                // UpperRightX are read. A new extractor on each call keeps one beam's bounds out
                // of the next.
                extractor.CalculateSectionBounds(part as Beam);
                TOPBdim = extractor.ProfileY;
            }

            return TOPBdim;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Rounds to nearest with ties to even, e.g. 203.2 becomes 203 and 0.5 becomes 0; NaN
            // or out-of-range values throw OverflowException.
            return Convert.ToInt32(GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // Invariant formatting keeps 152.4 as "152.4" in every locale.
            return GetDoubleProperty(objectId).ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
    /// <summary>
    /// CUSTOM.TOPH1 returns the extractor's ProfileX.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPH1")]
    public class TOPH1 : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double TOPHdim = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                ProfileExtractor extractor = new ProfileExtractor();
                extractor.CalculateSectionBounds(part as Beam);
                TOPHdim = extractor.ProfileX;
            }

            return TOPHdim;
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
    /// CUSTOM.TOPB2 returns UpperLeftY through the same extractor steps.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPB2")]
    public class TOPB2 : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double TOPBdim = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                ProfileExtractor extractor = new ProfileExtractor();
                extractor.CalculateSectionBounds(part as Beam);
                TOPBdim = extractor.UpperLeftY;
            }

            return TOPBdim;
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
    /// CUSTOM.TOPH2 returns UpperRightX through the same extractor steps.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPH2")]
    public class TOPH2 : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
    {
        #region ICustomPropertyPlugin Members

        public double GetDoubleProperty(int objectId)
        {
            double TOPHdim = 0;
            Model model = new Model();
            Part part = model.SelectModelObject(new Tekla.Structures.Identifier(objectId)) as Part;

            if (part != null && part is Beam)
            {
                ProfileExtractor extractor = new ProfileExtractor();
                extractor.CalculateSectionBounds(part as Beam);
                TOPHdim = extractor.UpperRightX;
            }

            return TOPHdim;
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
