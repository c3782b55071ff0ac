/*
 * Extracts three embedded zip archives in order: environments.zip, environments_Spain.zip, then
 * CS_Tools.zip. Each goes into its own ZipFileData, which the installer copies from and later
 * cleans up. Cancellation is checked around every archive, and a cancel returns early, leaving the
 * archives not yet reached as null. A failed extraction throws instead, and RemoveTemp copes with
 * any mix of null and extracted archives.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using Ionic.Zip;

namespace ZendaTix
{
    public class ResourcesDataToInstall : Cancelable
    {
        MainForm mainForm;
        
        public ResourcesDataToInstall(MainForm parent)
            :
            base(parent)
        {
            mainForm = parent;
            // Holds the result of the latest UnZip; each archive overwrites it and it is checked
            // right after that archive's block.
            bool succeded = true;
            // All three start as null so that an early return on cancel leaves a known state for
            // RemoveTemp.
            Tools = null;
            Enviroments = null;
            LocalEnviroment = null;

                // Single throws unless exactly one embedded resource name ends with the archive
                // name.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("environments.zip"))))
            {
                if (Canceled) return;

                    mainForm.WriteMessage(Constants.EMessageType.Info, "albl_ExtractingFile", "environments.zip");

                    Enviroments = new ZipFileData(stream, mainForm, "environments.zip");
                    succeded = Enviroments.UnZip();
                    mainForm.LogWriter.WriteLineLog(String.Format("End process extract ZIP files ENVIRONMENTS to temporary directory: {0} is {1}", Enviroments.ExtractTempDir.FullName, succeded.ToString()));
            }

            if (Canceled) return;
            // A failed extraction ends construction with a bare Exception, so the caller gets no
            // object to call RemoveTemp on.
            if (!succeded) throw new Exception();

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("environments_Spain.zip"))))
            {
                if (Canceled) return;

                    mainForm.WriteMessage(Constants.EMessageType.Info, "albl_ExtractingFile", "environments_Spain.zip");

                    LocalEnviroment = new ZipFileData(stream, mainForm, "environments_Spain.zip");
                    succeded = LocalEnviroment.UnZip();
                    mainForm.LogWriter.WriteLineLog(String.Format("End process extract ZIP files LOCAL ENVIRONMENTS to temporary directory: {0} is {1}", LocalEnviroment.ExtractTempDir.FullName, succeded.ToString()));
            }

            if (Canceled) return;
            if (!succeded) throw new Exception();

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
               Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("CS_Tools.zip"))))
            {
                if (Canceled) return;

                    mainForm.WriteMessage(Constants.EMessageType.Info, "albl_ExtractingFile", "CS_Tools.zip");

                    Tools = new ZipFileData(stream, mainForm, "CS_Tools.zip");
                    succeded = Tools.UnZip();
                    mainForm.LogWriter.WriteLineLog(String.Format("End process extract ZIP files RENTALIN DATA to temporary directory: {0} is {1}", Tools.ExtractTempDir.FullName, succeded.ToString()));
            }

            if (Canceled) return;
            if (!succeded) throw new Exception();
        }

        public ZipFileData Enviroments { get; private set; }
        public ZipFileData LocalEnviroment { get; private set; }
        public ZipFileData Tools { get; private set; }

        /// <summary>
        /// Deletes the extracted temp folders of whichever archives were created, skipping those
        /// left null by a cancel.
        /// </summary>
        public void RemoveTemp()
        {

            if (Tools != null)
                Tools.RemoveTemp();

            if (Enviroments != null)
                Enviroments.RemoveTemp();

            if (LocalEnviroment != null)
                LocalEnviroment.RemoveTemp();
        }
    }
}
