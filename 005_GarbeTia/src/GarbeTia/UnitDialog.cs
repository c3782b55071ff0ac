/*
 * Lets the user pick a display unit and a number of decimals. SetUnitTypes fills the unit list
 * from a unit-type string, and GetUnits later maps the chosen list index back to a unit string for
 * the same unit type, so both methods must keep their item order in step. Callers read GetUnits
 * and GetDecimals once the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tekla.Structures.Dialog;

namespace GarbeTia
{
    public class UnitDialog : ApplicationFormBase
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button buttonOk;
        private Button buttonCancel;
        private ComboBox comboBox1;
        private NumericUpDown numericUpDown1;
        private Label label2;

        public UnitDialog(MainForm parent, string unitType)
        {
            InitializeComponent();

            SetUnitTypes(unitType);
            // Udate language
            parent.csLocalization.Localize(this);
        }

        /// <summary>
        /// Preselects an earlier choice: if oldUnit is not in the list, IndexOf gives -1 and the
        /// selection is cleared, and GetUnits then falls to its last branch, e.g. "m" for
        /// CentimeterMillimeter or "mm" for Millimeter.
        /// </summary>
        public UnitDialog(MainForm parent, string unitType, string oldUnit, int oldDecimal)
        {
            InitializeComponent();

            SetUnitTypes(unitType);
            // Udate language
            parent.csLocalization.Localize(this);
            // Assigning a Value outside the control's Minimum and Maximum, 0 and 100 as left by
            // the designer code, throws ArgumentOutOfRangeException.
            numericUpDown1.Value = oldDecimal;
            int unitNbr = comboBox1.Items.IndexOf(oldUnit);
            comboBox1.SelectedIndex = unitNbr;
        }

        /// <summary>
        /// The checks are separate ifs, but no string matches two of them, so at most one list is
        /// added; index 0 is then selected, which needs one list to have been added.
        /// </summary>
        private void SetUnitTypes(string unitType)
        {
            if (unitType == "CentimeterMillimeter" || unitType.StartsWith("System."))
            {
                comboBox1.Items.Add("mm");
                comboBox1.Items.Add("cm");
                comboBox1.Items.Add("m");

            }
            if (unitType == "FootFraction")
            {
                comboBox1.Items.Add("in");
                comboBox1.Items.Add("ft in");
                comboBox1.Items.Add("ft 1/8");
            }
            if (unitType == "MillimeterMeter")
            {
                comboBox1.Items.Add("in");
                comboBox1.Items.Add("ft");
                comboBox1.Items.Add("yd");
            }
            if (unitType == "Millimeter")
            {
                comboBox1.Items.Add("mm");
                comboBox1.Items.Add("m");
            }
            comboBox1.SelectedIndex = 0;
        }
        /// <summary>
        /// buttonOk's own DialogResult is Cancel; the button applies that to the form before
        /// raising Click, so the OK set here is what the caller finally sees.
        /// </summary>
        private void OK(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Maps the index back by position: for FootFraction, index 1 gives "ft in" and any other
        /// index besides 0, including -1, gives "ft 1/8". unitType must match the constructor's, or
        /// the index is read against the wrong list.
        /// </summary>
        public string GetUnits(string unitType)
        {
            int unitNbr = comboBox1.SelectedIndex;
            string unit = string.Empty;

            if (unitType == "CentimeterMillimeter" || unitType.StartsWith("System."))
            {
                if (unitNbr == 0)
                    unit = "mm";
                else if (unitNbr == 1)
                    unit = "cm";
                else
                    unit = "m";
            }
            if (unitType == "FootFraction")
            {
                if (unitNbr == 0)
                    unit = "in";
                else if (unitNbr == 1)
                    unit = "ft in";
                else
                    unit = "ft 1/8";
            }

            if (unitType == "MillimeterMeter")
            {
                if (unitNbr == 0)
                    unit = "in";
                else if (unitNbr == 1)
                    unit = "ft";
                else
                    unit = "yd";
            }
            if (unitType == "Millimeter")
            {
                if (unitNbr == 1)
                    unit = "m";
                else
                    unit = "mm";
            }


            return unit;
        }

        public int GetDecimals()
        {
            return ((int)numericUpDown1.Value);
        }

        private void UnitDialog_Shown(object sender, EventArgs e)
        {
            comboBox1.Focus();
        }

        private void numericUpDown1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows semicolons so they never reach the control's text.
            if (e.KeyChar == ';')
                e.Handled = true;
        }

        private void Cancel(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The combo box is DropDownList, so only listed items can be chosen; AcceptButton and
        /// CancelButton make Enter and Escape act as OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // label1
            this.structuresExtender.SetAttributeName(this.label1, null);
            this.structuresExtender.SetAttributeTypeName(this.label1, null);
            this.label1.AutoSize = true;
            this.structuresExtender.SetBindPropertyName(this.label1, null);
            this.label1.Location = new System.Drawing.Point(10, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Unit type";
            // buttonOk
            this.structuresExtender.SetAttributeName(this.buttonOk, null);
            this.structuresExtender.SetAttributeTypeName(this.buttonOk, null);
            this.structuresExtender.SetBindPropertyName(this.buttonOk, null);
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOk.Location = new System.Drawing.Point(13, 58);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(92, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.OK);
            // buttonCancel
            this.structuresExtender.SetAttributeName(this.buttonCancel, null);
            this.structuresExtender.SetAttributeTypeName(this.buttonCancel, null);
            this.structuresExtender.SetBindPropertyName(this.buttonCancel, null);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(108, 58);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(92, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.Cancel);
            // comboBox1
            this.structuresExtender.SetAttributeName(this.comboBox1, null);
            this.structuresExtender.SetAttributeTypeName(this.comboBox1, null);
            this.structuresExtender.SetBindPropertyName(this.comboBox1, null);
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(13, 31);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(120, 21);
            this.comboBox1.TabIndex = 3;
            // numericUpDown1
            this.structuresExtender.SetAttributeName(this.numericUpDown1, null);
            this.structuresExtender.SetAttributeTypeName(this.numericUpDown1, null);
            this.structuresExtender.SetBindPropertyName(this.numericUpDown1, null);
            this.numericUpDown1.Location = new System.Drawing.Point(139, 31);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(61, 20);
            this.numericUpDown1.TabIndex = 4;
            // label2
            this.structuresExtender.SetAttributeName(this.label2, null);
            this.structuresExtender.SetAttributeTypeName(this.label2, null);
            this.label2.AutoSize = true;
            this.structuresExtender.SetBindPropertyName(this.label2, null);
            this.label2.Location = new System.Drawing.Point(136, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Decimals [0-?]";
            // UnitDialog
            this.AcceptButton = this.buttonOk;
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.structuresExtender.SetBindPropertyName(this, null);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(212, 85);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnitDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unit";
            this.Shown += new System.EventHandler(this.UnitDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
