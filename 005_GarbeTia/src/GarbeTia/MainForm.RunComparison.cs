/*
 * Compares two saved revisions of a model, stored in an SQLite database beside the model, and
 * sorts part IDs into changed, new, deleted and other groups. CreateConnection must set the
 * connection first; RunComparison then opens it, runs its queries and closes it. RunComparison
 * fills the form's row lists pendingRows, newParts and deletedParts and the ID lists in
 * PartIdRegistry. PrepareSession either builds a full report or runs that comparison. Revisions
 * are picked by their position in the sorted list of distinct REPORT dates. WriteReportColumns
 * writes the two tab-separated header lines of an exported report and returns a column count.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering;
using Tekla.Structures.Geometry3d;
using Tekla.Structures;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Solid;
using System.Collections.Generic;
using System.Collections;

namespace GarbeTia
{
    public partial class MainForm
    {
        #region Inbox

        /// <summary>
        /// Show information of revision check
        /// </summary>
        /// <param name="showChanged">status changed</param>
        private void RunComparison(bool showChanged)
        {
            // lisItem starts as the bolt-related part IDs. Each ID met in the changed, new or
            // deleted results is removed, so only the rest are looked up one by one in the status
            // section.
            List<int> lisItem = new List<int>();

            #region add bolts to parts
            lisItem.AddRange(boltsIdParts);
            #endregion

            #region get report inro
            int totalCount = 0;

            #region date
            // These are positions in lisDate, the ascending list of distinct REPORT dates, not
            // dates themselves; index 0 is the earliest revision.
            int newDate = GetListBoxSelectedIndex(leftListBox);
            int oldDate = GetListBoxSelectedIndex(rightListBox);
            // With showChanged the combo-box choice fully replaces the list-box choice.
            if (showChanged)
            {
                newDate = GetComboBoxSelectedIndex(newUDADatecomboBox);
                oldDate = GetComboBoxSelectedIndex(oldUDADatecomboBox);
            }
            #endregion
            #endregion
            
            string upDate = string.Empty;
            // The suffix the other revision-pair queries take (BuildRevisionReport, BuildRevisionData)
            // is appended to the end of the changed-parts query, only when the chosen old revision
            // is later than the new one.
            if (oldDate > newDate) { upDate = StringTable.Decode(1079); }

            #region prepare sql
            // The connection stays open across every query below and is closed once at the end,
            // after the catch.
            dbConnection.Open();
            SQLiteCommand csql = new SQLiteCommand();
            csql.Connection = dbConnection;
            csql.CommandText = "SELECT DISTINCT DATE FROM REPORT ORDER BY DATE;";

            List<int> lisDate = new List<int>();
            
            // A failure while reading the dates is swallowed, leaving lisDate with whatever rows
            // were read before it.
            try { SQLiteDataReader rDate = csql.ExecuteReader(); while (rDate.Read()) { lisDate.Add(rDate.GetInt32(0)); } rDate.Close(); }
            catch { };

            string sColumns = string.Empty;
            string sColumnNames = string.Empty;
            new RevisionReportParser(this);
            foreach (string item in selectedNames)
            {
                ExecuteQueryLogged("ProcessAttributes", item);
                // Each selected name adds one column to compare and an old/new pair to the output.
                // For names PROFILE and MATERIAL, each result row has five fields: ID,
                // old_PROFILE, new_PROFILE, old_MATERIAL, new_MATERIAL.
                sColumns += ", mn.[" + item + "] ";
                sColumnNames += ", mo.[" + item + "] As old_" + item + ", mn.[" + item + "] As new_" + item;
            }

            SQLiteCommand cmdMessageListq = new SQLiteCommand();
            cmdMessageListq.Connection = dbConnection;
            // REPORT is joined to itself on ID. In the first condition, alias mn is bound to the
            // old date and mo to the new date. Rows whose STATUS is 'Changed' are left out.
            cmdMessageListq.CommandText = "SELECT mn.[ID] " + sColumnNames + " FROM REPORT mn JOIN REPORT mo ON mo.[ID]=mn.[ID] WHERE mn.[DATE] = " + lisDate[oldDate].ToString() + " AND mo.[DATE] = " + lisDate[newDate].ToString() + StringTable.Decode(21995) + lisDate[newDate].ToString() + " AND mo.[DATE] = " + lisDate[oldDate].ToString() + StringTable.Decode(21889) + sColumns + "  AND mn.[STATUS] <> 'Changed' " + upDate;
            SQLiteCommand cmdNew = new SQLiteCommand();
            cmdNew.Connection = dbConnection;
            // The LEFT JOIN keeps new-date rows with no partner. ifnull turns a missing partner
            // date into 0, so those rows pass the inequality with the old date.
            cmdNew.CommandText = "SELECT mn.[ID]" + sColumnNames + " FROM REPORT mn LEFT JOIN REPORT mo ON mo.[ID]=mn.[ID] WHERE mn.[DATE] = " + lisDate[newDate].ToString() + " AND ifnull(mo.[DATE],0) <> " + lisDate[oldDate].ToString() + ";";
            SQLiteCommand cmdDeleted = new SQLiteCommand();
            cmdDeleted.Connection = dbConnection;
            // Mirror of the new-parts query: old-date rows whose ID has no matching row at the new
            // date.
            cmdDeleted.CommandText = "SELECT mo.[ID]" + sColumnNames + " FROM REPORT mo LEFT JOIN REPORT mn ON mn.[ID]=mo.[ID] WHERE mo.[DATE] = " + lisDate[oldDate].ToString() + " AND ifnull(mn.[DATE],0) <> " + lisDate[newDate].ToString() + ";";
            SQLiteCommand cmdStatus = new SQLiteCommand();
            cmdStatus.Connection = dbConnection;
            // Lists every ID present at the new date; it is read last to find parts in none of the
            // three groups.
            cmdStatus.CommandText = "SELECT [ID] FROM REPORT WHERE [DATE] = " + lisDate[newDate].ToString();
            #endregion

            // The row lists are rebuilt on each call. The PartIdRegistry lists are not reset here,
            // so their Contains checks also see IDs added by earlier calls.
            pendingRows = new ArrayList();
            newParts = new ArrayList();
            deletedParts = new ArrayList();
            
            #region get count
            // When called off the UI thread, the progress maximum is read through Invoke on the
            // form's thread; otherwise it is read directly and pending UI messages are pumped.
            if (this.infoLabel.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate() { totalCount = saveSessionProgressBar.Maximum; }));
            }
            else { totalCount = saveSessionProgressBar.Maximum; Application.DoEvents(); }
            #endregion
            // s is the step shown as "s / totalCount". It starts at 2 and rises by one after the
            // new-parts step and once per leftover ID; the deleted step does not advance it.
            int s = 2;

            try
            {
                #region get all changed parts
                SQLiteDataReader rdrMessageListq = cmdMessageListq.ExecuteReader();
                if (changedCheckBox.Checked)
                {
                    SetStatus(statusLabel2, (s).ToString() + " / " + totalCount);
                    while (rdrMessageListq.Read())
                    {
                        ArrayList itemAdd = new ArrayList();
                        // fieldCount is a shared field. After a read it holds that row's column
                        // count: 1 plus 2 per selected name.
                        fieldCount = rdrMessageListq.FieldCount;
                        for (int i = 0; i < rdrMessageListq.FieldCount;i++)
                        {
                            // Removing a matched ID from lisItem here keeps the status section
                            // from querying it again.
                            if (i == 0) { if (lisItem.Contains(int.Parse(rdrMessageListq[i].ToString()))) { lisItem.Remove(int.Parse(rdrMessageListq[i].ToString())); } }
                            // ChangedIds collects changed IDs without duplicates. NewIds holds new
                            // IDs and DeletedIds deleted IDs, and together they decide what lands in
                            // OtherIds.
                            if (i == 0) { if (!PartIdRegistry.ChangedIds.Contains(int.Parse(rdrMessageListq[i].ToString()))) { PartIdRegistry.ChangedIds.Add(int.Parse(rdrMessageListq[i].ToString())); } }
                            // Rows are kept as ArrayLists of raw values in query column order: ID
                            // first, then the old/new pairs.
                            itemAdd.Add(rdrMessageListq[i]);
                        }
                        pendingRows.Add(itemAdd);
                    }
                    rdrMessageListq.Close();

                }
                #endregion
                Application.DoEvents();
                #region get all new parts
                if (newCheckBox.Checked)
                {
                    SetStatus(statusLabel2, (s).ToString() + " / " + totalCount);
                    rdrMessageListq = cmdNew.ExecuteReader();
                    while (rdrMessageListq.Read())
                    {
                        ArrayList itemAdd = new ArrayList();
                        fieldCount = rdrMessageListq.FieldCount;
                        for (int i = 0; i < rdrMessageListq.FieldCount; i++)
                        {
                            // Same removal as for changed parts, so new IDs are not queried again
                            // as leftovers.
                            if (i == 0) { if (lisItem.Contains(int.Parse(rdrMessageListq[i].ToString()))) { lisItem.Remove(int.Parse(rdrMessageListq[i].ToString())); } }
                            if (i == 0) { if (!PartIdRegistry.NewIds.Contains(int.Parse(rdrMessageListq[i].ToString()))) { PartIdRegistry.NewIds.Add(int.Parse(rdrMessageListq[i].ToString())); } }
                            itemAdd.Add(rdrMessageListq[i]);
                        }
                        newParts.Add(itemAdd);
                    }
                    rdrMessageListq.Close();
                    s++;
                }
                #endregion
                Application.DoEvents();
                #region get all deleted parts
                if (deletedCheckBox.Checked)
                {
                    SetStatus(statusLabel2, (s).ToString() + " / " + totalCount);
                    rdrMessageListq = cmdDeleted.ExecuteReader();
                    // The export of deleted parts runs before their rows are read. It uses its own
                    // query, built from a decoded prefix and the two dates, and the path in
                    // outputPathTextBox2.
                    if (exportCheckBox.Checked)
                    {
                        string settingColumn = StringTable.Decode(18756) + lisDate[oldDate].ToString() + " AND ifnull(mn.[DATE],0) <> " + lisDate[newDate].ToString() + ";";
                        LoadDeletedParts(settingColumn, outputPathTextBox2.Text);                        
                    }
                    while (rdrMessageListq.Read())
                    {
                        ArrayList itemAdd = new ArrayList();
                        fieldCount = rdrMessageListq.FieldCount;
                        for (int i = 0; i < rdrMessageListq.FieldCount; i++)
                        {
                            if (i == 0) { if (lisItem.Contains(int.Parse(rdrMessageListq[i].ToString()))) { lisItem.Remove(int.Parse(rdrMessageListq[i].ToString())); } }
                            if (i == 0) { if (!PartIdRegistry.DeletedIds.Contains(int.Parse(rdrMessageListq[i].ToString()))) { PartIdRegistry.DeletedIds.Add(int.Parse(rdrMessageListq[i].ToString())); } }
                            itemAdd.Add(rdrMessageListq[i]);
                        }
                        deletedParts.Add(itemAdd);
                    }
                    rdrMessageListq.Close();
                }
                #endregion
                #region get status of all not changed parts

                // Leftover IDs are only checked when changed parts are requested, with one query
                // per ID.
                if (changedCheckBox.Checked)
                {
                    for (int i = 0; i < lisItem.Count;i++)
                    {
                        int showItem = lisItem[i];

                        SQLiteCommand cmdStatus2 = new SQLiteCommand();
                        cmdStatus2.Connection = dbConnection;
                        // The ID is embedded twice and the two dates appear in both orders,
                        // old/new and new/old.
                        cmdStatus2.CommandText = "SELECT mn.[ID] " + sColumnNames + StringTable.Decode(18729) + showItem.ToString() + StringTable.Decode(8958) + showItem.ToString() + StringTable.Decode(8841) + lisDate[oldDate].ToString() + StringTable.Decode(1732) + lisDate[newDate].ToString() + StringTable.Decode(1745) + lisDate[newDate].ToString() + StringTable.Decode(1732) + lisDate[oldDate].ToString() + StringTable.Decode(8864);
                        rdrMessageListq = cmdStatus2.ExecuteReader();
                        
                        while (rdrMessageListq.Read())
                        {
                            ArrayList itemAdd = new ArrayList();
                            fieldCount = rdrMessageListq.FieldCount;
                            for (int ij = 0; ij < fieldCount; ij++)
                            {
                                itemAdd.Add(rdrMessageListq[ij]);
                                // Rows found this way go into pendingRows like changed parts, and
                                // their IDs join ChangedIds.
                                if (ij == 0) {  if (!PartIdRegistry.ChangedIds.Contains(int.Parse(rdrMessageListq[0].ToString())))  {   PartIdRegistry.ChangedIds.Add(int.Parse(rdrMessageListq[0].ToString()));   }   }
                            }
                            pendingRows.Add(itemAdd);
                        }
                        rdrMessageListq.Close();
                        s++;                        
                    }
                }
                #endregion

                #region get parts like fitting and so on
                // Any ID present at the new date that is in none of the three lists is counted as
                // an other part, such as a fitting, in OtherIds.
                rdrMessageListq = cmdStatus.ExecuteReader();
                while (rdrMessageListq.Read())
                {
                    // For example, if NewIds holds 5, DeletedIds 7 and ChangedIds 9, then ID 12 at
                    // the new date is added to OtherIds and ID 9 is not. This Add has no duplicate
                    // check.
                    int CheckValue = int.Parse(rdrMessageListq[0].ToString());
                    if (!PartIdRegistry.NewIds.Contains(CheckValue) && !PartIdRegistry.DeletedIds.Contains(CheckValue) && !PartIdRegistry.ChangedIds.Contains(CheckValue))
                    {
                        PartIdRegistry.OtherIds.Add(CheckValue);
                    }                    
                }
                Application.DoEvents();
                #endregion
            }
            catch (Exception e)
            {
                // The first failing step shows the full exception text and skips the remaining
                // steps. The connection is still closed below.
                MessageBox.Show(e.ToString());
            }
            dbConnection.Close();

        }

        /// <summary>
        /// Show data on form
        /// </summary>
        private void PrepareSession(ref ReportData modelData)
        {

            // modelData is replaced only on this branch. Otherwise it keeps the caller's value,
            // and results go to the form's lists through RunComparison.
            if (includePartsCheckBox.Checked)
            {
                modelData = BuildRevisionReport();
            }
            else
            {
                RunComparison(false);
            }
            
            // The status text is set after either branch.
            SetControlText(statusLabel2, csLocalization.GetText("revision_ShowData"));

        }

        /// <summary>
        /// Set connection to model
        /// </summary>
        private void CreateConnection()
        {
            #region get db filename
            // The database file lives in the model's own folder.
            string location = model.GetInfo().ModelPath;
            // Only the text before the first dot is kept. A model named "Hall.db1" gives the file
            // "Hallrevision.db".
            string name = model.GetInfo().ModelName.Split('.')[0];
            #endregion

            // The connection is only created here; RunComparison opens and closes it.
            dbConnection = new SQLiteConnection("Data Source=" + System.IO.Path.Combine(location, name + @"revision.db"));
        }
        private int WriteReportColumns(StreamWriter sw, List<string> lisValues, PartHeader partHeader, bool onlyChanged, string index)
        {
            // j counts the UDA and template columns written, plus one when onlyChanged is set.
            int j = 0;

            // The group row starts with one tab and the column row with the index and a tab, so
            // group labels sit above their columns.
            string xHeaderPath = "\t";
            string xHead = string.Empty;
            xHead += index + "\t";
            foreach (string header in lisValues)
            {
                string head = header;
                switch (head)
                {
                    case "ID":
                        // continue inside the switch jumps to the next header of the foreach. A
                        // disabled column therefore adds nothing to either line.
                        if (!partHeader.partsId) { continue; }
                        xHeaderPath += "\t";
                        xHead += csLocalization.GetText("revision_GUID") + "\t";
                        break;
                    case "ORIGIN":
                        if (!partHeader.originNew) { continue; }
                        xHeaderPath += "\t";
                        xHead += "\t";
                        break;
                    case "Name":
                        if (!partHeader.name) { continue; }
                        xHeaderPath += "\t";
                        xHead += csLocalization.GetText("Name") + "\t";
                        break;
                    case "MARK":
                        if (!partHeader.assemblyNumber) { continue; }
                        xHeaderPath = xHeaderPath + csLocalization.GetText("Part_Position") + "\t";
                        xHead = xHead + csLocalization.GetText("page_Marks") + "\t";
                        break;
                    case "PHASE":
                        if (!partHeader.phase) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("Phase") + "\t";
                        break;
                    case "PROFILE":
                        if (!partHeader.profile) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("Profile") + "\t";
                        break;
                    case "MATERIAL":
                        if (!partHeader.material) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("Material") + "\t";
                        break;
                    case "LENGTH":
                        if (!partHeader.length) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("revision_Lengthmm") + "\t";
                        break;
                    case "WEIGHT":
                        if (!partHeader.weight) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("revision_Weightkg") + "\t";
                        break;
                    case "VOLUME":
                        if (!partHeader.volume) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("Volumem3") + "\t";
                        break;
                    case "AREA":
                        if (!partHeader.area) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("revision_Aream2") + "\t";
                        break;
                    case "FINISH":
                        if (!partHeader.finish) { continue; }
                        xHeaderPath += "\t";
                        xHead += csLocalization.GetText("Finish") + "\t";
                        break;
                    case "CLASS":
                        if (!partHeader.classNumber) { continue; }
                        xHeaderPath += "\t";
                        xHead = xHead + csLocalization.GetText("Class") + "\t";
                        break;
                    case "Reference line":
                        // These four columns need both their flag and onlyChanged. The
                        // non-short-circuit & evaluates both but gives the same result as &&.
                        if (!(partHeader.referenceLine & onlyChanged)) { continue; }
                        xHeaderPath = xHeaderPath + csLocalization.GetText("property_reference") + "\t";
                        xHead += csLocalization.GetText("Material") + "\t";
                        break;
                    case "GEOMETRY_LOCAL":
                        if (!(partHeader.geometryLocal & onlyChanged)) { continue; }
                        xHeaderPath = xHeaderPath + csLocalization.GetText("property_geometry") + "\t";
                        xHead += csLocalization.GetText("CoordinateSystem_Local") + "\t";
                        break;
                    case "GEOMETRY_GLOBAL":
                        if (!(partHeader.geometryGlobal & onlyChanged)) { continue; }
                        xHeaderPath = xHeaderPath + csLocalization.GetText("property_geometry") + "\t";
                        xHead += csLocalization.GetText("CoordinateSystem_Global") + "\t";
                        break;
                    case "BOLTSCHANGED":
                        if (!(partHeader.boltsChanged & onlyChanged)) { continue; }
                        xHeaderPath = xHeaderPath + csLocalization.GetText("revision_part") + "\t";
                        xHead += csLocalization.GetText("Datasource") + "\t";
                        break;
                    default:
                        // The USER# test is case-insensitive through ToUpper. Substring(4) drops
                        // only the first four characters, so "USER#COMMENT" gives "#COMMENT".
                        if (partHeader.uda && head.ToUpper().StartsWith("USER#"))
                        {
                            xHeaderPath = xHeaderPath + csLocalization.GetText("revision_UDA") + "\t";
                            string attName = head.Substring(4, head.Length - 4);
                            xHead = xHead + attName + "\t";
                            j++;
                        }
                        else if (partHeader.template && head.StartsWith("TEMPLATE:"))
                        {
                            xHeaderPath = xHeaderPath + csLocalization.GetText("revision_template") + "\t";
                            string attName = head.Substring(9, head.Length - 9);
                            xHead = xHead + attName + "\t";
                            j++;
                        }
                        // Header names that match no case and no prefix are silently dropped.
                        break;
                }
            }
            // With a null writer, nothing is written and the method only returns the count.
            if (sw != null) { sw.WriteLine(xHeaderPath); }
            if (sw != null) { sw.WriteLine(xHead); }
            
            
            if (onlyChanged)
            {
                // When onlyChanged is set, the count grows by one more.
                j++;
            }
            return j;
        }
        #endregion
    }
}
