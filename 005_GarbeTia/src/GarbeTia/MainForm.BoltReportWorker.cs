/*
 * Runs the bolt revision report in the background for the main form and restores the form when the
 * work ends. RunRevisionReport has the BackgroundWorker DoWork signature. It locks the inputs and
 * resets the bolt result lists, then compares bolts and, if chosen, stamps their properties. After
 * that it builds a timestamped output file name from the two selected revision sessions and
 * exports a txt or csv report. Cancellation is checked between the steps. OnReportWorkCompleted
 * unlocks the controls and resets the progress bar, then opens or refreshes the report viewer
 * unless the run was cancelled or failed. BrowseSavePath picks a save path through a file dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Dialog;

using Tekla.Structures.Model;

using pelnovel;


namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Each time CheckCancellation returns true, the handler returns at once, and steps after
        /// that point do not run for this pass.
        /// </summary>
        private void RunRevisionReport(object sender, DoWorkEventArgs e)
        {
            // The selection strings are built before any other work because ParseBoltHeader uses
            // them much later to fill the bolt header.
            List<string> list = BuildSelectionStrings(true, false);

            if (CheckCancellation(e))
            {
                return;
            }

            // Inputs are locked before the comparison starts, so the user cannot change the
            // selection or output path while the worker reads them.
            SetTabPagesEnabled(4, false);
            SetControlEnabled(optionsGroupBox2, false);

            SetControlEnabled(includeBoltsCheckBox2, false);
            SetControlEnabled(includeWeldsCheckBox2, false);
            SetControlEnabled(includeDeletedCheckBox, false);
            SetControlEnabled(browseButton, false);
            SetControlEnabled(filePathTextBox, false);
            SetControlText(browseButton2, csLocalization.GetText("Saving.."));

            SetControlText(statusLabel2, csLocalization.GetText("Please Be Patient......"));
            SetControlEnabled(saveLoad, false);
            SetControlEnabled(actionButton, false);

            // Fresh lists on every run keep results from an earlier report from mixing into this
            // one.
            changedBolts = new ArrayList();

            newBolts = new ArrayList();

            deletedBolts = new ArrayList();

            try
            {
                // All four registry id lists are replaced before CompareBolts, and
                // StampBoltProperties later reads the same four lists.
                PartIdRegistry.ChangedBoltIds = new List<Int32>();
                PartIdRegistry.NewBoltIds = new List<Int32>();

                PartIdRegistry.DeletedBoltIds = new List<Int32>();
                PartIdRegistry.OtherBoltIds = new List<Int32>();


                if (CheckCancellation(e))
                {
                    return;
                }

                // A false result from CompareBolts ends the run before any stamping, naming or
                // export.
                if (!CompareBolts(e))
                {
                    return;
                }

                if (CheckCancellation(e))
                {
                    return;
                }

                if (this.exportCheck.Checked)
                {
                    // Bolt properties are stamped only when exportCheck is ticked, and the note
                    // from aboutNoteTextBox is passed along.
                    RevisionReporter.StampBoltProperties(model, PartIdRegistry.ChangedBoltIds, PartIdRegistry.NewBoltIds, PartIdRegistry.DeletedBoltIds, PartIdRegistry.OtherBoltIds, this.aboutNoteTextBox.Text);
                }
                if (CheckCancellation(e))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure while comparing or stamping is shown and ends the run here, so no
                // report is built from partial results.
                MessageBox.Show(ex.ToString());
                return;
            }
            if (CheckCancellation(e))
            {
                return;
            }

            // reportPath starts as the model folder, and EnsureOutputFolder may replace it based
            // on the parts of the chosen output path.
            string reportPath = this.model.GetInfo().ModelPath;

            string outputFileName = this.filePathTextBox.Text;
            // Each session name must hold a date and a time separated by a space, and the time
            // must have two colons. Otherwise the indexing below throws outside the try block, and
            // the exception leaves the handler.
            string selectedNewestRevision = this.listNames[GetListBoxSelectedIndex(this.rightListBox)];
            string selectedOldestRevision = this.listNames[GetListBoxSelectedIndex(this.leftListBox)];
            string[] newestRevisionDateArray = selectedNewestRevision.Split(new [] { ' ' });
            string[] oldestRevisionDateArray = selectedOldestRevision.Split(new [] { ' ' });
            string[] newestRevisionDateArray2 = newestRevisionDateArray[1].Split(new [] { ':' });
            string[] oldestRevisionDateArray2 = oldestRevisionDateArray[1].Split(new [] { ':' });

            // The last backslash segment is the bare file name. Splitting it on dots gives a name
            // and an extension only when it holds exactly one dot.
            string[] outputFileNamePathArray = outputFileName.Split(new Char[] { '\\' });

            string[] outputFileNameArray = outputFileNamePathArray[outputFileNamePathArray.Length - 1].Split(new Char[] { '.' });

            reportPath = EnsureOutputFolder(outputFileNamePathArray, reportPath, outputFileName);
            if (outputFileNameArray.Length == 2)
            {
                // Example: "report.csv" with sessions "2020-01-02 10:11:12" and "2019-12-01
                // 08:09:10" becomes "report (2020-01-02 10-11-12 - 2019-12-01 08-09-10).csv",
                // newest first.
                outputFileName = string.Concat(outputFileNameArray[0], " (", newestRevisionDateArray[0], " ", newestRevisionDateArray2[0], "-", newestRevisionDateArray2[1], "-", newestRevisionDateArray2[2], " - ", oldestRevisionDateArray[0], " ", oldestRevisionDateArray2[0], "-", oldestRevisionDateArray2[1], "-", oldestRevisionDateArray2[2], ").", outputFileNameArray[1]);
            }
            else
            {
                // Without a single dot, no extension is kept. For example, "report" becomes
                // "report (date time - date time)", and "a.b.csv" keeps only "a".
                outputFileName = string.Concat(outputFileNameArray[0], " (", newestRevisionDateArray[0], " ", newestRevisionDateArray2[0], "-", newestRevisionDateArray2[1], "-", newestRevisionDateArray2[2], " - ", oldestRevisionDateArray[0], " ", oldestRevisionDateArray2[0], "-", oldestRevisionDateArray2[1], "-", oldestRevisionDateArray2[2], ")");
            }
            // The folder and the new file name are joined with a backslash.
            reportPath += "\\";
            reportPath += outputFileName;



            if (CheckCancellation(e))
            {
                return;
            }



            // The CanAccessFile result decides whether anything is exported. When it is false, the
            // run still continues to the end without writing a report.
            bool flag = CanAccessFile(reportPath, outputFileName);

            this.attributeNames2 = new List<string>();
            // The same attributeNames2 list is passed by ref to both the BoltHeader constructor
            // and ParseBoltHeader, so they share one list of attribute names.
            this.boltHeader = new BoltHeader(ref this.attributeNames2);

            RevisionReportParser reportParser = new RevisionReportParser(this);

            reportParser.ParseBoltHeader(
                ref this.boltHeader,
                ref this.attributeNames2,
                list
            );

            if (outputFileNameArray.Length == 2 && flag)
            {

                // The extension check is case-sensitive, so "CSV" or "TXT" falls to the last
                // branch.
                string text = outputFileNameArray[1];

                if (text == "txt")
                {
                    ExportReport(reportPath, outputFileName, this.attributeNames2, this.boltHeader);
                }
                else if (text == "csv")
                {
                    ExportCsvReport(reportPath, outputFileName, this.attributeNames2, this.boltHeader);
                }
                else
                {
                    // For any other extension, "_txt" is added after the full name, e.g. "report
                    // (...).xls" becomes "report (...).xls_txt", and plain text is written.
                    reportPath += "_txt";
                    ExportReport(reportPath, outputFileName, this.attributeNames2, this.boltHeader);
                }
            }
            else if (flag)
            {
                // A name without a single extension is exported as plain text.
                ExportReport(reportPath, outputFileName, this.attributeNames2, this.boltHeader);
            }

            if (CheckCancellation(e))
            {
                return;
            }

            SetControlText(statusLabel2, csLocalization.GetText("Preparing Data For Sophisticated Report"));
        }

        /// <summary>
        /// Opens a save dialog in the model folder with the txt filter preselected and writes the
        /// chosen file name into modelPathTextBox.
        /// </summary>
        private void BrowseSavePath(object sender, EventArgs e)
        {

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            string modelPath = this.model.GetInfo().ModelPath;
            saveFileDialog.InitialDirectory = modelPath;
            saveFileDialog.Filter = "Txt files (*.txt)|*.txt|CSV files (*.csv)|*.csv|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.ShowDialog();
            this.modelPathTextBox.Text = saveFileDialog.FileName;

            this.modelPathTextBox.Select();
        }



        /// <summary>
        /// Controls and the progress bar are restored before the outcome is checked, so the form is
        /// usable again even after a cancel or an error.
        /// </summary>
        private void OnReportWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetTabPagesEnabled(5, true);
            SetControlEnabled(optionsGroup, true);
            SetControlEnabled(includeChangesCheckBox, true);

            SetControlEnabled(includeNewCheckBox, true);
            SetControlEnabled(clearOnStartCheck, true);
            SetControlEnabled(openButton, true);
            SetControlEnabled(modelPathTextBox, true);
            SetControlText(actionButton2, csLocalization.GetText("Browse..."));
            SetControlEnabled(actionButton2, true);
            SetControlText(statusLabel2, csLocalization.GetText("Save Progress..."));
            SetControlEnabled(saveLoad, true);
            SetControlEnabled(actionButton, true);
            SetControlEnabled(browseButton2, true);
            // When called off the UI thread, the progress bar change is sent through Invoke to
            // ApplyProgressContinuous. Otherwise it is set directly here.
            if (saveSessionProgressBar.InvokeRequired)
            {
                Invoke(new MethodInvoker(ApplyProgressContinuous));
            }
            else
            {
                saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                Application.DoEvents();
            }
            // A cancelled or failed run is only written to the console, and no viewer is opened or
            // refreshed.
            if (e.Cancelled)
            {
                Console.WriteLine("The operation has been canceled!");
                return;
            }
            if (e.Error != null)
            {
                Console.WriteLine("An occurred error: " + e.Error.ToString());
                return;
            }
            Console.WriteLine("The background process is completed! Result = " + e.Result);
            // A hidden viewer is replaced by a new ReportForm, owned by the Tekla main window and
            // filled with the weld lists. A viewer that is already visible is only refilled.
            // reportForm must already exist for the Visible checks.
            if (this.includeChangesCheckBox.Checked && !this.reportForm.Visible)
            {
                this.reportForm = new ReportForm(this.model, base.TopMost, this.csLocalization.GetText("Sophisticated Report Viewer"), this, this.dbConnection);
                this.reportForm.Show(TeklaStructures.MainWindow);
                this.reportForm.PopulateColumnsAndRows(this.changedWelds, this.newWelds, this.deletedWelds, this.model, this.activeColumns, this.weldHeader);
                return;
            }
            if (this.reportForm.Visible)
            {
                this.reportForm.PopulateColumnsAndRows(this.changedWelds, this.newWelds, this.deletedWelds, this.model, this.activeColumns, this.weldHeader);
            }
        }
    }
}
