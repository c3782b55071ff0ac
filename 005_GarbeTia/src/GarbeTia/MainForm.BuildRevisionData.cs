/*
 * Builds the data for a revision report by comparing two model snapshots stored in a SQLite
 * database. Each snapshot is picked by its position in a list of table ids read from one fixed
 * table. CollectBoltIds runs with background-worker cancellation checks and gathers ids into the
 * shared boltsIdParts field. BuildRevisionData then expands those ids, together with ids it
 * gathers itself, through ReadAssemblyRows, which runs one query per id. BuildRevisionData refills
 * the form's row and id collections and the PartIdRegistry lists, and the changed, new, deleted
 * and export check boxes decide which queries it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
    {
        #region Report Revision
        /// <summary>
        /// Runs a fixed sequence of queries against the two snapshots chosen in oldUDADatecomboBox
        /// and newUDADatecomboBox. It copies each result row into an ArrayList stored in
        /// pendingRows, allAssembly, newAssembly or deleteAssembly, and records ids in partAssembly
        /// and the PartIdRegistry lists. It ends by merging pendingRows so that each assembly id
        /// appears once.
        /// </summary>
        private void BuildRevisionData()
        {
            string querySuffix = string.Empty;

            // dbConnection is opened here without being created, so a connection object must
            // already exist and be closed when this method is called.
            dbConnection.Open();

            // The suffix is set only when the older selection sits at a higher index than the
            // newer one. It is appended to summaryCommand and collectionCommand only.
            if (GetComboBoxSelectedIndex(oldUDADatecomboBox) > GetComboBoxSelectedIndex(newUDADatecomboBox))
            {
                querySuffix = StringTable.Decode(1079);
            }

            SQLiteCommand command;

            command = new SQLiteCommand();
            command.Connection = dbConnection;
            // Column 0 of each row in this table is a snapshot table id. The combo box indices
            // below are positions in this list, so index 2 selects the third id read. Any error
            // during this read is swallowed, and the list keeps whatever ids were read before the
            // error.
            command.CommandText = "SELECT * FROM _27311741";

            var listTableID = new List<int>();
            try
            {
                var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    listTableID.Add(reader.GetInt32(0));
                }
                reader.Close();
            }
            catch { }

            new RevisionReportParser(this);
            string queryUDA = string.Empty;
            // Each selected name adds one condition ending in OR. For names A and B the text
            // becomes "TA.ATTRIBUTE_VALUE = 'true' OR TB.ATTRIBUTE_VALUE = 'true' OR ". The
            // combined text is used only by removedCommand, where it sits between two fixed
            // fragments. The name is inserted as-is into the table alias.
            foreach (string UDA in selectedNames)
            {
                ExecuteQueryLogged(@"UDAAttributeName", UDA);
                queryUDA += string.Format(@"T{0}.ATTRIBUTE_VALUE = 'true' OR ", UDA);
            }

            SQLiteCommand summaryCommand = new SQLiteCommand();
            summaryCommand.Connection = dbConnection;
            // The old and new table ids are spliced in twice, in old-then-new and new-then-old
            // order, so the query refers to both snapshots in both directions.
            summaryCommand.CommandText = StringTable.Decode(10538) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(1732) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(1745) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(1732) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(11102) + querySuffix;

            SQLiteCommand partAssemblyCommand = new SQLiteCommand();
            partAssemblyCommand.Connection = dbConnection;
            // partAssemblyCommand and partAssemblyCommand2 share the same fragments and differ
            // only in which table id comes first. The same mirroring holds for summaryCommand2 and
            // summaryCommand3, and for newUDACommand and oldUDACommand.
            partAssemblyCommand.CommandText = StringTable.Decode(14655) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(14836) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(14761);

            SQLiteCommand partAssemblyCommand2 = new SQLiteCommand();
            partAssemblyCommand2.Connection = dbConnection;
            partAssemblyCommand2.CommandText = StringTable.Decode(14655) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(14836) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(14761);

            // These form fields start empty on every call, so results from a previous run are
            // dropped. The PartIdRegistry lists are not cleared in this method.
            allAssembly = new ArrayList();
            newAssembly = new ArrayList();
            deleteAssembly = new ArrayList();
            pendingRows = new ArrayList();
            partAssembly = new List<int>();
            var listIADIDWithPart = new List<int>();

            SQLiteCommand collectionCommand = new SQLiteCommand();
            collectionCommand.Connection = dbConnection;
            collectionCommand.CommandText = StringTable.Decode(11775) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(1732) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(1745) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(1732) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(11970) + querySuffix;

            SQLiteCommand summaryCommand2 = new SQLiteCommand();
            summaryCommand2.Connection = dbConnection;
            summaryCommand2.CommandText = StringTable.Decode(12160) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(15539) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(15824);

            SQLiteCommand summaryCommand3 = new SQLiteCommand();
            summaryCommand3.Connection = dbConnection;
            summaryCommand3.CommandText = StringTable.Decode(8212) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(15539) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(15824);

            SQLiteCommand removedCommand = new SQLiteCommand();
            removedCommand.Connection = dbConnection;
            // removedCommand is the only query here that includes the selected-name conditions.
            // Its results feed relatedPartIds whatever the check boxes are set to.
            removedCommand.CommandText = StringTable.Decode(15927) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(16374) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16259) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16374) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(16281) + queryUDA + StringTable.Decode(14069);

            SQLiteCommand newUDACommand = new SQLiteCommand();
            newUDACommand.Connection = dbConnection;
            newUDACommand.CommandText = StringTable.Decode(13975) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(14177) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(14114);

            SQLiteCommand oldUDACommand = new SQLiteCommand();
            oldUDACommand.Connection = dbConnection;
            oldUDACommand.CommandText = StringTable.Decode(13975) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(14177) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(14114);

            SQLiteCommand oldRevCommand = new SQLiteCommand();
            oldRevCommand.Connection = dbConnection;
            // oldRevCommand uses only the newer table id. Its ids are sorted into OtherIds after
            // the other readers have run.
            oldRevCommand.CommandText = StringTable.Decode(14309) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)];

            SQLiteDataReader summaryReader;

            // Every query below runs inside this one try block. Any failure, including an
            // int.Parse of a value that is not an integer, skips all remaining steps and goes to
            // the message box below.
            try
            {
                summaryReader = summaryCommand.ExecuteReader();

                var listIADAssembleID = new List<int>();
                var relatedPartIds = new List<int>();

                // With changed unchecked, the summary query still runs but its rows are not read.
                // pendingRows then stays empty.
                if (changedCheckBox.Checked)
                {
                    while (summaryReader.Read())
                    {
                        ArrayList rowArray = new ArrayList();
                        // fieldCount is a form field that each reader loop overwrites. After this
                        // method it holds the column count of the last result set that returned a
                        // row.
                        fieldCount = summaryReader.FieldCount;
                        for (int i = 0; i < summaryReader.FieldCount; i++)
                        {
                            if (i == 0)
                            {
                                listIADAssembleID.Add(int.Parse(summaryReader[0].ToString()));
                                // Ids of changed assemblies are stored once each in ChangedIds. The
                                // later removed-id pass uses this list to tell them apart.
                                if (!PartIdRegistry.ChangedIds.Contains(int.Parse(summaryReader[0].ToString())))
                                {
                                    PartIdRegistry.ChangedIds.Add(int.Parse(summaryReader[0].ToString()));
                                }
                            }
                            rowArray.Add(summaryReader[i]);
                        }
                        pendingRows.Add(rowArray);
                    }
                }
                summaryReader.Close();

                summaryReader = newUDACommand.ExecuteReader();

                var relatedPartIdsCopy = new List<int>();
                var boltsIdPartsCopy = new List<int>();

                // The newUDA, oldUDA and removed queries always run. Every column of every row is
                // parsed as an int and added to relatedPartIds once, so a row with values 7 and 9
                // adds both ids.
                while (summaryReader.Read())
                {
                    for (int resultCount = 0; resultCount < summaryReader.FieldCount; resultCount++)
                    {
                        if (!relatedPartIds.Contains(int.Parse(summaryReader[resultCount].ToString())))
                        {
                            relatedPartIds.Add(int.Parse(summaryReader[resultCount].ToString()));
                        }
                    }
                }
                summaryReader.Close();

                summaryReader = oldUDACommand.ExecuteReader();
                while (summaryReader.Read())
                {
                    for (int resultCount = 0; resultCount < summaryReader.FieldCount; resultCount++)
                    {
                        if (!relatedPartIds.Contains(int.Parse(summaryReader[resultCount].ToString())))
                        {
                            relatedPartIds.Add(int.Parse(summaryReader[resultCount].ToString()));
                        }
                    }
                }
                summaryReader.Close();

                summaryReader = removedCommand.ExecuteReader();
                while (summaryReader.Read())
                {
                    for (int resultCount = 0; resultCount < summaryReader.FieldCount; resultCount++)
                    {
                        if (!relatedPartIds.Contains(int.Parse(summaryReader[resultCount].ToString())))
                        {
                            relatedPartIds.Add(int.Parse(summaryReader[resultCount].ToString()));
                        }
                    }
                }
                summaryReader.Close();

                // ReadAssemblyRows is called once for the bolt ids that CollectBoltIds gathered
                // and once for relatedPartIds. The rows it returns are appended to pendingRows
                // after the summary rows, so the merge below keeps the summary row when both share
                // an id.
                if (changedCheckBox.Checked)
                {
                    ReadAssemblyRows(listTableID, boltsIdParts, ref boltsIdPartsCopy, summaryReader, ref pendingRows);
                    ReadAssemblyRows(listTableID, relatedPartIds, ref relatedPartIdsCopy, summaryReader, ref pendingRows);

                    // Both part-assembly queries add every column value to partAssembly. The
                    // mirrored second query catches ids found only when the snapshots are taken in
                    // the other order.
                    summaryReader = partAssemblyCommand.ExecuteReader();
                    while (summaryReader.Read())
                    {
                        fieldCount = summaryReader.FieldCount;
                        for (int i = 0; i < summaryReader.FieldCount; i++)
                        {
                            if (!partAssembly.Contains(int.Parse(summaryReader[i].ToString())))
                            {
                                partAssembly.Add(int.Parse(summaryReader[i].ToString()));
                            }
                        }
                    }
                    summaryReader.Close();

                    summaryReader = partAssemblyCommand2.ExecuteReader();
                    while (summaryReader.Read())
                    {
                        fieldCount = summaryReader.FieldCount;
                        for (int i = 0; i < summaryReader.FieldCount; i++)
                        {
                            if (!partAssembly.Contains(int.Parse(summaryReader[i].ToString())))
                            {
                                partAssembly.Add(int.Parse(summaryReader[i].ToString()));
                            }
                        }
                    }
                    summaryReader.Close();
                }

                if (changedCheckBox.Checked)
                {
                    // Collection rows go to allAssembly. Column 1 is added to partAssembly and
                    // column 0 is added to ChangedIds, with the same no-duplicate rule as the
                    // summary rows.
                    summaryReader = collectionCommand.ExecuteReader();
                    while (summaryReader.Read())
                    {
                        ArrayList rowArray = new ArrayList();
                        fieldCount = summaryReader.FieldCount;
                        for (int i = 0; i < summaryReader.FieldCount; i++)
                        {
                            if (i == 1 && !partAssembly.Contains(int.Parse(summaryReader[i].ToString())))
                            {
                                partAssembly.Add(int.Parse(summaryReader[i].ToString()));
                            }

                            if (i == 0 && !PartIdRegistry.ChangedIds.Contains(int.Parse(summaryReader[0].ToString())))
                            {
                                PartIdRegistry.ChangedIds.Add(int.Parse(summaryReader[0].ToString()));
                            }

                            rowArray.Add(summaryReader[i]);
                        }
                        allAssembly.Add(rowArray);
                    }
                    summaryReader.Close();
                }

                if (newCheckBox.Checked)
                {
                    // Each new-assembly row is stored whole in newAssembly. Column 4 is added to
                    // partAssembly, so these rows must have at least five columns for their
                    // assembly to be recorded there.
                    summaryReader = summaryCommand2.ExecuteReader();
                    while (summaryReader.Read())
                    {
                        ArrayList rowArray = new ArrayList();
                        fieldCount = summaryReader.FieldCount;
                        for (int i = 0; i < summaryReader.FieldCount; i++)
                        {
                            rowArray.Add(summaryReader[i]);

                            listIADIDWithPart.Add(int.Parse(summaryReader[0].ToString()));
                            if (i == 4 && !partAssembly.Contains(int.Parse(summaryReader[i].ToString())))
                            {
                                partAssembly.Add(int.Parse(summaryReader[i].ToString()));
                            }

                            // New-assembly ids go into NewIds, and deleted-assembly ids go into
                            // DeletedIds below.
                            if (i == 0 && !PartIdRegistry.NewIds.Contains(int.Parse(summaryReader[0].ToString())))
                            {
                                PartIdRegistry.NewIds.Add(int.Parse(summaryReader[0].ToString()));
                            }
                        }

                        newAssembly.Add(rowArray);
                    }
                    summaryReader.Close();
                }

                if (deletedCheckBox.Checked)
                {
                    // Mirrors the new-assembly pass with the snapshots swapped. Rows go to
                    // deleteAssembly, column 4 goes to partAssembly, and column 0 goes to
                    // DeletedIds.
                    summaryReader = summaryCommand3.ExecuteReader();
                    while (summaryReader.Read())
                    {
                        ArrayList rowArray = new ArrayList();
                        fieldCount = summaryReader.FieldCount;
                        for (int i = 0; i < summaryReader.FieldCount; i++)
                        {
                            rowArray.Add(summaryReader[i]);
                            listIADIDWithPart.Add(int.Parse(summaryReader[0].ToString()));
                            if (i == 4 && !partAssembly.Contains(int.Parse(summaryReader[i].ToString())))
                            {
                                partAssembly.Add(int.Parse(summaryReader[i].ToString()));
                            }

                            if(i == 0 && !PartIdRegistry.DeletedIds.Contains(int.Parse(summaryReader[0].ToString())))
                            {
                                PartIdRegistry.DeletedIds.Add(int.Parse(summaryReader[0].ToString()));
                            }
                        }
                        deleteAssembly.Add(rowArray);
                    }
                    summaryReader.Close();
                }
                 
                // The export query uses the old and new table ids in that order. The query text
                // and the output path typed by the user are handed to LoadDeletedParts, which runs
                // while the connection is still open.
                if (exportCheckBox.Checked)
                {
                    string deletedPartsQuery = StringTable.Decode(14228) + listTableID[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(10247) + listTableID[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(15824);
                    LoadDeletedParts(deletedPartsQuery, outputPathBox.Text);
                }

                // List Removed bolts / Part ID
                summaryReader = oldRevCommand.ExecuteReader();

                // Ids from the newer snapshot that were not recorded as changed, new or deleted
                // assemblies go to OtherIds. This loop has to stay last because it reads the three
                // lists that the earlier readers fill.
                while (summaryReader.Read())
                {
                    int rowArray = int.Parse(summaryReader[0].ToString());

                    if (!PartIdRegistry.NewIds.Contains(rowArray) && !PartIdRegistry.DeletedIds.Contains(rowArray) && !PartIdRegistry.ChangedIds.Contains(rowArray))
                    {
                        // OtherIds is appended without a Contains check, so an id returned on
                        // several rows is added once per row.
                        PartIdRegistry.OtherIds.Add(rowArray);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception text is shown to the user and the method continues, closing the
                // connection and merging whatever rows were collected before the failure.
                MessageBox.Show(e.ToString());

            }


            // The connection is closed before the merge, which works only on the rows already held
            // in memory.
            dbConnection.Close();

            var dtTempResult = new ArrayList();
            var dtTempMergeResult = new List<int>();

            // Merges pendingRows by the id in column 0. The first row seen for an id is kept, and
            // later rows with that id only matter through columns 6 and 7. Every pending row
            // therefore needs at least eight columns.
            if (changedCheckBox.Checked)
            {
                for (int i = 0; i < pendingRows.Count; i++)
                {
                    ArrayList rowArray = pendingRows[i] as ArrayList;
                    if (dtTempMergeResult.Contains(int.Parse(rowArray[0].ToString())))
                    {
                        for (int dtTempResultcount = 0; dtTempResultcount < dtTempResult.Count; dtTempResultcount++)
                        {
                            ArrayList rowArrayResult = dtTempResult[dtTempResultcount] as ArrayList;

                            if (int.Parse(rowArray[0].ToString()) == int.Parse(rowArrayResult[0].ToString()))
                            {
                                // A "(None)" in a later duplicate overrides a value in the kept
                                // row, but a value never overrides "(None)". For rows (5, …, "X",
                                // "Y") then (5, …, "(None)", "Y"), the kept row ends as (5, …,
                                // "(None)", "Y").
                                if (rowArrayResult[6].ToString() != "(None)" && rowArray[6].ToString() == "(None)")
                                {
                                    rowArrayResult[6] = "(None)";
                                }

                                if (rowArrayResult[7].ToString() != "(None)" && rowArray[7].ToString() == "(None)")
                                {
                                    rowArrayResult[7] = "(None)";
                                }
                            }
                        }
                    }
                    else
                    {
                        dtTempMergeResult.Add(int.Parse(rowArray[0].ToString()));
                        dtTempResult.Add(rowArray);
                    }
                }
            }

            // pendingRows is rebuilt from the merged list. With changed unchecked, the merged list
            // is empty and pendingRows ends empty.
            pendingRows.Clear();

            pendingRows.AddRange(dtTempResult); 

            // The status label is reset through SetControlText using the localized READY text,
            // whether or not the queries succeeded.
            SetControlText(statusLabel2, csLocalization.GetText("READY"));
        }
        #endregion Report Revision

        #region Check Part or Bolt
        /// <summary>
        /// Runs one query per id in listCollection against the snapshots chosen in rightListBox and
        /// leftListBox, not the combo boxes. It records each result row's column-0 id in
        /// listCollectionCopy once, and appends to dtCollectionData only rows whose column-0 id is
        /// not itself in listCollection. It needs dbConnection to be open.
        /// </summary>
        private void ReadAssemblyRows(List<int> listTableID, List<int> listCollection, ref List<int> listCollectionCopy, SQLiteDataReader summaryReader, ref ArrayList dtCollectionData)
        {
            for (int forcount = 0; forcount < listCollection.Count; forcount++)
            {
                int idParts = listCollection[forcount];

                SQLiteCommand partorboltRelated = new SQLiteCommand();
  
                partorboltRelated.Connection = dbConnection;
                // The current id is spliced in twice, followed by the right and left table ids in
                // both orders. Query count grows with the list, so 50 ids means 50 round trips.
                partorboltRelated.CommandText = StringTable.Decode(8534) + idParts + StringTable.Decode(8958) + idParts + StringTable.Decode(8841) + listTableID[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(1732) + listTableID[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(1745) + listTableID[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(1732) + listTableID[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(8864);

                // The summaryReader parameter is reused as a local variable. Assigning it here
                // does not change the caller's reader.
                summaryReader = partorboltRelated.ExecuteReader();

                while (summaryReader.Read())
                {
                    ArrayList rowArray = new ArrayList();
                    fieldCount = summaryReader.FieldCount;
                    for (int i = 0; i < summaryReader.FieldCount; i++)
                    {
                        rowArray.Add(summaryReader[i]);
                        if (i == 0 && !listCollectionCopy.Contains(int.Parse(rowArray[0].ToString())))
                        {
                            listCollectionCopy.Add(int.Parse(rowArray[0].ToString()));
                        }
                    }

                    // For listCollection [10, 20], a query for 10 that returns rows with ids 10
                    // and 33 adds both ids to the copy list. Only the row with id 33 is appended.
                    if (!listCollection.Contains(int.Parse(rowArray[0].ToString())))
                    {
                        dtCollectionData.Add(rowArray);
                    }
                }
                summaryReader.Close();
            }
        }
        #endregion Check Part or Bolt

        #region Report On Create
        /// <summary>
        /// Fills the boltsIdParts field from three queries against the snapshots chosen in
        /// rightListBox and leftListBox. It returns false as soon as CheckCancellation reports a
        /// cancel, and true otherwise, including after a query error that was shown in a message
        /// box. boltsIdParts is not cleared here, so ids accumulate across calls.
        /// </summary>
        private bool CollectBoltIds(System.ComponentModel.DoWorkEventArgs e)
        {
            string path = model.GetInfo().ModelPath;
             
            // Split('.')[0] keeps the text before the first dot, so "Plant.db1" gives "Plant". A
            // name without a dot is kept whole.
            string modelName = model.GetInfo().ModelName.Split('.')[0];
             
            // The connection is created before the first cancellation check, so every cancel path
            // can call Close on it, even before it is opened.
            CreateConnection();

            bool report;
            report = CheckCancellation(e);
            
            if (report == true)
            {
                dbConnection.Close();
                
                return false;
            }

            dbConnection.Open();

            SQLiteCommand command;
 
            command = new SQLiteCommand();
            command.Connection = dbConnection;
            // Same table-id read as in BuildRevisionData, and the list positions are selected here
            // by the list boxes. Read errors are swallowed in the same way.
            command.CommandText = "SELECT * FROM _27311741";

            var listTableID = new List<int>();
            try
            {
                var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    listTableID.Add(reader.GetInt32(0));
                }
                reader.Close();
            }
            catch { }

            // Cancellation is checked between stages rather than inside the reader loops. A cancel
            // therefore takes effect only after the current query has been read to the end.
            if (CheckCancellation(e))
            {
                dbConnection.Close();
          
                return false;
            }

            new RevisionReportParser(this);

            string queryUDA = string.Empty;
            // Builds the same OR-ended condition text from selectedNames as BuildRevisionData
            // does, here for boltCommand.
            foreach (string UDA in selectedNames)
            {
                ExecuteQueryLogged(@"UDAAttributeName", UDA);
                queryUDA += string.Format(@"T{0}.ATTRIBUTE_VALUE = 'true' OR ", UDA);
            }

            SQLiteCommand boltCommand = new SQLiteCommand();
            boltCommand.Connection = dbConnection;
            // Only boltCommand includes the selected-name conditions. Its table ids run
            // right-then-left, then left-then-right.
            boltCommand.CommandText = StringTable.Decode(8970) + listTableID[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(1732) + listTableID[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(1745) + listTableID[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(1732) + listTableID[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(9262) + queryUDA + StringTable.Decode(9904);

            SQLiteCommand newUDACommand = new SQLiteCommand();
            newUDACommand.Connection = dbConnection;
            // newUDACommand and oldUDACommand share fragments and swap the left and right table
            // ids.
            newUDACommand.CommandText = StringTable.Decode(10076) + listTableID[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(10046) + listTableID[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(14761);

            SQLiteCommand oldUDACommand = new SQLiteCommand();
            oldUDACommand.Connection = dbConnection;
            oldUDACommand.CommandText = StringTable.Decode(10076) + listTableID[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(10046) + listTableID[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(14761);

            if (CheckCancellation(e))
            {
                dbConnection.Close();

                return false;
            }

            try
            {
                SQLiteDataReader summaryReader = boltCommand.ExecuteReader();
                while (summaryReader.Read())
                {
                    fieldCount = summaryReader.FieldCount;
                    for (int resultCount = 0; resultCount < summaryReader.FieldCount; resultCount++)
                    {
                        // Every column of every row is parsed as an int. Values already present
                        // and the value -100 are skipped, so boltsIdParts holds each other id
                        // once.
                        if (!boltsIdParts.Contains(int.Parse(summaryReader[resultCount].ToString())) && int.Parse(summaryReader[resultCount].ToString()) != -100)
                        {
                            boltsIdParts.Add(int.Parse(summaryReader[resultCount].ToString()));
                        }
                    }
                }
                summaryReader.Close();

                if (CheckCancellation(e))
                {
                    dbConnection.Close();

                    return false;
                }

                summaryReader = newUDACommand.ExecuteReader();
                while (summaryReader.Read())
                {
                    fieldCount = summaryReader.FieldCount;
                    for (int resultCount = 0; resultCount < summaryReader.FieldCount; resultCount++)
                    {
                        if (!boltsIdParts.Contains(int.Parse(summaryReader[resultCount].ToString())) && int.Parse(summaryReader[resultCount].ToString()) != -100)
                        {
                            boltsIdParts.Add(int.Parse(summaryReader[resultCount].ToString()));
                        }
                    }
                }
                summaryReader.Close();

                if (CheckCancellation(e))
                {
                    dbConnection.Close();

                    return false;
                }

                summaryReader = oldUDACommand.ExecuteReader();
                while (summaryReader.Read())
                {
                    fieldCount = summaryReader.FieldCount;
                    for (int resultCount = 0; resultCount < summaryReader.FieldCount; resultCount++)
                    {
                        if (!boltsIdParts.Contains(int.Parse(summaryReader[resultCount].ToString())) && int.Parse(summaryReader[resultCount].ToString()) != -100)
                        {
                            boltsIdParts.Add(int.Parse(summaryReader[resultCount].ToString()));
                        }
                    }
                }
                summaryReader.Close();
            }
            catch (Exception easd)
            {
                // The error is shown and the remaining queries are skipped. The method still
                // closes the connection and returns true.
                MessageBox.Show(easd.ToString());

            }

            dbConnection.Close();

            // True means the collection ran without a cancel. It does not say whether all three
            // queries succeeded.
            return true;

        }
        #endregion Report On Create
    }
}
