using System.Collections.Generic;
using System.Data.SQLite;
using System.Security.Principal;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using System.Drawing;
using Tekla.Structures.Geometry3d;
using System.Windows.Forms.VisualStyles;
using TSMUI = Tekla.Structures.Model.UI;
using TSM = Tekla.Structures.Model;
using pelnovel;
using Floor = Tekla.Structures.Model.ContourPlate;
using Column = Tekla.Structures.Model.Beam;


namespace GarbeTia
{
    public partial class MainForm: ApplicationFormBase
    {
        #region Revision Control for Assemblies Function Region

        /// <summary>
        /// Parameterless callback type for asking the dialog to close. Anything invoked through it
        /// must be marshalled to the UI thread if raised from elsewhere.
        /// </summary>
        public delegate void CloseDialog();

        /// <summary>
        /// Static holder for up to twenty-four integer id lists that outlive any single form
        /// instance. Each list starts out null until something assigns it, so callers must create a
        /// list before adding to it.
        /// </summary>
        internal static class PartIdRegistry
        {
            /// <summary>
            /// All lists share one process-wide lifetime, and none is cleared automatically between
            /// runs of the form.
            /// </summary>
            public static List<int> IdList1;
            public static List<int> IdList2;
            public static List<int> IdList3;
            public static List<int> IdList4;
            public static List<int> IdList5;
            public static List<int> IdList6;
            public static List<int> IdList7;
            public static List<int> IdList8;
            public static List<int> IdList9;
            public static List<int> IdList10;
            public static List<int> IdList11;
            public static List<int> IdList12;
            public static List<int> IdList13;
            public static List<int> IdList14;
            public static List<int> IdList15;
            public static List<int> IdList16;
            public static List<int> IdList17;
            public static List<int> IdList18;
            public static List<int> IdList19;
            public static List<int> IdList20;
            public static List<int> IdList21;
            public static List<int> IdList22;
            public static List<int> IdList23;
            public static List<int> IdList24;
        }

        #endregion
    }
}
