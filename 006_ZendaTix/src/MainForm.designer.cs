using System.Windows.Forms;

namespace ZendaTix
{
	partial class MainForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Panel pFirst;
		private Label lbFirstBottomLine;
		private Panel pFirstBottom;
		private Button firstCancelButton;
		private Panel pSecond;
		private Label lbSecondBottomLine;
		private Panel pSecondBottom;
		private Button secondCancelButton;
		private System.ComponentModel.BackgroundWorker backgroundWorker;
		private PictureBox pbRentalin;
		private PictureBox pbTekla;
		private Button installButton;
		private Label lbWelcomeText;
		private Label lbFirstLineSeparator;
		private Label lbWelcome;
		private ListBox lbMessages;
		private Label lbProgressText;
		private Label lbProgressHeader;
		private Label lbSecondLineSeparator;
		private Button repairButton;
		private Label lbCsLibraryAlreadyInstalled;
		private Label lbWelcomeTsVersion;
		private PictureBox pbTrimble;
		private Label progressBarLabelLine1;
		private ProgressBar progressBar;
		private Label progressBarLabelLine2;
		private GroupBox versionsGroupBox;
		private CheckBox version04CheckBox;
		private CheckBox version03CheckBox;
		private CheckBox version02CheckBox;
		private CheckBox version01CheckBox;
		private Button uninstallButton;

