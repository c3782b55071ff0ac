/*
 * Writes the rows of a revision comparison into an Excel sheet for one group of items.
 * WriteAssemblyColumns and WritePartColumns each write one summary row from the group's id lists.
 * That row holds the joined, sorted ids and their count, and every other recognised column is only
 * stepped over. WriteGroupedRows splits a selection into sixteen id lists and passes each
 * non-empty one to WriteQueryRows with its own set of four change flags. WriteQueryRows reads two
 * rows from the form's SQLite connection and writes one detail row from the second, bold where the
 * two differ. All row writers walk requestedColumnsList in the same order and share the sheet
 * cursor and the running assemblyCount through ref parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
//Using SQLite database release
using System.Data.SQLite;
using CellStyle = ExcelSheetWriter.CellStyle;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Writes the summary row for the ids in group.RowIds. Only the id column and the count
        /// column are filled from the group, and the position-number column gets a fixed localized
        /// text. Every other recognised column whose flag is set is stepped over with NextColumn.
        /// </summary>
        private void WriteAssemblyColumns(ref ExcelSheetWriter sheet, AssemblyHeader ah, List<string> requestedColumnsList,
            MainForm.RevisionGroup group, string target, List<int> revisionIds, ref List<int> headerColumnAlign, ref int assemblyCount)
        {
            int currentLength = group.RowIds.Count;
            int currentIndex = 0;

            // currentIndex is always 0 here, so this only checks that RowIds is non-empty. An
            // empty group writes no cells and no row break.
            if (currentLength - currentIndex > 0)
            {
                // Columns are handled strictly in requested order. A column that matches no
                // branch, or whose ah flag is off, produces neither a cell nor a column step, so
                // it must be treated the same way in every row writer to keep the cells aligned.
                for (int columnIndex = 0; columnIndex < requestedColumnsList.Count; ++columnIndex)
                {
                    string s = requestedColumnsList[columnIndex];
                    // Column gated by ah.id, which holds every id of the group in a single cell.
                    if (s == StringTable.Decode(18914))
                    {
                        if (ah.id)
                        {
                            // RowIds is sorted in place before joining, so the caller's list stays
                            // sorted afterwards. The separator goes only between entries: ids 7,
                            // 3, 5 become 3, separator, 5, separator, 7.
                            string idText = String.Empty;
                            //Sorts the list
                            group.RowIds.Sort();

                            for (int index = 0; index < group.RowIds.Count; index++)
                            {
                                idText = idText + group.RowIds[index];
                                if (index != group.RowIds.Count - 1)
                                {
                                    //Add a divider to each entry if it is not  the last item of the List
                                    idText = idText + StringTable.Decode(29524);
                                }
                            }
                            // One left-aligned cell holds the whole list, however many ids the
                            // group has.
                            sheet.WriteCell(idText, new CellStyle[] { CellStyle.AlignLeft });
                        }
                    }
                    else if (s == StringTable.Decode(18925))
                    {
                        // Columns without a summary value still call NextColumn while their flag
                        // is set. This keeps later cells in this row under the same columns as in
                        // the detail rows written by WriteQueryRows.
                        if (ah.newOrigin)
                        {
                            //New Original
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19465))
                    {
                        if (ah.name)
                        {
                            //Name
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(45212))
                    {
                        // Unlike the neighbouring columns, the position-number column is not left
                        // empty here. It gets a localized text that does not depend on the group.
                        if (ah.posNumber)
                        {
                            //Position Number
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19731)), new CellStyle[0]);
                        }
                    }
                    else if (s == StringTable.Decode(19487))
                    {
                        if (ah.prefix)
                        {
                            //Prefix
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19494))
                    {
                        if (ah.startNumber)
                        {
                            //Start Number
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19499))
                    {
                        if (ah.moved)
                        {
                            //Moved
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19514))
                    {
                        if (ah.changed)
                        {
                            //Changed
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19663))
                    {
                        if (ah.weldChanged)
                        {
                            //Weld Changed
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19676))
                    {
                        if (ah.boltChanged)
                        {
                            //Bolt Changed
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(45223))
                    {
                        if (ah.assemblyCount)
                        {
                            // Right-aligned count of RowIds, e.g. 3 for ids 3, 5, 7.
                            sheet.WriteCell(group.RowIds.Count.ToString(), new CellStyle[] { CellStyle.AlignRight });
                        }
                    }
                    else if (s == StringTable.Decode(18847) || s == StringTable.Decode(18854) ||
                        s == StringTable.Decode(18861) || s == StringTable.Decode(18838))
                    {
                        // These four keys have no ah flag, so they always take one column.
                        // WriteQueryRows likewise handles them without a flag check and always
                        // consumes one data field for each.
                        sheet.NextColumn();
                    }
                    else if ((ah.uda && s.ToUpper().StartsWith(StringTable.Decode(19091))) ||
                        (ah.template && s.StartsWith(StringTable.Decode(19104))))
                    {
                        //UDAs and Attribute Files
                        sheet.NextColumn();
                    }
                }
                // One row break per non-empty group, after all requested columns have been
                // visited.
                sheet.NextRow();
            }
        }

        /// <summary>
        /// Writes one detail row for each non-empty id list in selection, in the fixed order of the
        /// checks below. The four booleans after assemblyCount become the moved, changed,
        /// weldChanged and boltChanged arguments of WriteQueryRows. Across the sixteen calls each
        /// of the sixteen true/false combinations appears exactly once: PartIds gets only moved
        /// set, and ObjectIds gets none. Skipping empty lists also keeps WriteQueryRows from
        /// reading ids[0] of an empty list.
        /// </summary>
        private void WriteGroupedRows(ref ExcelSheetWriter sheet, AssemblyHeader ah, List<string> requestedColumnsList,
            MainForm.RevisionGroup group, string target, List<int> revisionIds, ref List<int> headerColumnAlign, ref int assemblyCount,
            MainForm.ItemSelection selection, RevisionReportParser parser)
        {
            //Each list holds the items of one combination of the moved, changed, weld changed and bolt changed states
            if (selection.PartIds.Count > 0)
            {
                // Only moved is set for PartIds.
                WriteQueryRows(selection.PartIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, false, false, false, parser);
            }
            if (selection.BoltIds.Count > 0)
            {
                // BoltIds adds changed to moved.
                WriteQueryRows(selection.BoltIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, true, false, false, parser);
            }
            if (selection.WeldIds.Count > 0)
            {
                WriteQueryRows(selection.WeldIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, true, true, false, parser);
            }
            if (selection.ReinforcementIds.Count > 0)
            {
                // ReinforcementIds is the only list passed with all four flags set.
                WriteQueryRows(selection.ReinforcementIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, true, true, true, parser);
            }
            if (selection.ComponentIds.Count > 0)
            {
                // ComponentIds sets moved, changed and boltChanged but not weldChanged.
                WriteQueryRows(selection.ComponentIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, true, false, true, parser);
            }
            if (selection.ProfileIds.Count > 0)
            {
                WriteQueryRows(selection.ProfileIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, false, true, false, parser);
            }
            if (selection.MaterialIds.Count > 0)
            {
                WriteQueryRows(selection.MaterialIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, false, true, true, parser);
            }
            if (selection.GradeIds.Count > 0)
            {
                WriteQueryRows(selection.GradeIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, true, false, false, true, parser);
            }
            if (selection.CountIds.Count > 0)
            {
                // From here on moved is false. The last eight lists repeat, in a different order,
                // the same eight changed/weldChanged/boltChanged patterns used by the first eight.
                WriteQueryRows(selection.CountIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, true, false, false, parser);
            }
            if (selection.LevelIds.Count > 0)
            {
                WriteQueryRows(selection.LevelIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, true, true, false, parser);
            }
            if (selection.GridIds.Count > 0)
            {
                WriteQueryRows(selection.GridIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, true, true, true, parser);
            }
            if (selection.ZoneIds.Count > 0)
            {
                WriteQueryRows(selection.ZoneIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, true, false, true, parser);
            }
            if (selection.SystemIds.Count > 0)
            {
                // SystemIds sets weldChanged alone.
                WriteQueryRows(selection.SystemIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, false, true, false, parser);
            }
            if (selection.ErrorIds.Count > 0)
            {
                WriteQueryRows(selection.ErrorIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, false, true, true, parser);
            }
            if (selection.WarningIds.Count > 0)
            {
                WriteQueryRows(selection.WarningIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, false, false, true, parser);
            }
            if (selection.ObjectIds.Count > 0)
            {
                // No flag is set for ObjectIds, so each of the four change columns of its row gets
                // the plain, unbolded marker.
                WriteQueryRows(selection.ObjectIds, ref sheet, ah, requestedColumnsList, group, target, revisionIds, ref assemblyCount, false, false, false, false, parser);
            }
        }

        /// <summary>
        /// Builds one detail row for a list of ids by running one query and comparing the first two
        /// result rows field by field. Only ids[0] is spliced into the query, and the list is
        /// sorted only afterwards, so the first id as passed stands for the whole list. The first
        /// row read becomes oldRev and the second newRev. Data cells show newRev's text, bold where
        /// it differs from oldRev. The four flag parameters only decide the moved, changed,
        /// weld-changed and bolt-changed cells.
        /// </summary>
        private void WriteQueryRows(List<int> ids, ref ExcelSheetWriter sheet, AssemblyHeader ah, List<string> requestedColumnsList,
            MainForm.RevisionGroup group, string target, List<int> revisionIds, ref int assemblyCount,
            bool moved, bool changed, bool weldChanged, bool boltChanged, RevisionReportParser parser)
        {
            // The command runs on the form's shared dbConnection, which this method neither opens
            // nor closes.
            SQLiteCommand dbCommand = new SQLiteCommand();
            //Read the relevant data from the DB and store it in List<string>
            dbCommand.Connection = dbConnection;
            // The query text joins decoded fragments with target, the revision id selected in
            // rightListBox, the one selected in leftListBox and ids[0], in that order. A bad
            // selected index throws here, before the try block, so it is not caught below.
            dbCommand.CommandText = StringTable.Decode(45332) + target + StringTable.Decode(45340) +
                revisionIds[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(45509) +
                revisionIds[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(45527) + ids[0];

            // Each element is one result row held as a List<string>, which is why the rows are
            // cast back with as further down.
            ArrayList dataRows = new ArrayList();

            try
            {
                // A failure to execute, e.g. on a closed connection, lands in the catch below.
                SQLiteDataReader dataReader = dbCommand.ExecuteReader();
                while (dataReader.Read())
                {
                    List<string> dataRow = new List<string>();
                    for (int a = 0; a < dataReader.FieldCount; a++)
                    {
                        // Every field becomes text through ToString, so a DBNull becomes an empty
                        // string, and all later comparisons are on these strings.
                        dataRow.Add(dataReader[a].ToString());
                    }
                    dataRows.Add(dataRow);
                };
                dataReader.Close();
            }
            catch (Exception ex)
            {
                // The error is shown in a message box and not rethrown. Rows read before the
                // failure stay in dataRows, and with fewer than two the method writes nothing.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }

            // At least two rows are needed, and any row after the second is ignored. With zero or
            // one row there are no cells and no row break for this id list.
            if (dataRows.Count > 1)
            {
                List<string> oldRev = dataRows[0] as List<string>;
                List<string> newRev = dataRows[1] as List<string>;

                // textIndex points at the next data field and advances only in branches that read
                // oldRev and newRev. The fields of the result must therefore come in the same
                // order as those columns in requestedColumnsList. The id, new-origin, change-flag
                // and count columns take no field.
                int textIndex = 0;

                //Loop through the columns in the requestedColumnsList and output text if the condition is met
                for (int columnIndex = 0; columnIndex < requestedColumnsList.Count; columnIndex++)
                {
                    string s = requestedColumnsList[columnIndex];
                    if (s == StringTable.Decode(18914))
                    {
                        if (ah.id)
                        {
                            string idText = String.Empty;
                            // Sorting happens after the query, so it changes only the displayed
                            // order. It also reorders the caller's list in place.
                            ids.Sort();

                            for (int index = 0; index < ids.Count; index++)
                            {
                                idText = idText + ids[index];
                                if (index != ids.Count - 1)
                                {
                                    idText = idText + StringTable.Decode(29524);
                                }
                            }
                            // Same joined-id cell as in the summary rows, e.g. 9, 2 become 2,
                            // separator, 9.
                            sheet.WriteCell(idText, new CellStyle[] { CellStyle.AlignLeft });
                        }
                    }
                    else if (s == StringTable.Decode(18925))
                    {
                        if (ah.newOrigin)
                        {
                            // The new-origin column stays empty in detail rows too, and it takes
                            // no data field.
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19465))
                    {
                        // With ah.name set the column consumes one field. The test is ordinal
                        // string inequality, so 10 and 10.0 count as different and the cell turns
                        // bold.
                        if (ah.name)
                        {
                            //Name
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft });
                            }
                            textIndex++;
                        }
                    }
                    else if (s == StringTable.Decode(45212))
                    {
                        if (ah.posNumber)
                        {
                            //Position Number
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                // For a changed position number the cell shows the new value, then
                                // a localized text wrapped in Decode(7748) on both sides, then the
                                // old value. For example, new B12 and old B10 give B12, separator,
                                // text, separator, B10.
                                string oldRevPos = StringTable.Decode(7748) + csLocalization.GetText(StringTable.Decode(19629)) + StringTable.Decode(7748);
                                sheet.WriteCell(newRev[textIndex] + oldRevPos + oldRev[textIndex],
                                    new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft });
                            }
                            textIndex++;
                        }
                    }
                    else if (s == StringTable.Decode(19487))
                    {
                        if (ah.prefix)
                        {
                            //Prefix
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft });
                            }
                            textIndex++;
                        }
                    }
                    else if (s == StringTable.Decode(19494))
                    {
                        // The start number is the only text field written right-aligned. It is
                        // bold in the same way when the revisions differ.
                        if (ah.startNumber)
                        {
                            //Start Number
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignRight, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignRight });
                            }
                            textIndex++;
                        }
                    }
                    else if (s == StringTable.Decode(19499))
                    {
                        // These four change columns take their value from the flags passed by
                        // WriteGroupedRows, not from the query rows, so they never move textIndex.
                        if (ah.moved)
                        {
                            //Moved
                            if (moved)
                            {
                                // A set flag gives the bold marker text, and a clear flag gives a
                                // different, plain marker.
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                            }
                        }
                    }
                    else if (s == StringTable.Decode(19514))
                    {
                        if (ah.changed)
                        {
                            //Changed
                            if (changed)
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                            }
                        }
                    }
                    else if (s == StringTable.Decode(19663))
                    {
                        if (ah.weldChanged)
                        {
                            //Weld Changed
                            if (weldChanged)
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                            }
                        }
                    }
                    else if (s == StringTable.Decode(19676))
                    {
                        if (ah.boltChanged)
                        {
                            //Bolt Changed
                            if (boltChanged)
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                            }
                        }
                    }
                    else if (s == StringTable.Decode(45223))
                    {
                        //Number of parts in the Revision
                        if (ah.assemblyCount)
                        {
                            // Writes the size of this id list, right-aligned.
                            sheet.WriteCell(ids.Count.ToString(), new CellStyle[] { CellStyle.AlignRight });
                            // Worked example: assemblyCount 10 and ids holding 3 entries leave 13.
                            // The total grows only while ah.assemblyCount is set, so with the
                            // column hidden it stays unchanged.
                            assemblyCount = assemblyCount + ids.Count;
                        }
                    }
                    else if (s == StringTable.Decode(18847))
                    {
                        // With advancedCheckBox checked, the new value is written rounded by
                        // parser.FormatRoundedValue with ah.lengthUnit and ah.lengthDec.
                        // Unchecked, only a marker telling whether the field differs is written.
                        // The field is consumed in both modes. The difference test uses the raw
                        // text before rounding, so two values that round alike can still be bold.
                        if (advancedCheckBox.Checked)
                        {
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(parser.FormatRoundedValue(ah.lengthUnit, newRev[textIndex].ToString(), ah.lengthDec),
                                    new CellStyle[] { CellStyle.AlignRight, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(parser.FormatRoundedValue(ah.lengthUnit, newRev[textIndex].ToString(), ah.lengthDec),
                                    new CellStyle[] { CellStyle.AlignRight });
                            }
                        }
                        else if (oldRev[textIndex] != newRev[textIndex])
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                        }
                        else
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                        }
                        textIndex++;
                    }
                    else if (s == StringTable.Decode(18854))
                    {
                        // Weight follows the same switch as length, rounded with ah.weightUnit and
                        // ah.weightDec.
                        if (advancedCheckBox.Checked)
                        {
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(parser.FormatRoundedValue(ah.weightUnit, newRev[textIndex].ToString(), ah.weightDec),
                                    new CellStyle[] { CellStyle.AlignRight, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(parser.FormatRoundedValue(ah.weightUnit, newRev[textIndex].ToString(), ah.weightDec),
                                    new CellStyle[] { CellStyle.AlignRight });
                            }
                        }
                        else if (oldRev[textIndex] != newRev[textIndex])
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                        }
                        else
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                        }
                        textIndex++;
                    }
                    else if (s == StringTable.Decode(18861))
                    {
                        // Volume follows the same switch, rounded with ah.volumeUnit and
                        // ah.volumeDec.
                        if (advancedCheckBox.Checked)
                        {
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(parser.FormatRoundedValue(ah.volumeUnit, newRev[textIndex].ToString(), ah.volumeDec),
                                    new CellStyle[] { CellStyle.AlignRight, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(parser.FormatRoundedValue(ah.volumeUnit, newRev[textIndex].ToString(), ah.volumeDec),
                                    new CellStyle[] { CellStyle.AlignRight });
                            }
                        }
                        else if (oldRev[textIndex] != newRev[textIndex])
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                        }
                        else
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                        }
                        textIndex++;
                    }
                    else if (s == StringTable.Decode(18838))
                    {
                        // This fourth flagless column writes its new value unrounded and
                        // left-aligned in advanced mode. Like the other three, it always consumes
                        // a field.
                        if (advancedCheckBox.Checked)
                        {
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft });
                            }
                        }
                        else if (oldRev[textIndex] != newRev[textIndex])
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                        }
                        else
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                        }
                        textIndex++;
                    }
                    else if (ah.uda && s.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                        //UDAs
                        if (oldRev[textIndex] != newRev[textIndex])
                        {
                            // A UDA column is matched on the upper-cased column name and always
                            // shows the new value, whatever advancedCheckBox says. With ah.uda
                            // off, the name can only match the attribute-file branch below or
                            // nothing, and then takes no field.
                            sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                        }
                        else
                        {
                            sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft });
                        }
                        textIndex++;
                    }
                    else if (ah.template && s.StartsWith(StringTable.Decode(19104)))
                    {
                        //Attribute Files
                        if (advancedCheckBox.Checked)
                        {
                            // Attribute-file columns need a case-sensitive prefix match. They
                            // follow the same advanced/marker switch as the numeric columns, but
                            // without rounding.
                            if (oldRev[textIndex] != newRev[textIndex])
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                            }
                            else
                            {
                                sheet.WriteCell(newRev[textIndex], new CellStyle[] { CellStyle.AlignLeft });
                            }
                        }
                        else if (oldRev[textIndex] != newRev[textIndex])
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.AlignLeft, CellStyle.Bold });
                        }
                        else
                        {
                            sheet.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.AlignLeft });
                        }
                        textIndex++;
                    }
                }
                // One row break per id list that returned two rows, so each such list yields
                // exactly one detail row.
                sheet.NextRow();
            }
        }

        /// <summary>
        /// Writes the summary row for the ids in group.SummaryIds. It follows the same pattern as
        /// WriteAssemblyColumns with three differences: Decode(20156) is the id separator, the
        /// position-number column is stepped over instead of filled, and the count is also added to
        /// assemblyCount.
        /// </summary>
        private void WritePartColumns(ref ExcelSheetWriter sheet, AssemblyHeader ah, List<string> requestedColumnsList,
            MainForm.RevisionGroup group, string target, List<int> revisionIds, ref List<int> headerColumnAlign, ref int assemblyCount)
        {
            int currentLength = group.SummaryIds.Count;
            int currentIndex = 0;

            // As in WriteAssemblyColumns, this only checks that SummaryIds is non-empty. An empty
            // list writes nothing and leaves assemblyCount as it was.
            if (currentLength - currentIndex > 0)
            {
                for (int columnIndex = 0; columnIndex < requestedColumnsList.Count; ++columnIndex)
                {
                    string s = requestedColumnsList[columnIndex];
                    if (s == StringTable.Decode(18914))
                    {
                        if (ah.id)
                        {
                            // SummaryIds is sorted in place, so ids 12, 4 are written as 4,
                            // separator, 12, and the caller sees the sorted list.
                            string idText = String.Empty;
                            //Sorts the list
                            group.SummaryIds.Sort();

                            for (int index = 0; index < group.SummaryIds.Count; index++)
                            {
                                idText = idText + group.SummaryIds[index];
                                if (index != group.SummaryIds.Count - 1)
                                {
                                    //Add a divider to each entry if it is not  the last item of the List
                                    idText = idText + StringTable.Decode(20156);
                                }
                            }
                            sheet.WriteCell(idText, new CellStyle[] { CellStyle.AlignLeft });
                        }
                    }
                    else if (s == StringTable.Decode(18925))
                    {
                        if (ah.newOrigin)
                        {
                            //New Original
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19465))
                    {
                        if (ah.name)
                        {
                            //Name
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(45212))
                    {
                        // Here the position-number column is left empty rather than filled with
                        // text.
                        if (ah.posNumber)
                        {
                            //Position Number
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19487))
                    {
                        if (ah.prefix)
                        {
                            //Prefix
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19494))
                    {
                        if (ah.startNumber)
                        {
                            //Start Number
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19499))
                    {
                        if (ah.moved)
                        {
                            //Moved
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19514))
                    {
                        if (ah.changed)
                        {
                            //Changed
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19663))
                    {
                        if (ah.weldChanged)
                        {
                            //Weld Changed
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(19676))
                    {
                        if (ah.boltChanged)
                        {
                            //Bolt Changed
                            sheet.NextColumn();
                        }
                    }
                    else if (s == StringTable.Decode(18847) || s == StringTable.Decode(18854) ||
                        s == StringTable.Decode(18861) || s == StringTable.Decode(18838))
                    {
                        // The four flagless columns are always stepped over, so this row stays
                        // aligned with detail rows, which always fill them.
                        sheet.NextColumn();
                    }
                    else if (s == StringTable.Decode(45223))
                    {
                        //Number of parts in the Revision
                        if (ah.assemblyCount)
                        {
                            // Writes the size of SummaryIds and adds it to the running total, e.g.
                            // 5 ids raise assemblyCount from 13 to 18. Both happen only while
                            // ah.assemblyCount is set.
                            sheet.WriteCell(group.SummaryIds.Count.ToString(), new CellStyle[] { CellStyle.AlignRight });
                            assemblyCount = assemblyCount + group.SummaryIds.Count;
                        }
                    }
                    else if ((ah.uda && s.ToUpper().StartsWith(StringTable.Decode(19091))) ||
                        (ah.template && s.StartsWith(StringTable.Decode(19104))))
                    {
                        //UDAs and Attribute Files
                        sheet.NextColumn();
                    }
                }
                // Ends the summary row once every requested column has been visited.
                sheet.NextRow();
            }
        }
    }
}
