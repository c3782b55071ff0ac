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
    private void UpdateToolLayout()
    {
        // Layout is switched only for the machine tool and the truck-load tool. Any other tool
        // type leaves the controls as they are.
        TypeOfTool typeOfTool = this.ToolType;
        if (typeOfTool != TypeOfTool.TruckLoadTool)
        {
            if (typeOfTool == TypeOfTool.MachineTool)
            {
                this.btnReduceCost.Visible = false;
                this.cln_num_transport_company.Visible = false;
                this.clm_load_status.Visible = false;
                this.cmlIssuanceNumber.Visible = false;
                // In machine mode, every control in the function set is hidden except the
                // whitelisted ones, which keep the sizing, range, mode and nesting-cost controls.
                foreach (Control cong in this.tlpSetOfFunctions.Controls)
                {
                    string name = cong.Name;
                    if (name != this.tlpTryNumber.Name && name != this.tlpTrucks.Name && name != this.sizeCombo.Name && name != this.tlpNumeringRadioButton.Name && name != this.tlpNumeringNumberAndUnit.Name && name != this.rangeCombo.Name && name != this.tlpNestingCostTable.Name && name != this.modeCombo.Name && name != this.tlpSetOfFunctionsSelectSet.Name && name != this.tlpNumeringSingleOnly.Name)
                    {
                        cong.Visible = false;
                    }
                }
                this.tlpNestingCostTable.Location = this.tlpReduceAssemblyCost.Location;
                this.modeCombo.Location = new System.Drawing.Point(this.modeCombo.Location.X, this.tlpNumeringAlignment.Location.Y);
                this.tlpSetOfFunctionsSelectSet.Location = new System.Drawing.Point(this.tlpSetOfFunctionsSelectSet.Location.X, this.tlpNumeringAlignment.Location.Y);
                this.tlpNumeringSingleOnly.Location = this.tlpNumeringMinAndMaxValue.Location;
                this.tlpSetOfFunctions.Size = new Size(this.tlpSetOfFunctions.Size.Width, this.tlpFunctionsShort.Size.Height);
                this.tlpSetOfFunctions.Location = this.tlpNumeringReplacingReset.Location;
                // The function set is moved into the sequencing-cost page before its tab pages are
                // removed, so it stays visible in machine mode.
                this.tlpNumeringFunctions.Controls.Remove(this.tlpSetOfFunctions);
                this.tlpNumeringSequencingCost.Controls.Add(this.tlpSetOfFunctions);
                this.tlpMainFunctions.Visible = false;
                this.grpbParametersToExportFile.Visible = false;
                this.grpbParametersExportImport.Visible = false;
                foreach (Control control3 in this.tlpMainFunctions.Controls)
                {
                    control3.Visible = false;
                }
                this.tlpNumeringReplacingReset.Visible = false;
                this.cbBoundaryRestriction.Visible = false;
                this.tabPages.TabPages.Remove(this.tlpTabPageNumeringAndSequencingCost);
                this.tabPages.TabPages.Remove(this.tlpNumeringFunctions);
                this.tlpSetOfFunctions.TabIndex = 3;
                this.tlpTruckOptions.Visible = true;
            }
        }
        else
        {
            this.btnReduceCost.Visible = true;
            this.cln_num_transport_company.Visible = true;
            this.clm_load_status.Visible = true;
            this.cmlIssuanceNumber.Visible = true;
            foreach (Control cong in this.tlpSetOfFunctions.Controls)
            {
                cong.Visible = true;
            }
            this.tlpNestingCostTable.Location = new System.Drawing.Point(this.tlpNestingCostTable.Location.X, this.tlpTruckSelect.Location.Y);
            this.modeCombo.Location = new System.Drawing.Point(this.modeCombo.Location.X, this.tlpTruckSelect.Location.Y);
            this.tlpSetOfFunctionsSelectSet.Location = new System.Drawing.Point(this.tlpSetOfFunctionsSelectSet.Location.X, this.tlpTruckSelect.Location.Y);
            this.tlpNumeringSingleOnly.Location = new System.Drawing.Point(this.tlpNumeringSingleOnly.Location.X, this.tlpTruckSelect.Location.Y);
            this.tlpSetOfFunctions.Size = new Size(this.tlpSetOfFunctions.Size.Width, this.tlpFunctionsFull.Size.Height);
            this.tlpSetOfFunctions.Location = this.tlpFunctionsShort.Location;
            this.tlpMainFunctions.Visible = true;
            // Truck-load mode moves the panel back and rebuilds every tab in a fixed order.
            // Clearing the tabs first avoids duplicates when the mode is switched more than once.
            this.tlpNumeringSequencingCost.Controls.Remove(this.tlpSetOfFunctions);
            this.tlpNumeringFunctions.Controls.Add(this.tlpSetOfFunctions);
            foreach (Control cong in this.tlpMainFunctions.Controls)
            {
                cong.Visible = true;
            }
            this.tlpNumeringReplacingReset.Visible = true;
            this.cbBoundaryRestriction.Visible = true;
            this.grpbParametersToExportFile.Visible = true;
            this.grpbParametersExportImport.Visible = true;
            this.tabPages.TabPages.Clear();
            this.tabPages.TabPages.Add(this.tlpTabPageNestingAndNumbering);
            this.tabPages.TabPages.Add(this.tlpTabPageNumeringAndSequencingCost);
            this.tabPages.TabPages.Add(this.tlpNumeringFunctions);
            this.tabPages.TabPages.Add(this.tlpNumeringSequencingCost);
            this.tabPages.TabPages.Add(this.tlpTabPageLog);
            this.tlpSetOfFunctions.TabIndex = 1;
            // The reduce-cost parameters are loaded again each time truck-load mode is shown.
            LoadReduceAssemblyCostParameters(this, new EventArgs());
            this.tlpTruckOptions.Visible = false;
        }
    }
    private void ArrangeColumnDisplayOrder()
    {
        TypeOfUI typeOfUI = this.CurrentUI;
        // Only the truck-load and sequencer layouts set a column order. CustomUI keeps whatever
        // order the user has.
        if (typeOfUI != TypeOfUI.TruckLoadUI)
        {
            if (typeOfUI == TypeOfUI.SequencerUI)
            {
                this.cln_num_main_part.DisplayIndex = 0;
                this.cln_unloading_type.DisplayIndex = 1;
                this.cln_loading_type.DisplayIndex = 2;
                this.clm_Type.DisplayIndex = 3;
                this.cln_num_profil.DisplayIndex = 4;
                this.cln_num_material.DisplayIndex = 5;
                this.cln_num_weight.DisplayIndex = 6;
                this.cln_num_length.DisplayIndex = 7;
                this.cln_phase_nom.DisplayIndex = 8;
                this.clm_unload_status.DisplayIndex = 9;
                this.cln_NumberPart.DisplayIndex = 10;
                this.cln_load_unit.DisplayIndex = 11;
                this.clmTruckName.DisplayIndex = 12;
                this.cln_num_trans_type.DisplayIndex = 13;
                this.cln_num_ship.DisplayIndex = 14;
                this.clmBlockNumber.DisplayIndex = 15;
                // The block-number column shares its header with another use. Each layout sets the
                // header text from its own resource.
                this.clmBlockNumber.HeaderText = localization.GetText(ResourceLookup.LookupString(12144));
                this.cln_num_issue_nom.DisplayIndex = 16;
                this.cln_num_weight_block.DisplayIndex = 17;
                this.cln_num_analist.DisplayIndex = 18;
                this.cln_num_master.DisplayIndex = 19;
                this.cln_num_Counter.DisplayIndex = 20;
                this.cln_driver.DisplayIndex = 21;
                this.cln_num_transport_company.DisplayIndex = 22;
                this.clm_load_status.DisplayIndex = 23;
            }
        }
        else
        {
            this.cln_num_main_part.DisplayIndex = 0;
            this.clmBlockNumber.DisplayIndex = 1;
            this.clmBlockNumber.HeaderText = localization.GetText(ResourceLookup.LookupString(12134));
            this.clm_Type.DisplayIndex = 2;
            this.cln_num_profil.DisplayIndex = 3;
            this.cln_num_material.DisplayIndex = 4;
            this.cln_num_weight.DisplayIndex = 5;
            this.cln_num_length.DisplayIndex = 6;
            this.cln_phase_nom.DisplayIndex = 7;
            this.cln_num_ship.DisplayIndex = 8;
            this.cln_num_issue_nom.DisplayIndex = 9;
            this.cln_num_weight_block.DisplayIndex = 10;
            this.cln_num_analist.DisplayIndex = 11;
            this.cln_num_master.DisplayIndex = 12;
            this.cln_num_Counter.DisplayIndex = 13;
            this.cln_driver.DisplayIndex = 14;
            this.cln_num_transport_company.DisplayIndex = 15;
            this.clm_load_status.DisplayIndex = 16;
            this.cln_unloading_type.DisplayIndex = 17;
            this.cln_loading_type.DisplayIndex = 18;
            this.clm_unload_status.DisplayIndex = 19;
            this.cln_NumberPart.DisplayIndex = 20;
            this.cln_load_unit.DisplayIndex = 21;
            this.clmTruckName.DisplayIndex = 22;
            this.cln_num_trans_type.DisplayIndex = 23;
        }
    }
    private void OnOptionCheckChanged(object sender, EventArgs e)
    {
        this.tlpLcs.Visible = this.cbLcs.Checked;
        this.label52.Visible = this.cbLcs.Checked;
    }
    private void OnUITypeChanged(object sender, EventArgs e)
    {
        // Index 0 selects the sequencer UI, 1 the truck-load UI and 2 the custom UI. Any other
        // index keeps the current UI but still reapplies the column order.
        int index = this.cbBoundaryRestriction.SelectedIndex;
        if (index != 0)
        {
            if (index != 1)
            {
                if (cbBoundaryRestriction.SelectedIndex == 2)
                {
                    this.CurrentUI = TypeOfUI.CustomUI;
                }
            }
            else
            {
                this.CurrentUI = TypeOfUI.TruckLoadUI;
            }
        }
        else
        {
            this.CurrentUI = TypeOfUI.SequencerUI;
        }
        ArrangeColumnDisplayOrder();
    }
    private void SetRowBackColor(DataGridView dgv, int rowIndex, System.Drawing.Color color)
    {
        // A default Color has no value set, so only cells without an explicit background are
        // painted.
        System.Drawing.Color defaultColor = new System.Drawing.Color();
        foreach (DataGridViewCell item in dgv.Rows[rowIndex].Cells)
        {
            if (item.Style.BackColor == defaultColor) item.Style.BackColor = color;
        }
    }
    private void SetRowForeColor(DataGridView dgv, int rowIndex, System.Drawing.Color color)
    {
        foreach (DataGridViewCell item in dgv.Rows[rowIndex].Cells)
        {
            // The transport-company and load-status combo cells keep their own text colour.
            if (item.ColumnIndex == cln_num_transport_company.Index) continue;
            if (item.ColumnIndex == clm_load_status.Index) continue;
            item.Style.ForeColor = color;
        }
    }
    private SortOrder GetNextSortOrder(DataGridView dgv, int columnIndex)
    {
        // This sets isLoading and never clears it. Callers get the flag raised as a side effect of
        // asking for the next order.
        this.isLoading = true;
        // Repeated header clicks toggle the sort: a column with no glyph or a descending one
        // becomes ascending, and an ascending one becomes descending. The glyph on the header is
        // the only record of the current order.
        SortOrder sortOder = SortOrder.None;
        SortOrder currentOrder = dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection;
        if (currentOrder == SortOrder.None || currentOrder == SortOrder.Descending)
        {
            dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            sortOder = SortOrder.Ascending;
        }
        else
        {
            dgv.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
            sortOder = SortOrder.Descending;
        }
        return sortOder;
    }
    private void RefreshRows(bool layoutFlag)
    {
        bool layer = false;
        // The count box counts as tracking "all rows" only when it equals the row count before the
        // rebuild. Only in that case is it moved to the new total after the rebuild.
        if (numericUpDownDDGridCount.Value == resultGrid.RowCount)
        {
            layer = true;
        }
        // The rows are rebuilt from modelTools.Parts in order, so grid row i always corresponds to
        // Parts[i]. The edit handlers and the duplicate colouring depend on this.
        this.resultGrid.Rows.Clear();
        for (int i = 0; i < this.modelTools.Parts.Count; i++)
        {
            this.resultGrid.Rows.Add(this.modelTools.Parts[i].ToString2());
            // A missing segment_number is looked up as -1. A palette match colours only the
            // block-number cell.
            PaletteEntry color = this.dialogState.FindColorModelByMarkNum(this.modelTools.Parts[i].segment_number.GetValueOrDefault(-1));
            if (color != null)
            {
                this.resultGrid.Rows[i].Cells[clmBlockNumber.Index].Style.BackColor = color.Color.Value;
            }
        }
        // Both numeric boxes have a minimum of 1. When the grid is empty, the maximum drops below
        // that.
        this.numericUpDownIndexDDGrid.Minimum = decimal.One;
        this.numericUpDownIndexDDGrid.Maximum = this.resultGrid.Rows.Count;
        this.numericUpDownDDGridCount.Minimum = decimal.One;
        this.numericUpDownDDGridCount.Maximum = this.resultGrid.Rows.Count;
        if (layer)
        {
            this.numericUpDownDDGridCount.Value = this.resultGrid.RowCount;
            this.tstxtDDGridCount.Text = this.resultGrid.RowCount.ToString();
        }
        ConflictFinder seqnce = new ConflictFinder(this.modelTools);
        seqnce.SearchAssemblyDuplicates();
        // Only groups with more than one row are duplicates. ItemDup holds row indices, which are
        // valid because rows mirror Parts.
        for (int i = 0; i < seqnce.AssemblyRepeatIDs.Count; i++)
        {
            if (seqnce.AssemblyRepeatIDs[i].ItemDup.Count > 1)
            {
                for (int j = 0; j < seqnce.AssemblyRepeatIDs[i].ItemDup.Count; j++)
                {
                    // SetRowBackColor skips cells that already have a colour, so a palette colour
                    // on the block cell survives the yellow duplicate marking.
                    SetRowBackColor(this.resultGrid, seqnce.AssemblyRepeatIDs[i].ItemDup[j], System.Drawing.Color.Yellow);
                }
            }
        }
        trackBarDDGrid.Maximum = this.resultGrid.RowCount;
        // The track bar minimum is 1 when there are rows and 0 when the grid is empty, so the
        // minimum never exceeds the maximum.
        trackBarDDGrid.Minimum = trackBarDDGrid.Maximum > 0 ? 1 : 0;
        // RefreshGrid runs only in the truck-load tool and only when the caller asks for a layout
        // refresh.
        if (layoutFlag && ToolType == TypeOfTool.TruckLoadTool)
        {
            RefreshGrid(false);
        }
    }
    private void RefreshRowsWithRepetitions(List<int> parametrForResetBG)
    {
        bool layer = false;
        // The GUID list is rebuilt from scratch on every call, so it holds only the rows passed in
        // this time.
        RepetivePartsGUID.Clear();
        if (numericUpDownDDGridCount.Value == resultGrid.RowCount)
        {
            layer = true;
        }
        this.resultGrid.Rows.Clear();
        for (int i = 0; i < this.modelTools.Parts.Count; i++)
        {
            this.resultGrid.Rows.Add(this.modelTools.Parts[i].ToString2());
            PaletteEntry color = this.dialogState.FindColorModelByMarkNum(this.modelTools.Parts[i].segment_number.GetValueOrDefault(-1));
            if (color != null)
            {
                this.resultGrid.Rows[i].Cells[clmBlockNumber.Index].Style.BackColor = color.Color.Value;
            }
            // Red is applied after the palette colour, so an unknown segment number overrides it.
            // The yellow duplicate pass then leaves the cell red, because its back colour is
            // already set.
            if (!this.modelTools.HasSegmentNumber(this.modelTools.Parts[i].segment_number))
            {
                this.resultGrid.Rows[i].Cells[clmBlockNumber.Index].Style.BackColor = System.Drawing.Color.Red;
            }
            if (parametrForResetBG.Contains(i))
            {
                SetRowForeColor(this.resultGrid, i, System.Drawing.Color.DarkRed);
                // A part is identified by its model GUID. If the GUID is empty, its model id is
                // used, and a missing id becomes "0".
                if (this.modelTools.Parts[i].model_guid != string.Empty)
                {
                    RepetivePartsGUID.Add(this.modelTools.Parts[i].model_guid);
                }
                else
                {
                    RepetivePartsGUID.Add(this.modelTools.Parts[i].model_id.GetValueOrDefault().ToString());
                }
            }
        }
        this.numericUpDownIndexDDGrid.Minimum = decimal.One;
        this.numericUpDownIndexDDGrid.Maximum = this.resultGrid.RowCount;
        this.numericUpDownDDGridCount.Minimum = decimal.One;
        this.numericUpDownDDGridCount.Maximum = this.resultGrid.RowCount;
        if (layer)
        {
            this.numericUpDownDDGridCount.Value = this.resultGrid.RowCount;
            this.tstxtDDGridCount.Text = this.resultGrid.RowCount.ToString();
        }
        ConflictFinder seqnce = new ConflictFinder(this.modelTools);
        seqnce.SearchAssemblyDuplicates();
        for (int i = 0; i < seqnce.AssemblyRepeatIDs.Count; i++)
        {
            if (seqnce.AssemblyRepeatIDs[i].ItemDup.Count > 1)
            {
                for (int j = 0; j < seqnce.AssemblyRepeatIDs[i].ItemDup.Count; j++)
                {
                    SetRowBackColor(this.resultGrid, seqnce.AssemblyRepeatIDs[i].ItemDup[j], System.Drawing.Color.Yellow);
                }
            }
        }
        trackBarDDGrid.Maximum = this.resultGrid.RowCount;
        trackBarDDGrid.Minimum = trackBarDDGrid.Maximum > 0 ? 1 : 0;
        // The repetition dialog opens only when at least one row was flagged.
        if (parametrForResetBG.Count > 0)
        {
            RepetivePartsDialog p = new RepetivePartsDialog(this);
            p.Show();
        }
    }
    private void ScrollToRow(int firstScrollingRowIndex)
    {
        this.resultGrid.FirstDisplayedScrollingRowIndex = firstScrollingRowIndex;
    }
    private void UpdateSelectedRows(DataGridView dgv)
    {
        selectedRows.Clear();
        for (int i = 0; i < dgv.SelectedRows.Count; i++)
        {
            int rowIndex = dgv.SelectedRows[i].Index;
            // Selected rows are kept only if their index exists in the list backing that grid.
            // This drops the new-row placeholder and any rows beyond the data.
            if (this.resultGrid == dgv && this.modelTools.Parts.Count > rowIndex)
            {
                selectedRows.Add(rowIndex);
            }
            else if (this.dataGridViewMainPartMenager == dgv && this.modelTools.Segments.Count > rowIndex)
            {
                selectedRows.Add(rowIndex);
            }
        }
        // The indices are sorted in descending order, so selectedRows[0] is the highest. Callers
        // that remove items by index can then walk the list without shifting later indices.
        selectedRows.Sort();
        selectedRows.Reverse();
        if (dgv == this.resultGrid)
        {
            // The count and summed weight are shown only for the parts grid. The weight text ends
            // with the unit string from resource 12118.
            selectedRows = selectedRows.Distinct().ToList();
            tstxtSelectionListCount.Text = selectedRows.Count.ToString();
            tstxtSelectionMassCount.Text = this.modelTools.SumWeight(selectedRows).ToString() + ResourceLookup.LookupString(12118);
        }
    }
    private PartManager.PartSortColumn GetColumnId(int columnIndex)
    {
        // Columns with no mapping, such as material, return the enum default value.
        PartManager.PartSortColumn sortFlag = default(PartManager.PartSortColumn);
        if (columnIndex == cln_num_main_part.Index)
        {
            sortFlag = PartManager.PartSortColumn.MainPart;
        }
        else if (columnIndex == cln_unloading_type.Index)
        {
            sortFlag = PartManager.PartSortColumn.UnloadingType;
        }
        else if (columnIndex == cln_loading_type.Index)
        {
            sortFlag = PartManager.PartSortColumn.LoadingType;
        }
        else if (columnIndex == clm_Type.Index)
        {
            sortFlag = PartManager.PartSortColumn.Type;
        }
        else if (columnIndex == cln_num_profil.Index)
        {
            sortFlag = PartManager.PartSortColumn.Profile;
        }
        else if (columnIndex == cln_num_weight.Index)
        {
            sortFlag = PartManager.PartSortColumn.Weight;
        }
        else if (columnIndex == cln_num_length.Index)
        {
            sortFlag = PartManager.PartSortColumn.Length;
        }
        else if (columnIndex == cln_phase_nom.Index)
        {
            sortFlag = PartManager.PartSortColumn.Phase;
        }
        else if (columnIndex == clm_unload_status.Index)
        {
            sortFlag = PartManager.PartSortColumn.UnloadStatus;
        }
        else if (columnIndex == cln_NumberPart.Index)
        {
            sortFlag = PartManager.PartSortColumn.NumberPart;
        }
        else if (columnIndex == cln_load_unit.Index)
        {
            sortFlag = PartManager.PartSortColumn.LoadUnit;
        }
        else if (columnIndex == clmTruckName.Index)
        {
            sortFlag = PartManager.PartSortColumn.TruckName;
        }
        else if (columnIndex == cln_num_trans_type.Index)
        {
            sortFlag = PartManager.PartSortColumn.TransType;
        }
        else if (columnIndex == cln_num_ship.Index)
        {
            sortFlag = PartManager.PartSortColumn.Ship;
        }
        else if (columnIndex == clmBlockNumber.Index)
        {
            sortFlag = PartManager.PartSortColumn.BlockNumber;
        }
        else if (columnIndex == cln_num_issue_nom.Index)
        {
            sortFlag = PartManager.PartSortColumn.IssueNumber;
        }
        else if (columnIndex == cln_num_weight_block.Index)
        {
            sortFlag = PartManager.PartSortColumn.WeightBlock;
        }
        else if (columnIndex == cln_num_analist.Index)
        {
            sortFlag = PartManager.PartSortColumn.Analyst;
        }
        else if (columnIndex == cln_num_master.Index)
        {
            sortFlag = PartManager.PartSortColumn.Master;
        }
        else if (columnIndex == cln_num_Counter.Index)
        {
            sortFlag = PartManager.PartSortColumn.Counter;
        }
        else if (columnIndex == cln_driver.Index)
        {
            sortFlag = PartManager.PartSortColumn.Driver;
        }
        else if (columnIndex == cln_num_transport_company.Index)
        {
            sortFlag = PartManager.PartSortColumn.TransportCompany;
        }
        else if (columnIndex == clm_load_status.Index)
        {
            sortFlag = PartManager.PartSortColumn.LoadStatus;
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
    private void OnCellClick(object sender, DataGridViewCellEventArgs e)
    {
        RefreshPartsGridGuarded();
    }
    private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex >= 0)
        {
            if (e.ColumnIndex == this.cln_num_main_part.Index)
            {
                // The position text box is cleared after the edit, so the header-click commit does
                // not apply the same edit twice.
                var outpValue = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxCell;
                currentAssemblyMenagerCell = -1;
                if (outpValue != null)
                {
                    ApplyIntegerEdit(outpValue.EditedFormattedValue.ToString(), e.RowIndex);
                    this.positionStatusLabel.Text = this.modelTools.GetMaxNumber().ToString();
                }
            }
            else if (e.ColumnIndex == clmBlockNumber.Index)
            {
                var outpValue = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxCell;
                currentAssemblyMenagerCell = -1;
                if (outpValue == null)
                {
                    return;
                }
                ApplyNumericEdit(outpValue.EditedFormattedValue.ToString(), e.RowIndex);
                return;
            }
            else if (e.ColumnIndex == cln_num_transport_company.Index)
            {
                var outpValue = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
                currentAssemblyMenagerCell = -1;
                // Combo edits are skipped while the guard is lowered. This ignores the value
                // changes that OnDataError and the rebuild cause themselves.
                if (outpValue == null || !initCellValueNeeded)
                {
                    return;
                }
                ApplyComboEdit(outpValue.EditedFormattedValue.ToString(), e.RowIndex);
                return;
            }
            else if (e.ColumnIndex == clm_load_status.Index)
            {
                var outpValue = resultGrid[e.ColumnIndex, e.RowIndex] as DataGridViewComboBoxCell;
                currentAssemblyMenagerCell = -1;
                if (outpValue == null || !initCellValueNeeded)
                {
                    return;
                }
                // The load status is passed as the item's position in the combo, so it depends on
                // the order of the items. When the text is not in the list, -1 is passed.
                editAssemblyMenagerCbTruck(
                    outpValue.Items.IndexOf(outpValue.EditedFormattedValue.ToString()), e.RowIndex);
            }
        }
    }
    private void OnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
        {
            this.PrepareGridEdit();
            // Any edit still pending is committed before sorting, using the column and row stored
            // by OnEditingControlShowing. When no edit is open the row is -1, and OnCellEndEdit
            // ignores negative rows.
            this.OnCellEndEdit(sender, new DataGridViewCellEventArgs(currentEventColumnIndex, currentAssemblyMenagerCell));
            // A click on the last column does not sort.
            if (e.ColumnIndex != this.resultGrid.ColumnCount - 1)
            {
                if (this.initCellValueNeeded)
                {
                    try
                    {
                        this.initCellValueNeeded = false;
                        isLoading = true;
                        var sortOrder = GetNextSortOrder(this.resultGrid, e.ColumnIndex);
                        var sortFlah = GetColumnId(e.ColumnIndex);
                        this.modelTools.SortParts(sortFlah, sortOrder);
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
    private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
        // The guard is lowered while combo items and values are rewritten. If it stayed up, the
        // resulting end-edit handling would write the repaired value back into the part as a user
        // edit.
        this.initCellValueNeeded = false;
        try
        {
            if (e.ColumnIndex == this.cln_num_transport_company.Index)
            {
                var cell = (DataGridViewComboBoxCell)this.resultGrid[e.ColumnIndex, e.RowIndex];
                // The grid reports a data error when the cell value is not among the combo items.
                // Appending the part's own transport company to the shared list makes the value
                // valid before it is assigned.
                List<string> list = new List<string>(this.ComboItemsA)
                {
                    this.modelTools.Parts[e.RowIndex].transport_company
                };
                cell.Items.Clear();
                cell.Items.AddRange(list.ToArray());
                cell.Value = this.modelTools.Parts[e.RowIndex].transport_company as object;
            }
            else if (e.ColumnIndex == this.clm_load_status.Index)
            {
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)this.resultGrid[e.ColumnIndex, e.RowIndex];
                // IssueStatus 0 to 3 map to fixed texts. Any other value leaves the cell as it
                // was.
                if (modelTools.Parts[e.RowIndex].IssueStatus == 0)
                {
                    cell.Value = ResourceLookup.LookupString(12106);
                }
                else if (modelTools.Parts[e.RowIndex].IssueStatus == 1)
                {
                    cell.Value = localization.GetText(ResourceLookup.LookupString(9307));
                }
                else if (modelTools.Parts[e.RowIndex].IssueStatus == 2)
                {
                    cell.Value = localization.GetText(ResourceLookup.LookupString(9292));
                }
                else if (modelTools.Parts[e.RowIndex].IssueStatus == 3)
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
    private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
        this.PrepareGridEdit();
        int columnIndex = this.resultGrid.CurrentCell.ColumnIndex;
        if (columnIndex == this.cln_num_main_part.Index)
        {
            this.currentEventColumnIndex = this.cln_num_main_part.Index;
            this.currentAssemblyMenagerCell = this.resultGrid.CurrentCell.RowIndex;
            // flagAssemblyMenagerCell records that OnCellKeyPress is already attached. The grid
            // reuses its editing controls, so without the flag every edit would add another
            // handler.
            if (this.flagAssemblyMenagerCell == default(bool))
            {
                e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
                this.flagAssemblyMenagerCell = true;
            }
        }
        else if (columnIndex == this.clmBlockNumber.Index)
        {
            this.currentEventColumnIndex = this.clmBlockNumber.Index;
            this.currentAssemblyMenagerCell = this.resultGrid.CurrentCell.RowIndex;
            if (this.flagAssemblyMenagerCell == default(bool))
            {
                e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
                this.flagAssemblyMenagerCell = true;
            }
        }
        else if (columnIndex == this.cln_num_transport_company.Index)
        {
            // The combo column attaches the key handler on every edit without checking the flag.
            e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
            ComboBox dropDown = (ComboBox)e.Control;
            if (dropDown != null)
            {
                // The part's company is appended to the shared items so its current value can be
                // shown. The loop below keeps the first occurrence and removes the second, so a
                // company already in the list appears only once. For example, [A, B] plus B gives
                // [A, B, B], which becomes [A, B].
                List<string> list = new List<string>(this.ComboItemsA)
                {
                    this.modelTools.Parts[this.resultGrid.CurrentCell.RowIndex].transport_company
                };
                var addFlag = false;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == this.modelTools.Parts[this.resultGrid.CurrentCell.RowIndex].transport_company)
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
                dropDown.SelectedItem = this.modelTools.Parts[this.resultGrid.CurrentCell.RowIndex].transport_company as object;
                // DropDown style lets the user type a company that is not in the list.
                dropDown.DropDownStyle = ComboBoxStyle.DropDown;
            }
        }
        else
        {
            // Other columns detach the key handler, because the grid may hand the same editing
            // control to them.
            e.Control.KeyPress -= OnCellKeyPress;
            this.flagAssemblyMenagerCell = false;
        }
    }
    private void OnGridKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Delete:
                {
                    // Pressing Delete raises isLoading before removal, and the flag is not cleared
                    // here.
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
    private void ApplyNumericEdit(string str, int rowNumber = -1)
    {
        this.PrepareGridEdit();
        if (!this.initCellValueNeeded)
        {
            return;
        }
        try
        {
            this.initCellValueNeeded = false;
            this.UpdateSelectedRows(this.resultGrid);
            // Text that does not parse becomes 0. Empty or non-numeric input therefore sets the
            // segment number to 0 rather than leaving it unchanged.
            int issueNumber = 0;
            try
            {
                issueNumber = int.Parse(str);
            }
            catch
            {
                issueNumber = 0;
            }
            int assemblySelectionObjectCountMask = -1;
            if (this.selectedRows.Count > 0)
            {
                assemblySelectionObjectCountMask = selectedRows[0];
            }
            // An explicit row edits only that part. With the default -1, the value is applied to
            // every selected row.
            if (rowNumber != -1)
            {
                this.modelTools.Parts[rowNumber].segment_number = issueNumber;
            }
            else
            {
                foreach (int i in this.selectedRows)
                {
                    this.modelTools.Parts[i].segment_number = issueNumber;
                }
            }
            // The scroll position and selection are captured before RefreshRows clears the grid,
            // then restored afterwards. The restore happens only when something was selected
            // before.
            int assemblyScrollIndex = this.resultGrid.FirstDisplayedScrollingRowIndex;
            this.RefreshRows(true);
            if (assemblySelectionObjectCountMask != -1)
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
    private void ApplyIntegerEdit(string str, int rowNumber = -1)
    {
        this.PrepareGridEdit();
        if (!this.initCellValueNeeded)
        {
            return;
        }
        try
        {
            this.initCellValueNeeded = false;
            this.UpdateSelectedRows(this.resultGrid);
            // Unparsable text becomes 0, just as in ApplyNumericEdit. This value is written to
            // sequence_number.
            int weightBlock = 0;
            try
            {
                weightBlock = int.Parse(str);
            }
            catch
            {
                weightBlock = 0;
            }
            int assemblySelectionObjectCountMask = -1;
            if (this.selectedRows.Count > 0)
            {
                assemblySelectionObjectCountMask = selectedRows[0];
            }
            if (rowNumber != -1)
            {
                this.modelTools.Parts[rowNumber].sequence_number = weightBlock;
            }
            else
            {
                foreach (int i in this.selectedRows)
                {
                    this.modelTools.Parts[i].sequence_number = weightBlock;
                }
            }
            int assemblyScrollIndex = this.resultGrid.FirstDisplayedScrollingRowIndex;
            this.RefreshRows(true);
            if (assemblySelectionObjectCountMask != -1)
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
    private void ApplyComboEdit(string str, int rowNumber = -1)
    {
        this.PrepareGridEdit();
        if (!this.initCellValueNeeded)
        {
            return;
        }
        try
        {
            this.initCellValueNeeded = false;
            this.UpdateSelectedRows(this.resultGrid);
            int assemblySelectionObjectCountMask = -1;
            if (this.selectedRows.Count > 0)
            {
                assemblySelectionObjectCountMask = selectedRows[0];
            }
            if (rowNumber != -1)
            {
                // The company text is stored exactly as entered. An empty string is allowed.
                this.modelTools.Parts[rowNumber].transport_company = str;
            }
            else
            {
                foreach (int i in this.selectedRows)
                {
                    this.modelTools.Parts[i].transport_company = str;
                }
            }
            int assemblyScrollIndex = this.resultGrid.FirstDisplayedScrollingRowIndex;
            this.RefreshRows(true);
            if (assemblySelectionObjectCountMask != -1)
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
