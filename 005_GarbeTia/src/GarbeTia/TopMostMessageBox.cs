/*
 * Shows a standard message box owned by a 1×1 form that is shown, focused, brought to the front
 * and set TopMost first, so the box has a topmost owner window. The two shorter overloads forward
 * to the three-argument one, with an empty title and an OK button by default.
 */
using System.Windows.Forms;

namespace GarbeTia
{
    public static class TopMostMessageBox
    {
        public static DialogResult Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string title)
        {
            return Show(message, title, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
        {
            var topmostForm = new Form { Size = new System.Drawing.Size(1, 1), StartPosition = FormStartPosition.Manual };
            System.Drawing.Rectangle screen = SystemInformation.VirtualScreen;
            topmostForm.Location = new System.Drawing.Point(screen.Bottom + 10, screen.Right + 10);
            topmostForm.Show();
            topmostForm.Focus();
            topmostForm.BringToFront();
            topmostForm.TopMost = true;

            var result = MessageBox.Show(topmostForm, message, title, buttons);
            // MessageBox.Show is modal, so the owner form is disposed only after the user has
            // closed the box, and the chosen button is then returned.
            topmostForm.Dispose();
            return result;
        }
    }
}