		/// <summary>
		/// Disposes resources used by the form.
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

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.pFirst = new System.Windows.Forms.Panel();
			this.versionsGroupBox = new System.Windows.Forms.GroupBox();
			this.version04CheckBox = new System.Windows.Forms.CheckBox();
			this.version03CheckBox = new System.Windows.Forms.CheckBox();
			this.version02CheckBox = new System.Windows.Forms.CheckBox();
			this.version01CheckBox = new System.Windows.Forms.CheckBox();
			this.pbTrimble = new System.Windows.Forms.PictureBox();
			this.lbWelcomeTsVersion = new System.Windows.Forms.Label();
			this.pbRentalin = new System.Windows.Forms.PictureBox();
			this.pbTekla = new System.Windows.Forms.PictureBox();
			this.lbWelcomeText = new System.Windows.Forms.Label();
			this.lbFirstLineSeparator = new System.Windows.Forms.Label();
			this.lbWelcome = new System.Windows.Forms.Label();
			this.lbFirstBottomLine = new System.Windows.Forms.Label();
			this.pFirstBottom = new System.Windows.Forms.Panel();
			this.uninstallButton = new System.Windows.Forms.Button();
			this.lbCsLibraryAlreadyInstalled = new System.Windows.Forms.Label();
			this.repairButton = new System.Windows.Forms.Button();
			this.firstCancelButton = new System.Windows.Forms.Button();
			this.installButton = new System.Windows.Forms.Button();
			this.pSecond = new System.Windows.Forms.Panel();
			this.progressBarLabelLine2 = new System.Windows.Forms.Label();
			this.progressBarLabelLine1 = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lbMessages = new System.Windows.Forms.ListBox();
			this.lbProgressText = new System.Windows.Forms.Label();
			this.lbProgressHeader = new System.Windows.Forms.Label();
			this.lbSecondLineSeparator = new System.Windows.Forms.Label();
			this.lbSecondBottomLine = new System.Windows.Forms.Label();
			this.pSecondBottom = new System.Windows.Forms.Panel();
			this.secondCancelButton = new System.Windows.Forms.Button();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.pFirst.SuspendLayout();
			this.versionsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbTrimble)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbRentalin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbTekla)).BeginInit();
			this.pFirstBottom.SuspendLayout();
			this.pSecond.SuspendLayout();
			this.pSecondBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pFirst
			// 
			this.pFirst.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pFirst.BackgroundImage")));
			this.pFirst.Controls.Add(this.versionsGroupBox);
			this.pFirst.Controls.Add(this.pbTrimble);
			this.pFirst.Controls.Add(this.lbWelcomeTsVersion);
			this.pFirst.Controls.Add(this.pbRentalin);
			this.pFirst.Controls.Add(this.pbTekla);
			this.pFirst.Controls.Add(this.lbWelcomeText);
			this.pFirst.Controls.Add(this.lbFirstLineSeparator);
			this.pFirst.Controls.Add(this.lbWelcome);
			this.pFirst.Controls.Add(this.lbFirstBottomLine);
			this.pFirst.Controls.Add(this.pFirstBottom);
			this.pFirst.Dock = System.Windows.Forms.DockStyle.Top;
			this.pFirst.Location = new System.Drawing.Point(0, 0);
			this.pFirst.Name = "pFirst";
			this.pFirst.Size = new System.Drawing.Size(604, 377);
			this.pFirst.TabIndex = 6;
			// 
			// versionsGroupBox
			// 
			this.versionsGroupBox.BackColor = System.Drawing.Color.Transparent;
			this.versionsGroupBox.Controls.Add(this.version04CheckBox);
			this.versionsGroupBox.Controls.Add(this.version03CheckBox);
			this.versionsGroupBox.Controls.Add(this.version02CheckBox);
			this.versionsGroupBox.Controls.Add(this.version01CheckBox);
			this.versionsGroupBox.Location = new System.Drawing.Point(213, 205);
			this.versionsGroupBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.versionsGroupBox.Name = "versionsGroupBox";
			this.versionsGroupBox.Size = new System.Drawing.Size(273, 119);
			this.versionsGroupBox.TabIndex = 1;
			this.versionsGroupBox.TabStop = false;
			this.versionsGroupBox.Text = "albl_Available_TS_version";
			// 
			// version04CheckBox
			// 
			this.version04CheckBox.AutoSize = true;
			this.version04CheckBox.Location = new System.Drawing.Point(7, 89);
			this.version04CheckBox.Name = "version04CheckBox";
			this.version04CheckBox.Size = new System.Drawing.Size(15, 14);
			this.version04CheckBox.TabIndex = 4;
			this.version04CheckBox.UseVisualStyleBackColor = true;
			this.version04CheckBox.Visible = false;
			this.version04CheckBox.CheckedChanged += new System.EventHandler(this.VersionCheckBoxCheckedChanged);
			// 
			// version03CheckBox
			// 
			this.version03CheckBox.AutoSize = true;
			this.version03CheckBox.Location = new System.Drawing.Point(7, 66);
			this.version03CheckBox.Name = "version03CheckBox";
			this.version03CheckBox.Size = new System.Drawing.Size(15, 14);
			this.version03CheckBox.TabIndex = 3;
			this.version03CheckBox.UseVisualStyleBackColor = true;
			this.version03CheckBox.Visible = false;
			this.version03CheckBox.CheckedChanged += new System.EventHandler(this.VersionCheckBoxCheckedChanged);
			// 
			// version02CheckBox
			// 
			this.version02CheckBox.AutoSize = true;
			this.version02CheckBox.Location = new System.Drawing.Point(7, 43);
			this.version02CheckBox.Name = "version02CheckBox";
			this.version02CheckBox.Size = new System.Drawing.Size(15, 14);
			this.version02CheckBox.TabIndex = 2;
			this.version02CheckBox.UseVisualStyleBackColor = true;
			this.version02CheckBox.Visible = false;
			this.version02CheckBox.CheckedChanged += new System.EventHandler(this.VersionCheckBoxCheckedChanged);
			// 
			// version01CheckBox
			// 
			this.version01CheckBox.AutoSize = true;
			this.version01CheckBox.Location = new System.Drawing.Point(7, 20);
			this.version01CheckBox.Name = "version01CheckBox";
			this.version01CheckBox.Size = new System.Drawing.Size(15, 14);
			this.version01CheckBox.TabIndex = 1;
			this.version01CheckBox.UseVisualStyleBackColor = true;
			this.version01CheckBox.Visible = false;
			this.version01CheckBox.CheckedChanged += new System.EventHandler(this.VersionCheckBoxCheckedChanged);
			// 
			// pbTrimble
			// 
			this.pbTrimble.BackColor = System.Drawing.Color.Transparent;
			this.pbTrimble.Image = ((System.Drawing.Image)(resources.GetObject("pbTrimble.Image")));
			this.pbTrimble.Location = new System.Drawing.Point(26, 17);
			this.pbTrimble.Name = "pbTrimble";
			this.pbTrimble.Size = new System.Drawing.Size(80, 30);
			this.pbTrimble.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbTrimble.TabIndex = 39;
			this.pbTrimble.TabStop = false;
			// 
			// lbWelcomeTsVersion
			// 
			this.lbWelcomeTsVersion.BackColor = System.Drawing.Color.Transparent;
			this.lbWelcomeTsVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbWelcomeTsVersion.Location = new System.Drawing.Point(54, 135);
			this.lbWelcomeTsVersion.Name = "lbWelcomeTsVersion";
			this.lbWelcomeTsVersion.Size = new System.Drawing.Size(497, 25);
			this.lbWelcomeTsVersion.TabIndex = 38;
			this.lbWelcomeTsVersion.Text = "albl_Welcome_TS_Version";
			this.lbWelcomeTsVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pbRentalin
			// 
			this.pbRentalin.BackColor = System.Drawing.Color.Transparent;
			this.pbRentalin.Image = ((System.Drawing.Image)(resources.GetObject("pbRentalin.Image")));
			this.pbRentalin.Location = new System.Drawing.Point(467, 0);
			this.pbRentalin.Name = "pbRentalin";
			this.pbRentalin.Size = new System.Drawing.Size(123, 106);
			this.pbRentalin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbRentalin.TabIndex = 37;
			this.pbRentalin.TabStop = false;
			// 
			// pbTekla
			// 
			this.pbTekla.BackColor = System.Drawing.Color.Transparent;
			this.pbTekla.Image = ((System.Drawing.Image)(resources.GetObject("pbTekla.Image")));
			this.pbTekla.Location = new System.Drawing.Point(26, 47);
			this.pbTekla.Name = "pbTekla";
			this.pbTekla.Size = new System.Drawing.Size(120, 50);
			this.pbTekla.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbTekla.TabIndex = 36;
			this.pbTekla.TabStop = false;
			// 
			// lbWelcomeText
			// 
			this.lbWelcomeText.BackColor = System.Drawing.Color.Transparent;
			this.lbWelcomeText.Location = new System.Drawing.Point(102, 172);
			this.lbWelcomeText.Name = "lbWelcomeText";
			this.lbWelcomeText.Size = new System.Drawing.Size(400, 45);
			this.lbWelcomeText.TabIndex = 31;
			this.lbWelcomeText.Text = "albl_WelcomeText";
			this.lbWelcomeText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbFirstLineSeparator
			// 
			this.lbFirstLineSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbFirstLineSeparator.Location = new System.Drawing.Point(102, 163);
			this.lbFirstLineSeparator.Name = "lbFirstLineSeparator";
			this.lbFirstLineSeparator.Size = new System.Drawing.Size(400, 2);
			this.lbFirstLineSeparator.TabIndex = 30;
			// 
			// lbWelcome
			// 
			this.lbWelcome.BackColor = System.Drawing.Color.Transparent;
			this.lbWelcome.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbWelcome.Location = new System.Drawing.Point(54, 110);
			this.lbWelcome.Name = "lbWelcome";
			this.lbWelcome.Size = new System.Drawing.Size(497, 25);
			this.lbWelcome.TabIndex = 29;
			this.lbWelcome.Text = "albl_Welcome";
			this.lbWelcome.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbFirstBottomLine
			// 
			this.lbFirstBottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbFirstBottomLine.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lbFirstBottomLine.Location = new System.Drawing.Point(0, 340);
			this.lbFirstBottomLine.Name = "lbFirstBottomLine";
			this.lbFirstBottomLine.Size = new System.Drawing.Size(604, 2);
			this.lbFirstBottomLine.TabIndex = 20;
			// 
			// pFirstBottom
			// 
			this.pFirstBottom.Controls.Add(this.uninstallButton);
			this.pFirstBottom.Controls.Add(this.lbCsLibraryAlreadyInstalled);
			this.pFirstBottom.Controls.Add(this.repairButton);
			this.pFirstBottom.Controls.Add(this.firstCancelButton);
			this.pFirstBottom.Controls.Add(this.installButton);
			this.pFirstBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pFirstBottom.Location = new System.Drawing.Point(0, 342);
			this.pFirstBottom.Name = "pFirstBottom";
			this.pFirstBottom.Size = new System.Drawing.Size(604, 35);
			this.pFirstBottom.TabIndex = 6;
			// 
			// uninstallButton
			// 
			this.uninstallButton.Location = new System.Drawing.Point(372, 6);
			this.uninstallButton.Name = "uninstallButton";
			this.uninstallButton.Size = new System.Drawing.Size(100, 23);
			this.uninstallButton.TabIndex = 3;
			this.uninstallButton.Text = "albl_Uninstall";
			this.uninstallButton.UseVisualStyleBackColor = true;
			this.uninstallButton.Visible = false;
			this.uninstallButton.Click += new System.EventHandler(this.OperationButtonClick);
			// 
			// lbCsLibraryAlreadyInstalled
			// 
			this.lbCsLibraryAlreadyInstalled.AutoSize = true;
			this.lbCsLibraryAlreadyInstalled.BackColor = System.Drawing.Color.Transparent;
			this.lbCsLibraryAlreadyInstalled.Location = new System.Drawing.Point(12, 11);
			this.lbCsLibraryAlreadyInstalled.Name = "lbCsLibraryAlreadyInstalled";
			this.lbCsLibraryAlreadyInstalled.Size = new System.Drawing.Size(205, 13);
			this.lbCsLibraryAlreadyInstalled.TabIndex = 5;
			this.lbCsLibraryAlreadyInstalled.Text = "albl_Rentalin_Library_Already_Installed";
			// 
			// repairButton
			// 
			this.repairButton.Location = new System.Drawing.Point(252, 6);
			this.repairButton.Name = "repairButton";
			this.repairButton.Size = new System.Drawing.Size(100, 23);
			this.repairButton.TabIndex = 2;
			this.repairButton.Text = "albl_Repair";
			this.repairButton.UseVisualStyleBackColor = true;
			this.repairButton.Click += new System.EventHandler(this.OperationButtonClick);
			// 
			// firstCancelButton
			// 
			this.firstCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.firstCancelButton.Location = new System.Drawing.Point(492, 6);
			this.firstCancelButton.Name = "firstCancelButton";
			this.firstCancelButton.Size = new System.Drawing.Size(100, 23);
			this.firstCancelButton.TabIndex = 4;
			this.firstCancelButton.Text = "albl_Close";
			this.firstCancelButton.UseVisualStyleBackColor = true;
			this.firstCancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// installButton
			// 
			this.installButton.Location = new System.Drawing.Point(372, 6);
			this.installButton.Name = "installButton";
			this.installButton.Size = new System.Drawing.Size(100, 23);
			this.installButton.TabIndex = 3;
			this.installButton.Text = "albl_Install";
			this.installButton.UseVisualStyleBackColor = true;
			this.installButton.Click += new System.EventHandler(this.OperationButtonClick);
			// 
			// pSecond
			// 
			this.pSecond.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pSecond.BackgroundImage")));
			this.pSecond.Controls.Add(this.progressBarLabelLine2);
			this.pSecond.Controls.Add(this.progressBarLabelLine1);
			this.pSecond.Controls.Add(this.progressBar);
			this.pSecond.Controls.Add(this.lbMessages);
			this.pSecond.Controls.Add(this.lbProgressText);
			this.pSecond.Controls.Add(this.lbProgressHeader);
			this.pSecond.Controls.Add(this.lbSecondLineSeparator);
			this.pSecond.Controls.Add(this.lbSecondBottomLine);
			this.pSecond.Controls.Add(this.pSecondBottom);
			this.pSecond.Dock = System.Windows.Forms.DockStyle.Top;
			this.pSecond.Enabled = false;
			this.pSecond.Location = new System.Drawing.Point(0, 377);
			this.pSecond.Name = "pSecond";
			this.pSecond.Size = new System.Drawing.Size(604, 377);
			this.pSecond.TabIndex = 7;
			this.pSecond.Visible = false;
			// 
			// progressBarLabelLine2
			// 
			this.progressBarLabelLine2.AutoSize = true;
			this.progressBarLabelLine2.BackColor = System.Drawing.Color.Transparent;
			this.progressBarLabelLine2.Location = new System.Drawing.Point(58, 63);
			this.progressBarLabelLine2.Name = "progressBarLabelLine2";
			this.progressBarLabelLine2.Size = new System.Drawing.Size(0, 13);
			this.progressBarLabelLine2.TabIndex = 25;
			// 
			// progressBarLabelLine1
			// 
			this.progressBarLabelLine1.AutoSize = true;
			this.progressBarLabelLine1.BackColor = System.Drawing.Color.Transparent;
			this.progressBarLabelLine1.Location = new System.Drawing.Point(58, 86);
			this.progressBarLabelLine1.Name = "progressBarLabelLine1";
			this.progressBarLabelLine1.Size = new System.Drawing.Size(0, 13);
			this.progressBarLabelLine1.TabIndex = 24;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(54, 110);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(497, 23);
			this.progressBar.TabIndex = 23;
			// 
			// lbMessages
			// 
			this.lbMessages.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.lbMessages.FormattingEnabled = true;
			this.lbMessages.HorizontalScrollbar = true;
			this.lbMessages.Location = new System.Drawing.Point(54, 140);
			this.lbMessages.Name = "lbMessages";
			this.lbMessages.Size = new System.Drawing.Size(497, 186);
			this.lbMessages.TabIndex = 1;
			this.lbMessages.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbMessages_DrawItem);
			// 
			// lbProgressText
			// 
			this.lbProgressText.BackColor = System.Drawing.Color.Transparent;
			this.lbProgressText.Location = new System.Drawing.Point(142, 41);
			this.lbProgressText.Name = "lbProgressText";
			this.lbProgressText.Size = new System.Drawing.Size(330, 20);
			this.lbProgressText.TabIndex = 21;
			this.lbProgressText.Text = "albl_ProgressText";
			this.lbProgressText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbProgressHeader
			// 
			this.lbProgressHeader.BackColor = System.Drawing.Color.Transparent;
			this.lbProgressHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lbProgressHeader.Location = new System.Drawing.Point(142, 21);
			this.lbProgressHeader.Name = "lbProgressHeader";
			this.lbProgressHeader.Size = new System.Drawing.Size(330, 20);
			this.lbProgressHeader.TabIndex = 20;
			this.lbProgressHeader.Text = "albl_ProgressHeader";
			this.lbProgressHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbSecondLineSeparator
			// 
			this.lbSecondLineSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbSecondLineSeparator.Location = new System.Drawing.Point(54, 103);
			this.lbSecondLineSeparator.Name = "lbSecondLineSeparator";
			this.lbSecondLineSeparator.Size = new System.Drawing.Size(497, 2);
			this.lbSecondLineSeparator.TabIndex = 19;
			// 
			// lbSecondBottomLine
			// 
			this.lbSecondBottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbSecondBottomLine.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lbSecondBottomLine.Location = new System.Drawing.Point(0, 340);
			this.lbSecondBottomLine.Name = "lbSecondBottomLine";
			this.lbSecondBottomLine.Size = new System.Drawing.Size(604, 2);
			this.lbSecondBottomLine.TabIndex = 13;
			// 
			// pSecondBottom
			// 
			this.pSecondBottom.Controls.Add(this.secondCancelButton);
			this.pSecondBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pSecondBottom.Location = new System.Drawing.Point(0, 342);
			this.pSecondBottom.Name = "pSecondBottom";
			this.pSecondBottom.Size = new System.Drawing.Size(604, 35);
			this.pSecondBottom.TabIndex = 12;
			// 
			// secondCancelButton
			// 
			this.secondCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.secondCancelButton.Location = new System.Drawing.Point(492, 6);
			this.secondCancelButton.Name = "secondCancelButton";
			this.secondCancelButton.Size = new System.Drawing.Size(100, 23);
			this.secondCancelButton.TabIndex = 5;
			this.secondCancelButton.Text = "albl_Close";
			this.secondCancelButton.UseVisualStyleBackColor = true;
			this.secondCancelButton.Click += new System.EventHandler(this.CancelButtonClick);
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerInstall_DoWork);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerInstall_RunWorkerCompleted);
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(604, 756);
			this.ControlBox = false;
			this.Controls.Add(this.pSecond);
			this.Controls.Add(this.pFirst);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "albl_TitleBar";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Shown += new System.EventHandler(this.DialogShown);
			this.pFirst.ResumeLayout(false);
			this.versionsGroupBox.ResumeLayout(false);
			this.versionsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbTrimble)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbRentalin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbTekla)).EndInit();
			this.pFirstBottom.ResumeLayout(false);
			this.pFirstBottom.PerformLayout();
			this.pSecond.ResumeLayout(false);
			this.pSecond.PerformLayout();
			this.pSecondBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
