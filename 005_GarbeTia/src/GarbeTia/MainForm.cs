/*
 * Drives a Tekla Structures plug-in window that keeps dated sessions in an SQLite database and
 * reports the differences between two of them. The constructor needs a live model connection,
 * hooks the Tekla exit and model-load events, and localizes the controls. List and combo boxes are
 * filled through helpers that marshal onto the UI thread, so worker threads can call them.
 * StartComparison hands the two chosen session names to a CompareClosure that runs on its own
 * thread. OnReportWorkerCompleted then re-enables the controls and passes the collected rows to
 * ReportForm. DeleteSelectedDate runs SQL keyed by a session id, and closing the form calls
 * DeleteModelObjects and unregisters the events.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Tekla.Structures.Dialog;
using Tekla.Structures;
using TSM = Tekla.Structures.Model;
using TSD = Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using System.Data.SQLite;


namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Bound to CloseMyDialog in the constructor, so invoking it deletes the model objects and
        /// exits the application.
        /// </summary>
        public MainForm.CloseDialog closeDialogDelegate;

        /// <summary>
        /// Gives outside code direct read and write access to pendingRows, the list that
        /// OnReportWorkerCompleted passes to ReportForm.FillReportGrid; setting it swaps the whole
        /// list.
        /// </summary>
        public ArrayList AllInOne
        {
            get { return pendingRows; }
            set { pendingRows = value; }
        }

        public pelnovel.CSLocalization csLocalization;
        public TSM.Events TSEvents;
        public ArrayList allAssembly;
        public List<int> boltsIdParts;
        public ArrayList deleteAssembly;
        public ArrayList deletedBolts;
        public ArrayList deletedParts;
        public ArrayList deletedWelds;
        public ArrayList changedBolts;
        public ArrayList changedWelds;
        public ArrayList newAssembly;
        public ArrayList newBolts;
        public ArrayList newParts;
        public ArrayList newWelds;
        public List<int> partAssembly;         
        public ArrayList newReinforcements;
        public ArrayList changedReinforcements;
        public ArrayList deletedReinforcements;

        List<Beam> beams;
        List<BoltCircle> boltCircles;
        List<BoltArray> boltArrays;
        List<BoltXYList> boltXYLists;

        List<ContourPlate> contourPlates;
        List<PolyBeam> polyBeams;

        List<PolygonWeld> polygonWelds;
        List<Weld> welds;
        List<RebarGroup> rebarGroups;
        List<RebarMesh> rebarMeshes;
        /// <summary>
        /// Backing store for AllInOne and the first argument to FillReportGrid when the bolts
        /// option is off.
        /// </summary>
        ArrayList pendingRows;         
        List<RevisionGroup> PartGroups;          
        List<string> groupNames;     
        int fieldCount;

        List<ReportItem> ExportedRows;
        Thread reportThread;

        Thread compareThread;
        ReinforcementHeader reinforcementHeader;
        WeldHeader weldHeader;
        BoltHeader boltHeader;
        List<ReportItem> changedItems;
        List<int> SelectedIds;
        List<int> PartCounts;
        List<int> AssemblyIds;
        ArrayList reportSections;
        bool isBusy;

        /// <summary>
        /// Created signaled (true), so any wait on it passes at once until some code calls Reset.
        /// </summary>
        System.Threading.ManualResetEvent pauseEvent = new System.Threading.ManualResetEvent(true);

        TSM.Model model;
        List<int> LineCounts;
        /// <summary>
        /// Session names in the same order as the entries of rightListBox and leftListBox;
        /// StartComparison reads a name by list box index, so both must be filled together.
        /// </summary>
        List<string> listNames;
        List<ReportItem> ReportRows;
        List<int> PositionIds;
        ReportForm reportForm;
        List<string> skipTokens;
        List<string> attributeNames;
        List<string> attributeNames2;
        Thread dataThread;
        List<string> activeColumns;
        List<string> changedAttributes;
        List<string> selectedNames;
        pelnovel.SetPlane planeSetter;

        SQLiteCommand sqlCommand;
        SQLiteConnection dbConnection;
        bool cancelRequested;
        long pausedTicks;
        SQLiteTransaction saveTransaction;
        List<string> excludedMarks;
        List<bool> convertedFlags;
        List<string> attributeNames3;
        List<ModelObject> modelObjects = new List<ModelObject>();    // a list for holding objects
        /// <summary>
        /// Static, so every MainForm instance shares one worker; CheckCancellation reads it and
        /// allows it to be null.
        /// </summary>
        private static BackgroundWorker backgroundWorker;
        private Button runButton;
        private Button stopButton;
        private TextBox outputPathTextBox;
        private GroupBox optionsGroupBox;
        private Label statusLabel;
        private Label infoLabel;
        private CheckBox includePartsCheckBox;
        private CheckBox includeBoltsCheckBox;
        private CheckBox includeWeldsCheckBox;
        private CheckBox openReportCheckBox;
        private Button exportButton;
        private Button actionButton;
        public ProgressBar saveSessionProgressBar;
        private TabPage partsTabPage;
        private GroupBox partsGroupBox;
        private Button partsSaveButton;
        private Label partsStatusLabel;
        private Label progressLabel;
        private ComboBox dateComboBox;
        private Button deleteDateButton;
        private TabPage PageGeneral;
        private TabPage PageDetails;
        private GroupBox boltsGroupBox;
        private CheckBox boltsCheckBox;
        private CheckBox oldRevisionCheck;
        private CheckBox changedBoltsCheckBox;
        private CheckBox OpenReportCheckBox;
        private Button boltsRunButton;
        private Button boltsExportButton;
        private TextBox boltsOutputTextBox;
        private GroupBox boltsOptionsGroupBox;
        private TabPage PageHistory;
        private GroupBox weldsGroupBox;
        private CheckBox includeBoltsCheckBox2;
        private CheckBox includeWeldsCheckBox2;
        private CheckBox includeDeletedCheckBox;
        private Button browseButton;
        private Button browseButton2;
        private TextBox filePathTextBox;
        private GroupBox optionsGroupBox2;
        private TabPage PageLog;
        private GroupBox reinforcementGroupBox;
        private CheckBox includeChangesCheckBox;
        private CheckBox includeNewCheckBox;
        private CheckBox clearOnStartCheck;
        private Button openButton;
        private Button actionButton2;
        private TextBox modelPathTextBox;
        private GroupBox optionsGroup;
        private TabPage PageOptions;
        private GroupBox summaryGroupBox;
        private Label summaryLabel;
        private TextBox reinforcementTextBox;
        private TextBox reportTextBox;
        private Label summaryCountLabel;
        private GroupBox udaGroupBox;
        private Button udaRunButton;
        private Label udaNewDateLabel;
        private Label udaOldDateLabel;
        private Label udaFieldLabel;
        private Label udaValueLabel;
        private Label udaStatusLabel;
        private Label udaCountLabel;
        public ComboBox newUDADatecomboBox;
        public ComboBox oldUDADatecomboBox;
        private TabPage PageAbout;
        private Label statusLabel2;
        private Tekla.Structures.Dialog.UIControls.SaveLoad saveLoad;
        HelpProvider helpProvider;
        public TabControl tabPage999;
        private TextBox profileTextBox;
        private TextBox outputPathBox;
        private TextBox reportTextBox2;
        private TextBox outputPathTextBox2;
        private CheckBox summaryCheckBox;
        private CheckBox exportCheck;
        private Button secondModeButton;
        private Button firstModeButton;
        private Label versionLabel;
        private Label copyrightLabel;
        private Label titleLabel;
        private PictureBox logoPictureBox;
        private TabPage PageDeleted;

        private GroupBox aboutGroupBox;
        private CheckBox aboutShowCheckBox;
        private CheckBox aboutAutoCheckBox;
        private CheckBox aboutLogCheckBox;
        private Button aboutRunButton;
        private Button aboutExportButton;
        private TextBox aboutFileTextBox;
        private GroupBox aboutOptionsGroupBox;
        private Button aboutBrowseButton;
        private Button aboutResetButton;
        private Button aboutHelpButton;
        private Label aboutTitleLabel;
        private Label aboutVersionLabel;
        private Label aboutAuthorLabel;
        private TextBox aboutNameTextBox;
        private TextBox aboutDateTextBox;
        private TextBox aboutNoteTextBox;
        private CheckBox aboutNewCheckBox;
        private CheckBox aboutChangedCheckBox;
        private CheckBox aboutDeletedCheckBox;
        public Label udaProgressLabel;
        private GroupBox udaOptionsGroupBox;
        private Label udaFromLabel;
        private Label udaToLabel;
        private ListBox reportItemsList;
        private ListBox availableItemsList;
        private Button udaSelectButton;
        private Button udaClearButton;
        private GroupBox udaFilterGroupBox;
        private Label udaFilterLabel;
        private Label udaFilterValueLabel;
        private CheckBox deletedCheckBox;
        private CheckBox newCheckBox;
        private CheckBox changedCheckBox;
        private ListBox leftListBox;
        private ListBox rightListBox;
        private TextBox sessionNameTextBox;
        private TextBox secondarySettingsBox;
        private Button sessionSaveButton;
        private Button sessionLoadButton;
        private Label sessionNameLabel;
        private Label sessionDescriptionLabel;
        private ListBox secondaryItemsList;
        private ListBox secondaryAvailableList;
        private Button sessionCompareButton;
        private Button sessionResetButton;
        private Label sessionStatusLabel;
        private Label sessionCountLabel;
        private ListBox availableList;
        private TextBox attributesText;
        private ListBox selectedList;
        private TextBox searchTextBox;
        private Button sessionBackupButton;
        private Button sessionRestoreButton;
        private Label sessionBackupLabel;
        private Label sessionRestoreLabel;
        private ListBox secondSelectedList;
        private ListBox secondAvailableList;
        private TextBox inputTextBox;
        private Button sessionNoteButton;
        private Button sessionNoteClearButton;
        private Label sessionNoteLabel;
        private Label sessionNoteValueLabel;
        private ListBox revisionListBox;
        private ListBox availableListBox;
        private Button sessionHistoryButton;
        private Button sessionHistoryClearButton;
        private Button exportPartsButton;
        private Button exportBoltsButton;
        private Button exportWeldsButton;
        private Button exportReinforcementButton;
        private Button exportSummaryButton;
        private Button exportUdaButton;
        private Button exportSessionButton;
        private Button exportAboutButton;
        private CheckBox advancedCheckBox;
        private ComboBox exportFormatComboBox;
        private CheckBox exportCheckBox;
        private Button exportOpenButton;
        private TabPage exportTabPage;
        private pelnovel.Filter modelFilter;

        /// <summary>
        /// Builds the form, checks the model connection, subscribes to Tekla events and prepares
        /// localization and the report window.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            base.InitializeForm();
            new pelnovel.UIHelp(this, helpProvider, saveLoad, StringTable.Decode(3997));
            fieldCount = 0;
            isBusy = false;
            cancelRequested = false;
            pausedTicks = 0;

            model = new TSM.Model();
            // Without a running model connection the form cannot work, so an error box is shown
            // and the whole process ends with exit code -1 before any event is registered.
            if (!model.GetConnectionStatus())
            {
                System.Windows.Forms.MessageBox.Show(this, StringTable.Decode(3995), StringTable.Decode(93),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                Environment.Exit(-1);
            }

            closeDialogDelegate = new MainForm.CloseDialog(CloseMyDialog);
            // Handlers are attached before Register so that the events reach them once
            // registration starts; TeklaStructuresExit leads to InvokeCloseDialog and ModelLoad to
            // ResetReport.
            TSEvents = new Events();
            TSEvents.TeklaStructuresExit += new Events.TeklaStructuresExitDelegate(InvokeCloseDialog);
            TSEvents.ModelLoad += new Events.ModelLoadDelegate(ResetReport);
            TSEvents.Register();

            planeSetter = new pelnovel.SetPlane(model);

            csLocalization = new pelnovel.CSLocalization(StringTable.Decode(106));
            // Localize runs after InitializeComponent has created the controls, because it
            // rewrites their texts in place.
            csLocalization.Localize(this);
            System.Threading.Thread.CurrentThread.Name = StringTable.Decode(22);

            listNames = new List<string>();
            // A hidden ReportForm is made here so that later code can test reportForm.Visible
            // without a null check.
            reportForm = new ReportForm(model, TopMost, Text, this, dbConnection);
            new pelnovel.UIPosition(this);

            versionLabel.Text = pelnovel.Constants.GetProtectedVersion();

            selectedNames = new List<string>();


        }

        /// <summary>
        /// Removes the objects collected in the model first, then ends the message loop; reached
        /// through closeDialogDelegate.
        /// </summary>
        public void CloseMyDialog()
        {
            DeleteModelObjects();
            Application.Exit();
        }
        /// <summary>
        /// Returns rightListBox.SelectedIndex, which is -1 when nothing is selected. From a worker
        /// thread it reads the index through a synchronous Invoke on the list box's thread, so the
        /// value is set before the return.
        /// </summary>
        public int GetOldSessionIndex()
        {
            int value = 0;
            MethodInvoker mi = delegate
            {
                value = rightListBox.SelectedIndex;
            };
            if (rightListBox.InvokeRequired)
            {
                rightListBox.Invoke(mi);
            }
            else
            {
                // On the UI thread it reads the index directly and pumps pending messages with
                // DoEvents so the window stays responsive during long runs.
                value = rightListBox.SelectedIndex;
                Application.DoEvents();
            }
            return value;
        }


        /// <summary>
        /// Adds one item to a combo box from any thread. Invoke is synchronous, so the item is
        /// present when the call returns. The form and its controls share one UI thread, so calling
        /// Invoke on the form is enough.
        /// </summary>
        private void AddComboItem(ComboBox comboBox, object item)
        {
            MethodInvoker mi = delegate
            {
                comboBox.Items.Add(item);
            };
            if (comboBox.InvokeRequired)
            {
                Invoke(mi);
            }
            else
            {
                comboBox.Items.Add(item);
            }

        }

        /// <summary>
        /// The list box counterpart of AddComboItem, with the same synchronous marshalling onto the
        /// UI thread.
        /// </summary>
        private void AddListItem(ListBox listBox, object item)
        {
            MethodInvoker mi = delegate
            {
                listBox.Items.Add(item);
            };
            if (listBox.InvokeRequired)
            {
                Invoke(mi);
            }
            else
            {
                listBox.Items.Add(item);
            }

        }


        /// <summary>
        /// Lets the user pick the output file for the main report, opening the dialog in the
        /// current model folder.
        /// </summary>
        private void SelectOutputPath(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            string modelPath = model.GetInfo().ModelPath;
            saveFileDialog.InitialDirectory = modelPath;

            saveFileDialog.Filter = StringTable.Decode(26);
            saveFileDialog.FilterIndex = 1;

            // The dialog result is not checked, so the text box receives FileName as it stands
            // when the dialog closes, whichever button closed it.
            saveFileDialog.ShowDialog();
            outputPathTextBox.Text = saveFileDialog.FileName;
            outputPathTextBox.Select();
        }

        /// <summary>
        /// Same as SelectOutputPath, but the chosen name goes to boltsOutputTextBox.
        /// </summary>
        private void SelectBoltsOutputPath(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            string modelPath = model.GetInfo().ModelPath;
            saveFileDialog.InitialDirectory = modelPath;

            saveFileDialog.Filter = StringTable.Decode(26);
            saveFileDialog.FilterIndex = 1;

            saveFileDialog.ShowDialog();
            boltsOutputTextBox.Text = saveFileDialog.FileName;
            boltsOutputTextBox.Select();
        }
        /// <summary>
        /// Completion handler of the report worker. It first restores the controls that were
        /// disabled during the run, through thread-safe setters. It then opens or refreshes
        /// ReportForm, but only when the run neither was cancelled nor threw.
        /// </summary>
        private void OnReportWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetTabPagesEnabled(3, true);
            SetControlEnabled(boltsOptionsGroupBox, true);
            SetControlEnabled(boltsCheckBox, true);

            SetControlEnabled(oldRevisionCheck, true);
            SetControlEnabled(changedBoltsCheckBox, true);
            SetControlEnabled(OpenReportCheckBox, true);
            SetControlEnabled(exportCheck, true);
            SetControlEnabled(boltsRunButton, true);
            SetControlEnabled(boltsOutputTextBox, true);
            SetControlText(boltsExportButton, csLocalization.GetText(StringTable.Decode(212)));
            SetControlEnabled(boltsExportButton, true);
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(236)));
            SetControlEnabled(saveLoad, true);

            SetControlEnabled(actionButton, true);

            // The progress bar was switched to Marquee when the run started; switching back to
            // Continuous needs the UI thread, hence the InvokeRequired branch.
            if (this.saveSessionProgressBar.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(SetProgressContinuous));
            }
            else
            {
                saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                Application.DoEvents();
            }


            if (!e.Cancelled && e.Error == null)
            {
                // Builds the report lines before branching, because both report paths receive them
                // as their last argument.
                List<string> newSessionName = BuildSecondaryReportLines(false);
                // boltsCheckBox chooses the data set: checked sends changedItems, ReportRows and
                // ExportedRows to LoadAssemblyReport; unchecked sends pendingRows and the assembly
                // lists to FillReportGrid.
                if (boltsCheckBox.Checked)
                {
                    // oldRevisionCheck decides whether a hidden report window is created anew.
                    // With it checked and the window hidden, a fresh ReportForm owned by the Tekla
                    // main window is shown; a visible window is only refreshed. With it unchecked
                    // and the window hidden, nothing is shown.
                    if (oldRevisionCheck.Checked)
                    {
                        if (!reportForm.Visible)
                        {
                            reportForm = new ReportForm(model, TopMost, csLocalization.GetText(StringTable.Decode(247)), this, dbConnection);
                            reportForm.Show(Tekla.Structures.TeklaStructures.MainWindow);
                            reportForm.LoadAssemblyReport(changedItems, ReportRows, ExportedRows, dbConnection, newSessionName);
                        }
                        else
                        {
                            reportForm.LoadAssemblyReport(changedItems, ReportRows, ExportedRows, dbConnection, newSessionName);
                        }
                    }
                    else
                    {
                        if (reportForm.Visible)
                        {

                            reportForm.LoadAssemblyReport(changedItems, ReportRows, ExportedRows, dbConnection, newSessionName);
                        }
                    }
                }
                else
                {
                    // Same rule on the FillReportGrid path: a new window only when the option is
                    // checked and none is visible; otherwise a visible window is refreshed and a
                    // hidden one is left alone.
                    if (oldRevisionCheck.Checked && !reportForm.Visible)
                    {
                        reportForm = new ReportForm(model, TopMost, csLocalization.GetText(StringTable.Decode(247)), this, dbConnection);
                        reportForm.Show(Tekla.Structures.TeklaStructures.MainWindow);
                        reportForm.FillReportGrid(pendingRows, allAssembly, newAssembly, deleteAssembly, model, newSessionName);
                    }
                    else
                    {
                        if (reportForm.Visible)
                        {

                            reportForm.FillReportGrid(pendingRows, allAssembly, newAssembly, deleteAssembly, model, newSessionName);

                        }

                    }
                }
            }
        }
        /// <summary>
        /// Lets the worker poll for a stop request. When one is pending it sets e.Cancel, so
        /// RunWorkerCompleted reports Cancelled and OnReportWorkerCompleted skips the report, and
        /// it returns true so the caller can leave its loop.
        /// </summary>
        private bool CheckCancellation(DoWorkEventArgs e)
        {
            if (backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// Empties a combo box from any thread, using a synchronous Invoke on the form when needed.
        /// </summary>
        private void ClearComboItems(ComboBox comboBox)
        {

            if (comboBox.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                {
                    comboBox.Items.Clear();
                }));
            }
            else
            {
                comboBox.Items.Clear();
            }
        }

        /// <summary>
        /// Empties a list box from any thread, in the same way as ClearComboItems.
        /// </summary>
        private void ClearListItems(ListBox listBox)
        {

            if (listBox.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                {
                    listBox.Items.Clear();
                }));
            }
            else
            {
                listBox.Items.Clear();
            }
        }


        /// <summary>
        /// Starts a comparison between the session selected in rightListBox (old) and the one in
        /// leftListBox (new). Nothing happens unless both have a selection and the indexes differ;
        /// picking the same session silently does nothing.
        /// </summary>
        private void StartComparison(object sender, EventArgs e)
        {
            object itemA = rightListBox.SelectedItem;
            if (itemA != null)
            {
                object itemB = leftListBox.SelectedItem;
                if (itemB != null)
                {
                    if (rightListBox.SelectedIndex != leftListBox.SelectedIndex)
                    {

                        // The line selection is built here on the UI thread and handed to the
                        // thread, so the worker does not have to read controls.
                        var selectedParts = BuildReportLines(false);

                        boltsIdParts = new List<int>();

                        // Marquee mode shows indefinite progress while the thread runs;
                        // OnReportWorkerCompleted restores Continuous.
                        saveSessionProgressBar.MarqueeAnimationSpeed = 30;

                        saveSessionProgressBar.Style = ProgressBarStyle.Marquee;
                        Application.DoEvents();

                        // List box indexes map straight into listNames. For example, right index 0
                        // and left index 2 compare listNames[0] (old) against listNames[2] (new).
                        string oldSessionName = listNames[rightListBox.SelectedIndex];
                        string newSessionName = listNames[leftListBox.SelectedIndex];

                        // The check box state is captured now as a plain bool, so the thread gets
                        // a fixed value even if the user toggles the box later.
                        bool assemblyFilter = includePartsCheckBox.Checked;

                        // All inputs travel in a CompareClosure instance whose RunReport becomes
                        // the thread body, so the thread needs no shared fields for its
                        // parameters.
                        compareThread = new Thread(new CompareClosure { owner = this, startTime = oldSessionName, endTime = newSessionName, isValid = assemblyFilter, selectedParts = selectedParts }.RunReport);
                        compareThread.Name = StringTable.Decode(142);
                        compareThread.Start();
                    }
                }
            }




        }

        /// <summary>
        /// Runs a set of SQL commands for the session chosen in dateComboBox, after a yes or no
        /// confirmation, and then reloads the date list.
        /// </summary>
        private void DeleteSelectedDate(object sender, EventArgs e)
        {




            CreateConnection();

            dbConnection.Open();
            List<int> selectedSessions = new List<int>();

            // Fills selectedSessions with session ids from the database.
            // dateComboBox.SelectedIndex indexes this list, so the list must follow the combo
            // order. A selection of -1 or beyond its end throws while the commands are being
            // built.
            GetDateListFromDatabase(ref selectedSessions);
            try
            {

                // Each of the seven commands is a decoded text prefix with the session id
                // appended. They are only built here; none runs unless the user answers Yes.
                SQLiteCommand cmd = new SQLiteCommand();
                cmd.Connection = dbConnection;
                cmd.CommandText = StringTable.Decode(155) + selectedSessions[dateComboBox.SelectedIndex].ToString();
                SQLiteCommand cmd1 = new SQLiteCommand();
                cmd1.Connection = dbConnection;
                cmd1.CommandText = StringTable.Decode(321) + selectedSessions[dateComboBox.SelectedIndex].ToString();
                SQLiteCommand cmd2 = new SQLiteCommand();
                cmd2.Connection = dbConnection;
                cmd2.CommandText = StringTable.Decode(367) + selectedSessions[dateComboBox.SelectedIndex].ToString();
                SQLiteCommand cmd3 = new SQLiteCommand();
                cmd3.Connection = dbConnection;
                cmd3.CommandText = StringTable.Decode(285) + selectedSessions[dateComboBox.SelectedIndex].ToString();
                SQLiteCommand cmd4 = new SQLiteCommand();
                cmd4.Connection = dbConnection;
                cmd4.CommandText = StringTable.Decode(448) + selectedSessions[dateComboBox.SelectedIndex].ToString();
                SQLiteCommand cmd5 = new SQLiteCommand();
                cmd5.Connection = dbConnection;
                cmd5.CommandText = StringTable.Decode(490) + selectedSessions[dateComboBox.SelectedIndex].ToString();
                SQLiteCommand cmd6 = new SQLiteCommand();
                cmd6.Connection = dbConnection;
                cmd6.CommandText = StringTable.Decode(410) + selectedSessions[dateComboBox.SelectedIndex].ToString();

                // The prompt joins a localized message and a separator with the selected combo
                // text, so the user sees which date is affected.
                if (System.Windows.Forms.MessageBox.Show(this, csLocalization.GetText(StringTable.Decode(585)) + StringTable.Decode(4639) + dateComboBox.SelectedItem, StringTable.Decode(93), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {

                        // The commands run one after another on the same open connection, in the
                        // order cmd to cmd4, then cmd6, then cmd5. The first failure stops the
                        // rest and its full exception text is shown in a message box.
                        cmd.ExecuteReader();
                        cmd1.ExecuteReader();
                        cmd2.ExecuteReader();
                        cmd3.ExecuteReader();
                        cmd4.ExecuteReader();
                        cmd6.ExecuteReader();
                        cmd5.ExecuteReader();
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show(exp.ToString());
                    }


                }
                // Reached whether the user answered Yes or No, so the connection opened above is
                // closed in both cases.
                dbConnection.Close();
            }
            catch
            {
            }

            // Runs after the try, even when building the commands threw, so the combo is rebuilt
            // from the database's current state.
            LoadRevisionDates();




        }
        /// <summary>
        /// Enables or disables the fixed set of option controls and buttons as a group.
        /// </summary>
        private void SetControlsEnabled(bool enabled, bool resetStatus)
        {
            SetControlEnabled(saveLoad, enabled);
            SetControlEnabled(dateComboBox, enabled);
            SetControlEnabled(udaGroupBox, enabled);

            SetControlEnabled(summaryGroupBox, enabled);
            SetControlEnabled(exportCheck, enabled);
            SetControlEnabled(summaryCheckBox, enabled);
            SetControlEnabled(actionButton, enabled);
            SetControlEnabled(udaGroupBox, enabled);
            SetControlEnabled(deleteDateButton, enabled);
            SetControlEnabled(exportButton, enabled);
            SetControlEnabled(stopButton, enabled);
            SetControlEnabled(boltsRunButton, enabled);
            SetControlEnabled(boltsExportButton, enabled);
            SetControlEnabled(browseButton, enabled);
            SetControlEnabled(browseButton2, enabled);

            SetControlEnabled(changedCheckBox, enabled);
            SetControlEnabled(newCheckBox, enabled);
            SetControlEnabled(deletedCheckBox, enabled);

            SetControlEnabled(outputPathTextBox, enabled);
            SetControlEnabled(boltsOutputTextBox, enabled);
            SetControlEnabled(filePathTextBox, enabled);
            SetControlEnabled(includeDeletedCheckBox, enabled);

            SetControlEnabled(openReportCheckBox, enabled);
            SetControlEnabled(OpenReportCheckBox, enabled);
            SetControlEnabled(includeBoltsCheckBox2, enabled);
            SetControlEnabled(includeBoltsCheckBox, enabled);
            SetControlEnabled(oldRevisionCheck, enabled);
            SetControlEnabled(changedBoltsCheckBox, enabled);
            SetControlEnabled(includeWeldsCheckBox, enabled);
            SetControlEnabled(includeWeldsCheckBox2, enabled);
            SetControlEnabled(includeChangesCheckBox, enabled);
            SetControlEnabled(includeNewCheckBox, enabled);
            SetControlEnabled(includeChangesCheckBox, enabled);
            SetControlEnabled(openButton, enabled);
            SetControlEnabled(modelPathTextBox, enabled);
            SetControlEnabled(clearOnStartCheck, enabled);

            SetControlEnabled(actionButton2, enabled);

            SetControlEnabled(rightListBox, enabled);
            SetControlEnabled(leftListBox, enabled);
            SetControlEnabled(runButton, enabled);
            SetControlEnabled(includePartsCheckBox, enabled);

            SetControlEnabled(boltsCheckBox, enabled);

            // With resetStatus, runButton is enabled whatever enabled is, and the status texts are
            // reset. For example, SetControlsEnabled(false, true) locks everything but leaves
            // runButton usable with a fresh status label.
            if (resetStatus)
            {
                SetControlEnabled(runButton, true);
                SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(236)));
                SetControlText(partsStatusLabel, string.Empty);
                SetControlText(progressLabel, string.Empty);
            }
        }

        /// <summary>
        /// Form closing handler: it removes model objects, lets the report window run its own close
        /// handling, then unregisters the Tekla events.
        /// </summary>
        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            DeleteModelObjects();
            reportForm.HandleFormClosed(this, null);

            // A failure in UnRegister is ignored so that it cannot stop the form from closing.
            try
            {
                TSEvents.UnRegister();
            }
            catch (Exception)
            {

            }

        }



        /// <summary>
        /// Restores the default values of the saved-attribute controls: every listed check box
        /// becomes true and each text box takes a decoded default, several of them sharing the same
        /// entry. It then shows the tab pages and reloads the revision dates.
        /// </summary>
        private void RestoreControlAttributes(object sender, EventArgs e)
        {
            base.SetAttributeValue(changedCheckBox, true);
            base.SetAttributeValue(newCheckBox, true);
            base.SetAttributeValue(deletedCheckBox, true);

            base.SetAttributeValue(openReportCheckBox, true);
            base.SetAttributeValue(includeWeldsCheckBox, true);
            base.SetAttributeValue(includeBoltsCheckBox, true);
            base.SetAttributeValue(outputPathTextBox, StringTable.Decode(512));
            base.SetAttributeValue(includePartsCheckBox, true);

            base.SetAttributeValue(OpenReportCheckBox, true);
            base.SetAttributeValue(changedBoltsCheckBox, true);
            base.SetAttributeValue(oldRevisionCheck, true);
            base.SetAttributeValue(boltsOutputTextBox, StringTable.Decode(709));
            base.SetAttributeValue(boltsCheckBox, true);

            base.SetAttributeValue(includeDeletedCheckBox, true);
            base.SetAttributeValue(includeWeldsCheckBox2, true);
            base.SetAttributeValue(includeBoltsCheckBox2, true);
            base.SetAttributeValue(filePathTextBox, StringTable.Decode(647));

            base.SetAttributeValue(clearOnStartCheck, true);
            base.SetAttributeValue(includeNewCheckBox, true);
            base.SetAttributeValue(includeChangesCheckBox, true);
            base.SetAttributeValue(modelPathTextBox, StringTable.Decode(836));

            base.SetAttributeValue(aboutFileTextBox, StringTable.Decode(889));

            base.SetAttributeValue(outputPathTextBox2, StringTable.Decode(966));

            base.SetAttributeValue(reportTextBox2, StringTable.Decode(970));

            base.SetAttributeValue(outputPathBox, StringTable.Decode(988));

            base.SetAttributeValue(profileTextBox, StringTable.Decode(1006));

            base.SetAttributeValue(reportTextBox, StringTable.Decode(1022));

            base.SetAttributeValue(reinforcementTextBox, StringTable.Decode(1022));

            base.SetAttributeValue(aboutNoteTextBox, StringTable.Decode(1022));

            base.SetAttributeValue(aboutDateTextBox, StringTable.Decode(1022));

            base.SetAttributeValue(aboutNameTextBox, StringTable.Decode(1022));

            base.SetAttributeValue(summaryCheckBox, true);
            base.SetAttributeValue(exportCheck, true);

            PageGeneral.Show();
            PageDetails.Show();
            PageHistory.Show();
            PageLog.Show();
            PageOptions.Show();

            // Any error while loading the dates is ignored, so the defaults stay applied even when
            // the database cannot be read.
            try
            {
                LoadRevisionDates();
            }
            catch
            {
            }

        }
    }
}
