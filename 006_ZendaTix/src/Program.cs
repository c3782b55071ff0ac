/*
 * Starts the installer in three stages. A launch without administrator rights restarts itself
 * through the "runas" verb. An elevated launch from outside the installer folder stages a copy of
 * itself there and runs it. Only the copy in the installer folder shows the main form. The exit
 * code is 1 after the first restart or when a start fails, -1 when the installer folder cannot be
 * created, and 0 otherwise. The command line is passed on at each restart and is read only in the
 * last stage.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using Ionic;

using Microsoft.Win32;


namespace ZendaTix
{
    internal static class Program
    {
        /// <summary>
        /// Punto de entrada principal de la aplicación.
        /// </summary>
       
        [STAThread]
        static int Main()
        {
            // Without administrator rights the process only relaunches itself; if the user refuses
            // the elevation prompt, Process.Start throws and the catch returns 1.
            if (!Tools.IsAdministrator)
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.UseShellExecute = true;
                processInfo.WorkingDirectory = Environment.CurrentDirectory;
                processInfo.FileName = Application.ExecutablePath;
                processInfo.Verb = "runas";

                // The command line is joined, lowercased and has the executable's file name
                // removed before it becomes the child's arguments.
                processInfo.Arguments = String.Join(" ", Environment.GetCommandLineArgs()).ToLower().Replace(
                    Path.GetFileName(Application.ExecutablePath.ToLower()), "").Trim();

                try
                {
                    Process p = Process.Start(processInfo);
                    p.WaitForExit();
                }
                catch
                {
                    return 1;
                }
                // The child's exit code is not read; this stage returns 1 whatever the child did.
                return 1;
            }

            try
            {
                // Everything written later lives in this folder: the running copy, DotNetZip.dll,
                // the log and the backups. If it cannot be created, the exit code is -1.
                if (!Directory.Exists(Constants.InstallerFolder))
                    Directory.CreateDirectory(Constants.InstallerFolder);
            }
            catch
            {
                return -1;
            }

            // Comparing this path with Application.ExecutablePath is what separates the staging
            // stage from the final one.
            string tempFile = Path.Combine(Constants.InstallerFolder, "CS_Library.exe");

            // Unless it already runs from the installer folder, it copies itself there as
            // CS_Library.exe with the embedded Ionic.Zip.dll (written as DotNetZip.dll, the name it
            // loads by) and pelnovel.dll beside it, runs that copy elevated, and returns 0 once the
            // copy exits.
            if (Application.ExecutablePath != tempFile)
            {
                // File.Copy below does not overwrite, so a copy left by an earlier run must be
                // removed first or the copy throws.
                if (File.Exists(tempFile))
                    Tools.ForceDeleteFile(tempFile);

                File.Copy(Application.ExecutablePath, tempFile);
                // Single throws unless exactly one manifest resource name ends with
                // "Ionic.Zip.dll".
                string resource = Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(
                            str => str.EndsWith("Ionic.Zip.dll"));

                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
                {
                    BinaryReader reader = new BinaryReader(stream);

                    FileStream fstr = new FileStream(Path.Combine(Constants.InstallerFolder, "DotNetZip.dll"), FileMode.Create);
                    BinaryWriter writer = new BinaryWriter(fstr);

                    // The buffer is sized from the resource stream's full length and filled by a
                    // single Read call before being written out.
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    writer.Write(buffer);

                    reader.Close();
                    writer.Close();
                }

                // Overwrite is on here, so a pelnovel.dll from an earlier run is replaced.
                File.Copy(typeof(CSLocalization).Assembly.Location, Path.Combine(Constants.InstallerFolder, "pelnovel.dll"), true);

                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.UseShellExecute = true;
                processInfo.WorkingDirectory = Constants.InstallerFolder;
                processInfo.FileName = tempFile;
                processInfo.Verb = "runas";
                processInfo.Arguments = String.Join(" ", Environment.GetCommandLineArgs()).ToLower().Replace(
                    Path.GetFileName(tempFile).ToLower(), "").Trim();


                try
                {
                    Process p = Process.Start(processInfo);
                    p.WaitForExit();
                }
                catch
                {
                    return 1;
                }

                return 0;
            }


            // Interface texts come from the embedded ZendaTix.ail resource and are always loaded in
            // Spanish.
            CSLocalization localization;
            // Single again requires exactly one resource ending in "ZendaTix.ail"; the stream is
            // disposed as soon as the constructor returns.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("ZendaTix.ail"))))
                localization = new CSLocalization(Constants.ELanguage.esp, stream);

            InstallerData installer = new InstallerData();

            LogWriter logWriter = new LogWriter(Path.Combine(Constants.InstallerFolder, "ZendaTix.log"), localization);
            logWriter.OpenLog();

            CommandLineArgsParser commandLineArgParser = new CommandLineArgsParser(Environment.GetCommandLineArgs());
            bool isSilent = commandLineArgParser.Contains("-s");
            Constants.EAction action = Constants.EAction.Install;

            // The uninstall flags are checked first, so they win over -repairAppManager when both
            // are given; with neither, the action stays Install.
            if (commandLineArgParser.Contains("-uninstallAppManager") || commandLineArgParser.Contains("-u"))
                action = Constants.EAction.Uninstall;
            else if (commandLineArgParser.Contains("-repairAppManager"))
                action = Constants.EAction.Repair;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(action, installer, localization, logWriter, isSilent));

            return 0;
        }
    }
}
