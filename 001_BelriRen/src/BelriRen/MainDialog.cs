/*
 * Builds the main Tekla Structures dialog and gets it ready to use. The constructor fills the
 * combo lists, binds text boxes to their combos, and stops the whole process if no model is open.
 * It then hooks Tekla events to delegate fields and sets the default filter selections. It also
 * restores the two per-model texts from saved settings and localizes the form. Two static helpers
 * compare "hours:minutes" strings and parse numbers leniently. The rest of the class is the
 * dialog's state fields and its designer controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;

namespace BelriRen
{
    public partial class MainDialog : ApplicationFormBase
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this lookup happens before any
        /// control exists.
        /// </summary>
        public string NameOfFilterView = ResourceLookup.LookupString(8513);

        private const string AttributesPath = "\\attributes\\";

        private const int MaxCount = 100;

        /// <summary>
        /// Steps are order-dependent: plain state first, then controls, then the model check, then
        /// events, then defaults and saved settings. The AddingParts instance receives this form
        /// before InitializeComponent runs, so every control field is still null at that moment.
        /// </summary>
        public MainDialog()
        {
            addingParts = new AddingParts(this);
            modelSettings = new AppSettings();
            lastSelectedIndex = -1;
            SnakesForSelecting = new Dictionary<int, ModelObject>();
            isReady = true;
            currentIndex = 0;
            previousIndex = -1;
            autoRefresh = true;
            selectedMode = 0;
            RepetivePartsGUID = new List<string>();
            // Creates every control field; nothing above this line may touch a control.
            InitializeComponent();

            // Runs before the combos below get their items and SelectedIndex values, so any change
            // handler it subscribes will fire on those assignments.
            SubscribeFilterChangeHandlers();
            InitializeForm();
            var uiPosition = new pelnovel.UIPosition(this, false);

            // Clearing first keeps designer-time items from sitting alongside the static list;
            // AddRange then adds each array element in order.
            comboBox6.Items.Clear();
            comboBox6.Items.AddRange(ComboItemsA);
            comboBox4.Items.Clear();
            comboBox4.Items.AddRange(ComboItemsB);
            dialogState = new PaletteStore();
            controlBinder = new AttributeWriter();
            // Each Bind call ties a value text box to the combo that qualifies it. The triple
            // places rangeCombo between textBox5 and textBox10, so changing which control goes in
            // which pair changes what gets written.
            controlBinder.BindFirstPair(textBox3, comboBox4);
            controlBinder.BindSecondPair(textBox2, comboBox6);
            controlBinder.BindTriple(textBox5, rangeCombo, textBox10);
            controlBinder.BindThirdPair(textBox8, sizeCombo);
            controlBinder.BindSingle(textBox4);
            controlBinder.BindSecondSingle(textBox9);
            controlBinder.BindFourthPair(textBox1, comboBox5);
            controlBinder.BindFifthPair(textBox6, modeCombo);
            // CustomFormat is shown only when the picker's Format is Custom.
            dateTimePicker1.CustomFormat = GetNormalizedDatePattern();
            model = new Model();
            // Without a live model connection the message box is shown and Environment.Exit(-1)
            // ends the process at once. No line below runs against a disconnected model.
            if (!model.GetConnectionStatus())
            {
                MessageBox.Show(ResourceLookup.LookupString(8510), ResourceLookup.LookupString(8453), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(-1);
            }

            // The setter writes default texts into textBox11 and textBox12. The settings loops
            // further down overwrite them only when a saved entry matches this model path.
            CurrentModelInfo = model.GetInfo();
            PartsPickerThreads = new List<Thread>();
            typeFilter = TypeFilters.None;
            includeChildren = false;
            nameFilter = string.Empty;
            partNames = new List<string>();
            isLoading = false;
            isSaving = false;
            // The static dialog reference is set first, so it is already in place when the
            // PartManager instance is created on the next line.
            PartManager.Dialog = this;
            modelTools = new PartManager(model);
            // The delegate fields are filled before the events are registered. An event that
            // arrives right after Register therefore never finds them null.
            AddPartItemDelegate = RefreshResults;
            CloseDialogDelegate = CloseMyDialog;
            SelectedNewPartDelegate = ShowSelectedPart;
            FirstSelectedDelegate = ScrollToRow;
            SetProgressDelegate = InitProgress;
            NewModelLoadDelegate = LoadNewModel;
            AddSnakeItemDelegate = SelectSnakes;
            // Handlers are attached before Register. The Tekla Open API raises these events off
            // the UI thread, which is why CloseMyDialog goes through Invoke.
            TSEvents = new Events();
            TSEvents.TeklaStructuresExit += RaiseCloseDialog;
            TSEvents.SelectionChange += RaiseSelectedNewPart;
            TSEvents.ModelLoad += RaiseNewModelLoad;
            TSEvents.Register();
            // Cleared again by CloseMyDialog before the form closes.
            isOpen = true;
            progressValue = 0;
            selectedRows = new List<int>();
            selectedSnakeRows = new List<int>();
            firstLoad = true;
            // At this point the grid usually holds few or no rows. Setting Maximum below Minimum
            // lowers Minimum to match: with 0 rows both bounds end up 0. The bounds are read once
            // here and do not follow later row changes by themselves.
            numericUpDown2.Minimum = decimal.One;
            numericUpDown2.Maximum = resultGrid.Rows.Count;
            numericUpDown4.Minimum = decimal.One;
            numericUpDown4.Maximum = resultGrid.Rows.Count;
            toolStripStatusLabel2.Text = ResourceLookup.LookupString(12010);
            positionStatusLabel.Text = ResourceLookup.LookupString(12010);
            toolStripStatusLabel5.Text = ResourceLookup.LookupString(12010);
            toolStripStatusLabel7.Text = ResourceLookup.LookupString(12008);
            countStatusLabel.Text = ResourceLookup.LookupString(12008);
            // Mirrors the three SelectedIndex values assigned just below (0, 2, 4); keep both in
            // step when changing a default.
            filterSelections = new List<int>
            {
                0,
                2,
                4
            };
            // Each filter combo must already hold at least 1, 3 and 5 items respectively, or these
            // assignments throw ArgumentOutOfRangeException.
            firstFilterCombo.SelectedIndex = 0;
            secondFilterCombo.SelectedIndex = 2;
            thirdFilterCombo.SelectedIndex = 4;
            modeCombo.SelectedIndex = 0;
            comboBox3.SelectedIndex = 0;
            actionCombo.SelectedIndex = 0;
            partIds = new List<int>();
            filterIndices = new List<int>();
            // Read from a second GetInfo call rather than from modelInfo, so it reflects the model
            // state at this moment.
            modelPath = model.GetInfo().ModelPath;
            comboBox7.SelectedIndex = 0;
            UpdateToolLayout();
            // Written and saved before LoadSettings, so the stored value is in place when the
            // settings are read.
            BelriRen.Properties.Settings.Default.value = ResourceLookup.LookupString(12013);
            BelriRen.Properties.Settings.Default.Save();
            modelSettings.LoadSettings();
            // Each pair holds a model path at index 0 and a saved text at index 1. The first pair
            // whose path equals the current model path exactly (ordinal, case-sensitive) wins.
            // With no match, textBox11 keeps the default from CurrentModelInfo.
            for (int i = 0; i < modelSettings.PrimaryPairs.Count; i++)
            {
                if (modelSettings.PrimaryPairs[i][0] == modelInfo.ModelPath)
                {
                    textBox11.Text = modelSettings.PrimaryPairs[i][1];
                    break;
                }
            }

            // Same lookup as above, for the secondary pairs and textBox12.
            for (int j = 0; j < modelSettings.SecondaryPairs.Count; j++)
            {
                if (modelSettings.SecondaryPairs[j][0] == modelInfo.ModelPath)
                {
                    textBox12.Text = modelSettings.SecondaryPairs[j][1];
                    break;
                }
            }

            // Runs after both text boxes hold their final startup values.
            SetSettingsFilePath();

            // Attaches help for the form and the SaveLoad control; the helper object itself is not
            // kept.
            new pelnovel.UIHelp(this, helpProvider, saveLoad, ResourceLookup.LookupString(12001));

            // Localization is applied after all control texts and items above are in place.
            localization = new pelnovel.CSLocalization(ResourceLookup.LookupString(11995));
            localization.Localize(this);
            label47.Text = pelnovel.Constants.GetProtectedVersion();
            // Setting Checked in code raises CheckedChanged. With AutoCheck on, it also unchecks
            // the other radio buttons in the same container, after every field is initialized.
            radioButton2.Checked = true;
        }

        /// <summary>
        /// Backed by a static field, so the value is shared by every dialog instance rather than
        /// held per form.
        /// </summary>
        public static MainDialog.TypeOfVolume VolumeType
        {
            get
            {
                return volumeType;
            }

            set
            {
                volumeType = value;
            }
        }

        /// <summary>
        /// Only this class and its subclasses can replace the list; other code can still add or
        /// remove threads through the returned reference.
        /// </summary>
        public List<Thread> PartsPickerThreads
        {
            get { return partsPickerThreads; }
            protected set { partsPickerThreads = value; }
        }

        public string PickPartsString
        {
            get { return pickPartsString; }
            protected set { pickPartsString = value; }
        }

        public string PickSnakesString
        {
            get { return pickSnakesString; }
            protected set { pickSnakesString = value; }
        }

        public List<string> RepetivePartsGUID
        {
            get { return repetivePartsGuid; }
            set { repetivePartsGuid = value; }
        }

        /// <summary>
        /// Keyed by an int; a duplicate key passed to Add throws, while the indexer overwrites the
        /// existing entry.
        /// </summary>
        public Dictionary<int, ModelObject> SnakesForSelecting
        {
            get { return snakesForSelecting; }
            set { snakesForSelecting = value; }
        }
        public Events TSEvents
        {
            get { return tsEvents; }
            protected set { tsEvents = value; }
        }

        /// <summary>
        /// Write-only: it stores the info, then builds both default texts from model path, a
        /// resource string, model name and a second resource string. Each write sits in its own
        /// empty catch. If value is null, modelInfo becomes null, both reads throw and are
        /// swallowed, and both boxes keep their previous text.
        /// </summary>
        private ModelInfo CurrentModelInfo
        {
            set
            {
                modelInfo = value;
                try
                {
                    textBox12.Text = modelInfo.ModelPath + ResourceLookup.LookupString(11972) + modelInfo.ModelName + ResourceLookup.LookupString(11962);
                }
                catch
                {
                }

                try
                {
                    textBox11.Text = modelInfo.ModelPath + ResourceLookup.LookupString(11972) + modelInfo.ModelName + ResourceLookup.LookupString(11953);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Expects "hours:minutes" text and returns a comparer-style sign. The hour difference wins
        /// when nonzero: "10:05" vs "09:50" gives 1. Otherwise the minute difference is returned:
        /// "09:50" vs "09:05" gives 45. Anything after a second colon is ignored, so "9:30:59" vs
        /// "9:30:00" gives 0. A missing colon throws IndexOutOfRangeException, non-numeric parts
        /// throw FormatException, and null throws NullReferenceException.
        /// </summary>
        public static int CompareTime(string time1, string time2)
        {
            string[] parts1 = time1.Split(':');
            int hours1 = int.Parse(parts1[0]);
            int minutes1 = int.Parse(parts1[1]);
            string[] parts2 = time2.Split(':');
            int hours2 = int.Parse(parts2[0]);
            int minutes2 = int.Parse(parts2[1]);
            int hourDifference = hours1 - hours2;
            if (hourDifference != 0)
            {
                return hourDifference;
            }

            return minutes1 - minutes2;
        }

        /// <summary>
        /// Strips every char that is not a decimal digit, letter, separator, punctuation or symbol,
        /// then parses. For example, "12.5\r\n" becomes "12.5" because CR and LF are control
        /// characters. Superscripts and fractions such as '²' are not decimal digits and are
        /// removed too. A null text throws before any try block.
        /// </summary>
        public static double ParseDouble(string text, System.Globalization.CultureInfo cultureInfo = null)
        {
        
            double result = 0.0;

            string s = new string(text.ToCharArray().Where(c => char.IsDigit(c)|| char.IsLetter(c) || char.IsSeparator(c) || char.IsPunctuation(c) || char.IsSymbol(c)).ToArray());
        
            // With an explicit culture there is no fallback: a bad string throws FormatException
            // to the caller.
            if (cultureInfo != null)
            {
                result = double.Parse(s, cultureInfo);
            }
            
            else
            {
                // Tries the current culture first, then the invariant culture, then returns 0.0. A
                // string valid in the current culture is never retried, even if it means something
                // else there: under en-US, "1,5" parses as 15 because the comma is a group
                // separator. An empty string fails both parses and yields 0.0.
                try
                {
                    result = double.Parse(s, Thread.CurrentThread.CurrentCulture);
                }
                catch
                {
                    try
                    {
                        result = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        result = 0.0;
                    }
                }
            }
        
            return result;
        }
        /// <summary>
        /// Closes this dialog.
        /// </summary>
        public void CloseMyDialog()
        {
            isOpen = false;
            // isOpen is cleared before Close is marshalled to the UI thread. Invoke blocks the
            // calling thread until Close has run, and it throws InvalidOperationException if the
            // window handle does not exist yet.
            Invoke(new MethodInvoker(Close));
        }

        /// <summary>
        /// Static, so it is shared by every dialog instance.
        /// </summary>
        public static TypeOfTool ToolType;

        /// <summary>
        /// These public delegate fields are assigned to instance methods in the constructor and
        /// stay null until then.
        /// </summary>
        public AddPartItem AddPartItemDelegate;

        public AddSnakeItem AddSnakeItemDelegate;

        public CloseDialog CloseDialogDelegate;

        public FirstSelected FirstSelectedDelegate;

        public NewLoadModel NewModelLoadDelegate;

        public SelectedNewPart SelectedNewPartDelegate;

        public SetProgress SetProgressDelegate;

        /// <summary>
        /// Static lists copied item by item into comboBox6 and comboBox4 by the constructor.
        /// </summary>
        private static readonly string[] ComboItemsA;

        private static readonly string[] ComboItemsB;

        private static TypeOfUI CurrentUI;

        private AppSettings modelSettings;

        /// <summary>
        /// Starts at -1, a value no grid row index can take; previousIndex uses the same start.
        /// </summary>
        private int lastSelectedIndex;

        private bool isOpen;

        private PaletteStore dialogState;

        private int currentIndex;

        private PartManager modelTools;

        private string lastFilterText;

        private string nameFilter;

        private bool isBusy;

        private bool isLoading;

        private bool isSaving;

        private bool firstLoad;

        private bool autoRefresh;

        private Model model;

        private ModelInfo modelInfo;

        private string modelPath;

        private List<string> partNames;

        private int previousIndex;

        private bool isReady;

        private TypeFilters typeFilter;

        private AttributeWriter controlBinder;

        private int selectedMode;

        private List<int> partIds;

        /// <summary>
        /// Not set in the constructor, so it stays null until another member assigns it.
        /// </summary>
        private List<List<PartPosition2>> positionGroups;

        private pelnovel.CSLocalization localization;

        private bool isSorting;

        private bool isEditing;

        private int progressValue;

        private bool includeChildren;

        private List<int> filterSelections;

        private List<int> filterIndices;

        private List<int> selectedRows;

        private List<int> selectedSnakeRows;

        private Mode snakeMode;

        private int rangeIndex;

        private int sizeIndex;

        private Rectangle dragBox;

        private int dragStartRow;

        private int dragEndRow;

        /// <summary>
        /// Also left null by the constructor.
        /// </summary>
        private List<int> rowsToUpdate;

        private AddingParts addingParts;

        private static TypeOfVolume volumeType;

        private List<Thread> partsPickerThreads;

        private string pickPartsString;

        private string pickSnakesString;

        private List<string> repetivePartsGuid;

        private Dictionary<int, ModelObject> snakesForSelecting;

        private Events tsEvents;

        private IContainer components;

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so its handler may touch controls
        /// directly.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;

        private Tekla.Structures.Dialog.UIControls.SaveLoad saveLoad;

        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// BackgroundWorker raises ProgressChanged and RunWorkerCompleted on the thread that
        /// started it when that thread has a Windows Forms synchronization context.
        /// </summary>
        private BackgroundWorker calcWorker;

        private TabControl tabControl1;

        private TabPage tabPage1;

        private TableLayoutPanel tableLayoutPanel2;

        private TableLayoutPanel tableLayoutPanel3;

        private CheckBox checkBox1;

        private TextBox stepTextBox;

        private TextBox startTextBox;

        private Label label1;

        private Label label2;

        /// <summary>
        /// The constructor reads this grid's row count once, to bound numericUpDown2 and
        /// numericUpDown4.
        /// </summary>
        private DataGridView resultGrid;

        private TableLayoutPanel tableLayoutPanel4;

        private TableLayoutPanel tableLayoutPanel5;

        private Button button1;

        private Button button2;

        private Button button3;

        private TableLayoutPanel tableLayoutPanel6;

        /// <summary>
        /// These three combos start at indices 0, 2 and 4, matching filterSelections.
        /// </summary>
        private ComboBox firstFilterCombo;

        private ComboBox secondFilterCombo;

        private ComboBox thirdFilterCombo;

        private Button button4;

        private Button button5;

        private Button button6;

        private Panel panel1;

        private Label label3;

        private NumericUpDown numericUpDown1;

        private TabPage tabPage2;

        private GroupBox groupBox1;

        private Label label4;

        private Label label5;

        private ComboBox nameFilterCombo;

        private ComboBox comboBox1;

        private ComboBox scopeCombo;

        private GroupBox groupBox2;

        private Label label6;

        private Label label7;

        private CheckBox checkBox2;

        private Label label8;

        private Label label9;

        private NumericUpDown numericUpDown2;

        private NumericUpDown numericUpDown3;

        private NumericUpDown numericUpDown4;

        private Button button7;

        private TabPage tabPage3;

        private PictureBox pictureBox1;

        private Label label10;

        private TabPage tabPage4;

        private TableLayoutPanel tableLayoutPanel7;

        private Button button8;

        private Button button9;

        private ComboBox comboBox2;

        private Button button10;

        private Button button11;

        private Button button12;

        private TextBox searchTextBox;

        private TabPage tabPage5;

        private GroupBox groupBox3;

        private Label label11;

        private Label label12;

        private Label label13;

        private Label label14;

        private Label label15;

        private TextBox textBox1;

        private TextBox textBox2;

        private TextBox textBox3;

        private TextBox textBox4;

        private TextBox textBox5;

        private Label label16;

        private Label label17;

        private Label label18;

        private Label label19;

        private Label label20;

        private Label label21;

        /// <summary>
        /// Bound with textBox6 as the fifth pair and set to index 0 at startup.
        /// </summary>
        private ComboBox modeCombo;

        private Label label22;

        private TextBox textBox6;

        private Label label23;

        private GroupBox groupBox4;

        private TextBox textBox7;

        private Label label24;

        private Label label25;

        private Label label26;

        /// <summary>
        /// Its CustomFormat comes from GetNormalizedDatePattern in the constructor.
        /// </summary>
        private DateTimePicker dateTimePicker1;

        private Label label27;

        private Label label28;

        private Label label29;

        private Label label30;

        private Button button13;

        private TextBox textBox8;

        private Label label31;

        private ComboBox comboBox3;

        private Button button14;

        private GroupBox groupBox5;

        private CheckBox checkBox3;

        private CheckBox checkBox4;

        private CheckBox checkBox5;

        private CheckBox checkBox6;

        private HelpProvider helpProvider;

        private TableLayoutPanel tableLayoutPanel8;

        private ComboBox actionCombo;

        private ContextMenuStrip contextMenuStrip1;

        private ContextMenuStrip contextMenuStrip2;

        private ToolStripMenuItem toolStripMenuItem1;

        private Label label32;

        private TextBox textBox9;

        private Label label33;

        private ComboBox sizeCombo;

        private ComboBox rangeCombo;

        private ToolStripMenuItem toolStripMenuItem2;

        private ToolStripMenuItem toolStripMenuItem3;

        private ToolStripTextBox toolStripTextBox1;

        private ToolStripMenuItem toolStripMenuItem4;

        private Label label34;

        private Label label35;

        private Label label36;

        private TableLayoutPanel tableLayoutPanel9;

        private DataGridView dataGridView1;

        private TableLayoutPanel tableLayoutPanel10;

        private Label label37;

        private Label label38;

        private Label label39;

        private Label label40;

        private Label label41;

        private FlowLayoutPanel flowLayoutPanel1;

        private Button button15;

        private Button button16;

        private Label label42;

        private Button button17;

        private ToolStripMenuItem toolStripMenuItem5;

        private ToolStripSeparator toolStripSeparator1;

        private GroupBox groupBox6;

        private ComboBox comboBox4;

        private ComboBox comboBox5;

        private TextBox textBox10;

        private ComboBox comboBox6;

        private Label label43;

        private ToolStripMenuItem toolStripMenuItem6;

        private ComboBox comboBox7;

        private Label label44;

        private Label label45;

        private ImageList imageList1;

        private Label label46;

        private ComboBox comboBox8;

        private ComboBox comboBox9;

        private CheckBox checkBox7;

        private TableLayoutPanel tableLayoutPanel11;

        private Button button18;

        private Button button19;

        /// <summary>
        /// First filled by CurrentModelInfo, then replaced by a saved primary pair when one matches
        /// the model path.
        /// </summary>
        private TextBox textBox11;

        private Button button20;

        private CheckBox checkBox8;

        private TableLayoutPanel tableLayoutPanel12;

        private Button button21;

        private Button button22;

        /// <summary>
        /// Same as textBox11, using the secondary pairs.
        /// </summary>
        private TextBox textBox12;

        private Button button23;

        private CheckBox checkBox9;

        /// <summary>
        /// Same thread rules as calcWorker apply to its progress and completion events.
        /// </summary>
        private BackgroundWorker partWorker;

        private ComboBox comboBox10;

        private Tekla.Structures.Dialog.UIControls.ImageListComboBox imageListComboBox1;

        private Tekla.Structures.Dialog.UIControls.ImageListComboBox imageListComboBox2;

        private Label label47;

        private Label label48;

        private RadioButton radioButton1;

        private RadioButton radioButton2;

        private TableLayoutPanel tableLayoutPanel13;

        private DateTimePicker dateTimePicker2;

        private Button button24;

        private Button button25;

        private TextBox textBox13;

        private Panel panel2;

        private Panel panel3;

        private Panel panel4;

        private DataGridViewTextBoxColumn column1;

        private DataGridViewTextBoxColumn column2;

        private CustomGridColumn column3;

        /// <summary>
        /// A combo-box cell shows a value only if it appears in the column's item list; any other
        /// value makes the grid raise DataError.
        /// </summary>
        private DataGridViewComboBoxColumn column4;

        private DataGridViewComboBoxColumn column5;

        private DataGridViewTextBoxColumn column6;

        private DataGridViewTextBoxColumn column7;

        private DataGridViewTextBoxColumn column8;

        private DataGridViewTextBoxColumn column9;

        private DataGridViewTextBoxColumn column10;

        private DataGridViewTextBoxColumn column11;

        private DataGridViewTextBoxColumn column12;

        private DataGridViewTextBoxColumn column13;

        private DataGridViewTextBoxColumn column14;

        private DataGridViewTextBoxColumn column15;

        private DataGridViewTextBoxColumn column16;

        private DataGridViewTextBoxColumn column17;

        private DataGridViewTextBoxColumn column18;

        private DataGridViewTextBoxColumn column19;

        private DataGridViewTextBoxColumn column20;

        private DataGridViewTextBoxColumn column21;

        private DataGridViewTextBoxColumn column22;

        private DataGridViewTextBoxColumn column23;

        private DataGridViewTextBoxColumn column24;

        private DataGridViewTextBoxColumn column25;

        private StatusStrip statusStrip1;

        private ToolStripStatusLabel toolStripStatusLabel1;

        private ToolStripStatusLabel toolStripStatusLabel2;

        private ToolStripStatusLabel toolStripStatusLabel3;

        private ToolStripStatusLabel positionStatusLabel;

        private ToolStripStatusLabel toolStripStatusLabel4;

        private ToolStripStatusLabel toolStripStatusLabel5;

        private ToolStripStatusLabel toolStripStatusLabel6;

        private ToolStripStatusLabel toolStripStatusLabel7;

        private ToolStripStatusLabel toolStripStatusLabel8;

        private ToolStripStatusLabel toolStripStatusLabel9;

        private ToolStripStatusLabel toolStripStatusLabel10;

        private ToolStripStatusLabel toolStripStatusLabel11;

        private ToolStripStatusLabel toolStripStatusLabel12;

        /// <summary>
        /// Starts with the same resource text as toolStripStatusLabel7.
        /// </summary>
        private ToolStripStatusLabel countStatusLabel;

        private NumericTextBox numericTextBox1;

        private NumericTextBox numericTextBox2;

        private NumericTextBox numericTextBox3;

        private NumericTextBox numericTextBox4;

        private NumericTextBox numericTextBox5;

        private NumericTextBox numericTextBox6;

        private NumericTextBox numericTextBox7;

        private TextBox textBox14;

        private Panel partsPanel;

        private CheckBox checkBox10;

        private DataGridViewTextBoxColumn column26;

        private DataGridViewTextBoxColumn column27;

        private DataGridViewTextBoxColumn column28;

        private DataGridViewTextBoxColumn column29;

        private DataGridViewTextBoxColumn column30;

        private DataGridViewTextBoxColumn column31;

        private DataGridViewTextBoxColumn column32;

        private DataGridViewTextBoxColumn column33;

        private DataGridViewTextBoxColumn column34;

        private DataGridViewTextBoxColumn column35;

        private DataGridViewTextBoxColumn column36;

        private DataGridViewTextBoxColumn column37;

        private DataGridViewTextBoxColumn column38;

        private DataGridViewTextBoxColumn column39;

        private DataGridViewTextBoxColumn column40;

        private DataGridViewTextBoxColumn column41;

        private DataGridViewTextBoxColumn column42;

        private DataGridViewTextBoxColumn column43;

        private DataGridViewTextBoxColumn column44;

        private DataGridViewTextBoxColumn column45;

        private DataGridViewTextBoxColumn column46;

        private DataGridViewTextBoxColumn column47;

        /// <summary>
        /// The same item-list rule as column4 and column5 applies to these combo columns.
        /// </summary>
        private DataGridViewComboBoxColumn column48;

        private DataGridViewComboBoxColumn column49;

        private DataGridViewTextBoxColumn column50;

        private DataGridViewTextBoxColumn column51;

        private DataGridViewTextBoxColumn column52;

        private DataGridViewTextBoxColumn column53;

        private DataGridViewTextBoxColumn column54;

        private DataGridViewTextBoxColumn column55;

        private DataGridViewTextBoxColumn column56;

        private DataGridViewTextBoxColumn column57;

        private DataGridViewTextBoxColumn column58;

        private DataGridViewTextBoxColumn column59;

        private DataGridViewTextBoxColumn column60;

        private DataGridViewTextBoxColumn column61;

        private DataGridViewTextBoxColumn column62;

        private DataGridViewTextBoxColumn column63;

        private DataGridViewTextBoxColumn column64;

        private DataGridViewTextBoxColumn column65;

        private DataGridViewTextBoxColumn column66;

        private DataGridViewTextBoxColumn column67;

        private DataGridViewTextBoxColumn column68;

        private DataGridViewTextBoxColumn column69;

        private DataGridViewTextBoxColumn column70;

        private DataGridViewTextBoxColumn column71;

        private DataGridViewTextBoxColumn column72;

        private DataGridViewTextBoxColumn column73;

        private DataGridViewTextBoxColumn column74;

        private DataGridViewTextBoxColumn column75;

        /// <summary>
        /// Same custom column type as column3.
        /// </summary>
        private CustomGridColumn column76;

        private DataGridViewTextBoxColumn column77;

        private DataGridViewTextBoxColumn column78;

        private DataGridViewTextBoxColumn column79;

        private DataGridViewTextBoxColumn column80;

        private DataGridViewTextBoxColumn column81;

        private DataGridViewTextBoxColumn column82;

        private DataGridViewTextBoxColumn column83;

        private DataGridViewTextBoxColumn column84;

        private DataGridViewTextBoxColumn column85;

        private DataGridViewTextBoxColumn column86;

        private DataGridViewTextBoxColumn column87;

        private DataGridViewTextBoxColumn column88;

        private DataGridViewTextBoxColumn column89;

        private DataGridViewTextBoxColumn column90;

        private DataGridViewTextBoxColumn column91;

        private DataGridViewTextBoxColumn column92;

        private DataGridViewTextBoxColumn column93;

        private DataGridViewTextBoxColumn column94;

        private DataGridViewTextBoxColumn column95;

        private DataGridViewTextBoxColumn column96;
    }
}
