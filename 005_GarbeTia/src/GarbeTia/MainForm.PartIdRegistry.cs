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
            /// runs of the form. A comparison fills ChangedIds, NewIds, DeletedIds and OtherIds; the
            /// part and assembly runs copy them into their own lists, while the bolt, weld and rebar
            /// runs fill theirs directly.
            /// </summary>
            public static List<int> NewAssemblyIds;
            public static List<int> NewPartIds;
            public static List<int> NewIds;
            public static List<int> NewBoltIds;
            public static List<int> NewWeldIds;
            public static List<int> NewRebarIds;
            public static List<int> DeletedAssemblyIds;
            public static List<int> DeletedPartIds;
            public static List<int> DeletedIds;
            public static List<int> DeletedBoltIds;
            public static List<int> DeletedWeldIds;
            public static List<int> DeletedRebarIds;
            public static List<int> ChangedAssemblyIds;
            public static List<int> ChangedPartIds;
            public static List<int> ChangedIds;
            public static List<int> ChangedBoltIds;
            public static List<int> ChangedWeldIds;
            public static List<int> ChangedRebarIds;
            public static List<int> OtherAssemblyIds;
            public static List<int> OtherPartIds;
            public static List<int> OtherIds;
            public static List<int> OtherBoltIds;
            public static List<int> OtherWeldIds;
            public static List<int> OtherRebarIds;
        }

        #endregion
    }
}
