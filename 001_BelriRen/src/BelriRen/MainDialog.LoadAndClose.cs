/*
 * Collects the parts of a model assembly, splits a polybeam into straight beams, and handles the
 * dialog's load-time defaults, window layout persistence and closing. On load,
 * InitializeControlAttributes writes default control values and then RestoreWindowLayout reads
 * sizes, check states and column widths from modelSettings. SaveWindowLayout writes the same
 * values back, so the two must stay paired setting for setting. MainDialog_FormClosing offers to
 * save pending component and sequence changes, aborts the picker threads and persists both
 * modelSettings and dialogState, whose file path SetSettingsFilePath fixes beforehand. The flags
 * isOpen, isLoading and sequencesModified are only read here, while canRefresh is toggled here to
 * guard grid refreshes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;

using System.Configuration;
using System.Threading;
using System.IO;

namespace BelriRen
{
    public partial class MainDialog : ApplicationFormBase
    {
        /// <summary>
        /// Walks an assembly recursively and appends its parts to parts, which the caller must
        /// create; the list is never cleared. Four sources are read in turn: the main part,
        /// subassemblies, children and secondaries, and any Assembly found among them is descended
        /// into with the same list. Nothing is de-duplicated, so a part returned by more than one
        /// source is added once per source.
        /// </summary>
        public void GetAssemblyParts(Assembly assembly, ref List<Part> parts)
        {
            ModelObject mMainPart = assembly.GetMainPart();

            if (mMainPart != null)
            {
                // GetType().ToString() yields the exact runtime type's full name, so only objects
                // whose concrete type is one of the listed classes are taken; a subclass with
                // another name falls through and is ignored.
                switch (mMainPart.GetType().ToString())
                {
                    case "Tekla.Structures.Model.Beam":
                    case "Tekla.Structures.Model.ContourPlate":
                    case "Tekla.Structures.Model.PolyBeam":
                    case "Tekla.Structures.Model.Part":
                        parts.Add(mMainPart as Part);
                        break;
                    case "Tekla.Structures.Model.Assembly":
                        // A nested assembly as main part is handled by recursion, so its parts
                        // land in the list before this assembly's subassemblies are read.
                        GetAssemblyParts(mMainPart as Assembly, ref parts);
                        break;
                }
            }

            // Unlike the children loop below, an exception raised here is not caught and reaches
            // the caller.
            foreach (ModelObject mSubassembly in assembly.GetSubAssemblies())
            {
                switch (mSubassembly.GetType().ToString())
                {
                    case "Tekla.Structures.Model.Assembly":
                        GetAssemblyParts(mSubassembly as Assembly, ref parts);
                        break;
                    case "Tekla.Structures.Model.Beam":
                    case "Tekla.Structures.Model.ContourPlate":
                    case "Tekla.Structures.Model.PolyBeam":
                    case "Tekla.Structures.Model.Part":
                        parts.Add(mSubassembly as Part);
                        break;

                    default: break;
                }
            }

            ModelObjectEnumerator children = assembly.GetChildren();
            while (children.MoveNext())
            {
                // Each child is wrapped separately, so an exception for one child is swallowed and
                // enumeration goes on with the next; parts already added stay in the list.
                try
                {
                    if (children.Current != null)
                    {
                        switch (children.Current.GetType().ToString())
                        {
                            case "Tekla.Structures.Model.Beam":
                            case "Tekla.Structures.Model.ContourPlate":
                            case "Tekla.Structures.Model.PolyBeam":
                            case "Tekla.Structures.Model.Part":
                                parts.Add(children.Current as Part);
                                break;
                            case "Tekla.Structures.Model.Assembly":
                                GetAssemblyParts(children.Current as Assembly, ref parts);
                                break;
                            default: break;
                        }
                    }

                }
                catch { }
            }


            // Secondaries are handled like subassemblies: parts are added, assemblies are recursed
            // into, anything else is skipped.
            foreach (ModelObject mSecondary in assembly.GetSecondaries())
            {
                switch (mSecondary.GetType().ToString())
                {
                    case "Tekla.Structures.Model.Assembly":
                        GetAssemblyParts(mSecondary as Assembly, ref parts);
                        break;
                    case "Tekla.Structures.Model.Beam":
                    case "Tekla.Structures.Model.ContourPlate":
                    case "Tekla.Structures.Model.PolyBeam":
                    case "Tekla.Structures.Model.Part":
                        parts.Add(mSecondary as Part);
                        break;
                    default: break;
                }
            }
        }
        /// <summary>
        /// Public pass-through to localization.GetText, giving callers outside the class the same
        /// lookup the dialog uses for its own messages.
        /// </summary>
        public string GetTranslate(string origin)
        {
            return localization.GetText(origin);
        }
        /// <summary>
        /// Decides whether to save pending work and whether closing may go on, then cleans up. With
        /// isOpen set and pending changes (isLoading or sequencesModified), the user gets
        /// Yes/No/Cancel; without isOpen only Yes/No is offered and TSEvents is not unregistered.
        /// Unless an early return is taken, window layout and dialogState are written at the end,
        /// even when the close was cancelled.
        /// </summary>
        public void MainDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isOpen)
            {
                if (isLoading || sequencesModified)
                {
                    DialogResult mAnswer = MessageBox.Show(localization.GetText("updatesaveattribbody"), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (mAnswer == DialogResult.Yes)
                    {
                        // Unregistering comes before saving; a failure here is ignored so both
                        // saves still run.
                        try
                        {
                            TSEvents.UnRegister();
                        }
                        catch
                        {

                        }

                        // Each save is tied to its own flag, so answering Yes with only sequences
                        // changed writes just the sequences file.
                        if (isLoading)
                        {
                            SaveComponentsFile();
                        }

                        if (sequencesModified)
                        {

                            SaveSequencesFile();
                        }
                    }
                    else if (mAnswer == DialogResult.Cancel)
                    {
                        // Setting e.Cancel keeps the form open; the thread shutdown below is then
                        // skipped, but layout and dialogState are still saved.
                        e.Cancel = true;
                    }
                    else
                    {
                        try
                        {
                            TSEvents.UnRegister();
                        }
                        catch
                        {
                            // If unregistering fails on the No path, the layout is saved and the
                            // method returns at once, so the picker threads are not aborted and
                            // dialogState is not written for this close.
                            SaveWindowLayout();
                            return;
                        }
                    }
                }
                else
                {
                    // With nothing pending, the close goes straight to unregistering, with the
                    // same early return on failure.
                    try
                    {
                        TSEvents.UnRegister();
                    }
                    catch
                    {
                        SaveWindowLayout();
                        return;
                    }
                }
            }
            else
            {
                // The && short-circuits, so the question appears only when something is pending;
                // there is no Cancel button here, so this branch never stops the close.
                if ((isLoading || sequencesModified) && MessageBox.Show(localization.GetText("updatesaveattribbody"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (isLoading)
                    {
                        SaveComponentsFile();
                    }

                    if (sequencesModified)
                    {

                        SaveSequencesFile();
                    }
                }
            }

            // Picker threads are stopped only when the close goes ahead.
            if (!e.Cancel)
            {
                foreach (Thread PartsPickerThread in PartsPickerThreads)
                {
                    try
                    {
                        // Threads already in the Aborted state are skipped; Abort is requested on
                        // the rest, and Interrupt is added for one still alive, which wakes it if
                        // it is blocked in a wait, sleep or join. Any exception is swallowed so
                        // that a failure on one thread does not keep the loop from the others.
                        if (PartsPickerThread.ThreadState != ThreadState.Aborted)
                        {
                            PartsPickerThread.Abort();

                            if (PartsPickerThread.IsAlive)
                            {
                                PartsPickerThread.Interrupt();
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            // Both stores are written last; dialogState goes to settingsFilePath, which
            // SetSettingsFilePath fills.
            SaveWindowLayout();

            dialogState.SaveToFile(settingsFilePath);
        }

        /// <summary>
        /// Deletes four filter files from the model's Filters folder, each only if present, and
        /// then calls SetFilter. The folder path is built from the model path with a backslash
        /// separator. File.Delete throws for a file that is in use, that exception is not caught
        /// here, and SetFilter would then not run.
        /// </summary>
        public void UnSetFilter()
        {
            string mFilterPath = model.GetInfo().ModelPath + "\\Filters";

            if (File.Exists(mFilterPath + "\\CS_Sequencing_BC.SMCBFE"))
            {
                File.Delete(mFilterPath + "\\CS_Sequencing_BC.SMCBFE");
            }

            if (File.Exists(mFilterPath + "\\CS_Sequencing_BC.BIN"))
            {
                File.Delete(mFilterPath + "\\CS_Sequencing_BC.BIN");
            }

            if (File.Exists(mFilterPath + "\\CS_Sequencing_BC2.BIN"))
            {
                File.Delete(mFilterPath + "\\CS_Sequencing_BC2.BIN");
            }

            if (File.Exists(mFilterPath + "\\CS_Sequencing_GC.SPHCFV"))
            {
                File.Delete(mFilterPath + "\\CS_Sequencing_GC.SPHCFV");
            }
            SetFilter();
        }



        /// <summary>
        /// Comparison for List.Sort that orders model objects by ascending Identifier.ID: for IDs 5
        /// and 9 it returns -4, so the object with ID 5 comes first; equal IDs return 0.
        /// </summary>
        private static int CompareModelObjectsById(ModelObject x, ModelObject y)
        {
            return (x.Identifier.ID - y.Identifier.ID);
        }
        /// <summary>
        /// Same ordering for PartPosition, keyed on the ID of its partObject, which must not be
        /// null.
        /// </summary>
        private static int ComparePartPositionsById(PartPosition x, PartPosition y)
        {
            return (x.partObject.Identifier.ID - y.partObject.Identifier.ID);
        }
        /// <summary>
        /// Builds one straight Beam per contour segment of a polybeam and returns those that end up
        /// with a non-degenerate solid. Each beam takes the polybeam's profile and material plus
        /// copies of its position and deforming data. Cut planes and boolean cuts go on every
        /// segment, fittings only on the first and last. The new beams are inserted into the model
        /// here and the polybeam itself is left as it is. A contour with n points gives at most n -
        /// 1 beams, and fewer than two points give an empty list.
        /// </summary>
        private static List<Beam> SplitPolyBeamIntoBeams(PolyBeam Original_PolyBeam)
        {
            List<Beam> All_Cut_PolyBeams = new List<Beam>();
            List<Point> points = new List<Point>();

            // Points are copied so the segment beams share no point objects with the polybeam's
            // contour.
            foreach (Point tPoint in Original_PolyBeam.Contour.ContourPoints)
            {
                points.Add(new Point(tPoint));
            }

            ModelObjectEnumerator Booleans = Original_PolyBeam.GetBooleans();

            List<ModelObject> CutPlanes_BooleanParts = new List<ModelObject>();
            List<Tekla.Structures.Model.Fitting> Fittings = new List<Tekla.Structures.Model.Fitting>();

            // Boolean children are sorted into two groups by exact type; anything else is left out
            // of the copy.
            while (Booleans.MoveNext())
            {
                switch (Booleans.Current.GetType().ToString())
                {
                    case "Tekla.Structures.Model.CutPlane":
                    case "Tekla.Structures.Model.BooleanPart":
                        CutPlanes_BooleanParts.Add(Booleans.Current);
                        break;
                    case "Tekla.Structures.Model.Fitting":
                        Fittings.Add(Booleans.Current as Tekla.Structures.Model.Fitting);
                        break;
                }
            }

            //Determine whether fitting is applied to first've or last've polybeam's element
            List<MainDialog.Fitting> Final_Fittings = new List<MainDialog.Fitting>();
            // L1 and L2 measure the fitting plane's origin against the first and the last contour
            // point. pelnovel.Compare.LE(L1, L2) is stored with the fitting in a
            // MainDialog.Fitting, and the segment loop reads that pair back through Fit and
            // UseOnFirst to choose the end the fitting goes to.
            if (Fittings.Count > 0)
            {
                Point StartPoint = points[0];
                Point EndPoint = points[points.Count - 1];

                foreach (Tekla.Structures.Model.Fitting fitting in Fittings)
                {
                    double L1 = pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(StartPoint, fitting.Plane.Origin);
                    double L2 = pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(EndPoint, fitting.Plane.Origin);

                    Final_Fittings.Add(new MainDialog.Fitting(fitting, pelnovel.Compare.LE(L1, L2)));
                }
            }

            // UseOnFirst stays true until the first segment that inserts successfully has been
            // given its fittings, so if segment 0 fails to insert, the next inserted one is
            // treated as the first. Last is true only for the segment ending at the final point.
            bool UseOnFirst = true;
            bool Last = false;

            for (int j = 0; j < points.Count - 1; j++)
            {
                int k = j + 1;
                // With 4 points, j runs from 0 to 2 and Last is true only at j = 2, where k = 3.
                Last = k == points.Count - 1;
                Beam beam1 = new Beam();
                beam1.StartPoint = new Point(points[j]);
                beam1.EndPoint = new Point(points[k]);
                beam1.DeformingData = pelnovel.ModelTools.CopyDeformingData(Original_PolyBeam.DeformingData);
                beam1.Material = Original_PolyBeam.Material;
                beam1.Position = pelnovel.ModelTools.CopyPosition(Original_PolyBeam.Position);
                beam1.Profile = Original_PolyBeam.Profile;
                // Class is the two indices concatenated: segment 0-1 gets "01", and segment 10-11
                // gets "1011".
                beam1.Class = j.ToString() + k.ToString();

                // Cuts and fittings need an inserted father, so they are added only after Insert
                // succeeds; a segment that fails to insert is skipped entirely and is absent from
                // the result.
                if (beam1.Insert())
                {
                    foreach (ModelObject tmObject in CutPlanes_BooleanParts)
                    {
                        switch (tmObject.GetType().ToString())
                        {
                            // Each cut plane is recreated on the new beam with copied axes and
                            // origin; the polybeam's own cut plane stays on the polybeam.
                            case "Tekla.Structures.Model.CutPlane":
                                {
                                    CutPlane mCutPlane = tmObject as CutPlane;
                                    CutPlane obj = new CutPlane();
                                    obj.Father = beam1;
                                    obj.Plane.AxisX = new Vector(mCutPlane.Plane.AxisX);
                                    obj.Plane.AxisY = new Vector(mCutPlane.Plane.AxisY);
                                    obj.Plane.Origin = new Vector(mCutPlane.Plane.Origin);
                                    obj.Insert();
                                }
                                break;
                            case "Tekla.Structures.Model.BooleanPart":
                                {
                                    BooleanPart mBooleanPart = tmObject as BooleanPart;
                                    // Boolean parts are applied by cutting the segment with the
                                    // existing operative part, not by copying the boolean object.
                                    pelnovel.ModelTools.PartCutByExistingPart(beam1, mBooleanPart.OperativePart);
                                }
                                break;
                        }

                    }

                    if (UseOnFirst || Last)
                    {
                        foreach (MainDialog.Fitting fitting in Final_Fittings)
                        {
                            // A fitting flagged for the first end goes only on the first inserted
                            // segment, and any other fitting only on the last. A single segment is
                            // both first and last, so every fitting is applied to it.
                            if ((fitting.UseOnFirst && UseOnFirst) || (!fitting.UseOnFirst && Last))
                            {
                                Tekla.Structures.Model.Fitting obj = new Tekla.Structures.Model.Fitting();
                                obj.Father = beam1;
                                obj.Plane.AxisX = new Vector(fitting.Fit.Plane.AxisX);
                                obj.Plane.AxisY = new Vector(fitting.Fit.Plane.AxisY);
                                obj.Plane.Origin = new Point(fitting.Fit.Plane.Origin);
                                obj.Insert();
                            }
                        }
                        UseOnFirst = false;
                    }

                    // After cuts and fittings, a segment whose solid is missing, or whose minimum
                    // and maximum points match under pelnovel.Geo.CompareTwoPoints3D, is deleted
                    // from the model again instead of being returned.
                    Solid tmSolid = beam1.GetSolid();
                    if (tmSolid != null && tmSolid.MaximumPoint != null && tmSolid.MinimumPoint != null && !pelnovel.Geo.CompareTwoPoints3D(tmSolid.MaximumPoint, tmSolid.MinimumPoint))
                    {
                        All_Cut_PolyBeams.Add(beam1);
                    }
                    else
                    {
                        beam1.Delete();
                    }
                }
            }

            return All_Cut_PolyBeams;
        }

        /// <summary>
        /// InitializeFilterControls runs before the handler is hooked, so values it sets do not
        /// raise FilterControl_Changed. Each call adds one more subscription on the five controls,
        /// so after two calls the handler runs twice per change.
        /// </summary>
        private void SubscribeFilterChangeHandlers()
        {
            InitializeFilterControls();
            checkBox2.CheckedChanged += new EventHandler(FilterControl_Changed);
            comboBox1.SelectedIndexChanged += new EventHandler(FilterControl_Changed);
            comboBox10.SelectedIndexChanged += new EventHandler(FilterControl_Changed);
            imageListComboBox1.ImageListComboBoxSelectedIndexChanged += new EventHandler(FilterControl_Changed);
            imageListComboBox2.ImageListComboBoxSelectedIndexChanged += new EventHandler(FilterControl_Changed);
        }

        /// <summary>
        /// Returns the current culture's short date pattern rebuilt part by part. The pattern is
        /// split on the culture's date separator, and only parts of exactly one character go
        /// through the two lookup-string replacements; longer parts are kept as they are. The
        /// result starts from another looked-up string and rejoins the parts with the separator
        /// between them but not after the last, so parts a, b and c give that prefix followed by a,
        /// separator, b, separator, c.
        /// </summary>
        private string GetNormalizedDatePattern()
        {
            string mPattern = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
            string mSeparator = Application.CurrentCulture.DateTimeFormat.DateSeparator;
            string[] mPatternParts = mPattern.Split(mSeparator.ToCharArray());

            for (int i = 0; i < mPatternParts.Length; i++)
            {
                if (mPatternParts[i].Length == 1)
                {
                    mPatternParts[i] = mPatternParts[i].Replace(ResourceLookup.LookupString(11815), ResourceLookup.LookupString(11813));
                    mPatternParts[i] = mPatternParts[i].Replace(ResourceLookup.LookupString(9430), ResourceLookup.LookupString(11800));
                }
            }

            mPattern = ResourceLookup.LookupString(11807);

            for (int j = 0; j < mPatternParts.Length; j++)
            {
                if (j + 1 != mPatternParts.Length)
                {
                    mPattern = mPattern + mPatternParts[j] + mSeparator;
                }
                else
                {
                    mPattern += mPatternParts[j];
                }
            }

            return mPattern;
        }

        /// <summary>
        /// canRefresh works as a re-entry guard. It is cleared before the three grid steps, so a
        /// call that arrives while they run, for example from an event they raise, returns at once.
        /// The finally block restores it even after an exception, and the empty catch swallows that
        /// exception, leaving the grid as far as the steps got.
        /// </summary>
        private void RefreshPartsGridGuarded()
        {
            if (canRefresh)
            {
                try
                {
                    canRefresh = false;
                    UpdateSelectedRows(resultGrid);
                    RefreshPartsGrid();
                    SelectMatchingRows();
                }
                catch
                {

                }
                finally
                {
                    canRefresh = true;
                }
            }
        }

        /// <summary>
        /// Applies stored sizes, check states, the comboBox8 selection and column widths from
        /// modelSettings. Each control must be read from the same setting that SaveWindowLayout
        /// writes for it, or values drift between sessions.
        /// </summary>
        private void RestoreWindowLayout()
        {
            this.Width = modelSettings.Setting51;
            this.Height = modelSettings.Setting50;
            checkBox7.Checked = modelSettings.Setting53;

            // A stored size of zero or less falls back to 1170 by 500 pixels.
            if (this.Width <= 0)
            {
                this.Width = 1170;
            }

            if (this.Height <= 0)
            {
                this.Height = 500;
            }

            // Only the window's top-left corner is tested, and only against the primary screen's
            // working area; if it lies outside, the window moves to (0, 0). A window on another
            // monitor, for example with X beyond the primary screen's right edge, is therefore
            // moved back as well.
            if (this.Location.Y > Screen.PrimaryScreen.WorkingArea.Bottom || this.Location.Y < Screen.PrimaryScreen.WorkingArea.Top || this.Location.X > Screen.PrimaryScreen.WorkingArea.Right || this.Location.X < Screen.PrimaryScreen.WorkingArea.Left)
            {
                this.Location = new System.Drawing.Point(0, 0);
            }

            checkBox3.Checked = modelSettings.Setting56;
            checkBox4.Checked = modelSettings.Setting57;
            checkBox5.Checked = modelSettings.Setting58;
            checkBox6.Checked = modelSettings.Setting59;
            tabControl1.SelectedTab = tabPage1;

            // Column auto-sizing is off while widths are written, because in Fill mode the grid
            // spreads the available width across columns by fill weight; Fill is turned back on at
            // the end.
            resultGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            column26.Width = modelSettings.Setting19;
            column27.Width = modelSettings.Setting15;
            column28.Width = modelSettings.Setting16;
            column29.Width = modelSettings.Setting04;
            column30.Width = modelSettings.Setting20;
            column31.Width = modelSettings.Setting18;
            column32.Width = modelSettings.Setting21;
            column33.Width = modelSettings.Setting09;
            column34.Width = modelSettings.Setting08;
            column35.Width = modelSettings.Setting22;
            column36.Width = modelSettings.Setting10;
            column37.Width = modelSettings.Setting11;
            column38.Width = modelSettings.Setting12;
            column39.Width = modelSettings.Setting17;
            column40.Width = modelSettings.Setting14;
            column41.Width = modelSettings.Setting49;
            column42.Width = modelSettings.Setting03;
            column43.Width = modelSettings.Setting02;
            column44.Width = modelSettings.Setting07;
            column45.Width = modelSettings.Setting06;
            column46.Width = modelSettings.Setting01;
            column47.Width = modelSettings.Setting05;
            column48.Width = modelSettings.Setting48;
            column49.Width = modelSettings.Setting13;
            column50.Width = modelSettings.Setting60;

            // The second group of widths is set while tabPage5 is selected, and tabPage1 is
            // selected again afterwards, so the form ends on the first tab.
            tabControl1.SelectedTab = tabPage5;

            column1.Width = modelSettings.Setting39;
            column2.Width = modelSettings.Setting38;
            column3.Width = modelSettings.Setting27;
            column4.Width = modelSettings.Setting23;
            column5.Width = modelSettings.Setting41;
            column6.Width = modelSettings.Setting37;
            column7.Width = modelSettings.Setting46;
            column8.Width = modelSettings.Setting47;
            column9.Width = modelSettings.Setting32;
            column10.Width = modelSettings.Setting33;
            column11.Width = modelSettings.Setting36;
            column12.Width = modelSettings.Setting34;
            column13.Width = modelSettings.Setting40;
            column14.Width = modelSettings.Setting44;
            column15.Width = modelSettings.Setting45;
            column16.Width = modelSettings.Setting30;
            column17.Width = modelSettings.Setting31;
            column18.Width = modelSettings.Setting35;
            column19.Width = modelSettings.Setting42;
            column20.Width = modelSettings.Setting43;
            column21.Width = modelSettings.Setting28;
            column22.Width = modelSettings.Setting29;
            column43.Width = modelSettings.Setting24;
            column42.Width = modelSettings.Setting25;
            column44.Width = modelSettings.Setting26;

            tabControl1.SelectedTab = tabPage1;

            resultGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // SelectedIndex throws ArgumentOutOfRangeException for a stored value below -1 or at
            // least the item count, and nothing here catches it.
            comboBox8.SelectedIndex = modelSettings.Setting55;
        }

        /// <summary>
        /// Fills the combo items before any value is written, then puts default values into the
        /// dialog's controls through SetAttributeValue. The tab loop afterwards selects every tab
        /// from the second-to-last down to index 0, so the last tab is never selected by it: with 6
        /// tabs it selects 4, 3, 2, 1, 0. RestoreWindowLayout runs last, so stored sizes and widths
        /// are applied over these defaults.
        /// </summary>
        private void InitializeControlAttributes(object sender, EventArgs e)
        {
            InitializeComboItems();
            SetAttributeValue(startTextBox, 1);
            SetAttributeValue(stepTextBox, 1);
            SetAttributeValue(textBox7, ResourceLookup.LookupString(11792));
            SetAttributeValue(textBox5, ResourceLookup.LookupString(11796));
            SetAttributeValue(textBox4, ResourceLookup.LookupString(12282));
            SetAttributeValue(scopeCombo, 0);
            SetAttributeValue(sizeCombo, 0);
            SetAttributeValue(modeCombo, 0);
            SetAttributeValue(textBox1, ResourceLookup.LookupString(12286));
            SetAttributeValue(textBox6, ResourceLookup.LookupString(12277));
            SetAttributeValue(textBox2, ResourceLookup.LookupString(12251));
            SetAttributeValue(textBox3, ResourceLookup.LookupString(12247));
            SetAttributeValue(textBox8, ResourceLookup.LookupString(12230));
            SetAttributeValue(rangeCombo, 0);
            SetAttributeValue(textBox14, SequenceRecord.DefaultGroup);
            SetAttributeValue(textBox13, SequenceRecord.DefaultName);
            SetAttributeValue(numericTextBox1, SequenceRecord.DefaultCeiling);
            SetAttributeValue(numericTextBox2, SequenceRecord.DefaultWidth);
            SetAttributeValue(numericTextBox3, SequenceRecord.DefaultCapacity);
            SetAttributeValue(numericTextBox4, SequenceRecord.DefaultLimit);
            SetAttributeValue(numericTextBox5, SequenceRecord.DefaultMargin);
            SetAttributeValue(numericTextBox6, SequenceRecord.DefaultSpacing);
            SetAttributeValue(numericTextBox7, SequenceRecord.DefaultStep);
            SetAttributeValue(textBox10, ResourceLookup.LookupString(12213));
            SetAttributeValue(startTextBox, 1);
            SetAttributeValue(actionCombo, 0);
            SetAttributeValue(comboBox6, string.Empty);
            SetAttributeValue(comboBox2, 0);
            SetAttributeValue(comboBox4, SequenceRecord.DefaultDateText);
            SetAttributeValue(comboBox5, 0);
            SetAttributeValue(checkBox10, false);
            SetAttributeValue(comboBox1, 0);
            SetAttributeValue(comboBox10, 0);
            SetAttributeValue(imageListComboBox1, 0);
            SetAttributeValue(imageListComboBox2, 15);
            SetAttributeValue(comboBox9, 0);
            SetAttributeValue(checkBox1, true);
            for (int i = tabControl1.TabCount - 2; i > -1; i--)
            {
                tabControl1.SelectedIndex = i;
            }

            RestoreWindowLayout();
        }

        /// <summary>
        /// Rebuilds the image lists, then reads the two pick prompts through localization using
        /// keys taken from ResourceLookup.
        /// </summary>
        private void LoadPickStrings(object sender, EventArgs e)
        {
            RefreshImageLists();
            PickSnakesString = localization.GetText(ResourceLookup.LookupString(12192));
            PickPartsString = localization.GetText(ResourceLookup.LookupString(12177));
        }

        /// <summary>
        /// Reacts only when the sender is comboBox6, matched by Name. Its current text is parsed as
        /// an integer before the items are replaced by ComboItemsA, so text that is not an integer
        /// leaves the items untouched. For 0, the second item is selected and nothing is added.
        /// Otherwise the value is appended in the current culture's N0 format and selected, so
        /// "250" gives ComboItemsA followed by "250", with that last entry selected. Any exception,
        /// from the cast, the parse or the selection, is swallowed.
        /// </summary>
        private void PopulateComboBox(object sender, EventArgs e)
        {
            try
            {
                ComboBox mResult = (ComboBox)sender;

                if (mResult.Name == this.comboBox6.Name)
                {
                    int mValue = int.Parse(mResult.Text);
                    mResult.Items.Clear();
                    mResult.Items.AddRange(ComboItemsA);

                    if (mValue == 0)
                    {
                        mResult.SelectedIndex = 1;
                        return;
                    }
                    else
                    {
                        mResult.Items.Add(mValue.ToString("N0", Thread.CurrentThread.CurrentCulture));
                    }

                    mResult.SelectedIndex = mResult.Items.Count - 1;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes the current size, check states, column widths and comboBox8 selection into
        /// modelSettings, then persists them with SaveSettings. It is the counterpart of
        /// RestoreWindowLayout, and every setting added to one needs its partner in the other.
        /// </summary>
        private void SaveWindowLayout()
        {
            modelSettings.Setting50 = this.Height;
            modelSettings.Setting51 = this.Width;
            modelSettings.Setting56 = checkBox3.Checked;
            modelSettings.Setting58 = checkBox5.Checked;
            modelSettings.Setting59 = checkBox6.Checked;
            modelSettings.Setting57 = checkBox4.Checked;

            modelSettings.Setting53 = checkBox7.Checked;

            modelSettings.Setting19 = column26.Width;
            modelSettings.Setting15 = column27.Width;
            modelSettings.Setting16 = column28.Width;
            modelSettings.Setting04 = column29.Width;
            modelSettings.Setting20 = column30.Width;
            modelSettings.Setting18 = column31.Width;
            modelSettings.Setting21 = column32.Width;
            modelSettings.Setting09 = column33.Width;
            modelSettings.Setting08 = column34.Width;
            modelSettings.Setting22 = column35.Width;
            modelSettings.Setting10 = column36.Width;
            modelSettings.Setting11 = column37.Width;
            modelSettings.Setting12 = column38.Width;
            modelSettings.Setting17 = column39.Width;
            modelSettings.Setting14 = column40.Width;
            modelSettings.Setting49 = column41.Width;
            modelSettings.Setting03 = column42.Width;
            modelSettings.Setting02 = column43.Width;
            modelSettings.Setting07 = column44.Width;
            modelSettings.Setting06 = column45.Width;
            modelSettings.Setting01 = column46.Width;
            modelSettings.Setting05 = column47.Width;
            modelSettings.Setting48 = column48.Width;
            modelSettings.Setting13 = column49.Width;
            modelSettings.Setting60 = column50.Width;

            modelSettings.Setting39 = column1.Width;
            modelSettings.Setting38 = column2.Width;
            modelSettings.Setting27 = column3.Width;
            modelSettings.Setting23 = column4.Width;
            modelSettings.Setting41 = column5.Width;
            modelSettings.Setting37 = column6.Width;
            modelSettings.Setting46 = column7.Width;
            modelSettings.Setting47 = column8.Width;
            modelSettings.Setting32 = column9.Width;
            modelSettings.Setting30 = column16.Width;
            modelSettings.Setting44 = column14.Width;
            modelSettings.Setting40 = column13.Width;
            modelSettings.Setting34 = column12.Width;
            modelSettings.Setting36 = column11.Width;
            modelSettings.Setting33 = column10.Width;
            modelSettings.Setting45 = column15.Width;
            modelSettings.Setting31 = column17.Width;
            modelSettings.Setting42 = column19.Width;
            modelSettings.Setting35 = column18.Width;
            modelSettings.Setting43 = column20.Width;
            modelSettings.Setting28 = column21.Width;
            modelSettings.Setting29 = column22.Width;
            modelSettings.Setting24 = column43.Width;
            modelSettings.Setting25 = column42.Width;
            modelSettings.Setting26 = column44.Width;
            modelSettings.Setting55 = comboBox8.SelectedIndex;
            modelSettings.SaveSettings();
        }

        /// <summary>
        /// Takes the per-user configuration file path from ConfigurationManager, swaps one
        /// looked-up substring for another, and loads dialogState from the resulting path.
        /// MainDialog_FormClosing saves dialogState back to this same settingsFilePath, so this
        /// must run before the form closes.
        /// </summary>
        private void SetSettingsFilePath()
        {
            settingsFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            settingsFilePath = settingsFilePath.Replace(ResourceLookup.LookupString(8600), ResourceLookup.LookupString(12165));
            dialogState.LoadFromFile(settingsFilePath);
        }

        /// <summary>
        /// Resets modelSettings to defaults and applies them through RestoreWindowLayout while the
        /// paint handlers of panel4 and dataGridView1 are detached. Removing each handler before
        /// adding it keeps exactly one subscription: -= for a handler that is not attached does
        /// nothing, and the following += adds it once.
        /// </summary>
        private void RefreshPaintHandlers(object sender, EventArgs e)
        {
            modelSettings.ResetToDefaults();
            panel4.Paint -= new PaintEventHandler(LegendPanel_Paint);
            dataGridView1.Paint -= new PaintEventHandler(DataGridView_ResultDrawings_Paint);
            RestoreWindowLayout();
            dataGridView1.Paint += new PaintEventHandler(DataGridView_ResultDrawings_Paint);
            panel4.Paint += new PaintEventHandler(LegendPanel_Paint);
        }
    }
}
