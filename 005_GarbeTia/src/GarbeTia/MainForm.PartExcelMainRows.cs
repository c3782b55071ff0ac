/*
 * Writes rows of a spreadsheet report, one group of rows per entry in the report's MainNames list.
 * WriteReportSection writes two rows for each entry. The first row holds property values taken
 * from the deletedParts entry whose header matches the name. The second row holds the entry's
 * sorted position numbers and its position count. RemoveDeletedPart writes only that second kind
 * of row for one given mark, then deletes the mark from MainNames and MainGroups. A mark removed
 * that way is no longer visited by a later WriteReportSection call on the same report. Both
 * methods share form state: deletedParts, excludedMarks, dbConnection, rightListBox and the column
 * hash constants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using pelnovel;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;
using Tekla.Structures.Datatype;

using Microsoft.Win32;

using System.Data.SQLite;

using Rebar = Tekla.Structures.Model.Reinforcement;
using Model = Tekla.Structures.Model.Model;
using Datatype = Tekla.Structures.Datatype;
using Part = Tekla.Structures.Model.Part;
using Weld = Tekla.Structures.Model.Weld;
using Connection = Tekla.Structures.Model.Connection;
using Fitting = Tekla.Structures.Model.Fitting;
using Seam = Tekla.Structures.Model.Seam;
using BaseWeld = Tekla.Structures.Model.BaseWeld;
using ContourPlate = Tekla.Structures.Model.ContourPlate;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region FUNCTIONS

        /// <summary>
        /// Walks report.MainNames by index z and reads report.MainGroups[z] for the same entry, so
        /// the two lists must stay parallel. For each entry that is not in excludedMarks it emits a
        /// value row, a position row and a blank row. Columns come from cols, and a column only
        /// takes up a sheet cell when its getChanges flag is on. Both rows must therefore skip or
        /// fill exactly the same columns in the same order.
        /// </summary>
        void WriteReportSection(ref ExcelSheetWriter excel, List<string> cols, PartHeader getChanges, RevisionReportParser parser, List<int> itemcounts, ReportData report)
        {
            for (int z = 0; z < report.MainNames.Count; z++)
            {
                // A fresh selector is made for each entry; its Value is set to the current main
                // name before it is used as a FindIndex predicate.
                PartSelector selector = new PartSelector();

                // The heading row is tested only at z == 0, so it appears at most once, above the
                // first entry. It still appears when that first entry is later skipped by the
                // exclusion check. It is written only when the report also has row or sub names.
                if (z == 0 && (report.RowNames.Count > 0 || report.SubNames.Count > 0))
                {
                    excel.WriteCell(csLocalization.GetText(StringTable.Decode(19537)), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.Bold });
                    excel.NextRow();
                }

                // The list box index chooses which itemcounts element goes into the database query
                // below. It is read again for every entry.
                int selectedIndex = GetListBoxSelectedIndex(rightListBox);
                selector.Value = report.MainNames[z];
                // Finds the header whose name the selector accepts. The position found is used to
                // index deletedParts, so the header list and deletedParts are kept in the same
                // order. FindIndex returns -1 when nothing matches.
                int partIndex = report.HeaderNames.FindIndex(selector.Matches);
                // The "as" cast gives null if the stored element is not an ArrayList. Its elements
                // are read by fixed index 0 to 12 for the named columns and by column index x for
                // the prefix columns.
                ArrayList deletedPart = deletedParts[partIndex] as ArrayList;
                string propertyValues = string.Empty;
                string itemsNumbers = string.Empty;
                List<int> positions = report.MainGroups[z];
                // Sorts the list held in report.MainGroups in place, so the caller's data stays
                // sorted after this call. This happens before the exclusion check, so excluded
                // entries are sorted too.
                positions.Sort();
                int positionCount = 0;
                // Joins the positions with the decoded separator and puts none after the last one.
                // For example, stored positions 7, 3, 5 become 3, 5, 7 after the sort and are
                // joined in that order. positionCount ends equal to positions.Count, which is 3
                // here, and stays 0 for an empty list.
                for (int i = 0; i < positions.Count; i++)
                {
                    itemsNumbers += positions[i];
                    if (i < positions.Count - 1)
                    {
                        itemsNumbers += StringTable.Decode(29524);
                    }
                    positionCount++;
                }

                // Excluded marks produce no rows at all; the loop moves on before any database
                // read or cell write.
                if (excludedMarks.Contains(selector.Value))
                {
                    continue;
                }

                List<string> existingIds = new List<string>();
                string idList = string.Empty;
                // Runs a query on the shared dbConnection built from decoded text, the entry name
                // and the selected itemcounts value. A null name becomes empty.
                SQLiteCommand command = new SQLiteCommand();
                command.Connection = dbConnection;
                // Doubling each single quote is the SQL escape for a quote inside a string
                // literal. Without it, a name such as A'1 would end the literal early.
                command.CommandText = StringTable.Decode(40056) + (selector.Value ?? string.Empty).Replace("'", "''") + StringTable.Decode(39209) + itemcounts[selectedIndex].ToString() + StringTable.Decode(39976);
                SQLiteDataReader reader = command.ExecuteReader();
                // Collects the first column of every result row, both as a separator-joined string
                // for the cell and as a list whose Count feeds the part count column. No rows
                // leaves idList empty and existingIds at zero.
                while (reader.Read())
                {
                    if (idList != string.Empty)
                    {
                        idList += StringTable.Decode(29524);
                    }
                    idList += reader[0].ToString();
                    existingIds.Add(reader[0].ToString());
                }
                reader.Close();

                #region VALUES
                // The first row writes the entry's values. Each column is written only if its
                // getChanges flag is set. Columns that match no case and no prefix write nothing,
                // so they take no sheet column in either row.
                for (int x = 0; x < cols.Count; x++)
                {
                    string objectAttr = cols[x];
                    // The hash is compared first and the exact decoded name second. The string
                    // check keeps two column names with equal hashes from landing in the wrong
                    // branch.
                    uint casesObjectAttr = StringHasher.ComputeHash(objectAttr);

                    if (casesObjectAttr == IdColumnHash && objectAttr == StringTable.Decode(18914))
                    {
                        if (getChanges.partsId)
                        {
                            // The id cell in this row shows the ids read from the database, not
                            // the position numbers; those go in the second row.
                            excel.WriteCell(idList, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues = csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);
                            propertyValues += deletedPart[0].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == NewOriginColumnHash && objectAttr == StringTable.Decode(18925))
                    {
                        if (getChanges.originNew)
                        {
                            // Shows the number of positions gathered for this entry, the same
                            // value later written as positions.Count in the second row.
                            excel.WriteCell(positionCount.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.JustifyLeft });
                        }
                    }
                    else if (casesObjectAttr == 404900476 && objectAttr == StringTable.Decode(39783))
                    {
                        if (getChanges.partNumber)
                        {
                            // The named columns read deletedPart at fixed indexes 1 to 12,
                            // whatever their place in cols. So the ArrayList layout must follow
                            // that order, not the column order.
                            excel.WriteCell(deletedPart[1].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[1].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 3730554907 && objectAttr == StringTable.Decode(18928))
                    {
                        if (getChanges.assemblyNumber)
                        {
                            excel.WriteCell(deletedPart[2].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[2].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 2918522264 && objectAttr == StringTable.Decode(18816))
                    {
                        if (getChanges.phase)
                        {
                            excel.WriteCell(deletedPart[3].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[3].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 3440849550 && objectAttr == StringTable.Decode(18830))
                    {
                        if (getChanges.profile)
                        {
                            excel.WriteCell(deletedPart[4].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[4].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == ProfileColumnHash && objectAttr == StringTable.Decode(18838))
                    {
                        if (getChanges.material)
                        {
                            excel.WriteCell(deletedPart[5].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[5].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == LengthColumnHash && objectAttr == StringTable.Decode(18847))
                    {
                        if (getChanges.length)
                        {
                            // The stored length text is rounded with the chosen unit and decimal
                            // count. One decoded substring in the result is then swapped for
                            // another before the cell is written. Weight, volume and area below go
                            // through the same steps with their own unit and decimals.
                            excel.WriteCell(parser.FormatRoundedValue(getChanges.lengthUnit, deletedPart[6].ToString(), getChanges.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += parser.FormatRoundedValue(getChanges.lengthUnit, deletedPart[6].ToString(), getChanges.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == WeightColumnHash && objectAttr == StringTable.Decode(18854))
                    {
                        if (getChanges.weight)
                        {
                            excel.WriteCell(parser.FormatRoundedValue(getChanges.weightUnit, deletedPart[7].ToString(), getChanges.weightDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += parser.FormatRoundedValue(getChanges.weightUnit, deletedPart[7].ToString(), getChanges.weightDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == VolumeColumnHash && objectAttr == StringTable.Decode(18861))
                    {
                        if (getChanges.volume)
                        {
                            excel.WriteCell(parser.FormatRoundedValue(getChanges.volumeUnit, deletedPart[8].ToString(), getChanges.volumeDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += parser.FormatRoundedValue(getChanges.volumeUnit, deletedPart[8].ToString(), getChanges.volumeDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 498456164 && objectAttr == StringTable.Decode(18868))
                    {
                        if (getChanges.area)
                        {
                            excel.WriteCell(parser.FormatRoundedValue(getChanges.areaUnit, deletedPart[9].ToString(), getChanges.areaDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += parser.FormatRoundedValue(getChanges.areaUnit, deletedPart[9].ToString(), getChanges.areaDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 266367750 && objectAttr == StringTable.Decode(18865))
                    {
                        if (getChanges.name)
                        {
                            excel.WriteCell(deletedPart[10].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[10].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 2670325426 && objectAttr == StringTable.Decode(18878))
                    {
                        if (getChanges.finish)
                        {
                            excel.WriteCell(deletedPart[11].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[11].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 1358527903 && objectAttr == StringTable.Decode(19013))
                    {
                        if (getChanges.classNumber)
                        {
                            excel.WriteCell(deletedPart[12].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[12].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 2603067144 && objectAttr == StringTable.Decode(40053))
                    {
                        if (getChanges.partCount)
                        {
                            // Writes the database id count minus the position count. For example,
                            // 5 ids and 2 positions give 3. With fewer ids than positions the
                            // result is negative.
                            excel.WriteCell((existingIds.Count - positionCount).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9, ExcelSheetWriter.CellStyle.JustifyLeft });
                        }
                    }
                    else if (casesObjectAttr == 770697538 && objectAttr == StringTable.Decode(19011))
                    {
                        if (getChanges.referenceLine)
                        {
                            // These columns get an empty cell on this row, which keeps later cells
                            // in their columns. The next three branches work the same way.
                            excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.JustifyLeft });
                        }
                    }
                    else if (casesObjectAttr == 1959004786 && objectAttr == StringTable.Decode(19034))
                    {
                        if (getChanges.geometryLocal)
                        {
                            excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.JustifyLeft });
                        }
                    }
                    else if (casesObjectAttr == 3466873560 && objectAttr == StringTable.Decode(19057))
                    {
                        if (getChanges.geometryGlobal)
                        {
                            excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.JustifyLeft });
                        }
                    }
                    else if (casesObjectAttr == 2844004932 && objectAttr == StringTable.Decode(18953))
                    {
                        if (getChanges.boltsChanged)
                        {
                            excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.JustifyLeft });
                        }
                    }
                    else
                    {
                        // Because && binds tighter than ||, a column matches if the uda flag is on
                        // and its upper-cased name has the first prefix, or the template flag is
                        // on and its name as written has the second. Its value is read from
                        // deletedPart at column index x, so for these columns deletedPart must
                        // line up with cols.
                        if (getChanges.uda && cols[x].ToUpper().StartsWith(StringTable.Decode(19091))
                            || getChanges.template && cols[x].StartsWith(StringTable.Decode(19104)))
                        {
                            excel.WriteCell(deletedPart[x].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B, ExcelSheetWriter.CellStyle.JustifyLeft });
                            propertyValues += deletedPart[x].ToString() + StringTable.Decode(7748);
                        }
                    }
                }
                #endregion
                // Ends the value row; the second pass below starts at the first column of the next
                // row.
                excel.NextRow();

                // The second row runs the same branches in the same order. Any branch that wrote a
                // cell above must write a cell or call NextColumn here, or every later cell shifts
                // one column left.
                for (int x = 0; x < cols.Count; x++)
                {
                    string objectAttr = cols[x];
                    uint casesObjectAttr = StringHasher.ComputeHash(objectAttr);

                    if (casesObjectAttr == IdColumnHash && objectAttr == StringTable.Decode(18914))
                    {
                        if (getChanges.partsId)
                        {
                            // Lists the sorted position numbers joined earlier, under the column
                            // that held the database ids in the row above.
                            excel.WriteCell(itemsNumbers, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B });
                            propertyValues = csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);
                            propertyValues += deletedPart[0].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == NewOriginColumnHash && objectAttr == StringTable.Decode(18925))
                    {
                        if (getChanges.originNew)
                        {
                            // Moves past this column without writing, keeping its place empty on
                            // the position row.
                            excel.NextColumn();
                        }
                    }
                    else if (casesObjectAttr == 404900476 && objectAttr == StringTable.Decode(39783))
                    {
                        if (getChanges.partNumber)
                        {
                            // The part number column on this row holds a localized label instead
                            // of a value, written with no style.
                            excel.WriteCell(csLocalization.GetText(StringTable.Decode(19569)), new ExcelSheetWriter.CellStyle[0]);
                            propertyValues += deletedPart[1].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 3730554907 && objectAttr == StringTable.Decode(18928))
                    {
                        if (getChanges.assemblyNumber)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[2].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 2918522264 && objectAttr == StringTable.Decode(18816))
                    {
                        if (getChanges.phase)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[3].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 3440849550 && objectAttr == StringTable.Decode(18830))
                    {
                        if (getChanges.profile)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[4].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == ProfileColumnHash && objectAttr == StringTable.Decode(18838))
                    {
                        if (getChanges.material)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[5].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == LengthColumnHash && objectAttr == StringTable.Decode(18847))
                    {
                        if (getChanges.length)
                        {
                            excel.NextColumn();
                            propertyValues += parser.FormatRoundedValue(getChanges.lengthUnit, deletedPart[6].ToString(), getChanges.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == WeightColumnHash && objectAttr == StringTable.Decode(18854))
                    {
                        if (getChanges.weight)
                        {
                            excel.NextColumn();
                            propertyValues += parser.FormatRoundedValue(getChanges.weightUnit, deletedPart[7].ToString(), getChanges.weightDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == VolumeColumnHash && objectAttr == StringTable.Decode(18861))
                    {
                        if (getChanges.volume)
                        {
                            excel.NextColumn();
                            propertyValues += parser.FormatRoundedValue(getChanges.volumeUnit, deletedPart[8].ToString(), getChanges.volumeDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 498456164 && objectAttr == StringTable.Decode(18868))
                    {
                        if (getChanges.area)
                        {
                            excel.NextColumn();
                            propertyValues += parser.FormatRoundedValue(getChanges.areaUnit, deletedPart[9].ToString(), getChanges.areaDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 266367750 && objectAttr == StringTable.Decode(18865))
                    {
                        if (getChanges.name)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[10].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 2670325426 && objectAttr == StringTable.Decode(18878))
                    {
                        if (getChanges.finish)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[11].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 1358527903 && objectAttr == StringTable.Decode(19013))
                    {
                        if (getChanges.classNumber)
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[12].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (casesObjectAttr == 2603067144 && objectAttr == StringTable.Decode(40053))
                    {
                        if (getChanges.partCount)
                        {
                            // Writes the number of positions for the entry; the row above showed
                            // the id count minus this number.
                            excel.WriteCell(positions.Count.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9 });
                        }
                    }
                    else if (casesObjectAttr == 770697538 && objectAttr == StringTable.Decode(19011))
                    {
                        if (getChanges.referenceLine)
                        {
                            excel.NextColumn();
                        }
                    }
                    else if (casesObjectAttr == 1959004786 && objectAttr == StringTable.Decode(19034))
                    {
                        if (getChanges.geometryLocal)
                        {
                            excel.NextColumn();
                        }
                    }
                    else if (casesObjectAttr == 3466873560 && objectAttr == StringTable.Decode(19057))
                    {
                        if (getChanges.geometryGlobal)
                        {
                            excel.NextColumn();
                        }
                    }
                    else if (casesObjectAttr == 2844004932 && objectAttr == StringTable.Decode(18953))
                    {
                        if (getChanges.boltsChanged)
                        {
                            excel.NextColumn();
                        }
                    }
                    else
                    {
                        if (getChanges.uda && cols[x].ToUpper().StartsWith(StringTable.Decode(19091))
                            || getChanges.template && cols[x].StartsWith(StringTable.Decode(19104)))
                        {
                            excel.NextColumn();
                            propertyValues += deletedPart[x].ToString() + StringTable.Decode(7748);
                        }
                    }
                }
                // Two row advances end the position row and leave one blank row before the next
                // entry.
                excel.NextRow();
                excel.NextRow();
            }
        }

        /// <summary>
        /// Writes one position row for the given mark, then removes the mark's entry from the
        /// report. Because of that, later loops over report.MainNames, such as WriteReportSection,
        /// no longer see it. The column rules match the second row of WriteReportSection: each
        /// column with its flag on writes a cell or is skipped with NextColumn.
        /// </summary>
        void RemoveDeletedPart(ref ExcelSheetWriter excel, List<string> cols, PartHeader getChanges, RevisionReportParser parser, ref ReportData report, string mark)
        {
            // The filter carries the mark. It finds the main entry with Matches and the header
            // with MatchesAlternate, so the two lookups may compare names in different ways.
            PartRemovalFilter filter = new PartRemovalFilter();
            filter.Value = mark;
            // mainIndex picks both the MainGroups list read here and the entries removed at the
            // end. FindIndex returns -1 when no name matches.
            int mainIndex = report.MainNames.FindIndex(filter.Matches);
            int partIndex = report.HeaderNames.FindIndex(filter.MatchesAlternate);

            ArrayList deletedPart = deletedParts[partIndex] as ArrayList;
            string propertyValues = string.Empty;
            int positionCount = 0;
            // Positions are joined in their stored order, because this method does not sort. They
            // come out sorted only if an earlier WriteReportSection call already sorted the list.
            List<int> positions = report.MainGroups[mainIndex];
            positionCount = positions.Count;
            string itemsNumbers = string.Empty;
            // For positions 4 and 9 this gives "4", the decoded separator, then "9". An empty list
            // leaves itemsNumbers empty and positionCount at 0.
            for (int i = 0; i < positions.Count; i++)
            {
                itemsNumbers += positions[i];
                if (i != positions.Count - 1)
                {
                    itemsNumbers += StringTable.Decode(29524);
                }
            }

            // Only one row is written here. The id column gets the position numbers, the part
            // count column gets the position count, and every other enabled column is skipped so
            // the cells stay aligned.
            for (int x = 0; x < cols.Count; x++)
            {
                string objectAttr = cols[x];
                uint casesObjectAttr = StringHasher.ComputeHash(objectAttr);

                if (casesObjectAttr == IdColumnHash && objectAttr == StringTable.Decode(18914))
                {
                    if (getChanges.partsId)
                    {
                        excel.WriteCell(itemsNumbers, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9B });
                        propertyValues = csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);
                        propertyValues += deletedPart[0].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == NewOriginColumnHash && objectAttr == StringTable.Decode(18925))
                {
                    if (getChanges.originNew)
                    {
                        excel.NextColumn();
                    }
                }
                else if (casesObjectAttr == 404900476 && objectAttr == StringTable.Decode(39783))
                {
                    if (getChanges.partNumber)
                    {
                        // Unlike the position row in WriteReportSection, the part number column
                        // gets no label here, only an empty cell.
                        excel.NextColumn();
                        propertyValues += deletedPart[1].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 3730554907 && objectAttr == StringTable.Decode(18928))
                {
                    if (getChanges.assemblyNumber)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[2].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 2918522264 && objectAttr == StringTable.Decode(18816))
                {
                    if (getChanges.phase)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[3].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 3440849550 && objectAttr == StringTable.Decode(18830))
                {
                    if (getChanges.profile)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[4].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == ProfileColumnHash && objectAttr == StringTable.Decode(18838))
                {
                    if (getChanges.material)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[5].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == LengthColumnHash && objectAttr == StringTable.Decode(18847))
                {
                    if (getChanges.length)
                    {
                        excel.NextColumn();
                        propertyValues += parser.FormatRoundedValue(getChanges.lengthUnit, deletedPart[6].ToString(), getChanges.lengthDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == WeightColumnHash && objectAttr == StringTable.Decode(18854))
                {
                    if (getChanges.weight)
                    {
                        excel.NextColumn();
                        propertyValues += parser.FormatRoundedValue(getChanges.weightUnit, deletedPart[7].ToString(), getChanges.weightDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == VolumeColumnHash && objectAttr == StringTable.Decode(18861))
                {
                    if (getChanges.volume)
                    {
                        excel.NextColumn();
                        propertyValues += parser.FormatRoundedValue(getChanges.volumeUnit, deletedPart[8].ToString(), getChanges.volumeDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 498456164 && objectAttr == StringTable.Decode(18868))
                {
                    if (getChanges.area)
                    {
                        excel.NextColumn();
                        propertyValues += parser.FormatRoundedValue(getChanges.areaUnit, deletedPart[9].ToString(), getChanges.areaDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 266367750 && objectAttr == StringTable.Decode(18865))
                {
                    if (getChanges.name)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[10].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 2670325426 && objectAttr == StringTable.Decode(18878))
                {
                    if (getChanges.finish)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[11].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 1358527903 && objectAttr == StringTable.Decode(19013))
                {
                    if (getChanges.classNumber)
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[12].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (casesObjectAttr == 2603067144 && objectAttr == StringTable.Decode(40053))
                {
                    if (getChanges.partCount)
                    {
                        // positionCount was set from positions.Count, so this is the number of
                        // positions for the mark.
                        excel.WriteCell(positionCount.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.N9 });
                    }
                }
                else if (casesObjectAttr == 770697538 && objectAttr == StringTable.Decode(19011))
                {
                    if (getChanges.referenceLine)
                    {
                        excel.NextColumn();
                    }
                }
                else if (casesObjectAttr == 1959004786 && objectAttr == StringTable.Decode(19034))
                {
                    if (getChanges.geometryLocal)
                    {
                        excel.NextColumn();
                    }
                }
                else if (casesObjectAttr == 3466873560 && objectAttr == StringTable.Decode(19057))
                {
                    if (getChanges.geometryGlobal)
                    {
                        excel.NextColumn();
                    }
                }
                else if (casesObjectAttr == 2844004932 && objectAttr == StringTable.Decode(18953))
                {
                    if (getChanges.boltsChanged)
                    {
                        excel.NextColumn();
                    }
                }
                else
                {
                    // Same prefix test as in WriteReportSection: upper-cased name for the uda
                    // prefix, name as written for the template prefix. A match only moves one
                    // column on this row.
                    if (getChanges.uda && cols[x].ToUpper().StartsWith(StringTable.Decode(19091))
                        || getChanges.template && cols[x].StartsWith(StringTable.Decode(19104)))
                    {
                        excel.NextColumn();
                        propertyValues += deletedPart[x].ToString() + StringTable.Decode(7748);
                    }
                }
            }
            // One row advance ends the row; no blank row follows, unlike the two advances in
            // WriteReportSection.
            excel.NextRow();

            // Both lists are cut at the same index, so MainNames[i] and MainGroups[i] still belong
            // to the same entry afterwards.
            report.MainNames.RemoveAt(mainIndex);
            report.MainGroups.RemoveAt(mainIndex);
        }
        #endregion
    }//END MAIN FORM CLASS
}//END NAMESPACE
