using System;
using System.IO;
using Ionic.Zip;

namespace ZendaTix
{
	/// <summary>
	/// Helper class to Unzip files with a stream
	/// </summary>
    public class ZipFileData : Cancelable
    {
        string fileName;
        /// <summary>
        /// Parent MainForm
        /// </summary>
        MainForm mainForm;
        /// <summary>
        /// Zip Library handler
        /// </summary>
        ZipFile zip;
        /// <summary>
        /// Zip File Stream
        /// </summary>
        Stream zipFile;
        /// <summary>
        /// Zip File handler class for the Installer
        /// </summary>
        /// <param name="file">Stream file, legal file, compacted file</param>
        /// <param name="parent">Parent MainForm</param>
        /// <param name="fileName">Name of the file</param>
        public ZipFileData(Stream file, MainForm parent, string fileName)
            : base(parent)
        {
            this.zip = null;
            this.zipFile = file;
            this.mainForm = parent;
            this.fileName = fileName;
        }

        /// <summary>
        /// Gets the directory in the temp folder that contains the unziped files
        /// </summary>
        public DirectoryInfo ExtractTempDir
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the count of files within the zip
        /// </summary>
        public int FilesCount
        {
            get 
            {
                // Zero until UnZip has read the archive.
                int count=0;
                if (zip != null)
                    count = zip.Count;
                return count; 
            }
        }

        /// <summary>
        /// Unzip the stream in the zipFile property to a temp directory.
        /// </summary>
        /// <returns>True if user do not cancell the procces, False if cancel</returns>
        public bool UnZip()
        {
            bool result = true;
            try
            {
                // Each call creates a fresh random temp folder. It is created before reading, so a
                // failed read still leaves a folder for RemoveTemp.
                ExtractTempDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
                zip = ZipFile.Read(zipFile);
                // The bar gets one step per entry, matching one ReportProgress call per extracted
                // entry.
                mainForm.SetProgressBar(FilesCount);
                string extractStatus = mainForm.Localization.GetText("albl_ExtractingFile") + " " + fileName;
                foreach (ZipEntry file in zip)
                {
                    // Cancel is checked only between entries, so the current one finishes. Files
                    // already extracted stay in ExtractTempDir.
                    if (this.Canceled)
                    {
                        mainForm.MaxProgress();
                        zip.Dispose();
                        return false;
                    }
                    mainForm.ReportProgress(String.Format("... {0}", file.FileName.Replace("/","\\")), extractStatus, true);
                    // An entry with the same path as an earlier one overwrites it without
                    // prompting.
                    file.Extract(ExtractTempDir.FullName, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                // Progress is completed on every exit path: cancel, error and success.
                mainForm.MaxProgress();
                result = false;
                throw ex;
            }
            finally
            {
                // Only the ZipFile is disposed here; the zipFile stream is left to its owner.
                if (zip != null)
                    zip.Dispose();
            }
            mainForm.MaxProgress(); //To finish progress when extracting.

            return result;
        }

		/// <summary>
		/// Remove the temp directory created in this zip file.
		/// </summary>
        internal void RemoveTemp()
        {
            // ExtractTempDir is set only by UnZip, so call this afterwards.
            if(ExtractTempDir.Exists)
                Tools.ForceDeleteDirectory(ExtractTempDir);
        }
    }
}
