/*
 * Writes the part sections of a plain-text revision report to a StreamWriter, working from a
 * ReportData object, the newParts collection and queries on the form's SQLite connection.
 * WritePartGroups walks one name group and passes each id group, or each single id, to
 * CreatePartLogHeader together with values queried according to the list box selections.
 * WritePartSection writes one block per sub name: two or three lines and a blank line.
 * WriteAndRemoveParts writes one line for a single mark and then drops that mark from
 * data.SubNames and data.SubGroups. Both line builders walk the same column list and add cells
 * only for columns whose PartHeader flag is set, reading fixed slots 0 to 12 of a newParts entry
 * and taking UDA or template values from its tail. WritePartSection also sorts id lists stored
 * inside data and adds marks to excludedMarks, so these calls change shared state.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using System.Data.SQLite;
using Tekla.Structures.Datatype;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// For the name group at groupIndex, writes one CreatePartLogHeader entry per id group and
        /// one per single id. Each entry gets two value lists from QueryPartValues: one for
        /// idColumn using the right list box selection, and one for the group's name using the left
        /// list box selection. writtenIds is passed by ref to every CreatePartLogHeader call, so it
        /// carries over across all names of the group.
        /// </summary>
        private void WritePartGroups(ref StreamWriter writer, List<string> columns, PartHeader header, List<int> partIds, ReportData data, string tableName, int groupIndex, List<int> ids, ref List<int> writtenIds, string idColumn, RevisionReportParser parser)
        {
            // Both selections are read once, up front, and reused for every query in the loop
            // below.
            int leftIndex = GetListBoxSelectedIndex(leftListBox);
            int rightIndex = GetListBoxSelectedIndex(rightListBox);
            // A groupIndex past the end of NameGroups writes nothing. TripleGroups is indexed with
            // the same groupIndex and is expected to run parallel to NameGroups.
            if (data.NameGroups.Count <= groupIndex)
            {
                return;
            }

            // The name at position l pairs with the id list data.TripleGroups[groupIndex][l].
            List<string> names = data.NameGroups[groupIndex];
            for (int l = 0; l < names.Count; l++)
            {
                string name = names[l];
                // A fresh copy is made because LoadIdsFromDatabase receives this list by ref, so
                // any changes it makes stay out of data.TripleGroups.
                List<int> groupIds = new List<int>(data.TripleGroups[groupIndex][l]);
                List<int> singleIds = new List<int>();
                // What this call leaves in groupIds and singleIds decides the output: the ids
                // still in groupIds are written together as one entry, and each id in singleIds is
                // written as an entry of its own.
                LoadIdsFromDatabase(ref singleIds, ref groupIds, ids);
                if (groupIds.Count > 0)
                {
                    // The first id stands in for the whole group when querying values, while the
                    // full groupIds list goes to CreatePartLogHeader. For groupIds [12, 15, 20],
                    // both queries use 12 and the entry covers all three ids.
                    int value = groupIds[0];
                    List<string> list = new List<string>();
                    QueryPartValues(ref list, tableName, value, ids, idColumn, rightIndex);
                    List<string> list2 = new List<string>();
                    QueryPartValues(ref list2, tableName, value, ids, name, leftIndex);
                    CreatePartLogHeader(ref writer, list, columns, header, groupIds, ref writtenIds, list2, value, parser);
                }

                for (int m = 0; m < singleIds.Count; m++)
                {
                    // Each single id is queried and written on its own. It is wrapped in a
                    // one-element list so that CreatePartLogHeader gets the same list shape as it
                    // does for a group.
                    int num = singleIds[m];
                    List<int> list3 = new List<int>();
                    list3.Add(num);
                    List<string> list4 = new List<string>();
                    QueryPartValues(ref list4, tableName, num, ids, idColumn, rightIndex);
                    List<string> list5 = new List<string>();
                    QueryPartValues(ref list5, tableName, num, ids, name, leftIndex);
                    CreatePartLogHeader(ref writer, list4, columns, header, list3, ref writtenIds, list5, num, parser);
                }
            }
        }

        /// <summary>
        /// Writes one block per entry of data.SubNames: a line of values (text7), a line built from
        /// the sub group's ids (text4), a third line (text5) only when the same mark also appears
        /// in data.MainNames, and a blank line. udaCount is the number of trailing UDA or template
        /// values in each newParts entry. rowIds and the right list box selection pick the row id
        /// used in the query.
        /// </summary>
        private void WritePartSection(ref StreamWriter writer, List<string> columns, PartHeader header, RevisionReportParser parser, ReportData data, List<int> rowIds, int udaCount)
        {
            // With no entries in newParts, nothing is written, even if data holds sub names.
            int count = newParts.Count;
            if (count <= 0)
            {
                return;
            }

            // rowIndex indexes rowIds, so the selection must lie inside rowIds.
            int rowIndex = GetListBoxSelectedIndex(rightListBox);
            for (int k = 0; k < data.SubNames.Count; k++)
            {
                MarkFilter param = new MarkFilter();
                // udaOffset is reset for every mark because the UDA branch in the column loop
                // counts it down.
                int udaOffset = udaCount;
                param.Value = data.SubNames[k];
                // num is this mark's position in data.FooterNames, as judged by
                // MarkFilter.Matches. The same position is used to read the mark's entry from
                // newParts.
                int num = data.FooterNames.FindIndex(param.Matches);
                string text = string.Empty;
                List<int> list = data.SubGroups[k];
                // Sort works in place, so the list stored in data.SubGroups stays sorted after
                // this method returns.
                list.Sort();

                // Joins the ids with the separator from StringTable.Decode(20156) between them and
                // the cell end from StringTable.Decode(5256) after the last one. For a sub group
                // [9, 4, 6], the sort gives 4, 6, 9, and text becomes 4, separator, 6, separator,
                // 9, cell end. An empty sub group leaves text empty.
                for (int l = 0; l < list.Count; l++)
                {
                    text += list[l];
                    if (l == list.Count - 1)
                    {
                        text += StringTable.Decode(5256);
                    }
                    else
                    {
                        text += StringTable.Decode(20156);
                    }
                }

                bool oldPartChange = false;
                string text2 = string.Empty;
                List<int> list2 = new List<int>();
                // A mark found in both data.SubNames and data.MainNames gets the extra text5 line.
                // Its main-group ids are joined into text2 the same way as the sub-group ids.
                if (data.MainNames.Contains(param.Value))
                {
                    // The mark is recorded in excludedMarks, a form field that outlives this call.
                    this.excludedMarks.Add(param.Value);
                    oldPartChange = true;
                    int mainIndex = data.MainNames.FindIndex(param.Matches);
                    text2 = string.Empty;
                    // Like the sub group, the main group list is sorted in place inside data.
                    list2 = data.MainGroups[mainIndex];
                    list2.Sort();
                    for (int l = 0; l < list2.Count; l++)
                    {
                        text2 += list2[l];
                        if (l == list2.Count - 1)
                        {
                            text2 += StringTable.Decode(5256);
                        }
                        else
                        {
                            text2 += StringTable.Decode(20156);
                        }
                    }
                }

                List<string> list3 = new List<string>();
                string text3 = string.Empty;
                SQLiteCommand sqliteCommand = new SQLiteCommand();
                sqliteCommand.Connection = this.dbConnection;
                // The command text is built by concatenating decoded pieces with the mark and the
                // selected row id. Only the first column of each returned row is read.
                sqliteCommand.CommandText = StringTable.Decode(40056) + param.Value + StringTable.Decode(39209) + rowIds[rowIndex].ToString() + StringTable.Decode(39976);
                SQLiteDataReader sqliteDataReader = sqliteCommand.ExecuteReader();
                // text3 collects the values with the separator between them but no cell end after
                // the last one, so the first column branch adds that cell end. list3 keeps the
                // same values for counting; a query with no rows leaves text3 empty and list3 at
                // zero.
                while (sqliteDataReader.Read())
                {
                    if (text3 != string.Empty)
                    {
                        text3 += StringTable.Decode(20156);
                    }
                    text3 += sqliteDataReader[0].ToString();
                    list3.Add(sqliteDataReader[0].ToString());
                }
                // The reader is closed before the next mark's command runs on the same connection.
                sqliteDataReader.Close();
                // The newParts entry is read by position: slots 0 to 12 hold the fixed fields used
                // in the column branches below, and the last udaCount slots hold UDA or template
                // values.
                ArrayList arrayList = this.newParts[num] as ArrayList;
                string text4 = string.Empty;
                string text5 = string.Empty;
                string text6 = string.Empty;
                string text7 = string.Empty;

                // A column appends to the lines only when its PartHeader flag is set. A column
                // whose flag is off, or whose name no branch matches, adds nothing to any line.
                // Most enabled branches add one cell to text7, one to text4 and, when
                // oldPartChange is set, one to text5, which keeps the lines in the same column
                // order.
                for (int l = 0; l < columns.Count; l++)
                {
                    string text8 = columns[l];
                    if (text8 == StringTable.Decode(18914))
                    {
                        if (header.partsId)
                        {
                            // The first column holds the joined ids: database values in text7,
                            // sub-group ids in text4 and, for a mark that is also in MainNames,
                            // main-group ids in text5.
                            text7 = text7 + text3 + StringTable.Decode(5256);
                            text4 += text;
                            if (oldPartChange)
                            {
                                text5 = text5 + text2 + StringTable.Decode(5256);
                            }
                            text6 = this.csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);
                            text6 = text6 + arrayList[0].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18925))
                    {
                        if (header.originNew)
                        {
                            text4 += StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            // For this column, text7 carries the number of rows the query
                            // returned, for example 0 when it found none.
                            text7 = text7 + list3.Count + StringTable.Decode(5256);
                        }
                    }
                    else if (text8 == StringTable.Decode(39783))
                    {
                        if (header.partNumber)
                        {
                            // text4 gets a localized label here instead of an empty cell, while
                            // text7 takes the part number from slot 1.
                            text4 = text4 + this.csLocalization.GetText(StringTable.Decode(19523)) + StringTable.Decode(5256);
                            text7 = text7 + arrayList[1].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[1].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18928))
                    {
                        if (header.assemblyNumber)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[2].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[2].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18816))
                    {
                        if (header.phase)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[3].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[3].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18830))
                    {
                        if (header.profile)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[4].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[4].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18838))
                    {
                        if (header.material)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[5].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[5].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18847))
                    {
                        if (header.length)
                        {
                            text4 += StringTable.Decode(5256);
                            // Length, weight, volume and area values pass through
                            // parser.FormatRoundedValue, with the unit and decimal count held in
                            // PartHeader, before they are written.
                            text7 = text7 + parser.FormatRoundedValue(header.lengthUnit, arrayList[6].ToString(), header.lengthDec).ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + parser.FormatRoundedValue(header.lengthUnit, arrayList[6].ToString(), header.lengthDec).ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18854))
                    {
                        if (header.weight)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + parser.FormatRoundedValue(header.weightUnit, arrayList[7].ToString(), header.weightDec).ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + parser.FormatRoundedValue(header.weightUnit, arrayList[7].ToString(), header.weightDec).ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18861))
                    {
                        if (header.volume)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + parser.FormatRoundedValue(header.volumeUnit, arrayList[8].ToString(), header.volumeDec).ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + parser.FormatRoundedValue(header.volumeUnit, arrayList[8].ToString(), header.volumeDec).ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18868))
                    {
                        if (header.area)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + parser.FormatRoundedValue(header.areaUnit, arrayList[9].ToString(), header.areaDec).ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + parser.FormatRoundedValue(header.areaUnit, arrayList[9].ToString(), header.areaDec).ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18865))
                    {
                        if (header.name)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[10].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[10].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(18878))
                    {
                        if (header.finish)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[11].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[11].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(19013))
                    {
                        if (header.classNumber)
                        {
                            text4 += StringTable.Decode(5256);
                            text7 = text7 + arrayList[12].ToString() + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text6 = text6 + arrayList[12].ToString() + StringTable.Decode(7748);
                        }
                    }
                    else if (text8 == StringTable.Decode(40053))
                    {
                        if (header.partCount)
                        {
                            // The count cells differ per line: text4 shows the sub-group size,
                            // text5 the main-group size, and text7 the sum of query rows and
                            // sub-group ids. With 2 query rows and sub group [4, 6, 9], text4 gets
                            // 3 and text7 gets 5.
                            text4 = text4 + list.Count + StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 = text5 + list2.Count + StringTable.Decode(5256);
                            }
                            text7 = text7 + (list3.Count + list.Count) + StringTable.Decode(5256);
                        }
                    }
                    else if (text8 == StringTable.Decode(19011))
                    {
                        if (header.referenceLine)
                        {
                            // Reference line, local geometry, global geometry and bolt columns add
                            // only empty cells, which keeps the column positions of all lines in
                            // step.
                            text7 += StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text4 += StringTable.Decode(5256);
                        }
                    }
                    else if (text8 == StringTable.Decode(19034))
                    {
                        if (header.geometryLocal)
                        {
                            text7 += StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text4 += StringTable.Decode(5256);
                        }
                    }
                    else if (text8 == StringTable.Decode(19057))
                    {
                        if (header.geometryGlobal)
                        {
                            text7 += StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text4 += StringTable.Decode(5256);
                        }
                    }
                    else if (text8 == StringTable.Decode(18953))
                    {
                        if (header.boltsChanged)
                        {
                            text7 += StringTable.Decode(5256);
                            if (oldPartChange)
                            {
                                text5 += StringTable.Decode(5256);
                            }
                            text4 += StringTable.Decode(5256);
                        }
                    }
                    else if (header.uda && columns[l].ToUpper().StartsWith(StringTable.Decode(19091)) || header.template && columns[l].StartsWith(StringTable.Decode(19104)))
                    {
                        // UDA and template columns are matched by prefix: the UDA prefix after
                        // upper-casing, and the template prefix exactly as written. They read the
                        // entry's tail in column order. With 16 entries and udaCount 3, the first
                        // such column reads slot 13, the next 14, then 15. This lines up only when
                        // udaCount equals the number of columns that reach this branch.
                        int length = arrayList.Count - udaOffset;
                        text4 += StringTable.Decode(5256);
                        text7 = text7 + arrayList[length].ToString() + StringTable.Decode(5256);
                        if (oldPartChange)
                        {
                            text5 += StringTable.Decode(5256);
                        }
                        text6 = text6 + arrayList[length].ToString() + StringTable.Decode(7748);
                        udaOffset--;
                    }
                }

                // The localized heading is written once, before the first mark's block, and only
                // when data.RowNames is not empty.
                if (k == 0 && data.RowNames.Count > 0)
                {
                    writer.WriteLine(this.csLocalization.GetText(StringTable.Decode(19369)));
                }
                // The write order is text7, then text4, then text5 when present. The blank line
                // separates one mark's block from the next.
                writer.WriteLine(text7);
                writer.WriteLine(text4);
                if (oldPartChange)
                {
                    writer.WriteLine(text5);
                }
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Writes a single line for the given mark, then removes that mark from data.SubNames and
        /// data.SubGroups, so a later pass over those lists will not see it. The line holds the
        /// sub-group ids in the first column, the sub-group size in the count column, and empty
        /// cells for the other enabled columns.
        /// </summary>
        private void WriteAndRemoveParts(ref StreamWriter writer, List<string> columns, PartHeader header, RevisionReportParser parser, ref ReportData data, string mark)
        {
            ReportState param = new ReportState();
            param.Value = mark;
            // num2 is found in SubNames with ReportState.Matches, and num in FooterNames with
            // ReportState.MatchesAlternate. num2 indexes SubNames and SubGroups; num indexes
            // newParts.
            int num2 = data.SubNames.FindIndex(param.Matches);
            int num = data.FooterNames.FindIndex(param.MatchesAlternate);
            ArrayList partValues = this.newParts[num] as ArrayList;
            string text = string.Empty;
            string text2 = string.Empty;
            // This list is not sorted here, so the ids come out in the order they are stored in
            // data.SubGroups.
            List<int> list = data.SubGroups[num2];
            int count = list.Count;
            // Uses the same test as the UDA/template branch of the loop, so the reads in that
            // branch walk the last entries of partValues in column order. With 15 values and two
            // such columns, they read slots 13 and 14.
            int udaOffset = columns.Count(c => header.uda && c.ToUpper().StartsWith(StringTable.Decode(19091)) || header.template && c.StartsWith(StringTable.Decode(19104)));
            for (int i = 0; i < columns.Count; i++)
            {
                string text3 = columns[i];
                if (text3 == StringTable.Decode(18914))
                {
                    if (header.partsId)
                    {
                        // The ids are joined with the separator between them and a cell end after
                        // the last one; an empty sub group adds no cell here.
                        for (int j = 0; j < list.Count; j++)
                        {
                            text2 += list[j];
                            if (j == list.Count - 1)
                            {
                                text2 += StringTable.Decode(5256);
                            }
                            else
                            {
                                text2 += StringTable.Decode(20156);
                            }
                        }
                        text = this.csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);
                        text = text + partValues[0].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18925))
                {
                    if (header.originNew)
                    {
                        text2 += StringTable.Decode(5256);
                    }
                }
                else if (text3 == StringTable.Decode(39783))
                {
                    if (header.partNumber)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[1].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18928))
                {
                    if (header.assemblyNumber)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[2].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18816))
                {
                    if (header.phase)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[3].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18830))
                {
                    if (header.profile)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[4].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18838))
                {
                    if (header.material)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[5].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18847))
                {
                    if (header.length)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + parser.FormatRoundedValue(header.lengthUnit, partValues[6].ToString(), header.lengthDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18854))
                {
                    if (header.weight)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + parser.FormatRoundedValue(header.weightUnit, partValues[7].ToString(), header.weightDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18861))
                {
                    if (header.volume)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + parser.FormatRoundedValue(header.volumeUnit, partValues[8].ToString(), header.volumeDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18868))
                {
                    if (header.area)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + parser.FormatRoundedValue(header.areaUnit, partValues[9].ToString(), header.areaDec).ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18865))
                {
                    if (header.name)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[10].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(18878))
                {
                    if (header.finish)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[11].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(19013))
                {
                    if (header.classNumber)
                    {
                        text2 += StringTable.Decode(5256);
                        text = text + partValues[12].ToString() + StringTable.Decode(7748);
                    }
                }
                else if (text3 == StringTable.Decode(40053))
                {
                    if (header.partCount)
                    {
                        // count was taken before the loop and is the sub group's size, for example
                        // 3 for [4, 6, 9].
                        text2 = text2 + count + StringTable.Decode(5256);
                    }
                }
                else if (text3 == StringTable.Decode(19011))
                {
                    if (header.referenceLine)
                    {
                        text2 += StringTable.Decode(5256);
                    }
                }
                else if (text3 == StringTable.Decode(19034))
                {
                    if (header.geometryLocal)
                    {
                        text2 += StringTable.Decode(5256);
                    }
                }
                else if (text3 == StringTable.Decode(19057))
                {
                    if (header.geometryGlobal)
                    {
                        text2 += StringTable.Decode(5256);
                    }
                }
                else if (text3 == StringTable.Decode(18953))
                {
                    if (header.boltsChanged)
                    {
                        text2 += StringTable.Decode(5256);
                    }
                }
                else if (header.uda && columns[i].ToUpper().StartsWith(StringTable.Decode(19091)) || header.template && columns[i].StartsWith(StringTable.Decode(19104)))
                {
                    // Each UDA or template column adds an empty cell to the written line and steps
                    // udaOffset down to the next tail slot.
                    text2 += StringTable.Decode(5256);
                    text = text + partValues[partValues.Count - udaOffset].ToString() + StringTable.Decode(7748);
                    udaOffset--;
                }
            }

            // Only text2 is written, with no blank line after it.
            writer.WriteLine(text2);
            // SubNames and SubGroups are removed at the same index so the two lists stay parallel.
            // Removing from only one would pair later names with the wrong id groups.
            data.SubNames.RemoveAt(num2);
            data.SubGroups.RemoveAt(num2);
        }
    }
}
