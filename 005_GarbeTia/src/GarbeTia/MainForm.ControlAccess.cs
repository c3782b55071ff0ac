/*
 * Reads and writes WinForms controls from any thread, and handles the buttons that start, pause
 * and finish the background work against the Tekla model. Each helper tests InvokeRequired: from a
 * worker thread it runs the access through Invoke, and on the UI thread it acts directly.
 * OnStartClicked fills a ModelProcessor with per-type lists of model objects, either the current
 * selection or the whole model, each passed through modelFilter. It then sizes the progress bar
 * and runs ProcessModel on dataThread. A click while isBusy is set resets pauseEvent and asks a
 * yes/no question. StopSession releases pauseEvent, joins dataThread and restores the controls,
 * and the mode and report buttons fill shared PartIdRegistry lists on the UI thread before
 * continuing on a new thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tekla.Structures.Model;
using pelnovel;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model.Operations;
using System.Threading;
using System.Data.SQLite;
using Tekla.Structures.Dialog;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region MultithreadFunktions
        /// <summary>
        /// Returns the box's Checked state from any thread. Invoke blocks until the delegate has
        /// run on the UI thread, so result is already set when it is returned. On the UI thread,
        /// DoEvents then pumps pending window messages before returning.
        /// </summary>
        private bool GetCheckedSafe(CheckBox a)
        {
            CheckBox ce = a;
            bool result = false;
            if ((ce.InvokeRequired))
            {
                Invoke(new MethodInvoker(delegate ()
                {
                    result = ce.Checked;
                }));
                return result;
            }
            result = ce.Checked;
            System.Windows.Forms.Application.DoEvents();
            return result;
        }

        /// <summary>
        /// Same pattern as GetCheckedSafe, but it marshals through the list box's own Invoke. With
        /// no selection, WinForms reports -1, and that value is passed through unchanged.
        /// </summary>
        private int GetListBoxSelectedIndex(ListBox a)
        {
            ListBox c = a;
            int result = 0;
            if ((c.InvokeRequired))
            {
                c.Invoke(new MethodInvoker(delegate ()
                {
                    result = c.SelectedIndex;
                }));
                return result;
            }
            result = c.SelectedIndex;
            System.Windows.Forms.Application.DoEvents();
            return result;
        }

        /// <summary>
        /// Returns the selected item object through the same Invoke-or-direct pattern. The boxed 0
        /// is only an initial value, because both paths overwrite it, so no selection yields
        /// SelectedItem's own value.
        /// </summary>
        private object GetListBoxSelectedItem(ListBox a)
        {
            ListBox c = a;
            object result = 0;
            if ((c.InvokeRequired))
            {
                c.Invoke(new MethodInvoker(delegate ()
                {
                    result = c.SelectedItem;
                }));
                return result;
            }
            result = c.SelectedItem;
            System.Windows.Forms.Application.DoEvents();
            return result;
        }

        /// <summary>
        /// Returns the combo box's SelectedIndex from any thread, giving -1 when nothing is
        /// selected. Unlike GetLabelText, the UI-thread path also calls DoEvents.
        /// </summary>
        private int GetComboBoxSelectedIndex(ComboBox a)
        {
            ComboBox c = a;
            int result = 0;
            if ((c.InvokeRequired))
            {
                c.Invoke(new MethodInvoker(delegate ()
                {
                    result = c.SelectedIndex;
                }));
                return result;
            }
            result = c.SelectedIndex;
            System.Windows.Forms.Application.DoEvents();
            return result;
        }

        /// <summary>
        /// Reads a label's text from any thread through the form's Invoke. Neither path calls
        /// DoEvents.
        /// </summary>
        private string GetLabelText(Label a)
        {
            Label c = a;
            string result = string.Empty;
            if ((c.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    result = c.Text;
                }));
            else
                result = c.Text;
            return result;
        }

        /// <summary>
        /// Reports whether the given ReportForm is currently shown. The read is marshalled through
        /// this form's Invoke and not the report form's.
        /// </summary>
        private bool IsControlVisible(ReportForm a)
        {
            ReportForm c = a;
            bool result = false;
            if ((c.InvokeRequired))
            {
                Invoke(new MethodInvoker(delegate ()
                {
                    result = c.Visible;
                }));
                return result;
            }
            result = c.Visible;
            System.Windows.Forms.Application.DoEvents();
            return result;
        }
        #endregion MultithreadFunktions


        #region FormCloseEvent
        /// <summary>
        /// Runs Close before unregistering the Tekla event subscription. TSEvents may be null, and
        /// the null-conditional skips the call in that case. Any exception from UnRegister is
        /// caught and discarded, so closing goes on regardless.
        /// </summary>
        private void OnFormClosing(object a, EventArgs c)
        {
            Close();
            try
            {
                TSEvents?.UnRegister();
            }
            catch (Exception)
            {
            }
        }
        #endregion FormCloseEvent


        #region BtnApplyClickEvent
        /// <summary>
        /// Serves both as the start button and, while a run is active, as the pause prompt. When
        /// idle it resets the per-type collections, checks the Tekla connection and launches
        /// ProcessModel on dataThread.
        /// </summary>
        private void OnStartClicked(object a, EventArgs c)
        {
            // This local only holds isBusy, which is true while a run started by this handler is
            // in progress.
            bool inTeklaStructures = isBusy;
            if ((inTeklaStructures))
            {
                // The time the dialog stays open is measured here, so that a No answer can add it
                // to pausedTicks.
                long ticks = DateTime.Now.Ticks;
                // Reset is called before the dialog is shown, so the pause event stays unsignalled
                // while the user decides. It is signalled again only on No, and left reset on Yes.
                pauseEvent.Reset();
                var result2 = MessageBox.Show(this, csLocalization.GetText(StringTable.Decode(952)), StringTable.Decode(93), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (result2 == DialogResult.Yes)
                {
                    // On Yes, RefreshView is started on its own named thread, and this handler
                    // returns without touching dataThread.
                    reportThread = new Thread(new ThreadStart(RefreshView))
                    {
                        Name = StringTable.Decode(1142)
                    };
                    reportThread.Start();
                    return;
                }
                if (result2 == DialogResult.No)
                {
                    DateTime now = DateTime.Now;
                    // Ticks are 100-nanosecond units, so a dialog left open for 3 seconds adds
                    // 30,000,000 to pausedTicks before the paused work resumes.
                    pausedTicks += (now.Ticks - ticks);
                    pauseEvent.Set();
                }
                return;
            }

            // This state is reset before the connection check, so a failed check still leaves
            // the collection lists empty.
            pausedTicks = 0L;
            cancelRequested = false;
            isBusy = true;
            beams = new List<Beam>();
            polyBeams = new List<PolyBeam>();
            contourPlates = new List<ContourPlate>();
            boltArrays = new List<BoltArray>();
            boltCircles = new List<BoltCircle>();
            boltXYLists = new List<BoltXYList>();
            welds = new List<Weld>();
            polygonWelds = new List<PolygonWeld>();
            rebarGroups = new List<RebarGroup>();
            rebarMeshes = new List<RebarMesh>();
            convertedFlags = new List<bool>();

            // When the model is not reachable, the code skips to the end, clears isBusy and shows
            // a warning.
            if (model.GetConnectionStatus())
            {
                try
                {
                    ModelProcessor processor = new ModelProcessor();
                    processor.owner = this;
                    // The run button is swapped for partsSaveButton while work runs, and
                    // StopSession or the catch block swaps them back.
                    SetButtonVisible(runButton, false);
                    SetButtonVisible(partsSaveButton, true);
                    // Every list starts empty so that no property is null, whichever branch below
                    // then replaces them.
                    processor.PendingObjects = new List<ModelObject>();
                    processor.BeamObjects = new List<ModelObject>();
                    processor.ColumnObjects = new List<ModelObject>();
                    processor.ExtraObjects = new List<ModelObject>();
                    processor.PlateObjects = new List<ModelObject>();
                    processor.BoltObjects = new List<ModelObject>();
                    processor.WeldObjects = new List<ModelObject>();
                    processor.RebarObjects = new List<ModelObject>();
                    processor.AssemblyObjects = new List<ModelObject>();
                    processor.PartObjects = new List<ModelObject>();
                    processor.DrawingObjects = new List<ModelObject>();
                    processor.OtherObjects = new List<ModelObject>();

                    // Index 1 of the export-format combo uses only the objects currently selected
                    // in the Tekla UI. Any other index, including -1, collects every object of
                    // each type from the model.
                    if (exportFormatComboBox.SelectedIndex == 1)
                    {
                        // The selection is read once into a single filtered list, and FilterByType
                        // then splits it by class. Each enum value goes to the property named on
                        // its line: BEAM to PendingObjects, POLYBEAM to BeamObjects, and so on
                        // down to SINGLEREBAR in OtherObjects.
                        ModelObjectEnumerator selectedObjects = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();
                        List<ModelObject> objects = GetListFromEnumerator(selectedObjects);
                        processor.PendingObjects = FilterByType(ModelObject.ModelObjectEnum.BEAM, objects);
                        processor.BeamObjects = FilterByType(ModelObject.ModelObjectEnum.POLYBEAM, objects);
                        processor.ColumnObjects = FilterByType(ModelObject.ModelObjectEnum.CONTOURPLATE, objects);
                        processor.ExtraObjects = FilterByType(ModelObject.ModelObjectEnum.ASSEMBLY, objects);
                        processor.PlateObjects = FilterByType(ModelObject.ModelObjectEnum.BOLT_ARRAY, objects);
                        processor.BoltObjects = FilterByType(ModelObject.ModelObjectEnum.BOLT_CIRCLE, objects);
                        processor.WeldObjects = FilterByType(ModelObject.ModelObjectEnum.BOLT_XYLIST, objects);
                        processor.RebarObjects = FilterByType(ModelObject.ModelObjectEnum.WELD, objects);
                        processor.AssemblyObjects = FilterByType(ModelObject.ModelObjectEnum.POLYGON_WELD, objects);
                        processor.PartObjects = FilterByType(ModelObject.ModelObjectEnum.REBARGROUP, objects);
                        processor.DrawingObjects = FilterByType(ModelObject.ModelObjectEnum.REBARMESH, objects);
                        processor.OtherObjects = FilterByType(ModelObject.ModelObjectEnum.SINGLEREBAR, objects);
                    }
                    else
                    {
                        // This branch makes one model query per object type, using the same
                        // property for each enum value as the selection branch. Every result also
                        // passes through modelFilter.
                        Tekla.Structures.Model.ModelObjectSelector selector = model.GetModelObjectSelector();
                        processor.PendingObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.BEAM));
                        processor.BeamObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.POLYBEAM));
                        processor.ColumnObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.CONTOURPLATE));
                        processor.ExtraObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.ASSEMBLY));
                        processor.PlateObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.BOLT_ARRAY));
                        processor.BoltObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.BOLT_CIRCLE));
                        processor.WeldObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.BOLT_XYLIST));
                        processor.RebarObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.WELD));
                        processor.AssemblyObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.POLYGON_WELD));
                        processor.PartObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.REBARGROUP));
                        processor.DrawingObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.REBARMESH));
                        processor.OtherObjects = GetListFromEnumerator(selector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.SINGLEREBAR));
                    }

                    // The total is summed over two statements from the eleven lists the collection
                    // steps walk, and it sets the progress bar maximum. The assemblies
                    // (ExtraObjects) are not collected; SaveReportSession counts them in its own total.
                    processor.totalCount = processor.PendingObjects.Count + processor.BeamObjects.Count + processor.ColumnObjects.Count + processor.PlateObjects.Count + processor.BoltObjects.Count + processor.WeldObjects.Count;
                    processor.totalCount = processor.totalCount + (processor.RebarObjects.Count + processor.AssemblyObjects.Count + processor.PartObjects.Count + processor.DrawingObjects.Count + processor.OtherObjects.Count);
                    saveSessionProgressBar.Minimum = 0;
                    saveSessionProgressBar.Maximum = processor.totalCount;
                    // Sets how many objects make up one progress step, about a hundredth of the
                    // total. For example, 250 objects give a batch size of 2, while 50 objects
                    // give 0, which the check below raises to 1.
                    processor.batchSize = processor.totalCount / 100;
                    if (processor.batchSize == 0)
                    {
                        processor.batchSize = 1;
                    }
                    processor.processedCount = 0;
                    DateTime now = DateTime.Now;
                    // The report name is the current local time, formatted with a pattern from the
                    // string table.
                    processor.reportName = now.ToString(StringTable.Decode(908));
                    processor.index = 1;
                    // The index starts at 1, and NextRevisionNumber may advance it through the ref
                    // parameter before the processor uses it.
                    NextRevisionNumber(ref processor.index);
                    // The controls are disabled before the worker starts, so the user cannot
                    // change the settings while the worker runs.
                    SetControlsEnabled(false, false);
                    processor.isCancelled = false;
                    dataThread = new Thread(new ThreadStart(processor.ProcessModel));
                    dataThread.Name = StringTable.Decode(142);
                    dataThread.Start();
                }
                catch (Exception ex)
                {
                    // On any setup exception, the full exception text is shown and the buttons and
                    // isBusy are restored. The lists that were already reset stay empty.
                    MessageBox.Show(ex.ToString());
                    isBusy = false;
                    SetButtonVisible(partsSaveButton, false);
                    SetButtonVisible(runButton, true);
                }
                return;
            }
            isBusy = false;
            MessageBox.Show(this, StringTable.Decode(932), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        #endregion BtnApplyClickEvent

        #region AdditionalThreadFunktions
        /// <summary>
        /// Sets a combo box selection from any thread. Setting SelectedIndex raises the box's
        /// change events, and through Invoke these run on the UI thread.
        /// </summary>
        private void SetComboBoxSelectedIndex(ComboBox a, int c)
        {
            ComboBox comboBox = a;
            int num = c;
            if ((comboBox.InvokeRequired))
            {
                comboBox.Invoke(new MethodInvoker(delegate ()
                {
                    comboBox.SelectedIndex = num;
                }));
                return;
            }
            comboBox.SelectedIndex = num;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Enables or disables a control from any thread, marshalled through the form's Invoke and
        /// without DoEvents.
        /// </summary>
        private void SetControlEnabled(Control a, bool c)
        {
            Control control = a;
            bool enabled = c;
            if ((control.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    control.Enabled = enabled;
                }));
            else
                control.Enabled = enabled;
        }

        /// <summary>
        /// Enables or disables every tab page of tabPage999 except the one at the given index. With
        /// 4 pages and index 2, pages 0, 1 and 3 change and page 2 keeps its state. A negative or
        /// out-of-range index changes all pages.
        /// </summary>
        private void SetTabPagesEnabled(int a, bool c)
        {
            int pageNumber = a;
            bool enabled = c;
            if ((tabPage999.InvokeRequired))
            {
                Invoke(new MethodInvoker(delegate ()
                {
                    for (int i = 0; i < tabPage999.TabPages.Count; i++)
                    {
                        if (i != pageNumber)
                            tabPage999.TabPages[i].Enabled = enabled;
                    }
                }));
                return;
            }
            for (int i = 0; i < tabPage999.TabPages.Count; i++)
            {
                if (i != pageNumber)
                    tabPage999.TabPages[i].Enabled = enabled;
            }
        }

        /// <summary>
        /// Sets a check box from any thread. Assigning Checked raises CheckedChanged on the UI
        /// thread when the value differs.
        /// </summary>
        private void SetCheckBoxChecked(CheckBox a, bool c)
        {
            CheckBox checkBox = a;
            bool @checked = c;
            if ((checkBox.InvokeRequired))
            {
                checkBox.Invoke(new MethodInvoker(delegate ()
                {
                    checkBox.Checked = @checked;
                }));
                return;
            }
            checkBox.Checked = @checked;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Sets a list box selection from any thread. An index outside -1 to Count-1 throws from
        /// the SelectedIndex setter, on the UI thread when the call is marshalled.
        /// </summary>
        private void SetListBoxSelectedIndex(ListBox a, int c)
        {
            ListBox listBox = a;
            int selectedIndex = c;
            if ((listBox.InvokeRequired))
            {
                listBox.Invoke(new MethodInvoker(delegate ()
                {
                    listBox.SelectedIndex = selectedIndex;
                }));
                return;
            }
            listBox.SelectedIndex = selectedIndex;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Sets the progress bar maximum from any thread. WinForms raises Value to fit when the new
        /// maximum is below the current value.
        /// </summary>
        private void SetProgressBarMaximum(ProgressBar a, int c)
        {
            ProgressBar progressBar = a;
            int maximum = c;
            if ((progressBar.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    progressBar.Maximum = maximum;
                }));
            else
                progressBar.Maximum = maximum;
        }

        /// <summary>
        /// Sets the progress bar minimum from any thread, through the same Invoke-or-direct pattern
        /// as the maximum.
        /// </summary>
        private void SetProgressBarMinimum(ProgressBar a, int c)
        {
            ProgressBar progressBar = a;
            int minimum = c;
            if ((progressBar.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    progressBar.Minimum = minimum;
                }));
            else
                progressBar.Minimum = minimum;
        }

        /// <summary>
        /// The given text is passed through csLocalization.GetText before it is shown. Callers
        /// therefore pass a key or raw text, and an empty string is passed through GetText as well.
        /// </summary>
        private void SetControlText(Control a, string c)
        {
            Control control = a;
            string text = c;
            if ((control.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    control.Text = csLocalization.GetText(text);
                }));
            else
                control.Text = csLocalization.GetText(text);
        }

        /// <summary>
        /// Runs SetAttributeValue on the UI thread for the given control and string.
        /// </summary>
        private void SetControlAttributeValue(Control a, string c)
        {
            Control control = a;
            string value = c;
            if ((control.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    SetAttributeValue(control, value);
                }));
            else
                SetAttributeValue(control, value);
        }

        /// <summary>
        /// Shows or hides a button from any thread. OnStartClicked and StopSession use it to swap
        /// runButton and partsSaveButton.
        /// </summary>
        private void SetButtonVisible(Button a, bool c)
        {
            Button button = a;
            bool visible = c;
            if ((button.InvokeRequired))
                Invoke(new MethodInvoker(delegate ()
                {
                    button.Visible = visible;
                }));
            else
                button.Visible = visible;
        }
        #endregion AdditionalThreadFunktions

        /// <summary>
        /// Ends the current run and puts the form back in its idle state. dataThread must already
        /// have been started by OnStartClicked, because Join is called on it directly.
        /// </summary>
        private void StopSession()
        {
            // The cancel flag and the pause event are both set before Join. If the worker is
            // waiting on pauseEvent, it can wake and see the cancel request; otherwise Join could
            // block the UI thread indefinitely.
            cancelRequested = true;
            isBusy = false;
            pauseEvent.Set();
            dataThread.Join();
            // Only after the worker has finished are the revision dates reloaded and the
            // transaction and connection references dropped.
            LoadRevisionDates();
            saveTransaction = null;
            dbConnection = null;
            UpdateProgressBar(0);
            SetControlText(partsStatusLabel, string.Empty);
            SetButtonVisible(partsSaveButton, false);
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(1028)));
            SetControlText(progressLabel, string.Empty);
            SetControlsEnabled(true, false);
            SetButtonVisible(runButton, true);
            // pausedTicks is cleared last, after the worker has ended, so the next run starts its
            // pause total from zero.
            pausedTicks = 0L;
        }

        /// <summary>
        /// Returns, in input order, the objects whose runtime class matches the requested enum
        /// value, using an as-cast per object. Objects of other classes, and every object when the
        /// enum value has no case here, are left out. The local named model hides the form's model
        /// field inside the loop.
        /// </summary>
        private System.Collections.Generic.List<global::Tekla.Structures.Model.ModelObject> FilterByType(global::Tekla.Structures.Model.ModelObject.ModelObjectEnum mo_enum, System.Collections.Generic.List<global::Tekla.Structures.Model.ModelObject> objectList)
        {
            List<global::Tekla.Structures.Model.ModelObject> results = new List<global::Tekla.Structures.Model.ModelObject>();
            foreach (global::Tekla.Structures.Model.ModelObject mo in objectList)
            {
                global::Tekla.Structures.Model.ModelObject model = null;
                switch (mo_enum)
                {
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.BEAM:
                        model = mo as global::Tekla.Structures.Model.Beam;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.POLYBEAM:
                        model = mo as global::Tekla.Structures.Model.PolyBeam;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.CONTOURPLATE:
                        model = mo as global::Tekla.Structures.Model.ContourPlate;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.WELD:
                        model = mo as global::Tekla.Structures.Model.Weld;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.ASSEMBLY:
                        model = mo as global::Tekla.Structures.Model.Assembly;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.SINGLEREBAR:
                        model = mo as global::Tekla.Structures.Model.SingleRebar;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.REBARGROUP:
                        model = mo as global::Tekla.Structures.Model.RebarGroup;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.REBARMESH:
                        model = mo as global::Tekla.Structures.Model.RebarMesh;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.BOLT_ARRAY:
                        model = mo as global::Tekla.Structures.Model.BoltArray;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.BOLT_CIRCLE:
                        model = mo as global::Tekla.Structures.Model.BoltCircle;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.BOLT_XYLIST:
                        model = mo as global::Tekla.Structures.Model.BoltXYList;
                        break;
                    case global::Tekla.Structures.Model.ModelObject.ModelObjectEnum.POLYGON_WELD:
                        {
                            model = mo as global::Tekla.Structures.Model.PolygonWeld;
                            break;
                        }
                    default:
                        break;
                }

                // A failed as-cast leaves model null, and the object is skipped.
                if (model == null) continue;

                results.Add(model);
            }

            return results;
        }

        /// <summary>
        /// Drains the enumerator, keeping only objects that modelFilter accepts. The enumerator is
        /// left at its end, so it cannot be read again, and an empty enumerator yields an empty
        /// list.
        /// </summary>
        public List<ModelObject> GetListFromEnumerator(ModelObjectEnumerator allSelectedObjects)
        {
            List<ModelObject> results = new List<ModelObject>();
            while (allSelectedObjects.MoveNext())
            {
                if (modelFilter.ObjectPassFilter(allSelectedObjects.Current))
                    results.Add(allSelectedObjects.Current);
            }
            return results;
        }

        /// <summary>
        /// Handles several buttons, telling them apart by sender identity. Each branch records a
        /// count on the ModeButtonState, resets the matching PartIdRegistry lists and runs its
        /// comparison steps here on the UI thread. FinishReport then continues on a new thread.
        /// </summary>
        private void OnModeButtonClick(object a, EventArgs c)
        {
            try
            {
                // count stays 1 when the sender is none of the buttons below, and FinishReport
                // still starts with nothing reset.
                ModeButtonState state = new ModeButtonState();
                state.owner = this;
                state.count = 1;
                if (a == firstModeButton)
                {
                    PartIdRegistry.ChangedIds = new List<int>();
                    PartIdRegistry.NewIds = new List<int>();
                    PartIdRegistry.DeletedIds = new List<int>();
                    PartIdRegistry.OtherIds = new List<int>();
                    PartIdRegistry.ChangedPartIds = new List<int>();
                    PartIdRegistry.NewPartIds = new List<int>();
                    PartIdRegistry.DeletedPartIds = new List<int>();
                    PartIdRegistry.OtherPartIds = new List<int>();
                    boltsIdParts = new List<int>();
                    CollectBoltIds();
                    // RunComparison fills the shared ChangedIds, NewIds, DeletedIds and OtherIds
                    // lists. They are copied into the part-specific lists only after it returns,
                    // so this order must be kept.
                    RunComparison(true);
                    PartIdRegistry.ChangedPartIds.AddRange(PartIdRegistry.ChangedIds);
                    PartIdRegistry.NewPartIds.AddRange(PartIdRegistry.NewIds);
                    PartIdRegistry.DeletedPartIds.AddRange(PartIdRegistry.DeletedIds);
                    PartIdRegistry.OtherPartIds.AddRange(PartIdRegistry.OtherIds);
                }
                else if (a == secondModeButton)
                {
                    state.count = 2;
                    boltsIdParts = new List<int>();
                    PartIdRegistry.ChangedIds = new List<int>();
                    PartIdRegistry.NewIds = new List<int>();
                    PartIdRegistry.DeletedIds = new List<int>();
                    PartIdRegistry.OtherIds = new List<int>();
                    PartIdRegistry.ChangedAssemblyIds = new List<int>();
                    PartIdRegistry.NewAssemblyIds = new List<int>();
                    PartIdRegistry.DeletedAssemblyIds = new List<int>();
                    PartIdRegistry.OtherAssemblyIds = new List<int>();
                    // As in the first branch, the shared id lists are reset first and filled by
                    // the load and build steps. They are then copied into the assembly-specific
                    // lists.
                    LoadModelIds();
                    BuildRevisionData();
                    PartIdRegistry.ChangedAssemblyIds.AddRange(PartIdRegistry.ChangedIds);
                    PartIdRegistry.NewAssemblyIds.AddRange(PartIdRegistry.NewIds);
                    PartIdRegistry.DeletedAssemblyIds.AddRange(PartIdRegistry.DeletedIds);
                    PartIdRegistry.OtherAssemblyIds.AddRange(PartIdRegistry.OtherIds);
                }
                else if (a == aboutHelpButton)
                {
                    state.count = 3;
                    // This branch and the two after it reset only their own per-type lists and
                    // leave the shared ChangedIds group as it was.
                    PartIdRegistry.ChangedBoltIds = new List<int>();
                    PartIdRegistry.NewBoltIds = new List<int>();
                    PartIdRegistry.DeletedBoltIds = new List<int>();
                    PartIdRegistry.OtherBoltIds = new List<int>();
                    CompareUdaDates();
                }
                else if (a == aboutResetButton)
                {
                    state.count = 4;
                    PartIdRegistry.ChangedWeldIds = new List<int>();
                    PartIdRegistry.NewWeldIds = new List<int>();
                    PartIdRegistry.DeletedWeldIds = new List<int>();
                    PartIdRegistry.OtherWeldIds = new List<int>();
                    LoadUdaChanges();
                }
                else if (a == aboutBrowseButton)
                {
                    state.count = 5;
                    PartIdRegistry.ChangedRebarIds = new List<int>();
                    PartIdRegistry.NewRebarIds = new List<int>();
                    PartIdRegistry.DeletedRebarIds = new List<int>();
                    PartIdRegistry.OtherRebarIds = new List<int>();
                    // Both UDA date loaders run one after the other before the report thread
                    // starts.
                    LoadUdaDateChangesQuiet();
                    LoadUdaDateChanges();
                }
                // The controls are disabled before the thread starts. Any exception raised earlier
                // in this handler is caught and discarded, so the controls stay as they were and
                // no thread is started.
                SetControlsEnabled(false, false);
                new Thread(new ThreadStart(state.FinishReport)) { Name = StringTable.Decode(1060) }.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the database connection only when none exists, then disables the controls and runs
        /// GenerateReport on a new named thread. If CreateConnection throws, the empty catch skips
        /// the rest, so no thread starts and the controls stay enabled.
        /// </summary>
        private void OnDisconnectClick(object a, EventArgs c)
        {
            try
            {
                if (dbConnection == null)
                {
                    CreateConnection();
                }
                SetControlsEnabled(false, false);
                new Thread(new ThreadStart(GenerateReport)) { Name = StringTable.Decode(1060) }.Start();
            }
            catch
            {
            }
        }
    }
}
