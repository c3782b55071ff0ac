/*
 * Fills the report grid with one row per assembly entry, taken from four lists in this order:
 * modified entries, pairs of compared entries that were not matched, listed entries and moved
 * entries. A RevisionReportParser first fills an AssemblyHeader and the column-name list from the
 * selected columns. The header's flags decide which grid columns are created, and the same flags,
 * checked again in each row loop, decide which cells a row gets, so cells stay aligned with
 * columns. Each row also adds its integer id to columnIndexes in the order rows are added. The
 * caller's lists are changed: modified entries get a field inserted and matched compared pairs are
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using GarbeTia;
using Tekla.Structures.Model;

internal partial class ReportForm : Form
{
    /// <summary>
    /// Each element of the four lists must be an ArrayList whose field 0 parses as an int;
    /// otherwise the cast yields null or int.Parse throws. comparedItems is read as consecutive
    /// pairs, so its count is expected to be even. Every row loop visits columnNames in the same
    /// order as the header loop, which keeps each cell under its own column.
    /// </summary>
    internal void FillReportGrid(ArrayList modifiedItems, ArrayList comparedItems, ArrayList listedItems, ArrayList movedItems, Model model, List<string> selectedColumns)
    {
        // The option check box is hidden only when all four lists are empty; nothing in this
        // method makes it visible again.
        if (modifiedItems.Count < 1 && comparedItems.Count < 1 && listedItems.Count < 1 && movedItems.Count < 1)
        {
            this.optionCheckBox.Visible = false;
        }
        // ParseAssemblyHeader fills columnNames by reference and sets the header's show flags,
        // units and decimal counts from selectedColumns.
        List<string> columnNames = new List<string>();
        AssemblyHeader assemblyHeader = new AssemblyHeader(ref columnNames);
        RevisionReportParser parser = new RevisionReportParser(this.mainForm);
        parser.ParseAssemblyHeader(ref assemblyHeader, ref columnNames, selectedColumns);
        // Clearing first means a repeated call rebuilds the columns instead of adding a second
        // set.
        this.reportGrid.Columns.Clear();
        // Counts the uda and template columns added below; each row loop uses this count to find
        // those values among the last fields of a row.
        int extraColumnCount = 0;
        // A name adds a column only when its flag is set; a name that matches no branch adds no
        // column, and the row loops add no cell for it either.
        for (int i = 0; i < columnNames.Count; i++)
        {
            string text = columnNames[i];
            if (text == StringTable.Decode(18914))
            {
                if (assemblyHeader.id)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(18914), this.mainForm.csLocalization.GetText(StringTable.Decode(5691)));
                }
            }
            else if (text == StringTable.Decode(19465))
            {
                if (assemblyHeader.name)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(18865), this.mainForm.csLocalization.GetText(StringTable.Decode(5700)));
                }
            }
            else if (text == StringTable.Decode(45212))
            {
                if (assemblyHeader.posNumber)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(70064), this.mainForm.csLocalization.GetText(StringTable.Decode(5710)));
                }
            }
            else if (text == StringTable.Decode(19487))
            {
                if (assemblyHeader.prefix)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(19487), this.mainForm.csLocalization.GetText(StringTable.Decode(5714)));
                }
            }
            else if (text == StringTable.Decode(19494))
            {
                if (assemblyHeader.startNumber)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(70073), this.mainForm.csLocalization.GetText(StringTable.Decode(5734)));
                }
            }
            else if (text == StringTable.Decode(19499))
            {
                if (assemblyHeader.moved)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(70222), this.mainForm.csLocalization.GetText(StringTable.Decode(5744)));
                }
            }
            else if (text == StringTable.Decode(19514))
            {
                if (assemblyHeader.changed)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(70237), this.mainForm.csLocalization.GetText(StringTable.Decode(5644)));
                }
            }
            else if (text == StringTable.Decode(19663))
            {
                if (assemblyHeader.weldChanged)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(70242), this.mainForm.csLocalization.GetText(StringTable.Decode(5662)));
                }
            }
            else if (text == StringTable.Decode(19676))
            {
                if (assemblyHeader.boltChanged)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(70263), this.mainForm.csLocalization.GetText(StringTable.Decode(45185)));
                }
            }
            else if (text == StringTable.Decode(18838))
            {
                if (assemblyHeader.material)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(18838), this.mainForm.csLocalization.GetText(StringTable.Decode(3973)));
                }
            }
            else if (text == StringTable.Decode(18847))
            {
                if (assemblyHeader.length)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(18847), this.mainForm.csLocalization.GetText(StringTable.Decode(4079)));
                }
            }
            else if (text == StringTable.Decode(18854))
            {
                if (assemblyHeader.weight)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(18854), this.mainForm.csLocalization.GetText(StringTable.Decode(5782)));
                }
            }
            else if (text == StringTable.Decode(18861))
            {
                if (assemblyHeader.volume)
                {
                    this.reportGrid.Columns.Add(StringTable.Decode(18861), this.mainForm.csLocalization.GetText(StringTable.Decode(5786)));
                }
            }
            else if (assemblyHeader.uda && columnNames[i].ToUpper().StartsWith(StringTable.Decode(19091)))
            {
                // The header text keeps only the part of the name after its first four characters;
                // a name shorter than four characters would make Substring throw.
                string udaName = columnNames[i].Substring(4, columnNames[i].Length - 4);
                this.reportGrid.Columns.Add(columnNames[i], this.mainForm.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + udaName);
                extraColumnCount++;
            }
            else if (assemblyHeader.template && columnNames[i].StartsWith(StringTable.Decode(19104)))
            {
                // Same as the uda case, but the first nine characters are dropped.
                string templateName = columnNames[i].Substring(9, columnNames[i].Length - 9);
                this.reportGrid.Columns.Add(columnNames[i], this.mainForm.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + templateName);
                extraColumnCount++;
            }
        }
        // This last column is always added. Modified, compared and listed rows put an empty string
        // in it; moved rows put text built from six of their fields.
        this.reportGrid.Columns.Add(StringTable.Decode(69817), this.mainForm.csLocalization.GetText(StringTable.Decode(69960)));
        // Rows are added in list order, so row j of the grid is the j-th modified entry only when
        // the grid held no rows before this loop.
        for (int j = 0; j < modifiedItems.Count; j++)
        {
            ArrayList rowData = modifiedItems[j] as ArrayList;
            // sourceRow points to the same list as rowData, so the insert below also shifts
            // sourceRow; the indexes 11 to 14 read from it on a match depend on that.
            ArrayList sourceRow = modifiedItems[j] as ArrayList;
            // Inserts the value 1 at index 5 of the caller's list, moving every later field up by
            // one. For example, a value at index 6 moves to 7, which is the index read for
            // posNumber below. Calling this method twice with the same list inserts a second
            // value.
            rowData.Insert(5, 1);
            // Stays 0 unless a compared pair matches; then it counts the four fields appended to
            // the end of rowData.
            int tailOffset = 0;
            int itemId = int.Parse(rowData[0].ToString());
            // The id is recorded before any match, so columnIndexes gets exactly one entry per
            // modified row.
            this.columnIndexes.Add(itemId);
            // Only the first entry of each pair is compared with the id. After the first match the
            // loop stops, so a later pair with the same id stays in the list.
            for (int k = 0; k < comparedItems.Count; k += 2)
            {
                if (int.Parse((comparedItems[k] as ArrayList)[0].ToString()) == itemId)
                {
                    // On a match, the row is rebuilt from the compared entry, and sourceRow values
                    // 11 to 14 are appended. After the insert above, those are volume and the
                    // moved, changed and weld flags, so they become the last four fields of
                    // rowData. The uda and template values read from the tail below skip these
                    // four appended fields.
                    rowData = (comparedItems[k] as ArrayList);
                    rowData.Add(sourceRow[11]);
                    rowData.Add(sourceRow[12]);
                    rowData.Add(sourceRow[13]);
                    rowData.Add(sourceRow[14]);
                    tailOffset = 4;
                    // The second entry is removed first so that index k still points at the first
                    // one. Removing the pair keeps it out of the compared-row loop below and makes
                    // comparedItems.Count / 2 count only unmatched pairs.
                    comparedItems.RemoveAt(k + 1);
                    comparedItems.RemoveAt(k);
                    break;
                }
            }
            List<string> cells = new List<string>();
            // Reset for each row, so every row reads its extra values from the same relative tail
            // positions.
            int remainingExtra = extraColumnCount;
            for (int l = 0; l < columnNames.Count; l++)
            {
                string column = columnNames[l];
                if (column == StringTable.Decode(18914))
                {
                    if (assemblyHeader.id)
                    {
                        cells.Add(rowData[0].ToString());
                    }
                }
                else if (column == StringTable.Decode(19465))
                {
                    if (assemblyHeader.name)
                    {
                        cells.Add(rowData[2].ToString());
                    }
                }
                else if (column == StringTable.Decode(45212))
                {
                    if (assemblyHeader.posNumber)
                    {
                        cells.Add(rowData[7].ToString());
                    }
                }
                else if (column == StringTable.Decode(19487))
                {
                    if (assemblyHeader.prefix)
                    {
                        cells.Add(rowData[3].ToString());
                    }
                }
                else if (column == StringTable.Decode(19494))
                {
                    if (assemblyHeader.startNumber)
                    {
                        cells.Add(rowData[4].ToString());
                    }
                }
                else if (column == StringTable.Decode(19499))
                {
                    if (assemblyHeader.moved)
                    {
                        cells.Add(rowData[12].ToString());
                    }
                }
                else if (column == StringTable.Decode(19514))
                {
                    if (assemblyHeader.changed)
                    {
                        cells.Add(rowData[13].ToString());
                    }
                }
                else if (column == StringTable.Decode(19663))
                {
                    if (assemblyHeader.weldChanged)
                    {
                        cells.Add(rowData[14].ToString());
                    }
                }
                else if (column == StringTable.Decode(19676))
                {
                    // Only this column is guarded by a count check. A row with 15 or fewer fields
                    // gets an empty cell here.
                    if (assemblyHeader.boltChanged)
                    {
                        cells.Add(rowData.Count > 15 ? rowData[15].ToString() : string.Empty);
                    }
                }
                else if (column == StringTable.Decode(18847))
                {
                    if (assemblyHeader.length)
                    {
                        // Length, weight and volume are passed with their unit and decimal count
                        // from the header, and the cell takes whatever string FormatRoundedValue
                        // returns.
                        cells.Add(parser.FormatRoundedValue(assemblyHeader.lengthUnit, rowData[8].ToString(), assemblyHeader.lengthDec));
                    }
                }
                else if (column == StringTable.Decode(18838))
                {
                    if (assemblyHeader.material)
                    {
                        cells.Add(rowData[9].ToString());
                    }
                }
                else if (column == StringTable.Decode(18854))
                {
                    if (assemblyHeader.weight)
                    {
                        cells.Add(parser.FormatRoundedValue(assemblyHeader.weightUnit, rowData[10].ToString(), assemblyHeader.weightDec));
                    }
                }
                else if (column == StringTable.Decode(18861))
                {
                    if (assemblyHeader.volume)
                    {
                        cells.Add(parser.FormatRoundedValue(assemblyHeader.volumeUnit, rowData[11].ToString(), assemblyHeader.volumeDec));
                    }
                }
                else if (assemblyHeader.uda && columnNames[l].ToUpper().StartsWith(StringTable.Decode(19091)) || assemblyHeader.template && columnNames[l].StartsWith(StringTable.Decode(19104)))
                {
                    // Uda and template values are read from the end of the row in column order.
                    // For example, with two extra columns, no match and 20 fields, the first extra
                    // column reads index 20 - 0 - 2 = 18 and the next reads 19. After a match with
                    // 24 fields, the reads are 24 - 4 - 2 = 18 and then 19.
                    cells.Add(rowData[rowData.Count - tailOffset - remainingExtra].ToString());
                    remainingExtra--;
                }
            }
            // Fills the last column added after the header loop, so the cell count equals the
            // column count.
            cells.Add("");
            string[] array = cells.ToArray();
            this.reportGrid.Rows.Add(array);
            // Every modified row gets the same localized header text.
            this.reportGrid.Rows[j].HeaderCell.Value = this.mainForm.csLocalization.GetText(StringTable.Decode(70148));
        }
        // Only pairs with no matching modified entry are left here, because the loop above removed
        // each matched pair.
        if (comparedItems.Count > 0)
        {
            // Counts the rows added in this loop, so the header index continues right after the
            // modified rows.
            int pairIndex = 0;
            for (int p = 0; p < comparedItems.Count; p += 2)
            {
                // Only the second entry of each unmatched pair is shown; the first entry is not
                // read in this loop.
                ArrayList pairRow = comparedItems[p + 1] as ArrayList;
                int pairId = int.Parse(pairRow[0].ToString());
                this.columnIndexes.Add(pairId);
                List<string> pairCells = new List<string>();
                int pairExtra = extraColumnCount;
                // These entries have had no field inserted, so each shown field sits one index
                // lower than in a modified row. For example, posNumber is read from 6 here and
                // from 7 there, and length from 7 here and from 8 there.
                for (int n = 0; n < columnNames.Count; n++)
                {
                    string column = columnNames[n];
                    if (column == StringTable.Decode(18914))
                    {
                        if (assemblyHeader.id)
                        {
                            pairCells.Add(pairRow[0].ToString());
                        }
                    }
                    else if (column == StringTable.Decode(19465))
                    {
                        if (assemblyHeader.name)
                        {
                            pairCells.Add(pairRow[2].ToString());
                        }
                    }
                    else if (column == StringTable.Decode(45212))
                    {
                        if (assemblyHeader.posNumber)
                        {
                            pairCells.Add(pairRow[6].ToString());
                        }
                    }
                    else if (column == StringTable.Decode(19487))
                    {
                        if (assemblyHeader.prefix)
                        {
                            pairCells.Add(pairRow[3].ToString());
                        }
                    }
                    else if (column == StringTable.Decode(19494))
                    {
                        if (assemblyHeader.startNumber)
                        {
                            pairCells.Add(pairRow[4].ToString());
                        }
                    }
                    else if (column == StringTable.Decode(19499))
                    {
                        if (assemblyHeader.moved)
                        {
                            // The moved, changed, weld and bolt cells hold fixed decoded strings
                            // rather than row values. The changed column uses a different string
                            // from the other three.
                            pairCells.Add(StringTable.Decode(10444));
                        }
                    }
                    else if (column == StringTable.Decode(19514))
                    {
                        if (assemblyHeader.changed)
                        {
                            pairCells.Add(StringTable.Decode(10447));
                        }
                    }
                    else if (column == StringTable.Decode(19663))
                    {
                        if (assemblyHeader.weldChanged)
                        {
                            pairCells.Add(StringTable.Decode(10444));
                        }
                    }
                    else if (column == StringTable.Decode(19676))
                    {
                        if (assemblyHeader.boltChanged)
                        {
                            pairCells.Add(StringTable.Decode(10444));
                        }
                    }
                    else if (column == StringTable.Decode(18847))
                    {
                        if (assemblyHeader.length)
                        {
                            pairCells.Add(parser.FormatRoundedValue(assemblyHeader.lengthUnit, pairRow[7].ToString(), assemblyHeader.lengthDec));
                        }
                    }
                    else if (column == StringTable.Decode(18838))
                    {
                        if (assemblyHeader.material)
                        {
                            pairCells.Add(pairRow[8].ToString());
                        }
                    }
                    else if (column == StringTable.Decode(18854))
                    {
                        if (assemblyHeader.weight)
                        {
                            pairCells.Add(parser.FormatRoundedValue(assemblyHeader.weightUnit, pairRow[9].ToString(), assemblyHeader.weightDec));
                        }
                    }
                    else if (column == StringTable.Decode(18861))
                    {
                        if (assemblyHeader.volume)
                        {
                            pairCells.Add(parser.FormatRoundedValue(assemblyHeader.volumeUnit, pairRow[10].ToString(), assemblyHeader.volumeDec));
                        }
                    }
                    else if (assemblyHeader.uda && columnNames[n].ToUpper().StartsWith(StringTable.Decode(19091)) || assemblyHeader.template && columnNames[n].StartsWith(StringTable.Decode(19104)))
                    {
                        // No appended fields are counted here, so the extra values are simply the
                        // last pairExtra fields of the row.
                        pairCells.Add(pairRow[pairRow.Count - pairExtra].ToString());
                        pairExtra--;
                    }
                }
                pairCells.Add("");
                string[] array2 = pairCells.ToArray();
                this.reportGrid.Rows.Add(array2);
                // For example, with 3 modified rows, the second compared row goes to index 3 + 1 =
                // 4.
                this.reportGrid.Rows[modifiedItems.Count + pairIndex].HeaderCell.Value = this.mainForm.csLocalization.GetText(StringTable.Decode(70148));
                pairIndex++;
            }
        }
        // Listed entries use a shorter layout: name at 1, prefix 2, start number 3, posNumber 5,
        // length 6, material 7, weight 8 and volume 9.
        for (int q = 0; q < listedItems.Count; q++)
        {
            ArrayList listedRow = listedItems[q] as ArrayList;
            int listedId = int.Parse(listedRow[0].ToString());
            // Keeps columnIndexes in step with the rows, after the ids of the modified and
            // compared rows.
            this.columnIndexes.Add(listedId);
            List<string> listedCells = new List<string>();
            int listedExtra = extraColumnCount;
            for (int r = 0; r < columnNames.Count; r++)
            {
                string column = columnNames[r];
                if (column == StringTable.Decode(18914))
                {
                    if (assemblyHeader.id)
                    {
                        listedCells.Add(listedRow[0].ToString());
                    }
                }
                else if (column == StringTable.Decode(19465))
                {
                    if (assemblyHeader.name)
                    {
                        listedCells.Add(listedRow[1].ToString());
                    }
                }
                else if (column == StringTable.Decode(45212))
                {
                    if (assemblyHeader.posNumber)
                    {
                        listedCells.Add(listedRow[5].ToString());
                    }
                }
                else if (column == StringTable.Decode(19487))
                {
                    if (assemblyHeader.prefix)
                    {
                        listedCells.Add(listedRow[2].ToString());
                    }
                }
                else if (column == StringTable.Decode(19494))
                {
                    if (assemblyHeader.startNumber)
                    {
                        listedCells.Add(listedRow[3].ToString());
                    }
                }
                else if (column == StringTable.Decode(19499))
                {
                    if (assemblyHeader.moved)
                    {
                        // The moved, changed, weld and bolt columns get empty cells for listed
                        // rows, and only to keep the cells aligned with the columns.
                        listedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(19514))
                {
                    if (assemblyHeader.changed)
                    {
                        listedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(19663))
                {
                    if (assemblyHeader.weldChanged)
                    {
                        listedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(19676))
                {
                    if (assemblyHeader.boltChanged)
                    {
                        listedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(18847))
                {
                    if (assemblyHeader.length)
                    {
                        listedCells.Add(parser.FormatRoundedValue(assemblyHeader.lengthUnit, listedRow[6].ToString(), assemblyHeader.lengthDec));
                    }
                }
                else if (column == StringTable.Decode(18838))
                {
                    if (assemblyHeader.material)
                    {
                        listedCells.Add(listedRow[7].ToString());
                    }
                }
                else if (column == StringTable.Decode(18854))
                {
                    if (assemblyHeader.weight)
                    {
                        listedCells.Add(parser.FormatRoundedValue(assemblyHeader.weightUnit, listedRow[8].ToString(), assemblyHeader.weightDec));
                    }
                }
                else if (column == StringTable.Decode(18861))
                {
                    if (assemblyHeader.volume)
                    {
                        listedCells.Add(parser.FormatRoundedValue(assemblyHeader.volumeUnit, listedRow[9].ToString(), assemblyHeader.volumeDec));
                    }
                }
                else if (assemblyHeader.uda && columnNames[r].ToUpper().StartsWith(StringTable.Decode(19091)) || assemblyHeader.template && columnNames[r].StartsWith(StringTable.Decode(19104)))
                {
                    // As for compared rows, the extra values are the last listedExtra fields of
                    // the row, in column order.
                    listedCells.Add(listedRow[listedRow.Count - listedExtra].ToString());
                    listedExtra--;
                }
            }
            listedCells.Add("");
            string[] array3 = listedCells.ToArray();
            this.reportGrid.Rows.Add(array3);
            // comparedItems.Count / 2 is the number of unmatched pairs shown above. For example, 3
            // modified rows and 4 remaining compared entries put the first listed row at index 3 +
            // 2 + 0 = 5.
            this.reportGrid.Rows[modifiedItems.Count + comparedItems.Count / 2 + q].HeaderCell.Value = this.mainForm.csLocalization.GetText(StringTable.Decode(19814));
        }
        // Moved entries have the same field layout as listed entries for the shown columns, and
        // also carry six more values at indexes 10 to 15 for the last column.
        for (int s = 0; s < movedItems.Count; s++)
        {
            ArrayList movedRow = movedItems[s] as ArrayList;
            int movedId = int.Parse(movedRow[0].ToString());
            this.columnIndexes.Add(movedId);
            List<string> movedCells = new List<string>();
            int movedExtra = extraColumnCount;
            // As in the listed loop, flag columns get empty cells and extra values come from the
            // end of the row. Those six values come before the extra fields, because the extras
            // are read from the end.
            for (int t = 0; t < columnNames.Count; t++)
            {
                string column = columnNames[t];
                if (column == StringTable.Decode(18914))
                {
                    if (assemblyHeader.id)
                    {
                        movedCells.Add(movedRow[0].ToString());
                    }
                }
                else if (column == StringTable.Decode(19465))
                {
                    if (assemblyHeader.name)
                    {
                        movedCells.Add(movedRow[1].ToString());
                    }
                }
                else if (column == StringTable.Decode(45212))
                {
                    if (assemblyHeader.posNumber)
                    {
                        movedCells.Add(movedRow[5].ToString());
                    }
                }
                else if (column == StringTable.Decode(19487))
                {
                    if (assemblyHeader.prefix)
                    {
                        movedCells.Add(movedRow[2].ToString());
                    }
                }
                else if (column == StringTable.Decode(19494))
                {
                    if (assemblyHeader.startNumber)
                    {
                        movedCells.Add(movedRow[3].ToString());
                    }
                }
                else if (column == StringTable.Decode(19499))
                {
                    if (assemblyHeader.moved)
                    {
                        movedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(19514))
                {
                    if (assemblyHeader.changed)
                    {
                        movedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(19663))
                {
                    if (assemblyHeader.weldChanged)
                    {
                        movedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(19676))
                {
                    if (assemblyHeader.boltChanged)
                    {
                        movedCells.Add(string.Empty);
                    }
                }
                else if (column == StringTable.Decode(18847))
                {
                    if (assemblyHeader.length)
                    {
                        movedCells.Add(parser.FormatRoundedValue(assemblyHeader.lengthUnit, movedRow[6].ToString(), assemblyHeader.lengthDec));
                    }
                }
                else if (column == StringTable.Decode(18838))
                {
                    if (assemblyHeader.material)
                    {
                        movedCells.Add(movedRow[7].ToString());
                    }
                }
                else if (column == StringTable.Decode(18854))
                {
                    if (assemblyHeader.weight)
                    {
                        movedCells.Add(parser.FormatRoundedValue(assemblyHeader.weightUnit, movedRow[8].ToString(), assemblyHeader.weightDec));
                    }
                }
                else if (column == StringTable.Decode(18861))
                {
                    if (assemblyHeader.volume)
                    {
                        movedCells.Add(parser.FormatRoundedValue(assemblyHeader.volumeUnit, movedRow[9].ToString(), assemblyHeader.volumeDec));
                    }
                }
                else if (assemblyHeader.uda && columnNames[t].ToUpper().StartsWith(StringTable.Decode(19091)) || assemblyHeader.template && columnNames[t].StartsWith(StringTable.Decode(19104)))
                {
                    movedCells.Add(movedRow[movedRow.Count - movedExtra].ToString());
                    movedExtra--;
                }
            }
            // Builds the last cell from fields 10 to 15 in two groups of three, with decoded text
            // before, between and after the values. Each value has any comma replaced by a dot, so
            // a decimal comma from the current culture shows as a dot.
            movedCells.Add(StringTable.Decode(29527) + movedRow[10].ToString().Replace(',', '.') + StringTable.Decode(20156) + movedRow[11].ToString().Replace(',', '.') + StringTable.Decode(20156) + movedRow[12].ToString().Replace(',', '.') + StringTable.Decode(70006) + movedRow[13].ToString().Replace(',', '.') + StringTable.Decode(20156) + movedRow[14].ToString().Replace(',', '.') + StringTable.Decode(20156) + movedRow[15].ToString().Replace(',', '.') + StringTable.Decode(29521));
            string[] array4 = movedCells.ToArray();
            this.reportGrid.Rows.Add(array4);
            // The index skips the modified rows, the unmatched compared rows and the listed rows.
            // For example, with 3, 2 and 4 of those, the first moved row is at index 9.
            this.reportGrid.Rows[modifiedItems.Count + comparedItems.Count / 2 + listedItems.Count + s].HeaderCell.Value = this.mainForm.csLocalization.GetText(StringTable.Decode(19731));
        }
    }
}
