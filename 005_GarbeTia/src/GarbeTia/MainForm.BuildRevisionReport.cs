/*
 * Compares two revisions, chosen in the left and right list boxes, by querying the SQLite
 * connection held in dbConnection and builds a ReportData of changed, new and deleted parts.
 * LoadModelIds creates and opens the connection. LoadModelIds or CollectBoltIds then fills the
 * shared boltsIdParts list from three queries. BuildRevisionReport starts its list of leftover ids
 * as a copy of boltsIdParts, lets CollectChangedPartRows gather raw rows into pendingRows on the
 * connection it has opened, and walks the changed rows in pairs through ProcessReportRow. Ids are
 * also sorted into the shared PartIdRegistry lists, which this code only adds to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using System.Data.SQLite;
using TSM = Tekla.Structures.Model;
namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Creates and opens the connection, then adds every distinct integer found in any column
        /// of three queries to boltsIdParts, skipping -100. It must run before CollectBoltIds or
        /// BuildRevisionReport, which open dbConnection without creating it. Ids already in
        /// boltsIdParts are kept, because the list is only ever added to.
        /// </summary>
        private void LoadModelIds()
        {
            string modelPath = model.GetInfo().ModelPath;
            #region Connecting To Database 
            string startPath = modelPath;
            // Only the text before the first dot of the model name is kept, so a name a.b gives a.
            string fileName = model.GetInfo().ModelName.Split(new char[] { '.' })[0];
            string fileExtName = ".db";
            string fullFileName = startPath + @"\" + fileName + fileExtName;

            // The connection to the model's revision database is stored in a field, and
            // CollectBoltIds and BuildRevisionReport later reopen it.
            CreateConnection();
            dbConnection.Open();
            #endregion

            #region Get the Fixed Column Indexes from DB

            SQLiteCommand oCmd = new SQLiteCommand();
            oCmd.Connection = dbConnection;
            oCmd.CommandText = StringTable.Decode(1084);

            List<int> cols = new List<int>();

            // cols is indexed by list box selection index, so it must hold one column index per
            // revision in the list boxes. If this lookup fails, the error is shown, the connection
            // is closed and the method returns before the later commands are built.
            try
            {
                // Each row read adds its first column, as a 32-bit integer, to cols in reader
                // order.
                SQLiteDataReader dr = oCmd.ExecuteReader();
                while (dr.Read())
                {
                    cols.Add(dr.GetInt32(0));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                dbConnection.Close();
                return;
            }

            #endregion

            // The parser object is built with this form and then discarded, so only its
            // constructor runs.
            new RevisionReportParser(this);
            string cbString = string.Empty;
            // Each selected name runs one logged query and appends one formatted fragment to
            // cbString. With no names selected, cbString stays empty.
            foreach (string str in selectedNames)
            {
                ExecuteQueryLogged(StringTable.Decode(8967), str);
                cbString = cbString + string.Format(StringTable.Decode(1243), str);
            }
            SQLiteCommand cmd1 = new SQLiteCommand();
            cmd1.Connection = dbConnection;
            // The right and left column indexes are spliced in both orders, followed by the name
            // fragments. A selection index outside cols throws here, before any try block.
            cmd1.CommandText = StringTable.Decode(8970) + cols[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(1732) + cols[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(1745) + cols[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(1732) + cols[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(10232) + cbString + StringTable.Decode(9904);
            // cmd2 and cmd3 share the same text pieces and differ only in which selected column
            // comes first.
            SQLiteCommand cmd2 = new SQLiteCommand();
            cmd2.Connection = dbConnection;
            cmd2.CommandText = StringTable.Decode(10076) + cols[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(10046) + cols[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(14761);
            SQLiteCommand cmd3 = new SQLiteCommand();
            cmd3.Connection = dbConnection;
            cmd3.CommandText = StringTable.Decode(10076) + cols[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(10046) + cols[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(14761);
            
            // All three readers feed the same boltsIdParts list. Every field is read with
            // int.Parse, so a field whose text is not an integer throws. The catch then shows the
            // error, ids added before the failure stay in the list, and the connection is still
            // closed afterwards.
            try
            {
                SQLiteDataReader dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    // fieldCount is a shared field and ends up holding the field count of the last
                    // row read.
                    fieldCount = dr.FieldCount;

                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        // A value is added only if it is not -100 and not already present. For
                        // fields 5, -100, 5, only 5 is added.
                        if ((!boltsIdParts.Contains(int.Parse(dr[j].ToString()))) && (int.Parse(dr[j].ToString()) != -100))
                        {
                            boltsIdParts.Add(int.Parse(dr[j].ToString()));
                        }
                    }
                }
                dr.Close();
                dr = cmd2.ExecuteReader();
                while (dr.Read())
                {
                    fieldCount = dr.FieldCount;

                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        if ((!boltsIdParts.Contains(int.Parse(dr[j].ToString()))) && (int.Parse(dr[j].ToString()) != -100))
                        {
                            boltsIdParts.Add(int.Parse(dr[j].ToString()));
                        }
                    }
                }                
                dr.Close();
                dr = cmd3.ExecuteReader();
                while (dr.Read())
                {
                    fieldCount = dr.FieldCount;

                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        if ((!boltsIdParts.Contains(int.Parse(dr[j].ToString()))) && (int.Parse(dr[j].ToString()) != -100))
                        {
                            boltsIdParts.Add(int.Parse(dr[j].ToString()));
                        }
                    }
                }
                dr.Close();
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            dbConnection.Close();
        }
        /// <summary>
        /// Repeats the column lookup and the three queries of LoadModelIds on the dbConnection that
        /// already exists, adding to boltsIdParts by the same rules. The right selection becomes
        /// mainIndex and the left becomes compIndex, so the query texts match those built in
        /// LoadModelIds.
        /// </summary>
        private void CollectBoltIds()
        {
            // dbConnection must already have been created by LoadModelIds. This method opens it,
            // and closes it after the queries or after a failed column lookup.
            dbConnection.Open();

            #region Get the Fixed Column Indexes from DB
            SQLiteCommand oCmd = new SQLiteCommand();
            oCmd.Connection = dbConnection;
            oCmd.CommandText = StringTable.Decode(1084);

            List<int> cols = new List<int>();

            try
            {
                SQLiteDataReader dr = oCmd.ExecuteReader();
                while (dr.Read())
                {
                    cols.Add(dr.GetInt32(0));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                dbConnection.Close();
                return;
            }

            #endregion

            string cbString1 = string.Empty;
            new RevisionReportParser(this);
            foreach (string str in selectedNames)
            {
                ExecuteQueryLogged(StringTable.Decode(8967), str);
                cbString1 = cbString1 + string.Format(StringTable.Decode(1243), str);
            }
            // Each selection is read once here, and the value is reused for all six column lookups
            // below.
            int mainIndex = GetListBoxSelectedIndex(rightListBox);
            int compIndex = GetListBoxSelectedIndex(leftListBox);
            SQLiteCommand cmd11 = new SQLiteCommand();
            cmd11.Connection = dbConnection;
            cmd11.CommandText = StringTable.Decode(8970) + cols[mainIndex] + StringTable.Decode(1732) + cols[compIndex] + StringTable.Decode(1745) + cols[compIndex] + StringTable.Decode(1732) + cols[mainIndex] + StringTable.Decode(10232) + cbString1 + StringTable.Decode(9904);
            SQLiteCommand cmd21 = new SQLiteCommand();
            cmd21.Connection = dbConnection;
            cmd21.CommandText = StringTable.Decode(10076) + cols[compIndex] + StringTable.Decode(10046) + cols[mainIndex] + StringTable.Decode(14761);
            SQLiteCommand cmd31 = new SQLiteCommand();
            cmd31.Connection = dbConnection;
            cmd31.CommandText = StringTable.Decode(10076) + cols[mainIndex] + StringTable.Decode(10046) + cols[compIndex] + StringTable.Decode(14761);
                      
            // Uses the same dedupe and -100 filter as LoadModelIds. A parse failure skips the
            // remaining readers but keeps every id already added.
            try
            {
                SQLiteDataReader dr = cmd11.ExecuteReader();
                while (dr.Read())
                {
                    fieldCount = dr.FieldCount;

                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        if ((!boltsIdParts.Contains(int.Parse(dr[j].ToString()))) && (int.Parse(dr[j].ToString()) != -100))
                        {
                            boltsIdParts.Add(int.Parse(dr[j].ToString()));
                        }
                    }
                }
                dr.Close();
                dr = cmd21.ExecuteReader();
                while (dr.Read())
                {
                    fieldCount = dr.FieldCount;
                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        if ((!boltsIdParts.Contains(int.Parse(dr[j].ToString()))) && (int.Parse(dr[j].ToString()) != -100))
                        {
                            boltsIdParts.Add(int.Parse(dr[j].ToString()));
                        }
                    }
                }
                dr.Close();
                dr = cmd31.ExecuteReader();
                while (dr.Read())
                {
                    fieldCount = dr.FieldCount;

                    for (int j = 0; j < dr.FieldCount; j++)
                    {
                        if ((!boltsIdParts.Contains(int.Parse(dr[j].ToString()))) && (int.Parse(dr[j].ToString()) != -100))
                        {
                            boltsIdParts.Add(int.Parse(dr[j].ToString()));
                        }
                    }
                }
                dr.Close();
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            dbConnection.Close();
        }
        /// <summary>
        /// Builds the report for the two selected revisions. It needs dbConnection created and
        /// closed, and boltsIdParts filled. Sections run only when their check box is set, except
        /// the final pass that fills OtherIds. A failed column lookup returns an empty ReportData.
        /// Any later error shows a message, and the report is returned with whatever was gathered
        /// up to that point.
        /// </summary>
        private ReportData BuildRevisionReport()
        {
            ReportData accessData = new ReportData();

            List<string> columnsForMark1 = new List<string>();
            List<List<string>> markGroupsForMark1 = new List<List<string>>();

            List<int> posn1 = new List<int>();
            List<List<int>> posnGroupsForMark1 = new List<List<int>>();

            List<List<int>> idsForMarkInProfiles = new List<List<int>>();
            List<List<List<int>>> groupedSkippedPosn1 = new List<List<List<int>>>();

            List<int> deletedIds = new List<int>();

            List<string> newMarksForCrevision = new List<string>();
            List<List<int>> idsForNewMarks = new List<List<int>>();
            List<string> newPositionsForCrevision = new List<string>();

            List<string> deletedMarksForCrevision = new List<string>();
            List<List<int>> idsForDeletedMarks = new List<List<int>>();
            List<string> deletedPositionsForCrevision = new List<string>();

            List<int> skippedPositions = new List<int>();
            // skippedPositions is a separate copy, so removals below leave boltsIdParts unchanged.
            // It holds ids not yet matched by any query, and ProcessReportRow and the new and
            // deleted passes remove ids as they see them.
            skippedPositions.AddRange(boltsIdParts);

            int leftIndex = GetListBoxSelectedIndex(leftListBox);
            int rightIndex = GetListBoxSelectedIndex(rightListBox);

            string strForCols = string.Empty;
            // strForCols is appended to the cmd11 and cmd51 queries and to the queries of
            // CollectChangedPartRows. It holds text from StringTable only when the right selection
            // comes after the left. For indexes left 1 and right 3 it is set; for left 3 and right
            // 1, or for equal indexes, it is empty.
            if (rightIndex > leftIndex)
            {
                strForCols = StringTable.Decode(1079);
            }
            // The connection opened here stays open through CollectChangedPartRows and every
            // reader below, and it is closed before each of the two returns.
            dbConnection.Open();
            SQLiteCommand oCmd = new SQLiteCommand();
            oCmd.Connection = dbConnection;
            oCmd.CommandText = StringTable.Decode(1084);

            List<int> cols = new List<int>();

            try
            {
                SQLiteDataReader dr = oCmd.ExecuteReader();
                while (dr.Read())
                {
                    cols.Add(dr.GetInt32(0));
                }
                dr.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                dbConnection.Close();
                // The connection is closed first, and the returned ReportData has none of its
                // lists assigned by this method.
                return accessData;
            }

            string colsNames = string.Empty;
            string colsNamesVal = string.Empty;
            new RevisionReportParser(this);

            foreach (string str1 in selectedNames)
            {
                // Each selected name adds one fragment to colsNames and one to colsNamesVal, using
                // different formats, so the two strings grow in step.
                ExecuteQueryLogged(StringTable.Decode(1152), str1);
                colsNames += string.Format(StringTable.Decode(1243), str1);
                colsNamesVal += string.Format(StringTable.Decode(23065), str1);
            }


            SQLiteCommand cmd11 = new SQLiteCommand();
            cmd11.Connection = dbConnection;
            cmd11.CommandText = StringTable.Decode(23075) + cols[rightIndex].ToString() + StringTable.Decode(1732) + cols[leftIndex].ToString() + StringTable.Decode(1745) + cols[leftIndex].ToString() + StringTable.Decode(1732) + cols[rightIndex].ToString() + StringTable.Decode(23323) + colsNames + StringTable.Decode(14693) + strForCols;

            SQLiteCommand cmd21 = new SQLiteCommand();
            cmd21.Connection = dbConnection;
            cmd21.CommandText = StringTable.Decode(23966) + colsNamesVal + StringTable.Decode(24288) + cols[leftIndex].ToString() + StringTable.Decode(14836) + cols[rightIndex].ToString() + StringTable.Decode(14761);

            SQLiteCommand cmd31 = new SQLiteCommand();
            cmd31.Connection = dbConnection;
            cmd31.CommandText = StringTable.Decode(23966) + colsNamesVal + StringTable.Decode(24288) + cols[rightIndex].ToString() + StringTable.Decode(14836) + cols[leftIndex].ToString() + StringTable.Decode(14761);

            SQLiteCommand cmd41 = new SQLiteCommand();
            cmd41.Connection = dbConnection;
            // cmd41 reads only the left revision's column and feeds the OtherIds pass at the end.
            cmd41.CommandText = StringTable.Decode(14309) + cols[leftIndex].ToString();

            SQLiteCommand cmd51 = new SQLiteCommand();
            cmd51.Connection = dbConnection;
            // cmd51 uses the same column pattern as cmd11 with a different tail. Its rows are
            // filtered by id further down.
            cmd51.CommandText = StringTable.Decode(24204) + cols[rightIndex].ToString() + StringTable.Decode(1732) + cols[leftIndex].ToString() + StringTable.Decode(1745) + cols[leftIndex].ToString() + StringTable.Decode(1732) + cols[rightIndex].ToString() + StringTable.Decode(24452) + strForCols;


            // newParts and deletedParts are rebuilt on every call. Every new or deleted part row
            // is appended to them below.
            newParts = new ArrayList();
            deletedParts = new ArrayList();
            // Runs on the open connection and fills pendingRows. It works on its own copy of
            // skippedPositions, so the list passed in is unchanged when it returns.
            CollectChangedPartRows(skippedPositions, cols, strForCols);


            try
            {
                SQLiteDataReader dr;
                // ctr and markPrev carry over from the cmd11 reader to the cmd51 reader, so the
                // even/odd pairing of rows continues across both. An odd number of cmd11 rows
                // shifts the parity at which cmd51 rows arrive.
                if (changedCheckBox.Checked)
                {
                    dr = cmd11.ExecuteReader();
                    int ctr = 0;

                    string markPrev = string.Empty;
                    SetStatus(statusLabel2, StringTable.Decode(24481));

                    while (dr.Read())
                    {
                        // Every cmd11 row goes through ProcessReportRow in reader order.
                        ProcessReportRow(cols[rightIndex], dr, ref ctr, ref markPrev, posn1, columnsForMark1, groupedSkippedPosn1, posnGroupsForMark1, skippedPositions, markGroupsForMark1);
                    }
                    dr.Close();

                    if (skippedPositions.Count > 0)
                    {
                        dr = cmd51.ExecuteReader();
                        while (dr.Read())
                        {
                            // Only rows whose column 1 id is still unmatched are used. Each such
                            // row is processed twice, so ctr advances by two; if ctr is even on
                            // entry, the row fills both halves of a pair by itself. The first call
                            // removes the id, so a later row with the same id is skipped.
                            if (skippedPositions.Contains(int.Parse(dr[1].ToString())))
                            {
                                ProcessReportRow(cols[rightIndex], dr, ref ctr, ref markPrev, posn1, columnsForMark1, groupedSkippedPosn1, posnGroupsForMark1, skippedPositions, markGroupsForMark1);
                                ProcessReportRow(cols[rightIndex], dr, ref ctr, ref markPrev, posn1, columnsForMark1, groupedSkippedPosn1, posnGroupsForMark1, skippedPositions, markGroupsForMark1);
                            }
                        }
                        dr.Close();
                    }

                    // One id list is added per known mark, in the same order as columnsForMark1,
                    // so DetailGroups lines up with RowNames by index.
                    for (int cell = 0; cell < columnsForMark1.Count; cell++)
                    {
                        List<int> ids = new List<int>();
                        string mark = columnsForMark1[cell];
                        SQLiteCommand cmd = new SQLiteCommand();
                        cmd.Connection = dbConnection;
                        cmd.CommandText = StringTable.Decode(24493) + cols[rightIndex].ToString() + StringTable.Decode(20572) + mark + StringTable.Decode(5315);
                        dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            ids.Add(dr.GetInt32(0));
                        }
                        dr.Close();
                        idsForMarkInProfiles.Add(ids);

                    }
                }



                if (newCheckBox.Checked)
                {
                    dr = cmd21.ExecuteReader();
                    SetStatus(statusLabel2, StringTable.Decode(20584));

                    while (dr.Read())
                    {
                        ArrayList temp = new ArrayList();
                        fieldCount = dr.FieldCount;

                        for (int j = 0; j < dr.FieldCount; j++)
                        {
                            // Column 0 holds the part id. It is removed from the leftover list and
                            // recorded once in NewIds.
                            if ((j == 0) && (skippedPositions.Contains(int.Parse(dr[j].ToString()))))
                            {
                                skippedPositions.Remove(int.Parse(dr[j].ToString()));
                            }
                            if ((j == 0) && (!PartIdRegistry.NewIds.Contains(int.Parse(dr[0].ToString()))))
                            {
                                PartIdRegistry.NewIds.Add(int.Parse(dr[0].ToString()));
                            }

                            temp.Add(dr[j]);
                        }

                        // newMarksForCrevision keeps each column 1 mark once, while
                        // newPositionsForCrevision below keeps one entry per row, repeats
                        // included.
                        if (!newMarksForCrevision.Contains(dr[1].ToString()))
                        {
                            newMarksForCrevision.Add(dr[1].ToString());
                        }

                        // The index always exists, because a missing mark was appended just above.
                        int j1 = newMarksForCrevision.FindIndex(delegate(string s) { if (s == dr[1].ToString()) return true; else return false; });


                        newPositionsForCrevision.Add(dr[1].ToString());


                        // A mark's index reaches the number of id lists only when the mark was
                        // just appended, so a fresh list is created; otherwise the id joins that
                        // mark's existing list. For marks A, B, A with ids 7, 8, 9, the lists
                        // become [7, 9] and [8].
                        if (j1 + 1 > idsForNewMarks.Count)
                        {
                            List<int> lst = new List<int>();
                            //ids updated
                            lst.Add(int.Parse(dr[0].ToString()));
                            idsForNewMarks.Add(lst);
                        }
                        else
                        {
                            //Get 1
                            List<int> lst = idsForNewMarks[j1];
                            //Append 1
                            lst.Add(int.Parse(dr[0].ToString()));
                            //Update
                            idsForNewMarks[j1] = lst;
                        }

                        // The whole row, as raw reader values, is kept in newParts.
                        newParts.Add(temp);
                    }
                    dr.Close();
                    // Any ids still left over are added to ChangedIds only inside the new-parts
                    // branch. With the new check box cleared, they are not added, which changes
                    // what the final pass counts as vanished.
                    PartIdRegistry.ChangedIds.AddRange(skippedPositions);
                }
                // Mirrors the new-parts pass with the left and right columns swapped, and collects
                // into the deleted lists and DeletedIds instead.
                if (deletedCheckBox.Checked)
                {
                    dr = cmd31.ExecuteReader();
                    SetStatus(statusLabel2, StringTable.Decode(20596));
                    while (dr.Read())
                    {
                        ArrayList temp = new ArrayList();
                        fieldCount = dr.FieldCount;

                        for (int j = 0; j < dr.FieldCount; j++)
                        {
                            if ((j == 0) && (skippedPositions.Contains(int.Parse(dr[j].ToString()))))
                            {
                                skippedPositions.Remove(int.Parse(dr[j].ToString()));
                            }
                            // deletedIds takes every row's id without a duplicate check, while
                            // DeletedIds keeps each id only once.
                            if ((j == 0))
                            {
                                deletedIds.Add(int.Parse(dr[j].ToString()));
                            }
                            if ((j == 0) && (!PartIdRegistry.DeletedIds.Contains(int.Parse(dr[0].ToString()))))
                            {
                                PartIdRegistry.DeletedIds.Add(int.Parse(dr[0].ToString()));
                            }
                            temp.Add(dr[j]);
                        }


                        if (!deletedMarksForCrevision.Contains(dr[1].ToString()))
                        {
                            deletedMarksForCrevision.Add(dr[1].ToString());
                        }

                        int j1 = deletedMarksForCrevision.FindIndex(delegate(string s) { if (s == dr[1].ToString()) return true; else return false; });

                        deletedPositionsForCrevision.Add(dr[1].ToString());


                        // Ids are grouped by mark exactly as idsForNewMarks is above.
                        if (j1 + 1 > idsForDeletedMarks.Count)
                        {
                            List<int> lst = new List<int>();
                            //ids updated
                            lst.Add(int.Parse(dr[0].ToString()));
                            idsForDeletedMarks.Add(lst);
                        }
                        else
                        {
                            //Get 1
                            List<int> lst = idsForDeletedMarks[j1];
                            //Append 1
                            lst.Add(int.Parse(dr[0].ToString()));
                            //Update
                            idsForDeletedMarks[j1] = lst;
                        }

                        deletedParts.Add(temp);
                    }
                    dr.Close();
                }

                // This pass runs whatever the check boxes say. An id from the left revision goes
                // to OtherIds only when it is in none of NewIds, DeletedIds or ChangedIds, and it is
                // added without a Contains check, so repeated rows repeat the id.
                dr = cmd41.ExecuteReader();
                while (dr.Read())
                {
                    int i = int.Parse(dr[0].ToString());
                    if (!PartIdRegistry.NewIds.Contains(i) && !PartIdRegistry.DeletedIds.Contains(i) && !PartIdRegistry.ChangedIds.Contains(i))
                    {
                        PartIdRegistry.OtherIds.Add(i);
                    }
                }


            }
            catch
            {
                // Any failure in the block above lands here with one fixed message. Lists filled
                // before the failure still go into the report, and the connection is closed below.
                MessageBox.Show(StringTable.Decode(20592));
            }


            // RowNames and DetailGroups are parallel by index. The new-part marks go to SubNames
            // and SubGroups, with one mark per row in FooterNames. The deleted-part marks go to
            // MainNames and MainGroups, with one mark per row in HeaderNames, and MainIds holds
            // every deleted row's id.
            accessData.RowNames = columnsForMark1;
            accessData.NameGroups = markGroupsForMark1;

            accessData.CountValues = posn1;
            accessData.DetailIds = posnGroupsForMark1;

            accessData.DetailGroups = idsForMarkInProfiles;
            accessData.TripleGroups = groupedSkippedPosn1;

            accessData.MainIds = deletedIds;
            accessData.SubNames = newMarksForCrevision;
            accessData.SubGroups = idsForNewMarks;

            accessData.MainNames = deletedMarksForCrevision;
            accessData.MainGroups = idsForDeletedMarks;

            accessData.FooterNames = newPositionsForCrevision;
            accessData.HeaderNames = deletedPositionsForCrevision;
            dbConnection.Close();

            return accessData;
        }
        /// <summary>
        /// Handles one changed-parts row, taking rows in pairs by ctr. An even row stores its
        /// column 0 mark in markPrev and, if the mark is new, adds it to columnsForMark1 and loads
        /// its ids into posn1 through LoadIdsFromQuery with compcol. The following odd row is
        /// grouped under that mark. ctr rises by one per call, so callers must keep ctr and
        /// markPrev across calls for the pairing to hold.
        /// </summary>
        private void ProcessReportRow(int compcol, SQLiteDataReader dr, ref int ctr, ref string markPrev, List<int> posn1, List<string> columnsForMark1, List<List<List<int>>> groupedSkippedPosn1, List<List<int>> posnGroupsForMark1, List<int> skippedPositions, List<List<string>> markGroupsForMark1)
        {
            fieldCount = dr.FieldCount;
            for (int j = 0; j < dr.FieldCount; j++)
            {
                if (j == 1)
                {
                    // Every column 1 id seen here is recorded in ChangedIds once, whatever the row's
                    // parity.
                    bool isNewPart = PartIdRegistry.ChangedIds.Contains(int.Parse(dr[1].ToString()));

                    if (!isNewPart)
                    {
                        PartIdRegistry.ChangedIds.Add(int.Parse(dr[1].ToString()));
                    }
                }
                // On an even row, markPrev is reassigned for every column, each time to the same
                // column 0 value.
                if (ctr % 2 == 0)
                {
                    markPrev = dr[0].ToString();

                    // A mark enters columnsForMark1 only once, so later even rows with the same
                    // mark load no more ids into posn1.
                    if ((j == 0) && (!columnsForMark1.Contains(dr[0].ToString())))
                    {
                        columnsForMark1.Add(dr[0].ToString());
                        LoadIdsFromQuery(ref posn1, dr[0].ToString(), compcol.ToString());
                    }

                }
                else
                {
                    if ((j == 0) && (!columnsForMark1.Contains(markPrev)))
                    {
                        List<string> lst = new List<string>();
                        lst.Add(dr[0].ToString());

                        markGroupsForMark1.Add(lst);
                    }

                    else if ((j == 0) && (columnsForMark1.Contains(markPrev)))
                    {
                        // The odd row's column 0 text goes with markPrev to AccumulateNameCounts,
                        // which may replace markGroupsForMark1 and posnGroupsForMark1 through ref.
                        AccumulateNameCounts(ref markGroupsForMark1, columnsForMark1, dr[0].ToString(), markPrev, ref posnGroupsForMark1);
                    }
                    // The first odd row starts groupedSkippedPosn1 with one nested list holding
                    // its column 1 id, and later odd rows go to AccumulateNestedCounts. Either way
                    // markPrev is cleared only after column 0 has used it, so the next pair starts
                    // without a mark.
                    if ((j == 1) && (groupedSkippedPosn1.Count == 0))
                    {
                        List<int> lst = new List<int>();
                        List<List<int>> lst2 = new List<List<int>>();

                        lst.Add(int.Parse(dr[1].ToString()));

                        lst2.Add(lst);
                        groupedSkippedPosn1.Add(lst2);
                        markPrev = string.Empty;
                    }
                    else if ((j == 1) && (groupedSkippedPosn1.Count >= 0))
                    {
                        AccumulateNestedCounts(ref groupedSkippedPosn1, dr[0].ToString(), int.Parse(dr[1].ToString()), columnsForMark1, markPrev, markGroupsForMark1);
                        markPrev = string.Empty;
                    }
                }
                // The column 1 id counts as matched and leaves the leftover list, whatever the
                // row's parity.
                if ((j == 1) && (skippedPositions.Contains(int.Parse(dr[1].ToString()))))
                {
                    skippedPositions.Remove(int.Parse(dr[1].ToString()));
                }

            }
            ctr = ctr + 1;
        }
        /// <summary>
        /// Gathers raw changed-part rows into pendingRows, using the connection BuildRevisionReport
        /// has already opened. allKeys is a private copy of the leftover ids, so the caller's list
        /// is untouched. str is the order-dependent suffix built by the caller. Errors are
        /// swallowed silently, leaving pendingRows with the rows read up to that point.
        /// </summary>
        private void CollectChangedPartRows(List<int> skippedPositions, List<int> cols, string str)
        {
            string colsNames = string.Empty;
            string colsNamesVal = string.Empty;
            new RevisionReportParser(this);
            List<int> allKeys = new List<int>();
            allKeys.AddRange(skippedPositions);

            foreach (string str1 in selectedNames)
            {
                ExecuteQueryLogged(StringTable.Decode(1152), str1);
                colsNames += string.Format(StringTable.Decode(1243), str1);
                // colsNamesVal uses a different format here than the one used in
                // BuildRevisionReport.
                colsNamesVal += string.Format(StringTable.Decode(20509), str1);
            }
            int compIndex = GetListBoxSelectedIndex(leftListBox);
            int mainIndex = GetListBoxSelectedIndex(rightListBox);

            SQLiteCommand cmd11 = new SQLiteCommand();
            cmd11.Connection = dbConnection;
            cmd11.CommandText = StringTable.Decode(20519) + colsNamesVal + StringTable.Decode(20940) + cols[mainIndex].ToString() + StringTable.Decode(1732) + cols[compIndex].ToString() + StringTable.Decode(1745) + cols[compIndex].ToString() + StringTable.Decode(1732) + cols[mainIndex].ToString() + StringTable.Decode(23323) + colsNames + StringTable.Decode(14693) + str;

            SQLiteCommand cmd21 = new SQLiteCommand();
            cmd21.Connection = dbConnection;
            cmd21.CommandText = StringTable.Decode(20519) + colsNamesVal + StringTable.Decode(21041) + cols[mainIndex].ToString() + StringTable.Decode(1732) + cols[compIndex].ToString() + StringTable.Decode(1745) + cols[compIndex].ToString() + StringTable.Decode(1732) + cols[mainIndex].ToString() + StringTable.Decode(21286) + str;

            pendingRows = new ArrayList();

            try
            {
                // When the changed check box is cleared nothing is read, and pendingRows stays
                // empty.
                if (changedCheckBox.Checked)
                {
                    SQLiteDataReader dr1 = cmd11.ExecuteReader();

                    while (dr1.Read())
                    {
                        ArrayList temp1 = new ArrayList();
                        fieldCount = dr1.FieldCount;

                        for (int j1 = 0; j1 < dr1.FieldCount; j1++)
                        {
                            // Ids returned by the main query are struck from allKeys, so the extra
                            // query below takes rows only for ids the main query did not return.
                            if ((j1 == 0) && (allKeys.Contains(int.Parse(dr1[j1].ToString()))))
                            {
                                allKeys.Remove(int.Parse(dr1[j1].ToString()));
                            }
                            temp1.Add(dr1[j1]);
                        }
                        pendingRows.Add(temp1);
                    }
                    dr1.Close();

                    // The test uses the caller's list, not allKeys, so the second query still runs
                    // when the first one matched every leftover id; in that case all of its rows
                    // are dropped.
                    if (skippedPositions.Count > 0)
                    {
                        dr1 = cmd21.ExecuteReader();
                        while (dr1.Read())
                        {
                            ArrayList temp2 = new ArrayList();
                            fieldCount = dr1.FieldCount;
                            bool tbadded = true;
                            for (int j1 = 0; j1 < dr1.FieldCount; j1++)
                            {
                                // A row is kept only if its column 0 id is still in allKeys, and
                                // the id is removed on use, so a second row for the same id is
                                // dropped. For allKeys [4, 6] and rows with ids 4, 5, 4, only the
                                // first row is kept.
                                if ((j1 == 0) && (allKeys.Contains(int.Parse(dr1[j1].ToString()))))
                                {
                                    allKeys.Remove(int.Parse(dr1[j1].ToString()));
                                }
                                else if ((j1 == 0) && (!allKeys.Contains(int.Parse(dr1[j1].ToString()))))
                                {
                                    tbadded = false;
                                    break;
                                }
                                temp2.Add(dr1[j1]);
                            }
                            if (tbadded)
                            {
                                // The same row object is added twice, so each kept row appears as
                                // two adjacent entries of pendingRows that refer to one list.
                                pendingRows.Add(temp2);
                                pendingRows.Add(temp2);
                            }
                        }
                        dr1.Close();
                    }
                }
            }
            catch { }
        }

        
    }
}
