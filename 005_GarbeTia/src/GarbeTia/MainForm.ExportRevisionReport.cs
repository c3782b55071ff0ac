/*
 * Writes a plain-text report comparing the two revisions selected in the right and left list
 * boxes, and keeps per-row note strings for later use. ExportRevisionReport builds the column list
 * with AssemblyHeader and RevisionReportParser, then writes the title, model and revision lines.
 * It then writes four row groups taken from form state: pendingRows matched against allAssembly
 * pairs, the allAssembly pairs left over, newAssembly and deleteAssembly. Changed rows take two
 * lines, one per revision; new and deleted rows take one line each. Values beyond the fixed row
 * positions are read from the end of each row, counted back from the number AppendRevisionNotes
 * returns for each section header, and the reportSections field is reset at the start and refilled
 * at the end.
 */
namespace GarbeTia
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Tekla.Structures.Dialog;
    using Tekla.Structures.Dialog.UIControls;
    using Tekla.Structures;
    using Tekla.Structures.Model;
    using Tekla.Structures.Model.UI;

    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Writes the whole report to filePath, replacing any file already there, and uses the
        /// entries of columns to decide which cells each line carries. It reads pendingRows,
        /// allAssembly, newAssembly and deleteAssembly from the form and changes two of them as it
        /// runs. Each pending row gets an element inserted, and each allAssembly pair that matches
        /// a pending row is removed, so calling it again over the same lists gives different
        /// output.
        /// </summary>
        private void ExportRevisionReport(string filePath, string reportName, List<string> columns)
        {
            // The headers list receives the ordered column names. Every row loop below walks this
            // list from index 0, so the order of cells on each line follows it exactly.
            List<string> headers = new List<string>();
            // The header object takes the list by reference. The loops below read its boolean
            // flags, its unit fields and its decimal counts, so ParseAssemblyHeader must run
            // before any row is written.
            AssemblyHeader header = new AssemblyHeader(ref headers);
            // The parser gets this form, and FormatRoundedValue is later called on it for the
            // length, weight and volume cells.
            RevisionReportParser parser = new RevisionReportParser(this);
            parser.ParseAssemblyHeader(ref header, ref headers, columns);
            // reportSections is a form field. Replacing it here discards whatever an earlier
            // export stored, and it gets content again only at the end of this method, so an
            // exception part way through leaves it empty.
            reportSections = new ArrayList();
            // changedNotes gets one string for each changed row written, from pending rows and
            // from leftover pairs alike. newNotes gets one for each new row. Deleted rows add no
            // notes.
            List<string> changedNotes = new List<string>();
            List<string> newNotes = new List<string>();
            // Reset to empty at the start of each row, so each notes string covers a single row
            // only.
            string notes;
            // FileMode.Create truncates an existing file or creates a new one. Encoding.UTF8 makes
            // the writer emit a UTF-8 byte order mark at the start of the file.
            StreamWriter writer = new StreamWriter(new FileStream(filePath, FileMode.Create, FileAccess.Write), Encoding.UTF8);
            writer.WriteLine();
            // The title line joins five pieces in order: localized text, a decoded piece,
            // localized text, the string decoded from entry 5256, and today's date.
            // DateTime.Now.Date drops the time of day, so only the date part reaches the format
            // string from entry 19297.
            string[] titleParts = new string[5];
            titleParts[0] = csLocalization.GetText(StringTable.Decode(19700));
            titleParts[1] = StringTable.Decode(19287);
            titleParts[2] = csLocalization.GetText(StringTable.Decode(19295));
            titleParts[3] = StringTable.Decode(5256);
            titleParts[4] = DateTime.Now.Date.ToString(StringTable.Decode(19297));
            string title = string.Concat(titleParts);
            writer.WriteLine(title);
            string[] modelParts = new string[7];
            modelParts[0] = csLocalization.GetText(StringTable.Decode(19316));
            modelParts[1] = StringTable.Decode(19327);
            // Keeps only the part of the model name before the first '.'. For example,
            // "Hall.B.db1" becomes "Hall". A name with no dot is kept whole.
            modelParts[2] = model.GetInfo().ModelName.Split('.')[0];
            modelParts[3] = StringTable.Decode(19323);
            modelParts[4] = csLocalization.GetText(StringTable.Decode(19201));
            modelParts[5] = StringTable.Decode(5256);
            // Unlike the title, this uses the full current time rather than .Date, so the format
            // string from entry 19211 decides which parts appear.
            modelParts[6] = DateTime.Now.ToString(StringTable.Decode(19211));
            writer.WriteLine(string.Concat(modelParts));
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19228)) + StringTable.Decode(19246));
            writer.WriteLine();
            writer.WriteLine();
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19241)) + StringTable.Decode(19592));
            string[] rightRevision = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
            string[] leftRevision = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
            // The right revision line uses the localized label from entry 19418 and the left one
            // uses entry 19432. The origin column below puts these same two labels on the first
            // and second line of each changed row.
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19418)) + StringTable.Decode(19594) + rightRevision[0] + StringTable.Decode(5256) + rightRevision[1] + StringTable.Decode(5256));
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19432)) + StringTable.Decode(19594) + leftRevision[0] + StringTable.Decode(5256) + leftRevision[1] + StringTable.Decode(5256));
            writer.WriteLine();
            writer.WriteLine();
            // Stays 0 unless the changed-section header is written. It is reassigned before the
            // new and deleted sections, only when those sections have rows.
            int extraColumnCount = 0;
            // The changed-section header is written only when at least one of the two changed
            // lists has rows. When both are empty, the loops at 67 and 403 write nothing either.
            if (pendingRows.Count > 0 || allAssembly.Count > 0)
            {
                writer.WriteLine();
                string headerLine = string.Empty;
                // AppendRevisionNotes fills headerLine through ref, with true passed for this
                // section. Its return value is the count of trailing row values, and each row
                // starts reading those from the end of the row.
                extraColumnCount = AppendRevisionNotes(ref headerLine, header, headers, true, csLocalization.GetText(StringTable.Decode(19605)));
                writer.WriteLine(headerLine);
            }
            for (int rowIndex = 0; rowIndex < pendingRows.Count; rowIndex++)
            {
                // Both variables refer to the same ArrayList stored in pendingRows. If no
                // allAssembly pair matches below, every comparison in this row is between a value
                // and itself, so only the "same" forms are written.
                ArrayList firstRow = pendingRows[rowIndex] as ArrayList;
                ArrayList secondRow = pendingRows[rowIndex] as ArrayList;
                // Inserts a boxed int 1 at index 5 of the stored list, shifting the old elements 5
                // and up by one place. Every later index into this row, such as 6 or 11 to 14,
                // refers to the shifted positions.
                secondRow.Insert(5, 1);
                // Element 0 is parsed as an int to match against pair rows. A non-numeric value
                // throws FormatException, which ends the export with the file still open.
                int rowId = int.Parse(secondRow[0].ToString());
                // allAssembly holds rows in pairs: the even index is the first-revision row and
                // the next odd index is the second-revision row. Only the first row of each pair
                // is checked against rowId.
                for (int pairIndex = 0; pairIndex < allAssembly.Count; pairIndex += 2)
                {
                    if (int.Parse((allAssembly[pairIndex] as ArrayList)[0].ToString()) == rowId)
                    {
                        // On a match, the pair's second row takes the place of the pending row as
                        // secondRow. The pending row's elements 11 to 14 (after the insert) are
                        // added to the end of that second row, so it grows by four elements.
                        secondRow = allAssembly[pairIndex + 1] as ArrayList;
                        secondRow.Add(firstRow[11]);
                        secondRow.Add(firstRow[12]);
                        secondRow.Add(firstRow[13]);
                        secondRow.Add(firstRow[14]);
                        // firstRow is reassigned only after elements 11 to 14 have been copied,
                        // because those reads must still come from the pending row.
                        firstRow = allAssembly[pairIndex] as ArrayList;
                        // The higher index is removed first so that pairIndex still points at the
                        // pair's first row for the second RemoveAt. Removing the pair keeps the
                        // loop at 403 from writing it a second time.
                        allAssembly.RemoveAt(pairIndex + 1);
                        allAssembly.RemoveAt(pairIndex);
                    }
                }
                string secondLine = string.Empty;
                string firstLine = string.Empty;
                notes = string.Empty;
                // Column element 6 is always written first, before any headers column. When the
                // values match, each line gets its own value followed by the cell end string
                // decoded from entry 5256.
                if (firstRow[6].ToString() == secondRow[6].ToString())
                {
                    firstLine = firstLine + firstRow[6].ToString() + StringTable.Decode(5256);
                    secondLine = secondLine + secondRow[6].ToString() + StringTable.Decode(5256);
                }
                else
                {
                    firstLine = firstLine + firstRow[6].ToString() + StringTable.Decode(5256);
                    // The arrow piece is the localized text from entry 19629 with the string from
                    // entry 7748 on both sides.
                    string arrow = StringTable.Decode(7748) + csLocalization.GetText(StringTable.Decode(19629)) + StringTable.Decode(7748);
                    // When the values differ, only the second line shows the change. It holds the
                    // second row's value with the string from entry 19348 on both sides, then the
                    // arrow, then the first row's value. The first line keeps its plain value.
                    secondLine = secondLine + StringTable.Decode(19348) + secondRow[6].ToString() + StringTable.Decode(19348) + arrow + firstRow[6].ToString() + StringTable.Decode(5256);
                }
                // Every piece added to notes ends with the string decoded from entry 7748, and the
                // second row's values are the ones recorded.
                notes = notes + secondRow[6].ToString() + StringTable.Decode(7748);
                // Reset for each row and decreased by each trailing-value column. For example,
                // with firstRow.Count 22 and an offset of 3, the first such column reads index 19,
                // the next 20 and the last 21.
                int columnOffset = extraColumnCount;
                for (int columnIndex = 0; columnIndex < headers.Count; columnIndex++)
                {
                    string column = headers[columnIndex];
                    // Each branch checks both the column name and, for most names, a header flag,
                    // so a column in headers whose flag is false adds no cell to either line.
                    if (column == StringTable.Decode(18914))
                    {
                        if (header.id)
                        {
                            // The first line carries the id, and the second line gets an empty
                            // cell, so both lines keep the same number of cells.
                            firstLine = firstLine + firstRow[0].ToString() + StringTable.Decode(5256);
                            secondLine += StringTable.Decode(5256);
                            // This assigns rather than appends. The notes restart with the
                            // localized label from entry 19638 and the string from entry 19374, so
                            // the element 6 value recorded earlier is no longer in them.
                            notes = csLocalization.GetText(StringTable.Decode(19638)) + StringTable.Decode(19374);
                            notes = notes + secondRow[0].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(18925))
                    {
                        if (header.newOrigin)
                        {
                            firstLine = firstLine + csLocalization.GetText(StringTable.Decode(19418)) + StringTable.Decode(5256);
                            secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19432)) + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(19465))
                    {
                        if (header.name)
                        {
                            // Name (element 2), prefix (3) and start number (4) follow one
                            // pattern. Equal values are written plainly with the cell end string.
                            // Differing values are enclosed by the strings from entries 19348 and
                            // 19359 on both lines. Notes always take the second row's value,
                            // whether or not it changed.
                            if (firstRow[2].ToString() == secondRow[2].ToString())
                            {
                                firstLine = firstLine + firstRow[2].ToString() + StringTable.Decode(5256);
                                secondLine = secondLine + secondRow[2].ToString() + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + firstRow[2].ToString() + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + secondRow[2].ToString() + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[2].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(19487))
                    {
                        if (header.prefix)
                        {
                            if (firstRow[3].ToString() == secondRow[3].ToString())
                            {
                                firstLine = firstLine + firstRow[3].ToString() + StringTable.Decode(5256);
                                secondLine = secondLine + secondRow[3].ToString() + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + firstRow[3].ToString() + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + secondRow[3].ToString() + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[3].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(19494))
                    {
                        if (header.startNumber)
                        {
                            if (firstRow[4].ToString() == secondRow[4].ToString())
                            {
                                firstLine = firstLine + firstRow[4].ToString() + StringTable.Decode(5256);
                                secondLine = secondLine + secondRow[4].ToString() + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + firstRow[4].ToString() + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + secondRow[4].ToString() + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[4].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(19499))
                    {
                        if (header.moved)
                        {
                            // The four flag columns read the second row's elements 11, 12, 14 and
                            // 13, and compare each one to the string decoded from entry 10447. On
                            // a match, the second line gets the enclosed localized text from entry
                            // 19350. Otherwise it gets the plain localized text from entry 19340.
                            // The first line gets an empty cell either way.
                            if (secondRow[11].ToString() == StringTable.Decode(10447))
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(7748);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                            }
                        }
                    }
                    else if (column == StringTable.Decode(19514))
                    {
                        if (header.changed)
                        {
                            // Same pattern as the column above, but it reads element 12 and is
                            // gated by header.changed.
                            if (secondRow[12].ToString() == StringTable.Decode(10447))
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(7748);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                            }
                        }
                    }
                    else if (column == StringTable.Decode(19676))
                    {
                        // This branch tests no header flag, so it writes a cell whenever its
                        // column name is in headers. It reads element 14.
                        if (secondRow[14].ToString() == StringTable.Decode(10447))
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                            notes = notes + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(7748);
                        }
                        else
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                            notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(19663))
                    {
                        // This column is gated by header.weldChanged and reads element 13.
                        if (header.weldChanged)
                        {
                            if (secondRow[13].ToString() == StringTable.Decode(10447))
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(7748);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                            }
                        }
                    }
                    else if (column == StringTable.Decode(18847))
                    {
                        // Length uses element 7 and has four cases. If the values are equal and
                        // the advanced box is ticked, both formatted values are written plainly.
                        // If they are equal and the box is clear, there is an empty cell and the
                        // plain text from entry 19340. If they differ and the box is ticked, both
                        // formatted values are enclosed. If they differ and the box is clear,
                        // there is an empty cell and the enclosed text from entry 19350.
                        if (firstRow[7].ToString() == secondRow[7].ToString())
                        {
                            if (advancedCheckBox.Checked)
                            {
                                // The equality test runs on the raw strings before formatting, so
                                // whether a cell is enclosed depends on the stored text, not on
                                // the text FormatRoundedValue produces.
                                firstLine = firstLine + parser.FormatRoundedValue(header.lengthUnit, firstRow[7].ToString(), header.lengthDec) + StringTable.Decode(5256);
                                secondLine = secondLine + parser.FormatRoundedValue(header.lengthUnit, secondRow[7].ToString(), header.lengthDec) + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                            }
                        }
                        else if (advancedCheckBox.Checked)
                        {
                            firstLine = firstLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.lengthUnit, firstRow[7].ToString(), header.lengthDec) + StringTable.Decode(19359);
                            secondLine = secondLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.lengthUnit, secondRow[7].ToString(), header.lengthDec) + StringTable.Decode(19359);
                        }
                        else
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                        }
                        // Notes record the raw second-row string, not the formatted one. The
                        // new-row section below records formatted values instead.
                        notes = notes + secondRow[7].ToString() + StringTable.Decode(7748);
                    }
                    else if (column == StringTable.Decode(18838))
                    {
                        // Element 8 follows the length pattern, but its values are written as
                        // stored, without FormatRoundedValue.
                        if (firstRow[8].ToString() == secondRow[8].ToString())
                        {
                            if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + firstRow[8].ToString() + StringTable.Decode(5256);
                                secondLine = secondLine + secondRow[8].ToString() + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                            }
                        }
                        else if (advancedCheckBox.Checked)
                        {
                            firstLine = firstLine + StringTable.Decode(19348) + firstRow[8].ToString() + StringTable.Decode(19359);
                            secondLine = secondLine + StringTable.Decode(19348) + secondRow[8].ToString() + StringTable.Decode(19359);
                        }
                        else
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                        }
                        notes = notes + secondRow[8].ToString() + StringTable.Decode(7748);
                    }
                    else if (column == StringTable.Decode(18854))
                    {
                        // Weight (element 9) follows the length pattern, using the header's weight
                        // unit and decimal count.
                        if (firstRow[9].ToString() == secondRow[9].ToString())
                        {
                            if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + parser.FormatRoundedValue(header.weightUnit, firstRow[9].ToString(), header.weightDec) + StringTable.Decode(5256);
                                secondLine = secondLine + parser.FormatRoundedValue(header.weightUnit, secondRow[9].ToString(), header.weightDec) + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                            }
                        }
                        else if (advancedCheckBox.Checked)
                        {
                            firstLine = firstLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.weightUnit, firstRow[9].ToString(), header.weightDec) + StringTable.Decode(19359);
                            secondLine = secondLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.weightUnit, secondRow[9].ToString(), header.weightDec) + StringTable.Decode(19359);
                        }
                        else
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                        }
                        notes = notes + secondRow[9].ToString() + StringTable.Decode(7748);
                    }
                    else if (column == StringTable.Decode(18861))
                    {
                        // Volume (element 10) follows the same pattern, using the volume unit and
                        // decimal count.
                        if (firstRow[10].ToString() == secondRow[10].ToString())
                        {
                            if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + parser.FormatRoundedValue(header.volumeUnit, firstRow[10].ToString(), header.volumeDec) + StringTable.Decode(5256);
                                secondLine = secondLine + parser.FormatRoundedValue(header.volumeUnit, secondRow[10].ToString(), header.volumeDec) + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                            }
                        }
                        else if (advancedCheckBox.Checked)
                        {
                            firstLine = firstLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.volumeUnit, firstRow[10].ToString(), header.volumeDec) + StringTable.Decode(19359);
                            secondLine = secondLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.volumeUnit, secondRow[10].ToString(), header.volumeDec) + StringTable.Decode(19359);
                        }
                        else
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                        }
                        notes = notes + secondRow[10].ToString() + StringTable.Decode(7748);
                    }
                    else if (header.uda && column.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                        // The index comes from firstRow.Count and is used on both rows. Trailing
                        // values are taken in header order from the end of the first row.
                        int valueIndex = firstRow.Count - columnOffset;
                        if (firstRow[valueIndex].ToString() == secondRow[valueIndex].ToString())
                        {
                            firstLine = firstLine + firstRow[valueIndex].ToString() + StringTable.Decode(5256);
                            secondLine = secondLine + secondRow[valueIndex].ToString() + StringTable.Decode(5256);
                        }
                        else
                        {
                            firstLine = firstLine + StringTable.Decode(19348) + firstRow[valueIndex].ToString() + StringTable.Decode(19359);
                            secondLine = secondLine + StringTable.Decode(19348) + secondRow[valueIndex].ToString() + StringTable.Decode(19359);
                        }
                        // Moves the offset one step toward the end of the row, so the next
                        // trailing-value column reads the following element.
                        columnOffset--;
                    }
                    else if (header.template && column.StartsWith(StringTable.Decode(19104)))
                    {
                        // Template columns show their values only when the advanced box is ticked.
                        // Otherwise they show the plain text from entry 19340 when the values are
                        // equal and the enclosed text from entry 19350 when they differ. They add
                        // nothing to notes.
                        int valueIndex = firstRow.Count - columnOffset;
                        if (advancedCheckBox.Checked)
                        {
                            if (firstRow[valueIndex].ToString() == secondRow[valueIndex].ToString())
                            {
                                firstLine = firstLine + firstRow[valueIndex].ToString() + StringTable.Decode(5256);
                                secondLine = secondLine + secondRow[valueIndex].ToString() + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + firstRow[valueIndex].ToString() + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + secondRow[valueIndex].ToString() + StringTable.Decode(19359);
                            }
                        }
                        else if (firstRow[valueIndex].ToString() == secondRow[valueIndex].ToString())
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                        }
                        else
                        {
                            firstLine += StringTable.Decode(5256);
                            secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                        }
                        columnOffset--;
                    }
                }
                // Writes one notes entry, then the first-revision line followed by the
                // second-revision line, so each changed row always occupies two lines in this
                // order.
                changedNotes.Add(notes);
                writer.WriteLine(firstLine);
                writer.WriteLine(secondLine);
            }
            // Only pairs that no pending row matched are still in allAssembly here, because the
            // loop above removed the matched ones.
            if (allAssembly.Count > 0)
            {
                for (int pairIndex = 0; pairIndex < allAssembly.Count; pairIndex += 2)
                {
                    // The even index is the first-revision row and the odd one the second. The
                    // pair is read in place and not removed.
                    ArrayList firstRow = allAssembly[pairIndex] as ArrayList;
                    ArrayList secondRow = allAssembly[pairIndex + 1] as ArrayList;
                    string secondLine = string.Empty;
                    string firstLine = string.Empty;
                    notes = string.Empty;
                    // Reset for each pair, as in the pending loop, so trailing values are counted
                    // from the end of each row.
                    int columnOffset = extraColumnCount;
                    // Element 6 is handled as in the pending loop: the second line shows old and
                    // new values joined by the arrow when they differ.
                    if (firstRow[6].ToString() == secondRow[6].ToString())
                    {
                        firstLine = firstLine + firstRow[6].ToString() + StringTable.Decode(5256);
                        secondLine = secondLine + secondRow[6].ToString() + StringTable.Decode(5256);
                    }
                    else
                    {
                        firstLine = firstLine + firstRow[6].ToString() + StringTable.Decode(5256);
                        string arrow = StringTable.Decode(7748) + csLocalization.GetText(StringTable.Decode(19629)) + StringTable.Decode(7748);
                        secondLine = secondLine + StringTable.Decode(19348) + secondRow[6].ToString() + StringTable.Decode(19348) + arrow + firstRow[6].ToString() + StringTable.Decode(5256);
                    }
                    for (int columnIndex = 0; columnIndex < headers.Count; columnIndex++)
                    {
                        string column = headers[columnIndex];
                        if (column == StringTable.Decode(18914))
                        {
                            if (header.id)
                            {
                                firstLine = firstLine + firstRow[0].ToString() + StringTable.Decode(5256);
                                secondLine += StringTable.Decode(5256);
                                // As in the pending loop, this assigns rather than appends, so the
                                // notes restart with the id label and the second row's id.
                                notes = csLocalization.GetText(StringTable.Decode(19638)) + StringTable.Decode(19374);
                                notes = notes + secondRow[0].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(18925))
                        {
                            if (header.newOrigin)
                            {
                                firstLine = firstLine + csLocalization.GetText(StringTable.Decode(19418)) + StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19432)) + StringTable.Decode(5256);
                            }
                        }
                        else if (column == StringTable.Decode(19465))
                        {
                            if (header.name)
                            {
                                // Name, prefix and start number repeat the pending-loop pattern,
                                // using elements 2, 3 and 4 of each row.
                                if (firstRow[2].ToString() == secondRow[2].ToString())
                                {
                                    firstLine = firstLine + firstRow[2].ToString() + StringTable.Decode(5256);
                                    secondLine = secondLine + secondRow[2].ToString() + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine = firstLine + StringTable.Decode(19348) + firstRow[2].ToString() + StringTable.Decode(19359);
                                    secondLine = secondLine + StringTable.Decode(19348) + secondRow[2].ToString() + StringTable.Decode(19359);
                                }
                                notes = notes + secondRow[2].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(19487))
                        {
                            if (header.prefix)
                            {
                                if (firstRow[3].ToString() == secondRow[3].ToString())
                                {
                                    firstLine = firstLine + firstRow[3].ToString() + StringTable.Decode(5256);
                                    secondLine = secondLine + secondRow[3].ToString() + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine = firstLine + StringTable.Decode(19348) + firstRow[3].ToString() + StringTable.Decode(19359);
                                    secondLine = secondLine + StringTable.Decode(19348) + secondRow[3].ToString() + StringTable.Decode(19359);
                                }
                                notes = notes + secondRow[3].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(19494))
                        {
                            if (header.startNumber)
                            {
                                if (firstRow[4].ToString() == secondRow[4].ToString())
                                {
                                    firstLine = firstLine + firstRow[4].ToString() + StringTable.Decode(5256);
                                    secondLine = secondLine + secondRow[4].ToString() + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine = firstLine + StringTable.Decode(19348) + firstRow[4].ToString() + StringTable.Decode(19359);
                                    secondLine = secondLine + StringTable.Decode(19348) + secondRow[4].ToString() + StringTable.Decode(19359);
                                }
                                notes = notes + secondRow[4].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(19499))
                        {
                            // For leftover pairs, the four flag columns read no row element. Moved
                            // always writes the plain text from entry 19340, and changed always
                            // writes the enclosed text from entry 19350. Weld and bolt write the
                            // text from entry 19340 enclosed by the 19348 and 19359 strings.
                            if (header.moved)
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(19514))
                        {
                            if (header.changed)
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(19663))
                        {
                            if (header.weldChanged)
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(19359);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(19676))
                        {
                            // Here the column with the name from entry 19676 is gated by
                            // header.boltChanged, while the same column in the pending loop has no
                            // flag test.
                            if (header.boltChanged)
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(19359);
                                notes = notes + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(7748);
                            }
                        }
                        else if (column == StringTable.Decode(18847))
                        {
                            // Length, element 8, weight and volume repeat the pending-loop cases
                            // exactly, including the raw values in notes.
                            if (firstRow[7].ToString() == secondRow[7].ToString())
                            {
                                if (advancedCheckBox.Checked)
                                {
                                    firstLine = firstLine + parser.FormatRoundedValue(header.lengthUnit, firstRow[7].ToString(), header.lengthDec) + StringTable.Decode(5256);
                                    secondLine = secondLine + parser.FormatRoundedValue(header.lengthUnit, secondRow[7].ToString(), header.lengthDec) + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine += StringTable.Decode(5256);
                                    secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                }
                            }
                            else if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.lengthUnit, firstRow[7].ToString(), header.lengthDec) + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.lengthUnit, secondRow[7].ToString(), header.lengthDec) + StringTable.Decode(19359);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[7].ToString() + StringTable.Decode(7748);
                        }
                        else if (column == StringTable.Decode(18838))
                        {
                            if (firstRow[8].ToString() == secondRow[8].ToString())
                            {
                                if (advancedCheckBox.Checked)
                                {
                                    firstLine = firstLine + firstRow[8].ToString() + StringTable.Decode(5256);
                                    secondLine = secondLine + secondRow[8].ToString() + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine += StringTable.Decode(5256);
                                    secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                }
                            }
                            else if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + firstRow[8].ToString() + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + secondRow[8].ToString() + StringTable.Decode(19359);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[8].ToString() + StringTable.Decode(7748);
                        }
                        else if (column == StringTable.Decode(18854))
                        {
                            if (firstRow[9].ToString() == secondRow[9].ToString())
                            {
                                if (advancedCheckBox.Checked)
                                {
                                    firstLine = firstLine + parser.FormatRoundedValue(header.weightUnit, firstRow[9].ToString(), header.weightDec) + StringTable.Decode(5256);
                                    secondLine = secondLine + parser.FormatRoundedValue(header.weightUnit, secondRow[9].ToString(), header.weightDec) + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine += StringTable.Decode(5256);
                                    secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                }
                            }
                            else if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.weightUnit, firstRow[9].ToString(), header.weightDec) + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.weightUnit, secondRow[9].ToString(), header.weightDec) + StringTable.Decode(19359);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[9].ToString() + StringTable.Decode(7748);
                        }
                        else if (column == StringTable.Decode(18861))
                        {
                            if (firstRow[10].ToString() == secondRow[10].ToString())
                            {
                                if (advancedCheckBox.Checked)
                                {
                                    firstLine = firstLine + parser.FormatRoundedValue(header.volumeUnit, firstRow[10].ToString(), header.volumeDec) + StringTable.Decode(5256);
                                    secondLine = secondLine + parser.FormatRoundedValue(header.volumeUnit, secondRow[10].ToString(), header.volumeDec) + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine += StringTable.Decode(5256);
                                    secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                                }
                            }
                            else if (advancedCheckBox.Checked)
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.volumeUnit, firstRow[10].ToString(), header.volumeDec) + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + parser.FormatRoundedValue(header.volumeUnit, secondRow[10].ToString(), header.volumeDec) + StringTable.Decode(19359);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[10].ToString() + StringTable.Decode(7748);
                        }
                        else if (header.uda && column.ToUpper().StartsWith(StringTable.Decode(19091)))
                        {
                            int valueIndex = firstRow.Count - columnOffset;
                            if (firstRow[valueIndex].ToString() == secondRow[valueIndex].ToString())
                            {
                                firstLine = firstLine + firstRow[valueIndex].ToString() + StringTable.Decode(5256);
                                secondLine = secondLine + secondRow[valueIndex].ToString() + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine = firstLine + StringTable.Decode(19348) + firstRow[valueIndex].ToString() + StringTable.Decode(19359);
                                secondLine = secondLine + StringTable.Decode(19348) + secondRow[valueIndex].ToString() + StringTable.Decode(19359);
                            }
                            notes = notes + secondRow[valueIndex].ToString() + StringTable.Decode(7748);
                            columnOffset--;
                        }
                        else if (header.template && column.StartsWith(StringTable.Decode(19104)))
                        {
                            // Template handling matches the pending loop and again adds nothing to
                            // notes.
                            int valueIndex = firstRow.Count - columnOffset;
                            if (advancedCheckBox.Checked)
                            {
                                if (firstRow[valueIndex].ToString() == secondRow[valueIndex].ToString())
                                {
                                    firstLine = firstLine + firstRow[valueIndex].ToString() + StringTable.Decode(5256);
                                    secondLine = secondLine + secondRow[valueIndex].ToString() + StringTable.Decode(5256);
                                }
                                else
                                {
                                    firstLine = firstLine + StringTable.Decode(19348) + firstRow[valueIndex].ToString() + StringTable.Decode(19359);
                                    secondLine = secondLine + StringTable.Decode(19348) + secondRow[valueIndex].ToString() + StringTable.Decode(19359);
                                }
                            }
                            else if (firstRow[valueIndex].ToString() == secondRow[valueIndex].ToString())
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + csLocalization.GetText(StringTable.Decode(19340)) + StringTable.Decode(5256);
                            }
                            else
                            {
                                firstLine += StringTable.Decode(5256);
                                secondLine = secondLine + StringTable.Decode(19348) + csLocalization.GetText(StringTable.Decode(19350)) + StringTable.Decode(19359);
                            }
                            columnOffset--;
                        }
                    }
                    // Leftover pairs add to the same changedNotes list as pending rows, so its
                    // entries follow the order in which the rows were written.
                    changedNotes.Add(notes);
                    writer.WriteLine(firstLine);
                    writer.WriteLine(secondLine);
                }
            }
            // The new-row section gets its own header, with false passed and the localized title
            // from entry 19783. extraColumnCount is recomputed because rows in this section may
            // carry a different number of trailing values.
            if (newAssembly.Count > 0)
            {
                writer.WriteLine();
                writer.WriteLine();
                string newHeaderLine = string.Empty;
                extraColumnCount = AppendRevisionNotes(ref newHeaderLine, header, headers, false, csLocalization.GetText(StringTable.Decode(19783)));
                writer.WriteLine(newHeaderLine);
            }
            for (int newIndex = 0; newIndex < newAssembly.Count; newIndex++)
            {
                ArrayList newRow = newAssembly[newIndex] as ArrayList;
                // New rows use a different layout from changed rows. Element 5 opens the line,
                // then come id 0, name 1, prefix 2, start number 3, length 6, element 7, weight 8
                // and volume 9. Each new row is written as a single line.
                string newLine = newRow[5].ToString() + StringTable.Decode(5256);
                notes = string.Empty;
                int columnOffset = extraColumnCount;
                for (int columnIndex = 0; columnIndex < headers.Count; columnIndex++)
                {
                    string column = headers[columnIndex];
                    if (column == StringTable.Decode(18914))
                    {
                        if (header.id)
                        {
                            newLine = newLine + newRow[0].ToString() + StringTable.Decode(5256);
                            // As in the changed sections, the id column replaces the notes
                            // gathered so far instead of appending to them.
                            notes = csLocalization.GetText(StringTable.Decode(19638)) + StringTable.Decode(19374);
                            notes = notes + newRow[0].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(18925))
                    {
                        if (header.newOrigin)
                        {
                            // The origin column shows the fixed localized label from entry 19814
                            // instead of a revision label.
                            newLine = newLine + csLocalization.GetText(StringTable.Decode(19814)) + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(19465))
                    {
                        if (header.name)
                        {
                            newLine = newLine + newRow[1].ToString() + StringTable.Decode(5256);
                            notes = notes + newRow[1].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(19487))
                    {
                        if (header.prefix)
                        {
                            newLine = newLine + newRow[2].ToString() + StringTable.Decode(5256);
                            notes = notes + newRow[2].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(19494))
                    {
                        if (header.startNumber)
                        {
                            newLine = newLine + newRow[3].ToString() + StringTable.Decode(5256);
                            notes = notes + newRow[3].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (column == StringTable.Decode(18847))
                    {
                        // Here notes record the formatted value, so FormatRoundedValue is called
                        // twice with the same arguments.
                        newLine = newLine + parser.FormatRoundedValue(header.lengthUnit, newRow[6].ToString(), header.lengthDec) + StringTable.Decode(5256);
                        notes = notes + parser.FormatRoundedValue(header.lengthUnit, newRow[6].ToString(), header.lengthDec) + StringTable.Decode(7748);
                    }
                    else if (column == StringTable.Decode(18838))
                    {
                        // Element 7 is written and noted as stored, without formatting, like
                        // element 8 of changed rows.
                        newLine = newLine + newRow[7].ToString() + StringTable.Decode(5256);
                        notes = notes + newRow[7].ToString() + StringTable.Decode(7748);
                    }
                    else if (column == StringTable.Decode(18854))
                    {
                        newLine = newLine + parser.FormatRoundedValue(header.weightUnit, newRow[8].ToString(), header.weightDec) + StringTable.Decode(5256);
                        notes = notes + parser.FormatRoundedValue(header.weightUnit, newRow[8].ToString(), header.weightDec) + StringTable.Decode(7748);
                    }
                    else if (column == StringTable.Decode(18861))
                    {
                        newLine = newLine + parser.FormatRoundedValue(header.volumeUnit, newRow[9].ToString(), header.volumeDec) + StringTable.Decode(5256);
                        notes = notes + parser.FormatRoundedValue(header.volumeUnit, newRow[9].ToString(), header.volumeDec) + StringTable.Decode(7748);
                    }
                    else if (header.uda && column.ToUpper().StartsWith(StringTable.Decode(19091)) || header.template && column.StartsWith(StringTable.Decode(19104)))
                    {
                        // For example, with newRow.Count 12 and an offset of 2, the first matching
                        // column reads index 10 and the next reads 11.
                        int valueIndex = newRow.Count - columnOffset;
                        newLine = newLine + newRow[valueIndex].ToString() + StringTable.Decode(5256);
                        notes = notes + newRow[valueIndex].ToString() + StringTable.Decode(7748);
                        columnOffset--;
                    }
                }
                newNotes.Add(notes);
                writer.WriteLine(newLine);
            }
            // The deleted section also gets its own header, with the localized title from entry
            // 19824, and it recomputes extraColumnCount in the same way.
            if (deleteAssembly.Count > 0)
            {
                writer.WriteLine();
                writer.WriteLine();
                string deletedHeaderLine = string.Empty;
                extraColumnCount = AppendRevisionNotes(ref deletedHeaderLine, header, headers, false, csLocalization.GetText(StringTable.Decode(19824)));
                writer.WriteLine(deletedHeaderLine);
            }
            for (int deletedIndex = 0; deletedIndex < deleteAssembly.Count; deletedIndex++)
            {
                ArrayList deletedRow = deleteAssembly[deletedIndex] as ArrayList;
                // Deleted rows use the new-row layout, with element 5 first, and collect no notes.
                string deletedLine = deletedRow[5].ToString() + StringTable.Decode(5256);
                int columnOffset = extraColumnCount;
                for (int columnIndex = 0; columnIndex < headers.Count; columnIndex++)
                {
                    string column = headers[columnIndex];
                    if (column == StringTable.Decode(18914))
                    {
                        if (header.id)
                        {
                            deletedLine = deletedLine + deletedRow[0].ToString() + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(18925))
                    {
                        if (header.newOrigin)
                        {
                            // The origin column shows the localized label from entry 19731.
                            deletedLine = deletedLine + csLocalization.GetText(StringTable.Decode(19731)) + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(19465))
                    {
                        if (header.name)
                        {
                            deletedLine = deletedLine + deletedRow[1].ToString() + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(19487))
                    {
                        if (header.prefix)
                        {
                            deletedLine = deletedLine + deletedRow[2].ToString() + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(19494))
                    {
                        if (header.startNumber)
                        {
                            deletedLine = deletedLine + deletedRow[3].ToString() + StringTable.Decode(5256);
                        }
                    }
                    else if (column == StringTable.Decode(18847))
                    {
                        // Length, weight and volume are formatted with the header's units and
                        // decimal counts. Element 7 is written as stored.
                        deletedLine = deletedLine + parser.FormatRoundedValue(header.lengthUnit, deletedRow[6].ToString(), header.lengthDec) + StringTable.Decode(5256);
                    }
                    else if (column == StringTable.Decode(18838))
                    {
                        deletedLine = deletedLine + deletedRow[7].ToString() + StringTable.Decode(5256);
                    }
                    else if (column == StringTable.Decode(18854))
                    {
                        deletedLine = deletedLine + parser.FormatRoundedValue(header.weightUnit, deletedRow[8].ToString(), header.weightDec) + StringTable.Decode(5256);
                    }
                    else if (column == StringTable.Decode(18861))
                    {
                        deletedLine = deletedLine + parser.FormatRoundedValue(header.volumeUnit, deletedRow[9].ToString(), header.volumeDec) + StringTable.Decode(5256);
                    }
                    else if (header.uda && column.ToUpper().StartsWith(StringTable.Decode(19091)) || header.template && column.StartsWith(StringTable.Decode(19104)))
                    {
                        // Trailing values are read from the end of the row, as in the new-row
                        // section.
                        int valueIndex = deletedRow.Count - columnOffset;
                        deletedLine = deletedLine + deletedRow[valueIndex].ToString() + StringTable.Decode(5256);
                        columnOffset--;
                    }
                }
                writer.WriteLine(deletedLine);
            }
            // Closing flushes the buffered text and releases the file before it is opened on the
            // next lines, so the opened report has its full content.
            writer.Close();
            if (OpenReportCheckBox.Checked)
            {
                // Opens the finished report through Process.Start only when the form's open-report
                // box is ticked.
                Process.Start(filePath);
            }
            // Adds three entries in this order: the changed-row notes list, the new-row notes
            // list, and the string decoded from entry 19753.
            reportSections.Add(changedNotes);
            reportSections.Add(newNotes);
            reportSections.Add(StringTable.Decode(19753));
        }
    }
}
