/*
 * Compares two stored model revisions, chosen by the selected positions in leftListBox and
 * rightListBox, by running SQLite queries built from StringTable texts, and fills the form's
 * result lists and the PartIdRegistry id lists. RunReport opens dbConnection, reads the revision
 * numbers and builds most of its commands up front. Then, depending on the changed, new, deleted
 * and export check boxes, it collects changed rows, related ids, assembly part ids, new and
 * deleted rows, and ids that fit none of these. Changed rows are compared in pairs to set four
 * flag columns, extended by following linked ids through the left revision, and merged so each id
 * appears once in pendingRows. Between query steps it polls CheckCancellation and, when that
 * returns true, closes the connection and returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Xml.Serialization;
using System.Collections;
using System.Data.SQLite;
using pelnovel;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using TSMUI = Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Dialog;
using Tekla.Structures.Datatype;
using Tekla.Structures;



namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region Background Worker

        /// <summary>
        /// Returns false when a cancellation check fires, after closing dbConnection. Returns true
        /// when it reaches the end, which also happens after the main query block caught an
        /// exception and showed it in a message box. Callers read the results from pendingRows,
        /// allAssembly, newAssembly, deleteAssembly and the PartIdRegistry lists, not from the
        /// return value.
        /// </summary>
        private bool RunReport(System.ComponentModel.DoWorkEventArgs workArgs)
        {
            // Extra text appended at the very end of command and allAssemblyComm. It stays empty
            // unless the right selection's position is greater than the left one's.
            string name = string.Empty;

            // open database
            dbConnection.Open();

            // Example: left position 1 and right position 3 give 3 > 1, so name becomes
            // Decode(1079). Equal positions, or right 0 with left 1, leave it empty.
            if (GetListBoxSelectedIndex(rightListBox) > GetListBoxSelectedIndex(leftListBox))
            {
                name = StringTable.Decode(1079);
            }

            {
                // The revision numbers are read first, because every later query is built from
                // entries of this list picked by the list-box positions.
                SQLiteCommand query = new SQLiteCommand();
                query.Connection = dbConnection;
                query.CommandText = StringTable.Decode(1084);
                // Holds revision numbers in the order the query returns them. A list-box position
                // is used directly as an index here, so position k in either box maps to
                // reVersionList[k], and the list must have an entry for each selectable position.
                List<int> reVersionList = new List<int>();

                // If this read throws, the exception is dropped and reVersionList keeps only the
                // rows read before the failure.
                try
                {
                    SQLiteDataReader dataReader = query.ExecuteReader();

                    while (dataReader.Read())
                    {
                        reVersionList.Add(dataReader.GetInt32(0));
                    }

                    dataReader.Close();
                }
                catch (Exception e) { };
                {
                    // Each block of this shape makes the same exit: close the connection opened
                    // above and return false, so no further query runs once cancellation is seen.
                    if (this.CheckCancellation(workArgs))
                    {
                        dbConnection.Close();
                        return false;
                    }
                }

                RevisionReportParser reportOptions = new RevisionReportParser(this);
                string nameList = string.Empty;
                // nameList is used only by relatedIdsComm. Each selected name adds one
                // Decode(1243)-formatted piece, in selection order, and Decode(1233) is run
                // through ExecuteQueryLogged with that name.
                foreach (string selectedName in this.selectedNames)
                {
                    this.ExecuteQueryLogged(StringTable.Decode(1233), selectedName);
                    nameList += string.Format(StringTable.Decode(1243), selectedName);
                }

                // A second pass over the same names builds nameList2 the same way as nameList, and
                // also builds columnList, which wraps each name in Decode(1166) and Decode(1172).
                // columnList is spliced into command, allAssemblyComm, newPartsComm,
                // deletedPartsComm and the per-id queries built later in the loops.
                string nameList2 = string.Empty;
                string columnList = string.Empty;
                foreach (string selectedName in this.selectedNames)
                {
                    // Two more logged queries run per name, with that name as argument, before any
                    // report command below is built or executed.
                    this.ExecuteQueryLogged(StringTable.Decode(1266), selectedName);
                    ExecuteQueryLogged(StringTable.Decode(1152), selectedName);
                    nameList2 += string.Format(StringTable.Decode(1243), selectedName);
                    columnList += StringTable.Decode(1166) + selectedName + StringTable.Decode(1172);
                }
                SQLiteCommand command = new SQLiteCommand();
                command.Connection = this.dbConnection;
                // The main changed-rows query names both revisions twice, right before left and
                // then left before right, followed by nameList2 and name. The pair loop further
                // down reads its rows two at a time and compares them only when both carry the
                // same id in column 0.
                command.CommandText = StringTable.Decode(1174) + columnList +
                StringTable.Decode(1507) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() +
                StringTable.Decode(1732) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() +
                StringTable.Decode(1745) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(1732) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() +
                StringTable.Decode(1775) + nameList2 +
                StringTable.Decode(14693) + name;


                SQLiteCommand aComm = new SQLiteCommand();
                aComm.Connection = this.dbConnection;
                // aComm and bComm share the Decode(14594) prefix. aComm ends in the right revision
                // and bComm in the left.
                aComm.CommandText = StringTable.Decode(14594) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString();

                SQLiteCommand bComm = new SQLiteCommand();
                bComm.Connection = this.dbConnection;
                bComm.CommandText = StringTable.Decode(14594) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString();


                SQLiteCommand assemblyPartsComm = new SQLiteCommand();
                assemblyPartsComm.Connection = dbConnection;
                // assemblyPartsComm and assemblyPartsComm2 are mirror images with the two
                // revisions swapped, so ids from both orderings end up in partAssembly.
                assemblyPartsComm.CommandText = StringTable.Decode(14655) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(14836) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(14761);
                SQLiteCommand assemblyPartsComm2 = new SQLiteCommand();
                assemblyPartsComm2.Connection = dbConnection;
                assemblyPartsComm2.CommandText = StringTable.Decode(14655) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(14836) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(14761);


                // The result fields are replaced with new lists on every call. The PartIdRegistry
                // lists are only added to in this method and never cleared here.
                this.allAssembly = new ArrayList();
                this.newAssembly = new ArrayList();
                this.deleteAssembly = new ArrayList();

                pendingRows = new ArrayList();
                // partAssembly also serves as a work queue later. Ids gathered here are partly
                // consumed by the chain walk, and the rest are drained breadth first after it.
                partAssembly = new List<int>();

                // Collects the ids of new and deleted rows. The drain loop keeps any row whose id
                // is in this list out of pendingRows.
                List<int> newPartIDIntList = new List<int>();

                SQLiteCommand allAssemblyComm = new SQLiteCommand();
                allAssemblyComm.Connection = this.dbConnection;
                // Like command, this names both revision orders and nameList2, but it ends with
                // Decode(15455) and name. Its rows go to allAssembly instead of pendingRows.
                allAssemblyComm.CommandText = StringTable.Decode(14927) + columnList +
                StringTable.Decode(15074) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(1732) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() +
                StringTable.Decode(1745) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(1732) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(15173) + nameList2 +
                StringTable.Decode(15455) + name;

                SQLiteCommand newPartsComm = new SQLiteCommand();
                newPartsComm.Connection = this.dbConnection;
                // newPartsComm and deletedPartsComm share their middle and end texts and differ in
                // prefix and in which revision comes first: left then right for new, right then
                // left for deleted.
                newPartsComm.CommandText = StringTable.Decode(15364) + columnList +
                StringTable.Decode(15503) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(15539) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() +
                StringTable.Decode(15824);

                SQLiteCommand deletedPartsComm = new SQLiteCommand();
                deletedPartsComm.Connection = this.dbConnection;
                deletedPartsComm.CommandText = StringTable.Decode(15862) + columnList +
                   StringTable.Decode(15503) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(15539) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() +
                    StringTable.Decode(15824);

                SQLiteCommand relatedIdsComm = new SQLiteCommand();
                relatedIdsComm.Connection = this.dbConnection;
                // Uses both revision orders and nameList. Every column of every row it returns is
                // treated as an id and joins idDlyList.
                relatedIdsComm.CommandText = StringTable.Decode(15927) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(16374) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(16259) +
                    reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(16374) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(16281) + nameList + StringTable.Decode(14069);

                SQLiteCommand changedIdsComm = new SQLiteCommand();
                changedIdsComm.Connection = this.dbConnection;
                // changedIdsComm and changedIdsComm2 are the same query with the revisions
                // swapped, so an id reported in either direction is collected.
                changedIdsComm.CommandText = StringTable.Decode(13975) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(14177) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() +
                    StringTable.Decode(14114);

                SQLiteCommand changedIdsComm2 = new SQLiteCommand();
                changedIdsComm2.Connection = this.dbConnection;
                changedIdsComm2.CommandText = StringTable.Decode(13975) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(14177) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() +
                   StringTable.Decode(14114);

                SQLiteCommand otherIdsComm = new SQLiteCommand();
                otherIdsComm.Connection = this.dbConnection;
                // Reads ids from the left revision only. They are sorted into OtherIds at the end
                // of the try block.
                otherIdsComm.CommandText = StringTable.Decode(14309) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString();

                {
                    if (this.CheckCancellation(workArgs))
                    {
                        dbConnection.Close();
                        return false;
                    }
                }
                try
                {
                    SQLiteDataReader dataReader = command.ExecuteReader();

                    List<int> day = new List<int>();
                    // idDlyList gathers ids, without duplicates, from the three id queries and is
                    // handed to ReadAssemblyRows as the id source.
                    List<int> idDlyList = new List<int>();

                    // With the changed box unchecked, the main query is still executed, but its
                    // rows are not read.
                    if (changedCheckBox.Checked)
                    {

                        // Stores every changed row as-is. The first column is the part id and is
                        // also recorded in ChangedIds.
                        while (dataReader.Read())
                        {
                            ArrayList rowValues = new ArrayList();
                            // fieldCount ends up holding the column count of the last row read by
                            // whichever reader ran last.
                            this.fieldCount = dataReader.FieldCount;

                            for (int i = 0; i < dataReader.FieldCount; i++)
                            {
                                if (i == 0)
                                {
                                    day.Add(int.Parse(dataReader[0].ToString()));

                                    if (!PartIdRegistry.ChangedIds.Contains(int.Parse(dataReader[0].ToString())))
                                    {
                                        PartIdRegistry.ChangedIds.Add(int.Parse(dataReader[0].ToString()));
                                    }
                                }

                                rowValues.Add(dataReader[i]);

                            }
                            // Rows are kept whole and in reader order, so positions 0 and 1, 2 and
                            // 3, and so on keep the column layout the pair comparison reads by
                            // index.
                            this.pendingRows.Add(rowValues);
                        }
                    }
                    dataReader.Close();

                    {
                        if (this.CheckCancellation(workArgs))
                        {
                            dbConnection.Close();
                            return false;
                        }
                    }

                    dataReader = changedIdsComm.ExecuteReader();
                    // foundIdList and foundBoltList start empty and are filled only by the
                    // ReadAssemblyRows calls below, which run only when the changed box is
                    // checked.
                    List<int> foundIdList = new List<int>();
                    List<int> foundBoltList = new List<int>();
                    while (dataReader.Read())
                    {
                        // Every column, not just the first, is parsed as an int. A value whose
                        // text does not parse throws into the outer catch and ends the query
                        // block.
                        for (int i = 0; i < dataReader.FieldCount; i++)
                        {
                            if (!idDlyList.Contains(int.Parse(dataReader[i].ToString())))
                                idDlyList.Add(int.Parse(dataReader[i].ToString()));
                        }
                    }

                    dataReader.Close();

                    {
                        if (this.CheckCancellation(workArgs))
                        {
                            dbConnection.Close();
                            return false;
                        }
                    }

                    // Same collection with the revisions swapped. The Contains check keeps an id
                    // found in both directions to a single entry.
                    dataReader = changedIdsComm2.ExecuteReader();
                    while (dataReader.Read())
                    {

                        for (int i = 0; i < dataReader.FieldCount; i++)
                        {
                            if (!idDlyList.Contains(int.Parse(dataReader[i].ToString())))
                                idDlyList.Add(int.Parse(dataReader[i].ToString()));
                        }

                    }

                    dataReader.Close();


                    {
                        if (this.CheckCancellation(workArgs))
                        {
                            dbConnection.Close();
                            return false;
                        }
                    }
                    // Third source of related ids. Its results are merged into the same idDlyList
                    // with the same duplicate check.
                    dataReader = relatedIdsComm.ExecuteReader();
                    while (dataReader.Read())
                    {

                        for (int i = 0; i < dataReader.FieldCount; i++)
                        {
                            if (!idDlyList.Contains(int.Parse(dataReader[i].ToString())))
                                idDlyList.Add(int.Parse(dataReader[i].ToString()));
                        }

                    }

                    dataReader.Close();




                    {
                        if (this.CheckCancellation(workArgs))
                        {
                            dbConnection.Close();
                            return false;
                        }
                    }

                    if (changedCheckBox.Checked)
                    {
                        // find assembly 
                        this.ReadAssemblyRows(reVersionList, boltsIdParts, ref foundBoltList, dataReader, ref pendingRows);

                        this.ReadAssemblyRows(reVersionList, idDlyList, ref foundIdList, dataReader, ref pendingRows);

                        {
                            if (this.CheckCancellation(workArgs))
                            {
                                dbConnection.Close();
                                return false;
                            }
                        }

                        // Every column of each row is taken as a part id. Duplicates are skipped,
                        // so partAssembly holds each id once at this point.
                        dataReader = assemblyPartsComm.ExecuteReader();
                        while (dataReader.Read())
                        {

                            this.fieldCount = dataReader.FieldCount;
                            for (int i = 0; i < dataReader.FieldCount; i++)
                            {
                                if (!this.partAssembly.Contains(int.Parse(dataReader[i].ToString())))
                                {
                                    this.partAssembly.Add(int.Parse(dataReader[i].ToString()));
                                }
                            }
                        }
                        dataReader.Close();
                        {
                            if (this.CheckCancellation(workArgs))
                            {
                                dbConnection.Close();
                                return false;
                            }
                        }
                        dataReader = assemblyPartsComm2.ExecuteReader();
                        while (dataReader.Read())
                        {
                            fieldCount = dataReader.FieldCount;
                            for (int i = 0; i < dataReader.FieldCount; i++)
                            {
                                if (!this.partAssembly.Contains(int.Parse(dataReader[i].ToString())))
                                {
                                    this.partAssembly.Add(int.Parse(dataReader[i].ToString()));
                                }
                            }
                        }
                        dataReader.Close();
                        {
                            if (this.CheckCancellation(workArgs))
                            {
                                dbConnection.Close();
                                return false;
                            }
                        }




                        // From the all-assembly rows, column 1 joins partAssembly and column 0
                        // joins ChangedIds. The full row is stored in allAssembly.
                        dataReader = allAssemblyComm.ExecuteReader();

                        while (dataReader.Read())
                        {
                            ArrayList rowValues = new ArrayList();
                            this.fieldCount = dataReader.FieldCount;

                            for (int i = 0; i < dataReader.FieldCount; i++)
                            {

                                if (i == 1)
                                {
                                    if (!this.partAssembly.Contains(int.Parse(dataReader[i].ToString())))
                                    {
                                        this.partAssembly.Add(int.Parse(dataReader[i].ToString()));
                                    }
                                }

                                if (i == 0 && !PartIdRegistry.ChangedIds.Contains(int.Parse(dataReader[0].ToString())))
                                {
                                    PartIdRegistry.ChangedIds.Add(int.Parse(dataReader[0].ToString()));
                                }
                                rowValues.Add(dataReader[i]);

                            }
                            this.allAssembly.Add(rowValues);
                        }

                        dataReader.Close();


                    }

                    // find new added
                    if (newCheckBox.Checked)
                    {
                        {
                            if (this.CheckCancellation(workArgs))
                            {
                                dbConnection.Close();
                                return false;
                            }
                        }
                        // For each new row, column 0 joins NewIds and newPartIDIntList, column 4
                        // joins partAssembly, and the whole row goes to newAssembly.
                        dataReader = newPartsComm.ExecuteReader();

                        while (dataReader.Read())
                        {
                            ArrayList rowValues = new ArrayList();
                            this.fieldCount = dataReader.FieldCount;

                            for (int i = 0; i < dataReader.FieldCount; i++)
                            {
                                rowValues.Add(dataReader[i]);
                                // Column 0 is added once per column read, not once per row. The
                                // list is only tested with Contains, so the repeats do not change
                                // any result.
                                newPartIDIntList.Add(int.Parse(dataReader[0].ToString()));
                                if (i == 4 && !partAssembly.Contains(int.Parse(dataReader[i].ToString())))
                                {
                                    partAssembly.Add(int.Parse(dataReader[i].ToString()));
                                }

                                if (i == 0 && !PartIdRegistry.NewIds.Contains(int.Parse(dataReader[0].ToString())))
                                {
                                    PartIdRegistry.NewIds.Add(int.Parse(dataReader[0].ToString()));
                                }
                            }
                            newAssembly.Add(rowValues);
                        }

                        dataReader.Close();
                    }

                    // find delete
                    if (deletedCheckBox.Checked)
                    {
                        {
                            if (this.CheckCancellation(workArgs))
                            {
                                dbConnection.Close();
                                return false;
                            }
                        }
                        // Mirrors the new-row pass with DeletedIds and deleteAssembly. Deleted ids
                        // also go into newPartIDIntList, so the drain loop keeps them out of
                        // pendingRows as well.
                        dataReader = deletedPartsComm.ExecuteReader();

                        while (dataReader.Read())
                        {
                            ArrayList rowValues = new ArrayList();
                            this.fieldCount = dataReader.FieldCount;
                            for (int i = 0; i < dataReader.FieldCount; i++)
                            {

                                rowValues.Add(dataReader[i]);
                                newPartIDIntList.Add(int.Parse(dataReader[0].ToString()));
                                if (i == 4 && !partAssembly.Contains(int.Parse(dataReader[i].ToString())))
                                {
                                    partAssembly.Add(int.Parse(dataReader[i].ToString()));
                                }
                                if (i == 0 && !PartIdRegistry.DeletedIds.Contains(int.Parse(dataReader[0].ToString())))
                                {
                                    PartIdRegistry.DeletedIds.Add(int.Parse(dataReader[0].ToString()));
                                }
                            }
                            deleteAssembly.Add(rowValues);
                        }

                        dataReader.Close();
                    }

                    if (exportCheckBox.Checked)
                    {

                        // The export query puts the right revision before the left with
                        // Decode(10247) between them and ends like the new and deleted queries.
                        // LoadDeletedParts receives it along with the path typed in outputPathBox.
                        string deletedQuery = StringTable.Decode(14228) + reVersionList[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(10247) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(15824);
                        LoadDeletedParts(deletedQuery, outputPathBox.Text);
                    }


                    // Collects the flagged rows built by the chain walk. They replace the raw
                    // pairs in pendingRows once the loop ends.
                    ArrayList changedRows = new ArrayList();
                    if (changedCheckBox.Checked)
                    {
                        // Walks pendingRows two at a time: index is the first row of a pair and
                        // index + 1 the second. The count must be even, since the last step reads
                        // index + 1.
                        for (int index = 0; index < this.pendingRows.Count; index = index + 2)
                        {
                            {
                                if (this.CheckCancellation(workArgs))
                                {
                                    dbConnection.Close();
                                    return false;
                                }
                            }
                            // Every flag starts as Decode(10444) for each pair and can only be
                            // switched to Decode(10447).
                            string geometryFlag = StringTable.Decode(10444);
                            string attributeFlag = StringTable.Decode(10444);
                            string foundIdFlag = StringTable.Decode(10444);
                            string foundBoltFlag = StringTable.Decode(10444);
                            ArrayList firstRow = ((System.Collections.ArrayList)this.pendingRows[index]);
                            ArrayList secondRow = ((System.Collections.ArrayList)this.pendingRows[index + 1]);
                            string currentId = firstRow[0].ToString();

                            // The comparison runs only when both rows share an id. A mismatched
                            // pair keeps all four flags at their starting value but still starts a
                            // chain walk from the first row's id.
                            if (int.Parse(firstRow[0].ToString()) == int.Parse(secondRow[0].ToString()))
                            {
                                // Geometry check: columns 1 to 3, 5 to 7 and 9 to 11 are compared
                                // as doubles through pelnovel.Compare.NE, and columns 4 and 8 as
                                // exact ints. Any single difference sets geometryFlag. Example:
                                // firstRow[4] = 12 and secondRow[4] = 13 set it even when all the
                                // doubles agree.
                                if (pelnovel.Compare.NE(double.Parse(firstRow[1].ToString()), double.Parse(secondRow[1].ToString()))
                                   || pelnovel.Compare.NE(double.Parse(firstRow[2].ToString()), double.Parse(secondRow[2].ToString()))
                                   || pelnovel.Compare.NE(double.Parse(firstRow[3].ToString()), double.Parse(secondRow[3].ToString()))
                                   || int.Parse(firstRow[4].ToString()) != int.Parse(secondRow[4].ToString())
                                   || pelnovel.Compare.NE(double.Parse(firstRow[5].ToString()), double.Parse(secondRow[5].ToString()))
                                   || pelnovel.Compare.NE(double.Parse(firstRow[6].ToString()), double.Parse(secondRow[6].ToString()))
                                   || pelnovel.Compare.NE(double.Parse(firstRow[7].ToString()), double.Parse(secondRow[7].ToString()))
                                   || int.Parse(firstRow[8].ToString()) != int.Parse(secondRow[8].ToString())
                                   || pelnovel.Compare.NE(double.Parse(firstRow[9].ToString()), double.Parse(secondRow[9].ToString()))
                                   || pelnovel.Compare.NE(double.Parse(firstRow[10].ToString()), double.Parse(secondRow[10].ToString()))
                                   || pelnovel.Compare.NE(double.Parse(firstRow[11].ToString()), double.Parse(secondRow[11].ToString())))
                                {
                                    geometryFlag = StringTable.Decode(10447);
                                }

                                // Attribute check: columns 12 to 16 are compared as exact text, so
                                // any difference in the string, including case or spacing, counts.
                                if (firstRow[12].ToString() != secondRow[12].ToString()
                                    || firstRow[13].ToString() != secondRow[13].ToString()
                                    || firstRow[14].ToString() != secondRow[14].ToString()
                                    || firstRow[15].ToString() != secondRow[15].ToString()
                                    || firstRow[16].ToString() != secondRow[16].ToString())
                                {
                                    attributeFlag = StringTable.Decode(10447);
                                }

                                // The id and bolt flags depend only on whether the pair's id was
                                // found by the matching ReadAssemblyRows pass.
                                if (foundIdList.Contains(int.Parse(firstRow[0].ToString())))
                                {
                                    foundIdFlag = StringTable.Decode(10447);
                                }

                                if (foundBoltList.Contains(int.Parse(firstRow[0].ToString())))
                                {
                                    foundBoltFlag = StringTable.Decode(10447);
                                }

                            }

                            // Follows a chain of ids through the left revision, starting at this
                            // pair's id, with column 1 of each result becoming the next id. The
                            // walk stops when currentId equals Decode(10513), when a query returns
                            // no rows, or when a query throws. Every row met on the way carries
                            // this pair's flags.
                            while (currentId != StringTable.Decode(10513))
                            {
                                {
                                    if (this.CheckCancellation(workArgs))
                                    {
                                        this.dbConnection.Close();
                                        return false;
                                    }
                                }

                                try
                                {
                                    SQLiteCommand parentComm = new SQLiteCommand();
                                    parentComm.Connection = dbConnection;
                                    // Same text shape as partComm in the drain loop: columnList,
                                    // the left revision, then the id being looked up.
                                    parentComm.CommandText = StringTable.Decode(10443) + columnList + StringTable.Decode(10590) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(10496) + currentId;

                                    dataReader = parentComm.ExecuteReader();

                                    int iNumberOfRows = 0;


                                    while (dataReader.Read())
                                    {

                                        iNumberOfRows++;
                                        ArrayList row = new ArrayList();
                                        ArrayList row2 = new ArrayList();

                                        this.fieldCount = dataReader.FieldCount;
                                        for (int i = 0; i < dataReader.FieldCount; i++)
                                        {
                                            if (i == 0)
                                            {
                                                // An id still waiting in partAssembly is taken out
                                                // here so the drain loop does not visit it again,
                                                // and attributeFlag is set. The flag stays set for
                                                // the rest of this walk. Example: if the second row
                                                // met has its column 0 queued, that row and every
                                                // later row of the walk get Decode(10447) as
                                                // attribute flag, while the first row keeps the
                                                // pair's value.
                                                if (partAssembly.Contains(int.Parse(dataReader[i].ToString())))
                                                {
                                                    partAssembly.Remove(int.Parse(dataReader[i].ToString()));
                                                    attributeFlag = StringTable.Decode(10447);
                                                }

                                                if (!PartIdRegistry.ChangedIds.Contains(int.Parse(dataReader[0].ToString())))
                                                {
                                                    PartIdRegistry.ChangedIds.Add(int.Parse(dataReader[0].ToString()));
                                                }
                                            }

                                            // When a query returns several rows, the last row's
                                            // column 1 decides the next step.
                                            if (i == 1)
                                            {
                                                currentId = dataReader[i].ToString();

                                            }

                                            // Columns 0 to 9 go first, then the four flags, then
                                            // columns 10 onward, which puts the geometry flag at
                                            // position 10 and the attribute flag at 11. Example: a
                                            // 20-column row becomes 24 entries: data 0 to 9, flags
                                            // 10 to 13, and former columns 10 to 19 at 14 to 23.
                                            if (i < 10)
                                            {
                                                row.Add(dataReader[i]);
                                            }
                                            else
                                            {
                                                row2.Add(dataReader[i]);
                                            }
                                        }

                                        row.Add(geometryFlag);
                                        row.Add(attributeFlag);
                                        row.Add(foundIdFlag);
                                        row.Add(foundBoltFlag);
                                        row.AddRange(row2);
                                        changedRows.Add(row);
                                    }

                                    dataReader.Close();

                                    // A query with no rows ends the walk even when currentId was
                                    // not changed, which prevents the same id from being looked up
                                    // forever.
                                    if (iNumberOfRows == 0)
                                    {
                                        break;
                                    }
                                }
                                catch
                                {
                                    break;
                                }
                            }
                        }
                        // From here on, pendingRows holds the flagged rows in the widened layout
                        // instead of the raw pairs.
                        pendingRows.Clear();
                        pendingRows.AddRange(changedRows);


                        List<int> visitedParts = new List<int>();
                        List<int> partAssemblyNoChanged = new List<int>();
                        partAssemblyNoChanged.AddRange(this.partAssembly);

                        // visitedParts starts with every id still queued, and new ids join it when
                        // they are queued. As a result, each id enters the queue at most once
                        // during the drain, and the loop ends.
                        visitedParts.AddRange(this.partAssembly);


                        List<int> addedIds = new List<int>();

                        {
                            if (this.CheckCancellation(workArgs))
                            {
                                dbConnection.Close();
                                return false;
                            }
                        }

                        // Breadth-first drain: the oldest id is removed and queried against the
                        // left revision. Column 1 of each result row is queued unless it is
                        // already visited or equals -1.
                        while (partAssembly.Count > 0)
                        {
                            int partID = partAssembly[0];
                            this.partAssembly.Remove(partID);

                            try
                            {
                                SQLiteCommand partComm = new SQLiteCommand();
                                partComm.Connection = dbConnection;
                                partComm.CommandText = StringTable.Decode(10443) + columnList + StringTable.Decode(10590) + reVersionList[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(10496) + partID.ToString();

                                {
                                    if (this.CheckCancellation(workArgs))
                                    {
                                        dbConnection.Close();
                                        return false;
                                    }
                                }

                                dataReader = partComm.ExecuteReader();

                                while (dataReader.Read())
                                {
                                    ArrayList row = new ArrayList();
                                    ArrayList row2 = new ArrayList();

                                    this.fieldCount = dataReader.FieldCount;

                                    // The row's own id, used below to skip rows that came from the
                                    // new or deleted queries.
                                    int dayInid = int.Parse(dataReader[0].ToString());


                                    for (int i = 0; i < dataReader.FieldCount; i++)
                                    {

                                        if (i == 1)
                                        {
                                            // partID is reused for column 1 here. The id being
                                            // queried was already removed from the queue above, so
                                            // overwriting it loses nothing.
                                            partID = int.Parse(dataReader[i].ToString());

                                            if (!visitedParts.Contains(partID) && partID != -1)
                                            {
                                                partAssembly.Add(partID);
                                                visitedParts.Add(partID);

                                            }

                                        }

                                        // Column 0 of each row reached in the drain is added to
                                        // NewIds, not to ChangedIds.
                                        if (i == 0 && !PartIdRegistry.NewIds.Contains(int.Parse(dataReader[0].ToString())))
                                        {
                                            PartIdRegistry.NewIds.Add(int.Parse(dataReader[0].ToString()));
                                        }

                                        if (i < 10)
                                        {
                                            row.Add(dataReader[i]);
                                        }
                                        else
                                        {
                                            row2.Add(dataReader[i]);
                                        }


                                    }


                                    // Rows reached this way get a fixed geometry flag of
                                    // Decode(10444) and attribute flag of Decode(10447). The id
                                    // and bolt flags are still looked up by the row's id in
                                    // foundIdList and foundBoltList.
                                    row.Add(StringTable.Decode(10444));
                                    row.Add(StringTable.Decode(10447));

                                    if (foundIdList.Contains(int.Parse(row[0].ToString())))
                                    {
                                        row.Add(StringTable.Decode(10447));
                                    }
                                    else
                                    {
                                        row.Add(StringTable.Decode(10444));
                                    }

                                    if (foundBoltList.Contains(int.Parse(row[0].ToString())))
                                    {
                                        row.Add(StringTable.Decode(10447));
                                    }

                                    else
                                    {
                                        row.Add(StringTable.Decode(10444));
                                    }

                                    row.AddRange(row2);
                                    // Rows whose id came from the new or deleted query are left
                                    // out of pendingRows. addedIds records the ids that were
                                    // appended.
                                    if (!newPartIDIntList.Contains(dayInid) && row != null)
                                    {
                                        this.pendingRows.Add(row);
                                        addedIds.Add(dayInid);
                                    }
                                }

                                dataReader.Close();
                            }
                            catch (Exception ex)
                            {
                                ex.ToString();
                            }
                        }
                    }

                    {
                        if (this.CheckCancellation(workArgs))
                        {
                            dbConnection.Close();
                            return false;
                        }
                    }
                    // Ids in the left revision that fall under none of the new, deleted or changed
                    // lists go to OtherIds. Duplicates are not checked here.
                    dataReader = otherIdsComm.ExecuteReader();
                    while (dataReader.Read())
                    {
                        // Only column 0 of each row is read.
                        int otherId = int.Parse(dataReader[0].ToString());

                        if (!PartIdRegistry.NewIds.Contains(otherId) && !PartIdRegistry.DeletedIds.Contains(otherId) && !PartIdRegistry.ChangedIds.Contains(otherId))
                        {
                            PartIdRegistry.OtherIds.Add(otherId);
                        }


                    }
                }
                catch (Exception e) { MessageBox.Show(e.ToString()); }
            }
            {
                // This check is also reached after the main block caught an exception, so
                // cancellation is still honoured before the merge.
                if (this.CheckCancellation(workArgs))
                {
                    dbConnection.Close();
                    return false;
                }
            }

            // Database work ends here. The merge below uses only the rows already in memory.
            dbConnection.Close();

            ArrayList mergedRows = new ArrayList();
            // idDayList lists the ids already placed in mergedRows, so the first row with each id
            // is kept and later ones are folded into it.
            List<int> idDayList = new List<int>();

            if (changedCheckBox.Checked)
            {
                // merge
                for (int i = 0; i < this.pendingRows.Count; i++)
                {

                    ArrayList row = this.pendingRows[i] as ArrayList;


                    // Keeps the first row seen for each id. A later duplicate can only raise its
                    // geometry (10) or attribute (11) flag to Decode(10447), never lower it.
                    // Example: flags (10444, 10447) merged with (10447, 10444) give (10447,
                    // 10447).
                    if (idDayList.Contains(int.Parse(row[0].ToString())))
                    {
                        // A duplicate scans all of mergedRows. Only the first row per id is ever
                        // added there, so at most one entry matches.
                        for (int y = 0; y < mergedRows.Count; y++)
                        {
                            ArrayList row2 = mergedRows[y] as ArrayList;
                            if (int.Parse(row[0].ToString()) == int.Parse(row2[0].ToString()))
                            {
                                if (row2[10].ToString() != StringTable.Decode(10447) && row[10].ToString() == StringTable.Decode(10447))
                                {
                                    row2[10] = StringTable.Decode(10447);
                                }

                                if (row2[11].ToString() != StringTable.Decode(10447) && row[11].ToString() == StringTable.Decode(10447))
                                {
                                    row2[11] = StringTable.Decode(10447);
                                }
                            }
                        }
                    }
                    else
                    {
                        // First appearance of an id: the row itself, in its original order,
                        // becomes the merged entry.
                        idDayList.Add(int.Parse(row[0].ToString()));
                        mergedRows.Add(row);
                    }
                }
            }

            // When the changed box is unchecked, mergedRows stays empty, so pendingRows ends up
            // empty.
            this.pendingRows.Clear();
            this.pendingRows.AddRange(mergedRows);


            {
                // The status text comes from csLocalization.GetText applied to Decode(10524) and
                // is written through SetControlText.
                SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(10524)));
            }

            // Reached only when no cancellation check fired.
            return true;
        }
        #endregion
    }
}
