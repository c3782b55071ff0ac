using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace pelnovel
{
    /// <summary>
    /// Remembers where a form was closed and opens it there again (with its size too when
    /// withSize is set). The place is kept per form name in the user's application data folder.
    /// </summary>
    public class UIPosition
    {
        private readonly Form form;

        private readonly bool withSize;

        public UIPosition(Form form, bool withSize = false)
        {
            this.form = form;
            this.withSize = withSize;
            form.Load += FormLoad;
            form.FormClosing += FormClosing;
        }

        private string FileName
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    "pelnovel", form.Name + ".position");
            }
        }

        private void FormLoad(object sender, EventArgs e)
        {
            if (!File.Exists(FileName))
            {
                return;
            }

            string[] values = File.ReadAllText(FileName).Split(';');
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(int.Parse(values[0]), int.Parse(values[1]));
            if (withSize)
            {
                form.Size = new Size(int.Parse(values[2]), int.Parse(values[3]));
            }
        }

        private void FormClosing(object sender, FormClosingEventArgs e)
        {
            if (form.WindowState != FormWindowState.Normal)
            {
                return;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllText(FileName, form.Left + ";" + form.Top + ";" + form.Width + ";" + form.Height);
        }
    }
}
