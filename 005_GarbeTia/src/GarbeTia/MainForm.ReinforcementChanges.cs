/*
 * Compares two snapshots stored in a local SQLite database and sorts reinforcement ids into the
 * shared PartIdRegistry lists for changed, new, deleted and other rebars, with the form's controls
 * choosing the snapshots and which comparisons to run. OnStartClick checks the two list box
 * selections. If a BackgroundWorker is already busy it cancels it; otherwise it starts a new one
 * whose DoWork handler is RunNewRevisionReport. OnWorkerCompleted turns the controls back on,
 * resets the progress bar and, on success, passes the collected rows to a ReportForm.
 * ProcessReinforcements builds the select list from the parsed report header and runs the
 * comparison queries. The two LoadUdaDateChanges methods run the same query pattern from two combo
 * boxes and collect only ids.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SQLite;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using pelnovel;
using System.Linq;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Collects ids only. For each ticked check box it runs the matching query over the values
        /// picked in oldUDADatecomboBox and newUDADatecomboBox. It parses column 0 of each row as
        /// an int and adds it to the matching PartIdRegistry list. No report rows are built here.
        /// dbConnection is opened on entry and closed on each return path, so it must not already
        /// be open when this is called.
        /// </summary>
        private void LoadUdaDateChanges()
        {
            dbConnection.Open();

            SQLiteCommand createSQLiteSessionTable = new SQLiteCommand();
            createSQLiteSessionTable.Connection = dbConnection;
            // The first column of each row this command returns is read as an Int32 into
            // existingTables. Later, the position of a combo box selection picks the value at the
            // same position in this list. For example, selected index 2 uses the third value read
            // here.
            createSQLiteSessionTable.CommandText = StringTable.Decode(1084);

            List<int> existingTables = new List<int>();
            try
            {
                SQLiteDataReader sqReader = createSQLiteSessionTable.ExecuteReader();
                while (sqReader.Read())
                    existingTables.Add(sqReader.GetInt32(0));
                sqReader.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                dbConnection.Close();
                return;
            }

            // Each selected name adds one formatted fragment to udaStringNew and one to
            // udaStringOld. With two names, each string holds two fragments in the order of
            // selectedNames. With no names, both stay empty and add nothing to ps1 or pt1.
            String udaStringNew = String.Empty;
            String udaStringOld = String.Empty;
            new RevisionReportParser(this);
            foreach (string uda in selectedNames)
            {
                // Runs once per selected name, with that name as its argument, before any of the
                // result commands below are executed.
                ExecuteQueryLogged(StringTable.Decode(30571), uda);

                udaStringNew += String.Format(StringTable.Decode(1243), uda);
                udaStringOld += String.Format(StringTable.Decode(23042), uda);
            }

            // Four commands are built before any of them runs. Each one splices existingTables
            // values, picked by the two combo box positions, between fixed texts. ps1 and pt1 use
            // old, new, new, old in that order and end with the new and old fragments
            // respectively. ps2 and ps3 share their middle and end texts but put the new and old
            // values in opposite order.
            SQLiteCommand ps1 = new SQLiteCommand();
            ps1.Connection = dbConnection;
            ps1.CommandText = StringTable.Decode(49498) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16259) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(52445) + udaStringNew + StringTable.Decode(9904);

            SQLiteCommand ps2 = new SQLiteCommand();
            ps2.Connection = dbConnection;
            ps2.CommandText = StringTable.Decode(50651) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(49395) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(49338);

            SQLiteCommand ps3 = new SQLiteCommand();
            ps3.Connection = dbConnection;
            ps3.CommandText = StringTable.Decode(50605) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(49395) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(49338);

            SQLiteCommand pt1 = new SQLiteCommand();
            pt1.Connection = dbConnection;
            pt1.CommandText = StringTable.Decode(49498) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16259) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(49662) + udaStringOld + StringTable.Decode(9904);

            try
            {
                SQLiteDataReader sqlReader;
                // Each check box enables its queries on its own. With all three unticked, no
                // result query runs, but the names are still logged and the connection is still
                // opened and closed.
                if (changedCheckBox.Checked)
                {
                    sqlReader = ps1.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        // The id is converted through its string form. A NULL value becomes an
                        // empty string, int.Parse throws, and the catch below then skips every
                        // later query. The Contains test keeps each id in the list once, even when
                        // several rows or several runs return it.
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.ChangedRebarIds.Contains(r)) MainForm.PartIdRegistry.ChangedRebarIds.Add(r);
                    }
                    sqlReader.Close();
                    // pt1 runs only together with ps1, under the changed check box, and it feeds
                    // OtherRebarIds instead of ChangedRebarIds.
                    sqlReader = pt1.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.OtherRebarIds.Contains(r)) MainForm.PartIdRegistry.OtherRebarIds.Add(r);
                    }
                    sqlReader.Close();
                }
                // ps2 fills NewRebarIds with the same parse-and-deduplicate step used for the
                // changed ids.
                if (newCheckBox.Checked)
                {
                    sqlReader = ps2.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.NewRebarIds.Contains(r)) MainForm.PartIdRegistry.NewRebarIds.Add(r);
                    }
                    sqlReader.Close();
                }
                // ps3 fills DeletedRebarIds in the same way.
                if (deletedCheckBox.Checked)
                {
                    sqlReader = ps3.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.DeletedRebarIds.Contains(r)) MainForm.PartIdRegistry.DeletedRebarIds.Add(r);
                    }
                    model.CommitChanges();
                    sqlReader.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            // Reached whether or not a query failed, because the catch above only reports the
            // error.
            dbConnection.Close();
        }
        /// <summary>
        /// Opens a save dialog that starts in the folder of the current Tekla Structures model,
        /// puts the chosen file name into aboutFileTextBox, and then gives that text box focus.
        /// </summary>
        private void OnBrowseFileClick(object a, EventArgs c)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            String aux = model.GetInfo().ModelPath;

            dialog.InitialDirectory = aux;
            // FilterIndex counts from 1, so 1 picks the first description and pattern pair in the
            // Filter text.
            dialog.Filter = StringTable.Decode(26);
            dialog.FilterIndex = 1;
            dialog.ShowDialog();
            aboutFileTextBox.Text = dialog.FileName;
            aboutFileTextBox.Select();
        }
        /// <summary>
        /// Handles the end of the worker started in OnStartClick, whether it was cancelled, failed
        /// or finished. It turns the run and export controls back on, restores the export button
        /// caption and the status text, and sets the progress bar back to Continuous. Only a
        /// successful run builds the report lines and passes the changed, new and deleted row lists
        /// to the report window.
        /// </summary>
        private void OnWorkerCompleted(object a, RunWorkerCompletedEventArgs c)
        {
            SetTabPagesEnabled(6, true);
            SetControlEnabled(aboutShowCheckBox, true);
            SetControlEnabled(aboutAutoCheckBox, true);
            SetControlEnabled(aboutLogCheckBox, true);
            SetControlEnabled(aboutRunButton, true);
            SetControlEnabled(aboutFileTextBox, true);
            SetControlText(aboutExportButton, csLocalization.GetText(StringTable.Decode(212)));
            SetControlEnabled(aboutExportButton, true);
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(236)));
            SetControlEnabled(saveLoad, true);
            SetControlEnabled(actionButton, true);
            SetControlEnabled(aboutExportButton, true);
            // progress bar

            if (saveSessionProgressBar.InvokeRequired)
                this.Invoke(new MethodInvoker(UpdateProgressContinuous));
            else
            {saveSessionProgressBar.Style = ProgressBarStyle.Continuous;Application.DoEvents(); }


            // Cancelled and Error are tested before c.Result is touched. On
            // RunWorkerCompletedEventArgs, reading Result throws when the run was cancelled or
            // ended with an error.
            if (c.Cancelled)
                System.Console.WriteLine(StringTable.Decode(45449));
            else if (c.Error != null)
                System.Console.WriteLine(StringTable.Decode(45471) + c.Error.ToString());
            else
            {
                System.Console.WriteLine(StringTable.Decode(45482) + c.Result);
                // Uses the same BuildReportLines(true, false) call that ProcessReinforcements
                // makes for its column names.
                List<string> myData = BuildReportLines(true, false);
                if (aboutShowCheckBox.Checked)
                {
                    // A report window that is not visible is replaced by a new one owned by the
                    // Tekla Structures main window. The new window shares this form's TopMost
                    // setting and dbConnection.
                    if (!reportForm.Visible)
                    {
                        reportForm = new ReportForm(model, this.TopMost, csLocalization.GetText(StringTable.Decode(50697)), this, dbConnection);
                        reportForm.Show(TeklaStructures.MainWindow);
                    }
                    reportForm.BuildReport(changedReinforcements, newReinforcements, deletedReinforcements, model, myData); 
                }
                else if (reportForm.Visible)
                {
                    reportForm.BuildReport(changedReinforcements, newReinforcements, deletedReinforcements, model, myData);
                }
            }
        }
        /// <summary>
        /// Acts as both start and cancel button. It refuses to start unless both list boxes have a
        /// selection at different indexes, requests cancellation if a worker is busy, and otherwise
        /// starts a fresh worker.
        /// </summary>
        private void OnStartClick(object a, System.EventArgs c)
        {
            // For example, left index 1 and right index 3 start a run, while both at index 2, or
            // either box with no selection, only show the message.
            if (rightListBox.SelectedItem == null || leftListBox.SelectedItem == null || rightListBox.SelectedIndex == leftListBox.SelectedIndex)
            {
                System.Windows.Forms.MessageBox.Show(this, csLocalization.GetText(StringTable.Decode(19872)),
                                                   StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (backgroundWorker != null && backgroundWorker.IsBusy)
            {
                // CancelAsync only sets a pending flag that the running work has to check. The
                // export button stays disabled until OnWorkerCompleted enables it again.
                SetControlText(statusLabel2, this.csLocalization.GetText(StringTable.Decode(19852)));
                SetControlEnabled(aboutExportButton, false);
                backgroundWorker.CancelAsync();
            }
            else
            {
                // The progress bar is switched to Marquee on the UI thread, through Invoke when
                // called from another thread, before the worker starts.
                if (saveSessionProgressBar.InvokeRequired)
                    this.Invoke(new MethodInvoker(UpdateProgressMarquee));
                else
                {saveSessionProgressBar.Style = ProgressBarStyle.Marquee; Application.DoEvents();}


                // A new worker is created for every run, so the DoWork and RunWorkerCompleted
                // handlers are attached once to a fresh object instead of piling up on one
                // instance.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(RunNewRevisionReport);
                backgroundWorker.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(OnWorkerCompleted);
                // This string reaches RunNewRevisionReport as DoWorkEventArgs.Argument.
                backgroundWorker.RunWorkerAsync(StringTable.Decode(19859));
            }
        }
        /// <summary>
        /// Runs the main comparison. It reads the report header to learn which attributes are
        /// enabled, builds a select list from them, then runs the changed, new and deleted queries
        /// for the snapshots picked in rightListBox and leftListBox. Each row is appended as an
        /// ArrayList to changedReinforcements, newReinforcements or deletedReinforcements, and each
        /// id goes into PartIdRegistry. The row lists are only appended to here, never cleared.
        /// Cancellation is polled between steps, and the method returns true once it has run to the
        /// end.
        /// </summary>
        private bool ProcessReinforcements(DoWorkEventArgs a)
        {
            List<string> columnNames = BuildReportLines(true, false);
            attributeNames = new List<string>();
            // attributeNames and reinforcementHeader are passed by ref, so the constructor and
            // ParseReinforcementHeader can fill or replace them. The loop below reads both the
            // names and the header's boolean flags only after these calls.
            reinforcementHeader = new ReinforcementHeader(ref attributeNames);
            RevisionReportParser parser = new RevisionReportParser(this);
            parser.ParseReinforcementHeader(ref reinforcementHeader, ref attributeNames, columnNames);

            List<string> udaCodes = new List<string>();
            // This first cancellation check comes before the connection is opened, so returning
            // here needs no Close.
            Boolean a1 = CheckCancellation(a);

            if (a1) return false;

            dbConnection.Open();
            String changedCommandText = String.Empty;

            SQLiteCommand createSQLiteSessionTable = new SQLiteCommand();
            createSQLiteSessionTable.Connection = dbConnection;
            // Same command as in the other query methods. Its first column fills existingTables,
            // which the list box positions index into later.
            createSQLiteSessionTable.CommandText = StringTable.Decode(1084);
            if (CheckCancellation(a)) 
            { 
                dbConnection.Close();
                return true;
            }

            List<int> existingTables = new List<int>();
            try
            {
                SQLiteDataReader sqReader = createSQLiteSessionTable.ExecuteReader();
                while (sqReader.Read())
                    existingTables.Add(sqReader.GetInt32(0));
                sqReader.Close();
            }
            catch { }
            if (CheckCancellation(a)) { dbConnection.Close(); return false; }

            //build SELECT
            int primary_key = 0;
            // When the id attribute is missing from attributeNames, its select fragment is put
            // first, which matches the id column being read at 0.
            if (!attributeNames.Contains(StringTable.Decode(51248)))
            { changedCommandText += StringTable.Decode(45647); primary_key = 0; }

            // Each name is checked against the known attribute names in a fixed if/else order. A
            // matching name adds its fragment only when the header flag for that attribute is set,
            // so a disabled attribute adds nothing to the select list. A name that matches none of
            // the branches, including the two prefix tests, adds the default fragment from the
            // final else.
            for (int i = 0; i < attributeNames.Count; i++)
            {
                if (attributeNames[i].Equals(StringTable.Decode(51248)))
                {
                    if (reinforcementHeader.idNumber)
                    { changedCommandText += StringTable.Decode(45647); primary_key = i; }

                }

                else if (attributeNames[i].Equals(StringTable.Decode(50724)))
                {
                    if (reinforcementHeader.catalogName)
                        changedCommandText += StringTable.Decode(50729);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(19013)))
                {
                    if (reinforcementHeader.reinforcementClass)
                        changedCommandText += StringTable.Decode(51414);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(50745)))
                {
                    if (reinforcementHeader.crossBarLocation)
                        changedCommandText += StringTable.Decode(50900);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(50913)))
                {
                    if (reinforcementHeader.crossDistances)
                        changedCommandText += StringTable.Decode(50929);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(50828)))
                {
                    if (reinforcementHeader.crossSize)
                        changedCommandText += StringTable.Decode(50839);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(50853)))
                {
                    if (reinforcementHeader.cutByFatherPartCuts)
                        changedCommandText += StringTable.Decode(50877);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51416)))
                {
                    if (reinforcementHeader.endFromPlaneOffset)
                        changedCommandText += StringTable.Decode(51446);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51341)))
                {
                    if (reinforcementHeader.endHookShape)
                        changedCommandText += StringTable.Decode(51356);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51373)))
                {
                    if (reinforcementHeader.endHookAngle)
                        changedCommandText += StringTable.Decode(51388);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(51533)))
                {
                    if (reinforcementHeader.endHookLength)
                        changedCommandText += StringTable.Decode(51549);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51567)))
                {
                    if (reinforcementHeader.endHookRadius)
                        changedCommandText += StringTable.Decode(51583);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51465)))
                {
                    if (reinforcementHeader.endPoint)
                        changedCommandText += StringTable.Decode(51475);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(51488)))
                {
                    if (reinforcementHeader.endPointOffsetType)
                        changedCommandText += StringTable.Decode(51518);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51669)))
                {
                    if (reinforcementHeader.endPointOffsetValue)
                        changedCommandText += StringTable.Decode(51692);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51609)))
                {
                    if (reinforcementHeader.father)
                        changedCommandText += StringTable.Decode(51629);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51632)))
                {
                    if (reinforcementHeader.fromPlaneOffset)
                        changedCommandText += StringTable.Decode(51778);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(51806)))
                {
                    if (reinforcementHeader.grade)
                        changedCommandText += StringTable.Decode(51812);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51029)))
                {
                    if (reinforcementHeader.leftOverhangCross)
                        changedCommandText += StringTable.Decode(51041);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51071)))
                {
                    if (reinforcementHeader.leftOverhangLongitudinal)
                        changedCommandText += StringTable.Decode(50962);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(18847)))
                {
                    if (reinforcementHeader.length)
                        changedCommandText += StringTable.Decode(45848);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(50999)))
                {
                    if (reinforcementHeader.longitudinalDistances)
                        changedCommandText += StringTable.Decode(51150);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51168)))
                {
                    if (reinforcementHeader.longitudinalSize)
                        changedCommandText += StringTable.Decode(51186);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51087)))
                {
                    if (reinforcementHeader.longitudinalSpacingMethod)
                        changedCommandText += StringTable.Decode(51107);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(52139)))
                {
                    if(reinforcementHeader.meshType)
                        changedCommandText += StringTable.Decode(52157);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(18865)))
                {
                    if (reinforcementHeader.name)
                        changedCommandText += StringTable.Decode(51822);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(63553)))
                {
                    if (reinforcementHeader.onPlaneOffsets)
                        changedCommandText += StringTable.Decode(63570);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(63597)))
                {
                    if (reinforcementHeader.polygon)
                        changedCommandText += StringTable.Decode(63605);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(52116)))
                {
                    if (reinforcementHeader.radiusValues)
                        changedCommandText += StringTable.Decode(52122);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(63609)))
                {
                    if (reinforcementHeader.rightOverhangCross)
                        changedCommandText += StringTable.Decode(63510);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(63533)))
                {
                    if (reinforcementHeader.rightOverhangLongitudinal)
                        changedCommandText += StringTable.Decode(63681);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51755)))
                {
                    if (reinforcementHeader.startFromPlaneOffset)
                        changedCommandText += StringTable.Decode(51907);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51940)))
                {
                    if (reinforcementHeader.startHookShape)
                        changedCommandText += StringTable.Decode(51957);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(51840)))
                {
                    if (reinforcementHeader.startHookAngle)
                        changedCommandText += StringTable.Decode(51857);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(51884)))
                {
                    if (reinforcementHeader.startHookLength)
                        changedCommandText += StringTable.Decode(51902);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(52042)))
                {
                    if (reinforcementHeader.startHookRadius)
                        changedCommandText += StringTable.Decode(52068);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(52080)))
                {
                    if (reinforcementHeader.startPoint)
                        changedCommandText += StringTable.Decode(51972);

                }

                else if (attributeNames[i].Equals(StringTable.Decode(51979)))
                {
                    if (reinforcementHeader.startPointOffsetType)
                        changedCommandText += StringTable.Decode(52003);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(52164)))
                {
                    if (reinforcementHeader.startPointOffsetValue)
                        changedCommandText += StringTable.Decode(52189);
                }

                else if (attributeNames[i].Equals(StringTable.Decode(63719)))
                {
                    if (reinforcementHeader.width)
                        changedCommandText += StringTable.Decode(63725);
                }
                else if (attributeNames[i].ToUpper().StartsWith(StringTable.Decode(19091)))
                {
                    if (reinforcementHeader.uda)
                    {
                        changedCommandText = changedCommandText + StringTable.Decode(46318) + attributeNames[i].Substring(4, attributeNames[i].Length - 4) + StringTable.Decode(40041);
                        udaCodes.Add(attributeNames[i].Substring(4, attributeNames[i].Length - 4));
                    }

                }
                else if (attributeNames[i].StartsWith(StringTable.Decode(19104)))
                {
                    if (reinforcementHeader.template)
                    {
                        // Same as the UDA branch, but nine leading characters are removed. A
                        // 12-character name leaves 3.
                        changedCommandText = changedCommandText + StringTable.Decode(46318) + attributeNames[i].Substring(9, attributeNames[i].Length - 9) + StringTable.Decode(40041);
                        udaCodes.Add(attributeNames[i].Substring(9, attributeNames[i].Length - 9));
                    }

                }
                else changedCommandText += StringTable.Decode(52290);
            }



            if (CheckCancellation(a)) 
            { 
                dbConnection.Close();
                return false;
            }

            String udaStringNew = String.Empty;
            String udaStringOld = String.Empty;
            // One logged call and one new and old fragment per collected code, in the order the
            // codes appeared in attributeNames. With no codes enabled, both fragment strings stay
            // empty.
            foreach (string uda in udaCodes)
            {
                ExecuteQueryLogged(StringTable.Decode(29523), uda);

                udaStringNew += String.Format(StringTable.Decode(1243), uda);
                udaStringOld += String.Format(StringTable.Decode(23042), uda);
            }

            SQLiteCommand ps1 = new SQLiteCommand();
            ps1.Connection = dbConnection;
            // ps1, ps2 and ps3 start with changedCommandText, so their rows carry the selected
            // columns in the order built above. ps3 is ps2 with the left and right list box values
            // swapped. pt1 uses its own start text and ends with the old fragments.
            ps1.CommandText = StringTable.Decode(39293) + changedCommandText + StringTable.Decode(63735) + existingTables[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(16374) + existingTables[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16259) + existingTables[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16374) + existingTables[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(63870) + udaStringNew + StringTable.Decode(9904);

            SQLiteCommand ps2 = new SQLiteCommand();
            ps2.Connection = dbConnection;
            ps2.CommandText = StringTable.Decode(39293) + changedCommandText + StringTable.Decode(65296) + existingTables[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(65487) + existingTables[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(49338);

            SQLiteCommand ps3 = new SQLiteCommand();
            ps3.Connection = dbConnection;
            ps3.CommandText = StringTable.Decode(39293) + changedCommandText + StringTable.Decode(65296) + existingTables[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(65487) + existingTables[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(49338);

            SQLiteCommand pt1 = new SQLiteCommand();
            pt1.Connection = dbConnection;
            pt1.CommandText = StringTable.Decode(65429) + existingTables[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(16374) + existingTables[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16259) + existingTables[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16374) + existingTables[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(61487) + udaStringOld + StringTable.Decode(9904);
            // Last cancellation check before any result query runs. Nothing has been added to the
            // row lists or the registry yet.
            if (CheckCancellation(a))
            {
                dbConnection.Close(); return false;
            }
            try
            {
                SQLiteDataReader sqlReader;
                // Each value is copied into row. Two specific upper-cased texts are replaced by
                // fixed display texts, and every other value is kept as the reader's object.
                if (changedCheckBox.Checked)
                {
                    sqlReader = ps1.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        ArrayList row = new ArrayList();
                        // fieldCount is overwritten on every row. After this method it holds the
                        // column count of the last query that returned a row.
                        fieldCount = sqlReader.FieldCount;
                        for (int i = 0; i < sqlReader.FieldCount; i++)
                        {
                            if (sqlReader[i].ToString().ToUpper() == StringTable.Decode(6782))
                                row.Add(StringTable.Decode(55272));
                            else if (sqlReader[i].ToString().ToUpper().Equals(StringTable.Decode(55284)))
                                row.Add(StringTable.Decode(55282));
                            else row.Add(sqlReader[i]);
                        }
                        // The id is read at primary_key. The row is stored even when its id was
                        // already registered, because only the id list is deduplicated.
                        int r = int.Parse(sqlReader[primary_key].ToString());
                        if (!MainForm.PartIdRegistry.ChangedRebarIds.Contains(r)) MainForm.PartIdRegistry.ChangedRebarIds.Add(r);
                        changedReinforcements.Add(row);
                    }
                    sqlReader.Close();
                    // pt1 contributes ids to OtherRebarIds only; its rows are not stored for the
                    // report.
                    sqlReader = pt1.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[primary_key].ToString());
                        if (!MainForm.PartIdRegistry.OtherRebarIds.Contains(r)) MainForm.PartIdRegistry.OtherRebarIds.Add(r);
                    }
                    sqlReader.Close();
                }
                // A cancellation between queries keeps the rows and ids already collected.
                if (CheckCancellation(a)) { dbConnection.Close(); return false; }
                if (newCheckBox.Checked)
                {
                    sqlReader = ps2.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        // Rows from ps2 get the same value replacement and id handling as the
                        // changed rows, but go to newReinforcements and NewRebarIds.
                        ArrayList row = new ArrayList();
                        fieldCount = sqlReader.FieldCount;
                        for (int i = 0; i < sqlReader.FieldCount; i++)
                        {
                            if (sqlReader[i].ToString().ToUpper() == StringTable.Decode(6782))
                                row.Add(StringTable.Decode(55272));
                            else if (sqlReader[i].ToString().ToUpper().Equals(StringTable.Decode(55284)))
                                row.Add(StringTable.Decode(55282));
                            else row.Add(sqlReader[i]);

                        }
                        int r = int.Parse(sqlReader[primary_key].ToString());
                        if (!MainForm.PartIdRegistry.NewRebarIds.Contains(r)) MainForm.PartIdRegistry.NewRebarIds.Add(r);
                        newReinforcements.Add(row);
                    }
                    sqlReader.Close();
                }
                if (CheckCancellation(a)) { dbConnection.Close(); return false; }
                if (deletedCheckBox.Checked)
                {
                    sqlReader = ps3.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        // Rows from ps3 get the same value replacement and id handling, but go to
                        // deletedReinforcements and DeletedRebarIds.
                        ArrayList row = new ArrayList();
                        fieldCount = sqlReader.FieldCount;
                        for (int i = 0; i < sqlReader.FieldCount; i++)
                        {
                            if (sqlReader[i].ToString().ToUpper() == StringTable.Decode(6782))
                                row.Add(StringTable.Decode(55272));
                            else if (sqlReader[i].ToString().ToUpper().Equals(StringTable.Decode(55284)))
                                row.Add(StringTable.Decode(55282));
                            else row.Add(sqlReader[i]);
                        }
                        int r = int.Parse(sqlReader[primary_key].ToString());
                        if (!MainForm.PartIdRegistry.DeletedRebarIds.Contains(r)) MainForm.PartIdRegistry.DeletedRebarIds.Add(r);
                        deletedReinforcements.Add(row);
                    }
                    sqlReader.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            dbConnection.Close();

            return true;
        }
        /// <summary>
        /// Same id-only collection as LoadUdaDateChanges over the two combo box selections, but
        /// with different command texts and a different logging text. Its ps1 and pt1 start with
        /// the same text as pt1 in ProcessReinforcements, its ps1 ends like ProcessReinforcements'
        /// ps1, and its pt1 ends like ProcessReinforcements' pt1. Errors are still shown in a
        /// message box.
        /// </summary>
        private void LoadUdaDateChangesQuiet()
        {
            dbConnection.Open();

            SQLiteCommand createSQLiteSessionTable = new SQLiteCommand();
            createSQLiteSessionTable.Connection = dbConnection;
            createSQLiteSessionTable.CommandText = StringTable.Decode(1084);

            List<int> existingTables = new List<int>();
            try
            {
                SQLiteDataReader sqReader = createSQLiteSessionTable.ExecuteReader();
                while (sqReader.Read())
                    existingTables.Add(sqReader.GetInt32(0));
                sqReader.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                dbConnection.Close();
                return;
            }

            String udaStringNew = String.Empty;
            String udaStringOld = String.Empty;
            new RevisionReportParser(this);
            // Builds the new and old fragments from selectedNames exactly as LoadUdaDateChanges
            // does. Each name is logged first.
            foreach (string uda in selectedNames)
            {
                ExecuteQueryLogged(StringTable.Decode(29523), uda);

                udaStringNew += String.Format(StringTable.Decode(1243), uda);
                udaStringOld += String.Format(StringTable.Decode(23042), uda);
            }

            SQLiteCommand ps1 = new SQLiteCommand();
            ps1.Connection = dbConnection;
            // ps1 and pt1 share their start and their old, new, new, old order, and differ in
            // their middle text and in ending with the new or old fragments. ps3 is ps2 with the
            // two combo box values swapped.
            ps1.CommandText = StringTable.Decode(65429) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16259) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(63870) + udaStringNew + StringTable.Decode(9904);

            SQLiteCommand ps2 = new SQLiteCommand();
            ps2.Connection = dbConnection;
            ps2.CommandText = StringTable.Decode(63175) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(65487) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(49338);

            SQLiteCommand ps3 = new SQLiteCommand();
            ps3.Connection = dbConnection;
            ps3.CommandText = StringTable.Decode(63175) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(65487) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(49338);

            SQLiteCommand pt1 = new SQLiteCommand();
            pt1.Connection = dbConnection;
            pt1.CommandText = StringTable.Decode(65429) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16259) + existingTables[GetComboBoxSelectedIndex(newUDADatecomboBox)] + StringTable.Decode(16374) + existingTables[GetComboBoxSelectedIndex(oldUDADatecomboBox)] + StringTable.Decode(61487) + udaStringOld + StringTable.Decode(9904);

            try
            {
                SQLiteDataReader sqlReader;
                if (changedCheckBox.Checked)
                {
                    sqlReader = ps1.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        // As in LoadUdaDateChanges, ids come from column 0 and are added only when
                        // not already present in the list.
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.ChangedRebarIds.Contains(r)) MainForm.PartIdRegistry.ChangedRebarIds.Add(r);
                    }
                    sqlReader.Close();
                    sqlReader = pt1.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.OtherRebarIds.Contains(r)) MainForm.PartIdRegistry.OtherRebarIds.Add(r);
                    }
                    sqlReader.Close();
                }
                if (newCheckBox.Checked)
                {
                    sqlReader = ps2.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.NewRebarIds.Contains(r)) MainForm.PartIdRegistry.NewRebarIds.Add(r);
                    }
                    sqlReader.Close();
                }
                if (deletedCheckBox.Checked)
                {
                    sqlReader = ps3.ExecuteReader();
                    while (sqlReader.Read())
                    {
                        int r = int.Parse(sqlReader[0].ToString());
                        if (!MainForm.PartIdRegistry.DeletedRebarIds.Contains(r)) MainForm.PartIdRegistry.DeletedRebarIds.Add(r);
                    }
                    sqlReader.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            dbConnection.Close();
        }

    }
}
