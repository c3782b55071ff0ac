/*
 * Handlers for two grids on the dialog: resultGrid lists parts, and dataGridView1 lists segments
 * that modelTools computes from those parts. Part handlers move the selected parts up or down by
 * numericUpDown1 steps, renumber them, start a background search on partWorker, and export
 * attributes. Each of them re-reads the selection through UpdateSelectedRows and restores the
 * scroll position and selection after RefreshRows. RefreshGrid rebuilds the segment grid, colors
 * its cells, and marks conflicting rows in yellow; while it runs it clears CanContinuousRemodel so
 * cell-edit events do nothing. Segment edits, sorts and deletes go to modelTools first and then
 * trigger RefreshGrid, and OnIdleRefresh selects in resultGrid the parts that belong to the
 * selected segments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using T3D = Tekla.Structures.Geometry3d;

namespace BelriRen
{
    public partial class MainDialog : Tekla.Structures.Dialog.ApplicationFormBase
    {

        /// <summary>
        /// Moves every selected part down by up to numericUpDown1 positions through
        /// modelTools.MoveDown. It tracks each row's new index in selectedRows so the same parts
        /// can be selected again after the grid reloads.
        /// </summary>
        private void MoveSelectedRowsDown(object sender, EventArgs e)
        {
            isLoading = true;
            EndGridEdits();

            if (resultGrid.SelectedRows.Count > 0)
            {
                List<bool> enables = new List<bool>();
                List<bool> currents = new List<bool>();

                // The loop reads selectedRows, so it has to be rebuilt from the grid's current
                // selection before any row moves.
                UpdateSelectedRows(resultGrid);

                // The scroll position is saved before RefreshRows, then put back so the view stays
                // still unless the first moved row leaves it.
                int firstDisplayedRow = resultGrid.FirstDisplayedScrollingRowIndex;

                int counter = 0;
                
                for (int j = 0; j < selectedRows.Count; j++)
                {
                    // Only the first selected row can move up to numericUpDown1 steps. Every later row
                    // is capped at counter, the steps the first row really moved, so all rows
                    // shift by the same amount. For example, if the first row moves 2 of 5 steps
                    // before MoveDown returns false, each later row moves at most 2.
                    for (int i = 0; i < numericUpDown1.Value && (i < counter|| j == 0); i++)
                    {
                        // Each step records whether the model accepted the move. The row index
                        // only advances when the move succeeded.
                        currents.Add(modelTools.MoveDown(selectedRows[j]));
                        // counter counts every attempt by the first row, including a failed one.
                        // The check after the loop takes that failed attempt back off. With 5
                        // steps and a failure on the third attempt, counter reaches 3 and ends at
                        // 2. If numericUpDown1 is 0, counter ends at -1 and later rows do not
                        // move.
                        if (j == 0){
                            counter++;
                        }


                        if (currents[currents.Count - 1] == false)
                            break;

                        selectedRows[j]++;
                        // This clamp keeps the tracked index inside the grid, so the reselection
                        // below cannot go past the last row.
                        if (selectedRows[j] >= resultGrid.RowCount)
                        {
                            selectedRows[j] = resultGrid.RowCount - 1;
                            break;
                        }
                    }

                    // enables holds one flag per selected row: the result of its last move
                    // attempt, or false if it made no attempt. The reselection loop reads these
                    // flags by the same index.
                    if (currents.Count != 0)
                    {
                        enables.Add(currents[currents.Count - 1]);
                        currents.Clear();
                    }
                    else
                    {
                        enables.Add(false);
                    }

                    if ((j == 0) && (enables[enables.Count - 1] == false))
                        counter--;
                }

                // RefreshRows rebuilds the part rows in their new model order, so the row indices
                // tracked above now point at the moved parts.
                RefreshRows(true);

                // Row 0 is deselected before the moved rows are selected again. The loop below
                // only sets Selected to true, and it selects row 0 only when row 0 is one of the
                // targets.
                resultGrid.Rows[0].Selected = false;

                resultGrid.FirstDisplayedScrollingRowIndex = firstDisplayedRow;

                for (int i = 0; i < selectedRows.Count; i++)
                {
                    // Only the first tracked row decides the scrolling, and only when it is out of
                    // view. A failed last move scrolls to the bottom of the grid; otherwise the
                    // grid scrolls to the row's new index.
                    if (i == 0)
                        if (!resultGrid.Rows[selectedRows[i]].Displayed)
                            if (enables[i] == false)
                            {
                                resultGrid.FirstDisplayedScrollingRowIndex = resultGrid.RowCount-1;
                            }
                            else
                            {
                                if (selectedRows[i] > 0)
                                    resultGrid.FirstDisplayedScrollingRowIndex = selectedRows[i];
                                else
                                    resultGrid.FirstDisplayedScrollingRowIndex = resultGrid.RowCount - 1;
                            }

                    // Both branches select the row at selectedRows[i]; an index of 0 selects row
                    // 0.
                    if (enables[i] == false)
                        resultGrid.Rows[selectedRows[i]].Selected = true;
                    else
                        if (selectedRows[i] > 0)
                        resultGrid.Rows[selectedRows[i]].Selected = true;
                    else
                        resultGrid.Rows[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// The upward counterpart of MoveSelectedRowsDown. It calls modelTools.MoveUp, decrements
        /// the tracked indices, and clamps them at 0 instead of at the last row.
        /// </summary>
        private void MoveSelectedRowsUp(object sender, EventArgs e)
        {
            isLoading = true;
            EndGridEdits();

            if (resultGrid.SelectedRows.Count > 0)
            {
                List<bool> enables = new List<bool>();
                List<bool> currents = new List<bool>();

                // Here the scroll position is read before UpdateSelectedRows. It is restored after
                // RefreshRows as in the downward move.
                int firstDisplayedRow = resultGrid.FirstDisplayedScrollingRowIndex;

                UpdateSelectedRows(resultGrid);

                {  // Este bloco é para organizar as varíaveis dos subir e descer.
                    // The rows are reversed so that the topmost selected row moves first. That
                    // keeps rows moving up from running into each other, as the bottom-first order
                    // does for MoveSelectedRowsDown.
                    selectedRows.Reverse();
                    // This follows the same counting as the downward move. With 4 steps and the
                    // first row blocked on its second attempt, counter goes 1, 2 and then drops to
                    // 1, so every other row moves at most once.
                    int counter = 0;

                    for (int j = 0; j < selectedRows.Count; j++)
                    {
                        // This uses the same rule as MoveSelectedRowsDown: only the first row may take
                        // the full numericUpDown1 steps. Every other row is capped at the steps that
                        // row actually managed.
                        for (int i = 0; i < numericUpDown1.Value && (i < counter || j == 0); i++)
                        {
                            currents.Add(modelTools.MoveUp(selectedRows[j]));
                            if (j == 0)
                            {
                                counter++;
                                
                            }
                            if (currents[currents.Count - 1] == false)
                                break;

                            selectedRows[j]--;
                            // Index 0 is the top of the grid. The row stays there, and its last
                            // recorded move still counts as successful.
                            if (selectedRows[j] < 0)
                            {
                                selectedRows[j] = 0;
                                break;
                            }
                        }

                        if (currents.Count != 0)
                        {
                            enables.Add(currents[currents.Count - 1]);
                            currents.Clear();
                        }
                        else
                        {
                            enables.Add(false);
                        }

                        if ((j == 0) && (enables[enables.Count - 1] == false))
                            counter--;
                    }
                }

                RefreshRows(true);  // Recarrega a lista na ordem certa.

                resultGrid.Rows[0].Selected = false;

                resultGrid.FirstDisplayedScrollingRowIndex = firstDisplayedRow;

                for (int i = 0; i < selectedRows.Count; i++)
                {
                    if (i == 0)  // O primeiro elemento é conferido para selecionar.
                        if (!resultGrid.Rows[selectedRows[i]].Displayed)
                            if (enables[i] == false)  // Se chegou no início da lista.
                            {
                                // If the first row's last move failed, the grid scrolls to the
                                // very top instead of to the row itself.
                                resultGrid.FirstDisplayedScrollingRowIndex = 0;
                            }
                            else  // Garante que ele não passe do início da lista.
                            {
                                if (selectedRows[i] > 0)
                                    resultGrid.FirstDisplayedScrollingRowIndex = selectedRows[i];
                                else
                                    resultGrid.FirstDisplayedScrollingRowIndex = 0;
                            }

                    if (enables[i] == false)
                        resultGrid.Rows[selectedRows[i]].Selected = true;
                    else
                        if (selectedRows[i] > 0)
                        resultGrid.Rows[selectedRows[i]].Selected = true;
                    else
                        resultGrid.Rows[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// Copies the filter, size, range, name, scope and mode choices into fields, then starts
        /// partWorker with the dialog as its argument. The fields are updated even when the worker
        /// is already busy; in that case no second search starts.
        /// </summary>
        private void StartSearch(object sender, EventArgs e)
        {
            isLoading = true;
            EndGridEdits();

            controlBinder.ReadValues();

            filterIndices.Clear();
            filterIndices.Add(firstFilterCombo.SelectedIndex);
            filterIndices.Add(secondFilterCombo.SelectedIndex);
            filterIndices.Add(thirdFilterCombo.SelectedIndex);

            sizeIndex = sizeCombo.SelectedIndex;
            rangeIndex = rangeCombo.SelectedIndex;
            nameFilter = nameFilterCombo.SelectedItem as string;
            // includeChildren is true only when the first scope entry is chosen. Any other index,
            // including -1, gives false.
            includeChildren = (scopeCombo.SelectedIndex == 0) ? true : false;
            selectedMode = modeCombo.SelectedIndex;

            if (partWorker.IsBusy)
                return;

            // SnakesForSelecting is emptied and the addingParts window is shown before the worker
            // starts.
            SnakesForSelecting.Clear();

            addingParts.Show();

            // snakeMode defaults to None. Only comboBox7 indices 1 and 2 pick Horizontal and
            // Vertical.
            snakeMode = Mode.None;

            if (comboBox7.SelectedIndex == 1)
                snakeMode = Mode.Horizontal;
            else if (comboBox7.SelectedIndex == 2)
                snakeMode = Mode.Vertical;

            partWorker.RunWorkerAsync(this);
        }

        /// <summary>
        /// Each call starts a new thread that runs ShowSecondaryDialog. The thread is appended to
        /// PartsPickerThreads, so the list grows by one per click.
        /// </summary>
        private void StartPartsPickerThread(object sender, EventArgs e)
        {
            EndGridEdits();
            controlBinder.ReadValues();

            PartsPickerThreads.Add(new System.Threading.Thread(new System.Threading.ThreadStart(ShowSecondaryDialog)));
            PartsPickerThreads[PartsPickerThreads.Count - 1].Start();
        }

        /// <summary>
        /// Renumbers the parts through modelTools.AssignPositions from the start and step text
        /// boxes. It then reselects the previously selected rows and shows the highest number in
        /// positionStatusLabel.
        /// </summary>
        private void RenumberParts(object sender, EventArgs e)
        {
            isLoading = true;
            EndGridEdits();

            int start = GetAttributeValue<int>(startTextBox);
            int step = GetAttributeValue<int>(stepTextBox);

            // A step below 1 is raised to 1, so for example a step of 0 or -3 numbers the parts
            // one apart.
            if (step < 1)
                step = 1;

            // With no parts the method returns before touching the grid, which also keeps the
            // Rows[0] access below from running on an empty grid.
            if (modelTools.Parts.Count == 0)
                return;

            modelTools.AssignPositions(start, step, true);

            UpdateSelectedRows(resultGrid);
            RefreshRows(true);
            resultGrid.Rows[0].Selected = false;

            // The grid scrolls to the first tracked row and then selects every tracked row.
            for (int i = 0; i < selectedRows.Count; i++)
            {
                if (i == 0)
                    resultGrid.FirstDisplayedScrollingRowIndex = selectedRows[0];

                resultGrid.Rows[selectedRows[i]].Selected = true;
            }
            positionStatusLabel.Text = modelTools.GetMaxNumber().ToString();
        }

        /// <summary>
        /// Exports the bound attribute values to the model while addingParts shows an export
        /// message. The window's text is switched to another looked-up string once the export
        /// returns.
        /// </summary>
        private void WriteAttributesToModel(object sender, EventArgs e)
        {
            isLoading = true;
            EndGridEdits();

            addingParts.SetText(localization.GetText(ResourceLookup.LookupString(11509)));

            addingParts.Show();
            // The bound controls are read just before the export so that
            // modelTools.ExportAttributes receives the current dialog values.
            controlBinder.ReadValues();
            modelTools.ExportAttributes(controlBinder, addingParts, localization.GetText(ResourceLookup.LookupString(11482)));
            addingParts.Hide();

            addingParts.SetText(localization.GetText(ResourceLookup.LookupString(9855)));
        }

        /// <summary>
        /// Rebuilds dataGridView1 from modelTools.Segments and then marks conflicts. Only one
        /// rebuild runs at a time: a call made while CanContinuousRemodel is false does nothing.
        /// </summary>
        private void RefreshGrid(bool refreshRows)
        {
            if(CanContinuousRemodel == true)
            {                                
                try {

                    // With the flag cleared, OnSegmentCellEndEdit ignores the cell changes caused
                    // by clearing and refilling the rows. The finally block restores the flag even
                    // after an exception or the early return.
                    CanContinuousRemodel = false;

                    dataGridView1.Rows.Clear();

                    modelTools.CalculateSegments();

                    // One row is added per segment, in list order, so grid row i always belongs to
                    // Segments[i]. ColorRowCells and the error and edit handlers depend on that
                    // match.
                    for (int i = 0; i < modelTools.Segments.Count; i++)
                    {
                        dataGridView1.Rows.Add(modelTools.Segments[i].ToRow());
                        ColorRowCells(modelTools.Segments[i], i);
                    }

                    ConflictFinder Analysis = new ConflictFinder(modelTools);

                    Analysis.PropertiesAnalysis();
                    
                    // Each Seens_List entry with more than one row index marks all of those rows
                    // yellow. Entries with a single index leave their row's colors unchanged.
                    for (int i = 0; i < Analysis.Seens_List.Count; i++)
                    {
                        if (Analysis.Seens_List[i].IndicesSeens.Count > 1)
                        {
                            for (int j = 0; j < Analysis.Seens_List[i].IndicesSeens.Count; j++)
                            {
                                SetRowBackColor(dataGridView1, Analysis.Seens_List[i].IndicesSeens[j], Color.Yellow);
                            }
                        }
                    }

                    if (refreshRows)
                        RefreshRows(false);

                    // The return still runs the finally block, so CanContinuousRemodel is set back
                    // to true. Any exception in the rebuild is swallowed by the empty catch.
                    return;

                }
                catch { }
                finally
                {
                    CanContinuousRemodel = true;
                }                
            }            
        }

        /// <summary>
        /// Makes six editable columns read-only on the grid's last row and editable again on the
        /// row above it. If the grid has no rows, lastRow is -1, the indexer throws, and the empty
        /// catch ends the method.
        /// </summary>
        private void LockReadOnlyCells()
        {
            try
            {                
                int lastRow = dataGridView1.RowCount - 1;

                foreach (DataGridViewCell vcell in dataGridView1.Rows[lastRow].Cells)
                {
                    if ((vcell.ColumnIndex == column3.Index) ||
                            (vcell.ColumnIndex == column4.Index) ||
                            (vcell.ColumnIndex == column6.Index) ||
                            (vcell.ColumnIndex == column12.Index) ||
                            (vcell.ColumnIndex == column11.Index) ||
                            (vcell.ColumnIndex == column18.Index)
                    )
                    {
                        vcell.ReadOnly = true;
                    }
                }
                if (lastRow - 1 >= 0)
                {
                    foreach (DataGridViewCell cell in dataGridView1.Rows[lastRow - 1].Cells)
                    {
                        if ((cell.ColumnIndex == column3.Index) ||
                                (cell.ColumnIndex == column4.Index) ||
                                (cell.ColumnIndex == column6.Index) ||
                                (cell.ColumnIndex == column12.Index) ||
                                (cell.ColumnIndex == column11.Index) ||
                                (cell.ColumnIndex == column18.Index)
                        )
                        {
                            cell.ReadOnly = false;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the segments from the parts in the mode chosen in comboBox3, after a yes/no
        /// question when segments already exist. With no segments the answer stays Yes and the
        /// rebuild runs without asking.
        /// </summary>
        private void ConfirmDelete(object sender, EventArgs e)
        {
            DialogResult answer = DialogResult.Yes;

            if (modelTools.Segments.Count > 0)
            {
                string question = localization.GetText(ResourceLookup.LookupString(11456));
                string warning = localization.GetText(ResourceLookup.LookupString(11408));
                // The message joins the question and the warning with a third looked-up string.
                answer = MessageBox.Show(question + ResourceLookup.LookupString(9409) + warning, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }

            int modeIndex = comboBox3.SelectedIndex;
            PartManager.SegmentMode mode = PartManager.SegmentMode.Sequential;
            // Index 1 maps to Checked and 2 to Split. Index 0, -1 or anything above 2 keeps
            // Sequential.
            if (modeIndex > 0 && modeIndex < 3)
            {
                if (modeIndex == 1)
                    mode = PartManager.SegmentMode.Checked;
                else
                    mode = PartManager.SegmentMode.Split;
            }

            if (answer != DialogResult.Yes)
                return;

            // Step attributes are loaded before AssignSegments, then the grid and the part rows
            // are refreshed.
            LoadStepAttributes();
            modelTools.AssignSegments(mode);
            RefreshGrid(true);
            isLoading = true;
        }

        /// <summary>
        /// Colors one freshly added segment row. The two first columns take the palette color found
        /// for the segment number, and each failed check turns its cell or cell pair dark red.
        /// Cells whose checks pass keep the default style of the new row.
        /// </summary>
        private void ColorRowCells(SequenceRecord record, int rowIndex)
        {
            PaletteEntry entry = dialogState.FindEntry(record.Number);
            DataGridViewRow row = dataGridView1.Rows[rowIndex];

            if (entry != null)
            {
                row.Cells[column1.Index].Style.BackColor = entry.Color.Value;
                row.Cells[column2.Index].Style.BackColor = entry.Color.Value;
            }

            if (!record.HasRemainingCount)
            {
                row.Cells[column19.Index].Style.BackColor = Color.DarkRed;
                row.Cells[column20.Index].Style.BackColor = Color.DarkRed;
            }
            if (!record.IsAmountValid)
            {
                row.Cells[column14.Index].Style.BackColor = Color.DarkRed;
                row.Cells[column15.Index].Style.BackColor = Color.DarkRed;
            }
            if (!record.IsWeightValid)
            {
                row.Cells[column7.Index].Style.BackColor = Color.DarkRed;
                row.Cells[column8.Index].Style.BackColor = Color.DarkRed;
            }
            if (!record.IsWeightWithinLimit)
                row.Cells[column25.Index].Style.BackColor = Color.DarkRed;
            if (!record.IsPrimaryWithinLimit)
                row.Cells[column23.Index].Style.BackColor = Color.DarkRed;
            if (!record.IsLoadValid)
                row.Cells[column24.Index].Style.BackColor = Color.DarkRed;
        }

        /// <summary>
        /// Removes every selected segment row from the model and rebuilds the grid.
        /// GetSelectedRowIndices returns the indices in descending order, which keeps each removal
        /// from shifting the rows still to be removed: with rows 2 and 5 selected, 5 goes first,
        /// while removing 2 first would move the old row 5 to index 4.
        /// </summary>
        private void DeleteSelectedRows(object sender, EventArgs e)
        {
            sequencesModified = true;
            foreach (int index in GetSelectedRowIndices())
            {
                modelTools.RemoveSegmentAt(index);
            }
            RefreshGrid(true);
        }

        /// <summary>
        /// Selects every segment row whose number is one of the Group values of the parts in
        /// selectedRows. Every other row is deselected.
        /// </summary>
        private void SelectMatchingRows()
        {
            List<int> numbers = new List<int>();
            bool found = false;

            // This collects the distinct Group values of the selected parts. A part with no Group
            // counts as 0.
            foreach (int index in selectedRows)
            {
                int number = modelTools.Parts[index].Group.GetValueOrDefault();
                found = false;
                foreach (int known in numbers)
                {
                    if (known == number)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    numbers.Add(number);
            }
            numbers.Sort();

            bool first = true;

            // Rows with an empty number cell are deselected. A row's number must be a boxed int
            // for the cast to succeed.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Cells[column1.Index].Value != null)
                {
                    int value = (int)row.Cells[column1.Index].Value;
                    found = false;
                    foreach (int number in numbers)
                    {
                        if (number == value)
                        {
                            found = true;
                            // Only the first matching row scrolls the grid there. Later matches
                            // break out at once and are only selected.
                            if (!first)
                                break;
                            first = false;
                            dataGridView1.FirstDisplayedScrollingRowIndex = row.Index;
                            break;
                        }
                    }
                    row.Selected = found;
                }
                else
                {
                    row.Selected = false;
                }
            }
        }

        /// <summary>
        /// Returns the selected segment row indices sorted from highest to lowest, the order that
        /// DeleteSelectedRows needs for safe removal.
        /// </summary>
        private List<int> GetSelectedRowIndices()
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < dataGridView1.SelectedRows.Count; i++)
            {
                indices.Add(dataGridView1.SelectedRows[i].Index);
            }
            indices.Sort();
            indices.Reverse();
            return indices;
        }

        /// <summary>
        /// Stores the selected segment rows in selectedSnakeRows, highest index first, for
        /// SelectRowsForCurrentSet to read.
        /// </summary>
        private void CaptureSelectedIndices()
        {
            selectedSnakeRows.Clear();
            for (int i = 0; i < dataGridView1.SelectedRows.Count; i++)
            {
                selectedSnakeRows.Add(dataGridView1.SelectedRows[i].Index);
            }
            selectedSnakeRows.Sort();
            selectedSnakeRows.Reverse();
        }

        /// <summary>
        /// Maps a segment grid column to the sort key that modelTools.SortSegments takes. A column
        /// that matches none of the listed ones falls back to Number.
        /// </summary>
        private PartManager.SegmentSortColumn GetColumnKind(int columnIndex)
        {
            PartManager.SegmentSortColumn column = PartManager.SegmentSortColumn.Number;

            if (columnIndex == column1.Index)
                column = PartManager.SegmentSortColumn.Number;
            else if (columnIndex == column2.Index)
                column = PartManager.SegmentSortColumn.Title;
            else if (columnIndex == column3.Index)
                column = PartManager.SegmentSortColumn.Date;
            else if (columnIndex == column4.Index)
                column = PartManager.SegmentSortColumn.TimeLabel;
            else if (columnIndex == column5.Index)
                column = PartManager.SegmentSortColumn.Category;
            else if (columnIndex == column6.Index)
                column = PartManager.SegmentSortColumn.TargetWeight;
            else if (columnIndex == column7.Index)
                column = PartManager.SegmentSortColumn.TotalWeight;
            else if (columnIndex == column8.Index)
                column = PartManager.SegmentSortColumn.WeightPercent;
            else if (columnIndex == column9.Index)
                column = PartManager.SegmentSortColumn.RemainingWeight;
            else if (columnIndex == column10.Index)
                column = PartManager.SegmentSortColumn.RemainingWeightPercent;
            else if (columnIndex == column11.Index)
                column = PartManager.SegmentSortColumn.Volume;
            else if (columnIndex == column12.Index)
                column = PartManager.SegmentSortColumn.Percent;
            else if (columnIndex == column13.Index)
                column = PartManager.SegmentSortColumn.TargetAmount;
            else if (columnIndex == column14.Index)
                column = PartManager.SegmentSortColumn.TotalAmount;
            else if (columnIndex == column15.Index)
                column = PartManager.SegmentSortColumn.AmountPercent;
            else if (columnIndex == column16.Index)
                column = PartManager.SegmentSortColumn.RemainingAmount;
            else if (columnIndex == column17.Index)
                column = PartManager.SegmentSortColumn.RemainingAmountPercent;
            else if (columnIndex == column18.Index)
                column = PartManager.SegmentSortColumn.TotalCount;
            else if (columnIndex == column19.Index)
                column = PartManager.SegmentSortColumn.Count;
            else if (columnIndex == column20.Index)
                column = PartManager.SegmentSortColumn.PercentDone;
            else if (columnIndex == column21.Index)
                column = PartManager.SegmentSortColumn.Remaining;
            else if (columnIndex == column22.Index)
                column = PartManager.SegmentSortColumn.PercentRemaining;
            else if (columnIndex == column23.Index)
                column = PartManager.SegmentSortColumn.PrimaryLimit;
            else if (columnIndex == column24.Index)
                column = PartManager.SegmentSortColumn.LoadLimit;
            else if (columnIndex == column25.Index)
                column = PartManager.SegmentSortColumn.SecondaryLimit;

            return column;
        }

        /// <summary>
        /// Passes the Date column kind to ApplyFieldEdit whatever the sender is.
        /// </summary>
        private void ApplyDefaultFilter(object sender, EventArgs e)
        {
            ApplyFieldEdit(PartManager.SegmentSortColumn.Date);
        }

        /// <summary>
        /// Sets the left margin so that the control sits in the middle of the given width and keeps
        /// the other three margins. With an outer width of 301 and a control width of 100, integer
        /// division gives 150 - 50 = 100.
        /// </summary>
        private void CenterHorizontally(Control control, int outerwidth)
        {  
            control.Margin = new Padding((outerwidth / 2) - (control.Size.Width / 2), control.Margin.Top, control.Margin.Right, control.Margin.Bottom);  // Centraliza o botão. <--
        }

        /// <summary>
        /// Rebuilds selectedRows as the part indices whose Group equals the number of any captured
        /// segment, then selects those rows in resultGrid. This relies on part index i being row i
        /// of resultGrid.
        /// </summary>
        private void SelectRowsForCurrentSet()
        {
            selectedRows.Clear();

            foreach (int segmentIndex in selectedSnakeRows)
            {
                for (int i = 0; i < modelTools.Parts.Count; i++)
                {
                    // This selects every part whose Group equals the number of a captured segment.
                    // The segment indices must still be valid for modelTools.Segments.
                    if (modelTools.Parts[i].Group == modelTools.Segments[segmentIndex].Number)
                        selectedRows.Add(i);
                }
            }

            // The descending sort is used for the selection pass. The reverse afterwards leaves
            // selectedRows ascending, so selectedRows[0] is the topmost part and the grid scrolls
            // to it.
            selectedRows.Sort();
            selectedRows.Reverse();

            ClearRowSelection(resultGrid);

            for (int i = 0; i < selectedRows.Count; i++)
            {
                resultGrid.Rows[selectedRows[i]].Selected = true;
            }

            if (selectedRows.Count > 0)
            {
                selectedRows.Reverse();
                resultGrid.FirstDisplayedScrollingRowIndex = selectedRows[0];
            }
        }

        /// <summary>
        /// Writes an edited segment row back to the model. The method builds a SequenceRecord from
        /// every non-empty cell of the row, inserts it at the row's index, rebuilds the grid, and
        /// restores the selection and scroll position.
        /// </summary>
        private void OnSegmentCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!CanContinuousRemodel)
                return;
            // Edits on the grid's last row and on the header row are ignored. This matches
            // LockReadOnlyCells treating the last row apart.
            if (e.RowIndex + 1 >= dataGridView1.RowCount)
                return;
            if (e.RowIndex < 0)
                return;

            LoadStepAttributes();

            SequenceRecord record = new SequenceRecord();

            foreach (DataGridViewCell cell in dataGridView1.Rows[e.RowIndex].Cells)
            {
                if (cell.Value == null)
                    continue;

                if (cell.ColumnIndex == column1.Index)
                {
                    // An empty number cell leaves record.Number at its default value.
                    if (cell.EditedFormattedValue.ToString() != string.Empty)
                        record.Number = int.Parse(cell.EditedFormattedValue.ToString());
                }
                else if (cell.ColumnIndex == column2.Index)
                {
                    record.Title = cell.EditedFormattedValue.ToString();
                }
                else if (cell.ColumnIndex == column3.Index)
                {
                    record.Date = (DateTime)cell.Value;
                }
                else if (cell.ColumnIndex == column4.Index)
                {
                    try
                    {
                        // The time text is kept only if it parses as a DateTime. Otherwise the
                        // exception is swallowed and TimeLabel keeps its default.
                        DateTime.Parse(cell.EditedFormattedValue.ToString());
                        record.TimeLabel = cell.EditedFormattedValue.ToString();
                    }
                    catch { }
                }
                else if (cell.ColumnIndex == column5.Index)
                {
                    // The category is read from this row's category cell whichever cell was
                    // edited; the parts take it over only when the category itself was edited.
                    DataGridViewComboBoxCell combo = cell as DataGridViewComboBoxCell;
                    // lastComboIndex is reset to -1 whenever this row's category cell is read.
                    lastComboIndex = -1;
                    if (combo != null)
                    {
                        try
                        {
                            // The category is the item's position in the combo list. This matches
                            // the item order that OnSegmentDataError builds, from 0 for the empty
                            // entry to 3.
                            record.Category = combo.Items.IndexOf(combo.EditedFormattedValue.ToString());
                            if (e.ColumnIndex == column5.Index)
                                modelTools.ApplySegmentValues(record);
                        }
                        catch { }
                    }
                }
                else if (cell.ColumnIndex == column6.Index)
                {
                    record.TargetWeight = NumericTextBox.ParseDouble(cell.FormattedValue.ToString());
                }
                else if (cell.ColumnIndex == column11.Index)
                {
                    record.Volume = NumericTextBox.ParseDouble(cell.FormattedValue.ToString());
                }
                else if (cell.ColumnIndex == column12.Index)
                {
                    record.Percent = NumericTextBox.ParseDouble(cell.FormattedValue.ToString());
                }
                else if (cell.ColumnIndex == column18.Index)
                {
                    record.TotalCount = NumericTextBox.ParseInteger(cell.Value.ToString());
                }
                else if (cell.ColumnIndex == column23.Index)
                {
                    record.PrimaryLimit = NumericTextBox.ParseDouble(cell.Value.ToString());
                }
                else if (cell.ColumnIndex == column24.Index)
                {
                    record.LoadLimit = NumericTextBox.ParseDouble(cell.Value.ToString());
                }
                else if (cell.ColumnIndex == column25.Index)
                {
                    record.SecondaryLimit = NumericTextBox.ParseDouble(cell.Value.ToString());
                }
            }

            // InsertSegment receives the rebuilt record with this row index, before the grid is
            // rebuilt from modelTools.Segments.
            modelTools.InsertSegment(record, e.RowIndex);

            int firstSelected = -1;
            // selectedRows, which is also used for the part grid, is filled here with segment row
            // indices. It is read back after RefreshGrid clears and rebuilds the rows.
            UpdateSelectedRows(dataGridView1);
            if (selectedRows.Count > 0)
                firstSelected = selectedRows[0];

            int firstDisplayed = dataGridView1.FirstDisplayedScrollingRowIndex;

            // RefreshGrid clears and refills the rows. The selection and scroll position saved
            // above are put back afterwards if any row was selected.
            RefreshGrid(true);

            if (firstSelected != -1)
            {
                ClearRowSelection(dataGridView1);
                dataGridView1.FirstDisplayedScrollingRowIndex = firstDisplayed;
                foreach (int index in selectedRows)
                {
                    dataGridView1.Rows[index].Selected = true;
                }
            }
        }

        /// <summary>
        /// Sorts the segments in the model by the clicked column, in the next order that
        /// GetNextSortOrder picks, and then rebuilds the grid from the sorted list.
        /// </summary>
        private void OnSegmentHeaderClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            sequencesModified = true;
            SortOrder order = GetNextSortOrder(dataGridView1, e.ColumnIndex);
            PartManager.SegmentSortColumn column = GetColumnKind(e.ColumnIndex);
            modelTools.SortSegments(column, order);
            RefreshGrid(true);
        }

        /// <summary>
        /// DataGridView raises DataError when a cell value cannot be formatted or parsed, such as a
        /// combo value missing from its Items. For the time and category combos, this rebuilds the
        /// items so the segment's stored value is included and shows that value again.
        /// </summary>
        private void OnSegmentDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == column4.Index)
                {
                    DataGridViewComboBoxCell combo = (DataGridViewComboBoxCell)dataGridView1[e.ColumnIndex, e.RowIndex];
                    // The time choices are ComboItemsB plus the segment's own label, sorted with
                    // CompareTime, so the stored label is always one of the items.
                    List<string> times = new List<string>(ComboItemsB) { modelTools.Segments[e.RowIndex].TimeLabel };
                    times.Sort(new Comparison<string>(CompareTime));
                    combo.Items.Clear();
                    combo.Items.AddRange(times.ToArray());
                    combo.Value = modelTools.Segments[e.RowIndex].TimeLabel;
                }
                else if (e.ColumnIndex == column5.Index)
                {
                    DataGridViewComboBoxCell combo = (DataGridViewComboBoxCell)dataGridView1[e.ColumnIndex, e.RowIndex];
                    combo.Items.Clear();
                    combo.Items.Add(string.Empty);
                    combo.Items.Add(localization.GetText(ResourceLookup.LookupString(9307)));
                    combo.Items.Add(localization.GetText(ResourceLookup.LookupString(9292)));
                    combo.Items.Add(localization.GetText(ResourceLookup.LookupString(9272)));

                    // Categories 0 to 3 map to the four items just added. Any other value leaves
                    // combo.Value unchanged.
                    int category = modelTools.Segments[e.RowIndex].Category;
                    if (category == 0)
                        combo.Value = string.Empty;
                    else if (category == 1)
                        combo.Value = localization.GetText(ResourceLookup.LookupString(9307));
                    else if (category == 2)
                        combo.Value = localization.GetText(ResourceLookup.LookupString(9292));
                    else if (category == 3)
                        combo.Value = localization.GetText(ResourceLookup.LookupString(9272));
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets up the editing control for the current cell. Numeric columns get OnCellKeyPress
        /// attached, the time column gets a typed drop-down of labels, and every other column
        /// detaches the key handler.
        /// </summary>
        private void OnSegmentEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            int columnIndex = dataGridView1.CurrentCell.ColumnIndex;

            if (columnIndex == column1.Index ||
                columnIndex == column6.Index ||
                columnIndex == column11.Index ||
                columnIndex == column12.Index ||
                columnIndex == column18.Index ||
                columnIndex == column25.Index ||
                columnIndex == column23.Index ||
                columnIndex == column24.Index)
            {
                // keyPressAttached keeps the handler from being added a second time while numeric
                // cells keep getting edited. Otherwise each key press would run OnCellKeyPress
                // more than once.
                if (keyPressAttached)
                    return;

                e.Control.KeyPress += new KeyPressEventHandler(OnCellKeyPress);
                keyPressAttached = true;
                return;
            }

            if (columnIndex == column4.Index)
            {
                int rowIndex = dataGridView1.CurrentCell.RowIndex;
                // The last grid row has no segment behind it, so its time cell gets no item list.
                if (rowIndex >= modelTools.Segments.Count)
                    return;

                ComboBox combo = e.Control as ComboBox;
                if (combo == null)
                    return;

                List<string> times = new List<string>(ComboItemsB) { modelTools.Segments[rowIndex].TimeLabel };
                times.Sort(new Comparison<string>(CompareTime));

                bool seen = false;
                // If ComboItemsB already holds the segment's label, the sorted list has it twice.
                // The second copy is removed, so label A from both sources appears only once.
                for (int i = 0; i < times.Count; i++)
                {
                    if (times[i] == modelTools.Segments[rowIndex].TimeLabel)
                    {
                        if (seen)
                        {
                            times.RemoveAt(i);
                            break;
                        }
                        seen = true;
                    }
                }

                combo.Items.Clear();
                combo.Items.AddRange(times.ToArray());
                combo.SelectedItem = modelTools.Segments[rowIndex].TimeLabel;
                // DropDown lets the user type a label that is not in the list.
                // OnSegmentCellEndEdit keeps a typed label only if it parses as a DateTime.
                combo.DropDownStyle = ComboBoxStyle.DropDown;
                return;
            }

            e.Control.KeyPress -= new KeyPressEventHandler(OnCellKeyPress);
            keyPressAttached = false;
        }

        /// <summary>
        /// The Delete key removes the selected segment rows at once, without the confirmation used
        /// by ConfirmDelete.
        /// </summary>
        private void OnSegmentKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DeleteSelectedRows(sender, e);
        }

        private void OnIdleRefresh(object sender, EventArgs e)
        {
            // The refresh timer runs this once after the segment selection changed, so the loops
            // that set that selection finish before selectedRows is rebuilt here. canIdleRefresh
            // keeps this idle handler from running again while it is already updating the selections.
            refreshTimer.Stop();
            if (canIdleRefresh)
            {
                try
                {
                    canIdleRefresh = false;
                    CaptureSelectedIndices();
                    SelectRowsForCurrentSet();
                    UpdateSelectionInfo();
                    return;
                }
                catch
                {
                    // If the selection update throws, the part grid's selection is cleared
                    // instead. A failure while clearing is swallowed too, and the finally block
                    // still re-enables the handler.
                    try
                    {
                        ClearRowSelection(resultGrid);
                    }
                    catch { }
                    return;
                }
                finally
                {
                    canIdleRefresh = true;
                }
            }
        }
        
    }
}
