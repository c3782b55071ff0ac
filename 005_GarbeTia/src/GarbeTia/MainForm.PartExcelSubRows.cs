/*
 * Writes one section of a revision comparison into a spreadsheet through an ExcelSheetWriter. For
 * each changed item it writes one row built from the item's new part values and one row with its
 * sorted IDs and count. When the item also appears among the header names, it writes a third row
 * from the deleted part values. Every row walks the same atts list in the same order, and each
 * attribute either writes a cell or skips one under the same flag, so columns stay aligned across
 * rows. The method reads the form's newParts, deletedParts and dbConnection fields, reads the
 * rightListBox selection, and adds to excludedMarks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Tekla.Structures.Dialog;

using Diagnostics = System.Diagnostics;

using System.Linq;

using System.Reflection.Emit;

using Font = System.Drawing.Font;

using System.Data.SQLite;



namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Maps the hash of each recognised attribute name to a StringTable text id. A hash alone
        /// does not select a column: GetAttributeKey also decodes the mapped id and compares it
        /// with the name, so a different name that happens to share a hash is not treated as known.
        /// Some keys are named constants declared elsewhere in the class, and the rest are literals
        /// that reappear as case labels in WriteReportSection.
        /// </summary>
        private static readonly Dictionary<uint, int> attributeTextIds = new Dictionary<uint, int>
        {
            { IdColumnHash, 18914 },
            { NewOriginColumnHash, 18925 },
            { 404900476u, 39783 },
            { 3730554907u, 18928 },
            { 2918522264u, 18816 },
            { 3440849550u, 18830 },
            { ProfileColumnHash, 18838 },
            { LengthColumnHash, 18847 },
            { WeightColumnHash, 18854 },
            { VolumeColumnHash, 18861 },
            { 498456164u, 18868 },
            { 266367750u, 18865 },
            { 2670325426u, 18878 },
            { 1358527903u, 19013 },
            { 2603067144u, 40053 },
            { 770697538u, 19011 },
            { 1959004786u, 19034 },
            { 3466873560u, 19057 },
            { 2844004932u, 18953 }
        };

        // Returns the attribute's hash when it names a known attribute, otherwise 0.
        private static uint GetAttributeKey(string att)
        {
            // The hash is taken from the name exactly as given. The comparison below is an ordinal
            // string equality, so a name that differs only in letter case fails the check and
            // returns 0.
            uint hash = StringHasher.ComputeHash(att);
            int textId;
            // Both tests must pass: the hash must be a key, and the decoded text for that key must
            // equal the name. If either fails, the method falls through to return 0.
            if (attributeTextIds.TryGetValue(hash, out textId) && att == StringTable.Decode(textId))
            {
                return hash;
            }
            // An unknown name comes back as 0, which matches none of the literal case labels in
            // the caller. It is therefore handled by the default branch, where only UDA_ and
            // template_ names produce output.
            return 0;
        }

        /// <summary>
        /// The ref writer is advanced cell by cell and row by row across all items, so its position
        /// after return is just past this section. The atts list fixes the column order. The ids
        /// list is indexed by the right list box selection to choose the revision to query. The
        /// main value is how many trailing entries in each part list hold UDA_ or template_ values.
        /// The name lists in revinfo are parallel to other lists: SubGroups pairs with SubNames,
        /// FooterNames with newParts, HeaderNames with deletedParts, and MainGroups with MainNames.
        /// </summary>
        private void WriteReportSection(ref ExcelSheetWriter excel, List<string> atts, PartHeader ph, RevisionReportParser cv, List<int> ids, ReportData revinfo, int main)
        {
            // The selection is read once, before the loop, so every item in this section is
            // queried against the same revision id.
            int revisionIndex = GetListBoxSelectedIndex(rightListBox);

            // One pass per entry in SubNames. SubGroups is indexed with the same itemIndex, so it
            // needs at least as many entries as SubNames.
            for (int itemIndex = 0; itemIndex < revinfo.SubNames.Count; itemIndex++)
            {
                // A new matcher is created for each item, and its Value is set to the current item
                // name before any FindIndex call uses Matches or MatchesAlternate.
                var comparer = new MarkMatcher();

                // The "Revision:" label row is written only once, ahead of the first item, and
                // only when revinfo.RowNames is not empty.
                if (itemIndex == 0 && revinfo.RowNames.Count > 0)
                {
                    excel.WriteCell(csLocalization.GetText("Revision:"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Bold });
                    excel.NextRow();
                }

                // customSlotsLeft counts down from main as custom attributes are met, so newParts1.Count -
                // customSlotsLeft steps through the last main entries in order. Example: Count 20 and main 3
                // give positions 17, 18 and 19.
                int customSlotsLeft = main;
                comparer.Value = revinfo.SubNames[itemIndex];
                // The position of the matching FooterNames entry is used directly as the index
                // into newParts. The two lists must therefore line up entry for entry.
                var indexNew = revinfo.FooterNames.FindIndex(comparer.Matches);     //Using Generic List FindIndex () Method
                //will give Index associated with the ID  

                ArrayList newParts1 = newParts[indexNew] as ArrayList;

                String change = string.Empty;
                string newItem = string.Empty;
                // These are the item's IDs from SubGroups. They are sorted before joining so the
                // second row lists them in order.
                var idsString = revinfo.SubGroups[itemIndex];
                idsString.Sort();
                // After the loop below, idCount equals idsString.Count. It is added to the queried
                // row count for the part-count cell in the first row.
                var idCount = 0;

                // Joins the sorted IDs with ", " between entries and nothing after the last one.
                // For example, the sorted IDs 3, 7 and 12 give "3, 7, 12" and an idCount of 3. An
                // empty list leaves an empty string and 0.
                for (int p = 0; p < idsString.Count; p++)
                {
                    newItem = newItem + idsString[p];
                    if (p < idsString.Count - 1)
                    {
                        newItem = newItem + (", ");
                    }

                    idCount = idCount + 1;
                }

                // These stay at their empty defaults unless the item is also in HeaderNames. In
                // that case itemNew switches on the third, deleted-part row further down.
                bool itemNew = false;
                var delItem = string.Empty;
                var idsDelC = new List<int>();

                ArrayList delParts = new ArrayList();

                // Inside this block, the deletedParts entry is chosen by matching HeaderNames with
                // MatchesAlternate. The deleted IDs come from the MainGroups entry whose MainNames
                // position is found with Matches.
                if (revinfo.HeaderNames.Contains(revinfo.SubNames[itemIndex]))
                {
                    var indexD = revinfo.HeaderNames.FindIndex(comparer.MatchesAlternate);
                    itemNew = true;
                    // The item name is recorded in the form-level excludedMarks collection each
                    // time an item takes this branch.
                    excludedMarks.Add(revinfo.SubNames[itemIndex]);
                    delParts = deletedParts[indexD] as ArrayList;
                    delItem = string.Empty;
                    idsDelC = revinfo.MainGroups[revinfo.MainNames.FindIndex(comparer.Matches)];
                    // The deleted IDs are sorted and joined the same way as the new IDs, so "9, 4"
                    // becomes "4, 9" if the values are those integers.
                    idsDelC.Sort();
                    for (int p = 0; p < idsDelC.Count; p++)
                    {
                        delItem = delItem + idsDelC[p];
                        if (p < idsDelC.Count - 1)
                        {
                            delItem = delItem + (", ");
                        }
                    }           

                }

                // Filled from the database query below. idsChanged keeps each returned value, and
                // idsChangedString holds the same values joined with ", ".
                List<string> idsChanged = new List<string>();
                var idsChangedString = string.Empty;

                #region SQL COMMAND
                // Reads ModelObjectsIDs from the revisions table for this item at the selected
                // revision. The item and revision are bound as named parameters. A text from
                // StringTable is appended to the statement.
                SQLiteCommand sqlcmd = new SQLiteCommand();
                sqlcmd.Connection = dbConnection;
                sqlcmd.CommandText = "SELECT ModelObjectsIDs FROM revisions WHERE Item = @item AND Revision = @revision" + StringTable.Decode(39976);
                sqlcmd.Parameters.AddWithValue("@item", revinfo.SubNames[itemIndex]);
                sqlcmd.Parameters.AddWithValue("@revision", ids[revisionIndex]);

                // Each returned row adds its first column as text. The separator is added only
                // once the joined string is no longer empty, so rows "101" and "102" give "101,
                // 102", and idsChanged then has 2 entries.
                var sqlreader = sqlcmd.ExecuteReader();
                while (sqlreader.Read())
                {
                    if (idsChangedString != string.Empty) {
                        idsChangedString += ", ";
                    }
                    idsChangedString += sqlreader[0].ToString();
                    idsChanged.Add(sqlreader[0].ToString());
                }
                // The reader is closed before the next item runs its own command on the same
                // dbConnection.
                sqlreader.Close();
                #endregion

                // First row: each attribute in atts is resolved to its key, and its case writes
                // one centred cell when its flag is set. Because no name can start with both UDA_
                // (compared in upper case) and template_, each attribute produces at most one
                // cell.
                for (int k = 0; k < atts.Count; k++)
                {
                    string att = atts[k];
                    uint attName = GetAttributeKey(att);
                    // The known cases read fixed positions 0 to 12 of newParts1. Only UDA_ and
                    // template_ attributes use the trailing positions counted by customSlotsLeft.
                    switch (attName)
                    {
                        case IdColumnHash:
                            if (ph.partsId == true)
                            {
                                // In the first row the ID column shows the IDs returned by the
                                // database query. The second row shows the sorted revinfo IDs in
                                // the same column.
                                excel.WriteCell(idsChangedString, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = csLocalization.GetText("MarkAttributesChangedPart") + ": ";
                                change = change + newParts1[0].ToString() + "; ";
                            }
                            break;

                        case NewOriginColumnHash:
                            if (ph.originNew == true)
                            {
                                // The number of rows the query returned, written as text.
                                excel.WriteCell(idsChanged.Count.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Centered });
                            }
                            break;

                        case 404900476:
                            if (ph.partNumber == true)
                            {
                                excel.WriteCell(newParts1[1].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[1].ToString() + "; ";
                            }
                            break;

                        case 3730554907:
                            if (ph.assemblyNumber == true)
                            {
                                excel.WriteCell(newParts1[2].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[2].ToString() + "; ";
                            }
                            break;

                        case 2918522264:
                            if (ph.phase == true)
                            {
                                excel.WriteCell(newParts1[3].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[3].ToString() + "; ";
                            }
                            break;

                        case 3440849550:
                            if (ph.profile == true)
                            {
                                excel.WriteCell(newParts1[4].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[4].ToString() + "; ";
                            }
                            break;

                        case ProfileColumnHash:
                            if (ph.material == true)
                            {
                                excel.WriteCell(newParts1[5].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[5].ToString() + "; ";
                            }
                            break;

                        case LengthColumnHash:
                            if (ph.length == true)
                            {
                                // The text from cv.FormatRoundedValue, given the length unit and
                                // decimal setting, has every "." replaced with ",". A result of
                                // 12.5 is written as 12,5. The same conversion applies to the
                                // weight, volume and area columns that follow.
                                excel.WriteCell(cv.FormatRoundedValue(ph.lengthUnit, newParts1[6].ToString(), ph.lengthDec).ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                                change = change + cv.FormatRoundedValue(ph.lengthUnit, newParts1[6].ToString(), ph.lengthDec).ToString().Replace(".", ",") + "; ";
                            }
                            break;

                        case WeightColumnHash:
                            if (ph.weight == true)
                            {
                                excel.WriteCell(cv.FormatRoundedValue(ph.weightUnit, newParts1[7].ToString(), ph.weightDec).ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                                change = change + cv.FormatRoundedValue(ph.weightUnit, newParts1[7].ToString(), ph.weightDec).ToString().Replace(".", ",") + "; ";

                            }
                            break;

                        case VolumeColumnHash:
                            if (ph.volume == true)
                            {
                                excel.WriteCell(cv.FormatRoundedValue(ph.volumeUnit, newParts1[8].ToString(), ph.volumeDec).ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                                change = change + cv.FormatRoundedValue(ph.volumeUnit, newParts1[8].ToString(), ph.volumeDec).ToString().Replace(".", ",") + "; ";

                            }
                            break;

                        case 498456164:
                            if (ph.area == true)
                            {
                                excel.WriteCell(cv.FormatRoundedValue(ph.areaUnit, newParts1[9].ToString(), ph.areaDec).ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                                change = change + cv.FormatRoundedValue(ph.areaUnit, newParts1[9].ToString(), ph.areaDec).ToString().Replace(".", ",") + "; ";
                            }
                            break;

                        case 266367750:
                            if (ph.name == true)
                            {
                                excel.WriteCell(newParts1[10].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[10].ToString() + "; ";
                            }
                            break;

                        case 2670325426:
                            if (ph.finish == true)
                            {
                                excel.WriteCell(newParts1[11].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[11].ToString() + "; ";
                            }
                            break;

                        case 1358527903:
                            if (ph.classNumber == true)
                            {
                                excel.WriteCell(newParts1[12].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                                change = change + newParts1[12].ToString() + "; ";
                            }
                            break;

                        case 2603067144:
                            if (ph.partCount == true)
                            {
                                // The part count in the first row adds the queried IDs to the
                                // revinfo IDs. For example, 2 query rows and 3 IDs give "5".
                                excel.WriteCell((idsChanged.Count + idCount).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic, ExcelSheetWriter.CellStyle.Centered });
                            }
                            break;

                        case 770697538:
                            if (ph.referenceLine)
                            {
                                // This column and the next three get an empty cell in the first
                                // row. This keeps the later columns in step with the rows below.
                                excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Centered });
                            }
                            break;

                        case 1959004786:
                            if (ph.geometryLocal)
                            {
                                excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Centered });
                            }
                            break;

                        case 3466873560:
                            if (ph.geometryGlobal)
                            {
                                excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Centered });
                            }
                            break;

                        case 2844004932:
                            if (ph.boltsChanged)
                            {
                                excel.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Centered });
                            }
                            break;

                        default:
                            if (ph.uda)
                            {
                                // The UDA_ prefix test ignores letter case, while the template_
                                // test below is case sensitive. Each match consumes one trailing
                                // slot, so the number of matching custom attributes must not
                                // exceed main.
                                if (att.ToUpper().StartsWith("UDA_"))
                                {
                                    var pos = newParts1.Count - customSlotsLeft;
                                    excel.WriteCell(newParts1[pos].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                    change = change + newParts1[pos].ToString() + "; ";
                                    customSlotsLeft = customSlotsLeft - 1;
                                }
                            }

                            if (ph.template)
                            {
                                if (att.StartsWith("template_"))
                                {
                                    var pos = newParts1.Count - customSlotsLeft;
                                    excel.WriteCell(newParts1[pos].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript, ExcelSheetWriter.CellStyle.Centered });
                                    change = change + newParts1[pos].ToString() + "; ";
                                    customSlotsLeft = customSlotsLeft - 1;
                                }
                            }
                            break;

                    }
                }

                // customSlotsLeft is reset so that the second row reads the same trailing slots as the first
                // row.
                customSlotsLeft = main;
                // Ends the first row. The second row starts again at the first column of atts.
                excel.NextRow();

                // Second row: the ID column gets the joined revinfo IDs, the part-number column a
                // localized label, and the part-count column the number of revinfo IDs. Every
                // other enabled column is skipped with NextColumn, so the written cells fall under
                // the matching first-row columns.
                for (int k = 0; k < atts.Count; k++)
                {
                    string att = atts[k];
                    uint attName = GetAttributeKey(att);
                    switch (attName)
                    {
                        case IdColumnHash:
                            if (ph.partsId == true)
                            {
                                // The ID column here shows newItem, the sorted and comma-joined
                                // SubGroups IDs, without the centred style used in the first row.
                                excel.WriteCell(newItem, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript });
                                change = csLocalization.GetText("MarkAttributesChangedPart") + ": ";
                                change = change + newParts1[0].ToString() + "; ";
                            }
                            break;

                        case NewOriginColumnHash:
                            if (ph.originNew == true)
                            {
                                // NextColumn skips the column without writing, keeping the row's
                                // width equal to the first row for the same flags.
                                excel.NextColumn();
                            }
                            break;

                        case 404900476:
                            if (ph.partNumber == true)
                            {
                                // In this row the part-number column holds a localized label
                                // rather than a part value.
                                excel.WriteCell(csLocalization.GetText("CrossSectionNoFailedToConnect_CrossSectionNo"), new ExcelSheetWriter.CellStyle[0]);
                                change = change + newParts1[1].ToString() + "; ";
                            }
                            break;

                        case 3730554907:
                            if (ph.assemblyNumber == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[2].ToString() + "; ";
                            }
                            break;

                        case 2918522264:
                            if (ph.phase == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[3].ToString() + "; ";
                            }
                            break;

                        case 3440849550:
                            if (ph.profile == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[4].ToString() + "; ";
                            }
                            break;

                        case ProfileColumnHash:
                            if (ph.material == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[5].ToString() + "; ";
                            }
                            break;

                        case LengthColumnHash:
                            if (ph.length == true)
                            {
                                excel.NextColumn();
                                change = change + cv.FormatRoundedValue(ph.lengthUnit, newParts1[6].ToString(), ph.lengthDec).ToString().Replace(".", ",") + "; ";
                            }
                            break;

                        case WeightColumnHash:
                            if (ph.weight == true)
                            {
                                excel.NextColumn();
                                change = change + cv.FormatRoundedValue(ph.weightUnit, newParts1[7].ToString(), ph.weightDec).ToString().Replace(".", ",") + "; ";

                            }
                            break;

                        case VolumeColumnHash:
                            if (ph.volume == true)
                            {
                                excel.NextColumn();
                                change = change + cv.FormatRoundedValue(ph.volumeUnit, newParts1[8].ToString(), ph.volumeDec).ToString().Replace(".", ",") + "; ";

                            }
                            break;

                        case 498456164:
                            if (ph.area == true)
                            {
                                excel.NextColumn();
                                change = change + cv.FormatRoundedValue(ph.areaUnit, newParts1[9].ToString(), ph.areaDec).ToString().Replace(".", ",") + "; ";
                            }
                            break;

                        case 266367750:
                            if (ph.name == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[10].ToString() + "; ";
                            }
                            break;

                        case 2670325426:
                            if (ph.finish == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[11].ToString() + "; ";
                            }
                            break;

                        case 1358527903:
                            if (ph.classNumber == true)
                            {
                                excel.NextColumn();
                                change = change + newParts1[12].ToString() + "; ";
                            }
                            break;

                        case 2603067144:
                            if (ph.partCount == true)
                            {
                                // idsString.Count is the number of revinfo IDs alone, without the
                                // queried rows that the first row adds in.
                                excel.WriteCell(idsString.Count.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic });
                            }
                            break;

                        case 770697538:
                            if (ph.referenceLine)
                            {
                                excel.NextColumn();
                            }
                            break;

                        case 1959004786:
                            if (ph.geometryLocal)
                            {
                                excel.NextColumn();
                            }
                            break;

                        case 3466873560:
                            if (ph.geometryGlobal)
                            {
                                excel.NextColumn();
                            }
                            break;

                        case 2844004932:
                            if (ph.boltsChanged)
                            {
                                excel.NextColumn();
                            }
                            break;

                        // UDA_ and template_ attributes are stepped through here, so customSlotsLeft decreases
                        // only for those.
                        default:
                            if (ph.uda)
                            {
                                if (att.ToUpper().StartsWith("UDA_"))
                                {
                                    // The slot position is computed exactly as in the first row,
                                    // so the custom attributes are visited in the same order.
                                    var pos = newParts1.Count - customSlotsLeft;
                                    excel.NextColumn();
                                    change = change + newParts1[pos].ToString() + "; ";
                                    customSlotsLeft = customSlotsLeft - 1;
                                }
                            }

                            if (ph.template)
                            {
                                if (att.StartsWith("template_"))
                                {
                                    var pos = newParts1.Count - customSlotsLeft;
                                    excel.NextColumn();
                                    change = change + newParts1[pos].ToString() + "; ";
                                    customSlotsLeft = customSlotsLeft - 1;
                                }
                            }
                            break;

                    }
                }

                // Ends the second row. The deleted-part row follows only when itemNew was set.
                excel.NextRow();

                // Runs only for items also found in HeaderNames. The row takes its values from the
                // deletedParts entry chosen there and its IDs from idsDelC.
                if (itemNew)
                {
                    // customSlotsLeft is reset again, so the deleted row reads the same trailing positions as
                    // the rows above.
                    customSlotsLeft = main;

                    for (int k = 0; k < atts.Count; k++)
                    {
                        string att = atts[k];
                        uint attName = GetAttributeKey(att);
                        switch (attName)
                        {
                            case IdColumnHash:
                                if (ph.partsId == true)
                                {
                                    // The ID column shows delItem, the sorted and comma-joined
                                    // deleted IDs taken from MainGroups.
                                    excel.WriteCell(delItem, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript });
                                    change = csLocalization.GetText("MarkAttributesChangedPart") + ": ";
                                    change = change + delParts[0].ToString() + "; ";
                                }
                                break;

                            case NewOriginColumnHash:
                                if (ph.originNew == true)
                                {
                                    // In the deleted row, the column that held the query row count
                                    // in the first row shows a localized label instead.
                                    excel.WriteCell(csLocalization.GetText("TotalPartsDeleted"), new ExcelSheetWriter.CellStyle[0]);
                                }
                                break;

                            case 404900476:
                                if (ph.partNumber == true)
                                {
                                    // The part-number column shows the deleted part's own value at
                                    // position 1, while the columns that follow are skipped.
                                    excel.WriteCell(delParts[1].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Subscript });
                                    change = change + delParts[1].ToString() + "; ";
                                }
                                break;

                            case 3730554907:
                                if (ph.assemblyNumber == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[2].ToString() + "; ";
                                }
                                break;

                            case 2918522264:
                                if (ph.phase == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[3].ToString() + "; ";
                                }
                                break;

                            case 3440849550:
                                if (ph.profile == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[4].ToString() + "; ";
                                }
                                break;

                            case ProfileColumnHash:
                                if (ph.material == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[5].ToString() + "; ";
                                }
                                break;

                            case LengthColumnHash:
                                if (ph.length == true)
                                {
                                    excel.NextColumn();
                                    change = change + cv.FormatRoundedValue(ph.lengthUnit, delParts[6].ToString(), ph.lengthDec).ToString().Replace(".", ",") + "; ";
                                }
                                break;

                            case WeightColumnHash:
                                if (ph.weight == true)
                                {
                                    excel.NextColumn();
                                    change = change + cv.FormatRoundedValue(ph.weightUnit, delParts[7].ToString(), ph.weightDec).ToString().Replace(".", ",") + "; ";

                                }
                                break;

                            case VolumeColumnHash:
                                if (ph.volume == true)
                                {
                                    excel.NextColumn();
                                    change = change + cv.FormatRoundedValue(ph.volumeUnit, delParts[8].ToString(), ph.volumeDec).ToString().Replace(".", ",") + "; ";

                                }
                                break;

                            case 498456164:
                                if (ph.area == true)
                                {
                                    excel.NextColumn();
                                    change = change + cv.FormatRoundedValue(ph.areaUnit, delParts[9].ToString(), ph.areaDec).ToString().Replace(".", ",") + "; ";
                                }
                                break;

                            case 266367750:
                                if (ph.name == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[10].ToString() + "; ";
                                }
                                break;

                            case 2670325426:
                                if (ph.finish == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[11].ToString() + "; ";
                                }
                                break;

                            case 1358527903:
                                if (ph.classNumber == true)
                                {
                                    excel.NextColumn();
                                    change = change + delParts[12].ToString() + "; ";
                                }
                                break;

                            case 2603067144:
                                if (ph.partCount == true)
                                {
                                    // The part count here is the number of deleted IDs from
                                    // MainGroups.
                                    excel.WriteCell(idsDelC.Count.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Italic });
                                }
                                break;

                            case 770697538:
                                if (ph.referenceLine)
                                {
                                    excel.NextColumn();
                                }
                                break;

                            case 1959004786:
                                if (ph.geometryLocal)
                                {
                                    excel.NextColumn();
                                }
                                break;

                            case 3466873560:
                                if (ph.geometryGlobal)
                                {
                                    excel.NextColumn();
                                }
                                break;

                            case 2844004932:
                                if (ph.boltsChanged)
                                {
                                    excel.NextColumn();
                                }
                                break;

                            default:
                                if (ph.uda)
                                {
                                    if (att.ToUpper().StartsWith("UDA_"))
                                    {
                                        // Slots are counted down from main again, as in the two
                                        // rows above, so each custom attribute advances one
                                        // column.
                                        var pos = newParts1.Count - customSlotsLeft;
                                        excel.NextColumn();
                                        change = change + delParts[pos].ToString() + "; ";
                                        customSlotsLeft = customSlotsLeft - 1;
                                    }
                                }

                                if (ph.template)
                                {
                                    if (att.StartsWith("template_"))
                                    {
                                        var pos = newParts1.Count - customSlotsLeft;
                                        excel.NextColumn();
                                        change = change + delParts[pos].ToString() + "; ";
                                        customSlotsLeft = customSlotsLeft - 1;
                                    }
                                }
                                break;
                        }
                    }

                    // Ends the deleted-part row.
                    excel.NextRow();
                }

                // Each item closes with one more NextRow call after its last written row, before
                // the next item's rows begin.
                excel.NextRow();
            }         
        
        }
    }
}
