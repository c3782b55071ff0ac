/*
 * Handles the bolt report's start button as a toggle. It refuses to start unless both lists have a
 * selection at different indexes. While a worker is running, a click cancels it. Otherwise the
 * click starts a fresh worker.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace GarbeTia
{
    public partial class MainForm
    {
        /// <summary>
        /// Start button of the bolt report (browseButton2): as OnStartClick of the reinforcement
        /// report, with the bolt worker RunRevisionReport and its completion OnReportWorkerCompleted2.
        /// </summary>
        private void OnStartExportClick(object a, System.EventArgs c)
        {
            if (rightListBox.SelectedItem == null || leftListBox.SelectedItem == null || rightListBox.SelectedIndex == leftListBox.SelectedIndex)
            {
                System.Windows.Forms.MessageBox.Show(this, csLocalization.GetText(StringTable.Decode(19872)),
                                                   StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (backgroundWorker != null && backgroundWorker.IsBusy)
            {
                SetControlText(statusLabel2, this.csLocalization.GetText(StringTable.Decode(19852)));
                // CancelAsync only requests a stop; RunRevisionReport has to check
                // CancellationPending before it ends.
                SetControlEnabled(browseButton2, false);
                backgroundWorker.CancelAsync();
            }
            else
            {
                // The marquee must be set on the UI thread, and DoEvents lets it repaint before
                // the worker starts.
                if (saveSessionProgressBar.InvokeRequired)
                    this.Invoke(new MethodInvoker(UpdateProgressMarquee));
                else
                {saveSessionProgressBar.Style = ProgressBarStyle.Marquee; Application.DoEvents();}

                // A new worker is created for each run, so handlers from an earlier run are never
                // attached twice.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(RunRevisionReport);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnReportWorkerCompleted2);
                backgroundWorker.RunWorkerAsync(StringTable.Decode(19859));
            }
        }
    }
}
