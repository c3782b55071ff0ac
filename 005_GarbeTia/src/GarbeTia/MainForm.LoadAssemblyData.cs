/*
 * Reads revision comparison data from the form's SQLite connection and merges it into two parallel
 * lists: revsTable holds group titles and revsList holds the matching RevisionGroup entries. It
 * also fills id lists passed by ref and the PartIdRegistry lists. LoadAssemblyData runs five
 * queries in a fixed order: the first four merge rows into groups keyed by a text column, and the
 * last sorts out ids that none of the earlier ones placed. LoadRevisionData runs three passes
 * (changed, added, removed), each narrowing from id pairs to nested id pairs to detail rows.
 * LoadSubItems needs revsTable already filled and adds HiddenIds per title. SQL text is joined
 * from StringTable.Decode fragments, the selected filter values and the selected names, which
 * EscapeSqlLiteral escapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model.Operations;
using System.CodeDom.Compiler;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Filtering;
using System.Data.SQLite;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Doubles every single quote so a name can sit inside a single-quoted SQL string literal,
        /// for example O'Neil becomes O''Neil. A null input comes back as null, and string.Format
        /// then inserts it as an empty string in the filters below.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills revsList and revsTable from four row queries (part, assembly, reference,
        /// component) and then a query for the leftover ids. It also spreads the section ids over
        /// the ref id lists and the PartIdRegistry lists. Nothing is cleared first, so the method
        /// adds to whatever the caller and earlier calls left in these lists. The filter values
        /// come from the filters list at the indexes selected in rightListBox and leftListBox.
        /// </summary>
        private void LoadAssemblyData(List<int> filters, ref List<int> possibleMainRevIDs, ref List<int> possibleRefRevIDs, ref List<int> possibleSoftCutRevIDs, ref List<RevisionGroup> revsList, ref List<string> revsTable, ref List<int> allRevsList)
        {
            new RevisionReportParser(this);
            // Grows by one formatted fragment per selected name. With no selected names it stays
            // empty, and the part query then has nothing between its last two fragments.
            string nameFilter = string.Empty;
            foreach (string current in this.selectedNames)
            {
                // Each name goes to ExecuteQueryLogged twice, with two different decoded texts,
                // before it is added to nameFilter.
                ExecuteQueryLogged(StringTable.Decode(1266), current);
                ExecuteQueryLogged(StringTable.Decode(1152), current);
                // The escaped name is placed into the decoded format string, so a quote in a name
                // cannot end the literal early.
                nameFilter += string.Format(StringTable.Decode(1243), EscapeSqlLiteral(current));
            }
            // All five command texts are built before the try block. An out-of-range list box
            // index in filters therefore throws straight to the caller and does not reach the
            // message box below.
            SQLiteCommand partCommand = new SQLiteCommand();
            partCommand.Connection = this.dbConnection;
            // The part query uses the right, left, right and left filter values in that order, and
            // it is the only query of the five that also takes nameFilter.
            partCommand.CommandText = StringTable.Decode(40725) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(21982) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(36904) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(37061) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(37074) + nameFilter + StringTable.Decode(37312);
            SQLiteCommand assemblyCommand = new SQLiteCommand();
            assemblyCommand.Connection = this.dbConnection;
            // The assembly query repeats the part query's right/left/right/left filter order, but
            // it has no name filter.
            assemblyCommand.CommandText = StringTable.Decode(37356) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(21982) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(36904) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(37061) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(37511);
            SQLiteCommand referenceCommand = new SQLiteCommand();
            referenceCommand.Connection = this.dbConnection;
            // Reference and component queries swap the order of the two filter values: reference
            // puts the left value first and component puts the right value first.
            referenceCommand.CommandText = StringTable.Decode(38000) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(38049) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(38246);
            SQLiteCommand componentCommand = new SQLiteCommand();
            componentCommand.Connection = this.dbConnection;
            componentCommand.CommandText = StringTable.Decode(38160) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(38466) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(38407);
            SQLiteCommand remainingCommand = new SQLiteCommand();
            remainingCommand.Connection = this.dbConnection;
            // The leftover-id query depends only on the left revision's filter value.
            remainingCommand.CommandText = StringTable.Decode(38449) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString();
            // The readers run one after another on the same connection, and each is closed before
            // the next starts. The leftover pass must stay last because it reads the three
            // possible* lists that the earlier passes fill.
            try
            {
                // Each part row gives section id, group title, group id, nested id, line text and
                // an extra group id, in columns 0 to 5.
                SQLiteDataReader reader = partCommand.ExecuteReader();
                while (reader.Read())
                {
                    PartRecord partRecord = new PartRecord();
                    // A NULL column becomes an empty string, and int.Parse then throws
                    // FormatException. The catch below stops the whole load at that point, leaving
                    // every list holding only the rows merged so far.
                    int sectionId = int.Parse(reader[0].ToString());
                    partRecord.Value = reader[1].ToString();
                    int groupId = int.Parse(reader[2].ToString());
                    int nestedId = int.Parse(reader[3].ToString());
                    partRecord.AlternateValue = reader[4].ToString();
                    int extraGroupId = int.Parse(reader[5].ToString());
                    // possibleRefRevIDs is deduplicated, so a section that appears on several part
                    // rows is listed once.
                    if (!possibleRefRevIDs.Contains(sectionId))
                    {
                        possibleRefRevIDs.Add(sectionId);
                    }
                    // The registry lists are not reset in this method, so ids from earlier calls
                    // stay in them.
                    if (!PartIdRegistry.ChangedIds.Contains(sectionId))
                    {
                        PartIdRegistry.ChangedIds.Add(sectionId);
                    }
                    // revsTable[i] is the title of revsList[i]. Checking the title list decides
                    // whether to extend an existing group or start a new one.
                    if (revsTable.Contains(partRecord.Value))
                    {
                        // The index found in revsTable is used on revsList too, which only works
                        // while both lists are appended together, as the new-group branch does.
                        int index = revsTable.FindIndex(new Predicate<string>(partRecord.Matches));
                        RevisionGroup group = revsList[index];
                        if (!group.SectionIds.Contains(sectionId))
                        {
                            group.SectionIds.Add(sectionId);
                        }
                        // -1 marks a row without a group id. Unlike the reference and component
                        // passes, GroupIds has no Contains check here, so a group id repeated over
                        // several rows is stored once per row.
                        if (groupId != -1)
                        {
                            group.GroupIds.Add(groupId);
                        }
                        // LineTexts[k] and NestedGroups[k] belong together. For example, two rows
                        // titled A with line text L1 and nested ids 5 and 7 leave LineTexts [L1]
                        // and NestedGroups [[5, 7]].
                        if (group.LineTexts.Contains(partRecord.AlternateValue))
                        {
                            int lineIndex = group.LineTexts.FindIndex(new Predicate<string>(partRecord.MatchesAlternate));
                            List<int> nestedIds = group.NestedGroups[lineIndex];
                            if (!nestedIds.Contains(nestedId))
                            {
                                nestedIds.Add(nestedId);
                            }
                            if (extraGroupId != -1)
                            {
                                group.GroupIds.Add(extraGroupId);
                            }
                            // Storing the list back at the same index keeps NestedGroups in line
                            // with LineTexts.
                            group.NestedGroups[lineIndex] = nestedIds;
                        }
                        else
                        {
                            // A line text the group has not seen yet gets a new slot, appended to
                            // LineTexts and NestedGroups together so their indexes stay paired.
                            group.LineTexts.Add(partRecord.AlternateValue);
                            List<int> newNestedIds = new List<int>();
                            newNestedIds.Add(nestedId);
                            group.NestedGroups.Add(newNestedIds);
                            if (extraGroupId != -1)
                            {
                                group.GroupIds.Add(extraGroupId);
                            }
                        }
                        // Writing the local group back keeps revsList holding the updated entry,
                        // whether RevisionGroup is a class or a struct.
                        revsList[index] = group;
                    }
                    else
                    {
                        // A title seen for the first time adds one entry to both revsTable and
                        // revsList, keeping them the same length and in the same order.
                        RevisionGroup newGroup = new RevisionGroup();
                        newGroup.Title = partRecord.Value;
                        revsTable.Add(partRecord.Value);
                        newGroup.SectionIds.Add(sectionId);
                        if (groupId != -1)
                        {
                            newGroup.GroupIds.Add(groupId);
                        }
                        newGroup.LineTexts.Add(partRecord.AlternateValue);
                        List<int> firstNestedIds = new List<int>();
                        firstNestedIds.Add(nestedId);
                        newGroup.NestedGroups.Add(firstNestedIds);
                        if (extraGroupId != -1)
                        {
                            newGroup.GroupIds.Add(extraGroupId);
                        }
                        revsList.Add(newGroup);
                    }
                }
                reader.Close();
                // The assembly pass merges the same way as the part pass, keyed by the same title
                // column. An assembly row whose title matches a part row joins that part's group.
                reader = assemblyCommand.ExecuteReader();
                while (reader.Read())
                {
                    AssemblyRecord assemblyRecord = new AssemblyRecord();
                    int sectionId = int.Parse(reader[0].ToString());
                    assemblyRecord.Value = reader[1].ToString();
                    int groupId = int.Parse(reader[2].ToString());
                    int nestedId = int.Parse(reader[3].ToString());
                    assemblyRecord.AlternateValue = reader[4].ToString();
                    int extraGroupId = int.Parse(reader[5].ToString());
                    if (!PartIdRegistry.ChangedIds.Contains(sectionId))
                    {
                        PartIdRegistry.ChangedIds.Add(sectionId);
                    }
                    // Assembly sections go to possibleSoftCutRevIDs, while part sections went to
                    // possibleRefRevIDs.
                    if (!possibleSoftCutRevIDs.Contains(sectionId))
                    {
                        possibleSoftCutRevIDs.Add(sectionId);
                    }
                    if (revsTable.Contains(assemblyRecord.Value))
                    {
                        int index = revsTable.FindIndex(new Predicate<string>(assemblyRecord.Matches));
                        RevisionGroup group = revsList[index];
                        if (!group.SectionIds.Contains(sectionId))
                        {
                            group.SectionIds.Add(sectionId);
                        }
                        if (groupId != -1)
                        {
                            group.GroupIds.Add(groupId);
                        }
                        if (group.LineTexts.Contains(assemblyRecord.AlternateValue))
                        {
                            int lineIndex = group.LineTexts.FindIndex(new Predicate<string>(assemblyRecord.MatchesAlternate));
                            List<int> nestedIds = group.NestedGroups[lineIndex];
                            if (!nestedIds.Contains(nestedId))
                            {
                                nestedIds.Add(nestedId);
                            }
                            if (extraGroupId != -1)
                            {
                                group.GroupIds.Add(extraGroupId);
                            }
                            group.NestedGroups[lineIndex] = nestedIds;
                        }
                        else
                        {
                            group.LineTexts.Add(assemblyRecord.AlternateValue);
                            List<int> newNestedIds = new List<int>();
                            newNestedIds.Add(nestedId);
                            group.NestedGroups.Add(newNestedIds);
                            if (extraGroupId != -1)
                            {
                                group.GroupIds.Add(extraGroupId);
                            }
                        }
                        revsList[index] = group;
                    }
                    else
                    {
                        RevisionGroup newGroup = new RevisionGroup();
                        newGroup.Title = assemblyRecord.Value;
                        revsTable.Add(assemblyRecord.Value);
                        newGroup.SectionIds.Add(sectionId);
                        if (groupId != -1)
                        {
                            newGroup.GroupIds.Add(groupId);
                        }
                        newGroup.LineTexts.Add(assemblyRecord.AlternateValue);
                        List<int> firstNestedIds = new List<int>();
                        firstNestedIds.Add(nestedId);
                        newGroup.NestedGroups.Add(firstNestedIds);
                        if (extraGroupId != -1)
                        {
                            newGroup.GroupIds.Add(extraGroupId);
                        }
                        revsList.Add(newGroup);
                    }
                }
                reader.Close();
                // Reference rows carry only section id, title and group id. Groups created or
                // updated here get no line text or nested ids.
                reader = referenceCommand.ExecuteReader();
                while (reader.Read())
                {
                    ReferenceRecord referenceRecord = new ReferenceRecord();
                    int sectionId = int.Parse(reader[0].ToString());
                    referenceRecord.Value = reader[1].ToString();
                    int groupId = int.Parse(reader[2].ToString());
                    // Reference sections are recorded in NewIds and possibleMainRevIDs, each
                    // without duplicates.
                    if (!PartIdRegistry.NewIds.Contains(sectionId))
                    {
                        PartIdRegistry.NewIds.Add(sectionId);
                    }
                    if (!possibleMainRevIDs.Contains(sectionId))
                    {
                        possibleMainRevIDs.Add(sectionId);
                    }
                    if (revsTable.Contains(referenceRecord.Value))
                    {
                        int index = revsTable.FindIndex(new Predicate<string>(referenceRecord.Matches));
                        RevisionGroup group = revsList[index];
                        // The order of the checks decides where the group id goes: a section in
                        // SummaryIds sends it to TotalIds, a known section sends it to GroupIds,
                        // and an unknown section is added first. Every branch skips -1 and
                        // duplicates.
                        if (group.SummaryIds.Contains(sectionId))
                        {
                            if (!group.TotalIds.Contains(groupId) && groupId != -1)
                            {
                                group.TotalIds.Add(groupId);
                            }
                        }
                        else if (group.SectionIds.Contains(sectionId))
                        {
                            if (!group.GroupIds.Contains(groupId) && groupId != -1)
                            {
                                group.GroupIds.Add(groupId);
                            }
                        }
                        else
                        {
                            // A section this group has not seen joins SectionIds before its group
                            // id is recorded.
                            group.SectionIds.Add(sectionId);
                            if (!group.GroupIds.Contains(groupId) && groupId != -1)
                            {
                                group.GroupIds.Add(groupId);
                            }
                        }
                        revsList[index] = group;
                    }
                    else
                    {
                        // The new group gets no LineTexts or NestedGroups entry, because reference
                        // rows carry no line text.
                        RevisionGroup newGroup = new RevisionGroup();
                        newGroup.Title = referenceRecord.Value;
                        revsTable.Add(referenceRecord.Value);
                        newGroup.SectionIds.Add(sectionId);
                        if (groupId != -1)
                        {
                            newGroup.GroupIds.Add(groupId);
                        }
                        revsList.Add(newGroup);
                    }
                }
                reader.Close();
                // The component pass follows the reference pass, but it records sections in
                // DeletedIds and tests RowIds where the reference pass tests SummaryIds.
                reader = componentCommand.ExecuteReader();
                while (reader.Read())
                {
                    ComponentRecord componentRecord = new ComponentRecord();
                    int sectionId = int.Parse(reader[0].ToString());
                    componentRecord.Value = reader[1].ToString();
                    int groupId = int.Parse(reader[2].ToString());
                    if (!PartIdRegistry.DeletedIds.Contains(sectionId))
                    {
                        PartIdRegistry.DeletedIds.Add(sectionId);
                    }
                    if (!possibleMainRevIDs.Contains(sectionId))
                    {
                        possibleMainRevIDs.Add(sectionId);
                    }
                    if (revsTable.Contains(componentRecord.Value))
                    {
                        int index = revsTable.FindIndex(new Predicate<string>(componentRecord.Matches));
                        RevisionGroup group = revsList[index];
                        // When the section is already in RowIds, the row's group id is added to
                        // RowIds as well. Otherwise the same SectionIds/GroupIds rules as the
                        // reference pass apply.
                        if (group.RowIds.Contains(sectionId))
                        {
                            if (!group.RowIds.Contains(groupId) && groupId != -1)
                            {
                                group.RowIds.Add(groupId);
                            }
                        }
                        else if (group.SectionIds.Contains(sectionId))
                        {
                            if (!group.GroupIds.Contains(groupId) && groupId != -1)
                            {
                                group.GroupIds.Add(groupId);
                            }
                        }
                        else
                        {
                            group.SectionIds.Add(sectionId);
                            if (!group.GroupIds.Contains(groupId) && groupId != -1)
                            {
                                group.GroupIds.Add(groupId);
                            }
                        }
                        revsList[index] = group;
                    }
                    else
                    {
                        RevisionGroup newGroup = new RevisionGroup();
                        newGroup.Title = componentRecord.Value;
                        revsTable.Add(componentRecord.Value);
                        newGroup.SectionIds.Add(sectionId);
                        if (groupId != -1)
                        {
                            newGroup.GroupIds.Add(groupId);
                        }
                        revsList.Add(newGroup);
                    }
                }
                reader.Close();
                // Any left-revision id not placed by the four queries above goes into allRevsList.
                // The registry check gives OtherIds each leftover id once, while allRevsList gets
                // no such duplicate check.
                reader = remainingCommand.ExecuteReader();
                while (reader.Read())
                {
                    int remainingId = int.Parse(reader[0].ToString());
                    // For example, an id of 42 that the part pass put in possibleRefRevIDs is not
                    // added to allRevsList, but it still reaches the registry check below.
                    if (!possibleMainRevIDs.Contains(remainingId) && !possibleRefRevIDs.Contains(remainingId) && !possibleSoftCutRevIDs.Contains(remainingId))
                    {
                        allRevsList.Add(remainingId);
                    }
                    // An id gets into OtherIds only if it is in none of DeletedIds, NewIds and
                    // ChangedIds. So within the registry, OtherIds holds what the first four
                    // passes left unclassified.
                    if (!PartIdRegistry.DeletedIds.Contains(remainingId) && !PartIdRegistry.NewIds.Contains(remainingId) && !PartIdRegistry.ChangedIds.Contains(remainingId) && !PartIdRegistry.OtherIds.Contains(remainingId))
                    {
                        PartIdRegistry.OtherIds.Add(remainingId);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is shown and the method returns normally. The caller
                // gets the partially filled lists with no other sign of failure.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Sets HiddenIds for each group in order, with one query per title built from the right
        /// revision's filter value and the escaped title. It must run after revsTable and revsList
        /// have been filled and kept the same length, since index i is used on both.
        /// </summary>
        private void LoadSubItems(List<int> filters, ref List<RevisionGroup> revsList, ref List<string> revsTable)
        {
            int i = 0;
            while (i < revsTable.Count)
            {
                SQLiteCommand command = new SQLiteCommand();
                command.Connection = this.dbConnection;
                // The title is escaped because group titles come from database text and may
                // contain quotes.
                command.CommandText = StringTable.Decode(38624) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(38560) + EscapeSqlLiteral(revsTable[i]) + StringTable.Decode(5315);
                List<int> list = new List<int>();
                // There is no try block here, so a parse or query error goes to the caller and the
                // groups after it keep their old HiddenIds.
                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    int item = int.Parse(reader[0].ToString());
                    list.Add(item);
                }

                // HiddenIds is replaced, not merged. A title whose query returns no rows ends up
                // with an empty list.
                RevisionGroup group = revsList[i];
                group.HiddenIds = list;
                revsList[i] = group;
                i++;
            }
        }

        /// <summary>
        /// Builds groups from three passes over revision pairs: changed items, items only in the
        /// left revision, and items only in the right revision. Each pass reads id pairs, expands
        /// each pair into nested pairs, and then reads detail rows for each nested pair. Every
        /// section id a detail row touches ends up in possibleMainRevIDs, and the registry lists
        /// get the old-side or first-side ids.
        /// </summary>
        private void LoadRevisionData(List<int> filters, ref List<int> possibleMainRevIDs, ref List<RevisionGroup> revsList, ref List<string> revsTable)
        {
            new RevisionReportParser(this);
            // Two separate filters come from the same selected names. idFilter feeds the first
            // changed-items query and nameFilter feeds every detail query.
            string idFilter = string.Empty;
            string nameFilter = string.Empty;
            foreach (string current in this.selectedNames)
            {
                // Each name is passed to ExecuteQueryLogged with a different decoded text in each
                // loop, so every name is logged twice.
                ExecuteQueryLogged(StringTable.Decode(1233), current);
                idFilter += string.Format(StringTable.Decode(38589), EscapeSqlLiteral(current));
            }
            foreach (string current in this.selectedNames)
            {
                ExecuteQueryLogged(StringTable.Decode(1266), current);
                nameFilter += string.Format(StringTable.Decode(38748), EscapeSqlLiteral(current));
            }
            // This one command object is reused for the pair and detail queries in all three
            // passes by replacing its CommandText.
            SQLiteCommand command = new SQLiteCommand();
            command.Connection = this.dbConnection;
            command.CommandText = StringTable.Decode(38759) + filters[GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(34896) + filters[GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(34921) + idFilter + StringTable.Decode(29521);
            SQLiteCommand addedCommand = new SQLiteCommand();
            addedCommand.Connection = this.dbConnection;
            // The added and removed queries use the same two filter values in opposite order: left
            // then right for added, right then left for removed.
            addedCommand.CommandText = string.Concat(new object[]
            {
                StringTable.Decode(32966),
                filters[GetListBoxSelectedIndex(this.leftListBox)],
                StringTable.Decode(32945),
                filters[GetListBoxSelectedIndex(this.rightListBox)],
                StringTable.Decode(33030)
            });
            SQLiteCommand removedCommand = new SQLiteCommand();
            removedCommand.Connection = this.dbConnection;
            removedCommand.CommandText = string.Concat(new object[]
            {
                StringTable.Decode(33233),
                filters[GetListBoxSelectedIndex(this.rightListBox)],
                StringTable.Decode(33211),
                filters[GetListBoxSelectedIndex(this.leftListBox)],
                StringTable.Decode(33288)
            });
            // Like LoadAssemblyData, the three top-level command texts are built before this try
            // block. The nested command texts are built inside it, so their failures reach the
            // catch.
            try
            {
                // The changed query returns pairs of ids, buffered into two parallel lists where
                // firstIds[i] goes with secondIds[i].
                SQLiteDataReader reader = command.ExecuteReader();
                List<int> firstIds = new List<int>();
                List<int> secondIds = new List<int>();
                while (reader.Read())
                {
                    firstIds.Add(int.Parse(reader[0].ToString()));
                    secondIds.Add(int.Parse(reader[1].ToString()));
                }
                // All rows are buffered and the reader is closed before command gets a new
                // CommandText, so no reader on this command is still open when it is reused.
                reader.Close();
                for (int i = 0; i < firstIds.Count; i++)
                {
                    // The same pair query text is used in all three passes, filled with one outer
                    // pair's two ids.
                    command.CommandText = string.Concat(new object[]
                    {
                        StringTable.Decode(33499),
                        firstIds[i],
                        StringTable.Decode(33600),
                        secondIds[i]
                    });
                    reader = command.ExecuteReader();
                    List<int> pairFirstIds = new List<int>();
                    List<int> pairSecondIds = new List<int>();
                    while (reader.Read())
                    {
                        pairFirstIds.Add(int.Parse(reader[0].ToString()));
                        pairSecondIds.Add(int.Parse(reader[1].ToString()));
                    }
                    reader.Close();
                    // Each nested pair gets its own detail query, and its reader is closed before
                    // the next pair.
                    for (int j = 0; j < pairFirstIds.Count; j++)
                    {
                        // The changed detail query takes nameFilter, the nested pair twice, and
                        // both revisions' filter values twice each.
                        command.CommandText = string.Concat(new object[]
                        {
                            StringTable.Decode(33631),
                            nameFilter,
                            StringTable.Decode(33775),
                            pairFirstIds[j],
                            StringTable.Decode(33726),
                            pairSecondIds[j],
                            StringTable.Decode(33865),
                            filters[GetListBoxSelectedIndex(this.leftListBox)].ToString(),
                            StringTable.Decode(33908),
                            filters[GetListBoxSelectedIndex(this.leftListBox)].ToString(),
                            StringTable.Decode(33793),
                            pairFirstIds[j],
                            StringTable.Decode(33800),
                            pairSecondIds[j],
                            StringTable.Decode(33828),
                            filters[GetListBoxSelectedIndex(this.rightListBox)].ToString(),
                            StringTable.Decode(33991),
                            filters[GetListBoxSelectedIndex(this.rightListBox)].ToString(),
                            StringTable.Decode(29521)
                        });
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            RevisionRecord revisionRecord = new RevisionRecord();
                            // Detail columns 0 to 5 hold the old id, old name, old group id, new
                            // id, new name and new group id. Columns 6 and 7 are stored on the
                            // record as well.
                            int oldId = int.Parse(reader[0].ToString());
                            revisionRecord.AlternateValue = reader[1].ToString();
                            int groupId = int.Parse(reader[2].ToString());
                            int newId = int.Parse(reader[3].ToString());
                            revisionRecord.FourthValue = reader[4].ToString();
                            int newGroupId = int.Parse(reader[5].ToString());
                            revisionRecord.Value = reader[6].ToString();
                            revisionRecord.ThirdValue = reader[7].ToString();
                            // Only the old-side id goes into ChangedIds. The new-side id is tracked
                            // through possibleMainRevIDs at the end of the row.
                            if (!PartIdRegistry.ChangedIds.Contains(oldId))
                            {
                                PartIdRegistry.ChangedIds.Add(oldId);
                            }
                            // A new group is titled and keyed by AlternateValue (column 1, the
                            // name, as in the other passes), and the lookup uses it too. So a later
                            // row with the same name finds this group.
                            if (revsTable.Contains(revisionRecord.AlternateValue))
                            {
                                // The index found by the name lookup is used on revsList, relying
                                // on the two lists staying the same length and order.
                                int index = revsTable.FindIndex(new Predicate<string>(revisionRecord.MatchesAlternate));
                                RevisionGroup group = revsList[index];
                                if (!group.SectionIds.Contains(oldId))
                                {
                                    group.SectionIds.Add(oldId);
                                }
                                // As in the part and assembly passes, the old group id is added
                                // without a duplicate check.
                                if (groupId != -1)
                                {
                                    group.GroupIds.Add(groupId);
                                }
                                // The line text here is the same name as the group title, so rows
                                // sharing a name collect their old ids in one nested list. For
                                // example, old ids 10 and 11 under name B give NestedGroups [[10,
                                // 11]].
                                if (group.LineTexts.Contains(revisionRecord.AlternateValue))
                                {
                                    int lineIndex = group.LineTexts.FindIndex(new Predicate<string>(revisionRecord.MatchesAlternate));
                                    List<int> nestedIds = group.NestedGroups[lineIndex];
                                    if (!nestedIds.Contains(oldId))
                                    {
                                        nestedIds.Add(oldId);
                                    }
                                    group.NestedGroups[lineIndex] = nestedIds;
                                }
                                else
                                {
                                    group.LineTexts.Add(revisionRecord.AlternateValue);
                                    List<int> newNestedIds = new List<int>();
                                    newNestedIds.Add(oldId);
                                    group.NestedGroups.Add(newNestedIds);
                                }
                                revsList[index] = group;
                            }
                            else
                            {
                                // A name not seen yet creates a group titled by that name, and
                                // revsTable gets the same name so the two lists stay aligned.
                                RevisionGroup newGroup = new RevisionGroup();
                                newGroup.Title = revisionRecord.AlternateValue;
                                revsTable.Add(revisionRecord.AlternateValue);
                                newGroup.SectionIds.Add(oldId);
                                if (groupId != -1)
                                {
                                    newGroup.GroupIds.Add(groupId);
                                }
                                if (newGroup.LineTexts.Contains(revisionRecord.AlternateValue))
                                {
                                    int lineIndex = newGroup.LineTexts.FindIndex(new Predicate<string>(revisionRecord.MatchesAlternateTwo));
                                    List<int> nestedIds = newGroup.NestedGroups[lineIndex];
                                    if (!nestedIds.Contains(oldId))
                                    {
                                        nestedIds.Add(oldId);
                                    }
                                    newGroup.NestedGroups[lineIndex] = nestedIds;
                                }
                                else
                                {
                                    newGroup.LineTexts.Add(revisionRecord.AlternateValue);
                                    List<int> newNestedIds = new List<int>();
                                    newNestedIds.Add(oldId);
                                    newGroup.NestedGroups.Add(newNestedIds);
                                }
                                revsList.Add(newGroup);
                            }
                            // The new side is merged under FourthValue and keyed by FourthValue
                            // when it is new, the same as AlternateValue on the old side.
                            if (revsTable.Contains(revisionRecord.FourthValue))
                            {
                                // If the old and new names match, the group just found or created
                                // on the old side is found again here. For example, name C with
                                // old id 20 and new id 21 gives SectionIds [20, 21] and
                                // NestedGroups [[20, 21]].
                                int index = revsTable.FindIndex(new Predicate<string>(revisionRecord.MatchesFourth));
                                RevisionGroup group = revsList[index];
                                if (!group.SectionIds.Contains(newId))
                                {
                                    group.SectionIds.Add(newId);
                                }
                                // The test reads newGroupId, the new side's group, and the code
                                // adds newGroupId only when the new side has one.
                                if (newGroupId != -1)
                                {
                                    group.GroupIds.Add(newGroupId);
                                }
                                if (group.LineTexts.Contains(revisionRecord.FourthValue))
                                {
                                    int lineIndex = group.LineTexts.FindIndex(new Predicate<string>(revisionRecord.MatchesFourth));
                                    List<int> nestedIds = group.NestedGroups[lineIndex];
                                    if (!nestedIds.Contains(newId))
                                    {
                                        nestedIds.Add(newId);
                                    }
                                    group.NestedGroups[lineIndex] = nestedIds;
                                }
                                else
                                {
                                    group.LineTexts.Add(revisionRecord.FourthValue);
                                    List<int> newNestedIds = new List<int>();
                                    newNestedIds.Add(newId);
                                    group.NestedGroups.Add(newNestedIds);
                                }
                                revsList[index] = group;
                            }
                            else
                            {
                                // A new-side name not yet present creates its own group, keeping
                                // the new group id only when it is not -1.
                                RevisionGroup newGroup = new RevisionGroup();
                                newGroup.Title = revisionRecord.FourthValue;
                                revsTable.Add(revisionRecord.FourthValue);
                                newGroup.SectionIds.Add(newId);
                                if (newGroupId != -1)
                                {
                                    newGroup.GroupIds.Add(newGroupId);
                                }
                                if (newGroup.LineTexts.Contains(revisionRecord.FourthValue))
                                {
                                    int lineIndex = newGroup.LineTexts.FindIndex(new Predicate<string>(revisionRecord.MatchesFourthAlternate));
                                    List<int> nestedIds = newGroup.NestedGroups[lineIndex];
                                    if (!nestedIds.Contains(newId))
                                    {
                                        nestedIds.Add(newId);
                                    }
                                    newGroup.NestedGroups[lineIndex] = nestedIds;
                                }
                                else
                                {
                                    newGroup.LineTexts.Add(revisionRecord.FourthValue);
                                    List<int> newNestedIds = new List<int>();
                                    newNestedIds.Add(newId);
                                    newGroup.NestedGroups.Add(newNestedIds);
                                }
                                revsList.Add(newGroup);
                            }
                            // Both sides of every changed row are listed once in
                            // possibleMainRevIDs, whichever group they joined.
                            if (!possibleMainRevIDs.Contains(oldId))
                            {
                                possibleMainRevIDs.Add(oldId);
                            }
                            if (!possibleMainRevIDs.Contains(newId))
                            {
                                possibleMainRevIDs.Add(newId);
                            }
                        }
                        reader.Close();
                    }
                }
                // The added pass reads its id pairs with the left revision filter first. These
                // pairs go through the same pair-expansion query as the changed pass.
                reader = addedCommand.ExecuteReader();
                firstIds = new List<int>();
                secondIds = new List<int>();
                // These are buffered and the reader is closed before command is reused for this
                // pass's nested queries.
                while (reader.Read())
                {
                    firstIds.Add(int.Parse(reader[0].ToString()));
                    secondIds.Add(int.Parse(reader[1].ToString()));
                }
                reader.Close();
                for (int i = 0; i < firstIds.Count; i++)
                {
                    command.CommandText = string.Concat(new object[]
                    {
                        StringTable.Decode(33499),
                        firstIds[i],
                        StringTable.Decode(33600),
                        secondIds[i]
                    });
                    reader = command.ExecuteReader();
                    List<int> pairFirstIds = new List<int>();
                    List<int> pairSecondIds = new List<int>();
                    while (reader.Read())
                    {
                        pairFirstIds.Add(int.Parse(reader[0].ToString()));
                        pairSecondIds.Add(int.Parse(reader[1].ToString()));
                    }
                    reader.Close();
                    for (int j = 0; j < pairFirstIds.Count; j++)
                    {
                        // The added detail query uses different leading fragments from the changed
                        // pass and only the left revision's filter value. So it returns six
                        // columns, with no second filter pair.
                        command.CommandText = string.Concat(new object[]
                        {
                            StringTable.Decode(34012),
                            nameFilter,
                            StringTable.Decode(34126),
                            pairFirstIds[j],
                            StringTable.Decode(33726),
                            pairSecondIds[j],
                            StringTable.Decode(33865),
                            filters[GetListBoxSelectedIndex(this.leftListBox)].ToString(),
                            StringTable.Decode(33908),
                            filters[GetListBoxSelectedIndex(this.leftListBox)].ToString(),
                            StringTable.Decode(29521)
                        });
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            SubItemRecord subItemRecord = new SubItemRecord();
                            // Columns 0 to 5 hold the first id, first title, its group id, the
                            // second id, second title and its group id.
                            int firstId = int.Parse(reader[0].ToString());
                            subItemRecord.Value = reader[1].ToString();
                            int groupId = int.Parse(reader[2].ToString());
                            int secondId = int.Parse(reader[3].ToString());
                            subItemRecord.AlternateValue = reader[4].ToString();
                            int secondGroupId = int.Parse(reader[5].ToString());
                            // An id already in ChangedIds or NewIds is left alone, so each id sits
                            // in at most one of these two lists from this pass.
                            if (!PartIdRegistry.ChangedIds.Contains(firstId) && !PartIdRegistry.NewIds.Contains(firstId))
                            {
                                PartIdRegistry.NewIds.Add(firstId);
                            }
                            // The first side joins the group named by column 1. An existing group
                            // accepts it only when firstId is in neither RowIds nor SummaryIds.
                            if (revsTable.Contains(subItemRecord.Value))
                            {
                                int index = revsTable.FindIndex(new Predicate<string>(subItemRecord.Matches));
                                RevisionGroup group = revsList[index];
                                // When firstId is already in RowIds or SummaryIds, the whole
                                // update is skipped, including the group id.
                                if (!group.RowIds.Contains(firstId) && !group.SummaryIds.Contains(firstId))
                                {
                                    if (!group.SectionIds.Contains(firstId))
                                    {
                                        group.SectionIds.Add(firstId);
                                    }
                                    if (groupId != -1)
                                    {
                                        group.GroupIds.Add(groupId);
                                    }
                                    revsList[index] = group;
                                }
                            }
                            else
                            {
                                RevisionGroup newGroup = new RevisionGroup();
                                newGroup.Title = subItemRecord.Value;
                                revsTable.Add(subItemRecord.Value);
                                newGroup.SectionIds.Add(firstId);
                                if (groupId != -1)
                                {
                                    newGroup.GroupIds.Add(groupId);
                                }
                                revsList.Add(newGroup);
                            }
                            // The second side joins the group named by column 4. The guard still
                            // tests firstId, so secondId is added whenever firstId is absent from
                            // that group's RowIds and SummaryIds.
                            if (revsTable.Contains(subItemRecord.AlternateValue))
                            {
                                int index = revsTable.FindIndex(new Predicate<string>(subItemRecord.MatchesAlternate));
                                RevisionGroup group = revsList[index];
                                if (!group.RowIds.Contains(firstId) && !group.SummaryIds.Contains(firstId))
                                {
                                    if (!group.SectionIds.Contains(secondId))
                                    {
                                        group.SectionIds.Add(secondId);
                                    }
                                    // This tests secondGroupId before adding it, the same as
                                    // in the changed-item pass.
                                    if (secondGroupId != -1)
                                    {
                                        group.GroupIds.Add(secondGroupId);
                                    }
                                    revsList[index] = group;
                                }
                            }
                            else
                            {
                                // A new group from these passes gets only a section id and an
                                // optional group id, with no line text or nested ids.
                                RevisionGroup newGroup = new RevisionGroup();
                                newGroup.Title = subItemRecord.AlternateValue;
                                revsTable.Add(subItemRecord.AlternateValue);
                                newGroup.SectionIds.Add(secondId);
                                if (secondGroupId != -1)
                                {
                                    newGroup.GroupIds.Add(secondGroupId);
                                }
                                revsList.Add(newGroup);
                            }
                            // Both ids of the row are recorded in possibleMainRevIDs, each only
                            // once.
                            if (!possibleMainRevIDs.Contains(firstId))
                            {
                                possibleMainRevIDs.Add(firstId);
                            }
                            if (!possibleMainRevIDs.Contains(secondId))
                            {
                                possibleMainRevIDs.Add(secondId);
                            }
                        }
                        reader.Close();
                    }
                }
                // Third pass: items only in the right revision. It mirrors the added pass, but
                // filters on the right box and records ids in DeletedIds.
                reader = removedCommand.ExecuteReader();
                firstIds = new List<int>();
                secondIds = new List<int>();
                while (reader.Read())
                {
                    firstIds.Add(int.Parse(reader[0].ToString()));
                    secondIds.Add(int.Parse(reader[1].ToString()));
                }
                reader.Close();
                for (int i = 0; i < firstIds.Count; i++)
                {
                    command.CommandText = string.Concat(new object[]
                    {
                        StringTable.Decode(33499),
                        firstIds[i],
                        StringTable.Decode(33600),
                        secondIds[i]
                    });
                    reader = command.ExecuteReader();
                    List<int> pairFirstIds = new List<int>();
                    List<int> pairSecondIds = new List<int>();
                    while (reader.Read())
                    {
                        pairFirstIds.Add(int.Parse(reader[0].ToString()));
                        pairSecondIds.Add(int.Parse(reader[1].ToString()));
                    }
                    reader.Close();
                    for (int j = 0; j < pairFirstIds.Count; j++)
                    {
                        // Only the right revision's filter value appears here, in the two slots
                        // where the added pass uses the left value.
                        command.CommandText = string.Concat(new object[]
                        {
                            StringTable.Decode(34012),
                            nameFilter,
                            StringTable.Decode(34126),
                            pairFirstIds[j],
                            StringTable.Decode(33726),
                            pairSecondIds[j],
                            StringTable.Decode(33865),
                            filters[GetListBoxSelectedIndex(this.rightListBox)].ToString(),
                            StringTable.Decode(33908),
                            filters[GetListBoxSelectedIndex(this.rightListBox)].ToString(),
                            StringTable.Decode(29521)
                        });
                        reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            ChildRecord childRecord = new ChildRecord();
                            // The column layout is the same as in the added pass: first id, first
                            // title, group id, second id, second title, second group id.
                            int firstId = int.Parse(reader[0].ToString());
                            childRecord.Value = reader[1].ToString();
                            int groupId = int.Parse(reader[2].ToString());
                            int secondId = int.Parse(reader[3].ToString());
                            childRecord.AlternateValue = reader[4].ToString();
                            int secondGroupId = int.Parse(reader[5].ToString());
                            // This checks ChangedIds and DeletedIds, and NewIds plays no part here. So
                            // an id added in the second pass can also land in DeletedIds.
                            if (!PartIdRegistry.ChangedIds.Contains(firstId) && !PartIdRegistry.DeletedIds.Contains(firstId))
                            {
                                PartIdRegistry.DeletedIds.Add(firstId);
                            }
                            // Group merging repeats the added pass: the first side joins the
                            // column-1 group and the second side joins the column-4 group. Both
                            // are guarded by firstId against RowIds and SummaryIds.
                            if (revsTable.Contains(childRecord.Value))
                            {
                                int index = revsTable.FindIndex(new Predicate<string>(childRecord.Matches));
                                RevisionGroup group = revsList[index];
                                if (!group.RowIds.Contains(firstId) && !group.SummaryIds.Contains(firstId))
                                {
                                    if (!group.SectionIds.Contains(firstId))
                                    {
                                        group.SectionIds.Add(firstId);
                                    }
                                    if (groupId != -1)
                                    {
                                        group.GroupIds.Add(groupId);
                                    }
                                    revsList[index] = group;
                                }
                            }
                            else
                            {
                                RevisionGroup newGroup = new RevisionGroup();
                                newGroup.Title = childRecord.Value;
                                revsTable.Add(childRecord.Value);
                                newGroup.SectionIds.Add(firstId);
                                if (groupId != -1)
                                {
                                    newGroup.GroupIds.Add(groupId);
                                }
                                revsList.Add(newGroup);
                            }
                            // As in the added pass, the guard tests firstId while secondId is what
                            // gets added to SectionIds.
                            if (revsTable.Contains(childRecord.AlternateValue))
                            {
                                int index = revsTable.FindIndex(new Predicate<string>(childRecord.MatchesAlternate));
                                RevisionGroup group = revsList[index];
                                if (!group.RowIds.Contains(firstId) && !group.SummaryIds.Contains(firstId))
                                {
                                    if (!group.SectionIds.Contains(secondId))
                                    {
                                        group.SectionIds.Add(secondId);
                                    }
                                    if (secondGroupId != -1)
                                    {
                                        group.GroupIds.Add(secondGroupId);
                                    }
                                    revsList[index] = group;
                                }
                            }
                            else
                            {
                                RevisionGroup newGroup = new RevisionGroup();
                                newGroup.Title = childRecord.AlternateValue;
                                revsTable.Add(childRecord.AlternateValue);
                                newGroup.SectionIds.Add(secondId);
                                if (secondGroupId != -1)
                                {
                                    newGroup.GroupIds.Add(secondGroupId);
                                }
                                revsList.Add(newGroup);
                            }
                            // Ids from removed items also go into possibleMainRevIDs, so it
                            // collects sections from all three passes.
                            if (!possibleMainRevIDs.Contains(firstId))
                            {
                                possibleMainRevIDs.Add(firstId);
                            }
                            if (!possibleMainRevIDs.Contains(secondId))
                            {
                                possibleMainRevIDs.Add(secondId);
                            }
                        }
                        reader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the passes shows the exception text and returns. Lists keep
                // everything merged before the failing row, and later passes do not run.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
