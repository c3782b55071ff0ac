/*
 * Handles the numbering side of the parts dialog: editing item counts, reordering grid rows by
 * right-button drag and drop, keeping three ordering combos consistent, and collecting model
 * objects to number them on background workers. The three combo handlers share filterSelections
 * and lastSelectedIndex; FindAvailableSlot finds which other combo holds the pair a combo is
 * switching to, and MoveSlot hands that combo the old value, so in the usual case each combo holds
 * a different pair. The two DoWork methods gather objects through CollectParts and order them,
 * either by direction keys or by snakes chosen in a dialog on a separate thread. They then pass
 * groups to AssignNumbers, which inserts rows after the last selected grid row. Drag state set on
 * mouse down (rowsToUpdate, dragBox, dragStartRow) is read by the mouse move and drop handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pelnovel;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using System.ComponentModel;
using System.Threading;

namespace BelriRen
{
    public partial class MainDialog : ApplicationFormBase
    {
        /// <summary>
        /// Sets ItemCount to val on the part at index, or, with the default -1, on every part whose
        /// row is selected, then rebuilds the rows and restores the scroll position and selection.
        /// Row indexes from selectedRows are used directly as indexes into modelTools.Parts, so
        /// grid order is taken to match that list.
        /// </summary>
        private void ApplyNumber(int val, int index = -1)
        {
            EndGridEdits();
            // initCellValueNeeded is false while the grid is being rewritten. A call made during that time
            // returns here, and the finally block does not run for it.
            if (!initCellValueNeeded) return;
            try
            {
                initCellValueNeeded = false;
                // UpdateSelectedRows refreshes selectedRows from resultGrid; firstSelected only
                // records whether any row was selected.
                UpdateSelectedRows(resultGrid);
                int firstSelected = -1;
                if (selectedRows.Count > 0)
                    firstSelected = selectedRows[0];
                if (index != -1)
                {
                    // If assigning val throws, 0 is stored instead. If that also throws, the outer
                    // catch ends the method and the finally block still sets the flag back.
                    try
                    {
                        modelTools.Parts[index].ItemCount = val;
                    }
                    catch
                    {
                        modelTools.Parts[index].ItemCount = 0;
                    }
                }
                else
                {
                    foreach (var i in selectedRows)
                    {
                        try
                        {
                            modelTools.Parts[i].ItemCount = val;
                        }
                        catch
                        {
                            modelTools.Parts[i].ItemCount = 0;
                        }
                    }
                }
                // The scroll position is read before RefreshRows. It is restored only when some
                // row was selected, together with the selection.
                int oldScrollPos = resultGrid.FirstDisplayedScrollingRowIndex;
                RefreshRows(true);
                if (firstSelected != -1)
                {
                    // The selection is rebuilt from selectedRows as captured before the refresh,
                    // so the same row indexes end up selected on the rewritten rows.
                    ClearRowSelection(resultGrid);
                    resultGrid.FirstDisplayedScrollingRowIndex = oldScrollPos;
                    foreach (var i in selectedRows)
                    {
                        resultGrid.Rows[i].Selected = true;
                    }
                }
            }
            catch
            {
                return;
            }
            finally
            {
                initCellValueNeeded = true;
            }
        }
        /// <summary>
        /// Moves the rows captured at mouse down around the drop row. Rows at or above it (index
        /// &lt;= dragEndRow) are moved first, highest first, to dragEndRow, dragEndRow - 1 and so
        /// on. Rows below it then go to consecutive indexes after that.
        /// </summary>
        private void HandlePartsDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Point clientPoint = resultGrid.PointToClient(new Point(
                e.X, e.Y));

            // HitTest gives -1 when the drop point is not on a row; the moves below are skipped
            // then.
            dragEndRow = resultGrid.HitTest(
                clientPoint.X, clientPoint.Y).RowIndex;

            if (e.Effect == DragDropEffects.Move && e.Data.GetDataPresent(typeof(DataGridViewRow)))
            {
                DataGridViewRow draggedRow =
                    e.Data.GetData(
                        typeof(DataGridViewRow)) as DataGridViewRow;

                List<int> before = new List<int>();
                List<int> after = new List<int>();

                // Example: rowsToUpdate 2, 5, 8 dropped on row 6. Sorting gives 2, 5, 8, and
                // before collects 2 and 5, stopping at 8. After the reverse, after collects 8 and
                // stops at 5. Reversing both leaves before as 5, 2 and after as 8.
                rowsToUpdate.Sort();
                foreach (int row in rowsToUpdate)
                {
                    if (row > dragEndRow)
                        break;
                    before.Add(row);
                }

                rowsToUpdate.Reverse();

                foreach (int row in rowsToUpdate)
                {
                    if (row <= dragEndRow)
                        break;
                    after.Add(row);
                }

                before.Reverse();
                after.Reverse();

                // rowsToUpdate is replaced by before even when the moves are skipped; the next
                // right-button press builds it again.
                rowsToUpdate = before;

                if (draggedRow.Index >= 0 && dragEndRow >= 0)
                {
                    // In the example, MovePart(5, 6) and then MovePart(2, 5) run.
                    for (int i = 0; i < rowsToUpdate.Count; i++)
                    {
                        modelTools.MovePart(rowsToUpdate[i], dragEndRow + i * -1);
                    }
                    // The start for the lower rows becomes dragEndRow + before.Count - 1, plus one
                    // more when before has at most one row. In the example 6 + 1 gives 7, so
                    // MovePart(8, 7) runs. The value is clamped at 0.
                    dragEndRow += before.Count - 1;
                    if (before.Count - 1 <= 0)
                        dragEndRow += 1;
                    if (dragEndRow < 0)
                        dragEndRow = 0;
                    rowsToUpdate = after;
                    for (int i = 0; i < rowsToUpdate.Count; i++)
                    {
                        modelTools.MovePart(rowsToUpdate[i], dragEndRow + i);
                    }
                    // isLoading is set to true before RefreshRows and is not reset here. The
                    // selection is then cleared on every row.
                    isLoading = true;
                    RefreshRows(true);
                    for (int i = 0; i < resultGrid.Rows.Count; i++)
                        resultGrid.Rows[i].Selected = false;
                }
            }
        }
        /// <summary>
        /// Every drag entering the grid is offered Move, which the drop handler requires.
        /// </summary>
        private void HandlePartsDragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// A right-button press prepares a possible drag. The row under the pointer is selected,
        /// rowsToUpdate takes the selected row indexes, and dragBox is centred on the press with
        /// the system drag size, so small movements do not start a drag.
        /// </summary>
        private void HandlePartsMouseDown(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                dragStartRow = resultGrid.HitTest(
                    e.X, e.Y).RowIndex;
                if (dragStartRow != -1)
                {
                    resultGrid.Rows[dragStartRow].Selected = true;
                }
                RefreshPartsGridGuarded();
                rowsToUpdate = new List<int>();
                UpdateSelectedRows(resultGrid);
                // The drop handler sorts rowsToUpdate again, so the order given here does not
                // decide the moves.
                selectedRows.Reverse();
                rowsToUpdate.AddRange(selectedRows);
                if (dragStartRow != -1)
                {
                    Size dragSize = SystemInformation.DragSize;

                    dragBox = new Rectangle(new Point(
                        e.X - (dragSize.Width / 2),
                        e.Y - (dragSize.Height / 2)), dragSize);
                }
                else
                    dragBox = Rectangle.Empty;
            }
        }
        /// <summary>
        /// A drag starts only while the right button is held, after a press on a row, once the
        /// pointer leaves dragBox. The row at dragStartRow is the drag data that the drop handler
        /// checks for.
        /// </summary>
        private void HandlePartsMouseMove(object sender,
            System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
                if (dragBox != Rectangle.Empty)
                    if (!dragBox.Contains(
                        e.X, e.Y))
                        resultGrid.DoDragDrop(
                            resultGrid.Rows[dragStartRow],
                            DragDropEffects.Move);
        }

        /// <summary>
        /// Each combo value belongs to a pair: 0 and 1, 2 and 3, or 4 and 5. The value 6 is a state
        /// held by all three combos together. Choosing a value in the pair the combo already holds
        /// only records it; choosing another pair swaps pairs with the combo that holds it.
        /// </summary>
        private void FirstSlotChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            int slot = -1;
            // While the first combo holds 6, any change here resets all three combos to 0, 2 and
            // 4, whatever value was picked. Each SelectedIndex assignment raises that combo's
            // handler before the matching filterSelections entry is written.
            if (filterSelections[0] == 6)
            {
                firstFilterCombo.SelectedIndex = 0;
                filterSelections[0] = 0;
                secondFilterCombo.SelectedIndex = 2;
                filterSelections[1] = 2;
                thirdFilterCombo.SelectedIndex = 4;
                filterSelections[2] = 4;
                return;
            }
            switch (combo.SelectedIndex)
            {
                // Indexes outside 0 to 6, such as -1, leave the state unchanged.
                default:
                    return;
                case 0:
                case 1:
                    if (filterSelections[0] == 0 || filterSelections[0] == 1)
                    {
                        filterSelections[0] = combo.SelectedIndex;
                        return;
                    }
                    // An odd value is reduced to the even base of its pair, which is the form
                    // FindAvailableSlot compares against; for example 3 searches for 2.
                    if (!IsEvenSlot(combo.SelectedIndex))
                        slot = FindAvailableSlot(
                            0, combo.SelectedIndex - 1);
                    else
                        slot = FindAvailableSlot(
                            0, combo.SelectedIndex);
                    // MoveSlot gives the combo it found this combo's old value, so the two swap
                    // pairs. filterSelections[0] is updated only afterwards, because MoveSlot reads
                    // it. For example, with 0, 2, 4, setting the first combo to 3 finds the second
                    // combo, which gets 0, giving 3, 0, 4.
                    MoveSlot(0, slot);
                    filterSelections[0] = combo.SelectedIndex;
                    return;
                case 2:
                case 3:
                    if (filterSelections[0] == 2 || filterSelections[0] == 3)
                    {
                        filterSelections[0] = combo.SelectedIndex;
                        return;
                    }
                    if (!IsEvenSlot(combo.SelectedIndex))
                        slot = FindAvailableSlot(
                            0, combo.SelectedIndex - 1);
                    else
                        slot = FindAvailableSlot(
                            0, combo.SelectedIndex);
                    MoveSlot(0, slot);
                    filterSelections[0] = combo.SelectedIndex;
                    return;
                case 4:
                case 5:
                    if (filterSelections[0] == 4 || filterSelections[0] == 5)
                    {
                        filterSelections[0] = combo.SelectedIndex;
                        return;
                    }
                    if (!IsEvenSlot(combo.SelectedIndex))
                        slot = FindAvailableSlot(
                            0, combo.SelectedIndex - 1);
                    else
                        slot = FindAvailableSlot(
                            0, combo.SelectedIndex);
                    MoveSlot(0, slot);
                    filterSelections[0] = combo.SelectedIndex;
                    return;
                case 6:
                    // Setting SelectedIndex raises the other combos' handlers while
                    // filterSelections[0] still holds the old value.
                    secondFilterCombo.SelectedIndex = 6;
                    thirdFilterCombo.SelectedIndex = 6;
                    filterSelections[0] = combo.SelectedIndex;
                    return;
            }
        }

        /// <summary>
        /// Applies the same pair logic as FirstSlotChanged, for the second combo and
        /// filterSelections[1]. The reset test reads filterSelections[0], since the 6 state is
        /// shared by all three combos.
        /// </summary>
        private void SecondSlotChanged(object sender, EventArgs e)
        {
            if (filterSelections[0] == 6)
            {
                firstFilterCombo.SelectedIndex = 0;
                filterSelections[0] = 0;
                secondFilterCombo.SelectedIndex = 2;
                filterSelections[1] = 2;
                thirdFilterCombo.SelectedIndex = 4;
                filterSelections[2] = 4;
                return;
            }
            #region переменные
            ComboBox combo = (ComboBox)sender;
            int slot = -1;
            #endregion
            switch (combo.SelectedIndex)
            {
                default:
                    return;
                case 0:
                case 1:
                    #region Сначала
                    if (filterSelections[1] == 0 || filterSelections[1] == 1)
                    {
                        filterSelections[1] = combo.SelectedIndex;
                        return;
                    }
                    else
                    {
                        if (!IsEvenSlot(combo.SelectedIndex))
                            slot = FindAvailableSlot(
                                1, combo.SelectedIndex - 1);
                        else
                            slot = FindAvailableSlot(
                                1, combo.SelectedIndex);
                        MoveSlot(1, slot);
                        filterSelections[1] = combo.SelectedIndex;
                        return;
                    }
                #endregion
                case 2:
                case 3:
                    #region Потом
                    if (filterSelections[1] == 2 || filterSelections[1] == 3)
                    {
                        filterSelections[1] = combo.SelectedIndex;
                        return;
                    }
                    else
                    {
                        if (!IsEvenSlot(combo.SelectedIndex))
                            slot = FindAvailableSlot(
                                1, combo.SelectedIndex - 1);
                        else
                            slot = FindAvailableSlot(
                                1, combo.SelectedIndex);
                        MoveSlot(1, slot);
                        filterSelections[1] = combo.SelectedIndex;
                        return;
                    }
                #endregion
                case 4:
                case 5:
                    #region Затем
                    if (filterSelections[1] == 4 || filterSelections[1] == 5)
                    {
                        filterSelections[1] = combo.SelectedIndex;
                        return;
                    }
                    else
                    {
                        if (!IsEvenSlot(combo.SelectedIndex))
                            slot = FindAvailableSlot(
                                1, combo.SelectedIndex - 1);
                        else
                            slot = FindAvailableSlot(
                                1, combo.SelectedIndex);
                        MoveSlot(1, slot);
                        filterSelections[1] = combo.SelectedIndex;
                        return;
                    }
                #endregion
                case 6:
                    #region Последний
                    // As in FirstSlotChanged, both other combos are set to 6 before this combo's
                    // own value is stored.
                    firstFilterCombo.SelectedIndex = 6;
                    thirdFilterCombo.SelectedIndex = 6;
                    filterSelections[1] = combo.SelectedIndex;
                    return;
                    #endregion
            }
        }
        /// <summary>
        /// Handles the third combo with the same pairs and the 6 state, plus 7, a custom choice.
        /// The cases break instead of returning, so every path reaches the common tail, where
        /// MoveSlot runs and the value is stored.
        /// </summary>
        private void ThirdSlotChanged(object sender, EventArgs e)
        {
            #region переменные
            ComboBox combo = (ComboBox)sender;
            int slot = -1;
            #endregion
            if (filterSelections[0] == 6)
            {
                firstFilterCombo.SelectedIndex = 0;
                filterSelections[0] = 0;
                secondFilterCombo.SelectedIndex = 2;
                filterSelections[1] = 2;
                thirdFilterCombo.SelectedIndex = 4;
                filterSelections[2] = 4;
                return;
            }
            switch (combo.SelectedIndex)
            {
                case 0:
                case 1:
                    #region Сначала
                    if (filterSelections[2] == 0 || filterSelections[2] == 1)
                        filterSelections[2] = combo.SelectedIndex;
                    else if (!IsEvenSlot(combo.SelectedIndex))
                        slot = FindAvailableSlot(
                            2, combo.SelectedIndex - 1);
                    else
                        slot = FindAvailableSlot(
                            2, combo.SelectedIndex);
                    break;
                #endregion
                case 2:
                case 3:
                    #region Потом
                    if (filterSelections[2] == 2 || filterSelections[2] == 3)
                        filterSelections[2] = combo.SelectedIndex;
                    else if (!IsEvenSlot(combo.SelectedIndex))
                        slot = FindAvailableSlot(
                            2, combo.SelectedIndex - 1);
                    else
                        slot = FindAvailableSlot(
                            2, combo.SelectedIndex);
                    break;
                #endregion
                case 4:
                case 5:
                    #region Затем
                    if (filterSelections[2] == 4 || filterSelections[2] == 5)
                        filterSelections[2] = combo.SelectedIndex;
                    else if (!IsEvenSlot(combo.SelectedIndex))
                        slot = FindAvailableSlot(
                            2, combo.SelectedIndex - 1);
                    else
                        slot = FindAvailableSlot(
                            2, combo.SelectedIndex);
                    break;
                #endregion
                case 6:
                    #region Последний
                    firstFilterCombo.SelectedIndex = 6;
                    secondFilterCombo.SelectedIndex = 6;
                    filterSelections[2] = combo.SelectedIndex;
                    break;
                #endregion
                case 7:
                    #region По пользовательски
                    // Selecting 7 keeps the third combo's previous value in lastSelectedIndex, so
                    // that pair stays reserved while this combo shows 7. FindAvailableSlot and
                    // MoveSlot trade that reserved pair with the other combos.
                    lastSelectedIndex = filterSelections[2];
                    filterSelections[2] = combo.SelectedIndex;
                    break;
                    #endregion
            }
            // lastSelectedIndex is dropped whenever no swap partner was found and the value is not
            // 7. Example: with 4, 2, 7 and lastSelectedIndex 0, picking 0 here finds no combo
            // holding pair 0, so lastSelectedIndex becomes -1 and the combos read 4, 2, 0.
            if (slot == -1 && combo.SelectedIndex != 7)
                lastSelectedIndex = -1;
            // MoveSlot does nothing when slot is -1.
            MoveSlot(2, slot);
            filterSelections[2] = combo.SelectedIndex;
        }
        /// <summary>
        /// Returns the index of another combo whose value, reduced to its even base, equals value,
        /// an even base. It checks combos 0, 1 and 2 in order, skips combobox itself, and returns
        /// -1 when none matches. Example: with 0, 3, 4, FindAvailableSlot(0, 2) gives 1, since 3
        /// reduces to 2.
        /// </summary>
        private int FindAvailableSlot(
            int combobox, int value)
        {
            if (combobox != 0)
            {
                int first = filterSelections[0];
                if (!IsEvenSlot(first))
                    first -= 1;
                if (value == first)
                    return 0;
            }
            if (combobox != 1)
            {
                int second = filterSelections[1];
                if (!IsEvenSlot(second))
                    second -= 1;
                if (value == second)
                    return 1;
            }
            if (combobox != 2)
            {
                int third = filterSelections[2];
                if (!IsEvenSlot(third))
                    third -= 1;
                if (value == third)
                    return 2;
            }
            // When lastSelectedIndex is set, the reserved pair also counts. If it matches,
            // lastSelectedIndex takes combobox's current value, so the reserved pair and the
            // caller's pair trade places, and -1 is still returned. Example: with 0, 2, 7 and
            // lastSelectedIndex 4, the first combo picks 4, lastSelectedIndex becomes 0 and the
            // combos read 4, 2, 7.
            if (lastSelectedIndex != -1)
            {
                int last = lastSelectedIndex;
                if (!IsEvenSlot(last))
                    last -= 1;
                if (value == last)
                    lastSelectedIndex = filterSelections[combobox];
            }
            return -1;
        }
        private bool IsEvenSlot(int value)
        {
            return value % 2 == 0;
        }
        /// <summary>
        /// Gives the combo at index val the current value of combo combobox, which the caller has
        /// not yet overwritten, and sets that combo's SelectedIndex, raising its handler. Any val
        /// other than 0, 1 or 2 changes nothing.
        /// </summary>
        private void MoveSlot(
            int combobox, int val)
        {
            // When the third combo leaves 7 for a pair held elsewhere, the reserved pair in
            // lastSelectedIndex is what gets handed over. Example: with 4, 2, 7 and
            // lastSelectedIndex 0, picking 2 in the third combo finds combo 1. filterSelections[2]
            // becomes 0, the second combo is set to 0, and the caller then stores 2, giving 4, 0,
            // 2.
            if (combobox == 2 && lastSelectedIndex != -1 && val != -1)
            {
                filterSelections[combobox] = lastSelectedIndex;
                lastSelectedIndex = -1;
            }

            if (val == 0)
            {
                filterSelections[0] = filterSelections[combobox];
                firstFilterCombo.SelectedIndex = filterSelections[combobox];
            }
            else if (val == 1)
            {
                filterSelections[1] = filterSelections[combobox];
                secondFilterCombo.SelectedIndex = filterSelections[combobox];
            }
            else if (val == 2)
            {
                filterSelections[2] = filterSelections[combobox];
                thirdFilterCombo.SelectedIndex = filterSelections[combobox];
            }
        }

        /// <summary>
        /// Runs on a worker thread and adds each position of each group, in order, as a new grid
        /// row through modelTools.AddPart, numbering from start with step. Rows go after the last
        /// selected row, or after the last row when none is selected. rowIndex is incremented
        /// before each AddPart, which may change it through ref. Example: ten rows and no selection
        /// give rowIndex 9, so the first part is passed 10.
        /// </summary>
        private void AssignNumbers(
            List<List<PartPosition>> groups,
            BackgroundWorker worker,
            DoWorkEventArgs args,
            ref int progress)
        {
            int start = GetAttributeValue<int>(startTextBox);
            int step = GetAttributeValue<int>(stepTextBox);
            // A step below 1, including 0 or a negative entry, is raised to 1.
            if (step < 1)
                step = 1;
            int rowIndex = 0;
            // This runs on the worker; the grid is read on the form's thread.
            Invoke(new MethodInvoker(delegate
            {
                UpdateSelectedRows(resultGrid);
                if (resultGrid.SelectedRows.Count > 0)
                    rowIndex = selectedRows[selectedRows.Count - 1];
                else if (resultGrid.SelectedRows.Count == 0)
                    rowIndex = resultGrid.RowCount - 1;
            }));

            List<PartRecord> added = new List<PartRecord>();
            foreach (List<PartPosition> group in groups)
            {
                for (int i = 0; i < group.Count; i++)
                {
                    // On cancellation the method returns at once; parts already added stay, and
                    // the weight label is not updated.
                    if (worker.CancellationPending)
                    {
                        args.Cancel = true;
                        return;
                    }
                    rowIndex++;
                    PartRecord record = modelTools.AddPart(
                        group[i].partObject, start, step, ref rowIndex,
                        includeChildren, controlBinder);
                    if (record != null)
                        added.Add(record);
                    // progress is passed by ref from the collection phase, so the count keeps
                    // rising across both phases.
                    worker.ReportProgress(progress++);
                }
            }
            // The label shows the summed weight of the records added in this run only.
            Invoke(new MethodInvoker(delegate
            {
                countStatusLabel.Text = modelTools.SumWeightOf(added).ToString() +
                    ResourceLookup.LookupString(12118);
            }));
        }

        /// <summary>
        /// Worker body for numbering the objects currently selected in the model. It collects parts
        /// and assemblies, sorts them once by the direction keys and numbers them as one group.
        /// e.Argument must be the MainDialog, which is used to set the progress maximum on the
        /// form's thread.
        /// </summary>
        private void RunSelectedSequence(object sender, DoWorkEventArgs e)
        {
            List<PartPosition> positions =
                new List<PartPosition>();
            // Эта переменная нам потребуется чтобы измерить сколько все таки деталей отсортировали
            int progress = 1;
            ModelObjectEnumerator enumerator =
                new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();

            enumerator.SelectInstances = false;

            // The maximum starts at the number of selected objects and is then raised by
            // positions.Count for the numbering pass.
            int amount = enumerator.GetSize();

            ((MainDialog)e.
                Argument).Invoke(SetProgressDelegate, new object[] { amount });

            // MatchedIndexes is cleared before collection; OnSelectedWorkCompleted refreshes the
            // grid from what it holds afterwards.
            modelTools.MatchedIndexes.Clear();

            CollectParts(
                enumerator,
                calcWorker,
                e,
                ref positions,
                ref progress,
                ref amount,
                true,
                true);

            ((MainDialog)e.
                Argument).Invoke(SetProgressDelegate, new object[] { amount + positions.Count });

            // The direction keys are assigned to a static on PartPosition, which
            // CompareByDirections reads during the sort below.
            PartPosition.selectedDirection = filterIndices;

            // With the third combo on 7, its direction entry is set to -1 and the reserved pair,
            // as an even base, is appended as a fourth key; lastSelectedIndex 5, for example,
            // appends 4.
            if (lastSelectedIndex != -1)
            {
                int last = lastSelectedIndex;
                if (!IsEvenSlot(last))
                    last -= 1;
                PartPosition.selectedDirection[2] = -1;
                PartPosition.selectedDirection.Add(last);
            }

            // All positions form a single group, so AssignNumbers numbers them in this sorted
            // order.
            positions.Sort(PartPosition.CompareByDirections);
            List<List<PartPosition>> groups = new List<List<PartPosition>>();
            groups.Add(positions);
            AssignNumbers(groups, calcWorker, e, ref progress);

            e.Result = ResourceLookup.LookupString(12104);
        }
        private void ReportSelectedProgress(object sender, ProgressChangedEventArgs e)
        {
            addingParts.Report(e.ProgressPercentage);
        }
        /// <summary>
        /// BackgroundWorker raises this whether the work finished, was cancelled or failed; the
        /// grid is refreshed from the indexes in MatchedIndexes.
        /// </summary>
        private void OnSelectedWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RefreshRowsWithRepetitions(modelTools.MatchedIndexes);
            addingParts.Hide();
        }
        /// <summary>
        /// Worker body for numbering along snakes. It works on the current model selection, or,
        /// after OK on a warning, on every model object as filtered by the two radio buttons. A
        /// dialog runs on its own thread while objects are collected; once it closes, positions are
        /// split by snake, ordered and numbered one snake after another.
        /// </summary>
        private void RunAllSequence(object sender, DoWorkEventArgs e)
        {
            List<PartPosition> positions =
                new List<PartPosition>();
            // Эта переменная нам потребуется чтобы измерить сколько все таки деталей отсортировали
            int progress = 1;
            ModelObjectEnumerator enumerator =
                new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();

            enumerator.SelectInstances = false;

            // Amount - это сумма всех деталей в нашей выборке этой операции
            int amount = enumerator.GetSize();

            bool includeParts = true;
            bool includeAssemblies = true;

            // When nothing is selected the user can cancel. With OK, radioButton1 and radioButton2
            // decide whether parts and assemblies are collected from all model objects.
            if (amount < 1)
            {
                if (MessageBox.Show(
                    localization.GetText(ResourceLookup.LookupString(12111)),
                        Text, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning) == DialogResult.Cancel)
                    return;

                includeParts = radioButton1.Checked;
                includeAssemblies = radioButton2.Checked;

                enumerator = model.GetModelObjectSelector().GetAllObjects();

                amount = enumerator.GetSize();

                if (amount < 1)
                {
                    return;
                }
            }

            // The dialog thread starts before collection, so snakes can be chosen while
            // CollectParts runs. The thread is kept in PartsPickerThreads.
            Thread pickerThread = new Thread(() =>
                ShowPrimaryDialog());
            PartsPickerThreads.Add(pickerThread);
            pickerThread.Start();

            ((MainDialog)e.
                Argument).Invoke(SetProgressDelegate, new object[] { amount });

            modelTools.MatchedIndexes.Clear();

            CollectParts(
                enumerator,
                partWorker,
                e,
                ref positions,
                ref progress,
                ref amount,
                includeParts,
                includeAssemblies);

            // Returning here does not wait for the dialog thread.
            if (positions.Count < 1)
                return;


            ((MainDialog)e.
                Argument).Invoke(SetProgressDelegate, new object[] { amount + positions.Count });

            // Polls every 100 ms until the dialog thread ends, so SnakesForSelecting is read only
            // after that.
            while (pickerThread.IsAlive)
            {
                Thread.Sleep(100);
            }

            // If no snake was chosen, nothing is numbered.
            if (SnakesForSelecting.Count <= 0)
                return;

            ((MainDialog)e.
                Argument).Invoke(SetProgressDelegate,
                new object[]
                {
                    amount + positions.Count * SnakesForSelecting.Count
                });

            // The code below reads numberOfSnake and distanceOfSnake on each position after
            // ComputeSnakes.
            ComputeSnakes(
                positions,
                SnakesForSelecting,
                partWorker,
                ref progress,
                e);


            ((MainDialog)e.
                Argument).Invoke(SetProgressDelegate, new object[] { amount + positions.Count });

            // Builds one list per entry in SnakesForSelecting. numberOfSnake is used directly as
            // an index into this list, so every position must carry a value from 0 to the snake
            // count minus 1.
            List<List<PartPosition>> snakes = new List<List<PartPosition>>();

            foreach (var snake in SnakesForSelecting.Values)
            {
                snakes.Add(new List<PartPosition>());
            }

            foreach (var position in positions)
            {
                snakes[position.numberOfSnake].Add(position);
            }

            foreach (var snakeParts in snakes)
            {
                snakeParts.Sort(
                    PartPosition.CompareSnake);
            }

            // One forward pass swaps neighbours with equal distanceOfSnake when
            // HasMoreIntersections returns false. Because i then moves on to the swapped element,
            // an element can move several places: A, B and C, all equal with every test false,
            // give B, A, C and then B, C, A.
            foreach (var snakeParts in snakes)
            {
                for (int i = 0; i < snakeParts.Count; i++)
                {
                    int k = i + 1;
                    if (k >= snakeParts.Count)
                        break;
                    if (Compare.EQ(snakeParts[i].distanceOfSnake,
                        snakeParts[k].distanceOfSnake))
                        if (!HasMoreIntersections(snakeParts[i], snakeParts[k]))
                        {
                            PartPosition swap =
                                snakeParts[i];
                            snakeParts[i] = snakeParts[k];
                            snakeParts[k] = swap;
                        }
                }
            }

            // Snake helper parts of non-Part positions are deleted before numbering; the positions
            // themselves stay in the snake lists.
            ClearSnakedParts(positions);

            // Each snake list is one group, so numbering runs through snake 0 first, then snake 1,
            // and so on.
            AssignNumbers(snakes, partWorker, e, ref progress);
        }
        private void ReportAllProgress(object sender, ProgressChangedEventArgs e)
        {
            addingParts.Report(e.ProgressPercentage);
        }
        private void OnAllWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RefreshRowsWithRepetitions(modelTools.MatchedIndexes);
            addingParts.Hide();
        }

        /// <summary>
        /// Turns enumerated model objects into PartPosition entries carrying the prefix from
        /// textBox7. Types are matched exactly, so an object whose runtime type only derives from a
        /// listed type is not taken. Component children are gathered during the loop and added
        /// after it.
        /// </summary>
        private void CollectParts(
            ModelObjectEnumerator objects,
            BackgroundWorker worker,
            DoWorkEventArgs args,
            ref List<PartPosition> positions,
            ref int progress,
            ref int amount,
            bool includeParts = true,
            bool includeAssemblies = true)
        {
            #region Parts loop
            string prefix = textBox7.Text;
            List<List<ModelObject>> componentChildren = new List<List<ModelObject>>();
            while (objects.MoveNext())
            {
                try
                {
                    // On cancellation the method returns before the child and type-filter steps.
                    if (worker.CancellationPending)
                    {
                        args.Cancel = true;
                        return;
                    }

                    if (objects.Current == null)
                        continue;

                    Type type = objects.Current.GetType();

                    if (includeParts)
                    {
                        if (type == typeof(Beam) || type == typeof(ContourPlate) ||
                            type == typeof(PolyBeam) || type == typeof(Part) ||
                            type == typeof(ReferenceModel) || type == typeof(ReferenceModelObject) ||
                            type == typeof(Reinforcement) || type == typeof(RebarGroup) ||
                            type == typeof(RebarMesh) || type == typeof(SingleRebar) ||
                            type == typeof(Brep))
                        {
                            objects.Current.Select();
                            positions.Add(new PartPosition(objects.Current, prefix));
                        }
                        else if (type == typeof(Tekla.Structures.Model.Component))
                        {
                            objects.Current.Select();
                            componentChildren.Add(GetFilteredChildren(
                                (Tekla.Structures.Model.Component)objects.Current));
                        }
                        else if (type == typeof(PourObject))
                        {
                            objects.Current.Select();
                            positions.Add(new PartPosition(objects.Current, prefix));
                        }
                    }

                    if (includeAssemblies && type == typeof(Assembly))
                    {
                        objects.Current.Select();
                        positions.Add(new PartPosition(objects.Current, prefix));
                    }

                    // Progress rises for every enumerated object, kept or not. An object whose
                    // handling throws is skipped without a progress report.
                    worker.ReportProgress(progress++);
                }
                catch
                {
                }

            }
            #endregion

            // A child is dropped if a position with the same Identifier.ID already exists. Each
            // component's remaining children are appended before the next component is checked, so
            // a part found under two components is added once.
            foreach (List<ModelObject> children in componentChildren)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    foreach (PartPosition position in positions)
                    {
                        if (position.partObject.Identifier.ID == children[i].Identifier.ID)
                        {
                            children.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
                for (int i = 0; i < children.Count; i++)
                {
                    positions.Add(new PartPosition(children[i], prefix));
                }
            }

            // FilterPartPositions receives progress and amount by ref, so it can change the
            // progress totals as well as the list.
            if (typeFilter != TypeFilters.None)
            {
                FilterPartPositions(
                    ref positions, ref progress, ref amount, worker);
            }
        }

        /// <summary>
        /// Deletes the snakedPart of each position whose object is not a Part, such as an Assembly,
        /// but only where numberOfSnake is -1. If Delete throws, the reference is still cleared.
        /// </summary>
        private void DeleteSnakedParts(List<PartPosition> positions)
        {
            foreach (PartPosition position in positions)
            {
                Part part = position.partObject as Part;
                try
                {
                    if (part == null && position.snakedPart != null &&
                        position.numberOfSnake == -1)
                    {
                        position.snakedPart.Delete();
                        position.snakedPart = null;
                    }
                }
                catch
                {
                    position.snakedPart = null;
                }
            }
        }

        /// <summary>
        /// Works like DeleteSnakedParts without the numberOfSnake test, so every non-Part position
        /// loses its snakedPart. The reference is set to null even when Delete throws, so a later
        /// call does not try again.
        /// </summary>
        private void ClearSnakedParts(List<PartPosition> positions)
        {
            foreach (PartPosition position in positions)
            {
                Part part = position.partObject as Part;
                try
                {
                    if (part == null && position.snakedPart != null)
                    {
                        position.snakedPart.Delete();
                        position.snakedPart = null;
                    }
                }
                catch
                {
                    position.snakedPart = null;
                }
            }
        }
    }
}
