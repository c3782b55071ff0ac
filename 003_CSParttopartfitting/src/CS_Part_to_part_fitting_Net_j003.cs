/*
 * Provides the plugin dialog for a Tekla Structures connection, with controls named for flange
 * weld type, stiffness, weld detail and inspection, plus a tab of weld-symbol fields for above and
 * below. InitializeComponent builds the controls and binds each input to a connection attribute
 * name through structuresExtender, usually with a filter checkbox that carries the same attribute
 * name. Selection handlers keep dependent controls in step: the weld-type choice picks which
 * stiffness and detail image lists apply and whether the distance field is usable, and the
 * stiffness choice gates the stiffener-weld controls. Button events go to the base form's Apply,
 * Modify, Get and on/off actions, except that modify mode index 1 reloads or rebuilds each
 * selected connection and writes every dialog value onto it through SetSelectedModelObject.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using pelnovel;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;

/// <summary>
/// Derives from PluginFormBase, which supplies the Apply, Modify, Get, ToggleSelection and
/// GetAttributeValue/SetAttributeValue calls used below.
/// </summary>
public class CS_Part_to_part_fitting_Net_j003 : PluginFormBase
{
    // Init Localization and model instance
    private readonly CSLocalization CsLocalization;
    /// <summary>
    /// Used only to commit the changes made by the modify path for mode index 1.
    /// </summary>
    private readonly Model _model;
    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private SaveLoad saveLoad1;
    private TableLayoutPanel tableLayoutOuter;
    private HelpProvider helpProvider1;
    private TabControl tabControl1;
    private TabPage tabPageWeld;
    private TabPage tabPage2;
    private Label label24;
    private Label label23;
    private PictureBox pictureBox1;
    private Label labelWeldType;
    private Label labelWeldingMethod;
    private TextBox textBoxDistanceFlange;
    private ComboBox comboBoxWeldingMethod;
    /// <summary>
    /// Its selected index drives imageComboBoxWeldTypeFlange_SelectedIndexChanged, which swaps the
    /// image lists of the stiffness and weld-detail combos.
    /// </summary>
    private ImageListComboBox imageComboBoxWeldTypeFlange;
    private CheckBox checkBoxDistanceFlange;
    private PictureBox pictureWeldType;
    private TabPage tabPageFinish;
    private TextBox textBoxPrefixAbove;
    private CheckBox checkBoxPrefixAbove;
    private CheckBox checkBoxPrefixBelow;
    private TextBox textBoxPrefixBelow;
    private ImageList imageListWeldSymbolType;
    private ImageListComboBox imageComboBoxTypeAbove;
    private CheckBox checkBoxTypeAbove;
    private ImageListComboBox imageComboBoxTypeBelow;
    private CheckBox checkBoxTypeBelow;
    private TextBox textBoxSizeBelow;
    private TextBox textBoxSizeAbove;
    private Label labelSize;
    private Label labelType;
    private Label labelPrefix;
    private CheckBox checkBoxSizeBelow;
    private CheckBox checkBoxSizeAbove;
    private ImageListComboBox imageComboBoxContourAbove;
    private ImageList imageListContour;
    private CheckBox checkBoxContourBelow;
    private ImageListComboBox imageComboBoxContourBelow;
    private CheckBox checkBoxContourAbove;
    private Label labelContour;
    private ImageListComboBox imageComboBoxFinishAbove;
    private Label labelFinish;
    private CheckBox checkBoxFinishAbove;
    private ImageList imageListFinish;
    private ImageListComboBox imageComboBoxFinishBelow;
    private CheckBox checkBoxFinishBelow;
    private CheckBox checkBoxAngleAbove;
    private TextBox textBoxAngleBelow;
    private TextBox textBoxAngleAbove;
    private CheckBox checkBoxRootOpeningBelow;
    private CheckBox checkBoxRootOpeningAbove;
    private TextBox textBoxRootOpeningBelow;
    private TextBox textBoxRootOpeningAbove;
    private Label labelRootOpening;
    private Label labelAngle;
    private CheckBox checkBoxAngleBelow;
    private ImageList imageListAround;
    private Label labelAround;
    private ImageListComboBox imageComboBoxAround;
    private CheckBox checkBoxAround;
    private ImageListComboBox imageComboBoxShopSite;
    private Label labelShopSite;
    private ImageList imageListShopSite;
    private CheckBox checkBoxLength;
    private Label labelLength;
    private TextBox textBoxLength;
    private CheckBox checkBoxShopSite;
    private ComboBox comboBoxProcess;
    private Label labelProcess;
    private CheckBox checkBoxProcess;
    private CheckBox checkBoxReferenceText;
    private TextBox textBoxReferenceText;
    private Label labelReferenceText;
    private CheckBox checkBoxIntermittentLength;
    private TextBox textBoxIntermittentLength;
    private Label labelIntermittentLength;
    private CheckBox checkBoxPitch;
    private TextBox textBoxPitch;
    private Label labelPitch;
    private ComboBox comboBoxPlacement;
    private Label labelPlacement;
    private CheckBox checkBoxPlacement;
    private CheckBox checkBoxWeldTypeFlange;
    private CheckBox checkBoxWeldingMethod;
    /// <summary>
    /// Starts with no image list; the weld-type handler assigns one of imageListStiffness1 to
    /// imageListStiffness7, or null for the first weld type.
    /// </summary>
    private ImageListComboBox imageComboBoxStiffness;
    /// <summary>
    /// The stiffness lists differ in size: 1 and 2 hold six images, 5 holds four, and 3, 4, 6 and 7
    /// hold two each.
    /// </summary>
    private ImageList imageListStiffness1;
    private ImageList imageListStiffness4;
    private ImageList imageListStiffness3;
    private ImageList imageListWeldType;
    private ImageList imageListStiffness2;
    private Label labelVersion;
    private ImageList imageListStiffness5;
    private ImageList imageListStiffness6;
    private ImageList imageListStiffness7;
    private Label labelWeldPPInspectionWeb;
    private Label labelWeldPPInspection;
    private ComboBox comboBoxWeldPPInspectionWeb;
    private ComboBox comboBoxWeldPPInspectionTopFlange;
    private CheckBox checkBoxWeldPPInspectionTopFlange;
    private CheckBox checkBoxWeldPPInspectionWeb;
    private ImageListComboBox imageComboBoxWeldDetail;
    private ImageList imageListWeldDetail1;
    private ImageList imageListWeldDetail2;
    /// <summary>
    /// Index 0 enables textBoxSetStiffLength; any other index disables it.
    /// </summary>
    private ComboBox comboBoxShowStiffWeld;
    private CheckBox checkBoxSetStiffLength;
    private CheckBox checkBoxShowStiffWeld;
    private TextBox textBoxSetStiffLength;
    private OkApplyModifyGetOnOffCancel okApplyModifyGetOnOffCancel1;
    private Panel panel1;
    /// <summary>
    /// Index 1 selects the reload-or-rebuild path in the modify handler, and any other index uses
    /// the base Modify. The index is also written to the connection as an attribute.
    /// </summary>
    private ComboBox comboBoxModifyMode;

    public CS_Part_to_part_fitting_Net_j003()
    {
        try
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CS_Part_to_part_fitting_Net_j003));

            // Runs before the help, localization and version steps, because those act on controls
            // that InitializeComponent creates.
            this.InitializeComponent();

            // Contextual help UIPosition
            new UIPosition(this, true);
            new pelnovel.UIHelp(this, helpProvider1, saveLoad1, StringTable.aju(7372));

            CsLocalization = new CSLocalization(StringTable.aju(7367));
            // Localizes the form after the controls exist, so the texts that InitializeComponent
            // assigns are replaced.
            CsLocalization.Localize(this);

            labelVersion.Text = Constants.GetProtectedVersion();

            // Create Model instance
            _model = new Model();
        }
        catch (Exception exc)
        {
            exc.ToString();
        }
    }

    /// <summary>
    /// Uses the same rule as the stiffness handler: the length box is editable only while index 0
    /// is chosen.
    /// </summary>
    private void comboBoxShowStiffWeld_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (comboBoxShowStiffWeld.SelectedIndex == 0)
        {
            textBoxSetStiffLength.Enabled = true;
            return;
        }
        textBoxSetStiffLength.Enabled = false;
    }

    private void imageComboBoxStiffness_MouseWheel(object sender, MouseEventArgs e)
    {
        imageComboBoxStiffness.Focus();
    }

    /// <summary>
    /// Enables the stiffener-weld combo only for weld-type indexes 1 to 4, which use
    /// imageListStiffness1 to imageListStiffness4, and only for stiffness index 1 or 3. For
    /// example, weld index 2 with stiffness 3 enables it. Weld index 3 or 4 uses a two-image list,
    /// so in practice only stiffness 1 enables it there.
    /// </summary>
    private void imageComboBoxStiffness_SelectedIndexChanged(object sender, EventArgs e)
    {
        int weldTypeIndex = imageComboBoxWeldTypeFlange.SelectedIndex;
        bool stiffenerWeldType = weldTypeIndex >= 1 && weldTypeIndex <= 4;
        bool stiffenerSelected = (imageComboBoxStiffness.SelectedIndex == 1) ||
                                 (imageComboBoxStiffness.SelectedIndex == 3);

        if (stiffenerWeldType && stiffenerSelected)
        {
            comboBoxShowStiffWeld.Enabled = true;
            // Applies the show-combo rule again here, so the length box matches that combo as soon
            // as it becomes enabled.
            if (comboBoxShowStiffWeld.SelectedIndex == 0)
            {
                textBoxSetStiffLength.Enabled = true;
            }
            else
            {
                textBoxSetStiffLength.Enabled = false;
            }
        }
        else
        {
            // Both controls are disabled together, so no stiffener length can be edited unless the
            // stiffener combo applies.
            comboBoxShowStiffWeld.Enabled = false;
            textBoxSetStiffLength.Enabled = false;
        }
    }

    /// <summary>
    /// Moves focus to the combo under the wheel so that it, and not another control, takes the
    /// scroll.
    /// </summary>
    private void imageComboBoxWeldTypeFlange_MouseWheel(object sender, MouseEventArgs e)
    {
        imageComboBoxWeldTypeFlange.Focus();
    }

    private void imageComboBoxWeldTypeFlange_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Turns the zero-based index into cases 1 to 8, one for each of the eight images in
        // imageListWeldType. An index of -1 gives 0, which matches no case, so the image lists
        // stay as they were.
        int weldTypeFlange = imageComboBoxWeldTypeFlange.SelectedIndex + 1;

        // The distance fields are usable for cases 1 to 5 only. For example, index 5 gives case 6,
        // so both distance controls are disabled.
        bool distanceEnabled = weldTypeFlange <= 5;
        checkBoxDistanceFlange.Enabled = distanceEnabled;
        textBoxDistanceFlange.Enabled = distanceEnabled;

        switch (weldTypeFlange)
        {
            // The first weld type has no stiffness or detail choice, so both combos lose their
            // lists and are disabled.
            case 1:
                imageComboBoxStiffness.ImageList = null;
                imageComboBoxStiffness.Enabled = false;
                imageComboBoxWeldDetail.ImageList = null;
                imageComboBoxWeldDetail.Enabled = false;
                break;

            case 2:
                imageComboBoxStiffness.ImageList = imageListStiffness1;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = imageListWeldDetail1;
                imageComboBoxWeldDetail.Enabled = true;
                break;

            case 3:
                imageComboBoxStiffness.ImageList = imageListStiffness2;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = imageListWeldDetail1;
                imageComboBoxWeldDetail.Enabled = true;
                break;

            case 4:
                imageComboBoxStiffness.ImageList = imageListStiffness3;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = imageListWeldDetail1;
                imageComboBoxWeldDetail.Enabled = true;
                break;

            // Case 5 is the only case that uses imageListWeldDetail2; cases 2 to 4 share
            // imageListWeldDetail1.
            case 5:
                imageComboBoxStiffness.ImageList = imageListStiffness4;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = imageListWeldDetail2;
                imageComboBoxWeldDetail.Enabled = true;
                break;

            // Cases 6 to 8 keep a stiffness choice but have no weld detail.
            case 6:
                imageComboBoxStiffness.ImageList = imageListStiffness5;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = null;
                imageComboBoxWeldDetail.Enabled = false;
                break;

            case 7:
                imageComboBoxStiffness.ImageList = imageListStiffness6;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = null;
                imageComboBoxWeldDetail.Enabled = false;
                break;

            case 8:
                imageComboBoxStiffness.ImageList = imageListStiffness7;
                imageComboBoxStiffness.Enabled = true;
                imageComboBoxWeldDetail.ImageList = null;
                imageComboBoxWeldDetail.Enabled = false;
                break;
        }
    }

    /// <summary>
    /// handle conversion from the old version
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_Load(object sender, EventArgs e)
    {
        // Each listed combo that holds a negative stored index, such as -1, is reset to 0, the
        // first item. This gives the selection handlers and later attribute writes a valid index
        // to work with.
        if (GetAttributeValue<int>(imageComboBoxWeldTypeFlange) < 0)
        {
            SetAttributeValue(imageComboBoxWeldTypeFlange, 0);
        }
        if (GetAttributeValue<int>(comboBoxWeldPPInspectionTopFlange) < 0)
        {
            SetAttributeValue(comboBoxWeldPPInspectionTopFlange, 0);
        }
        if (GetAttributeValue<int>(comboBoxWeldPPInspectionWeb) < 0)
        {
            SetAttributeValue(comboBoxWeldPPInspectionWeb, 0);
        }
        if (GetAttributeValue<int>(comboBoxWeldingMethod) < 0)
        {
            SetAttributeValue(comboBoxWeldingMethod, 0);
        }
        if (GetAttributeValue<int>(imageComboBoxTypeAbove) < 0)
        {
            SetAttributeValue(imageComboBoxTypeAbove, 0);
        }
        if (GetAttributeValue<int>(imageComboBoxTypeBelow) < 0)
        {
            SetAttributeValue(imageComboBoxTypeBelow, 0);
        }
        if (GetAttributeValue<int>(imageComboBoxFinishAbove) < 0)
        {
            SetAttributeValue(imageComboBoxFinishAbove, 0);
        }
        if (GetAttributeValue<int>(imageComboBoxFinishBelow) < 0)
        {
            SetAttributeValue(imageComboBoxFinishBelow, 0);
        }
        if (GetAttributeValue<int>(comboBoxProcess) < 0)
        {
            SetAttributeValue(comboBoxProcess, 0);
        }
        if (GetAttributeValue<int>(comboBoxPlacement) < 0)
        {
            SetAttributeValue(comboBoxPlacement, 0);
        }
    }

    /// <summary>
    /// The form has KeyPreview set, so it sees a Tab key first and moves focus forward through tab
    /// stops, including nested controls, and wraps at the end.
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\t')
        {
            SelectNextControl(ActiveControl, true, true, true, true);
        }
    }

    /// <summary>
    /// handle apply event
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_ApplyClicked(object sender, EventArgs e)
    {
        Apply();
    }

    /// <summary>
    /// handle cancel event
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_CancelClicked(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// handle get event
    /// </summary>
    private void saveLoad1_GetClicked(object sender, EventArgs e)
    {
        Get();
    }

    /// <summary>
    /// handle  modify event
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_ModifyClicked(object sender, EventArgs e)
    {
        // In mode 1 the selected connections are processed one at a time, and the changes are
        // committed once after the loop. Any other mode uses the base Modify.
        if (comboBoxModifyMode.SelectedIndex == 1)
        {
            // Get picked objects
            List<Connection> selectedConnections = pelnovel.Extensions.Extensions.ToList<Connection>(new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects()).ToList();

            foreach (Connection connection in selectedConnections)
            {
                // A connection whose name matches the name InitializeComponent gives this form is
                // updated in place. The file attributes load first, and the dialog values written
                // afterwards override them.
                if (connection.Name.Equals(StringTable.aju(7418)))
                {
                    connection.LoadAttributesFromFile(StringTable.aju(7193));
                    SetSelectedModelObject(connection);

                    connection.Modify();
                    continue;
                }
                // The parts are read before the delete. Indexing [0] requires the connection to
                // have at least one secondary object.
                ModelObject primary = connection.GetPrimaryObject();
                ModelObject secondary = connection.GetSecondaryObjects()[0] as ModelObject;

                connection.Delete();

                // The replacement gets the form's name and the fixed Number shown, then the
                // original primary and secondary parts.
                Connection newConnection = new Connection
                {
                    Name = StringTable.aju(7418),
                    Number = -100000
                };
                newConnection.SetPrimaryObject(primary);
                newConnection.SetSecondaryObject(secondary);

                // The order matters: file attributes, then dialog values, then Insert, so the new
                // connection is created with the dialog's settings.
                newConnection.LoadAttributesFromFile(StringTable.aju(7193));
                SetSelectedModelObject(newConnection);
                newConnection.Insert();
            }

            // Save model
            _model.CommitChanges();
        }
        else
        {
            Modify();
        }
    }

    /// <summary>
    /// Handle ok event
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_OkClicked(object sender, EventArgs e)
    {
        // Apply runs before Close, so the values are applied while the controls still exist.
        Apply();
        Close();
    }

    /// <summary>
    /// Handle on/off click events
    /// </summary>
    private void CS_Part_to_part_fitting_Net_j003_OnOffClicked(object sender, EventArgs e)
    {
        ToggleSelection();
    }

    /// <summary>
    /// Copies the dialog's current values onto the connection under the same attribute names the
    /// controls are bound to in InitializeComponent. The filter checkboxes are not read, so every
    /// field is written, including disabled ones.
    /// </summary>
    private void SetSelectedModelObject(Connection connection)
    {
        double distance;
        // When the text does not parse, TryParse leaves 0 in the value, and that 0 is still
        // written. For example, an empty distance box stores 0.
        bool dis1Result = double.TryParse(textBoxDistanceFlange.Text, out distance);

        double setLength;
        bool setLength1Result = double.TryParse(textBoxSetStiffLength.Text, out setLength);

        // Combo selections are stored as their zero-based index, so a combo with nothing selected
        // stores -1.
        connection.SetAttribute(StringTable.aju(7184), comboBoxModifyMode.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7212), distance);
        connection.SetAttribute(StringTable.aju(7200), comboBoxWeldingMethod.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7217), imageComboBoxWeldTypeFlange.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7245), imageComboBoxStiffness.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7250), comboBoxWeldPPInspectionWeb.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7265), comboBoxWeldPPInspectionTopFlange.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7282), imageComboBoxWeldDetail.SelectedIndex);

        connection.SetAttribute(StringTable.aju(7559), comboBoxShowStiffWeld.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7570), setLength);

        // The prefix boxes are parsed as numbers like the other text fields. Only the reference
        // text is stored as a string.
        double prefixAbove;
        double.TryParse(textBoxPrefixAbove.Text, out prefixAbove);

        double prefixBelow;
        double.TryParse(textBoxPrefixBelow.Text, out prefixBelow);

        double sizeBelow;
        double.TryParse(textBoxSizeBelow.Text, out sizeBelow);

        double sizeAbove;
        double.TryParse(textBoxSizeAbove.Text, out sizeAbove);

        double angleBelow;
        double.TryParse(textBoxAngleBelow.Text, out angleBelow);

        double angleAbove;
        double.TryParse(textBoxAngleAbove.Text, out angleAbove);

        double rootOpeningBelow;
        double.TryParse(textBoxRootOpeningBelow.Text, out rootOpeningBelow);

        double rootOpeningAbove;
        double.TryParse(textBoxRootOpeningAbove.Text, out rootOpeningAbove);

        double length;
        double.TryParse(textBoxLength.Text, out length);

        double intermittentLength;
        double.TryParse(textBoxIntermittentLength.Text, out intermittentLength);

        double pitch;
        double.TryParse(textBoxPitch.Text, out pitch);

        connection.SetAttribute(StringTable.aju(7599), prefixAbove);
        connection.SetAttribute(StringTable.aju(7614), prefixBelow);
        connection.SetAttribute(StringTable.aju(7629), imageComboBoxTypeAbove.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7644), imageComboBoxTypeBelow.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7651), sizeBelow);
        connection.SetAttribute(StringTable.aju(7665), sizeAbove);
        connection.SetAttribute(StringTable.aju(7431), imageComboBoxContourAbove.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7467), imageComboBoxContourBelow.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7487), imageComboBoxFinishAbove.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7500), imageComboBoxFinishBelow.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7505), angleBelow);
        connection.SetAttribute(StringTable.aju(7526), angleAbove);
        connection.SetAttribute(StringTable.aju(7819), rootOpeningBelow);
        connection.SetAttribute(StringTable.aju(7833), rootOpeningAbove);
        connection.SetAttribute(StringTable.aju(7855), imageComboBoxAround.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7867), imageComboBoxShopSite.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7863), length);
        connection.SetAttribute(StringTable.aju(7884), comboBoxProcess.SelectedIndex);
        connection.SetAttribute(StringTable.aju(7902), textBoxReferenceText.Text);
        connection.SetAttribute(StringTable.aju(7914), intermittentLength);
        connection.SetAttribute(StringTable.aju(7930), pitch);
        connection.SetAttribute(StringTable.aju(7695), comboBoxPlacement.SelectedIndex);
    }

    /// <summary>
    /// Disposes the components container, which owns the image lists created with it, and then runs
    /// the base cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control and image list and binds each input through structuresExtender to an
    /// attribute name, type and bind property. It marks each checkbox as a filter sharing its
    /// input's attribute name, and loads images and the icon from resources. The fixed 742 by 421
    /// table holds save/load on top, the tab panel in the middle and the button bar at the bottom.
    /// Layout stays suspended until all properties are set, and the button, selection, mouse-wheel,
    /// Load and KeyPress events are wired to this form's handlers.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(CS_Part_to_part_fitting_Net_j003));
        imageListStiffness3 = new ImageList(components);
        tableLayoutPanel1 = new TableLayoutPanel();
        okApplyModifyGetOnOffCancel1 = new OkApplyModifyGetOnOffCancel();
        saveLoad1 = new SaveLoad();
        panel1 = new Panel();
        comboBoxModifyMode = new ComboBox();
        tabControl1 = new TabControl();
        tabPageWeld = new TabPage();
        checkBoxSetStiffLength = new CheckBox();
        checkBoxShowStiffWeld = new CheckBox();
        textBoxSetStiffLength = new TextBox();
        comboBoxShowStiffWeld = new ComboBox();
        imageComboBoxWeldDetail = new ImageListComboBox();
        comboBoxWeldPPInspectionWeb = new ComboBox();
        comboBoxWeldPPInspectionTopFlange = new ComboBox();
        checkBoxWeldPPInspectionTopFlange = new CheckBox();
        checkBoxWeldPPInspectionWeb = new CheckBox();
        labelWeldPPInspectionWeb = new Label();
        labelWeldPPInspection = new Label();
        imageComboBoxStiffness = new ImageListComboBox();
        checkBoxWeldTypeFlange = new CheckBox();
        checkBoxWeldingMethod = new CheckBox();
        pictureWeldType = new PictureBox();
        checkBoxDistanceFlange = new CheckBox();
        imageComboBoxWeldTypeFlange = new ImageListComboBox();
        imageListWeldType = new ImageList(components);
        comboBoxWeldingMethod = new ComboBox();
        textBoxDistanceFlange = new TextBox();
        labelWeldType = new Label();
        labelWeldingMethod = new Label();
        tabPageFinish = new TabPage();
        comboBoxPlacement = new ComboBox();
        labelPlacement = new Label();
        checkBoxPlacement = new CheckBox();
        checkBoxPitch = new CheckBox();
        textBoxPitch = new TextBox();
        labelPitch = new Label();
        checkBoxIntermittentLength = new CheckBox();
        textBoxIntermittentLength = new TextBox();
        labelIntermittentLength = new Label();
        checkBoxReferenceText = new CheckBox();
        textBoxReferenceText = new TextBox();
        labelReferenceText = new Label();
        checkBoxProcess = new CheckBox();
        comboBoxProcess = new ComboBox();
        labelProcess = new Label();
        checkBoxLength = new CheckBox();
        labelLength = new Label();
        textBoxLength = new TextBox();
        checkBoxShopSite = new CheckBox();
        labelShopSite = new Label();
        checkBoxAround = new CheckBox();
        labelAround = new Label();
        checkBoxRootOpeningBelow = new CheckBox();
        checkBoxRootOpeningAbove = new CheckBox();
        textBoxRootOpeningBelow = new TextBox();
        textBoxRootOpeningAbove = new TextBox();
        labelRootOpening = new Label();
        labelAngle = new Label();
        checkBoxAngleBelow = new CheckBox();
        checkBoxAngleAbove = new CheckBox();
        textBoxAngleBelow = new TextBox();
        textBoxAngleAbove = new TextBox();
        checkBoxFinishBelow = new CheckBox();
        imageListContour = new ImageList(components);
        checkBoxFinishAbove = new CheckBox();
        labelFinish = new Label();
        checkBoxContourBelow = new CheckBox();
        checkBoxContourAbove = new CheckBox();
        labelContour = new Label();
        checkBoxSizeBelow = new CheckBox();
        checkBoxSizeAbove = new CheckBox();
        textBoxSizeBelow = new TextBox();
        textBoxSizeAbove = new TextBox();
        labelSize = new Label();
        checkBoxTypeBelow = new CheckBox();
        labelType = new Label();
        checkBoxTypeAbove = new CheckBox();
        checkBoxPrefixBelow = new CheckBox();
        textBoxPrefixBelow = new TextBox();
        checkBoxPrefixAbove = new CheckBox();
        labelPrefix = new Label();
        textBoxPrefixAbove = new TextBox();
        imageComboBoxShopSite = new ImageListComboBox();
        imageListShopSite = new ImageList(components);
        imageComboBoxAround = new ImageListComboBox();
        imageListAround = new ImageList(components);
        imageComboBoxFinishBelow = new ImageListComboBox();
        imageListFinish = new ImageList(components);
        imageComboBoxFinishAbove = new ImageListComboBox();
        imageComboBoxContourBelow = new ImageListComboBox();
        imageComboBoxContourAbove = new ImageListComboBox();
        imageComboBoxTypeBelow = new ImageListComboBox();
        imageListWeldSymbolType = new ImageList(components);
        imageComboBoxTypeAbove = new ImageListComboBox();
        tabPage2 = new TabPage();
        labelVersion = new Label();
        label24 = new Label();
        label23 = new Label();
        pictureBox1 = new PictureBox();
        imageListWeldDetail1 = new ImageList(components);
        tableLayoutOuter = new TableLayoutPanel();
        helpProvider1 = new HelpProvider();
        imageListStiffness1 = new ImageList(components);
        imageListStiffness4 = new ImageList(components);
        imageListStiffness2 = new ImageList(components);
        imageListStiffness5 = new ImageList(components);
        imageListStiffness6 = new ImageList(components);
        imageListStiffness7 = new ImageList(components);
        imageListWeldDetail2 = new ImageList(components);
        tableLayoutPanel1.SuspendLayout();
        panel1.SuspendLayout();
        tabControl1.SuspendLayout();
        tabPageWeld.SuspendLayout();
        ((ISupportInitialize)pictureWeldType).BeginInit();
        tabPageFinish.SuspendLayout();
        tabPage2.SuspendLayout();
        ((ISupportInitialize)pictureBox1).BeginInit();
        SuspendLayout();
        // 
        // imageListStiffness3
        // 
        imageListStiffness3.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(7704));
        imageListStiffness3.TransparentColor = Color.Transparent;
        imageListStiffness3.Images.SetKeyName(0, StringTable.aju(7730));
        imageListStiffness3.Images.SetKeyName(1, StringTable.aju(7769));
        // 
        // tableLayoutPanel1
        // 
        structuresExtender.SetAttributeName(tableLayoutPanel1, null);
        structuresExtender.SetAttributeTypeName(tableLayoutPanel1, null);
        structuresExtender.SetBindPropertyName(tableLayoutPanel1, null);
        tableLayoutPanel1.ColumnCount = 1;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Controls.Add(okApplyModifyGetOnOffCancel1, 0, 2);
        tableLayoutPanel1.Controls.Add(saveLoad1, 0, 0);
        tableLayoutPanel1.Controls.Add(panel1, 0, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.MaximumSize = new Size(742, 421);
        tableLayoutPanel1.MinimumSize = new Size(742, 421);
        tableLayoutPanel1.Name = StringTable.aju(7783);
        tableLayoutPanel1.RowCount = 3;
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.Size = new Size(742, 421);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // okApplyModifyGetOnOffCancel1
        // 
        structuresExtender.SetAttributeName(okApplyModifyGetOnOffCancel1, null);
        structuresExtender.SetAttributeTypeName(okApplyModifyGetOnOffCancel1, null);
        structuresExtender.SetBindPropertyName(okApplyModifyGetOnOffCancel1, null);
        okApplyModifyGetOnOffCancel1.Dock = DockStyle.Bottom;
        okApplyModifyGetOnOffCancel1.Location = new Point(3, 389);
        okApplyModifyGetOnOffCancel1.MaximumSize = new Size(730, 29);
        okApplyModifyGetOnOffCancel1.MinimumSize = new Size(730, 29);
        okApplyModifyGetOnOffCancel1.Name = StringTable.aju(7797);
        okApplyModifyGetOnOffCancel1.Size = new Size(730, 29);
        okApplyModifyGetOnOffCancel1.TabIndex = 19;
        okApplyModifyGetOnOffCancel1.OkClicked += new EventHandler(CS_Part_to_part_fitting_Net_j003_OkClicked);
        okApplyModifyGetOnOffCancel1.ApplyClicked += new EventHandler(CS_Part_to_part_fitting_Net_j003_ApplyClicked);
        okApplyModifyGetOnOffCancel1.ModifyClicked += new EventHandler(CS_Part_to_part_fitting_Net_j003_ModifyClicked);
        okApplyModifyGetOnOffCancel1.GetClicked += new EventHandler(saveLoad1_GetClicked);
        okApplyModifyGetOnOffCancel1.OnOffClicked += new EventHandler(CS_Part_to_part_fitting_Net_j003_OnOffClicked);
        okApplyModifyGetOnOffCancel1.CancelClicked += new EventHandler(CS_Part_to_part_fitting_Net_j003_CancelClicked);
        // 
        // saveLoad1
        // 
        structuresExtender.SetAttributeName(saveLoad1, null);
        structuresExtender.SetAttributeTypeName(saveLoad1, null);
        saveLoad1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        structuresExtender.SetBindPropertyName(saveLoad1, null);
        saveLoad1.Dock = DockStyle.Top;
        saveLoad1.HelpFileType = SaveLoad.HelpFileTypeEnum.General;
        saveLoad1.HelpKeyword = "";
        saveLoad1.HelpUrl = "";
        saveLoad1.Location = new Point(3, 3);
        saveLoad1.Name = StringTable.aju(8081);
        saveLoad1.SaveAsText = "";
        saveLoad1.Size = new Size(736, 43);
        saveLoad1.TabIndex = 0;
        saveLoad1.UserDefinedHelpFilePath = null;
        // 
        // panel1
        // 
        structuresExtender.SetAttributeName(panel1, null);
        structuresExtender.SetAttributeTypeName(panel1, null);
        structuresExtender.SetBindPropertyName(panel1, null);
        panel1.Controls.Add(comboBoxModifyMode);
        panel1.Controls.Add(tabControl1);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(3, 52);
        panel1.Name = StringTable.aju(8111);
        panel1.Size = new Size(736, 331);
        panel1.TabIndex = 20;
        // 
        // comboBoxModifyMode
        // 
        structuresExtender.SetAttributeName(comboBoxModifyMode, StringTable.aju(7184));
        structuresExtender.SetAttributeTypeName(comboBoxModifyMode, StringTable.aju(8096));
        structuresExtender.SetBindPropertyName(comboBoxModifyMode, StringTable.aju(8120));
        comboBoxModifyMode.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxModifyMode.FormattingEnabled = true;
        comboBoxModifyMode.Items.AddRange(new object[] { StringTable.aju(8138), StringTable.aju(8146) });
        comboBoxModifyMode.Location = new Point(9, 6);
        comboBoxModifyMode.Name = StringTable.aju(8190);
        comboBoxModifyMode.Size = new Size(180, 21);
        comboBoxModifyMode.TabIndex = 19;
        // 
        // tabControl1
        // 
        structuresExtender.SetAttributeName(tabControl1, null);
        structuresExtender.SetAttributeTypeName(tabControl1, null);
        structuresExtender.SetBindPropertyName(tabControl1, null);
        tabControl1.Controls.Add(tabPageWeld);
        tabControl1.Controls.Add(tabPageFinish);
        tabControl1.Controls.Add(tabPage2);
        tabControl1.Dock = DockStyle.Bottom;
        tabControl1.Location = new Point(0, 33);
        tabControl1.MaximumSize = new Size(736, 298);
        tabControl1.MinimumSize = new Size(736, 298);
        tabControl1.Name = StringTable.aju(7945);
        tabControl1.SelectedIndex = 0;
        tabControl1.Size = new Size(736, 298);
        tabControl1.TabIndex = 18;
        // 
        // tabPageWeld
        // 
        structuresExtender.SetAttributeName(tabPageWeld, null);
        structuresExtender.SetAttributeTypeName(tabPageWeld, null);
        tabPageWeld.AutoScroll = true;
        structuresExtender.SetBindPropertyName(tabPageWeld, null);
        tabPageWeld.Controls.Add(checkBoxSetStiffLength);
        tabPageWeld.Controls.Add(checkBoxShowStiffWeld);
        tabPageWeld.Controls.Add(textBoxSetStiffLength);
        tabPageWeld.Controls.Add(comboBoxShowStiffWeld);
        tabPageWeld.Controls.Add(imageComboBoxWeldDetail);
        tabPageWeld.Controls.Add(comboBoxWeldPPInspectionWeb);
        tabPageWeld.Controls.Add(comboBoxWeldPPInspectionTopFlange);
        tabPageWeld.Controls.Add(checkBoxWeldPPInspectionTopFlange);
        tabPageWeld.Controls.Add(checkBoxWeldPPInspectionWeb);
        tabPageWeld.Controls.Add(labelWeldPPInspectionWeb);
        tabPageWeld.Controls.Add(labelWeldPPInspection);
        tabPageWeld.Controls.Add(imageComboBoxStiffness);
        tabPageWeld.Controls.Add(checkBoxWeldTypeFlange);
        tabPageWeld.Controls.Add(checkBoxWeldingMethod);
        tabPageWeld.Controls.Add(pictureWeldType);
        tabPageWeld.Controls.Add(checkBoxDistanceFlange);
        tabPageWeld.Controls.Add(imageComboBoxWeldTypeFlange);
        tabPageWeld.Controls.Add(comboBoxWeldingMethod);
        tabPageWeld.Controls.Add(textBoxDistanceFlange);
        tabPageWeld.Controls.Add(labelWeldType);
        tabPageWeld.Controls.Add(labelWeldingMethod);
        tabPageWeld.Location = new Point(4, 22);
        tabPageWeld.Name = StringTable.aju(7942);
        tabPageWeld.Padding = new Padding(3);
        tabPageWeld.Size = new Size(728, 272);
        tabPageWeld.TabIndex = 2;
        tabPageWeld.Text = StringTable.aju(7958);
        tabPageWeld.UseVisualStyleBackColor = true;
        // 
        // checkBoxSetStiffLength
        // 
        structuresExtender.SetAttributeName(checkBoxSetStiffLength, StringTable.aju(7570));
        structuresExtender.SetAttributeTypeName(checkBoxSetStiffLength, null);
        checkBoxSetStiffLength.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxSetStiffLength, null);
        checkBoxSetStiffLength.Checked = true;
        checkBoxSetStiffLength.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxSetStiffLength, true);
        checkBoxSetStiffLength.Location = new Point(549, 149);
        checkBoxSetStiffLength.Name = StringTable.aju(7968);
        checkBoxSetStiffLength.Size = new Size(15, 14);
        checkBoxSetStiffLength.TabIndex = 23;
        checkBoxSetStiffLength.UseVisualStyleBackColor = true;
        // 
        // checkBoxShowStiffWeld
        // 
        structuresExtender.SetAttributeName(checkBoxShowStiffWeld, StringTable.aju(7559));
        structuresExtender.SetAttributeTypeName(checkBoxShowStiffWeld, null);
        checkBoxShowStiffWeld.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxShowStiffWeld, null);
        checkBoxShowStiffWeld.Checked = true;
        checkBoxShowStiffWeld.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxShowStiffWeld, true);
        checkBoxShowStiffWeld.Location = new Point(528, 122);
        checkBoxShowStiffWeld.Name = StringTable.aju(7998);
        checkBoxShowStiffWeld.Size = new Size(15, 14);
        checkBoxShowStiffWeld.TabIndex = 22;
        checkBoxShowStiffWeld.UseVisualStyleBackColor = true;
        // 
        // textBoxSetStiffLength
        // 
        structuresExtender.SetAttributeName(textBoxSetStiffLength, StringTable.aju(7570));
        structuresExtender.SetAttributeTypeName(textBoxSetStiffLength, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxSetStiffLength, StringTable.aju(8003));
        textBoxSetStiffLength.Location = new Point(570, 146);
        textBoxSetStiffLength.Name = StringTable.aju(8006);
        textBoxSetStiffLength.Size = new Size(68, 20);
        textBoxSetStiffLength.TabIndex = 21;
        // 
        // comboBoxShowStiffWeld
        // 
        structuresExtender.SetAttributeName(comboBoxShowStiffWeld, StringTable.aju(7559));
        structuresExtender.SetAttributeTypeName(comboBoxShowStiffWeld, StringTable.aju(8096));
        structuresExtender.SetBindPropertyName(comboBoxShowStiffWeld, StringTable.aju(8120));
        comboBoxShowStiffWeld.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxShowStiffWeld.FormattingEnabled = true;
        comboBoxShowStiffWeld.Items.AddRange(new object[] { StringTable.aju(8019), StringTable.aju(8035) });
        comboBoxShowStiffWeld.Location = new Point(549, 119);
        comboBoxShowStiffWeld.Name = StringTable.aju(8050);
        comboBoxShowStiffWeld.Size = new Size(89, 21);
        comboBoxShowStiffWeld.TabIndex = 20;
        comboBoxShowStiffWeld.SelectedIndexChanged += new EventHandler(comboBoxShowStiffWeld_SelectedIndexChanged);
        // 
        // imageComboBoxWeldDetail
        // 
        structuresExtender.SetAttributeName(imageComboBoxWeldDetail, StringTable.aju(7282));
        structuresExtender.SetAttributeTypeName(imageComboBoxWeldDetail, StringTable.aju(8096));
        imageComboBoxWeldDetail.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxWeldDetail.BackColor = Color.Transparent;
        imageComboBoxWeldDetail.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxWeldDetail, StringTable.aju(8120));
        imageComboBoxWeldDetail.DefaultValue = "";
        imageComboBoxWeldDetail.HoverColor = Color.DodgerBlue;
        imageComboBoxWeldDetail.ImageList = null;
        imageComboBoxWeldDetail.Location = new Point(386, 119);
        imageComboBoxWeldDetail.MaximumSize = new Size(5000, 5000);
        imageComboBoxWeldDetail.MinimumSize = new Size(110, 74);
        imageComboBoxWeldDetail.Name = StringTable.aju(6285);
        imageComboBoxWeldDetail.SelectedIndex = -1;
        imageComboBoxWeldDetail.SelectedItem = null;
        imageComboBoxWeldDetail.Size = new Size(110, 74);
        imageComboBoxWeldDetail.TabIndex = 19;
        imageComboBoxWeldDetail.ToolTipText = "";
        // 
        // comboBoxWeldPPInspectionWeb
        // 
        structuresExtender.SetAttributeName(comboBoxWeldPPInspectionWeb, StringTable.aju(7250));
        structuresExtender.SetAttributeTypeName(comboBoxWeldPPInspectionWeb, StringTable.aju(8096));
        structuresExtender.SetBindPropertyName(comboBoxWeldPPInspectionWeb, StringTable.aju(8120));
        comboBoxWeldPPInspectionWeb.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxWeldPPInspectionWeb.FormattingEnabled = true;
        comboBoxWeldPPInspectionWeb.Items.AddRange(new object[] { StringTable.aju(6290), StringTable.aju(6313) });
        comboBoxWeldPPInspectionWeb.Location = new Point(168, 206);
        comboBoxWeldPPInspectionWeb.Name = StringTable.aju(7250);
        comboBoxWeldPPInspectionWeb.Size = new Size(74, 21);
        comboBoxWeldPPInspectionWeb.TabIndex = 18;
        // 
        // comboBoxWeldPPInspectionTopFlange
        // 
        structuresExtender.SetAttributeName(comboBoxWeldPPInspectionTopFlange, StringTable.aju(7265));
        structuresExtender.SetAttributeTypeName(comboBoxWeldPPInspectionTopFlange, StringTable.aju(8096));
        structuresExtender.SetBindPropertyName(comboBoxWeldPPInspectionTopFlange, StringTable.aju(8120));
        comboBoxWeldPPInspectionTopFlange.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxWeldPPInspectionTopFlange.FormattingEnabled = true;
        comboBoxWeldPPInspectionTopFlange.Items.AddRange(new object[] { StringTable.aju(6290), StringTable.aju(6313) });
        comboBoxWeldPPInspectionTopFlange.Location = new Point(168, 177);
        comboBoxWeldPPInspectionTopFlange.Name = StringTable.aju(7265);
        comboBoxWeldPPInspectionTopFlange.Size = new Size(74, 21);
        comboBoxWeldPPInspectionTopFlange.TabIndex = 17;
        // 
        // checkBoxWeldPPInspectionTopFlange
        // 
        structuresExtender.SetAttributeName(checkBoxWeldPPInspectionTopFlange, StringTable.aju(6304));
        structuresExtender.SetAttributeTypeName(checkBoxWeldPPInspectionTopFlange, null);
        checkBoxWeldPPInspectionTopFlange.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxWeldPPInspectionTopFlange, null);
        checkBoxWeldPPInspectionTopFlange.Checked = true;
        checkBoxWeldPPInspectionTopFlange.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxWeldPPInspectionTopFlange, true);
        checkBoxWeldPPInspectionTopFlange.Location = new Point(149, 180);
        checkBoxWeldPPInspectionTopFlange.Name = StringTable.aju(6304);
        checkBoxWeldPPInspectionTopFlange.Size = new Size(15, 14);
        checkBoxWeldPPInspectionTopFlange.TabIndex = 16;
        checkBoxWeldPPInspectionTopFlange.UseVisualStyleBackColor = true;
        // 
        // checkBoxWeldPPInspectionWeb
        // 
        structuresExtender.SetAttributeName(checkBoxWeldPPInspectionWeb, StringTable.aju(6321));
        structuresExtender.SetAttributeTypeName(checkBoxWeldPPInspectionWeb, null);
        checkBoxWeldPPInspectionWeb.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxWeldPPInspectionWeb, null);
        checkBoxWeldPPInspectionWeb.Checked = true;
        checkBoxWeldPPInspectionWeb.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxWeldPPInspectionWeb, true);
        checkBoxWeldPPInspectionWeb.Location = new Point(149, 209);
        checkBoxWeldPPInspectionWeb.Name = StringTable.aju(6321);
        checkBoxWeldPPInspectionWeb.Size = new Size(15, 14);
        checkBoxWeldPPInspectionWeb.TabIndex = 15;
        checkBoxWeldPPInspectionWeb.UseVisualStyleBackColor = true;
        // 
        // labelWeldPPInspectionWeb
        // 
        structuresExtender.SetAttributeName(labelWeldPPInspectionWeb, null);
        structuresExtender.SetAttributeTypeName(labelWeldPPInspectionWeb, null);
        labelWeldPPInspectionWeb.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelWeldPPInspectionWeb, null);
        labelWeldPPInspectionWeb.Location = new Point(22, 209);
        labelWeldPPInspectionWeb.Name = StringTable.aju(6336);
        labelWeldPPInspectionWeb.Size = new Size(116, 13);
        labelWeldPPInspectionWeb.TabIndex = 14;
        labelWeldPPInspectionWeb.Text = StringTable.aju(6360);
        labelWeldPPInspectionWeb.TextAlign = ContentAlignment.MiddleRight;
        // 
        // labelWeldPPInspection
        // 
        structuresExtender.SetAttributeName(labelWeldPPInspection, null);
        structuresExtender.SetAttributeTypeName(labelWeldPPInspection, null);
        labelWeldPPInspection.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelWeldPPInspection, null);
        labelWeldPPInspection.Location = new Point(24, 180);
        labelWeldPPInspection.Name = StringTable.aju(6370);
        labelWeldPPInspection.Size = new Size(99, 13);
        labelWeldPPInspection.TabIndex = 13;
        labelWeldPPInspection.Text = StringTable.aju(6394);
        labelWeldPPInspection.TextAlign = ContentAlignment.MiddleRight;
        // 
        // imageComboBoxStiffness
        // 
        structuresExtender.SetAttributeName(imageComboBoxStiffness, StringTable.aju(7245));
        structuresExtender.SetAttributeTypeName(imageComboBoxStiffness, StringTable.aju(8096));
        imageComboBoxStiffness.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxStiffness.BackColor = Color.Transparent;
        imageComboBoxStiffness.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxStiffness, StringTable.aju(8120));
        imageComboBoxStiffness.DefaultValue = "";
        imageComboBoxStiffness.HoverColor = Color.DodgerBlue;
        imageComboBoxStiffness.ImageList = null;
        imageComboBoxStiffness.Location = new Point(528, 39);
        imageComboBoxStiffness.MaximumSize = new Size(5000, 5000);
        imageComboBoxStiffness.MinimumSize = new Size(110, 74);
        imageComboBoxStiffness.Name = StringTable.aju(7245);
        imageComboBoxStiffness.SelectedIndex = -1;
        imageComboBoxStiffness.SelectedItem = null;
        imageComboBoxStiffness.Size = new Size(110, 74);
        imageComboBoxStiffness.TabIndex = 12;
        imageComboBoxStiffness.ToolTipText = "";
        imageComboBoxStiffness.ImageListComboBoxSelectedIndexChanged += new EventHandler(imageComboBoxStiffness_SelectedIndexChanged);
        imageComboBoxStiffness.ImageListComboBoxMouseWheel += new MouseEventHandler(imageComboBoxStiffness_MouseWheel);
        // 
        // checkBoxWeldTypeFlange
        // 
        structuresExtender.SetAttributeName(checkBoxWeldTypeFlange, StringTable.aju(7217));
        structuresExtender.SetAttributeTypeName(checkBoxWeldTypeFlange, null);
        checkBoxWeldTypeFlange.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxWeldTypeFlange, null);
        checkBoxWeldTypeFlange.Checked = true;
        checkBoxWeldTypeFlange.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxWeldTypeFlange, true);
        checkBoxWeldTypeFlange.Location = new Point(368, 39);
        checkBoxWeldTypeFlange.Name = StringTable.aju(6158);
        checkBoxWeldTypeFlange.Size = new Size(15, 14);
        checkBoxWeldTypeFlange.TabIndex = 11;
        checkBoxWeldTypeFlange.UseVisualStyleBackColor = true;
        // 
        // checkBoxWeldingMethod
        // 
        structuresExtender.SetAttributeName(checkBoxWeldingMethod, StringTable.aju(6168));
        structuresExtender.SetAttributeTypeName(checkBoxWeldingMethod, null);
        checkBoxWeldingMethod.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxWeldingMethod, null);
        checkBoxWeldingMethod.Checked = true;
        checkBoxWeldingMethod.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxWeldingMethod, true);
        checkBoxWeldingMethod.Location = new Point(149, 238);
        checkBoxWeldingMethod.Name = StringTable.aju(6185);
        checkBoxWeldingMethod.Size = new Size(15, 14);
        checkBoxWeldingMethod.TabIndex = 10;
        checkBoxWeldingMethod.UseVisualStyleBackColor = true;
        // 
        // pictureWeldType
        // 
        structuresExtender.SetAttributeName(pictureWeldType, null);
        structuresExtender.SetAttributeTypeName(pictureWeldType, null);
        structuresExtender.SetBindPropertyName(pictureWeldType, null);
        pictureWeldType.Image = (Image)resources.GetObject(StringTable.aju(6200));
        pictureWeldType.Location = new Point(25, 39);
        pictureWeldType.Name = StringTable.aju(6222);
        pictureWeldType.Size = new Size(99, 118);
        pictureWeldType.TabIndex = 9;
        pictureWeldType.TabStop = false;
        // 
        // checkBoxDistanceFlange
        // 
        structuresExtender.SetAttributeName(checkBoxDistanceFlange, StringTable.aju(7212));
        structuresExtender.SetAttributeTypeName(checkBoxDistanceFlange, null);
        checkBoxDistanceFlange.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxDistanceFlange, null);
        checkBoxDistanceFlange.Checked = true;
        checkBoxDistanceFlange.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxDistanceFlange, true);
        checkBoxDistanceFlange.Location = new Point(132, 69);
        checkBoxDistanceFlange.Name = StringTable.aju(6234);
        checkBoxDistanceFlange.Size = new Size(15, 14);
        checkBoxDistanceFlange.TabIndex = 8;
        checkBoxDistanceFlange.UseVisualStyleBackColor = true;
        // 
        // imageComboBoxWeldTypeFlange
        // 
        structuresExtender.SetAttributeName(imageComboBoxWeldTypeFlange, StringTable.aju(7217));
        structuresExtender.SetAttributeTypeName(imageComboBoxWeldTypeFlange, StringTable.aju(8096));
        imageComboBoxWeldTypeFlange.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxWeldTypeFlange.BackColor = Color.Transparent;
        imageComboBoxWeldTypeFlange.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxWeldTypeFlange, StringTable.aju(8120));
        imageComboBoxWeldTypeFlange.DefaultValue = "";
        imageComboBoxWeldTypeFlange.HoverColor = Color.DodgerBlue;
        imageComboBoxWeldTypeFlange.ImageList = imageListWeldType;
        imageComboBoxWeldTypeFlange.Location = new Point(386, 39);
        imageComboBoxWeldTypeFlange.MaximumSize = new Size(5000, 5000);
        imageComboBoxWeldTypeFlange.MinimumSize = new Size(110, 74);
        imageComboBoxWeldTypeFlange.Name = StringTable.aju(7217);
        imageComboBoxWeldTypeFlange.SelectedIndex = 0;
        imageComboBoxWeldTypeFlange.SelectedItem = resources.GetObject(StringTable.aju(6236));
        imageComboBoxWeldTypeFlange.Size = new Size(110, 74);
        imageComboBoxWeldTypeFlange.TabIndex = 7;
        imageComboBoxWeldTypeFlange.ToolTipText = "";
        imageComboBoxWeldTypeFlange.ImageListComboBoxSelectedIndexChanged += new EventHandler(imageComboBoxWeldTypeFlange_SelectedIndexChanged);
        imageComboBoxWeldTypeFlange.ImageListComboBoxMouseWheel += new MouseEventHandler(imageComboBoxWeldTypeFlange_MouseWheel);
        // 
        // imageListWeldType
        // 
        imageListWeldType.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(6267));
        imageListWeldType.TransparentColor = Color.Transparent;
        imageListWeldType.Images.SetKeyName(0, StringTable.aju(6533));
        imageListWeldType.Images.SetKeyName(1, StringTable.aju(6544));
        imageListWeldType.Images.SetKeyName(2, StringTable.aju(6563));
        imageListWeldType.Images.SetKeyName(3, StringTable.aju(6590));
        imageListWeldType.Images.SetKeyName(4, StringTable.aju(6601));
        imageListWeldType.Images.SetKeyName(5, StringTable.aju(6596));
        imageListWeldType.Images.SetKeyName(6, StringTable.aju(6615));
        imageListWeldType.Images.SetKeyName(7, StringTable.aju(6626));
        // 
        // comboBoxWeldingMethod
        // 
        structuresExtender.SetAttributeName(comboBoxWeldingMethod, StringTable.aju(7200));
        structuresExtender.SetAttributeTypeName(comboBoxWeldingMethod, StringTable.aju(8096));
        structuresExtender.SetBindPropertyName(comboBoxWeldingMethod, StringTable.aju(8120));
        comboBoxWeldingMethod.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxWeldingMethod.FormattingEnabled = true;
        comboBoxWeldingMethod.Items.AddRange(new object[] { StringTable.aju(6653), StringTable.aju(6645), StringTable.aju(6406), StringTable.aju(6420) });
        comboBoxWeldingMethod.Location = new Point(168, 235);
        comboBoxWeldingMethod.Name = StringTable.aju(7200);
        comboBoxWeldingMethod.Size = new Size(176, 21);
        comboBoxWeldingMethod.TabIndex = 6;
        // 
        // textBoxDistanceFlange
        // 
        structuresExtender.SetAttributeName(textBoxDistanceFlange, StringTable.aju(7212));
        structuresExtender.SetAttributeTypeName(textBoxDistanceFlange, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxDistanceFlange, StringTable.aju(8003));
        textBoxDistanceFlange.Location = new Point(151, 66);
        textBoxDistanceFlange.Name = StringTable.aju(6436);
        textBoxDistanceFlange.Size = new Size(72, 20);
        textBoxDistanceFlange.TabIndex = 5;
        // 
        // labelWeldType
        // 
        structuresExtender.SetAttributeName(labelWeldType, null);
        structuresExtender.SetAttributeTypeName(labelWeldType, null);
        labelWeldType.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelWeldType, null);
        labelWeldType.Location = new Point(279, 39);
        labelWeldType.Name = StringTable.aju(6450);
        labelWeldType.Size = new Size(83, 13);
        labelWeldType.TabIndex = 3;
        labelWeldType.Text = StringTable.aju(6475);
        labelWeldType.TextAlign = ContentAlignment.MiddleRight;
        // 
        // labelWeldingMethod
        // 
        structuresExtender.SetAttributeName(labelWeldingMethod, null);
        structuresExtender.SetAttributeTypeName(labelWeldingMethod, null);
        labelWeldingMethod.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelWeldingMethod, null);
        labelWeldingMethod.CausesValidation = false;
        labelWeldingMethod.Location = new Point(23, 237);
        labelWeldingMethod.Name = StringTable.aju(6489);
        labelWeldingMethod.Size = new Size(98, 13);
        labelWeldingMethod.TabIndex = 2;
        labelWeldingMethod.Text = StringTable.aju(6482);
        labelWeldingMethod.TextAlign = ContentAlignment.MiddleRight;
        // 
        // tabPageFinish
        // 
        structuresExtender.SetAttributeName(tabPageFinish, null);
        structuresExtender.SetAttributeTypeName(tabPageFinish, null);
        tabPageFinish.AutoScroll = true;
        structuresExtender.SetBindPropertyName(tabPageFinish, null);
        tabPageFinish.Controls.Add(comboBoxPlacement);
        tabPageFinish.Controls.Add(labelPlacement);
        tabPageFinish.Controls.Add(checkBoxPlacement);
        tabPageFinish.Controls.Add(checkBoxPitch);
        tabPageFinish.Controls.Add(textBoxPitch);
        tabPageFinish.Controls.Add(labelPitch);
        tabPageFinish.Controls.Add(checkBoxIntermittentLength);
        tabPageFinish.Controls.Add(textBoxIntermittentLength);
        tabPageFinish.Controls.Add(labelIntermittentLength);
        tabPageFinish.Controls.Add(checkBoxReferenceText);
        tabPageFinish.Controls.Add(textBoxReferenceText);
        tabPageFinish.Controls.Add(labelReferenceText);
        tabPageFinish.Controls.Add(checkBoxProcess);
        tabPageFinish.Controls.Add(comboBoxProcess);
        tabPageFinish.Controls.Add(labelProcess);
        tabPageFinish.Controls.Add(checkBoxLength);
        tabPageFinish.Controls.Add(labelLength);
        tabPageFinish.Controls.Add(textBoxLength);
        tabPageFinish.Controls.Add(checkBoxShopSite);
        tabPageFinish.Controls.Add(labelShopSite);
        tabPageFinish.Controls.Add(checkBoxAround);
        tabPageFinish.Controls.Add(labelAround);
        tabPageFinish.Controls.Add(checkBoxRootOpeningBelow);
        tabPageFinish.Controls.Add(checkBoxRootOpeningAbove);
        tabPageFinish.Controls.Add(textBoxRootOpeningBelow);
        tabPageFinish.Controls.Add(textBoxRootOpeningAbove);
        tabPageFinish.Controls.Add(labelRootOpening);
        tabPageFinish.Controls.Add(labelAngle);
        tabPageFinish.Controls.Add(checkBoxAngleBelow);
        tabPageFinish.Controls.Add(checkBoxAngleAbove);
        tabPageFinish.Controls.Add(textBoxAngleBelow);
        tabPageFinish.Controls.Add(textBoxAngleAbove);
        tabPageFinish.Controls.Add(checkBoxFinishBelow);
        tabPageFinish.Controls.Add(checkBoxFinishAbove);
        tabPageFinish.Controls.Add(labelFinish);
        tabPageFinish.Controls.Add(checkBoxContourBelow);
        tabPageFinish.Controls.Add(checkBoxContourAbove);
        tabPageFinish.Controls.Add(labelContour);
        tabPageFinish.Controls.Add(checkBoxSizeBelow);
        tabPageFinish.Controls.Add(checkBoxSizeAbove);
        tabPageFinish.Controls.Add(textBoxSizeBelow);
        tabPageFinish.Controls.Add(textBoxSizeAbove);
        tabPageFinish.Controls.Add(labelSize);
        tabPageFinish.Controls.Add(checkBoxTypeBelow);
        tabPageFinish.Controls.Add(labelType);
        tabPageFinish.Controls.Add(checkBoxTypeAbove);
        tabPageFinish.Controls.Add(checkBoxPrefixBelow);
        tabPageFinish.Controls.Add(textBoxPrefixBelow);
        tabPageFinish.Controls.Add(checkBoxPrefixAbove);
        tabPageFinish.Controls.Add(labelPrefix);
        tabPageFinish.Controls.Add(textBoxPrefixAbove);
        tabPageFinish.Controls.Add(imageComboBoxShopSite);
        tabPageFinish.Controls.Add(imageComboBoxAround);
        tabPageFinish.Controls.Add(imageComboBoxFinishBelow);
        tabPageFinish.Controls.Add(imageComboBoxFinishAbove);
        tabPageFinish.Controls.Add(imageComboBoxContourBelow);
        tabPageFinish.Controls.Add(imageComboBoxContourAbove);
        tabPageFinish.Controls.Add(imageComboBoxTypeBelow);
        tabPageFinish.Controls.Add(imageComboBoxTypeAbove);
        tabPageFinish.Location = new Point(4, 22);
        tabPageFinish.Name = StringTable.aju(6503);
        tabPageFinish.Padding = new Padding(3);
        tabPageFinish.Size = new Size(728, 272);
        tabPageFinish.TabIndex = 4;
        tabPageFinish.Text = StringTable.aju(6524);
        tabPageFinish.UseVisualStyleBackColor = true;
        // 
        // comboBoxPlacement
        // 
        structuresExtender.SetAttributeName(comboBoxPlacement, StringTable.aju(7695));
        structuresExtender.SetAttributeTypeName(comboBoxPlacement, StringTable.aju(8096));
        comboBoxPlacement.AutoCompleteCustomSource.AddRange(new string[] { StringTable.aju(6799), StringTable.aju(6800) });
        structuresExtender.SetBindPropertyName(comboBoxPlacement, StringTable.aju(8120));
        comboBoxPlacement.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxPlacement.FormattingEnabled = true;
        comboBoxPlacement.Items.AddRange(new object[] { StringTable.aju(6799), StringTable.aju(6800) });
        comboBoxPlacement.Location = new Point(41, 219);
        comboBoxPlacement.Name = StringTable.aju(7695);
        comboBoxPlacement.Size = new Size(141, 21);
        comboBoxPlacement.TabIndex = 58;
        // 
        // labelPlacement
        // 
        structuresExtender.SetAttributeName(labelPlacement, null);
        structuresExtender.SetAttributeTypeName(labelPlacement, null);
        labelPlacement.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelPlacement, null);
        labelPlacement.Location = new Point(41, 199);
        labelPlacement.Name = StringTable.aju(6843);
        labelPlacement.Size = new Size(142, 13);
        labelPlacement.TabIndex = 57;
        labelPlacement.Text = StringTable.aju(6835);
        // 
        // checkBoxPlacement
        // 
        structuresExtender.SetAttributeName(checkBoxPlacement, StringTable.aju(7695));
        structuresExtender.SetAttributeTypeName(checkBoxPlacement, null);
        checkBoxPlacement.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxPlacement, null);
        checkBoxPlacement.Checked = true;
        checkBoxPlacement.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxPlacement, true);
        checkBoxPlacement.Location = new Point(19, 222);
        checkBoxPlacement.Name = StringTable.aju(6872);
        helpProvider1.SetShowHelp(checkBoxPlacement, true);
        checkBoxPlacement.Size = new Size(15, 14);
        checkBoxPlacement.TabIndex = 56;
        checkBoxPlacement.UseVisualStyleBackColor = true;
        // 
        // checkBoxPitch
        // 
        structuresExtender.SetAttributeName(checkBoxPitch, StringTable.aju(7930));
        structuresExtender.SetAttributeTypeName(checkBoxPitch, null);
        checkBoxPitch.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxPitch, null);
        checkBoxPitch.Checked = true;
        checkBoxPitch.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxPitch, true);
        checkBoxPitch.Location = new Point(606, 148);
        checkBoxPitch.Name = StringTable.aju(6895);
        checkBoxPitch.Size = new Size(15, 14);
        checkBoxPitch.TabIndex = 55;
        checkBoxPitch.UseVisualStyleBackColor = true;
        // 
        // textBoxPitch
        // 
        structuresExtender.SetAttributeName(textBoxPitch, StringTable.aju(7930));
        structuresExtender.SetAttributeTypeName(textBoxPitch, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxPitch, null);
        textBoxPitch.Location = new Point(625, 145);
        textBoxPitch.Name = StringTable.aju(7930);
        textBoxPitch.Size = new Size(50, 20);
        textBoxPitch.TabIndex = 54;
        // 
        // labelPitch
        // 
        structuresExtender.SetAttributeName(labelPitch, null);
        structuresExtender.SetAttributeTypeName(labelPitch, null);
        labelPitch.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelPitch, null);
        labelPitch.Location = new Point(625, 120);
        labelPitch.Name = StringTable.aju(6910);
        labelPitch.Size = new Size(82, 13);
        labelPitch.TabIndex = 53;
        labelPitch.Text = StringTable.aju(6669);
        // 
        // checkBoxIntermittentLength
        // 
        structuresExtender.SetAttributeName(checkBoxIntermittentLength, StringTable.aju(7914));
        structuresExtender.SetAttributeTypeName(checkBoxIntermittentLength, null);
        checkBoxIntermittentLength.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxIntermittentLength, null);
        checkBoxIntermittentLength.Checked = true;
        checkBoxIntermittentLength.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxIntermittentLength, true);
        checkBoxIntermittentLength.Location = new Point(527, 148);
        checkBoxIntermittentLength.Name = StringTable.aju(6686);
        checkBoxIntermittentLength.Size = new Size(15, 14);
        checkBoxIntermittentLength.TabIndex = 52;
        checkBoxIntermittentLength.UseVisualStyleBackColor = true;
        // 
        // textBoxIntermittentLength
        // 
        structuresExtender.SetAttributeName(textBoxIntermittentLength, StringTable.aju(7914));
        structuresExtender.SetAttributeTypeName(textBoxIntermittentLength, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxIntermittentLength, null);
        textBoxIntermittentLength.Location = new Point(546, 145);
        textBoxIntermittentLength.Name = StringTable.aju(6700);
        textBoxIntermittentLength.Size = new Size(50, 20);
        textBoxIntermittentLength.TabIndex = 51;
        // 
        // labelIntermittentLength
        // 
        structuresExtender.SetAttributeName(labelIntermittentLength, null);
        structuresExtender.SetAttributeTypeName(labelIntermittentLength, null);
        labelIntermittentLength.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelIntermittentLength, null);
        labelIntermittentLength.Location = new Point(546, 120);
        labelIntermittentLength.Name = StringTable.aju(6715);
        labelIntermittentLength.Size = new Size(72, 13);
        labelIntermittentLength.TabIndex = 50;
        labelIntermittentLength.Text = StringTable.aju(6711);
        // 
        // checkBoxReferenceText
        // 
        structuresExtender.SetAttributeName(checkBoxReferenceText, StringTable.aju(7902));
        structuresExtender.SetAttributeTypeName(checkBoxReferenceText, null);
        checkBoxReferenceText.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxReferenceText, null);
        checkBoxReferenceText.Checked = true;
        checkBoxReferenceText.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxReferenceText, true);
        checkBoxReferenceText.Location = new Point(398, 148);
        checkBoxReferenceText.Name = StringTable.aju(6720);
        checkBoxReferenceText.Size = new Size(15, 14);
        checkBoxReferenceText.TabIndex = 49;
        checkBoxReferenceText.UseVisualStyleBackColor = true;
        // 
        // textBoxReferenceText
        // 
        structuresExtender.SetAttributeName(textBoxReferenceText, StringTable.aju(7902));
        structuresExtender.SetAttributeTypeName(textBoxReferenceText, StringTable.aju(6738));
        structuresExtender.SetBindPropertyName(textBoxReferenceText, null);
        textBoxReferenceText.Location = new Point(418, 145);
        textBoxReferenceText.Name = StringTable.aju(7902);
        textBoxReferenceText.Size = new Size(100, 20);
        textBoxReferenceText.TabIndex = 48;
        // 
        // labelReferenceText
        // 
        structuresExtender.SetAttributeName(labelReferenceText, null);
        structuresExtender.SetAttributeTypeName(labelReferenceText, null);
        labelReferenceText.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelReferenceText, null);
        labelReferenceText.Location = new Point(418, 120);
        labelReferenceText.Name = StringTable.aju(6763);
        labelReferenceText.Size = new Size(75, 13);
        labelReferenceText.TabIndex = 47;
        labelReferenceText.Text = StringTable.aju(6754);
        // 
        // checkBoxProcess
        // 
        structuresExtender.SetAttributeName(checkBoxProcess, StringTable.aju(7884));
        structuresExtender.SetAttributeTypeName(checkBoxProcess, null);
        checkBoxProcess.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxProcess, null);
        checkBoxProcess.Checked = true;
        checkBoxProcess.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxProcess, true);
        checkBoxProcess.Location = new Point(299, 148);
        checkBoxProcess.Name = StringTable.aju(6780);
        checkBoxProcess.Size = new Size(15, 14);
        checkBoxProcess.TabIndex = 46;
        checkBoxProcess.UseVisualStyleBackColor = true;
        // 
        // comboBoxProcess
        // 
        structuresExtender.SetAttributeName(comboBoxProcess, StringTable.aju(7884));
        structuresExtender.SetAttributeTypeName(comboBoxProcess, StringTable.aju(8096));
        structuresExtender.SetBindPropertyName(comboBoxProcess, StringTable.aju(8120));
        comboBoxProcess.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxProcess.FormattingEnabled = true;
        comboBoxProcess.Items.AddRange(new object[] { StringTable.aju(6653), StringTable.aju(7052) });
        comboBoxProcess.Location = new Point(320, 145);
        comboBoxProcess.Name = StringTable.aju(7884);
        comboBoxProcess.Size = new Size(68, 21);
        comboBoxProcess.TabIndex = 45;
        // 
        // labelProcess
        // 
        structuresExtender.SetAttributeName(labelProcess, null);
        structuresExtender.SetAttributeTypeName(labelProcess, null);
        labelProcess.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelProcess, null);
        labelProcess.Location = new Point(320, 120);
        labelProcess.Name = StringTable.aju(7067);
        labelProcess.Size = new Size(56, 13);
        labelProcess.TabIndex = 44;
        labelProcess.Text = StringTable.aju(7068);
        // 
        // checkBoxLength
        // 
        structuresExtender.SetAttributeName(checkBoxLength, StringTable.aju(7863));
        structuresExtender.SetAttributeTypeName(checkBoxLength, null);
        checkBoxLength.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxLength, null);
        checkBoxLength.Checked = true;
        checkBoxLength.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxLength, true);
        checkBoxLength.Location = new Point(219, 148);
        checkBoxLength.Name = StringTable.aju(7080);
        checkBoxLength.Size = new Size(15, 14);
        checkBoxLength.TabIndex = 43;
        checkBoxLength.UseVisualStyleBackColor = true;
        // 
        // labelLength
        // 
        structuresExtender.SetAttributeName(labelLength, null);
        structuresExtender.SetAttributeTypeName(labelLength, null);
        labelLength.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelLength, null);
        labelLength.Location = new Point(240, 120);
        labelLength.Name = StringTable.aju(7099);
        labelLength.Size = new Size(79, 13);
        labelLength.TabIndex = 42;
        labelLength.Text = StringTable.aju(7100);
        // 
        // textBoxLength
        // 
        structuresExtender.SetAttributeName(textBoxLength, StringTable.aju(7863));
        structuresExtender.SetAttributeTypeName(textBoxLength, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxLength, null);
        textBoxLength.Location = new Point(240, 145);
        textBoxLength.Name = StringTable.aju(7117);
        textBoxLength.Size = new Size(50, 20);
        textBoxLength.TabIndex = 41;
        // 
        // checkBoxShopSite
        // 
        structuresExtender.SetAttributeName(checkBoxShopSite, StringTable.aju(7130));
        structuresExtender.SetAttributeTypeName(checkBoxShopSite, null);
        checkBoxShopSite.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxShopSite, null);
        checkBoxShopSite.Checked = true;
        checkBoxShopSite.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxShopSite, true);
        checkBoxShopSite.Location = new Point(120, 148);
        checkBoxShopSite.Name = StringTable.aju(7125);
        checkBoxShopSite.Size = new Size(15, 14);
        checkBoxShopSite.TabIndex = 40;
        checkBoxShopSite.UseVisualStyleBackColor = true;
        // 
        // labelShopSite
        // 
        structuresExtender.SetAttributeName(labelShopSite, null);
        structuresExtender.SetAttributeTypeName(labelShopSite, null);
        labelShopSite.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelShopSite, null);
        labelShopSite.Location = new Point(141, 120);
        labelShopSite.Name = StringTable.aju(7142);
        labelShopSite.Size = new Size(122, 13);
        labelShopSite.TabIndex = 38;
        labelShopSite.Text = StringTable.aju(7167);
        // 
        // checkBoxAround
        // 
        structuresExtender.SetAttributeName(checkBoxAround, StringTable.aju(7855));
        structuresExtender.SetAttributeTypeName(checkBoxAround, null);
        checkBoxAround.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxAround, null);
        checkBoxAround.Checked = true;
        checkBoxAround.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxAround, true);
        checkBoxAround.Location = new Point(19, 148);
        checkBoxAround.Name = StringTable.aju(6912);
        checkBoxAround.Size = new Size(15, 14);
        checkBoxAround.TabIndex = 37;
        checkBoxAround.UseVisualStyleBackColor = true;
        // 
        // labelAround
        // 
        structuresExtender.SetAttributeName(labelAround, null);
        structuresExtender.SetAttributeTypeName(labelAround, null);
        labelAround.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelAround, null);
        labelAround.Location = new Point(41, 120);
        labelAround.Name = StringTable.aju(6930);
        labelAround.Size = new Size(114, 13);
        labelAround.TabIndex = 36;
        labelAround.Text = StringTable.aju(6955);
        // 
        // checkBoxRootOpeningBelow
        // 
        structuresExtender.SetAttributeName(checkBoxRootOpeningBelow, StringTable.aju(7819));
        structuresExtender.SetAttributeTypeName(checkBoxRootOpeningBelow, null);
        checkBoxRootOpeningBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxRootOpeningBelow, null);
        checkBoxRootOpeningBelow.Checked = true;
        checkBoxRootOpeningBelow.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxRootOpeningBelow, true);
        checkBoxRootOpeningBelow.Location = new Point(575, 78);
        checkBoxRootOpeningBelow.Name = StringTable.aju(6974);
        checkBoxRootOpeningBelow.Size = new Size(15, 14);
        checkBoxRootOpeningBelow.TabIndex = 34;
        checkBoxRootOpeningBelow.UseVisualStyleBackColor = true;
        // 
        // checkBoxRootOpeningAbove
        // 
        structuresExtender.SetAttributeName(checkBoxRootOpeningAbove, StringTable.aju(7833));
        structuresExtender.SetAttributeTypeName(checkBoxRootOpeningAbove, null);
        checkBoxRootOpeningAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxRootOpeningAbove, null);
        checkBoxRootOpeningAbove.Checked = true;
        checkBoxRootOpeningAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxRootOpeningAbove, true);
        checkBoxRootOpeningAbove.Location = new Point(575, 52);
        checkBoxRootOpeningAbove.Name = StringTable.aju(6978);
        checkBoxRootOpeningAbove.Size = new Size(15, 14);
        checkBoxRootOpeningAbove.TabIndex = 33;
        checkBoxRootOpeningAbove.UseVisualStyleBackColor = true;
        // 
        // textBoxRootOpeningBelow
        // 
        structuresExtender.SetAttributeName(textBoxRootOpeningBelow, StringTable.aju(7819));
        structuresExtender.SetAttributeTypeName(textBoxRootOpeningBelow, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxRootOpeningBelow, null);
        textBoxRootOpeningBelow.Location = new Point(596, 75);
        textBoxRootOpeningBelow.Name = StringTable.aju(7819);
        textBoxRootOpeningBelow.Size = new Size(50, 20);
        textBoxRootOpeningBelow.TabIndex = 32;
        // 
        // textBoxRootOpeningAbove
        // 
        structuresExtender.SetAttributeName(textBoxRootOpeningAbove, StringTable.aju(7833));
        structuresExtender.SetAttributeTypeName(textBoxRootOpeningAbove, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxRootOpeningAbove, null);
        textBoxRootOpeningAbove.Location = new Point(596, 49);
        textBoxRootOpeningAbove.Name = StringTable.aju(7833);
        textBoxRootOpeningAbove.Size = new Size(50, 20);
        textBoxRootOpeningAbove.TabIndex = 31;
        // 
        // labelRootOpening
        // 
        structuresExtender.SetAttributeName(labelRootOpening, null);
        structuresExtender.SetAttributeTypeName(labelRootOpening, null);
        labelRootOpening.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelRootOpening, null);
        labelRootOpening.Location = new Point(596, 25);
        labelRootOpening.Name = StringTable.aju(6998);
        labelRootOpening.Size = new Size(53, 13);
        labelRootOpening.TabIndex = 30;
        labelRootOpening.Text = StringTable.aju(7020);
        // 
        // labelAngle
        // 
        structuresExtender.SetAttributeName(labelAngle, null);
        structuresExtender.SetAttributeTypeName(labelAngle, null);
        labelAngle.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelAngle, null);
        labelAngle.Location = new Point(517, 25);
        labelAngle.Name = StringTable.aju(7033);
        labelAngle.Size = new Size(62, 13);
        labelAngle.TabIndex = 29;
        labelAngle.Text = StringTable.aju(7030);
        // 
        // checkBoxAngleBelow
        // 
        structuresExtender.SetAttributeName(checkBoxAngleBelow, StringTable.aju(7505));
        structuresExtender.SetAttributeTypeName(checkBoxAngleBelow, null);
        checkBoxAngleBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxAngleBelow, null);
        checkBoxAngleBelow.Checked = true;
        checkBoxAngleBelow.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxAngleBelow, true);
        checkBoxAngleBelow.Location = new Point(497, 78);
        checkBoxAngleBelow.Name = StringTable.aju(5250);
        checkBoxAngleBelow.Size = new Size(15, 14);
        checkBoxAngleBelow.TabIndex = 28;
        checkBoxAngleBelow.UseVisualStyleBackColor = true;
        // 
        // checkBoxAngleAbove
        // 
        structuresExtender.SetAttributeName(checkBoxAngleAbove, StringTable.aju(5270));
        structuresExtender.SetAttributeTypeName(checkBoxAngleAbove, null);
        checkBoxAngleAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxAngleAbove, null);
        checkBoxAngleAbove.Checked = true;
        checkBoxAngleAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxAngleAbove, true);
        checkBoxAngleAbove.Location = new Point(497, 52);
        checkBoxAngleAbove.Name = StringTable.aju(5284);
        checkBoxAngleAbove.Size = new Size(15, 14);
        checkBoxAngleAbove.TabIndex = 27;
        checkBoxAngleAbove.UseVisualStyleBackColor = true;
        // 
        // textBoxAngleBelow
        // 
        structuresExtender.SetAttributeName(textBoxAngleBelow, StringTable.aju(7505));
        structuresExtender.SetAttributeTypeName(textBoxAngleBelow, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxAngleBelow, null);
        textBoxAngleBelow.Location = new Point(517, 75);
        textBoxAngleBelow.Name = StringTable.aju(7505);
        textBoxAngleBelow.Size = new Size(50, 20);
        textBoxAngleBelow.TabIndex = 26;
        // 
        // textBoxAngleAbove
        // 
        structuresExtender.SetAttributeName(textBoxAngleAbove, StringTable.aju(7526));
        structuresExtender.SetAttributeTypeName(textBoxAngleAbove, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxAngleAbove, null);
        textBoxAngleAbove.Location = new Point(517, 49);
        textBoxAngleAbove.Name = StringTable.aju(7526);
        textBoxAngleAbove.Size = new Size(50, 20);
        textBoxAngleAbove.TabIndex = 25;
        // 
        // checkBoxFinishBelow
        // 
        structuresExtender.SetAttributeName(checkBoxFinishBelow, StringTable.aju(7500));
        structuresExtender.SetAttributeTypeName(checkBoxFinishBelow, null);
        checkBoxFinishBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxFinishBelow, null);
        checkBoxFinishBelow.Checked = true;
        checkBoxFinishBelow.CheckState = CheckState.Checked;
        checkBoxFinishBelow.ImageList = imageListContour;
        structuresExtender.SetIsFilter(checkBoxFinishBelow, true);
        checkBoxFinishBelow.Location = new Point(398, 78);
        checkBoxFinishBelow.Name = StringTable.aju(5327);
        checkBoxFinishBelow.Size = new Size(15, 14);
        checkBoxFinishBelow.TabIndex = 24;
        checkBoxFinishBelow.UseVisualStyleBackColor = true;
        // 
        // imageListContour
        // 
        imageListContour.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(5330));
        imageListContour.TransparentColor = Color.Transparent;
        imageListContour.Images.SetKeyName(0, StringTable.aju(5373));
        imageListContour.Images.SetKeyName(1, StringTable.aju(5121));
        imageListContour.Images.SetKeyName(2, StringTable.aju(5141));
        imageListContour.Images.SetKeyName(3, StringTable.aju(5177));
        // 
        // checkBoxFinishAbove
        // 
        structuresExtender.SetAttributeName(checkBoxFinishAbove, StringTable.aju(7487));
        structuresExtender.SetAttributeTypeName(checkBoxFinishAbove, null);
        checkBoxFinishAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxFinishAbove, null);
        checkBoxFinishAbove.Checked = true;
        checkBoxFinishAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxFinishAbove, true);
        checkBoxFinishAbove.Location = new Point(398, 52);
        checkBoxFinishAbove.Name = StringTable.aju(5197);
        checkBoxFinishAbove.Size = new Size(15, 14);
        checkBoxFinishAbove.TabIndex = 22;
        checkBoxFinishAbove.UseVisualStyleBackColor = true;
        // 
        // labelFinish
        // 
        structuresExtender.SetAttributeName(labelFinish, null);
        structuresExtender.SetAttributeTypeName(labelFinish, null);
        labelFinish.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelFinish, null);
        labelFinish.Location = new Point(418, 25);
        labelFinish.Name = StringTable.aju(5200);
        labelFinish.Size = new Size(81, 13);
        labelFinish.TabIndex = 20;
        labelFinish.Text = StringTable.aju(5230);
        // 
        // checkBoxContourBelow
        // 
        structuresExtender.SetAttributeName(checkBoxContourBelow, StringTable.aju(7467));
        structuresExtender.SetAttributeTypeName(checkBoxContourBelow, null);
        checkBoxContourBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxContourBelow, null);
        checkBoxContourBelow.Checked = true;
        checkBoxContourBelow.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxContourBelow, true);
        checkBoxContourBelow.Location = new Point(299, 78);
        checkBoxContourBelow.Name = StringTable.aju(5246);
        checkBoxContourBelow.Size = new Size(15, 14);
        checkBoxContourBelow.TabIndex = 19;
        checkBoxContourBelow.UseVisualStyleBackColor = true;
        // 
        // checkBoxContourAbove
        // 
        structuresExtender.SetAttributeName(checkBoxContourAbove, StringTable.aju(7431));
        structuresExtender.SetAttributeTypeName(checkBoxContourAbove, null);
        checkBoxContourAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxContourAbove, null);
        checkBoxContourAbove.Checked = true;
        checkBoxContourAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxContourAbove, true);
        checkBoxContourAbove.Location = new Point(299, 52);
        checkBoxContourAbove.Name = StringTable.aju(5504);
        checkBoxContourAbove.Size = new Size(15, 14);
        checkBoxContourAbove.TabIndex = 17;
        checkBoxContourAbove.UseVisualStyleBackColor = true;
        // 
        // labelContour
        // 
        structuresExtender.SetAttributeName(labelContour, null);
        structuresExtender.SetAttributeTypeName(labelContour, null);
        labelContour.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelContour, null);
        labelContour.Location = new Point(320, 25);
        labelContour.Name = StringTable.aju(5546);
        labelContour.Size = new Size(66, 13);
        labelContour.TabIndex = 16;
        labelContour.Text = StringTable.aju(5542);
        // 
        // checkBoxSizeBelow
        // 
        structuresExtender.SetAttributeName(checkBoxSizeBelow, StringTable.aju(7651));
        structuresExtender.SetAttributeTypeName(checkBoxSizeBelow, null);
        checkBoxSizeBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxSizeBelow, null);
        checkBoxSizeBelow.Checked = true;
        checkBoxSizeBelow.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxSizeBelow, true);
        checkBoxSizeBelow.Location = new Point(219, 78);
        checkBoxSizeBelow.Name = StringTable.aju(5553);
        checkBoxSizeBelow.Size = new Size(15, 14);
        checkBoxSizeBelow.TabIndex = 14;
        checkBoxSizeBelow.UseVisualStyleBackColor = true;
        // 
        // checkBoxSizeAbove
        // 
        structuresExtender.SetAttributeName(checkBoxSizeAbove, StringTable.aju(7665));
        structuresExtender.SetAttributeTypeName(checkBoxSizeAbove, null);
        checkBoxSizeAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxSizeAbove, null);
        checkBoxSizeAbove.Checked = true;
        checkBoxSizeAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxSizeAbove, true);
        checkBoxSizeAbove.Location = new Point(219, 52);
        checkBoxSizeAbove.Name = StringTable.aju(5573);
        checkBoxSizeAbove.Size = new Size(15, 14);
        checkBoxSizeAbove.TabIndex = 13;
        checkBoxSizeAbove.UseVisualStyleBackColor = true;
        // 
        // textBoxSizeBelow
        // 
        structuresExtender.SetAttributeName(textBoxSizeBelow, StringTable.aju(7651));
        structuresExtender.SetAttributeTypeName(textBoxSizeBelow, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxSizeBelow, null);
        textBoxSizeBelow.Location = new Point(240, 75);
        textBoxSizeBelow.Name = StringTable.aju(7651);
        textBoxSizeBelow.Size = new Size(50, 20);
        textBoxSizeBelow.TabIndex = 12;
        // 
        // textBoxSizeAbove
        // 
        structuresExtender.SetAttributeName(textBoxSizeAbove, StringTable.aju(7665));
        structuresExtender.SetAttributeTypeName(textBoxSizeAbove, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxSizeAbove, null);
        helpProvider1.SetHelpNavigator(textBoxSizeAbove, HelpNavigator.Index);
        textBoxSizeAbove.Location = new Point(240, 49);
        textBoxSizeAbove.Name = StringTable.aju(7665);
        helpProvider1.SetShowHelp(textBoxSizeAbove, true);
        textBoxSizeAbove.Size = new Size(50, 20);
        textBoxSizeAbove.TabIndex = 11;
        // 
        // labelSize
        // 
        structuresExtender.SetAttributeName(labelSize, null);
        structuresExtender.SetAttributeTypeName(labelSize, null);
        labelSize.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelSize, null);
        labelSize.Location = new Point(240, 25);
        labelSize.Name = StringTable.aju(5609);
        labelSize.Size = new Size(56, 13);
        labelSize.TabIndex = 10;
        labelSize.Text = StringTable.aju(5600);
        // 
        // checkBoxTypeBelow
        // 
        structuresExtender.SetAttributeName(checkBoxTypeBelow, StringTable.aju(7644));
        structuresExtender.SetAttributeTypeName(checkBoxTypeBelow, null);
        checkBoxTypeBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxTypeBelow, null);
        checkBoxTypeBelow.Checked = true;
        checkBoxTypeBelow.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxTypeBelow, true);
        checkBoxTypeBelow.Location = new Point(99, 78);
        checkBoxTypeBelow.Name = StringTable.aju(5629);
        checkBoxTypeBelow.Size = new Size(15, 14);
        checkBoxTypeBelow.TabIndex = 9;
        checkBoxTypeBelow.UseVisualStyleBackColor = true;
        // 
        // labelType
        // 
        structuresExtender.SetAttributeName(labelType, null);
        structuresExtender.SetAttributeTypeName(labelType, null);
        labelType.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelType, null);
        labelType.Location = new Point(120, 25);
        labelType.Name = StringTable.aju(5378);
        labelType.Size = new Size(53, 13);
        labelType.TabIndex = 7;
        labelType.Text = StringTable.aju(5403);
        // 
        // checkBoxTypeAbove
        // 
        structuresExtender.SetAttributeName(checkBoxTypeAbove, StringTable.aju(7629));
        structuresExtender.SetAttributeTypeName(checkBoxTypeAbove, null);
        checkBoxTypeAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxTypeAbove, null);
        checkBoxTypeAbove.Checked = true;
        checkBoxTypeAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxTypeAbove, true);
        checkBoxTypeAbove.Location = new Point(99, 52);
        checkBoxTypeAbove.Name = StringTable.aju(5393);
        checkBoxTypeAbove.Size = new Size(15, 14);
        checkBoxTypeAbove.TabIndex = 6;
        checkBoxTypeAbove.UseVisualStyleBackColor = true;
        // 
        // checkBoxPrefixBelow
        // 
        structuresExtender.SetAttributeName(checkBoxPrefixBelow, StringTable.aju(7614));
        structuresExtender.SetAttributeTypeName(checkBoxPrefixBelow, null);
        checkBoxPrefixBelow.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxPrefixBelow, null);
        checkBoxPrefixBelow.Checked = true;
        checkBoxPrefixBelow.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxPrefixBelow, true);
        checkBoxPrefixBelow.Location = new Point(19, 78);
        checkBoxPrefixBelow.Name = StringTable.aju(5414);
        checkBoxPrefixBelow.Size = new Size(15, 14);
        checkBoxPrefixBelow.TabIndex = 4;
        checkBoxPrefixBelow.UseVisualStyleBackColor = true;
        // 
        // textBoxPrefixBelow
        // 
        structuresExtender.SetAttributeName(textBoxPrefixBelow, StringTable.aju(7614));
        structuresExtender.SetAttributeTypeName(textBoxPrefixBelow, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxPrefixBelow, null);
        textBoxPrefixBelow.Location = new Point(40, 75);
        textBoxPrefixBelow.Name = StringTable.aju(7614);
        textBoxPrefixBelow.Size = new Size(50, 20);
        textBoxPrefixBelow.TabIndex = 3;
        // 
        // checkBoxPrefixAbove
        // 
        structuresExtender.SetAttributeName(checkBoxPrefixAbove, StringTable.aju(7599));
        structuresExtender.SetAttributeTypeName(checkBoxPrefixAbove, null);
        checkBoxPrefixAbove.AutoSize = true;
        structuresExtender.SetBindPropertyName(checkBoxPrefixAbove, null);
        checkBoxPrefixAbove.Checked = true;
        checkBoxPrefixAbove.CheckState = CheckState.Checked;
        structuresExtender.SetIsFilter(checkBoxPrefixAbove, true);
        checkBoxPrefixAbove.Location = new Point(19, 52);
        checkBoxPrefixAbove.Name = StringTable.aju(5451);
        checkBoxPrefixAbove.Size = new Size(15, 14);
        checkBoxPrefixAbove.TabIndex = 2;
        checkBoxPrefixAbove.UseVisualStyleBackColor = true;
        // 
        // labelPrefix
        // 
        structuresExtender.SetAttributeName(labelPrefix, null);
        structuresExtender.SetAttributeTypeName(labelPrefix, null);
        labelPrefix.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelPrefix, null);
        labelPrefix.Location = new Point(40, 25);
        labelPrefix.Name = StringTable.aju(5464);
        labelPrefix.Size = new Size(49, 13);
        labelPrefix.TabIndex = 0;
        labelPrefix.Text = StringTable.aju(5457);
        // 
        // textBoxPrefixAbove
        // 
        structuresExtender.SetAttributeName(textBoxPrefixAbove, StringTable.aju(7599));
        structuresExtender.SetAttributeTypeName(textBoxPrefixAbove, StringTable.aju(7988));
        structuresExtender.SetBindPropertyName(textBoxPrefixAbove, null);
        textBoxPrefixAbove.Location = new Point(40, 49);
        textBoxPrefixAbove.Name = StringTable.aju(7599);
        textBoxPrefixAbove.Size = new Size(50, 20);
        textBoxPrefixAbove.TabIndex = 1;
        // 
        // imageComboBoxShopSite
        // 
        structuresExtender.SetAttributeName(imageComboBoxShopSite, StringTable.aju(7867));
        structuresExtender.SetAttributeTypeName(imageComboBoxShopSite, StringTable.aju(8096));
        imageComboBoxShopSite.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxShopSite.BackColor = Color.Transparent;
        imageComboBoxShopSite.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxShopSite, StringTable.aju(8120));
        imageComboBoxShopSite.DefaultValue = "";
        imageComboBoxShopSite.HoverColor = Color.DodgerBlue;
        imageComboBoxShopSite.ImageList = imageListShopSite;
        imageComboBoxShopSite.Location = new Point(141, 143);
        imageComboBoxShopSite.MaximumSize = new Size(5000, 5000);
        imageComboBoxShopSite.MinimumSize = new Size(68, 24);
        imageComboBoxShopSite.Name = StringTable.aju(5487);
        imageComboBoxShopSite.SelectedIndex = 0;
        imageComboBoxShopSite.SelectedItem = resources.GetObject(StringTable.aju(5495));
        imageComboBoxShopSite.Size = new Size(68, 24);
        imageComboBoxShopSite.TabIndex = 39;
        imageComboBoxShopSite.ToolTipText = "";
        // 
        // imageListShopSite
        // 
        imageListShopSite.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(5802));
        imageListShopSite.TransparentColor = Color.Transparent;
        imageListShopSite.Images.SetKeyName(0, StringTable.aju(5815));
        imageListShopSite.Images.SetKeyName(1, StringTable.aju(5829));
        // 
        // imageComboBoxAround
        // 
        structuresExtender.SetAttributeName(imageComboBoxAround, StringTable.aju(7855));
        structuresExtender.SetAttributeTypeName(imageComboBoxAround, StringTable.aju(8096));
        imageComboBoxAround.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxAround.BackColor = Color.Transparent;
        imageComboBoxAround.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxAround, StringTable.aju(8120));
        imageComboBoxAround.DefaultValue = "";
        imageComboBoxAround.HoverColor = Color.DodgerBlue;
        imageComboBoxAround.ImageList = imageListAround;
        imageComboBoxAround.Location = new Point(41, 143);
        imageComboBoxAround.MaximumSize = new Size(5000, 5000);
        imageComboBoxAround.MinimumSize = new Size(68, 24);
        imageComboBoxAround.Name = StringTable.aju(5867);
        imageComboBoxAround.SelectedIndex = 0;
        imageComboBoxAround.SelectedItem = resources.GetObject(StringTable.aju(5882));
        imageComboBoxAround.Size = new Size(68, 24);
        imageComboBoxAround.TabIndex = 35;
        imageComboBoxAround.ToolTipText = "";
        // 
        // imageListAround
        // 
        imageListAround.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(5636));
        imageListAround.TransparentColor = Color.Transparent;
        imageListAround.Images.SetKeyName(0, StringTable.aju(5666));
        imageListAround.Images.SetKeyName(1, StringTable.aju(5681));
        // 
        // imageComboBoxFinishBelow
        // 
        structuresExtender.SetAttributeName(imageComboBoxFinishBelow, StringTable.aju(7500));
        structuresExtender.SetAttributeTypeName(imageComboBoxFinishBelow, StringTable.aju(8096));
        imageComboBoxFinishBelow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxFinishBelow.BackColor = Color.Transparent;
        imageComboBoxFinishBelow.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxFinishBelow, StringTable.aju(8120));
        imageComboBoxFinishBelow.DefaultValue = "";
        imageComboBoxFinishBelow.HoverColor = Color.DodgerBlue;
        imageComboBoxFinishBelow.ImageList = imageListFinish;
        imageComboBoxFinishBelow.Location = new Point(418, 74);
        imageComboBoxFinishBelow.MaximumSize = new Size(5000, 5000);
        imageComboBoxFinishBelow.MinimumSize = new Size(68, 22);
        imageComboBoxFinishBelow.Name = StringTable.aju(7500);
        imageComboBoxFinishBelow.SelectedIndex = 0;
        imageComboBoxFinishBelow.SelectedItem = resources.GetObject(StringTable.aju(5696));
        imageComboBoxFinishBelow.Size = new Size(68, 22);
        imageComboBoxFinishBelow.TabIndex = 23;
        imageComboBoxFinishBelow.ToolTipText = "";
        // 
        // imageListFinish
        // 
        imageListFinish.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(5728));
        imageListFinish.TransparentColor = Color.Transparent;
        imageListFinish.Images.SetKeyName(0, StringTable.aju(6028));
        imageListFinish.Images.SetKeyName(1, StringTable.aju(6033));
        imageListFinish.Images.SetKeyName(2, StringTable.aju(6054));
        imageListFinish.Images.SetKeyName(3, StringTable.aju(6091));
        imageListFinish.Images.SetKeyName(4, StringTable.aju(6104));
        imageListFinish.Images.SetKeyName(5, StringTable.aju(6125));
        // 
        // imageComboBoxFinishAbove
        // 
        structuresExtender.SetAttributeName(imageComboBoxFinishAbove, StringTable.aju(7487));
        structuresExtender.SetAttributeTypeName(imageComboBoxFinishAbove, StringTable.aju(8096));
        imageComboBoxFinishAbove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxFinishAbove.BackColor = Color.Transparent;
        imageComboBoxFinishAbove.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxFinishAbove, StringTable.aju(8120));
        imageComboBoxFinishAbove.DefaultValue = "";
        imageComboBoxFinishAbove.HoverColor = Color.DodgerBlue;
        imageComboBoxFinishAbove.ImageList = imageListFinish;
        imageComboBoxFinishAbove.Location = new Point(418, 48);
        imageComboBoxFinishAbove.MaximumSize = new Size(5000, 5000);
        imageComboBoxFinishAbove.MinimumSize = new Size(68, 22);
        imageComboBoxFinishAbove.Name = StringTable.aju(7487);
        imageComboBoxFinishAbove.SelectedIndex = 0;
        imageComboBoxFinishAbove.SelectedItem = resources.GetObject(StringTable.aju(6130));
        imageComboBoxFinishAbove.Size = new Size(68, 22);
        imageComboBoxFinishAbove.TabIndex = 21;
        imageComboBoxFinishAbove.ToolTipText = "";
        // 
        // imageComboBoxContourBelow
        // 
        structuresExtender.SetAttributeName(imageComboBoxContourBelow, StringTable.aju(7467));
        structuresExtender.SetAttributeTypeName(imageComboBoxContourBelow, StringTable.aju(8096));
        imageComboBoxContourBelow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxContourBelow.BackColor = Color.Transparent;
        imageComboBoxContourBelow.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxContourBelow, StringTable.aju(8120));
        imageComboBoxContourBelow.DefaultValue = "";
        imageComboBoxContourBelow.HoverColor = Color.DodgerBlue;
        imageComboBoxContourBelow.ImageList = imageListContour;
        imageComboBoxContourBelow.Location = new Point(320, 76);
        imageComboBoxContourBelow.MaximumSize = new Size(5000, 5000);
        imageComboBoxContourBelow.MinimumSize = new Size(68, 19);
        imageComboBoxContourBelow.Name = StringTable.aju(5906);
        imageComboBoxContourBelow.SelectedIndex = 0;
        imageComboBoxContourBelow.SelectedItem = resources.GetObject(StringTable.aju(5945));
        imageComboBoxContourBelow.Size = new Size(68, 19);
        imageComboBoxContourBelow.TabIndex = 18;
        imageComboBoxContourBelow.ToolTipText = "";
        // 
        // imageComboBoxContourAbove
        // 
        structuresExtender.SetAttributeName(imageComboBoxContourAbove, StringTable.aju(7431));
        structuresExtender.SetAttributeTypeName(imageComboBoxContourAbove, StringTable.aju(8096));
        imageComboBoxContourAbove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxContourAbove.BackColor = Color.Transparent;
        imageComboBoxContourAbove.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxContourAbove, StringTable.aju(8120));
        imageComboBoxContourAbove.DefaultValue = "";
        imageComboBoxContourAbove.HoverColor = Color.DodgerBlue;
        imageComboBoxContourAbove.ImageList = imageListContour;
        imageComboBoxContourAbove.Location = new Point(320, 50);
        imageComboBoxContourAbove.MaximumSize = new Size(5000, 5000);
        imageComboBoxContourAbove.MinimumSize = new Size(68, 19);
        imageComboBoxContourAbove.Name = StringTable.aju(5971);
        imageComboBoxContourAbove.SelectedIndex = 0;
        imageComboBoxContourAbove.SelectedItem = resources.GetObject(StringTable.aju(6010));
        imageComboBoxContourAbove.Size = new Size(68, 19);
        imageComboBoxContourAbove.TabIndex = 15;
        imageComboBoxContourAbove.ToolTipText = "";
        // 
        // imageComboBoxTypeBelow
        // 
        structuresExtender.SetAttributeName(imageComboBoxTypeBelow, StringTable.aju(7644));
        structuresExtender.SetAttributeTypeName(imageComboBoxTypeBelow, StringTable.aju(8096));
        imageComboBoxTypeBelow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxTypeBelow.BackColor = Color.Transparent;
        imageComboBoxTypeBelow.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxTypeBelow, StringTable.aju(8120));
        imageComboBoxTypeBelow.DefaultValue = "";
        imageComboBoxTypeBelow.HoverColor = Color.DodgerBlue;
        imageComboBoxTypeBelow.ImageList = imageListWeldSymbolType;
        imageComboBoxTypeBelow.Location = new Point(120, 74);
        imageComboBoxTypeBelow.MaximumSize = new Size(5000, 5000);
        imageComboBoxTypeBelow.MinimumSize = new Size(91, 22);
        imageComboBoxTypeBelow.Name = StringTable.aju(7644);
        imageComboBoxTypeBelow.SelectedIndex = 0;
        imageComboBoxTypeBelow.SelectedItem = resources.GetObject(StringTable.aju(4252));
        imageComboBoxTypeBelow.Size = new Size(91, 22);
        imageComboBoxTypeBelow.TabIndex = 8;
        imageComboBoxTypeBelow.ToolTipText = "";
        // 
        // imageListWeldSymbolType
        // 
        imageListWeldSymbolType.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(4286));
        imageListWeldSymbolType.TransparentColor = Color.Transparent;
        imageListWeldSymbolType.Images.SetKeyName(0, StringTable.aju(4317));
        imageListWeldSymbolType.Images.SetKeyName(1, StringTable.aju(4332));
        imageListWeldSymbolType.Images.SetKeyName(2, StringTable.aju(4339));
        imageListWeldSymbolType.Images.SetKeyName(3, StringTable.aju(4098));
        imageListWeldSymbolType.Images.SetKeyName(4, StringTable.aju(4113));
        imageListWeldSymbolType.Images.SetKeyName(5, StringTable.aju(4128));
        imageListWeldSymbolType.Images.SetKeyName(6, StringTable.aju(4151));
        imageListWeldSymbolType.Images.SetKeyName(7, StringTable.aju(4166));
        imageListWeldSymbolType.Images.SetKeyName(8, StringTable.aju(4181));
        imageListWeldSymbolType.Images.SetKeyName(9, StringTable.aju(4196));
        imageListWeldSymbolType.Images.SetKeyName(10, StringTable.aju(4491));
        imageListWeldSymbolType.Images.SetKeyName(11, StringTable.aju(4505));
        imageListWeldSymbolType.Images.SetKeyName(12, StringTable.aju(4527));
        imageListWeldSymbolType.Images.SetKeyName(13, StringTable.aju(4541));
        imageListWeldSymbolType.Images.SetKeyName(14, StringTable.aju(4547));
        imageListWeldSymbolType.Images.SetKeyName(15, StringTable.aju(4561));
        imageListWeldSymbolType.Images.SetKeyName(16, StringTable.aju(4583));
        imageListWeldSymbolType.Images.SetKeyName(17, StringTable.aju(4597));
        imageListWeldSymbolType.Images.SetKeyName(18, StringTable.aju(4379));
        imageListWeldSymbolType.Images.SetKeyName(19, StringTable.aju(4393));
        imageListWeldSymbolType.Images.SetKeyName(20, StringTable.aju(4415));
        imageListWeldSymbolType.Images.SetKeyName(21, StringTable.aju(4429));
        imageListWeldSymbolType.Images.SetKeyName(22, StringTable.aju(4435));
        imageListWeldSymbolType.Images.SetKeyName(23, StringTable.aju(4449));
        imageListWeldSymbolType.Images.SetKeyName(24, StringTable.aju(4471));
        imageListWeldSymbolType.Images.SetKeyName(25, StringTable.aju(4741));
        imageListWeldSymbolType.Images.SetKeyName(26, StringTable.aju(4779));
        // 
        // imageComboBoxTypeAbove
        // 
        structuresExtender.SetAttributeName(imageComboBoxTypeAbove, StringTable.aju(7629));
        structuresExtender.SetAttributeTypeName(imageComboBoxTypeAbove, StringTable.aju(8096));
        imageComboBoxTypeAbove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        imageComboBoxTypeAbove.BackColor = Color.Transparent;
        imageComboBoxTypeAbove.BackgroundImageLayout = ImageLayout.None;
        structuresExtender.SetBindPropertyName(imageComboBoxTypeAbove, StringTable.aju(8120));
        imageComboBoxTypeAbove.DefaultValue = "";
        imageComboBoxTypeAbove.HoverColor = Color.DodgerBlue;
        imageComboBoxTypeAbove.ImageList = imageListWeldSymbolType;
        imageComboBoxTypeAbove.Location = new Point(120, 48);
        imageComboBoxTypeAbove.MaximumSize = new Size(5000, 5000);
        imageComboBoxTypeAbove.MinimumSize = new Size(91, 22);
        imageComboBoxTypeAbove.Name = StringTable.aju(7629);
        imageComboBoxTypeAbove.SelectedIndex = 0;
        imageComboBoxTypeAbove.SelectedItem = resources.GetObject(StringTable.aju(4793));
        imageComboBoxTypeAbove.Size = new Size(91, 22);
        imageComboBoxTypeAbove.TabIndex = 5;
        imageComboBoxTypeAbove.ToolTipText = "";
        // 
        // tabPage2
        // 
        structuresExtender.SetAttributeName(tabPage2, null);
        structuresExtender.SetAttributeTypeName(tabPage2, null);
        tabPage2.AutoScroll = true;
        structuresExtender.SetBindPropertyName(tabPage2, null);
        tabPage2.Controls.Add(labelVersion);
        tabPage2.Controls.Add(label24);
        tabPage2.Controls.Add(label23);
        tabPage2.Controls.Add(pictureBox1);
        tabPage2.Location = new Point(4, 22);
        tabPage2.Name = StringTable.aju(4827);
        tabPage2.Padding = new Padding(3);
        tabPage2.Size = new Size(728, 272);
        tabPage2.TabIndex = 3;
        tabPage2.Text = StringTable.aju(4818);
        tabPage2.UseVisualStyleBackColor = true;
        // 
        // labelVersion
        // 
        structuresExtender.SetAttributeName(labelVersion, null);
        structuresExtender.SetAttributeTypeName(labelVersion, null);
        labelVersion.AutoSize = true;
        structuresExtender.SetBindPropertyName(labelVersion, null);
        labelVersion.Location = new Point(187, 14);
        labelVersion.Name = StringTable.aju(4847);
        labelVersion.Size = new Size(0, 13);
        labelVersion.TabIndex = 5;
        // 
        // label24
        // 
        structuresExtender.SetAttributeName(label24, null);
        structuresExtender.SetAttributeTypeName(label24, null);
        label24.AutoSize = true;
        structuresExtender.SetBindPropertyName(label24, null);
        label24.Location = new Point(93, 14);
        label24.Name = StringTable.aju(4856);
        label24.Size = new Size(61, 13);
        label24.TabIndex = 4;
        label24.Text = StringTable.aju(4848);
        // 
        // label23
        // 
        structuresExtender.SetAttributeName(label23, null);
        structuresExtender.SetAttributeTypeName(label23, null);
        label23.AutoSize = true;
        structuresExtender.SetBindPropertyName(label23, null);
        label23.Location = new Point(35, 14);
        label23.Name = StringTable.aju(4621);
        label23.Size = new Size(52, 13);
        label23.TabIndex = 3;
        label23.Text = StringTable.aju(4614);
        // 
        // pictureBox1
        // 
        structuresExtender.SetAttributeName(pictureBox1, null);
        structuresExtender.SetAttributeTypeName(pictureBox1, null);
        structuresExtender.SetBindPropertyName(pictureBox1, null);
        pictureBox1.Image = (Image)resources.GetObject(StringTable.aju(4636));
        pictureBox1.Location = new Point(15, 30);
        pictureBox1.Name = StringTable.aju(4647);
        pictureBox1.Size = new Size(155, 155);
        pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
        pictureBox1.TabIndex = 0;
        pictureBox1.TabStop = false;
        // 
        // imageListWeldDetail1
        // 
        imageListWeldDetail1.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(4656));
        imageListWeldDetail1.TransparentColor = Color.Transparent;
        imageListWeldDetail1.Images.SetKeyName(0, StringTable.aju(4695));
        imageListWeldDetail1.Images.SetKeyName(1, StringTable.aju(4710));
        // 
        // tableLayoutOuter
        // 
        structuresExtender.SetAttributeName(tableLayoutOuter, null);
        structuresExtender.SetAttributeTypeName(tableLayoutOuter, null);
        structuresExtender.SetBindPropertyName(tableLayoutOuter, null);
        tableLayoutOuter.ColumnCount = 4;
        tableLayoutOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        tableLayoutOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.Location = new Point(0, 0);
        tableLayoutOuter.Name = StringTable.aju(4724);
        tableLayoutOuter.RowCount = 8;
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutOuter.Size = new Size(200, 100);
        tableLayoutOuter.TabIndex = 0;
        // 
        // imageListStiffness1
        // 
        imageListStiffness1.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(5018));
        imageListStiffness1.TransparentColor = Color.Transparent;
        imageListStiffness1.Images.SetKeyName(0, StringTable.aju(5052));
        imageListStiffness1.Images.SetKeyName(1, StringTable.aju(5083));
        imageListStiffness1.Images.SetKeyName(2, StringTable.aju(5090));
        imageListStiffness1.Images.SetKeyName(3, StringTable.aju(4873));
        imageListStiffness1.Images.SetKeyName(4, StringTable.aju(4880));
        imageListStiffness1.Images.SetKeyName(5, StringTable.aju(4927));
        // 
        // imageListStiffness4
        // 
        imageListStiffness4.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(4934));
        imageListStiffness4.TransparentColor = Color.Transparent;
        imageListStiffness4.Images.SetKeyName(0, StringTable.aju(4984));
        imageListStiffness4.Images.SetKeyName(1, StringTable.aju(3207));
        // 
        // imageListStiffness2
        // 
        imageListStiffness2.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(3246));
        imageListStiffness2.TransparentColor = Color.Transparent;
        imageListStiffness2.Images.SetKeyName(0, StringTable.aju(3264));
        imageListStiffness2.Images.SetKeyName(1, StringTable.aju(3311));
        imageListStiffness2.Images.SetKeyName(2, StringTable.aju(3318));
        imageListStiffness2.Images.SetKeyName(3, StringTable.aju(3101));
        imageListStiffness2.Images.SetKeyName(4, StringTable.aju(3108));
        imageListStiffness2.Images.SetKeyName(5, StringTable.aju(3139));
        // 
        // imageListStiffness5
        // 
        imageListStiffness5.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(3178));
        imageListStiffness5.TransparentColor = Color.Transparent;
        imageListStiffness5.Images.SetKeyName(0, StringTable.aju(3468));
        imageListStiffness5.Images.SetKeyName(1, StringTable.aju(3499));
        imageListStiffness5.Images.SetKeyName(2, StringTable.aju(3506));
        imageListStiffness5.Images.SetKeyName(3, StringTable.aju(3545));
        // 
        // imageListStiffness6
        // 
        imageListStiffness6.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(3552));
        imageListStiffness6.TransparentColor = Color.Transparent;
        imageListStiffness6.Images.SetKeyName(0, StringTable.aju(3354));
        imageListStiffness6.Images.SetKeyName(1, StringTable.aju(3361));
        // 
        // imageListStiffness7
        // 
        imageListStiffness7.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(3400));
        imageListStiffness7.TransparentColor = Color.Transparent;
        imageListStiffness7.Images.SetKeyName(0, StringTable.aju(3426));
        imageListStiffness7.Images.SetKeyName(1, StringTable.aju(3721));
        // 
        // imageListWeldDetail2
        // 
        imageListWeldDetail2.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.aju(3728));
        imageListWeldDetail2.TransparentColor = Color.Transparent;
        imageListWeldDetail2.Images.SetKeyName(0, StringTable.aju(3767));
        imageListWeldDetail2.Images.SetKeyName(1, StringTable.aju(3782));
        // 
        // CS_Part_to_part_fitting_Net_j003
        // 
        structuresExtender.SetAttributeName(this, null);
        structuresExtender.SetAttributeTypeName(this, null);
        AutoScaleMode = AutoScaleMode.None;
        structuresExtender.SetBindPropertyName(this, null);
        ClientSize = new Size(743, 421);
        Controls.Add(tableLayoutPanel1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        Icon = (Icon)resources.GetObject(StringTable.aju(3796));
        KeyPreview = true;
        MaximizeBox = false;
        Name = StringTable.aju(7418);
        Text = StringTable.aju(3809);
        Load += new EventHandler(CS_Part_to_part_fitting_Net_j003_Load);
        KeyPress += new KeyPressEventHandler(CS_Part_to_part_fitting_Net_j003_KeyPress);
        tableLayoutPanel1.ResumeLayout(false);
        panel1.ResumeLayout(false);
        tabControl1.ResumeLayout(false);
        tabPageWeld.ResumeLayout(false);
        tabPageWeld.PerformLayout();
        ((ISupportInitialize)pictureWeldType).EndInit();
        tabPageFinish.ResumeLayout(false);
        tabPageFinish.PerformLayout();
        tabPage2.ResumeLayout(false);
        tabPage2.PerformLayout();
        ((ISupportInitialize)pictureBox1).EndInit();
        ResumeLayout(false);
    }
}
