using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Model;

namespace GarbeTia
{
   partial class MainForm
   {
      /// <summary>
      /// Background-worker entry point for the reinforcement revision report. It checks for
      /// cancellation between every step, and any early return leaves the status text where it was
      /// and writes no file.
      /// </summary>
      private void RunNewRevisionReport(object sender, DoWorkEventArgs e)
      {
         if (CheckCancellation(e))
         {
            return;
         }
         SetTabPagesEnabled(6, false);
         SetControlEnabled(aboutShowCheckBox, false);
         SetControlEnabled(aboutAutoCheckBox, false);
         SetControlEnabled(aboutLogCheckBox, false);
         SetControlEnabled(aboutRunButton, false);
         SetControlEnabled(aboutExportButton, false);
         SetControlText(aboutExportButton, csLocalization.GetText(StringTable.Decode(41485)));
         SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(41516)));
         SetControlEnabled(saveLoad, false);
         SetControlEnabled(actionButton, false);
         // The result collections and the four rebar ID lists are replaced, not cleared, so
         // stamping and export see only IDs gathered by this run.
         changedReinforcements = new ArrayList();
         newReinforcements = new ArrayList();
         deletedReinforcements = new ArrayList();
         try
         {
            PartIdRegistry.ChangedRebarIds = new List<int>();
            PartIdRegistry.NewRebarIds = new List<int>();
            PartIdRegistry.DeletedRebarIds = new List<int>();
            PartIdRegistry.OtherRebarIds = new List<int>();
            if (CheckCancellation(e))
            {
               return;
            }
            // A false result from either loading step ends the run before anything is stamped or
            // exported.
            if (!ProcessReinforcements(e))
            {
               return;
            }
            if (CheckCancellation(e))
            {
               return;
            }
            if (!LoadReinforcementRevisions(e))
            {
               return;
            }
            if (CheckCancellation(e))
            {
               return;
            }
            if (exportCheck.Checked)
            {
               RevisionReporter.StampRebarProperties(model, PartIdRegistry.ChangedRebarIds, PartIdRegistry.NewRebarIds, PartIdRegistry.DeletedRebarIds, PartIdRegistry.OtherRebarIds, aboutNameTextBox.Text);
            }
            if (CheckCancellation(e))
            {
               return;
            }
         }
         catch (Exception ex)
         {
            // Any exception from loading or stamping is shown in full and stops the run before the
            // output path is built.
            MessageBox.Show(ex.ToString());
            return;
         }
         if (CheckCancellation(e))
         {
            return;
         }
         string folder = model.GetInfo().ModelPath;
         string fileName = aboutFileTextBox.Text;
         // listNames is filled in the same order as the list boxes, so the selected index maps
         // straight to its formatted date. Each entry must hold a date, one space, then a time
         // with three colon-separated fields, or the indexing below throws.
         string rightDate = listNames[GetListBoxSelectedIndex(rightListBox)];
         string leftDate = listNames[GetListBoxSelectedIndex(leftListBox)];
         string[] rightParts = rightDate.Split(' ');
         string[] leftParts = leftDate.Split(' ');
         string[] rightTime = rightParts[1].Split(':');
         string[] leftTime = leftParts[1].Split(':');
         string[] pathParts = fileName.Split('\\');
         // The name keeps its extension only when it has exactly one dot. For "a.b.c" the split
         // gives three parts, only "a" survives, and the fixed suffix in the else branch is used
         // instead.
         string[] nameParts = pathParts[pathParts.Length - 1].Split('.');
         // The folder is built and created before the file name is rewritten, so it comes from the
         // user's path, not from the dated name.
         folder = EnsureOutputFolder(pathParts, folder, fileName);
         if (nameParts.Length == 2)
         {
            fileName = nameParts[0] + StringTable.Decode(41521) + rightParts[0] + StringTable.Decode(7772) + rightTime[0] + StringTable.Decode(7786) + rightTime[1] + StringTable.Decode(41532) + rightTime[2] + StringTable.Decode(41534) + leftParts[0] + StringTable.Decode(7772) + leftTime[0] + StringTable.Decode(7786) + leftTime[1] + StringTable.Decode(41532) + leftTime[2] + StringTable.Decode(41530) + nameParts[1];
         }
         else
         {
            fileName = nameParts[0] + StringTable.Decode(41521) + rightParts[0] + StringTable.Decode(7772) + rightTime[0] + StringTable.Decode(7786) + rightTime[1] + StringTable.Decode(41532) + rightTime[2] + StringTable.Decode(41534) + leftParts[0] + StringTable.Decode(7772) + leftTime[0] + StringTable.Decode(7786) + leftTime[1] + StringTable.Decode(41532) + leftTime[2] + StringTable.Decode(41669);
         }
         folder = folder + StringTable.Decode(7784) + fileName;
         if (CheckCancellation(e))
         {
            return;
         }
         // This can block on Retry/Cancel dialogs. It creates an empty file when none exists, and
         // a false result means the user cancelled, so nothing is exported.
         bool accessible = CanAccessFile(folder, fileName);
         if (CheckCancellation(e))
         {
            return;
         }
         try
         {
            // Both branches need accessible, so a cancelled access prompt skips every export.
            if (nameParts.Length == 2 & accessible)
            {
               string extension = nameParts[1];
               if (extension == StringTable.Decode(41667))
               {
                  btnExport_Click(folder);
               }
               else if (extension == StringTable.Decode(41679))
               {
                  ExportReport2(folder);
               }
               else
               {
                  // An extension that matches neither known value gets a fixed extension appended,
                  // and the file goes to the same exporter as the first branch.
                  folder += StringTable.Decode(41675);
                  btnExport_Click(folder);
               }
            }
            else if (nameParts.Length != 2 & accessible)
            {
               btnExport_Click(folder);
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.ToString());
            return;
         }
         if (CheckCancellation(e))
         {
            return;
         }
         SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(41680)));
      }

      /// <summary>
      /// Background-worker entry point for the part/assembly comparison. The report lines are built
      /// before the controls are disabled.
      /// </summary>
      private void RunRevisionComparison(object sender, DoWorkEventArgs e)
      {
         List<string> reportLines = BuildSecondaryReportLines(false);
         if (CheckCancellation(e))
         {
            return;
         }
         SetTabPagesEnabled(3, false);
         SetControlEnabled(boltsOptionsGroupBox, false);
         SetControlEnabled(boltsCheckBox, false);
         SetControlEnabled(oldRevisionCheck, false);
         SetControlEnabled(changedBoltsCheckBox, false);
         SetControlEnabled(OpenReportCheckBox, false);
         SetControlEnabled(exportCheck, false);
         SetControlEnabled(boltsRunButton, false);
         SetControlEnabled(boltsOutputTextBox, false);
         SetControlText(boltsExportButton, csLocalization.GetText(StringTable.Decode(41485)));
         SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(41516)));
         SetControlEnabled(saveLoad, false);
         SetControlEnabled(actionButton, false);
         // The ID lists are replaced, not cleared, so stamping and export see only this run.
         boltsIdParts = new List<int>();
         try
         {
            PartIdRegistry.ChangedIds = new List<int>();
            PartIdRegistry.NewIds = new List<int>();
            PartIdRegistry.DeletedIds = new List<int>();
            PartIdRegistry.OtherIds = new List<int>();
            PartIdRegistry.ChangedAssemblyIds = new List<int>();
            PartIdRegistry.NewAssemblyIds = new List<int>();
            PartIdRegistry.DeletedAssemblyIds = new List<int>();
            PartIdRegistry.OtherAssemblyIds = new List<int>();
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(63263)));
            if (CheckCancellation(e))
            {
               return;
            }
            if (!CollectBoltIds(e))
            {
               return;
            }
            if (CheckCancellation(e))
            {
               return;
            }
            if (!ValidateSelection(e))
            {
               return;
            }
            if (CheckCancellation(e))
            {
               return;
            }
            // The assembly lists are filled only after both collection steps succeed, so they
            // always mirror the part lists of this run. ExportSelectedObjects mode 2 relies on
            // them.
            PartIdRegistry.ChangedAssemblyIds.AddRange(PartIdRegistry.ChangedIds);
            PartIdRegistry.NewAssemblyIds.AddRange(PartIdRegistry.NewIds);
            PartIdRegistry.DeletedAssemblyIds.AddRange(PartIdRegistry.DeletedIds);
            PartIdRegistry.OtherAssemblyIds.AddRange(PartIdRegistry.OtherIds);
            if (exportCheck.Checked)
            {
               RevisionReporter.StampAssemblyGroups(model, PartIdRegistry.ChangedIds, PartIdRegistry.NewIds, PartIdRegistry.DeletedIds, reinforcementTextBox.Text);
               SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(63290)));
            }
            if (CheckCancellation(e))
            {
               return;
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.ToString());
            return;
         }
         SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(63441)));
         // pendingRows is created only when missing, so rows from earlier runs are kept.
         if (pendingRows == null)
         {
            pendingRows = new ArrayList();
         }
         string folder = model.GetInfo().ModelPath;
         string fileName = boltsOutputTextBox.Text;
         string rightDate = listNames[GetListBoxSelectedIndex(rightListBox)];
         string leftDate = listNames[GetListBoxSelectedIndex(leftListBox)];
         string[] rightParts = rightDate.Split(' ');
         string[] leftParts = leftDate.Split(' ');
         string[] rightTime = rightParts[1].Split(':');
         string[] leftTime = leftParts[1].Split(':');
         string[] pathParts = fileName.Split('\\');
         string[] nameParts = pathParts[pathParts.Length - 1].Split('.');
         folder = EnsureOutputFolder(pathParts, folder, fileName);
         if (nameParts.Length == 2)
         {
            fileName = nameParts[0] + StringTable.Decode(41521) + rightParts[0] + StringTable.Decode(7772) + rightTime[0] + StringTable.Decode(7786) + rightTime[1] + StringTable.Decode(41532) + rightTime[2] + StringTable.Decode(41534) + leftParts[0] + StringTable.Decode(7772) + leftTime[0] + StringTable.Decode(7786) + leftTime[1] + StringTable.Decode(41532) + leftTime[2] + StringTable.Decode(41530) + nameParts[1];
         }
         else
         {
            fileName = nameParts[0] + StringTable.Decode(41521) + rightParts[0] + StringTable.Decode(7772) + rightTime[0] + StringTable.Decode(7786) + rightTime[1] + StringTable.Decode(41532) + rightTime[2] + StringTable.Decode(41534) + leftParts[0] + StringTable.Decode(7772) + leftTime[0] + StringTable.Decode(7786) + leftTime[1] + StringTable.Decode(41532) + leftTime[2] + StringTable.Decode(41669);
         }
         folder = folder + StringTable.Decode(7784) + fileName;
         if (CheckCancellation(e))
         {
            return;
         }
         bool accessible = CanAccessFile(folder, fileName);
         // With boltsCheckBox checked, a report generator runs even when the file is not
         // accessible, and accessible is passed on to it. Without it, nothing is written unless
         // the file could be opened.
         if (boltsCheckBox.Checked)
         {
            if (nameParts.Length == 2)
            {
               string extension = nameParts[1];
               if (CheckCancellation(e))
               {
                  return;
               }
               if (extension == StringTable.Decode(41667))
               {
                  GenerateReport2(folder, fileName, accessible, reportLines);
               }
               else if (extension == StringTable.Decode(41679))
               {
                  GenerateReport(folder, fileName, accessible, reportLines);
               }
               else
               {
                  folder += StringTable.Decode(41675);
                  GenerateReport2(folder, fileName, accessible, reportLines);
               }
            }
            else if (nameParts.Length != 2)
            {
               if (CheckCancellation(e))
               {
                  return;
               }
               // Here the fixed extension is appended to fileName, and folder, which already ends
               // in the dated name, is passed unchanged.
               fileName += StringTable.Decode(41675);
               GenerateReport2(folder, fileName, accessible, reportLines);
            }
         }
         else if (accessible)
         {
            if (CheckCancellation(e))
            {
               return;
            }
            if (nameParts.Length == 2)
            {
               string extension = nameParts[1];
               if (extension == StringTable.Decode(41667))
               {
                  ExportToExcel(folder, fileName, reportLines);
               }
               else if (extension == StringTable.Decode(41679))
               {
                  ExportRevisionReport(folder, fileName, reportLines);
               }
               else
               {
                  folder += StringTable.Decode(41675);
                  ExportToExcel(folder, fileName, reportLines);
               }
            }
            else if (nameParts.Length != 2)
            {
               if (CheckCancellation(e))
               {
                  return;
               }
               fileName += StringTable.Decode(41675);
               ExportToExcel(folder, fileName, reportLines);
            }
         }
         if (CheckCancellation(e))
         {
            return;
         }
         SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(41680)));
         if (CheckCancellation(e))
         {
            return;
         }
         // The revision file is exported only when changedBoltsCheckBox is checked and
         // boltsCheckBox is not.
         bool exportFile = changedBoltsCheckBox.Checked ? !boltsCheckBox.Checked : false;
         if (exportFile & accessible)
         {
            ExportRevisionFile();
         }
         // This value is set only when every step ran without cancellation or an early return.
         e.Result = 123;
      }

      /// <summary>
      /// Requires dbConnection to be open. The shared sqlCommand field is replaced on every call.
      /// </summary>
      private void ExecuteSql(string sql)
      {
         sqlCommand = dbConnection.CreateCommand();
         sqlCommand.CommandText = sql;
         sqlCommand.ExecuteNonQuery();
         sqlCommand.Dispose();
      }

      /// <summary>
      /// source and condition are inserted into the SQL text verbatim. Each row's first column must
      /// parse as an int, so a null or non-numeric value throws. The connection must already be
      /// open.
      /// </summary>
      private void LoadIdsFromQuery(ref List<int> ids, string source, string condition)
      {
         SQLiteDataReader reader = new SQLiteCommand()
         {
            Connection = dbConnection,
            CommandText = StringTable.Decode(63477) + source + StringTable.Decode(63405) + condition
         }.ExecuteReader();
         while (reader.Read())
         {
            ids.Add(int.Parse(reader[0].ToString()));
         }
         reader.Close();
      }

      /// <summary>
      /// Opens and closes its own connection. With a row, revision becomes the first column plus
      /// one. With no row, the caller's value is kept. Any query failure, such as a missing table
      /// or a null value, resets it to 1.
      /// </summary>
      private void NextRevisionNumber(ref int revision)
      {
         CreateConnection();
         dbConnection.Open();
         SQLiteCommand command = new SQLiteCommand();
         command.Connection = dbConnection;
         command.CommandText = StringTable.Decode(63417);
         try
         {
            SQLiteDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
               revision = reader.GetInt32(0);
               revision = revision + 1;
            }
            reader.Close();
         }
         catch
         {
            revision = 1;
         }
         try
         {
            // Runs after the read, on the same open connection, and its errors are ignored so the
            // connection is still closed.
            TryInitialize();
         }
         catch
         {
         }
         dbConnection.Close();
      }

      /// <summary>
      /// names and counts are parallel, indexed first by the position of section in sections and
      /// then by the position of the name. counts[i][j] is how often names[i][j] was seen.
      /// </summary>
      private void AccumulateNameCounts(ref List<List<string>> names, List<string> sections, string name, string section, ref List<List<int>> counts)
      {
         NameMatcher matcher = new NameMatcher();
         matcher.Value = section;
         matcher.AlternateValue = name;
         int index = sections.FindIndex(new Predicate<string>(matcher.Matches));
         if (index >= sections.Count)
         {
            return;
         }
         // A section seen for the first time is appended at the end. This lines up with its index
         // only when sections are first met in list order.
         if (names.Count < index + 1)
         {
            List<string> newNames = new List<string>();
            newNames.Add(matcher.AlternateValue);
            names.Add(newNames);
            List<int> newCounts = new List<int>();
            newCounts.Add(1);
            counts.Add(newCounts);
            return;
         }
         List<string> sectionNames = names[index];
         if (sectionNames.Contains(matcher.AlternateValue))
         {
            // The position found here indexes counts as well, so both inner lists must stay the
            // same length.
            int position = sectionNames.FindIndex(new Predicate<string>(matcher.MatchesAlternate));
            List<int> existingCounts = counts[index];
            int count = existingCounts[position];
            count++;
            existingCounts[position] = count;
            return;
         }
         sectionNames.Add(matcher.AlternateValue);
         names[index] = sectionNames;
         List<int> sectionCounts = counts[index];
         sectionCounts.Add(1);
         counts[index] = sectionCounts;
      }

      /// <summary>
      /// groupedIds[section][name] collects the IDs that share a section and a name. Its layout
      /// follows sectionNames, which must already hold the name lists for each section.
      /// </summary>
      private void AccumulateNestedCounts(ref List<List<List<int>>> groupedIds, string name, int id, List<string> sections, string section, List<List<string>> sectionNames)
      {
         PairMatcher matcher = new PairMatcher();
         matcher.Value = section;
         matcher.AlternateValue = name;
         int sectionIndex = sections.FindIndex(new Predicate<string>(matcher.Matches));
         if (sectionIndex > sections.Count || sections.Count < sectionIndex + 1)
         {
            return;
         }
         List<string> names = sectionNames[sectionIndex];
         int nameIndex = names.FindIndex(new Predicate<string>(matcher.MatchesAlternate));
         // A name not yet in sectionNames starts a new group at the end of groupedIds, not at
         // sectionIndex.
         if (nameIndex < 0)
         {
            List<List<int>> addedGroup = new List<List<int>>();
            List<int> addedIds = new List<int>();
            addedIds.Add(id);
            addedGroup.Add(addedIds);
            groupedIds.Add(addedGroup);
            return;
         }
         if (groupedIds.Count >= sectionIndex + 1)
         {
            List<List<int>> group = groupedIds[sectionIndex];
            if (group.Count >= nameIndex + 1)
            {
               List<int> ids = group[nameIndex];
               ids.Add(id);
               group[nameIndex] = ids;
               groupedIds[sectionIndex] = group;
               return;
            }
            List<int> newIds = new List<int>();
            newIds.Add(id);
            group.Add(newIds);
            groupedIds[sectionIndex] = group;
            return;
         }
         List<List<int>> newGroup = new List<List<int>>();
         List<int> firstIds = new List<int>();
         firstIds.Add(id);
         newGroup.Add(firstIds);
         groupedIds.Add(newGroup);
      }

      private void LoadRevisionDates()
      {
         // listNames and all five selectors are rebuilt together, so an index in any of them
         // refers to the same revision row.
         listNames = new List<string>();
         CreateConnection();
         dbConnection.Open();
         SQLiteCommand command = new SQLiteCommand();
         TryInitialize();
         command.Connection = dbConnection;
         command.CommandText = StringTable.Decode(59507);
         ClearListItems(rightListBox);
         ClearListItems(leftListBox);
         ClearComboItems(dateComboBox);
         ClearComboItems(oldUDADatecomboBox);
         ClearComboItems(newUDADatecomboBox);
         try
         {
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
               // This format must yield a date, a space and a colon-separated time with three
               // fields, because both report workers split it that way.
               string date = ((DateTime)reader[StringTable.Decode(59420)]).ToString(StringTable.Decode(59431));
               listNames.Add(date);
               AddListItem(rightListBox, reader[StringTable.Decode(59420)].ToString());
               AddListItem(leftListBox, reader[StringTable.Decode(59420)].ToString());
               AddComboItem(dateComboBox, reader[StringTable.Decode(59420)].ToString());
               AddComboItem(oldUDADatecomboBox, reader[StringTable.Decode(59420)].ToString());
               AddComboItem(newUDADatecomboBox, reader[StringTable.Decode(59420)].ToString());
            }
            reader.Close();
         }
         catch (Exception ex)
         {
            // A read error is shown, but the connection is still closed and the rows read so far
            // are kept.
            MessageBox.Show(ex.ToString());
         }
         dbConnection.Close();
         try
         {
            if (listNames.Count > 0)
            {
               SetComboBoxSelectedIndex(dateComboBox, listNames.Count - 1);
            }
            else
            {
               SetControlText(dateComboBox, string.Empty);
            }
            // With two or more revisions, the second-to-last row is preselected on the right and
            // old side and the last row on the left and new side. With one revision, both sides
            // show the same row.
            if (listNames.Count >= 2)
            {
               SetListBoxSelectedIndex(rightListBox, listNames.Count - 2);
               SetListBoxSelectedIndex(leftListBox, listNames.Count - 1);
               SetComboBoxSelectedIndex(oldUDADatecomboBox, listNames.Count - 2);
               SetComboBoxSelectedIndex(newUDADatecomboBox, listNames.Count - 1);
            }
            else if (listNames.Count == 1)
            {
               SetListBoxSelectedIndex(rightListBox, listNames.Count - 1);
               SetListBoxSelectedIndex(leftListBox, listNames.Count - 1);
               SetComboBoxSelectedIndex(oldUDADatecomboBox, listNames.Count - 1);
               SetComboBoxSelectedIndex(newUDADatecomboBox, listNames.Count - 1);
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Chooses the loader by boltsCheckBox and returns its success flag. A false result stops the
      /// caller.
      /// </summary>
      private bool ValidateSelection(DoWorkEventArgs e)
      {
         if (boltsCheckBox.Checked)
         {
            return RunBackgroundLoad(e);
         }
         return RunReport(e);
      }

      /// <summary>
      /// Loops until the file opens for read/write or the user picks anything other than Retry.
      /// Only IOException is caught, so other errors such as access denied go to the caller.
      /// OpenOrCreate leaves an empty file behind when none existed.
      /// </summary>
      private bool CanAccessFile(string path, string fileName)
      {
         FileStream stream = null;
         bool accessible = true;
         while (true)
         {
            try
            {
               stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
               accessible = true;
               break;
            }
            catch (IOException)
            {
               accessible = false;
               if (MessageBox.Show(csLocalization.GetText(StringTable.Decode(59443)) + StringTable.Decode(4639) + fileName,
                      csLocalization.GetText(StringTable.Decode(59587)), MessageBoxButtons.RetryCancel,
                      MessageBoxIcon.Exclamation) != DialogResult.Retry)
               {
                  stream = null;
                  break;
               }
            }
         }
         if (stream != null)
         {
            stream.Close();
         }
         return accessible;
      }

      /// <summary>
      /// Modes 0 to 5 select which ID set is stamped, and any other value does nothing. Mode 0
      /// passes its lists without a null check. The other modes show a message when any of their
      /// four lists has not been created yet.
      /// </summary>
      private void ExportSelectedObjects(int mode)
      {
         switch (mode)
         {
            case 0:
               RevisionReporter.StampPartProperties(model, PartIdRegistry.ChangedIds, PartIdRegistry.NewIds, PartIdRegistry.DeletedIds, PartIdRegistry.OtherIds, reportTextBox.Text);
               break;
            case 1:
               if (PartIdRegistry.ChangedPartIds != null && PartIdRegistry.NewPartIds != null && PartIdRegistry.DeletedPartIds != null && PartIdRegistry.OtherPartIds != null)
               {
                  RevisionReporter.StampPartProperties(model, PartIdRegistry.ChangedPartIds, PartIdRegistry.NewPartIds, PartIdRegistry.DeletedPartIds, PartIdRegistry.OtherPartIds, reportTextBox.Text);
               }
               else
               {
                  MessageBox.Show(csLocalization.GetText(StringTable.Decode(59612)));
               }
               break;
            case 2:
               if (PartIdRegistry.ChangedAssemblyIds != null && PartIdRegistry.NewAssemblyIds != null && PartIdRegistry.DeletedAssemblyIds != null && PartIdRegistry.OtherAssemblyIds != null)
               {
                  RevisionReporter.StampAllAssemblies(model, PartIdRegistry.ChangedAssemblyIds, PartIdRegistry.NewAssemblyIds, PartIdRegistry.DeletedAssemblyIds, PartIdRegistry.OtherAssemblyIds, reinforcementTextBox.Text);
               }
               else
               {
                  MessageBox.Show(csLocalization.GetText(StringTable.Decode(59523)));
               }
               break;
            case 3:
               if (PartIdRegistry.ChangedBoltIds != null && PartIdRegistry.NewBoltIds != null && PartIdRegistry.DeletedBoltIds != null && PartIdRegistry.OtherBoltIds != null)
               {
                  RevisionReporter.StampBoltProperties(model, PartIdRegistry.ChangedBoltIds, PartIdRegistry.NewBoltIds, PartIdRegistry.DeletedBoltIds, PartIdRegistry.OtherBoltIds, aboutNoteTextBox.Text);
               }
               else
               {
                  MessageBox.Show(csLocalization.GetText(StringTable.Decode(59583)));
               }
               break;
            case 4:
               if (PartIdRegistry.ChangedWeldIds != null && PartIdRegistry.NewWeldIds != null && PartIdRegistry.DeletedWeldIds != null && PartIdRegistry.OtherWeldIds != null)
               {
                  RevisionReporter.StampWeldProperties(model, PartIdRegistry.ChangedWeldIds, PartIdRegistry.NewWeldIds, PartIdRegistry.DeletedWeldIds, PartIdRegistry.OtherWeldIds, aboutDateTextBox.Text);
               }
               else
               {
                  MessageBox.Show(csLocalization.GetText(StringTable.Decode(59523)));
               }
               break;
            case 5:
               if (PartIdRegistry.ChangedRebarIds != null && PartIdRegistry.NewRebarIds != null && PartIdRegistry.DeletedRebarIds != null && PartIdRegistry.OtherRebarIds != null)
               {
                  RevisionReporter.StampRebarProperties(model, PartIdRegistry.ChangedRebarIds, PartIdRegistry.NewRebarIds, PartIdRegistry.DeletedRebarIds, PartIdRegistry.OtherRebarIds, aboutNameTextBox.Text);
               }
               else
               {
                  MessageBox.Show(csLocalization.GetText(StringTable.Decode(59523)));
               }
               break;
         }
      }

      /// <summary>
      /// Any exception from the probe query, not only a missing column, runs the second statement,
      /// which is built from the same table and column names.
      /// </summary>
      private void ExecuteQueryLogged(string tableName, string columnName)
      {
         SQLiteCommand command = new SQLiteCommand();
         command.Connection = dbConnection;
         command.CommandText = StringTable.Decode(59758) + columnName + StringTable.Decode(59767) + tableName;
         try
         {
            command.ExecuteReader().Close();
         }
         catch
         {
            ExecuteSql(StringTable.Decode(59775) + tableName + StringTable.Decode(59660) + columnName + StringTable.Decode(59659));
         }
      }

      /// <summary>
      /// header and values are always extended together, so each header entry has a matching value.
      /// User properties are checked first, then report properties as int, string and double.
      /// </summary>
      private void AppendReportProperties(ModelObject modelObject, List<string> properties, string unused, ref string header, ref string values)
      {
         Hashtable userProperties = new Hashtable();
         modelObject.GetAllUserProperties(ref userProperties);
         foreach (string property in properties)
         {
            if (userProperties[property] != null)
            {
               string value = userProperties[property].ToString();
               header = header + StringTable.Decode(59693) + property + StringTable.Decode(1172);
               values = values + StringTable.Decode(59689) + value + StringTable.Decode(5315);
            }
            else
            {
               int intValue = 0;
               string stringValue = string.Empty;
               double doubleValue = 0d;
               modelObject.GetReportProperty(property, ref intValue);
               modelObject.GetReportProperty(property, ref stringValue);
               modelObject.GetReportProperty(property, ref doubleValue);
               // A report property whose value is 0 or an empty string counts as absent, so it is
               // left out of both strings.
               if (intValue != 0)
               {
                  header = header + StringTable.Decode(59693) + property + StringTable.Decode(1172);
                  values = values + StringTable.Decode(59689) + intValue + StringTable.Decode(5315);
               }
               else if (stringValue != string.Empty)
               {
                  header = header + StringTable.Decode(59693) + property + StringTable.Decode(1172);
                  values = values + StringTable.Decode(59689) + stringValue + StringTable.Decode(5315);
               }
               else if (doubleValue != 0d)
               {
                  header = header + StringTable.Decode(59693) + property + StringTable.Decode(1172);
                  values = values + StringTable.Decode(59689) + doubleValue + StringTable.Decode(5315);
               }
            }
         }
      }

      /// <summary>
      /// Prompts at most once per run because confirmed is set after the first question whatever
      /// the answer. Answering No only raises cancelRequested, which the workers pick up at their
      /// next cancellation check.
      /// </summary>
      private void ConfirmNumberingUpdate(ModelObject modelObject, ref bool confirmed)
      {
         bool upToDate = Tekla.Structures.Model.Operations.Operation.IsNumberingUpToDate(modelObject);
         if (upToDate || confirmed)
         {
            return;
         }
         string message = csLocalization.GetText(StringTable.Decode(59701));
         string question = csLocalization.GetText(StringTable.Decode(59856));
         if (MessageBox.Show(message + Environment.NewLine + question, csLocalization.GetText(StringTable.Decode(59900)), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) ==
            DialogResult.No)
         {
            cancelRequested = true;
         }
         confirmed = true;
      }

      private string EnsureOutputFolder(string[] pathParts, string modelPath, string fileName)
      {
         string folder = string.Empty;
         // A name containing this marker is taken as a full path, so the model path is not
         // prepended.
         bool hasMarker = fileName.Contains(StringTable.Decode(19592));
         if (!hasMarker)
         {
            folder = modelPath;
            if (pathParts.Length > 1)
            {
               folder += StringTable.Decode(7784);
            }
         }
         // All pieces except the last are joined, so the file name itself is left out. For "sub",
         // "dir", "r.xlsx" without the marker, the result is modelPath, separator, "sub",
         // separator, "dir". A bare file name gives modelPath alone.
         for (int i = 0; i < pathParts.Length - 1; i++)
         {
            folder += pathParts[i];
            if (i != pathParts.Length - 2)
            {
               folder += StringTable.Decode(7784);
            }
         }
         // The folder is created when missing, so the export and access check later in the workers
         // can open files inside it.
         if (!Directory.Exists(folder))
         {
            Directory.CreateDirectory(folder);
         }
         return folder;
      }

      private void ReloadAllLists(object sender, EventArgs e)
      {
         LoadSettingsLists();
         LoadSecondarySettingsLists();
         RefreshFirstPanel();
         RefreshSecondPanel();
         LoadAttributesFromValue();
      }

      /// <summary>
      /// Does nothing with no selection or on the first item. The moved item stays selected.
      /// </summary>
      private void MoveItemUp(ListBox listBox)
      {
         int index = listBox.SelectedIndex;
         if (index <= 0)
         {
            return;
         }
         object item = listBox.Items[index];
         listBox.Items.RemoveAt(index);
         listBox.Items.Insert(index - 1, item);
         listBox.SelectedIndex = index - 1;
      }

      private void MoveItemDown(ListBox listBox)
      {
         int index = listBox.SelectedIndex;
         int lastIndex = listBox.Items.Count - 1;
         // Does nothing with no selection or on the last item. The moved item stays selected.
         if (index < 0 || index == lastIndex)
         {
            return;
         }
         object item = listBox.Items[index];
         listBox.Items.RemoveAt(index);
         listBox.Items.Insert(index + 1, item);
         listBox.SelectedIndex = index + 1;
      }
   }
}
