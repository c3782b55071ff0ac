/*
 * A fixed-size, always-on-top dialog that shows a message, a read-only multiline text, a checkbox
 * and an OK button. Callers set MessageText and EmailText, show the dialog, and then read
 * CheckShow.
 */
using System;
using System.Windows.Forms;

namespace pelnovel
{
    /// <summary>
    /// The licence expiry warning: the message, the text to mail for a new licence, and a box to
    /// not show this warning (TypeOfWarning) again.
    /// </summary>
    public class MessageBoxDialog : Form
    {
        private readonly Label messageLabel;

        private readonly TextBox emailTextBox;

        private readonly CheckBox showCheckBox;

        public MessageBoxDialog()
        {
            messageLabel = new Label { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
            emailTextBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };
            showCheckBox = new CheckBox { Dock = DockStyle.Bottom, Text = "Do not show this warning again" };
            Button okButton = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
            // The fill control is added first, so it docks last and takes the space the other
            // three leave. The OK button is added last, so it sits at the very bottom with the
            // checkbox above it.
            Controls.Add(emailTextBox);
            Controls.Add(messageLabel);
            Controls.Add(showCheckBox);
            Controls.Add(okButton);
            // Pressing Enter clicks OK, which closes the dialog with an OK result.
            AcceptButton = okButton;
            ClientSize = new System.Drawing.Size(400, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }

        public string MessageText
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        public string EmailText
        {
            get { return emailTextBox.Text; }
            set { emailTextBox.Text = value; }
        }

        /// <summary>
        /// No control reads or shows this value; it is only held for the caller.
        /// </summary>
        public string TypeOfWarning { get; set; }

        public bool CheckShow
        {
            // This is true when the user ticked the box, and it can be read after the dialog
            // closes.
            get { return showCheckBox.Checked; }
        }
    }
}
