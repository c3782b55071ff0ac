/*
 * Runs an installer window that installs, repairs or uninstalls files for the Tekla versions found
 * on the machine, chosen through checkboxes. The constructor uses the saved InstallerData records
 * to decide which action buttons show and which versions start checked. OperationButtonClick then
 * fixes Action, swaps the first page for the progress page and starts the BackgroundWorker. DoWork
 * walks the checked TeklaData entries, calls their Install or Uninstall, updates and saves
 * InstallerData, and adds or removes the Programs and Features entry; RunWorkerCompleted then logs
 * the outcome and sets ExitCode. The progress and message methods move themselves onto the UI
 * thread, and a cancel goes through CancelAsync, the CancelRequested event and a rollback of the
 * interrupted version in DoWork.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ZendaTix
{
    /// <summary>
    /// Implements the form to show during the install process
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
        /// When true, message boxes are never shown, every detected version starts checked, the
        /// window hides and starts the operation as soon as it is shown, and the form closes itself
        /// once the worker completes.
        /// </summary>
        private bool silentMode;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the installer object
        /// </summary>
        public InstallerData Installer { get; private set; }

        /// <summary>
        /// Gets the localization object
        /// </summary>
        public CSLocalization Localization { get; private set; }

        /// <summary>
        /// Gets the TS object
        /// </summary>
        public List<TeklaData> teklaVersionsInstalled { get; private set; }

        /// <summary>
        /// Gets or sets the action for the setup 
        /// </summary>
        public Constants.EAction Action { get; set; }

        /// <summary>
        /// Gets or sets the list of files from the packages that were not installed because existed earlier
        /// </summary>
        public List<string> ErrorFilesAndDirectories { get; set; }

        /// <summary>
        /// Gets or sets the exit code of the application
        /// </summary>
        public int ExitCode { get; private set; }

        /// <summary>Gets boolean value indicating whether we should install Rentalin toolbar.</summary>
        public bool InstallRentalinToolbar => true;

        /// <summary>
        /// Written from both the UI thread and the worker thread in DoWork; MainForm_FormClosing
        /// closes it after any running worker has stopped.
        /// </summary>
        public LogWriter LogWriter { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm(Constants.EAction action, InstallerData installerData, CSLocalization localization, LogWriter logWriter, bool silentMode)
        {
            this.silentMode = silentMode;
            this.Localization = localization;
            this.Installer = installerData;
            LogWriter = logWriter;

            this.InitializeComponent();

            this.Action = action;
            // Starts as failure and only becomes 0 when OperationButtonClick launches a run or
            // RunWorkerCompleted reports success, so closing from the first page, or after the
            // Tekla-running check, leaves 1.
            this.ExitCode = 1;
            this.ErrorFilesAndDirectories = new List<string>();

            // The layout stacks both 377-pixel pages in a 756-high client area; this size is close
            // to one page's height, and the second page is later moved onto the first page's
            // location.
            this.Size = new Size(610, 389);

            repairButton.Enabled = false;
            repairButton.Visible = false;
            // Both branches below overwrite this, so the label's final state follows the
            // InstalledTeklas check.
            lbCsLibraryAlreadyInstalled.Visible = true;
            try
            {
                this.lbWelcomeTsVersion.Text = string.Format("{0} {1}", Localization.GetText("albl_Welcome_TS_Version"), "2020");
                if (silentMode)
                {
                    lbWelcomeTsVersion.Text += " - Silent DEBUG";
                }

                // A saved record with at least one file counts as an existing install, and Repair
                // and Uninstall are offered instead of Install; records whose file lists are all
                // empty still lead to the Install button.
                if (Installer.InstalledTeklas.Any(version => version.Files.Count > 0))
                {
                    repairButton.Enabled = true;
                    repairButton.Visible = true;
                    uninstallButton.Enabled = true;
                    uninstallButton.Visible = true;
                    installButton.Enabled = false;
                    installButton.Visible = false;
                    lbCsLibraryAlreadyInstalled.Visible = true;
                }
                else
                {
                    repairButton.Enabled = false;
                    repairButton.Visible = false;
                    uninstallButton.Enabled = false;
                    uninstallButton.Visible = false;
                    installButton.Enabled = true;
                    installButton.Visible = true;
                    lbCsLibraryAlreadyInstalled.Visible = false;
                }

                // This runs last in the try, so it is skipped when any step above throws, and the
                // catch then arranges for the form to close.
                this.Localization.Localize(this);
            }
            catch (Exception ex)
            {
                string sMessage = string.Empty;
                // The type is compared exactly, so only a plain FileNotFoundException gets its
                // FileName added on a new line; any other exception shows only its Message.
                if (ex.GetType() == typeof(FileNotFoundException))
                {
                    sMessage = string.Format("{0}{1} {2}", ((FileNotFoundException)ex).Message, Environment.NewLine, ((FileNotFoundException)ex).FileName);
                }
                else
                {
                    sMessage = ex.Message;
                }

				// In silent mode the error is not shown, but the form still closes once it is
				// shown.
				if (!silentMode)
				{
					MessageBox.Show(sMessage, MessageBoxIcon.Error.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

                // DialogShown was attached to Shown in InitializeComponent, so it runs first and
                // this handler runs second. If no worker is running, this handler closes the form;
                // if DialogShown has already started one, it requests cancellation instead.
                this.Shown += this.CancelButtonClick;
            }

            // Runs even when the try above failed, so the checkboxes are still filled before the
            // queued close.
            teklaVersionsInstalled = TeklaData.GetInstalTeklaVersions(this);

            // find de TS and set as visible
            for (int i = 0; i < teklaVersionsInstalled.Count; i++)
            {
                // Index i maps to a checkbox name: i = 0 gives "version01CheckBox" and i = 3 gives
                // "version04CheckBox". Only four such checkboxes exist, so a fifth detected
                // version finds no control and gets no checkbox.
                Control[] controls = Controls.Find("version" + (i + 1).ToString("D2") + "CheckBox", true);
                if (controls.Length != 0)
                {
                    if (controls[0] != null && controls[0] is CheckBox)
                    {
                        CheckBox cbx = controls[0] as CheckBox;
                        cbx.Text = teklaVersionsInstalled[i].Version;
                        cbx.Visible = true;
                        // Hooked before Checked is assigned, so the assignment below, when it
                        // changes the state, already reaches UpdateChanged as well as
                        // VersionCheckBoxCheckedChanged.
                        cbx.CheckedChanged += new EventHandler(teklaVersionsInstalled[i].UpdateChanged);

                        // A version starts checked when no install is recorded at all, when a
                        // record's InstallPath equals its FolderInstall, or always in silent mode.
                        // With one record for folder X, only the version installed in X starts
                        // checked.
                        cbx.Checked = (Installer.InstalledTeklas.Count == 0 || Installer.InstalledTeklas.Any(tekla => tekla.InstallPath == teklaVersionsInstalled[i].FolderInstall)) || silentMode;
                    }
                }
            }

            // Centres the group box across the form's width; with a width of 610 and a box width
            // of 273, integer division gives 305 - 136 = 169.
            versionsGroupBox.Location = new Point((Size.Width / 2) - (versionsGroupBox.Size.Width / 2), versionsGroupBox.Location.Y);

            // Called directly because assigning Checked fires no event when the state stays false,
            // which would leave the action buttons out of step with the checkboxes.
            VersionCheckBoxCheckedChanged(this, null);
        }
        #endregion

        /// <summary>
        /// Raised right after CancelAsync, from CancelButtonClick or MainForm_FormClosing, and only
        /// while the worker is busy.
        /// </summary>
        public event EventHandler CancelRequested;

        /// <summary>
        /// Resize the horizontal in the Messages listbox
        /// </summary>
        private void ResizeListBox()
        {
            // Sets the list's horizontal scroll range to the widest message in pixels, measured
            // with the list font; this is skipped in silent mode, where the list is never seen.
            if (!silentMode)
			{
				int maxItemSize = 0;
				foreach (ListBoxItem item in this.lbMessages.Items)
				{
					Graphics g = this.lbMessages.CreateGraphics();
					int itemWidth = (int)g.MeasureString(item.Message, this.lbMessages.Font).Width;
					if (itemWidth > maxItemSize)
					{
						maxItemSize = itemWidth;
					}
				}

				// With HorizontalScrollbar enabled on the list, this extent lets the scrollbar
				// reach the end of the longest line; with no items it becomes 0.
				this.lbMessages.HorizontalExtent = maxItemSize;
			}
        }

        #region Methods Public

        /// <summary>
        /// To the progress bar to max state
        /// </summary>
        public void MaxProgress()
        {
            // When called off the UI thread, the method calls itself again through Invoke, which
            // blocks the caller until the UI thread has run it; the other public progress and
            // message methods follow the same pattern.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => this.MaxProgress()));
            }
            else
            {
                this.progressBar.Value = this.progressBar.Maximum;
                this.progressBarLabelLine1.Text = string.Empty;
            }
        }

        /// <summary>
        /// The report progress.
        /// </summary>
        /// <param name="message1">The message 1.</param>
        /// <param name="message2">The message 2.</param>
        /// <param name="direction">The direction.</param>
        public void ReportProgress(string message1 = "", string message2 = "", bool direction = true)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => this.ReportProgress(message1, message2, direction)));
            }
            else
            {
                if (direction)
                {
                    // Steps the bar one unit up or down and clamps it to its range. With Maximum
                    // 10, a forward call at Value 10 leaves 10 and a backward call at 0 leaves 0;
                    // the labels are updated either way.
                    if (this.progressBar.Value + 1 <= this.progressBar.Maximum)
                    {
                        this.progressBar.Value++;
                    }
                }
                else
                {
                    if (this.progressBar.Value > 0)
                    {
                        this.progressBar.Value--;
                    }
                }

                this.ReportText(message1, message2);
            }
        }

        /// <summary>
        /// To set the progress bar values
        /// </summary>
        /// <param name="max">The value to set</param>
        public void SetProgressBar(int max)
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => this.SetProgressBar(max)));
            }
            else
            {
                // Value goes back to 0 before the new Maximum is set, so each phase starts with an
                // empty bar; ReportProgress then counts its steps against max.
                this.progressBar.Value = 0;
                this.progressBar.Maximum = max;
                this.progressBarLabelLine1.Text = string.Empty;
                this.progressBarLabelLine2.Text = string.Empty;
            }
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message1">The message box text.</param>
        public DialogResult ShowMessageBox(MessageBoxIcon caption, MessageBoxButtons messBoxButtons, string message1, string message2 = "")
        {
            // In silent mode no box is shown and this default is returned, so callers see OK
            // whatever buttons they asked for.
            DialogResult dialogResult = DialogResult.OK;

            // Invoke is called without checking InvokeRequired. From the UI thread it runs the
            // delegate directly; from another thread it blocks until the box closes, so
            // dialogResult is set before the return either way.
            Invoke(new Action(delegate
                {
                    string loc = string.Empty;
                    MessageBoxIcon image = caption;
                    // Only Information, Warning and Error get a localized title; any other icon is
                    // kept as the image and the title stays empty.
                    switch (caption)
                    {
                        case MessageBoxIcon.Information:
                            image = MessageBoxIcon.Information;
                            loc = Localization.GetText("albl_Info");
                            break;
                        case MessageBoxIcon.Warning:
                            image = MessageBoxIcon.Warning;
                            loc = Localization.GetText("albl_Warning");
                            break;
                        case MessageBoxIcon.Error:
                            image = MessageBoxIcon.Error;
                            loc = Localization.GetText("albl_Error");
                            break;
                        default:
                            break;
                    }

                    // message1 is looked up as a localization key and message2 is added as it is
                    // after one space, so a key text "Install to" with "v1" gives "Install to v1";
                    // an empty message2 adds nothing.
                    string message2_aux = message2 != string.Empty ? " " + message2 : string.Empty;
                    string message = Localization.GetText(message1) + message2_aux;

                    if (!silentMode)
                    {
                        dialogResult = MessageBox.Show(this, message, loc, messBoxButtons, image);
                    }
                }));

            return dialogResult;
        }

        /// <summary>
        /// Writes the message.
        /// </summary>
        /// <param name="typeOfMessage">The kind of message to write</param>
        /// <param name="message1">The message to show</param>
        public void WriteMessage(Constants.EMessageType typeOfMessage, string message1, string message2 = "")
        {
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => this.WriteMessage(typeOfMessage, message1, message2)));
            }
            else
            {
                string message2_aux = message2 != string.Empty ? " " + message2 : string.Empty;
                // Every list line starts with a dash and a space; as in ShowMessageBox, only
                // message1 is localized.
                string message = "- " + Localization.GetText(message1) + message2_aux;

                ListBoxItem item = null;
                // The type sets colour and weight: Info is black, Warning dark orange, Error red
                // and VersionData bold black. lbMessages_DrawItem reads these values when it
                // paints each line.
                switch (typeOfMessage)
                {
                    case Constants.EMessageType.Info:
                        item = new ListBoxItem(message, Color.Black, false);
                        break;
                    case Constants.EMessageType.Warning:
                        item = new ListBoxItem(message, Color.DarkOrange, false);
                        break;
                    case Constants.EMessageType.Error:
                        item = new ListBoxItem(message, Color.Red, false);
                        break;
                    case Constants.EMessageType.VersionData:
                        item = new ListBoxItem(message, Color.Black, true);
                        break;
                    default:
                        break;
                }

                this.lbMessages.Items.Add(item);
                // Selecting the newest item keeps the end of the log scrolled into view.
                this.lbMessages.SelectedIndex = this.lbMessages.Items.Count - 1;
            }
        }
        #endregion

        #region Methods Private

        /// <summary>
        /// Reports the text.
        /// </summary>
        /// <param name="message1">The message 1.</param>
        /// <param name="message2">The message 2.</param>
        private void ReportText(string message1 = "", string message2 = "")
        {
            // Fills the two caption lines above the progress bar; SetProgressBar clears both, and
            // so does the end of RunWorkerCompleted.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => this.ReportText(message1, message2)));
            }
            else
            {
                this.progressBarLabelLine1.Text = message1;
                this.progressBarLabelLine2.Text = message2;
            }
        }

        #endregion
        #region Events


        private void backgroundWorkerInstall_DoWork(object sender, DoWorkEventArgs e)
        {
            // Actions needed to install/repair
            BackgroundWorker bWorker = sender as BackgroundWorker;

            // A cancel requested before the work begins ends the run with nothing changed. Later
            // checks come between versions and after each Install call, never inside one.
            if (bWorker.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                LogWriter.WriteLineLog(string.Format("Installation process started - Action: {0}, Date: {1}, Time: {2}", Action.ToString(), DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()));
                // WriteMessage uses Invoke, so this worker thread waits for each list update on
                // the UI thread.
                WriteMessage(Constants.EMessageType.Info, "albl_InstallationCurrentLanguageVersion", 
                    Constants.ELanguage.esp.ToString().ToUpper());
                LogWriter.WriteLineLog(string.Format("Installation current language version ({0})", Constants.ELanguage.esp.ToString().ToUpper()));

                // Install handles only versions whose Update flag is set, in detection order, and
                // starts no new version once cancellation is pending.
                if (Action == Constants.EAction.Install)
                {
                    if (teklaVersionsInstalled.Count > 0)
                    {
                        // installs the export
                        ResourcesDataToInstall resources = new ResourcesDataToInstall(this);
                        foreach (TeklaData version in teklaVersionsInstalled)
                        {
                            if (!bWorker.CancellationPending && version.Update)
                            {
                                LogWriter.WriteLineLog("Install to " + version);
                                WriteMessage(Constants.EMessageType.VersionData, "albl_Install_to_", version.ToString());
                                version.Install(resources, false);
                                LogWriter.WriteLineLog("Install to " + version + " finished");

                                // A cancel that arrived during Install is handled afterwards by
                                // removing what was just installed: the record is looked up, its
                                // files are uninstalled, the record is dropped and the run is
                                // marked cancelled.
                                if (bWorker.CancellationPending)
                                {
                                    WriteMessage(Constants.EMessageType.Warning, "albl_Remove_files_from_", version.ToString());
                                    LogWriter.WriteLineLog("Installation canceled. Remove files from " + version);

                                    InstallerData.InstalledTekla installedTeklaVersion = Installer.Find(version);
                                    version.Uninstall(installedTeklaVersion);
                                    Installer.InstalledTeklas.Remove(installedTeklaVersion);

                                    e.Cancel = true;
                                    LogWriter.WriteLineLog("Installation canceled. Remove files from " + version + " finished.");
                                }
                            }
                        }

                        // Temporary resources are removed after the loop, including when
                        // cancellation cut it short.
                        resources.RemoveTemp();
                    }

                    // Records are saved even after a cancel; the uninstall entry is only
                    // registered while at least one install is still recorded.
                    Installer.Save();
                    if (Installer.InstalledTeklas.Count > 0)
                    {
                        Tools.CreateUninstallerToProgramsAndFeatures();
                    }
                }
                else if (Action == Constants.EAction.Uninstall)
                {
                    // Uninstall has no cancellation checks, so once started it runs over every
                    // checked version; versions without a saved record are skipped.
                    if (teklaVersionsInstalled.Count > 0)
                    {
                        foreach (TeklaData version in teklaVersionsInstalled)
                        {
                            if (version.Update)
                            {
                                InstallerData.InstalledTekla installedTeklaVersion = Installer.Find(version);
                                if (installedTeklaVersion != null)
                                {
                                    LogWriter.WriteLineLog("Uninstall from " + version);
                                    WriteMessage(Constants.EMessageType.VersionData, "albl_Uninstall_from_", version.ToString());

                                    version.Uninstall(installedTeklaVersion);
                                    Installer.InstalledTeklas.Remove(installedTeklaVersion);

                                    // The version's main backup folder is force-deleted only when
                                    // it exists.
                                    if (version.FolderMainBackUp.Exists)
                                    {
                                        Tools.ForceDeleteDirectory(version.FolderMainBackUp);
                                    }

                                    LogWriter.WriteLineLog("Uninstall from " + version + " finished.");
                                }
                            }
                        }
                    }

                    Installer.Save();
                    // The Programs and Features entry is removed only when the last record is
                    // gone, so a partial uninstall keeps it.
                    if (Installer.InstalledTeklas.Count == 0)
                    {
                        Tools.RemoveFromProgramsAndFeatures();
                    }
                }
                else
                {
                    // installs the available TS versions
                    ResourcesDataToInstall resources = new ResourcesDataToInstall(this);

                    // Builds the work order: checked versions with a record come first, in
                    // detection order, and those without a record follow in reverse detection
                    // order. For detected [A, B, C] with only B recorded, i = 2 adds C, i = 1
                    // inserts B at the front and i = 0 appends A, giving [B, C, A]. The loop stops
                    // as soon as cancellation is pending.
                    List<TeklaData> ordenedByDate = new List<TeklaData>();
                    for (int i = this.teklaVersionsInstalled.Count - 1; i >= 0 && !bWorker.CancellationPending; i--)
                    {
                        if (teklaVersionsInstalled[i].Update)
                        {
                            InstallerData.InstalledTekla installedTeklaVersion = Installer.Find(teklaVersionsInstalled[i]);
                            if (installedTeklaVersion != null)
                            {
                                ordenedByDate.Insert(0, teklaVersionsInstalled[i]);
                            }
                            else
                            {
                                ordenedByDate.Add(teklaVersionsInstalled[i]);
                            }
                        }
                    }


                    foreach (TeklaData version in ordenedByDate)
                    {
                        if (version.Update && !bWorker.CancellationPending)
                        {
                            InstallerData.InstalledTekla installedTeklaVersion = Installer.Find(version);
                            // A recorded version is repaired by uninstalling its recorded files
                            // and installing again with true; an unrecorded one is installed fresh
                            // with false.
                            if (installedTeklaVersion != null)
                            {
                                //repair
                                LogWriter.WriteLineLog("Re-install in " + version);
                                WriteMessage(Constants.EMessageType.VersionData, "albl_Repairing_", version.ToString());
                                //remove the files
                                WriteMessage(Constants.EMessageType.Info, "albl_Removing_old_files");
                                version.Uninstall(installedTeklaVersion);

                                // A cancel between the uninstall and the reinstall skips the
                                // reinstall and marks the run cancelled; the record stays in
                                // InstalledTeklas.
                                if (bWorker.CancellationPending)
                                {
                                    e.Cancel = true;
                                }
                                else
                                {
                                    WriteMessage(Constants.EMessageType.Info, "albl_Copy_new_files");
                                    version.Install(resources, true);

                                    if (bWorker.CancellationPending)
                                    {
                                        WriteMessage(Constants.EMessageType.Warning, "albl_Remove_files_from_", version.ToString());
                                        LogWriter.WriteLineLog("Re-installation canceled. Remove files from " + version);

                                        // The record is looked up again after Install instead of
                                        // reusing the one found before it, then uninstalled and
                                        // removed as in the Install branch.
                                        installedTeklaVersion = Installer.Find(version);
                                        version.Uninstall(installedTeklaVersion);
                                        Installer.InstalledTeklas.Remove(installedTeklaVersion);

                                        e.Cancel = true;
                                        LogWriter.WriteLineLog("Re-installation canceled. Remove files from " + version + " finished.");
                                    }

                                    LogWriter.WriteLineLog("Re-install in " + version + " finished");
                                }
                            }
                            else
                            {
                                // install
                                LogWriter.WriteLineLog("Install to " + version);
                                WriteMessage(Constants.EMessageType.VersionData, "albl_Install_to_", version.ToString());

                                version.Install(resources, false);

                                // This applies the same rollback as the Install branch when the
                                // cancel arrived during a fresh install.
                                if (bWorker.CancellationPending)
                                {
                                    WriteMessage(Constants.EMessageType.Warning, "albl_Remove_files_from_", version.ToString());
                                    LogWriter.WriteLineLog("Installation canceled. Remove files from " + version);

                                    installedTeklaVersion = Installer.Find(version);
                                    version.Uninstall(installedTeklaVersion);
                                    Installer.InstalledTeklas.Remove(installedTeklaVersion);
                                    e.Cancel = true;

                                    LogWriter.WriteLineLog("Installation canceled. Remove files from " + version + " finished.");
                                }
                            }
                        }
                    }

                    // Unlike the Install branch, this path never registers the uninstaller; it
                    // only removes the entry when no records remain.
                    Installer.Save();
                    if (Installer.InstalledTeklas.Count == 0)
                    {
                        Tools.RemoveFromProgramsAndFeatures();
                    }

                    resources.RemoveTemp();
                }
            }
        }

        private void backgroundWorkerInstall_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the exact OperationCanceledException type matches, so derived exceptions go to
            // the error branch. An exception thrown inside DoWork arrives here as e.Error.
            bool operationCancelled = (e.Error != null) && (e.Error.GetType() == typeof(OperationCanceledException));

            // Install and Repair share these messages; Uninstall has its own texts below.
            if (Action != Constants.EAction.Uninstall)
            {
                if (e.Cancelled || operationCancelled)
                {
                    WriteMessage(Constants.EMessageType.Info, "albl_SetupCanceled");
                    WriteMessage(Constants.EMessageType.Error, "albl_SetupIsNotComplete");
                    LogWriter.WriteLineLog(Action + " canceled");
                    LogWriter.WriteLineLog(Action + " is not complete");

                    ExitCode = 1;
                }
                else if (e.Error != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Localization.GetText("albl_InstallationError"));
                    sb.AppendLine();
                    if (e.Error.GetType() == typeof(FileNotFoundException))
                    {
                        sb.Append(((FileNotFoundException)e.Error).Message);
                        sb.AppendLine();
                        sb.Append(((FileNotFoundException)e.Error).FileName);
                    }
                    else
                    {
                        sb.Append(e.Error.Message);
                    }

                    ShowMessageBox(MessageBoxIcon.Error, MessageBoxButtons.OK, sb.ToString());
                    // StringBuilder.Replace edits the builder in place, so after this call the
                    // text is already on one line and the second Replace for the log finds nothing
                    // to change.
                    WriteMessage(Constants.EMessageType.Info, sb.Replace(Environment.NewLine, " ").ToString());
                    WriteMessage(Constants.EMessageType.Error, "albl_SetupIsNotComplete");
                    WriteMessage(Constants.EMessageType.Info, "albl_PleaseTryAgain");
                    LogWriter.WriteLineLog(sb.Replace(Environment.NewLine, " ").ToString());
                    LogWriter.WriteLineLog(Action + " is not complete");

                    ExitCode = 1;
                }
                else
                {
                    // ExitCode ends as 0 here even when ErrorFilesAndDirectories holds entries;
                    // only the message text differs.
                    if (ErrorFilesAndDirectories.Count == 0)
                    {
                        WriteMessage(Constants.EMessageType.Info, "albl_SetupWasCompletedSuccessfully");
                        LogWriter.WriteLineLog(Action + " was completed successfully.");
                    }
                    else
                    {
                        WriteMessage(Constants.EMessageType.Error, "albl_SetupWasCompletedWithError");
                        LogWriter.WriteLineLog(Action + " was completed with error!");
                    }

                    WriteMessage(Constants.EMessageType.Info, "albl_Finish");
                    LogWriter.WriteLineLog(Action + " finish.");

                    ExitCode = 0;
                }
            }
            else
            {
                // For Uninstall, only e.Cancelled counts as a cancel; an
                // OperationCanceledException is reported through the error branch below.
                if (e.Cancelled)
                {
                    WriteMessage(Constants.EMessageType.Info, "albl_UninstallationCanceled");
                    WriteMessage(Constants.EMessageType.Error, "albl_UninstallationIsNotComplete");
                    LogWriter.WriteLineLog("Uninstallation canceled");
                    LogWriter.WriteLineLog("Uninstallation is not complete");

                    ExitCode = 1;
                }
                else if (e.Error != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(Localization.GetText("albl_UninstallationError"));
                    sb.AppendLine();
                    if (e.Error.GetType() == typeof(FileNotFoundException))
                    {
                        sb.Append(((FileNotFoundException)e.Error).Message);
                        sb.AppendLine();
                        sb.Append(((FileNotFoundException)e.Error).FileName);
                    }
                    else
                    {
                        sb.Append(e.Error.Message);
                    }

                    ShowMessageBox(MessageBoxIcon.Error, MessageBoxButtons.OK, sb.ToString());
                    WriteMessage(Constants.EMessageType.Info, sb.Replace(Environment.NewLine, " ").ToString());
                    WriteMessage(Constants.EMessageType.Error, "albl_UninstallationIsNotComplete");
                    LogWriter.WriteLineLog(sb.Replace(Environment.NewLine, " ").ToString());
                    LogWriter.WriteLineLog("Uninstallation is not complete");

                    ExitCode = 1;
                }
                else
                {
                    if (ErrorFilesAndDirectories.Count == 0)
                    {
                        WriteMessage(Constants.EMessageType.Info, "albl_UninstallationWasCompletedSuccessfully");
                        LogWriter.WriteLineLog("Uninstallation was completed successfully.");
                    }
                    else
                    {
                        WriteMessage(Constants.EMessageType.Error, "albl_UninstallationWasCompletedWithError");
                        LogWriter.WriteLineLog("Uninstallation was completed with error!");
                    }

                    WriteMessage(Constants.EMessageType.Info, "albl_UninstallationFinish");
                    LogWriter.WriteLineLog("Uninstallation finish.");

                    ExitCode = 0;
                }
            }

            // Runs for every outcome: it clears the caption lines, fits the log's scroll width and
            // turns the second page's button into an enabled Close.
            this.ReportText(string.Empty, string.Empty);
            ResizeListBox();

            // RunWorkerCompleted normally arrives on the UI thread when the worker was started
            // from it, so the direct branch is the usual one.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { this.secondCancelButton.Text = Localization.GetText("albl_Close"); this.secondCancelButton.Enabled = true; }));
            }
            else
            {
                this.secondCancelButton.Text = Localization.GetText("albl_Close");
                this.secondCancelButton.Enabled = true;
            }

            // The worker is no longer busy at this point, so in silent mode MainForm_FormClosing
            // only closes the log.
            if (silentMode)
            {
                Close();
            }
        }
        private void CancelButtonClick(object sender, EventArgs e)
        {
            // Disabled at once; RunWorkerCompleted enables it again with the Close text.
            // firstCancelButton also routes here, but only secondCancelButton is disabled.
            this.secondCancelButton.Enabled = false;
            try
            {
                if (this.backgroundWorker.IsBusy)
                {
                    // CancelAsync only sets CancellationPending, which DoWork checks between
                    // versions; the form stays open until the worker finishes and
                    // RunWorkerCompleted turns the button into Close.
                    this.backgroundWorker.CancelAsync();
                    if (this.CancelRequested != null)
                    {
                        this.CancelRequested.Invoke(this, new EventArgs());
                    }
                }
                else
                {
                    // With nothing running, the button just closes the form.
                    Close();
                }

            }
            catch (Exception ex)
            {
                this.ShowMessageBox(MessageBoxIcon.Error, MessageBoxButtons.OK, ex.Message);
            }
        }

        private void DialogShown(object sender, EventArgs e)
        {
            // Silent mode hides the window and runs the action passed to the constructor, because
            // sender is the form itself and OperationButtonClick then leaves Action unchanged.
            if (silentMode)
            {
                this.Visible = false;
            }
            else
            {
                // Setting TopMost on and then off raises the window above others once without
                // keeping it pinned on top.
                TopMost = true;
                this.Focus();
                this.BringToFront();
                TopMost = false;
            }

            if (silentMode)
            {
                OperationButtonClick(this, null);
            }

            // Start the action
            if (Action != Constants.EAction.Install)
            {
                // Any action other than Install starts without a click. In silent mode with such
                // an action, OperationButtonClick runs twice, and its IsBusy check keeps the
                // second call from starting another run.
                OperationButtonClick(this, null);
            }
        }

        private void lbMessages_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The list can ask to draw index -1, for example when it is empty, so out-of-range
            // indexes draw nothing.
            if (e.Index < 0 || e.Index >= this.lbMessages.Items.Count)
            {
                return;
            }

            ListBoxItem item = this.lbMessages.Items[e.Index] as ListBoxItem;
            if (item != null)
            {
                Font font = this.lbMessages.Font;
                if (item.Bolt)
                {
                    // Bold items get a derived font; other items use the list font as it is.
                    font = new Font(this.lbMessages.Font, FontStyle.Bold);
                }

                // Text is drawn at the item's top-left corner in the item's colour; entries that
                // are not ListBoxItem draw nothing.
                e.Graphics.DrawString(item.Message, font, new SolidBrush(item.ItemColor), e.Bounds.X, e.Bounds.Y);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //mira si esta corriendo los backgraucworker y si es asi lo esperamos un poco para poder eliminar todo
            if (this.backgroundWorker.IsBusy)
            {
                // Closing while the worker runs cancels it the same way CancelButtonClick does.
                this.backgroundWorker.CancelAsync();
                if (this.CancelRequested != null)
                {
                    this.CancelRequested.Invoke(this, new EventArgs());
                }
                // DoEvents keeps the UI thread pumping while it waits. The worker's WriteMessage
                // calls use Invoke, and the worker's completion is posted to this thread, so a
                // plain blocking wait would never see IsBusy turn false.
                while (this.backgroundWorker.IsBusy)
                {
                    Application.DoEvents();
                }

                // Records are saved again after the worker stops, in whatever state the cancelled
                // run left them.
                Installer.Save();

                ShowMessageBox(MessageBoxIcon.Error, MessageBoxButtons.OK, "Install running");
            }

            // The log is closed on every close, whether a worker was running or not.
            LogWriter.CloseLog();
        }


        private void OperationButtonClick(object sender, EventArgs e)
        {
            try
            {
                // The sender picks Action; calls from DialogShown pass the form itself, so the
                // Action set in the constructor stays.
                if (sender == repairButton)
                {
                    Action = Constants.EAction.Repair;
                }
                else if (sender == installButton)
                {
                    Action = Constants.EAction.Install;
                }
                else if (sender == uninstallButton)
                {
                    Action = Constants.EAction.Uninstall;
                }
                // Emptied before each run; RunWorkerCompleted reads its count to choose between
                // the success and completed-with-error texts.
                this.ErrorFilesAndDirectories.Clear();

                // If any detected Tekla version is running, the user is told, the first page stays
                // and nothing starts.
                if (Tools.TeklaIsRunning(this.teklaVersionsInstalled))
                {
                    ShowMessageBox(MessageBoxIcon.Information, MessageBoxButtons.OK, "albl_Tekla_is_running");
                    return;
                }

                // Swaps to the progress page before the worker starts, so its first messages land
                // in a visible list.
                pFirst.Enabled = false;
                pFirst.Visible = false;
                pSecond.Enabled = true;
                pSecond.Visible = true;
                // Mono does not move the docked second page up when the first is hidden.
                pSecond.Location = pFirst.Location;

                // Prevents a second run from starting while one is busy.
                if (!this.backgroundWorker.IsBusy)
                {
                    // Start the background worker
                    if (this.Action == Constants.EAction.Install || this.Action == Constants.EAction.Repair)
                    {
                        // ExitCode is set to 0 here and overwritten in RunWorkerCompleted with the
                        // final result.
                        this.ExitCode = 0;
                        if (this.Action == Constants.EAction.Repair)
                        {
                            // During Repair the button stays disabled until RunWorkerCompleted, so
                            // Repair cannot be cancelled from it; Install keeps the button as it
                            // is and labels it Cancel.
                            this.secondCancelButton.Enabled = false;
                        }
                        else
                        {
                            this.secondCancelButton.Text = Localization.GetText("albl_Cancel");
                        }
                        this.backgroundWorker.RunWorkerAsync();
                    }
                    else if (this.Action == Constants.EAction.Uninstall)
                    {
                        this.ExitCode = 0;
                        this.secondCancelButton.Enabled = false;
                        // Uninstall also runs with the button disabled, which matches DoWork's
                        // uninstall loop that never checks for cancellation.
                        this.backgroundWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageBox(MessageBoxIcon.Error, MessageBoxButtons.OK, ex.Message);
            }
        }

        private void VersionCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // True when at least one checkbox found in the group is checked. All three action
            // buttons, hidden ones included, are then enabled together, or disabled together when
            // none is checked.
            bool update = Tools.FindControlByType<CheckBox>(versionsGroupBox, true).Any(version => version.Checked == true);

            repairButton.Enabled = update;
            installButton.Enabled = update;
            uninstallButton.Enabled = update;
        }
        #endregion
    }
}
