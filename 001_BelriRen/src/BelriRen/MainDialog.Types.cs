/*
 * Holds the static setup and nested types of MainDialog: the tool and UI defaults with the string
 * lists for two combo boxes, the helpers that raise the dialog's own callbacks, the delegate
 * signatures other classes use to hand picked parts back to the form, a small wrapper for a Tekla
 * fitting, and the enums that select tool, UI, filter, mode and volume kind. The static
 * constructor runs once, before any static member is first touched. Program.Main's later
 * assignment of ToolType therefore overrides the default set here.
 */
namespace BelriRen
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using pelnovel;
    using Tekla.Structures;
    using Tekla.Structures.Catalogs;
    using Tekla.Structures.Dialog;
    using Tekla.Structures.Geometry3d;
    using Tekla.Structures.Model;
    using Tekla.Structures.Model.UI;

    public partial class MainDialog : ApplicationFormBase
    {
        static MainDialog()
        {
            ToolType = TypeOfTool.TruckLoadTool;
            // Entry 0 of ComboItemsA is string.Empty, so its looked-up items sit at indexes 1 to
            // 4; ComboItemsB has no such leading entry.
            ComboItemsA = new string[] { string.Empty, ResourceLookup.LookupString(12010), ResourceLookup.LookupString(14143), ResourceLookup.LookupString(14130), ResourceLookup.LookupString(14134) };
            ComboItemsB = new string[] { ResourceLookup.LookupString(9257), ResourceLookup.LookupString(12489), ResourceLookup.LookupString(12482), ResourceLookup.LookupString(12487), ResourceLookup.LookupString(12472), ResourceLookup.LookupString(12477), ResourceLookup.LookupString(12470), ResourceLookup.LookupString(12459), ResourceLookup.LookupString(12460), ResourceLookup.LookupString(12449), ResourceLookup.LookupString(12442), ResourceLookup.LookupString(12447), ResourceLookup.LookupString(12432), ResourceLookup.LookupString(12437), ResourceLookup.LookupString(12430), ResourceLookup.LookupString(12419), ResourceLookup.LookupString(12420), ResourceLookup.LookupString(12409), ResourceLookup.LookupString(12402), ResourceLookup.LookupString(12407), ResourceLookup.LookupString(12392), ResourceLookup.LookupString(12386), ResourceLookup.LookupString(12388), ResourceLookup.LookupString(12382), ResourceLookup.LookupString(12368), ResourceLookup.LookupString(12362), ResourceLookup.LookupString(12364), ResourceLookup.LookupString(12358), ResourceLookup.LookupString(12344), ResourceLookup.LookupString(12338), ResourceLookup.LookupString(12340), ResourceLookup.LookupString(12334), ResourceLookup.LookupString(12320), ResourceLookup.LookupString(12314), ResourceLookup.LookupString(12316), ResourceLookup.LookupString(12310), ResourceLookup.LookupString(12296), ResourceLookup.LookupString(12290), ResourceLookup.LookupString(12292), ResourceLookup.LookupString(12798), ResourceLookup.LookupString(12784), ResourceLookup.LookupString(12778), ResourceLookup.LookupString(12780), ResourceLookup.LookupString(12774), ResourceLookup.LookupString(12760), ResourceLookup.LookupString(12754), ResourceLookup.LookupString(12756), ResourceLookup.LookupString(12750) };
            CurrentUI = TypeOfUI.SequencerUI;
        }

        /// <summary>
        /// Unlike the two helpers below, this calls the delegate directly on the calling thread
        /// without checking InvokeRequired.
        /// </summary>
        private void RaiseCloseDialog()
        {
            this.CloseDialogDelegate();
        }

        // The host raises its events on its own thread; the handlers touch the form, so they run
        // on the form's thread.
        private void RaiseSelectedNewPart()
        {
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the host thread waits here until the handler has
                // finished on the form's thread; the return then keeps the delegate from running a
                // second time.
                this.Invoke(this.SelectedNewPartDelegate);
                return;
            }
            this.SelectedNewPartDelegate();
        }

        private void RaiseNewModelLoad()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(this.NewModelLoadDelegate);
                return;
            }
            this.NewModelLoadDelegate();
        }

        /// <summary>
        /// PartPicker passes the picked list to the form through Control.Invoke with this signature
        /// and with AddSnakeItem, wrapping the list in a one-element object array.
        /// </summary>
        public delegate void AddPartItem(List<ModelObject> parts);

        public delegate void AddSnakeItem(List<ModelObject> parts);

        public delegate void CloseDialog();

        public delegate void FirstSelected(int select);

        /// <summary>
        /// Shares its name with Tekla.Structures.Model.Fitting, so inside this class the Tekla type
        /// must be written in full. Both properties have private setters and are set only in the
        /// constructor, so an instance does not change after it is built.
        /// </summary>
        public class Fitting
        {
            private Tekla.Structures.Model.Fitting fitting;
            private bool useOnFirstValue;

            public Fitting(Tekla.Structures.Model.Fitting inputFitting, bool use)
            {
                this.UseOnFirst = use;
                this.Fit = inputFitting;
            }

            public Tekla.Structures.Model.Fitting Fit
            {
                get
                {
                    return this.fitting;
                }
                private set
                {
                    this.fitting = value;
                }
            }

            public bool UseOnFirst
            {
                get
                {
                    return this.useOnFirstValue;
                }
                private set
                {
                    this.useOnFirstValue = value;
                }
            }
        }

        public delegate void NewLoadModel();

        internal enum Mode
        {
            None,
            Horizontal,
            Vertical
        }

        public enum TypeFilters
        {
            None,
            Exclude,
            Only
        }

        /// <summary>
        /// Program.Main chooses between TruckLoadTool and SequencerTool depending on the result of
        /// its second permission check.
        /// </summary>
        public enum TypeOfTool
        {
            SequencerTool,
            TruckLoadTool,
            CraneBasketTool
        }

        public enum TypeOfUI
        {
            SequencerUI,
            TruckLoadUI,
            CustomUI
        }

        public enum TypeOfVolume
        {
            TSVolume,
            BoxVolume
        }

        public delegate void SelectedNewPart();

        public delegate void SetProgress(int progress);
    }
}
