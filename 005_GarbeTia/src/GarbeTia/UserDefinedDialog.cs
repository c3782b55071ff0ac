/*
 * A small modal form with one text box and OK/Cancel buttons whose DialogResult values end
 * ShowDialog; Enter and Esc are mapped to those buttons.
 */
using System;
using System.Windows.Forms;
using Tekla.Structures.Dialog;

namespace GarbeTia
{
    /// <summary>
    /// Asks for the text of a user-defined report column (a plain text, or an assembly mark when
    /// assemblyMark is set); the column lists add it after their "UserDefined" caption.
    /// </summary>
    public class UserDefinedDialog : ApplicationFormBase
    {
        private Label label1;
        private TextBox textBox1;
        private Button buttonOk;
        private Button buttonCancel;

        public UserDefinedDialog(MainForm parent, bool assemblyMark)
        {
            InitializeComponent();
            // The caption is set before Localize runs on the form.
            label1.Text = assemblyMark ? "AssemblyMark" : "Text";
            parent.csLocalization.Localize(this);
        }

        public string GetText()
        {
            // Leading and trailing spaces are dropped, so an entry of only spaces gives an empty
            // string.
            return textBox1.Text.Trim();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 11);
            this.label1.Name = "label1";
            this.textBox1.Location = new System.Drawing.Point(13, 31);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(187, 20);
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(13, 58);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(92, 23);
            this.buttonOk.Text = "OK";
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(108, 58);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(92, 23);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(212, 85);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDefinedDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UserDefined";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
