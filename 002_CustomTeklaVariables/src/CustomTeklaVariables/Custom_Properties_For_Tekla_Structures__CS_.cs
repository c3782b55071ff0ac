/*
 * Twelve plugin classes each publish one number about a part under its own CUSTOM.* key. Every
 * class follows the same path: connect to the open model, look up the object by id, and, only when
 * it is a Beam, run ProfileExtractor.CalculateSectionBounds and read one member of that extractor,
 * a different member per class. Any other object, or an id that resolves to nothing, yields 0. The
 * integer and string forms call the double form, so all three agree for one object. No state is
 * shared between calls: each call builds a new Model and a new extractor.
 */
using static pelnovel.CustomProperties;
using System;
using Tekla.Structures.Model;
using System.ComponentModel.Composition;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures;
using System.Globalization;
using Tekla.Structures.Geometry3d;

namespace CustomTeklaVariables
{
    #region TOPB3
    /// <summary>
    /// Export places the class in the MEF catalog under the ICustomPropertyPlugin contract, and the
    /// CustomProperty metadata value is the property name the host uses to reach this class.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPB3")]
    public class TOPB3 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            // Stays 0 unless a Beam is found, so a caller cannot tell a missing or non-beam object
            // from a beam whose bound is really 0.
            double corr = 0;

            Model model = new Model();
            // The as cast turns a selected object that is not a Part into null, so the single null
            // check below covers both a failed lookup and a non-part object.
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                // Parts that are not Beam instances skip the extractor entirely and fall through
                // to the 0 result.
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    // CalculateSectionBounds has to run before any bound is read, and the
                    // extractor is created fresh here, so no value from an earlier beam can carry
                    // over.
                    extractor.CalculateSectionBounds(part as Beam);
                    corr = extractor.UpperLeftX;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Convert.ToInt32 rounds half to even instead of truncating: 12.5 gives 12, 13.5 gives
            // 14, -2.5 gives -2; a value outside the int range, or NaN, throws OverflowException.
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // The F format under the invariant culture gives two decimals and a dot separator on
            // any machine locale, so 12.5 becomes 12.50 and the 0 fallback becomes 0.00.
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region TOPH3
    /// <summary>
    /// Identical to TOPB3 apart from the extractor member it returns, so any change to the lookup
    /// or the beam test has to be repeated in all twelve classes.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPH3")]
    public class TOPH3 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // ProfileZ comes from a separate CalculateSectionBounds run, so a report that
                    // reads several of these keys for one beam repeats the full calculation once
                    // per key.
                    corr = extractor.ProfileZ;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region TOPB4
    /// <summary>
    /// The host reaches this class through the CUSTOM.TOPB4 metadata key and not through its class
    /// name, so renaming the class leaves the property name unchanged.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPB4")]
    public class TOPB4 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // LowerLeftX is returned unchanged as a double; only the integer and string
                    // wrappers round or format it.
                    corr = extractor.LowerLeftX;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region TOPH4
    /// <summary>
    /// Same lookup again; this one returns UpperRightY under CUSTOM.TOPH4.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.TOPH4")]
    public class TOPH4 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // A Y bound is read from the same extractor state that the X bounds of the
                    // other classes come from, after the same CalculateSectionBounds call.
                    corr = extractor.UpperRightY;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            // Calls GetDoubleProperty again instead of reusing an earlier result, so asking for
            // the integer form repeats the model lookup and the section calculation.
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTB1
    /// <summary>
    /// CUSTOM.BOTB1 maps to LowerRightX; the key text and the member name do not follow one naming
    /// scheme, so check this mapping before changing either.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTB1")]
    public class BOTB1 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // Read only after CalculateSectionBounds, like every other member used here;
                    // reading it before that call would not reflect this beam.
                    corr = extractor.LowerRightX;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTH1
    /// <summary>
    /// CUSTOM.BOTH1 returns LowerLeftY through the same beam-only path.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTH1")]
    public class BOTH1 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // A negative bound passes through unchanged here; the integer form then rounds
                    // it half to even, so -3.5 gives -4.
                    corr = extractor.LowerLeftY;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion
    
    #region BOTB2
    /// <summary>
    /// CUSTOM.BOTB2 is the first key that returns a distance member, SideDistance, rather than a
    /// corner coordinate.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTB2")]
    public class BOTB2 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // SideDistance is filled by the same CalculateSectionBounds call as the corner
                    // bounds.
                    corr = extractor.SideDistance;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTH2
    /// <summary>
    /// CUSTOM.BOTH2 returns BottomDistance; the null and non-beam handling match every other class.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTH2")]
    public class BOTH2 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // BottomDistance, like the other members, is read straight off the extractor
                    // with no further scaling or rounding in the double form.
                    corr = extractor.BottomDistance;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTB3
    /// <summary>
    /// CUSTOM.BOTB3 returns TopDistance.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTB3")]
    public class BOTB3 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // A value with more than two decimals is rounded by the F format in
                    // GetStringProperty but kept whole here, so the double and string forms can
                    // differ slightly.
                    corr = extractor.TopDistance;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTH3
    /// <summary>
    /// CUSTOM.BOTH3 returns LowerRightY through the same flow.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTH3")]
    public class BOTH3 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // When the object is not a Beam this member is never read and the fallback 0
                    // is returned.
                    corr = extractor.LowerRightY;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTB4
    /// <summary>
    /// CUSTOM.BOTB4 returns ExtentDistance.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTB4")]
    public class BOTB4 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // ExtentDistance comes from its own extractor instance, so each property call
                    // pays for one section calculation.
                    corr = extractor.ExtentDistance;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region BOTH4
    /// <summary>
    /// CUSTOM.BOTH4 returns AltDistance, the last of the twelve mappings.
    /// </summary>
    [Export(typeof(ICustomPropertyPlugin))]
    [ExportMetadata("CustomProperty", "CUSTOM.BOTH4")]
    public class BOTH4 : ICustomPropertyPlugin
    {
        public double GetDoubleProperty(int objectId)
        {
            double corr = 0;

            Model model = new Model();
            Part part = model.SelectModelObject(new Identifier(objectId)) as Part;

            if (part != null)
            {
                if (part is Beam)
                {
                    ProfileExtractor extractor = new ProfileExtractor();
                    extractor.CalculateSectionBounds(part as Beam);
                    // Read after CalculateSectionBounds on the selected beam, the same order every
                    // class keeps.
                    corr = extractor.AltDistance;
                }
            }
            return corr;
        }

        public int GetIntegerProperty(int objectId)
        {
            return Convert.ToInt32(this.GetDoubleProperty(objectId));
        }

        public string GetStringProperty(int objectId)
        {
            // Invariant two-decimal text, so the 0 returned for a non-beam appears as 0.00.
            return this.GetDoubleProperty(objectId).ToString("F", CultureInfo.InvariantCulture);
        }
    }
    #endregion
}
