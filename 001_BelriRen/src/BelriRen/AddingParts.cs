/*
 * A fixed tool window with a text line above a progress bar, centred on its owner, kept out of the
 * taskbar and without a control box. SetUp fixes the range and rewinds the bar to its minimum.
 * Report then moves the bar, and any value it is given is clamped into that range. SetUp therefore
 * belongs before the first Report of each run.
 */
namespace BelriRen
{
    using System.Windows.Forms;

    /// <summary>
    /// Small progress window shown while the dialog collects, numbers or writes parts.
    /// </summary>
    internal class AddingParts : Form
    {
        private readonly ProgressBar progressBar;
        private readonly Label label;

        public AddingParts(MainDialog owner)
        {
            this.Owner = owner;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            // With no control box the window has no close button in its title bar.
            this.ControlBox = false;
            this.ClientSize = new System.Drawing.Size(320, 60);
            this.label = new Label { Dock = DockStyle.Top, Height = 24 };
            this.progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 24 };
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label);
        }

        public void SetUp(int minimum, int maximum)
        {
            this.progressBar.Minimum = minimum;
            this.progressBar.Maximum = maximum;
            this.progressBar.Value = minimum;
        }

        public void Report()
        {
            // Steps one past the current value. Once the bar is at Maximum the clamp holds it
            // there, so further calls change nothing.
            this.Report(this.progressBar.Value + 1);
        }

        /// <summary>
        /// A value beyond the bar's range is clamped to it.
        /// </summary>
        public void Report(int value)
        {
            this.progressBar.Value = System.Math.Max(this.progressBar.Minimum, System.Math.Min(this.progressBar.Maximum, value));
        }

        public void SetText(string text)
        {
            this.label.Text = text;
        }
    }
}
