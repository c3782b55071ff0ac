/*
 * Builds a weld revision report as an Excel workbook, saves it to the path it is given, and
 * records per-weld summary texts in reportSections. It writes a header block first: dates, the
 * model name, and the first two words of the selected item in each list box. Then come up to three
 * sections, changed, new and deleted welds, each written only when its checkbox is ticked and its
 * collection is not empty. Every section walks activeColumns in order and reads values from a
 * weld's list through a separate cursor, because a column can use no value, one, three or six.
 * Changed welds come in pairs of lists, written as two rows with differing cells in bold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using CellStyle = ExcelSheetWriter.CellStyle;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Preconditions: both list boxes need a selected item with at least two space-separated
        /// words, and changedWelds must hold an even number of entries, since the second list of
        /// each pair is read at index i + 1. The method changes its inputs: every changed and new
        /// weld list loses its last element here. A second export over the same collections would
        /// therefore drop one more value from each list and shift every later index.
        /// </summary>
        private void ExportReport(string saveFileName)
        {
            // The parser is used only through FormatRoundedValue, to format the two length columns
            // with weldHeader's length_AboveUnit and length_AboveDec settings.
            RevisionReportParser parser = new RevisionReportParser(this);

            // reportSections is replaced rather than cleared, so anything still holding the
            // previous list keeps the old contents. It is filled only at the very end, after the
            // save attempt.
            reportSections = new ArrayList();
            List<string> changedStringHeaders = new List<string>();
            List<string> newStringHeaders = new List<string>();
            // rowSummary is shared by all rows of the changed and new sections. It is reset only
            // when the row reaches the column matching token 45918 or 41724; every other column
            // appends to it. If activeColumns has neither column, each summary carries all earlier
            // rows' text forward.
            string rowSummary = string.Empty;
            // The writer works as a cursor: WriteCell fills the current cell, NextColumn skips one
            // cell, and NextRow starts the next row. Every layout decision below is made by
            // calling these in a fixed order.
            ExcelSheetWriter writer = new ExcelSheetWriter();
            // Author and title are set from the same string table entry.
            writer.Workbook.Author = StringTable.Decode(20100);
            writer.Workbook.Title = StringTable.Decode(20100);
            writer.Worksheet.Name = csLocalization.GetText("revisionWorksheetSheetName");
            // The two NextRow calls leave the top two rows of the sheet empty before the header
            // block.
            writer.NextRow();
            writer.NextRow();
            writer.WriteCell(csLocalization.GetText("headerCustomFunctionRevisionNumber"));
            // Six skips here and five on the next row, which already has two cells, both put the
            // date title in the eighth column. The first date title and the second date title
            // therefore sit one above the other.
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.WriteCell(csLocalization.GetText("headerRevisionDateTitle"));
            // Writes only the date part of the current time, formatted with a pattern taken from
            // the string table.
            writer.WriteCell(DateTime.Now.Date.ToString(StringTable.Decode(19297)));
            writer.NextRow();
            // The label key itself comes from the string table. The same suffix is appended to the
            // two inspector labels below.
            writer.WriteCell(csLocalization.GetText(StringTable.Decode(19316)) + StringTable.Decode(19592));
            // Keeps only the text before the first dot of the model name, so "a.b.c" becomes "a".
            // A name without a dot is written whole.
            writer.WriteCell(model.GetInfo().ModelName.Split('.')[0]);
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.NextColumn();
            writer.WriteCell(csLocalization.GetText("headerRevisionLastChangeTitle"));
            // The fixed pattern gives the full month name, the day without a leading zero, a
            // literal period and space, then the four-digit year.
            writer.WriteCell(DateTime.Now.ToString("MMMM d'. 'yyyy"));
            writer.NextRow();

            // The selected item's text is split on single spaces, and only parts 0 and 1 are used.
            // An item with a single word throws IndexOutOfRangeException when part 1 is read
            // below. Any words after the second are dropped, and two adjacent spaces produce an
            // empty part.
            string[] rightItemParts = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
            string[] leftItemParts = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
            // Writes the new-inspector label, then a blank row, then the delete-inspector label.
            // The two name rows follow.
            writer.WriteCell(csLocalization.GetText("headerNewInspector") + StringTable.Decode(19592));
            writer.NextRow();
            writer.NextRow();
            writer.WriteCell(csLocalization.GetText("headerDeleteInspector") + StringTable.Decode(19592));
            writer.NextRow();
            // On the surname row, the right list box's first two words go after one empty column.
            // The left list box's words go on the mark row the same way.
            writer.WriteCell(csLocalization.GetText("headerInspectorSurname"));
            writer.NextColumn();
            writer.WriteCell(rightItemParts[0].ToString());
            writer.WriteCell(rightItemParts[1].ToString());
            writer.NextRow();
            writer.WriteCell(csLocalization.GetText("headerInspectorMark"));
            writer.NextColumn();
            writer.WriteCell(leftItemParts[0].ToString());
            writer.WriteCell(leftItemParts[1].ToString());
            writer.NextRow();
            writer.NextRow();


            // The changed section is written only when its checkbox is ticked and changedWelds
            // holds at least one pair.
            if (changedCheckBox.Checked && changedWelds.Count > 0)
            {
                writer.WriteCell(csLocalization.GetText("revisionDialog_Changed_Welds_Title"));
                writer.NextRow();
                // ReportAttributeErrors receives the same writer, so its output lands between the
                // section title and the weld rows.
                ReportAttributeErrors(writer);
                writer.NextRow();
                // Steps by two because each changed weld is a pair of lists. With an odd count,
                // the last pass reads past the end and the ArrayList indexer throws
                // ArgumentOutOfRangeException.
                for (int resCollection = 0; resCollection < changedWelds.Count; resCollection += 2)
                {
                    // The as cast gives null for an entry that is not an ArrayList, and RemoveAt
                    // on the next line then throws NullReferenceException.
                    ArrayList list = changedWelds[resCollection] as ArrayList;
                    ArrayList list1 = changedWelds[resCollection + 1] as ArrayList;
                    // Both lists of the pair lose their last element, so that element is never
                    // compared or written.
                    list.RemoveAt(list.Count - 1);
                    list1.RemoveAt(list1.Count - 1);
                    // The value cursor starts at 1 unless skipTokens contains token 41724; only
                    // then does it start at 0. So by default the first value of each list is not
                    // read.
                    int toInsert = 0;
                    if (!skipTokens.Contains(StringTable.Decode(41724)))
                    {
                        toInsert = 1;
                    }
                    // There are two cursors here. fromCollection indexes activeColumns, and
                    // toInsert indexes the value lists. Both advance together, but some branches
                    // shift toInsert further. Example: starting at 1 with columns 45918, 18925, X,
                    // the first column reads slot 1. The second reads no slot, because its
                    // decrement cancels the loop's increment. X then reads slot 2.
                    for (int fromCollection = 0; fromCollection < activeColumns.Count; toInsert++, fromCollection++)
                    {
                        string currentHeader = activeColumns[fromCollection];

                        // The first row of a pair writes values from the first list. A cell is
                        // bold when the two lists differ at that slot, and the second row compares
                        // the same slots, so a difference is bold in both rows.
                        if (currentHeader == StringTable.Decode(45918))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(41724))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(18925))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(csLocalization.GetText("headerInspectorSurname"), CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(csLocalization.GetText("headerInspectorSurname"), CellStyle.AlignLeft, CellStyle.Bold);
                            }
                            toInsert--;
                        }
                        else if (currentHeader == StringTable.Decode(41641))
                        {
                            // The displayed text defaults to one localized entry and switches to
                            // the workshop entry when the second list's value, upper-cased, equals
                            // token 6782. Because the test reads list1, both rows of the pair show
                            // the same text; only the bold marking follows the comparison.
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (list1[toInsert].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(41661))
                        {
                            // Same text selection as the previous column, applied to the column
                            // for token 41661.
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (list1[toInsert].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(41974))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                // Both length columns format with the same unit and decimal
                                // settings from weldHeader. The raw strings are compared
                                // unformatted, so values that differ only beyond the rounding
                                // still turn bold.
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(41979))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(41864))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(41887))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(42170))
                        {
                            // This grouped column spans six slots, toInsert to toInsert + 5. In
                            // the first row it only skips one cell. Adding 5 here plus the loop's
                            // increment moves the cursor six slots: from 4, the next column reads
                            // slot 10. Both lists must reach the last slot of the group, or the
                            // comparison throws.
                            if (list[toInsert].ToString() == list1[toInsert].ToString() && list[toInsert + 1].ToString() == list1[toInsert + 1].ToString() && list[toInsert + 2].ToString() == list1[toInsert + 2].ToString() && list[toInsert + 3].ToString() == list1[toInsert + 3].ToString() && list[toInsert + 4].ToString() == list1[toInsert + 4].ToString() && list[toInsert + 5].ToString() == list1[toInsert + 5].ToString())
                            {
                                writer.NextColumn();
                                toInsert += 5;
                            }
                            else
                            {
                                writer.NextColumn();
                                toInsert += 5;
                            }
                        }
                        else if (currentHeader == StringTable.Decode(42326))
                        {
                            // This grouped column spans three slots. Adding 2 plus the loop's
                            // increment moves the cursor three slots, and the first row again only
                            // skips one cell.
                            if (list[toInsert].ToString() == list1[toInsert].ToString() && list[toInsert + 1].ToString() == list1[toInsert + 1].ToString() && list[toInsert + 2].ToString() == list1[toInsert + 2].ToString())
                            {
                                writer.NextColumn();
                                toInsert += 2;
                            }
                            else
                            {
                                writer.NextColumn();
                                toInsert += 2;
                            }
                        }
                        else if (currentHeader == StringTable.Decode(45941))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                        }
                        else
                        {
                            // Any column without its own branch is written left-aligned and uses
                            // exactly one slot.
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(list[toInsert].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                            }
                        }
                    }
                    writer.NextRow();
                    // The cursor is reset with the same offset rule, so the second row reads the
                    // same slots as the first row and the comparisons match cell for cell.
                    toInsert = 0;
                    if (!skipTokens.Contains(StringTable.Decode(41724)))
                    {
                        toInsert = 1;
                    }
                    // The second row writes values from the second list and also builds the row's
                    // summary text, one separator-terminated part per column.
                    for (int columnIndex = 0; columnIndex < activeColumns.Count; toInsert++, columnIndex++)
                    {
                        string currentHeader = activeColumns[columnIndex];

                        if (currentHeader == StringTable.Decode(45918))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                            }
                            // The summary restarts at this column as a label, a separator and the
                            // value. If both this column and the 41724 column are active, the one
                            // later in activeColumns discards the text of the earlier one.
                            rowSummary = csLocalization.GetText("fieldAttributesGroupBox") + StringTable.Decode(19374);
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41724))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                            rowSummary = csLocalization.GetText("currentFieldGroupBox") + StringTable.Decode(19374);
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(18925))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                // Writes the mark label under the surname label from the first
                                // row, adds nothing to the summary, and uses no slot.
                                writer.WriteCell(csLocalization.GetText("headerInspectorMark"), CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(csLocalization.GetText("headerInspectorMark"), CellStyle.AlignLeft, CellStyle.Bold);
                            }
                            toInsert--;
                        }
                        else if (currentHeader == StringTable.Decode(41641))
                        {
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (list1[toInsert].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                            }
                            // The summary receives the display text, not the raw value.
                            rowSummary = rowSummary + weldTypeText + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41661))
                        {
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (list1[toInsert].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                            }
                            // Unlike the previous column, the summary here receives the raw list1
                            // value instead of the display text written to the cell.
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41974))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list1[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list1[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                            // The same FormatRoundedValue call runs again, so the summary shows
                            // exactly what the cell shows.
                            rowSummary = rowSummary + parser.FormatRoundedValue(weldHeader.length_AboveUnit, list1[toInsert].ToString(), weldHeader.length_AboveDec).ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41979))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list1[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, list1[toInsert].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                            rowSummary = rowSummary + parser.FormatRoundedValue(weldHeader.length_AboveUnit, list1[toInsert].ToString(), weldHeader.length_AboveDec).ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41864))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41887))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(42170))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString() && list[toInsert + 1].ToString() == list1[toInsert + 1].ToString() && list[toInsert + 2].ToString() == list1[toInsert + 2].ToString() && list[toInsert + 3].ToString() == list1[toInsert + 3].ToString() && list[toInsert + 4].ToString() == list1[toInsert + 4].ToString() && list[toInsert + 5].ToString() == list1[toInsert + 5].ToString())
                            {
                                // The grouped cell carries no value. It reports one localized text
                                // when all six slot pairs match, and the workshop text in bold
                                // when any one differs. The summary takes the same text.
                                writer.WriteCell(csLocalization.GetText("weldFieldTypeComboBox"));
                                toInsert += 5;
                                rowSummary = rowSummary + csLocalization.GetText("weldFieldTypeComboBox") + StringTable.Decode(7748);
                            }
                            else
                            {
                                writer.WriteCell(csLocalization.GetText("comboBoxItemWorkshopWeld"), CellStyle.AlignLeft, CellStyle.Bold);
                                toInsert += 5;
                                rowSummary = rowSummary + csLocalization.GetText("comboBoxItemWorkshopWeld") + StringTable.Decode(7748);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(42326))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString() && list[toInsert + 1].ToString() == list1[toInsert + 1].ToString() && list[toInsert + 2].ToString() == list1[toInsert + 2].ToString())
                            {
                                // Same rule as the six-slot group, over three slot pairs.
                                writer.WriteCell(csLocalization.GetText("weldFieldTypeComboBox"));
                                toInsert += 2;
                                rowSummary = rowSummary + csLocalization.GetText("weldFieldTypeComboBox") + StringTable.Decode(7748);
                            }
                            else
                            {
                                writer.WriteCell(csLocalization.GetText("comboBoxItemWorkshopWeld"), CellStyle.AlignLeft, CellStyle.Bold);
                                toInsert += 2;
                                rowSummary = rowSummary + csLocalization.GetText("comboBoxItemWorkshopWeld") + StringTable.Decode(7748);
                            }
                        }
                        else if (currentHeader == StringTable.Decode(45941))
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight);
                            }
                            else
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            }
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                        else
                        {
                            if (list[toInsert].ToString() == list1[toInsert].ToString())
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignLeft);
                            }
                            else
                            {
                                writer.WriteCell(list1[toInsert].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                            }
                            rowSummary = rowSummary + list1[toInsert].ToString() + StringTable.Decode(7748);
                        }
                    }
                    // One summary is added per pair of lists, not per list. The changed summaries
                    // therefore line up one-to-one with the pairs.
                    writer.NextRow();
                    changedStringHeaders.Add(rowSummary);
                }
            }
            // The extra blank row depends only on the changed checkbox. If that box is ticked but
            // changedWelds is empty, a blank row still appears before this title.
            if (newCheckBox.Checked && newWelds.Count > 0)
            {
                if (changedCheckBox.Checked)
                {
                    writer.NextRow();
                }
                writer.WriteCell(csLocalization.GetText("revisionDialog_New_Weld_Title"));
                writer.NextRow();
                ReportAttributeErrors(writer);
                writer.NextRow();
                // Each entry is a single weld list, written as one row with every cell in bold.
                for (int resCollection = 0; resCollection < newWelds.Count; resCollection++)
                {
                    ArrayList unsortedWeld = newWelds[resCollection] as ArrayList;
                    // Only the last element of each new weld list is removed, matching the changed
                    // section's handling.
                    unsortedWeld.RemoveAt(unsortedWeld.Count - 1);
                    // Here the names are swapped: fromCollection is the value cursor and toInsert
                    // is the column index. The starting offset follows the same skipTokens rule as
                    // above.
                    int fromCollection = 0;
                    if (!skipTokens.Contains(StringTable.Decode(41724)))
                    {
                        fromCollection = 1;
                    }
                    for (int toInsert = 0; toInsert < activeColumns.Count; fromCollection++, toInsert++)
                    {
                        string currentHeader = activeColumns[toInsert];

                        if (currentHeader == StringTable.Decode(45918))
                        {
                            writer.WriteCell(unsortedWeld[fromCollection].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                            rowSummary = csLocalization.GetText("fieldAttributesGroupBox") + StringTable.Decode(19374);
                            rowSummary = rowSummary + unsortedWeld[fromCollection].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41724))
                        {
                            writer.WriteCell(unsortedWeld[fromCollection].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            rowSummary = csLocalization.GetText("currentFieldGroupBox") + StringTable.Decode(19374);
                            rowSummary = rowSummary + unsortedWeld[fromCollection].ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(18925))
                        {
                            // This column writes a localized label, whose key comes from the
                            // string table, and uses no slot.
                            writer.WriteCell(csLocalization.GetText(StringTable.Decode(51314)), CellStyle.AlignLeft, CellStyle.Bold);
                            fromCollection--;
                        }
                        else if (currentHeader == StringTable.Decode(41641))
                        {
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (unsortedWeld[fromCollection].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                            // Both type columns add the display text to the summary in this
                            // section.
                            rowSummary = rowSummary + weldTypeText + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41661))
                        {
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (unsortedWeld[fromCollection].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                            rowSummary = rowSummary + weldTypeText + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41974))
                        {
                            writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, unsortedWeld[fromCollection].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            rowSummary = rowSummary + parser.FormatRoundedValue(weldHeader.length_AboveUnit, unsortedWeld[fromCollection].ToString(), weldHeader.length_AboveDec).ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(41979))
                        {
                            writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, unsortedWeld[fromCollection].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            rowSummary = rowSummary + parser.FormatRoundedValue(weldHeader.length_AboveUnit, unsortedWeld[fromCollection].ToString(), weldHeader.length_AboveDec).ToString() + StringTable.Decode(7748);
                        }
                        else if (currentHeader == StringTable.Decode(42170))
                        {
                            // Grouped columns write no value here; one cell is skipped, so every
                            // column after a group stays in the same place as in the changed
                            // section.
                            writer.NextColumn();
                            // Adding 5 plus the loop's increment moves past all six values of the
                            // group without reading them.
                            fromCollection += 5;
                        }
                        else if (currentHeader == StringTable.Decode(42326))
                        {
                            writer.NextColumn();
                            // Adding 2 plus the increment moves past the group's three values.
                            fromCollection += 2;
                        }
                        else if (currentHeader == StringTable.Decode(45941))
                        {
                            writer.WriteCell(unsortedWeld[fromCollection].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                            rowSummary = rowSummary + unsortedWeld[fromCollection].ToString() + StringTable.Decode(7748);
                        }
                        else
                        {
                            // The columns for tokens 41864 and 41887 have no branch in this
                            // section. They fall to this branch and come out left-aligned, not
                            // right-aligned as in the other two sections.
                            writer.WriteCell(unsortedWeld[fromCollection].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                            rowSummary = rowSummary + unsortedWeld[fromCollection].ToString() + StringTable.Decode(7748);
                        }
                    }
                    // The summary is stored before the row ends. With neither reset column active,
                    // it still holds text from earlier rows.
                    newStringHeaders.Add(rowSummary);
                    writer.NextRow();
                }
            }
            // A blank row separates this section when either earlier checkbox is ticked, whether
            // or not that section actually wrote anything.
            if (deletedCheckBox.Checked && deletedWelds.Count > 0)
            {
                if (changedCheckBox.Checked || newCheckBox.Checked)
                {
                    writer.NextRow();
                }
                writer.WriteCell(csLocalization.GetText("revisionDialog_Deleted_Welds_Title"));
                writer.NextRow();
                ReportAttributeErrors(writer);
                writer.NextRow();
                for (int resCollection = 0; resCollection < deletedWelds.Count; resCollection++)
                {
                    // Deleted weld lists keep their last element and are not modified. Slot
                    // positions still follow the same offset and column rules.
                    ArrayList deletedWeld = deletedWelds[resCollection] as ArrayList;
                    int fromCollection = 0;
                    if (!skipTokens.Contains(StringTable.Decode(41724)))
                    {
                        fromCollection = 1;
                    }
                    for (int toInsert = 0; toInsert < activeColumns.Count; fromCollection++, toInsert++)
                    {
                        string currentHeader = activeColumns[toInsert];

                        if (currentHeader == StringTable.Decode(45918))
                        {
                            writer.WriteCell(deletedWeld[fromCollection].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(41724))
                        {
                            writer.WriteCell(deletedWeld[fromCollection].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(18925))
                        {
                            // Writes a localized label whose key comes from the string table, and
                            // uses no slot.
                            writer.WriteCell(csLocalization.GetText(StringTable.Decode(51219)), CellStyle.AlignLeft, CellStyle.Bold);
                            fromCollection--;
                        }
                        else if (currentHeader == StringTable.Decode(41641))
                        {
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (deletedWeld[fromCollection].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(41661))
                        {
                            string weldTypeText = csLocalization.GetText("weldFieldTypeComboBox");
                            if (deletedWeld[fromCollection].ToString().ToUpper() == StringTable.Decode(6782))
                            {
                                weldTypeText = csLocalization.GetText("comboBoxItemWorkshopWeld");
                            }
                            writer.WriteCell(weldTypeText, CellStyle.AlignLeft, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(41974))
                        {
                            writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, deletedWeld[fromCollection].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(41979))
                        {
                            writer.WriteCell(parser.FormatRoundedValue(weldHeader.length_AboveUnit, deletedWeld[fromCollection].ToString(), weldHeader.length_AboveDec).ToString(), CellStyle.AlignRight, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(41864))
                        {
                            writer.WriteCell(deletedWeld[fromCollection].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(41887))
                        {
                            writer.WriteCell(deletedWeld[fromCollection].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                        }
                        else if (currentHeader == StringTable.Decode(42170))
                        {
                            // Skips one cell and six values, keeping later columns aligned with
                            // the other sections.
                            writer.NextColumn();
                            fromCollection += 5;
                        }
                        else if (currentHeader == StringTable.Decode(42326))
                        {
                            writer.NextColumn();
                            fromCollection += 2;
                        }
                        else if (currentHeader == StringTable.Decode(45941))
                        {
                            writer.WriteCell(deletedWeld[fromCollection].ToString(), CellStyle.AlignRight, CellStyle.Bold);
                        }
                        else
                        {
                            writer.WriteCell(deletedWeld[fromCollection].ToString(), CellStyle.AlignLeft, CellStyle.Bold);
                        }
                    }
                    // The deleted section builds no summary text, so reportSections gets no entry
                    // for it.
                    writer.NextRow();
                }
            }
            // A failed save is caught and reported in a message box. Execution then continues, so
            // the open step and the reportSections update below still run.
            try
            {
                writer.SaveWorkbook(saveFileName);
            }
            catch (Exception)
            {
                // MessageBoxIcon.Hand shows the error icon, and the caption comes from the string
                // table.
                MessageBox.Show(csLocalization.GetText("exceptionSaveTextDialogBox"), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (OpenReportCheckBox.Checked)
            {
                // Starts a process for the saved path. Nothing checks that the save succeeded
                // before this runs.
                Process.Start(saveFileName);
            }
            // reportSections holds three entries in this fixed order: the changed summaries, the
            // new summaries, then a string from the string table.
            reportSections.Add(changedStringHeaders);
            reportSections.Add(newStringHeaders);
            reportSections.Add(StringTable.Decode(25580));
        }
    }
}
