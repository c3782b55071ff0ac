/*
 * Shows a topmost, fixed-size dialog that displays a machine ID derived from the volume serial
 * number of the startup drive, and collects a serial number typed by the user. The constructor
 * builds the controls and localizes the text pairs, then applies them to the controls. On Load,
 * the ID is computed into the read-only box and into strAutoId, which the mail button puts into a
 * message subject. OK copies the typed text into SerialNumber and closes with DialogResult.OK, so
 * callers should read SerialNumber after ShowDialog returns that result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Tekla.Structures.Dialog;

namespace pelnovel
{
    public class SerialNumberDialog : Form
    {
        #region Variables
        public const string SerialNumberDialogFormName = "CS Serial Number 1.4";
        private CSLocalization m_locale;
        private string strAutoId = string.Empty;
        private string m_serialNum = string.Empty;

        /// <summary>
        /// Each array is a pair that localize rewrites in place, and element 0 is what gets
        /// displayed. The designer's initial control texts use the same values as element 1.
        /// </summary>
        private string[] _yourId_Text = new string[] { StringTable.aju(1263), StringTable.aju(1276) };
        private string[] _autoId_Text = new string[] { StringTable.aju(471), StringTable.aju(484) };
        private string[] _btnOk1_Text = new string[] { StringTable.aju(503), StringTable.aju(257) };
        private string[] mailSub = new string[] { StringTable.aju(280), StringTable.aju(332) };
        private string[] _mailAddr = new string[] { StringTable.aju(383), StringTable.aju(665) };
        private string[] _missId_Text = new string[] { StringTable.aju(672), StringTable.aju(746) };
        private string[] _outSideAccess_Text = new string[] { StringTable.aju(1447), StringTable.aju(1521) };
        private string[] _labelEnterNum_Text = new string[] { StringTable.aju(1942), StringTable.aju(2010) };
        private string[] _btnMailId_Text = new string[] { StringTable.aju(538), StringTable.aju(559) };
        private string[] _txtMailFailed = new string[] { StringTable.aju(569), StringTable.aju(580) };
        private string[] mailDesc = new string[] { StringTable.aju(620), StringTable.aju(953) };
        private string[] _mailAddrDesc = new string[] { StringTable.aju(1021), StringTable.aju(790) };
        private string[] _labelYourId_Text = new string[] { StringTable.aju(1572), StringTable.aju(1634) };

        private IContainer components;
        private Button _btnOk1;
        private TextBox _txtSerialCode;
        private Label _labelYourId;
        private Label _labelEnterNum;
        private Label _missId;
        private PictureBox _pictureBox1;
        private Button _btnMailId;
        private TableLayoutPanel _panel1;
        private Panel _panelMail;
        private Panel _panelOk;
        private Label _outSideAccess;
        private TextBox _txtYourId;
        #endregion

       #region Constructor
        public SerialNumberDialog()
        {
            // The controls must exist before the localized texts are assigned below. The title set
            // on the next line replaces the one the designer set.
            InitializeComponent();
            Text = StringTable.aju(225);
            m_locale = new CSLocalization("");
            this.TopMost = true;
            m_serialNum = string.Empty;
            strAutoId = string.Empty;

            //Init localizations
            localize(_outSideAccess_Text);
            localize(_labelEnterNum_Text);
            localize(_btnOk1_Text);
            localize(_labelYourId_Text);
            localize(_yourId_Text);
            localize(_autoId_Text);
            localize(_missId_Text);
            localize(_mailAddr);
            localize(mailSub);
            localize(_txtMailFailed);
            localize(mailDesc);
            localize(_mailAddrDesc);
            localize(_btnMailId_Text);

            // Only element 0 is shown, so these assignments must follow the localize calls.
            _btnOk1.Text = _btnOk1_Text[0];
            _labelYourId.Text = _labelYourId_Text[0];
            _labelEnterNum.Text = _labelEnterNum_Text[0];
            _missId.Text = _missId_Text[0];
            _outSideAccess.Text = _outSideAccess_Text[0];
            _btnMailId.Text = _btnMailId_Text[0];

            // Forces the table panel to process pending repaints after the label texts change. The
            // same handler is wired to the labels' TextChanged events.
            Panel1_TextChanged(this, new EventArgs());
        }
#endregion
        #region public property

        public string SerialNumber
        {
            // Stays empty unless OK was clicked. The text is taken as typed, and because the box
            // is multiline it may contain line breaks.
            get
            {
                return m_serialNum;
            }
        }

#endregion
        #region Button Handler

        private void BtnMailId_Click(object sender, EventArgs e)
        {
            try
            {

                // strAutoId is only filled by DerivMachineId during Load, so before Load this
                // subject ends with the aju(1821) text.
                var subject = mailSub[0] + StringTable.aju(1821) + strAutoId;

                var url = String.Format(StringTable.aju(823),
                                    StringTable.aju(855),
                                    _mailAddr[0],
                                    subject);
                // The formatted string is handed to the shell to open. Any exception is shown as a
                // message box built from the localized failure, description and address texts
                // rather than propagating.
                System.Diagnostics.Process.Start(url);
            }
            catch (System.Exception)
            {
                System.Windows.Forms.MessageBox.Show(_txtMailFailed[0] + StringTable.aju(881) + mailDesc[0] + StringTable.aju(2437) + _mailAddrDesc[0] + StringTable.aju(2437));
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            m_serialNum = _txtSerialCode.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

#endregion


        private void DerivMachineId()
        {
            // The first character of the startup folder's root gives the drive letter, and a
            // suffix string is appended to form the path passed to GetVolumeInformation.
            DirectoryInfo dir = new DirectoryInfo(Application.StartupPath);
            char cDrv = (dir.Root.ToString())[0];
            string sDrv;
            uint id, std, stl;
            StringBuilder sbDrv, sbi;
            uint xVal;
            int rVal;
            sDrv = cDrv.ToString();
            id = 0;
            std = 0;
            sbDrv = new StringBuilder(256);
            stl = 0;
            sbi = new StringBuilder(256);
            sDrv += StringTable.aju(1844);
            try
            {
                GetVolumeInformation(sDrv, sbDrv, (uint)sbDrv.Capacity, ref id, ref std, ref stl, sbi, (uint)sbi.Capacity);
            }
            catch
            {
                id = 0;
            }
            // If the call threw, id is zero and the unchecked uint subtraction wraps: 0 - 1964
            // gives 4294965332.
            xVal = id - 1964;
            // rVal is the last four decimal digits of xVal times seven. For example, id 123456789
            // gives xVal 123454825, digits 4825 and rVal 33775. With id 0, the digits 5332 give
            // 37324.
            rVal = (int.Parse(xVal.ToString().Substring(xVal.ToString().Length - 4, 4))) * 7;

            _txtYourId.Text = _yourId_Text[0] + StringTable.aju(1821) + xVal.ToString() + StringTable.aju(1868) + rVal.ToString();
            // Matching the form background makes the read-only box look like a label while its
            // text stays selectable.
            _txtYourId.BackColor = this.BackColor;

            // Uses the same numbers as the displayed ID with a different localized prefix, and is
            // used only in the mail subject.
            strAutoId = _autoId_Text[0] + StringTable.aju(1821) + xVal.ToString() + StringTable.aju(1868) + rVal.ToString();
        }

        #region Util
        void localize(string[] str)
        {
            // A second call on the same array would pass the already-replaced value as the first
            // argument.
            str[0] = m_locale.GetText(str[0], str[1]);
        }

        [DllImport("kernel32.dll")]
        private static extern long GetVolumeInformation(string PathName, StringBuilder VolumeNameBuffer,
            uint VolumeNameSize, ref uint VolumeSerialNumber, ref uint MaximumComponentLength,
            ref uint FileSystemFlags, StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);


#endregion
     

        private void SerialNumberDialog_Load(object sender, EventArgs e)
        {
            // Runs after construction, so the ID box shows its designer text until the form loads.
            this.DerivMachineId();
        }

        private void Panel1_TextChanged(object sender, EventArgs e)
        {
            this._panel1.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out seven rows: a fixed 25-pixel title row, then autosized rows for the note, the
        /// prompt, the ID and the mail panel. Below those, the serial box takes the remaining
        /// height, and the OK panel with the picture sits at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SerialNumberDialog));
            this._btnOk1 = new Button();
            this._txtSerialCode = new TextBox();
            this._labelYourId = new Label();
            this._labelEnterNum = new Label();
            this._missId = new Label();
            this._pictureBox1 = new PictureBox();
            this._btnMailId = new Button();
            this._panel1 = new TableLayoutPanel();
            this._outSideAccess = new Label();
            this._panelMail = new Panel();
            this._panelOk = new Panel();
            this._txtYourId = new TextBox();
            ((ISupportInitialize)this._pictureBox1).BeginInit();
            this._panel1.SuspendLayout();
            this._panelMail.SuspendLayout();
            this._panelOk.SuspendLayout();
            this.SuspendLayout();
            //
            // _btnOk1
            //
            this._btnOk1.Location = new Point(303, 52);
            this._btnOk1.Name = StringTable.aju(2815);
            this._btnOk1.Size = new Size(90, 45);
            this._btnOk1.TabIndex = 3;
            this._btnOk1.Text = StringTable.aju(257);
            this._btnOk1.UseVisualStyleBackColor = true;
            this._btnOk1.Click += new EventHandler(this.BtnOk_Click);
            //
            // _txtSerialCode
            //
            this._txtSerialCode.Dock = DockStyle.Fill;
            this._txtSerialCode.Location = new Point(3, 127);
            this._txtSerialCode.Multiline = true;
            this._txtSerialCode.Name = StringTable.aju(885);
            this._txtSerialCode.Size = new Size(402, 117);
            this._txtSerialCode.TabIndex = 2;
            //
            // _labelYourId
            //
            this._labelYourId.Dock = DockStyle.Fill;
            this._labelYourId.Location = new Point(3, 0);
            this._labelYourId.Name = StringTable.aju(15513);
            this._labelYourId.Size = new Size(402, 25);
            this._labelYourId.TabIndex = 3;
            this._labelYourId.Text = StringTable.aju(1634);
            this._labelYourId.TextAlign = ContentAlignment.MiddleCenter;
            this._labelYourId.TextChanged += new EventHandler(this.Panel1_TextChanged);
            //
            // _labelEnterNum
            //
            this._labelEnterNum.Dock = DockStyle.Fill;
            this._labelEnterNum.Location = new Point(3, 38);
            this._labelEnterNum.Name = StringTable.aju(4621);
            this._labelEnterNum.Size = new Size(402, 25);
            this._labelEnterNum.TabIndex = 6;
            this._labelEnterNum.Text = StringTable.aju(2010);
            this._labelEnterNum.TextAlign = ContentAlignment.MiddleCenter;
            this._labelEnterNum.TextChanged += new EventHandler(this.Panel1_TextChanged);
            //
            // _missId
            //
            this._missId.AutoSize = true;
            this._missId.Location = new Point(3, 9);
            this._missId.Name = StringTable.aju(6489);
            this._missId.Size = new Size(215, 13);
            this._missId.TabIndex = 10;
            this._missId.Text = StringTable.aju(746);
            //
            // _pictureBox1
            //
            this._pictureBox1.Image = (Image)resources.GetObject(StringTable.aju(4636));
            this._pictureBox1.Location = new Point(3, 3);
            this._pictureBox1.Name = StringTable.aju(4647);
            this._pictureBox1.Size = new Size(112, 106);
            this._pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this._pictureBox1.TabIndex = 11;
            this._pictureBox1.TabStop = false;
            //
            // _btnMailId
            //
            this._btnMailId.Location = new Point(303, 4);
            this._btnMailId.Name = StringTable.aju(15506);
            this._btnMailId.Size = new Size(90, 23);
            this._btnMailId.TabIndex = 1;
            this._btnMailId.Text = StringTable.aju(559);
            this._btnMailId.UseVisualStyleBackColor = true;
            this._btnMailId.Click += new EventHandler(this.BtnMailId_Click);
            //
            // _panel1
            //
            this._panel1.ColumnCount = 1;
            this._panel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._panel1.Controls.Add(this._outSideAccess, 0, 1);
            this._panel1.Controls.Add(this._txtYourId, 0, 3);
            this._panel1.Controls.Add(this._labelYourId, 0, 0);
            this._panel1.Controls.Add(this._txtSerialCode, 0, 5);
            this._panel1.Controls.Add(this._panelMail, 0, 4);
            this._panel1.Controls.Add(this._panelOk, 0, 6);
            this._panel1.Controls.Add(this._labelEnterNum, 0, 2);
            this._panel1.Dock = DockStyle.Fill;
            this._panel1.Location = new Point(0, 0);
            this._panel1.Name = StringTable.aju(7783);
            this._panel1.RowCount = 7;
            this._panel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this._panel1.RowStyles.Add(new RowStyle());
            this._panel1.RowStyles.Add(new RowStyle());
            this._panel1.RowStyles.Add(new RowStyle());
            this._panel1.RowStyles.Add(new RowStyle());
            this._panel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._panel1.RowStyles.Add(new RowStyle());
            this._panel1.Size = new Size(408, 353);
            this._panel1.TabIndex = 12;
            //
            // _outSideAccess
            //
            this._outSideAccess.AutoSize = true;
            this._outSideAccess.Dock = DockStyle.Fill;
            this._outSideAccess.Location = new Point(3, 25);
            this._outSideAccess.Name = StringTable.aju(15533);
            this._outSideAccess.Size = new Size(402, 13);
            this._outSideAccess.TabIndex = 12;
            this._outSideAccess.Text = StringTable.aju(1521);
            this._outSideAccess.TextAlign = ContentAlignment.TopCenter;
            //
            // _panelMail
            //
            this._panelMail.Controls.Add(this._missId);
            this._panelMail.Controls.Add(this._btnMailId);
            this._panelMail.Dock = DockStyle.Fill;
            this._panelMail.Location = new Point(3, 87);
            this._panelMail.Name = StringTable.aju(8111);
            this._panelMail.Size = new Size(402, 34);
            this._panelMail.TabIndex = 10;
            //
            // _panelOk
            //
            this._panelOk.Controls.Add(this._pictureBox1);
            this._panelOk.Controls.Add(this._btnOk1);
            this._panelOk.Dock = DockStyle.Fill;
            this._panelOk.Location = new Point(3, 250);
            this._panelOk.Name = StringTable.aju(15548);
            this._panelOk.Size = new Size(402, 100);
            this._panelOk.TabIndex = 11;
            //
            // _txtYourId
            //
            this._txtYourId.BackColor = SystemColors.Window;
            this._txtYourId.BorderStyle = BorderStyle.None;
            this._txtYourId.Dock = DockStyle.Fill;
            this._txtYourId.Font = new Font(StringTable.aju(15541), 9.75F, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this._txtYourId.Location = new Point(3, 66);
            this._txtYourId.Name = StringTable.aju(15576);
            this._txtYourId.ReadOnly = true;
            this._txtYourId.Size = new Size(402, 15);
            this._txtYourId.TabIndex = 13;
            this._txtYourId.TabStop = false;
            this._txtYourId.Text = StringTable.aju(15573);
            this._txtYourId.TextAlign = HorizontalAlignment.Center;
            //
            // SerialNumberDialog
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(408, 353);
            this.Controls.Add(this._panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject(StringTable.aju(3796));
            this.MaximizeBox = false;
            this.Name = StringTable.aju(15598);
            this.Text = StringTable.aju(15603);
            this.Load += new EventHandler(this.SerialNumberDialog_Load);
            ((ISupportInitialize)this._pictureBox1).EndInit();
            this._panel1.ResumeLayout(false);
            this._panel1.PerformLayout();
            this._panelMail.ResumeLayout(false);
            this._panelMail.PerformLayout();
            this._panelOk.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
