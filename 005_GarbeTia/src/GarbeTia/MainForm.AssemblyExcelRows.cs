/*
 * Builds rows of an Excel assembly report from the SQLite table export_data, counts ids of a
 * revision group that fall in its nested groups, lets the user choose an Excel output path, and
 * restores the form after a background report job ends. AppendReportRows first reads one model's
 * assembly columns into revisionInfo, then walks the reported column names in order and writes one
 * cell per shown column, taking values from revisionInfo through a running index or from the
 * counts and id lists of the RevisionGroup. OnReportWorkerCompleted2 re-enables the controls and,
 * on success, hands the bolt change lists to a ReportForm.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using System.Collections.Generic;
using System.Data.SQLite;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region Actions
        /// <summary>
        /// Writes one report row. revisionInfo is appended to and never cleared here, so the cells
        /// read from index 0 of whatever the list holds. assemblyPOSMODIFY receives the id that was
        /// put into the query, and keeps its incoming value when all three id lists are empty.
        /// </summary>
        private void AppendReportRows(ref ExcelSheetWriter writer, AssemblyHeader showVariables, List<string> reportedAssemblies, RevisionGroup progressInfo, string Name, List<int> ticks, ref List<string> revisionInfo, ref int assemblyPOSMODIFY, int assemblyCount, RevisionReportParser views)
        {
            // The command runs on the shared dbConnection, and the model name is bound as the
            // @modelName parameter.
            System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand();
            cmd.Connection = dbConnection;
            cmd.Parameters.AddWithValue("@modelName", Name);

            // The id lists are checked in a fixed priority: HiddenIds, then SummaryIds, then
            // RowIds. Only the first id of the chosen list is appended, after a string decoded
            // from StringTable. Only the SummaryIds branch takes its tick from leftListBox. The
            // other branches use rightListBox.
            if (progressInfo.HiddenIds.Count > 0)
            {
                // The tick at the selected index of rightListBox supplies the UNIQUEID value.
                cmd.CommandText = "SELECT assemblyNUMBER, assemblyPREFIX, assemblyNAME, assemblySTARTNUMBER, assemblyPOS FROM export_data WHERE modelNAME=@modelName AND UNIQUEID=" + ticks[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(10496) + progressInfo.HiddenIds[0];
                assemblyPOSMODIFY = progressInfo.HiddenIds[0];
            }
            else if (progressInfo.SummaryIds.Count > 0)
            {
                cmd.CommandText = "SELECT assemblyNUMBER, assemblyPREFIX, assemblyNAME, assemblySTARTNUMBER, assemblyPOS FROM export_data WHERE modelNAME=@modelName AND UNIQUEID=" + ticks[GetListBoxSelectedIndex(leftListBox)].ToString() + StringTable.Decode(10496) + progressInfo.SummaryIds[0];
                assemblyPOSMODIFY = progressInfo.SummaryIds[0];
            }
            else if (progressInfo.RowIds.Count > 0)
            {
                cmd.CommandText = "SELECT assemblyNUMBER, assemblyPREFIX, assemblyNAME, assemblySTARTNUMBER, assemblyPOS FROM export_data WHERE modelNAME=@modelName AND UNIQUEID=" + ticks[GetListBoxSelectedIndex(rightListBox)].ToString() + StringTable.Decode(10496) + progressInfo.RowIds[0];
                assemblyPOSMODIFY = progressInfo.RowIds[0];
            }
            else
                cmd.CommandText = "SELECT assemblyNUMBER, assemblyPREFIX, assemblyNAME, assemblySTARTNUMBER, assemblyPOS FROM export_data WHERE modelNAME=@modelName AND UNIQUEID=" + ticks[GetListBoxSelectedIndex(rightListBox)].ToString();

            // A failed query is shown in a message box and writing continues with whatever
            // revisionInfo already holds. Later reads of revisionInfo[x] can then go past its end.
            try
            {
                SQLiteDataReader dataRead = cmd.ExecuteReader();
                while (dataRead.Read())
                {

                    // Every column of every returned row is appended in SELECT order, so two
                    // matching rows add ten entries.
                    for (int i = 0; i < dataRead.FieldCount; i++)
                    {
                        revisionInfo.Add(dataRead[i].ToString());
                    }
                }
                dataRead.Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.ToString()); }
            // x is a cursor into revisionInfo. It moves only when a cell consumes a value, so
            // cells take values by position, not by column name. For example, with prefix and name
            // both shown, the prefix cell gets revisionInfo[0] and the name cell gets
            // revisionInfo[1]. If prefix is hidden, the name cell gets revisionInfo[0].
            int x = 0;
            // Cells are written in the order of reportedAssemblies. A name that matches no case
            // and none of the decoded names in default writes no cell.
            for (int i = 0; i < reportedAssemblies.Count; i++)
            {
                switch (reportedAssemblies[i])
                {
                    case "assembly prefix":
                        {
                            if (showVariables.prefix == true)
                            {
                                writer.WriteCell(revisionInfo[x], new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                                x++;
                            }
                            break;
                        }
                    case "assembly name":
                        {
                            if (showVariables.name == true)
                            {
                                writer.WriteCell(revisionInfo[x], new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                                x++;
                            }
                            break;
                        }
                    case "assembly pos number":
                        {
                            if (showVariables.posNumber == true)
                            {
                                writer.WriteCell(revisionInfo[x], new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                                x++;
                            }
                            break;
                        }
                    case "assembly start number":
                        {
                            if (showVariables.startNumber == true)
                            {
                                writer.WriteCell(revisionInfo[x], new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                                x++;
                            }
                            break;
                        }
                    case "assembly loc_position":
                        {
                            if (showVariables.newOrigin == true)
                            {
                                // This cell holds the number of hidden ids and does not advance x.
                                writer.WriteCell(progressInfo.HiddenIds.Count.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                            }
                            break;
                        }
                    case "assembly moved":
                        {
                            if (showVariables.moved == true)
                            {
                                // Writes an empty bordered text cell. Like the loc_position and
                                // count cells, it leaves x unchanged.
                                writer.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                            }
                            break;
                        }
                    case "amenment changed":
                        {
                            if (showVariables.changed == true)
                            {
                                writer.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                            }
                            break;
                        }
                    case "weld changed":
                        {
                            if (showVariables.weldChanged == true)
                            {
                                writer.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                            }
                            break;
                        }
                    case "bolt changed":
                        {
                            if (showVariables.boltChanged == true)
                            {
                                writer.WriteCell(string.Empty, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                            }
                            break;
                        }
                    case "assemblies changed":
                        {
                            if (showVariables.assemblyCount == true)
                            {
                                // assemblyCount comes from the caller and is written as a number,
                                // without reading revisionInfo.
                                writer.WriteCell(assemblyCount.ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                            }
                            break;
                        }
                    case "assembly weight":
                        {
                            // Weight, length and volume have no visibility check. They are always
                            // written and always consume one value, which is formatted with the
                            // unit and decimal setting for that quantity.
                            writer.WriteCell(views.FormatRoundedValue(showVariables.weightUnit, revisionInfo[x].ToString(), showVariables.weightDec), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                            x++;
                            break;
                        }
                    case "assembly length UDA":
                        {
                            writer.WriteCell(views.FormatRoundedValue(showVariables.lengthUnit, revisionInfo[x].ToString(), showVariables.lengthDec), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                            x++;
                            break;

                        }
                    case "assembly volume":
                        {
                            writer.WriteCell(views.FormatRoundedValue(showVariables.volumeUnit, revisionInfo[x].ToString(), showVariables.volumeDec), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                            x++;
                            break;
                        }
                    default:
                        {
                            // Column names here are compared against strings decoded from
                            // StringTable, not against literals.
                            if (reportedAssemblies[i] == StringTable.Decode(18914))
                            {
                                if (showVariables.id == true)
                                {
                                    string idList = string.Empty;
                                    // The sort changes progressInfo.HiddenIds in place, so the
                                    // caller and CountMatchingBolts see the sorted order
                                    // afterwards. For example, ids 7, 3, 5 become "3", "5", "7",
                                    // with the decoded separator only between items.
                                    progressInfo.HiddenIds.Sort();
                                    for (int j = 0; j < progressInfo.HiddenIds.Count; j++)
                                    {
                                        idList = idList + progressInfo.HiddenIds[j];
                                        if (j != progressInfo.HiddenIds.Count - 1)
                                            idList += StringTable.Decode(29524);
                                    }
                                    writer.WriteCell(idList, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                                }
                            }
                            else if (reportedAssemblies[i] == StringTable.Decode(18838))
                            {
                                writer.WriteCell(revisionInfo[x], new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Border });
                                x++;
                            }
                            else if ((showVariables.uda == true && reportedAssemblies[i].ToUpper().StartsWith(StringTable.Decode(19091))) || (showVariables.template == true && reportedAssemblies[i].StartsWith(StringTable.Decode(19104))))
                            {
                                writer.WriteCell(revisionInfo[x], new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Border });
                                x++;
                            }
                            break;
                        }
                }
            }
            // Ends the row once every reported column has been handled, so each call produces
            // exactly one row.
            writer.NextRow();
        }

        /// <summary>
        /// Counts the entries of HiddenIds that appear in at least one list of NestedGroups and in
        /// neither RowIds nor SectionIds. For example, HiddenIds {1,2,3}, NestedGroups [[1,2]] and
        /// RowIds {2} give 1: the id 2 is in RowIds and the id 3 is in no nested list. A duplicated
        /// id is counted once per occurrence.
        /// </summary>
        private int CountMatchingBolts(RevisionGroup progressInfo)
        {
            int result = 0;

            for (int i = 0; i < progressInfo.HiddenIds.Count; i++)
            {
                int temp = progressInfo.HiddenIds[i];
                bool posFound = false;

                // The search stops at the first nested list that contains the id.
                foreach (List<int> keysList in progressInfo.NestedGroups)
                {
                    if (keysList.Contains(temp))
                    {
                        posFound = true;
                        break;
                    }
                }

                // The single & evaluates both operands, but on bools the result is the same as
                // with &&.
                if ((!progressInfo.RowIds.Contains(temp) && !progressInfo.SectionIds.Contains(temp)) & posFound)
                    result = result + 1;

            }

            return result;
        }

        /// <summary>
        /// Opens a save dialog in the model folder and copies the chosen path into the text box.
        /// The dialog result is not checked, so the text box takes whatever FileName holds when the
        /// dialog closes.
        /// </summary>
        private void OnBrowseClicked(object sender, EventArgs e)
        {
            SaveFileDialog browse = new SaveFileDialog();
            string tempPath = model.GetInfo().ModelPath;

            browse.InitialDirectory = tempPath;
            browse.Filter = "Excel Files|*.xls;*.xlsx;";
            browse.FilterIndex = 1;

            // The modal dialog blocks until the user closes it, so FileName is read afterwards.
            browse.ShowDialog();

            filePathTextBox.Text = browse.FileName;
            filePathTextBox.Select();
        }

        /// <summary>
        /// Runs when the report worker finishes, whether it completed, failed or was cancelled. It
        /// restores the controls before looking at the outcome.
        /// </summary>
        private void OnReportWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
            int success = 4;
            bool fails = true;

            // The values 4 and true are passed on unchanged to SetTabPagesEnabled.
            SetTabPagesEnabled(success, fails);

            //Set all UI elements to enabled
            SetControlEnabled(this.optionsGroupBox2, true);
            SetControlEnabled(this.includeBoltsCheckBox2, true);
            SetControlEnabled(this.includeWeldsCheckBox2, true);
            SetControlEnabled(this.includeDeletedCheckBox, true);
            SetControlEnabled(this.browseButton, true);
            SetControlEnabled(this.filePathTextBox, true);
            // Restores the localized caption of browseButton2 and of the status label.
            SetControlText(this.browseButton2, this.csLocalization.GetText("findButtonText"));
            SetControlEnabled(this.browseButton2, true);
            SetControlText(this.statusLabel2, this.csLocalization.GetText("selectModelLabelText"));
            SetControlEnabled(this.saveLoad, true);
            SetControlEnabled(this.actionButton, true);

            // The progress bar style is changed through Invoke when the handler runs off the
            // control's thread. DoEvents then lets pending window messages run so the change is
            // drawn.
            if (this.saveSessionProgressBar.InvokeRequired)
                Invoke((MethodInvoker)delegate { this.saveSessionProgressBar.Style = ProgressBarStyle.Continuous; Application.DoEvents(); });
            else
            {
                this.saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                Application.DoEvents();
            }

            // Cancelled is checked before Error, and the report is built only when neither is set.
            if (e.Cancelled == true)
            {
                Console.WriteLine("Canceled!");
            }
            else if (e.Error != null)
            {
                Console.WriteLine("Error: " + e.Error.ToString());
            }
            else
            {
                Console.WriteLine("Done!" + e.Result);
                // The selection strings are built once and passed to every BuildBoltReport call
                // below.
                List<string> dropStringList = BuildSelectionStrings(true, false);
                // With bolts included, a visible report form is refreshed and a hidden one is
                // replaced by a new form. Without bolts, only a form that is already visible is
                // refreshed, and otherwise nothing is shown.
                if (includeBoltsCheckBox2.Checked)
                {
                    if (reportForm.Visible)
                    {
                        reportForm.BuildBoltReport(changedBolts, newBolts, deletedBolts, model, dropStringList);
                    }
                    else
                    {
                        // The new form receives the model, this form's TopMost setting, a
                        // localized title, this form and the shared database connection. It is
                        // shown owned by the Tekla Structures main window before the report is
                        // built.
                        reportForm = new ReportForm(model, TopMost, csLocalization.GetText("sessionSaveFormText"), this, dbConnection);
                        reportForm.Show(TeklaStructures.MainWindow);
                        reportForm.BuildBoltReport(changedBolts, newBolts, deletedBolts, model, dropStringList);
                    }
                }
                else
                {
                    if (reportForm.Visible)
                        reportForm.BuildBoltReport(changedBolts, newBolts, deletedBolts, model, dropStringList);

                }
            }
        }
        #endregion
    }
}
