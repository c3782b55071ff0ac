/*
 * Drives the parts grid of the main dialog: it switches the dialog between sequencer and
 * truck-load layouts, orders the grid columns, and refills resultGrid from modelTools.Parts with
 * colour marks for palette groups, duplicates and repeats. It also sorts on header clicks and
 * writes cell edits back into the parts. An edit flows from OnEditingControlShowing, which records
 * the column and row, through OnCellEndEdit to one of the Apply methods. That method changes
 * Parts, rebuilds every row with RefreshRows, then restores the scroll position and the selection.
 * Grid rows must stay index-aligned with Parts, because every row index is used directly as a
 * Parts index. initCellValueNeeded is shared as a re-entrancy guard: while it is false, the Apply
 * methods return at once and OnCellEndEdit skips the combo columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Datatype;
using Tekla.Structures.Catalogs;

using BOM = Tekla.Structures.Model.Operations.Operation;
using Tekla.Structures.Model.Operations;
using TSMUI = Tekla.Structures.Model.UI;

using M = Tekla.Structures.Model;
using Environment = System.Environment;

namespace BelriRen
{
// Отображение главного окна приложения
public partial class MainDialog : ApplicationFormBase
{
    /// <summary>
    /// Only TruckLoadTool and SequencerTool change the layout; any other tool type leaves every
    /// control as it is. The sequencer branch hides the truck-specific columns and controls and
    /// moves groupBox3 onto tabPage4. The truck-load branch undoes each of those steps.
    /// </summary>
    private void UpdateToolLayout()
    {
        if (ToolType != TypeOfTool.TruckLoadTool)
        {
            if (ToolType == TypeOfTool.SequencerTool)
            {
                this.button14.Visible = false;
                this.column48.Visible = false;
                this.column49.Visible = false;
                this.column47.Visible = false;
                // Only the listed panels and combos stay visible in groupBox3. Every other child,
                // including any control added to the group later, is hidden in sequencer mode.
                foreach (Control control in this.groupBox3.Controls)
                {
                    string name = control.Name;
                    if (name != this.tlpTryNumber.Name && name != this.tlpTrucks.Name && name != this.sizeCombo.Name && name != this.tlpNumeringRadioButton.Name && name != this.tlpNumeringNumberAndUnit.Name && name != this.rangeCombo.Name && name != this.tlpNestingCostTable.Name && name != this.modeCombo.Name && name != this.tlpSetOfFunctionsSelectSet.Name && name != this.tlpNumeringSingleOnly.Name)
                    {
                        control.Visible = false;
                    }
                }
                // The kept controls take over positions of hidden ones, which closes the gaps and
                // lets groupBox3 shrink to the short functions height.
                this.tlpNestingCostTable.Location = this.tlpReduceAssemblyCost.Location;
                this.modeCombo.Location = new System.Drawing.Point(this.modeCombo.Location.X, this.tlpNumeringAlignment.Location.Y);
                this.tlpSetOfFunctionsSelectSet.Location = new System.Drawing.Point(this.tlpSetOfFunctionsSelectSet.Location.X, this.tlpNumeringAlignment.Location.Y);
                this.tlpNumeringSingleOnly.Location = this.tlpNumeringMinAndMaxValue.Location;
                this.groupBox3.Size = new Size(this.groupBox3.Size.Width, this.tlpFunctionsShort.Size.Height);
                this.groupBox3.Location = this.groupBox4.Location;
                // groupBox3 is reparented before tabPage3 is removed from the tab control, so its
                // controls remain reachable on tabPage4.
                this.tabPage3.Controls.Remove(this.groupBox3);
                this.tabPage4.Controls.Add(this.groupBox3);
                this.groupBox6.Visible = false;
                this.groupBox5.Visible = false;
                this.tableLayoutPanel12.Visible = false;
                foreach (Control control in this.groupBox6.Controls)
                {
                    control.Visible = false;
                }
                this.groupBox4.Visible = false;
                this.comboBox8.Visible = false;
                this.tabControl1.TabPages.Remove(this.tabPage2);
                this.tabControl1.TabPages.Remove(this.tabPage3);
                this.groupBox3.TabIndex = 3;
                this.label48.Visible = true;
            }
        }
        else
        {
            this.button14.Visible = true;
            this.column48.Visible = true;
            this.column49.Visible = true;
            this.column47.Visible = true;
            foreach (Control control in this.groupBox3.Controls)
            {
                control.Visible = true;
            }
            // The four controls are lined up on tlpTruckSelect's row, and groupBox3 gets the full
            // functions height.
            this.tlpNestingCostTable.Location = new System.Drawing.Point(this.tlpNestingCostTable.Location.X, this.tlpTruckSelect.Location.Y);
            this.modeCombo.Location = new System.Drawing.Point(this.modeCombo.Location.X, this.tlpTruckSelect.Location.Y);
            this.tlpSetOfFunctionsSelectSet.Location = new System.Drawing.Point(this.tlpSetOfFunctionsSelectSet.Location.X, this.tlpTruckSelect.Location.Y);
            this.tlpNumeringSingleOnly.Location = new System.Drawing.Point(this.tlpNumeringSingleOnly.Location.X, this.tlpTruckSelect.Location.Y);
            this.groupBox3.Size = new Size(this.groupBox3.Size.Width, this.tlpFunctionsFull.Size.Height);
            this.groupBox3.Location = this.tlpFunctionsShort.Location;
            this.groupBox6.Visible = true;
            this.tabPage4.Controls.Remove(this.groupBox3);
            this.tabPage3.Controls.Add(this.groupBox3);
            foreach (Control control in this.groupBox6.Controls)
            {
                control.Visible = true;
            }
            this.groupBox4.Visible = true;
            this.comboBox8.Visible = true;
            this.groupBox5.Visible = true;
            this.tableLayoutPanel12.Visible = true;
            // Clearing and re-adding all five pages restores a fixed tab order, whatever pages the
            // sequencer branch removed earlier.
            this.tabControl1.TabPages.Clear();
            this.tabControl1.TabPages.Add(this.tabPage1);
            this.tabControl1.TabPages.Add(this.tabPage2);
            this.tabControl1.TabPages.Add(this.tabPage3);
            this.tabControl1.TabPages.Add(this.tabPage4);
            this.tabControl1.TabPages.Add(this.tabPage5);
            this.groupBox3.TabIndex = 1;
            LoadReduceAssemblyCostParameters(this, new EventArgs());
            this.label48.Visible = false;
        }
    }
    /// <summary>
    /// Sets each column's visual position for the current UI type without changing column indexes,
    /// so code that uses column.Index is unaffected. CustomUI, or any other value, leaves the
    /// current order untouched.
    /// </summary>
    private void ArrangeColumnDisplayOrder()
    {
        if (CurrentUI != TypeOfUI.TruckLoadUI)
        {
            if (CurrentUI == TypeOfUI.SequencerUI)
            {
                // Sequencer order follows the declaration order of the columns, from column26 at 0
                // to column49 at 23.
                this.column26.DisplayIndex = 0;
                this.column27.DisplayIndex = 1;
                this.column28.DisplayIndex = 2;
                this.column29.DisplayIndex = 3;
                this.column30.DisplayIndex = 4;
                this.column31.DisplayIndex = 5;
                this.column32.DisplayIndex = 6;
                this.column33.DisplayIndex = 7;
                this.column34.DisplayIndex = 8;
                this.column35.DisplayIndex = 9;
                this.column36.DisplayIndex = 10;
                this.column37.DisplayIndex = 11;
                this.column38.DisplayIndex = 12;
                this.column39.DisplayIndex = 13;
                this.column40.DisplayIndex = 14;
                this.column41.DisplayIndex = 15;
                // column41's header text differs between the two modes; the truck-load branch sets
                // a different resource string.
                this.column41.HeaderText = localization.GetText(ResourceLookup.LookupString(12144));
                this.column42.DisplayIndex = 16;
                this.column43.DisplayIndex = 17;
                this.column44.DisplayIndex = 18;
                this.column45.DisplayIndex = 19;
                this.column46.DisplayIndex = 20;
                this.column47.DisplayIndex = 21;
                this.column48.DisplayIndex = 22;
                this.column49.DisplayIndex = 23;
            }
        }
        else
        {
            // The truck-load order pulls column41 up to position 1, right after column26. The
            // GUID, model id, level and centre-of-gravity columns move to the end, at positions 17
            // to 23.
            this.column26.DisplayIndex = 0;
            this.column41.DisplayIndex = 1;
            this.column41.HeaderText = localization.GetText(ResourceLookup.LookupString(12134));
            this.column29.DisplayIndex = 2;
            this.column30.DisplayIndex = 3;
            this.column31.DisplayIndex = 4;
            this.column32.DisplayIndex = 5;
            this.column33.DisplayIndex = 6;
            this.column34.DisplayIndex = 7;
            this.column40.DisplayIndex = 8;
            this.column42.DisplayIndex = 9;
            this.column43.DisplayIndex = 10;
            this.column44.DisplayIndex = 11;
            this.column45.DisplayIndex = 12;
            this.column46.DisplayIndex = 13;
            this.column47.DisplayIndex = 14;
            this.column48.DisplayIndex = 15;
            this.column49.DisplayIndex = 16;
            this.column27.DisplayIndex = 17;
            this.column28.DisplayIndex = 18;
            this.column35.DisplayIndex = 19;
            this.column36.DisplayIndex = 20;
            this.column37.DisplayIndex = 21;
            this.column38.DisplayIndex = 22;
            this.column39.DisplayIndex = 23;
        }
    }
    /// <summary>
    /// checkBox10 shows or hides partsPanel and label45 together.
    /// </summary>
    private void OnOptionCheckChanged(object sender, EventArgs e)
    {
        this.partsPanel.Visible = this.checkBox10.Checked;
        this.label45.Visible = this.checkBox10.Checked;
    }
    /// <summary>
    /// Combo index 0 selects SequencerUI, 1 selects TruckLoadUI and 2 selects CustomUI. Any other
    /// index, such as -1 with nothing selected, keeps CurrentUI, but the columns are still
    /// rearranged.
    /// </summary>
    private void OnUITypeChanged(object sender, EventArgs e)
    {
        int index = this.comboBox8.SelectedIndex;
        if (index != 0)
        {
            if (index != 1)
            {
                if (comboBox8.SelectedIndex == 2)
                {
                    CurrentUI = TypeOfUI.CustomUI;
                }
            }
            else
            {
                CurrentUI = TypeOfUI.TruckLoadUI;
            }
        }
        else
        {
            CurrentUI = TypeOfUI.SequencerUI;
        }
        ArrangeColumnDisplayOrder();
    }
    /// <summary>
    /// Fills only cells whose BackColor is still the empty default colour. A cell coloured earlier
    /// keeps its colour: with yellow for a duplicate, a palette-coloured column41 cell stays in its
    /// palette colour while the rest of the row turns yellow.
    /// </summary>
    private void SetRowBackColor(DataGridView dgv, int rowIndex, System.Drawing.Color color)
    {
        System.Drawing.Color defaultColor = new System.Drawing.Color();
        foreach (DataGridViewCell item in dgv.Rows[rowIndex].Cells)
        {
            if (item.Style.BackColor == defaultColor) item.Style.BackColor = color;
        }
    }
    /// <summary>
    /// Every cell of the row gets the colour except those of the two combo columns, column48 and
    /// column49, which keep their own text colour.
    /// </summary>
    private void SetRowForeColor(DataGridView dgv, int rowIndex, System.Drawing.Color color)
    {
        foreach (DataGridViewCell item in dgv.Rows[rowIndex].Cells)
        {
            if (item.ColumnIndex == column48.Index) continue;
            if (item.ColumnIndex == column49.Index) continue;
            item.Style.ForeColor = color;
        }
    }
    /// <summary>
    /// Toggles the sort glyph on the clicked column's header and returns the new direction. The
    /// glyph itself holds the state: None or Descending becomes Ascending, and Ascending becomes
    /// Descending. Glyphs on the other columns are not changed.
    /// </summary>
    private SortOrder GetNextSortOrder(DataGridView dgv, int columnIndex)
    {
        this.isLoading = true;
        SortOrder nextOrder = SortOrder.None;
        SortOrder currentOrder = dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection;
        if (currentOrder == SortOrder.None || currentOrder == SortOrder.Descending)
        {
            dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            nextOrder = SortOrder.Ascending;
        }
        else
        {
            dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
            nextOrder = SortOrder.Descending;
        }
        return nextOrder;
    }
    /// <summary>
    /// Rebuilds all rows from modelTools.Parts in list order, so row i shows Parts[i]. It then
    /// resets the row-count spinners and marks duplicate assemblies in yellow. layoutFlag only
    /// matters for the truck-load tool, where it also calls RefreshGrid(false).
    /// </summary>
    private void RefreshRows(bool layoutFlag)
    {
        bool countTracksAllRows = false;
        // The check runs before Rows.Clear. If numericUpDown4 was set to the full row count, it
        // follows the new count: with 40 rows and a value of 40, a refresh to 45 rows sets it to
        // 45. A value of 10 stays 10.
        if (numericUpDown4.Value == resultGrid.RowCount)
        {
            countTracksAllRows = true;
        }
        this.resultGrid.Rows.Clear();
        for (int i = 0; i < this.modelTools.Parts.Count; i++)
        {
            this.resultGrid.Rows.Add(this.modelTools.Parts[i].GetValues());
            // A missing Group is looked up as -1. A palette match colours only the
            // block-number cell.
            PaletteEntry color = this.dialogState.FindEntry(this.modelTools.Parts[i].Group.GetValueOrDefault(-1));
            if (color != null)
            {
                this.resultGrid.Rows[i].Cells[column41.Index].Style.BackColor = color.Color.Value;
            }
        }
        this.numericUpDown2.Minimum = decimal.One;
        // The maxima are set after the rows are added so that they match the new count. WinForms
        // lowers a Value that lies above a new Maximum.
        this.numericUpDown2.Maximum = this.resultGrid.Rows.Count;
        this.numericUpDown4.Minimum = decimal.One;
        this.numericUpDown4.Maximum = this.resultGrid.Rows.Count;
        if (countTracksAllRows)
        {
            this.numericUpDown4.Value = this.resultGrid.RowCount;
            this.toolStripTextBox1.Text = this.resultGrid.RowCount.ToString();
        }
        // Each AssemblyRepeatIDs entry lists grid row indices in ItemDup. Only groups with more
        // than one row are painted, and because SetRowBackColor is used, palette colours already
        // set on column41 survive.
        ConflictFinder conflicts = new ConflictFinder(this.modelTools);
        conflicts.SearchAssemblyDuplicates();
        for (int i = 0; i < conflicts.AssemblyRepeatIDs.Count; i++)
        {
            if (conflicts.AssemblyRepeatIDs[i].ItemDup.Count > 1)
            {
                for (int j = 0; j < conflicts.AssemblyRepeatIDs[i].ItemDup.Count; j++)
                {
                    SetRowBackColor(this.resultGrid, conflicts.AssemblyRepeatIDs[i].ItemDup[j], System.Drawing.Color.Yellow);
                }
            }
        }
        numericUpDown3.Maximum = this.resultGrid.RowCount;
        // With zero rows the range becomes 0 to 0 instead of a minimum of 1 above a maximum of 0.
        numericUpDown3.Minimum = numericUpDown3.Maximum > 0 ? 1 : 0;
        if (layoutFlag && ToolType == TypeOfTool.TruckLoadTool)
        {
            RefreshGrid(false);
        }
    }
    /// <summary>
    /// Does the same rebuild as RefreshRows, and also marks the rows listed in repeatedRows, which
    /// are Parts indices. It shows a red column41 when a part's group has no segment number, and
    /// refills RepetivePartsGUID with an identifier for each repeated part.
    /// </summary>
    private void RefreshRowsWithRepetitions(List<int> repeatedRows)
    {
        bool countTracksAllRows = false;
        // The identifier list is cleared first so that it holds only the repeats from this call.
        RepetivePartsGUID.Clear();
        if (numericUpDown4.Value == resultGrid.RowCount)
        {
            countTracksAllRows = true;
        }
        this.resultGrid.Rows.Clear();
        for (int i = 0; i < this.modelTools.Parts.Count; i++)
        {
            this.resultGrid.Rows.Add(this.modelTools.Parts[i].GetValues());
            PaletteEntry color = this.dialogState.FindEntry(this.modelTools.Parts[i].Group.GetValueOrDefault(-1));
            if (color != null)
            {
                this.resultGrid.Rows[i].Cells[column41.Index].Style.BackColor = color.Color.Value;
            }
            // Red is set after the palette colour and so replaces it. The later yellow pass leaves
            // this cell red, because the cell is no longer at its default colour.
            if (!this.modelTools.HasSegmentNumber(this.modelTools.Parts[i].Group))
            {
                this.resultGrid.Rows[i].Cells[column41.Index].Style.BackColor = System.Drawing.Color.Red;
            }
            if (repeatedRows.Contains(i))
            {
                SetRowForeColor(this.resultGrid, i, System.Drawing.Color.DarkRed);
                // The GUID is preferred. A part with an empty GUID falls back to its ModelId as
                // text, and a missing ModelId gives the default, written as "0".
                if (this.modelTools.Parts[i].Guid != string.Empty)
                {
                    RepetivePartsGUID.Add(this.modelTools.Parts[i].Guid);
                }
                else
                {
                    RepetivePartsGUID.Add(this.modelTools.Parts[i].ModelId.GetValueOrDefault().ToString());
                }
            }
        }
        this.numericUpDown2.Minimum = decimal.One;
        this.numericUpDown2.Maximum = this.resultGrid.RowCount;
        this.numericUpDown4.Minimum = decimal.One;
        this.numericUpDown4.Maximum = this.resultGrid.RowCount;
        if (countTracksAllRows)
        {
            this.numericUpDown4.Value = this.resultGrid.RowCount;
            this.toolStripTextBox1.Text = this.resultGrid.RowCount.ToString();
        }
        ConflictFinder conflicts = new ConflictFinder(this.modelTools);
        conflicts.SearchAssemblyDuplicates();
        for (int i = 0; i < conflicts.AssemblyRepeatIDs.Count; i++)
        {
            if (conflicts.AssemblyRepeatIDs[i].ItemDup.Count > 1)
            {
                for (int j = 0; j < conflicts.AssemblyRepeatIDs[i].ItemDup.Count; j++)
                {
                    SetRowBackColor(this.resultGrid, conflicts.AssemblyRepeatIDs[i].ItemDup[j], System.Drawing.Color.Yellow);
                }
            }
        }
        numericUpDown3.Maximum = this.resultGrid.RowCount;
        numericUpDown3.Minimum = numericUpDown3.Maximum > 0 ? 1 : 0;
        // The dialog is opened without blocking and only when at least one repeated row was
        // passed; it receives this form.
        if (repeatedRows.Count > 0)
        {
            RepetivePartsDialog p = new RepetivePartsDialog(this);
            p.Show();
        }
    }
    private void ScrollToRow(int firstScrollingRowIndex)
    {
        this.resultGrid.FirstDisplayedScrollingRowIndex = firstScrollingRowIndex;
    }
    /// <summary>
    /// Refills selectedRows with the indices of the selected rows that still have a matching entry
    /// in Parts (for resultGrid) or in Segments (for dataGridView1). It sorts them in descending
    /// order: a selection of 5, 2 and 9 becomes 9, 5, 2.
    /// </summary>
    private void UpdateSelectedRows(DataGridView dgv)
    {
        selectedRows.Clear();
        for (int i = 0; i < dgv.SelectedRows.Count; i++)
        {
            int rowIndex = dgv.SelectedRows[i].Index;
            if (this.resultGrid == dgv && this.modelTools.Parts.Count > rowIndex)
            {
                selectedRows.Add(rowIndex);
            }
            else if (this.dataGridView1 == dgv && this.modelTools.Segments.Count > rowIndex)
            {
                selectedRows.Add(rowIndex);
            }
        }
        selectedRows.Sort();
        selectedRows.Reverse();
        // For the parts grid only, the indices are also de-duplicated, and the status bar shows
        // the count and the summed weight with a unit suffix from the resources.
        if (dgv == this.resultGrid)
        {
            selectedRows = selectedRows.Distinct().ToList();
            toolStripStatusLabel5.Text = selectedRows.Count.ToString();
            toolStripStatusLabel7.Text = this.modelTools.SumWeight(selectedRows).ToString() + ResourceLookup.LookupString(12118);
        }
    }
    /// <summary>
    /// Maps a parts-grid column index to the Parts sort key by comparing against each column's
    /// Index, so the mapping holds whatever the display order. column31 has no branch.
    /// </summary>
    private PartManager.PartSortColumn GetColumnId(int columnIndex)
    {
        // Columns with no mapping, such as remarks, return the enum default value.
        PartManager.PartSortColumn sortFlag = default(PartManager.PartSortColumn);
        if (columnIndex == column26.Index)
        {
            sortFlag = PartManager.PartSortColumn.Number;
        }
        else if (columnIndex == column27.Index)
        {
            sortFlag = PartManager.PartSortColumn.Guid;
        }
        else if (columnIndex == column28.Index)
        {
            sortFlag = PartManager.PartSortColumn.ModelId;
        }
        else if (columnIndex == column29.Index)
        {
            sortFlag = PartManager.PartSortColumn.Position;
        }
        else if (columnIndex == column30.Index)
        {
            sortFlag = PartManager.PartSortColumn.ObjectType;
        }
        else if (columnIndex == column32.Index)
        {
            sortFlag = PartManager.PartSortColumn.Name;
        }
        else if (columnIndex == column33.Index)
        {
            sortFlag = PartManager.PartSortColumn.Profile;
        }
        else if (columnIndex == column34.Index)
        {
            sortFlag = PartManager.PartSortColumn.ClassNumber;
        }
        else if (columnIndex == column35.Index)
        {
            sortFlag = PartManager.PartSortColumn.BottomLevel;
        }
        else if (columnIndex == column36.Index)
        {
            sortFlag = PartManager.PartSortColumn.TopLevel;
        }
        else if (columnIndex == column37.Index)
        {
            sortFlag = PartManager.PartSortColumn.CogX;
        }
        else if (columnIndex == column38.Index)
        {
            sortFlag = PartManager.PartSortColumn.CogY;
        }
        else if (columnIndex == column39.Index)
        {
            sortFlag = PartManager.PartSortColumn.CogZ;
        }
        else if (columnIndex == column40.Index)
        {
            sortFlag = PartManager.PartSortColumn.Material;
        }
        else if (columnIndex == column41.Index)
        {
            sortFlag = PartManager.PartSortColumn.Group;
        }
        else if (columnIndex == column42.Index)
        {
            sortFlag = PartManager.PartSortColumn.Weight;
        }
        else if (columnIndex == column43.Index)
        {
            sortFlag = PartManager.PartSortColumn.Length;
        }
        else if (columnIndex == column44.Index)
        {
            sortFlag = PartManager.PartSortColumn.Height;
        }
        else if (columnIndex == column45.Index)
        {
            sortFlag = PartManager.PartSortColumn.Width;
        }
        else if (columnIndex == column46.Index)
        {
            sortFlag = PartManager.PartSortColumn.Volume;
        }
        else if (columnIndex == column47.Index)
        {
            sortFlag = PartManager.PartSortColumn.ComputedVolume;
        }
        else if (columnIndex == column48.Index)
        {
            sortFlag = PartManager.PartSortColumn.Sequence;
        }
        else if (columnIndex == column49.Index)
        {
            sortFlag = PartManager.PartSortColumn.ItemCount;
        }
        return sortFlag;
    }
    private void ClearRowSelection(DataGridView dgv)
    {
        foreach (DataGridViewRow row in dgv.Rows)
        {
            row.Selected = false;
        }
    }
    /// <summary>
    /// A cell click only triggers the guarded refresh of the parts grid.
    /// </summary>
    private void OnCellClick(object sender, DataGridViewCellEventArgs e)
    {
        RefreshPartsGridGuarded();
    }
    /// <summary>
    /// Commits an edit to the model, depending on the column: column26 goes to Number, column41 to
    /// Group, column48 to Sequence, and column49 to ApplyNumber with the item position. Each branch
    /// resets currentEditRowIndex to -1 so that a later replay from OnHeaderMouseClick finds no
    /// pending edit. A row index of -1 is skipped by the first check.
    /// </summary>
    private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0)
        {
            if (e.ColumnIndex == this.column26.Index)
            {
                var cell = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxCell;
                currentEditRowIndex = -1;
                if (cell != null)
                {
                    ApplyIntegerEdit(cell.EditedFormattedValue.ToString(), e.RowIndex);
                    // After a number edit, the status label shows the highest number now held by
                    // the parts.
                    this.positionStatusLabel.Text = this.modelTools.GetMaxNumber().ToString();
                }
            }
            else if (e.ColumnIndex == column41.Index)
            {
                var cell = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxCell;
                currentEditRowIndex = -1;
                if (cell == null)
                {
                    return;
                }
                ApplyNumericEdit(cell.EditedFormattedValue.ToString(), e.RowIndex);
                return;
            }
            else if (e.ColumnIndex == column48.Index)
            {
                var cell = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
                currentEditRowIndex = -1;
                // The combo columns are skipped while initCellValueNeeded is false, which is the
                // case during a sort, a data-error repair or another Apply call.
                if (cell == null || !initCellValueNeeded)
                {
                    return;
                }
                ApplyComboEdit(cell.EditedFormattedValue.ToString(), e.RowIndex);
                return;
            }
            else if (e.ColumnIndex == column49.Index)
            {
                var cell = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
                currentEditRowIndex = -1;
                if (cell == null || !initCellValueNeeded)
                {
                    return;
                }
                // Passes the position of the edited text in the cell's item list. Text that is not
                // in the list gives -1.
                ApplyNumber(
                    cell.Items.IndexOf(cell.EditedFormattedValue.ToString()), e.RowIndex);
            }
        }
    }
    /// <summary>
    /// First commits any edit in progress by replaying OnCellEndEdit with the column and row stored
    /// when editing began. The last column is not sortable. Other columns are sorted in the model
    /// and the rows rebuilt, with initCellValueNeeded held false so that edit handlers fired during
    /// the rebuild do nothing.
    /// </summary>
    private void OnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        {
            this.EndGridEdits();
            this.OnCellEndEdit(sender, new DataGridViewCellEventArgs(currentEventColumnIndex, currentEditRowIndex));
            if (e.ColumnIndex != this.resultGrid.ColumnCount - 1)
            {
                if (this.initCellValueNeeded)
                {
                    // Any exception from the sort or rebuild is discarded, and finally always
                    // lowers the guard, so later edits are accepted again.
                    try
                    {
                        this.initCellValueNeeded = false;
                        isLoading = true;
                        var sortOrder = GetNextSortOrder(this.resultGrid, e.ColumnIndex);
                        var sortColumn = GetColumnId(e.ColumnIndex);
                        this.modelTools.SortParts(sortColumn, sortOrder);
                        this.RefreshRows(true);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        this.initCellValueNeeded = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs when a cell value does not fit its combo. The Sequence cell gets the standard items
    /// plus the part's own value, so the value becomes valid. The item-count cell is given a fixed
    /// text for its count. The guard is held false throughout, so OnCellEndEdit ignores these
    /// changes.
    /// </summary>
    private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        this.initCellValueNeeded = false;
        try
        {
            if (e.ColumnIndex == this.column48.Index)
            {
                var cell = (DataGridViewComboBoxCell)this.resultGrid[e.ColumnIndex, e.RowIndex];
                // The part's own Sequence is appended even if ComboItemsA already contains it; in
                // that case the list holds a duplicate.
                List<string> list = new List<string>(ComboItemsA)
                {
                    this.modelTools.Parts[e.RowIndex].Sequence
                };
                cell.Items.Clear();
                cell.Items.AddRange(list.ToArray());
                cell.Value = this.modelTools.Parts[e.RowIndex].Sequence;
            }
            else if (e.ColumnIndex == this.column49.Index)
            {
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)this.resultGrid[e.ColumnIndex, e.RowIndex];
                // ItemCount 0 to 3 map to fixed texts. Any other value leaves the cell as it
                // was.
                if (modelTools.Parts[e.RowIndex].ItemCount == 0)
                {
                    cell.Value = ResourceLookup.LookupString(12106);
                }
                else if (modelTools.Parts[e.RowIndex].ItemCount == 1)
                {
                    cell.Value = localization.GetText(ResourceLookup.LookupString(9307));
                }
                else if (modelTools.Parts[e.RowIndex].ItemCount == 2)
                {
                    cell.Value = localization.GetText(ResourceLookup.LookupString(9292));
                }
                else if (modelTools.Parts[e.RowIndex].ItemCount == 3)
                {
                    cell.Value = localization.GetText(ResourceLookup.LookupString(9272));
                }
            }
        }
        catch
        {
        }
        this.initCellValueNeeded = true;
    }
    /// <summary>
    /// Records which cell is being edited so a header click can commit it. It also attaches the key
    /// filter to the text editors of column26 and column41, and fills the Sequence drop-down. Any
    /// other column detaches the filter and clears the flag.
    /// </summary>
    private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        this.EndGridEdits();
        int columnIndex = this.resultGrid.CurrentCell.ColumnIndex;
        if (columnIndex == this.column26.Index)
        {
            this.currentEventColumnIndex = this.column26.Index;
            this.currentEditRowIndex = this.resultGrid.CurrentCell.RowIndex;
            // partsKeyPressAttached records that OnCellKeyPress is already attached. The grid
            // reuses its editing controls, so without the flag every edit would add another
            // handler.
            if (this.partsKeyPressAttached == default(bool))
            {
                e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
                this.partsKeyPressAttached = true;
            }
        }
        else if (columnIndex == this.column41.Index)
        {
            this.currentEventColumnIndex = this.column41.Index;
            this.currentEditRowIndex = this.resultGrid.CurrentCell.RowIndex;
            if (this.partsKeyPressAttached == default(bool))
            {
                e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
                this.partsKeyPressAttached = true;
            }
        }
        else if (columnIndex == this.column48.Index)
        {
            e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
            ComboBox dropDown = (ComboBox)e.Control;
            if (dropDown != null)
            {
                // The part's own Sequence is appended and then de-duplicated. The loop keeps the
                // first match and removes the second. With items A and B and a Sequence of B, {A,
                // B, B} becomes {A, B}; a Sequence of C gives {A, B, C}.
                List<string> list = new List<string>(ComboItemsA)
                {
                    this.modelTools.Parts[this.resultGrid.CurrentCell.RowIndex].Sequence
                };
                var addFlag = false;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == this.modelTools.Parts[this.resultGrid.CurrentCell.RowIndex].Sequence)
                    {
                        if (addFlag)
                        {
                            list.RemoveAt(i);
                            break;
                        }
                        else
                        {
                            addFlag = true;
                        }
                    }
                }
                dropDown.Items.Clear();
                dropDown.Items.AddRange(list.ToArray());
                dropDown.SelectedItem = this.modelTools.Parts[this.resultGrid.CurrentCell.RowIndex].Sequence;
                // DropDown style lets the user type a value that is not in the list; OnCellEndEdit
                // then passes that text on as the new Sequence.
                dropDown.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }
        else
        {
            e.Control.KeyPress -= OnCellKeyPress;
            this.partsKeyPressAttached = false;
        }
    }
    /// <summary>
    /// Delete raises isLoading and removes the selected parts. The arrow keys Up and Down run the
    /// guarded refresh, while other keys do nothing here.
    /// </summary>
    private void OnGridKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Delete:
                {
                    isLoading = true;
                    this.OnRemoveSelected(sender, e);
                    break;
                }
        }
        if (e.KeyCode == Keys.Down)
        {
            this.RefreshPartsGridGuarded();
        }
        else if (e.KeyCode == Keys.Up)
        {
            this.RefreshPartsGridGuarded();
        }
    }
    private void OnRefreshRequested(object sender, EventArgs e)
    {
        this.RefreshPartsGridGuarded();
    }
    /// <summary>
    /// Parses the text as the new Group. rowNumber -1 applies it to every selected row; any other
    /// value applies it to that row only. Text that cannot be parsed becomes 0: "12" gives group
    /// 12, "abc" gives 0.
    /// </summary>
    private void ApplyNumericEdit(string str, int rowNumber = -1)
    {
        this.EndGridEdits();
        if (!this.initCellValueNeeded)
        {
            return;
        }
        try
        {
            this.initCellValueNeeded = false;
            this.UpdateSelectedRows(this.resultGrid);
            int group = 0;
            try
            {
                group = int.Parse(str);
            }
            catch
            {
                group = 0;
            }
            // firstSelected only records whether any row was selected. Because selectedRows is
            // sorted in descending order, it holds the highest index.
            int firstSelected = -1;
            if (this.selectedRows.Count > 0)
            {
                firstSelected = selectedRows[0];
            }
            if (rowNumber != -1)
            {
                this.modelTools.Parts[rowNumber].Group = group;
            }
            else
            {
                foreach (int i in this.selectedRows)
                {
                    this.modelTools.Parts[i].Group = group;
                }
            }
            // RefreshRows clears all rows, which drops the selection and scroll position. Both are
            // saved here and restored afterwards from selectedRows, which still holds indices from
            // before the rebuild.
            int assemblyScrollIndex = this.resultGrid.FirstDisplayedScrollingRowIndex;
            this.RefreshRows(true);
            if (firstSelected != -1)
            {
                this.ClearRowSelection(this.resultGrid);
                this.resultGrid.FirstDisplayedScrollingRowIndex = assemblyScrollIndex;
                foreach (int i in this.selectedRows)
                {
                    this.resultGrid.Rows[i].Selected = true;
                }
            }
        }
        catch
        {
        }
        finally
        {
            this.initCellValueNeeded = true;
        }
    }
    /// <summary>
    /// Same flow as ApplyNumericEdit, but the parsed value is written to Number. It is reached from
    /// column26 edits.
    /// </summary>
    private void ApplyIntegerEdit(string str, int rowNumber = -1)
    {
        this.EndGridEdits();
        if (!this.initCellValueNeeded)
        {
            return;
        }
        try
        {
            this.initCellValueNeeded = false;
            this.UpdateSelectedRows(this.resultGrid);
            // Unparsable text becomes 0, just as in ApplyNumericEdit. This value is written to
            // Number.
            int number = 0;
            try
            {
                number = int.Parse(str);
            }
            catch
            {
                number = 0;
            }
            int firstSelected = -1;
            if (this.selectedRows.Count > 0)
            {
                firstSelected = selectedRows[0];
            }
            if (rowNumber != -1)
            {
                this.modelTools.Parts[rowNumber].Number = number;
            }
            else
            {
                foreach (int i in this.selectedRows)
                {
                    this.modelTools.Parts[i].Number = number;
                }
            }
            // The scroll position is taken after the model changes but before the rebuild, so the
            // same rows stay in view.
            int assemblyScrollIndex = this.resultGrid.FirstDisplayedScrollingRowIndex;
            this.RefreshRows(true);
            if (firstSelected != -1)
            {
                this.ClearRowSelection(this.resultGrid);
                this.resultGrid.FirstDisplayedScrollingRowIndex = assemblyScrollIndex;
                foreach (int i in this.selectedRows)
                {
                    this.resultGrid.Rows[i].Selected = true;
                }
            }
        }
        catch
        {
        }
        finally
        {
            this.initCellValueNeeded = true;
        }
    }
    /// <summary>
    /// Same flow as the other Apply methods, but the text is stored as the Sequence without
    /// parsing, so typed text and list items are written as they stand.
    /// </summary>
    private void ApplyComboEdit(string str, int rowNumber = -1)
    {
        this.EndGridEdits();
        if (!this.initCellValueNeeded)
        {
            return;
        }
        try
        {
            this.initCellValueNeeded = false;
            this.UpdateSelectedRows(this.resultGrid);
            int firstSelected = -1;
            if (this.selectedRows.Count > 0)
            {
                firstSelected = selectedRows[0];
            }
            if (rowNumber != -1)
            {
                this.modelTools.Parts[rowNumber].Sequence = str;
            }
            else
            {
                foreach (int i in this.selectedRows)
                {
                    this.modelTools.Parts[i].Sequence = str;
                }
            }
            // Selection and scroll are restored exactly as in ApplyNumericEdit, because the full
            // rebuild in RefreshRows loses both.
            int assemblyScrollIndex = this.resultGrid.FirstDisplayedScrollingRowIndex;
            this.RefreshRows(true);
            if (firstSelected != -1)
            {
                this.ClearRowSelection(this.resultGrid);
                this.resultGrid.FirstDisplayedScrollingRowIndex = assemblyScrollIndex;
                foreach (int i in this.selectedRows)
                {
                    this.resultGrid.Rows[i].Selected = true;
                }
            }
        }
        catch
        {
        }
        finally
        {
            this.initCellValueNeeded = true;
        }
    }

}
}
