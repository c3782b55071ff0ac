/*
 * Keeps one append-mode writer behind a lock; OpenLog creates it and CloseLog releases it. Lines
 * written before OpenLog or after CloseLog are dropped, because the writer is null then.
 */
namespace ZendaTix
{
    using System;
    using System.IO;

    /// <summary>
    /// Appends time-stamped lines to the installer's log file. Called from the form and from the
    /// background worker, so every write is locked.
    /// </summary>
    public class LogWriter
    {
        private readonly object padlock = new object();
        private readonly string path;
        private readonly CSLocalization localization;
        private StreamWriter writer;

        public LogWriter(string path, CSLocalization localization)
        {
            this.path = path;
            this.localization = localization;
        }

        public void OpenLog()
        {
            lock (this.padlock)
            {
                // AutoFlush writes each line through at once instead of holding it until Close.
                this.writer = new StreamWriter(this.path, true) { AutoFlush = true };
            }
            // This call runs outside the lock because WriteLineLog takes the lock itself.
            this.WriteLineLog(string.Format("{0} - log opened", this.localization.GetText("albl_TitleBar")));
        }

        public void WriteLineLog(string line)
        {
            lock (this.padlock)
            {
                if (this.writer != null)
                    this.writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, line);
            }
        }

        public void CloseLog()
        {
            // The closing line is written first, while the writer is still open.
            this.WriteLineLog("log closed");
            lock (this.padlock)
            {
                if (this.writer != null)
                    this.writer.Close();
                this.writer = null;
            }
        }
    }
}
