/*
 * Program entry point. It first asks the licence check for permission and exits if refused. It
 * then makes sure the SQLite managed and interop DLLs under their plain names match the process
 * bitness, by moving the platform-suffixed copy into place and deleting the other platform's copy.
 * A non-administrator process that lacks delete or write rights on those files restarts itself
 * elevated via "runas" and exits. Afterwards it renames model files, shows MainForm owned by the
 * Tekla Structures main window, and runs the message loop.
 */
using System;
using System.IO;
using System.Windows.Forms;

using pelnovel;

using GarbeTia;

using Tekla.Structures;

internal static class Launcher
{
    /// <summary>
    /// The .32 and .64 files are the sources for the swap. The plain names are the files left in
    /// place once ReplaceFiles has run.
    /// </summary>
    private const string _dataPath32 = "System.Data.SQLite.32.dll";
    private const string _dataPath64 = "System.Data.SQLite.64.dll";
    private const string _dataPath = "System.Data.SQLite.dll";
    private const string _interopPath32 = "SQLite.Interop.32.dll";
    private const string _interopPath64 = "SQLite.Interop.64.dll";
    private const string _interopPath = "SQLite.Interop.dll";

    /// <summary>
    /// Reports whether the current Windows identity is in the built-in Administrators role. Under
    /// UAC, a non-elevated process of an admin user normally reports false here.
    /// </summary>
    public static bool IsAdministrator
    {
        get
        {
            var windowsPrincipal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
            return windowsPrincipal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }
    }

    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        //smart license verification
        Security CSToolMLLicense = Security.GetInstance();
        CSToolMLLicense.SecretProgramNameString = "CreateRevisionReportToolSOLNERIO";
        CSToolMLLicense.SecretVersionNumberString = "2024";
        // When permission is refused, Main returns before any file is touched or the form is
        // created.
        if (!CSToolMLLicense.ObtainPermission()) 
        {
            return;
        }


        
        try
        {
            var runningLocation = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var filePath32 = Path.Combine(runningLocation, _dataPath32);
            var filePath64 = Path.Combine(runningLocation, _dataPath64);
            var filePath = Path.Combine(runningLocation, _dataPath);

            var interopPath32 = Path.Combine(runningLocation, _interopPath32);
            var interopPath64 = Path.Combine(runningLocation, _interopPath64);
            var interopPath = Path.Combine(runningLocation, _interopPath);

            // An administrator process swaps the files directly, without checking access rights
            // first.
            if (IsAdministrator)
            {
                // The 64-bit copies are chosen only when both the OS and the process are 64-bit. A
                // 32-bit process on 64-bit Windows takes the 32-bit branch.
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                {
                    ReplaceFiles(runningLocation, _dataPath, _dataPath64, _dataPath32);
                    ReplaceFiles(runningLocation, _interopPath, _interopPath64, _interopPath32);
                }
                else
                {
                    ReplaceFiles(runningLocation, _dataPath, _dataPath32, _dataPath64);
                    ReplaceFiles(runningLocation, _interopPath, _interopPath32, _interopPath64);
                }
            }
            else if ((File.Exists(filePath32) && File.Exists(filePath64)) || (File.Exists(interopPath32) && File.Exists(interopPath64)))
            {

                bool missingAdministratorFilePermission = true;

                // Record file access rights
                if (File.Exists(filePath32))
                {
                    FileAccessRights file32 = new FileAccessRights(filePath32);
                    FileAccessRights file64 = new FileAccessRights(filePath64);
                    // Permission is missing if any of the platform data files cannot be deleted or written
                    missingAdministratorFilePermission = !(file32.Delete) || !(file32.Write) || !(file64.Delete) || !(file64.Write);

                    if (File.Exists(filePath))
                    {
                        FileAccessRights file = new FileAccessRights(filePath);
                        missingAdministratorFilePermission = missingAdministratorFilePermission || !(file.Delete) || !(file.Write);
                    }
                }
                else
                {
                    // When there is no 32-bit data file, the data DLLs add no missing permission,
                    // though the interop check below can still set the flag.
                    missingAdministratorFilePermission = false;
                }

                if (File.Exists(interopPath32))
                {
                    FileAccessRights interopFile32 = new FileAccessRights(interopPath32);
                    FileAccessRights interopFile64 = new FileAccessRights(interopPath64);

                    missingAdministratorFilePermission = missingAdministratorFilePermission || !(interopFile32.Delete) || !(interopFile32.Write) || !(interopFile64.Delete) || !(interopFile64.Write);
                    if (File.Exists(filePath))
                    {
                        FileAccessRights interopFile = new FileAccessRights(interopPath);
                        missingAdministratorFilePermission = missingAdministratorFilePermission || !(interopFile.Delete) || !(interopFile.Write);
                    }
                }

                // Use Administrator to replace files if permissions are not granted
                if (missingAdministratorFilePermission)
                {
                    // this application will restart as an elevated administrator
                    var startInfo = new System.Diagnostics.ProcessStartInfo();

                    // The "runas" verb only brings up the elevation prompt when the process is
                    // started through the shell, which UseShellExecute enables.
                    startInfo.UseShellExecute = true;

                    startInfo.WorkingDirectory = Environment.CurrentDirectory;

                    startInfo.FileName = Application.ExecutablePath;

                    // this starts the process as an elevated admin
                    startInfo.Verb = "runas";

                    // attempt to start the process
                    try
                    {
                        System.Diagnostics.Process.Start(startInfo);
                    }
                    catch
                    {
                        //if you get here, the user likely denied the UAC prompt
                        return;
                    }
                    // The non-elevated instance exits once the elevated copy has started, so only
                    // that copy goes on to swap the files and show the form.
                    return;
                }
                else
                {
                    if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                    {
                        ReplaceFiles(runningLocation, _dataPath, _dataPath64, _dataPath32);
                        ReplaceFiles(runningLocation, _interopPath, _interopPath64, _interopPath32);
                    }
                    else
                    {
                        ReplaceFiles(runningLocation, _dataPath, _dataPath32, _dataPath64);
                        ReplaceFiles(runningLocation, _interopPath, _interopPath32, _interopPath64);
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any error during the checks or the file swap is shown in a message box, and startup
            // continues with whatever DLLs are in place.
            MessageBox.Show(e.ToString());
        }

        // Runs whether or not the file swap succeeded.
        ModelFiles createDatabaseRevisionClass = new ModelFiles();
        createDatabaseRevisionClass.RenameModelFiles();


        // Showing UI
        MainForm mainForm = new MainForm();

        try
        {
            // Application.Run only starts when the form has focus after Show. Otherwise Main
            // returns straight after showing it.
            mainForm.Show(Tekla.Structures.TeklaStructures.MainWindow);

            if (mainForm.ContainsFocus)
            {
                Application.Run(mainForm);
            }
        }
        catch
        {
            // If showing or running the form throws, the form's Tekla event registrations are
            // released, and any error from that is ignored.
            try
            {
                mainForm.TSEvents.UnRegister();
            }
            catch
            {
            }
        }

    }

    /// <summary>
    /// Moves the chosen platform file into place and removes the other platform's file
    /// </summary>
    private static void ReplaceFiles(string d, string n, string n64, string n32)
    {
        // Callers pass the platform they want as n64 and the other platform as n32. In the 32-bit
        // branch, the .32 file is moved into place and the .64 file deleted.
        var filePath64 = Path.Combine(d, n64);
        var filePath = Path.Combine(d, n);

        var filePathSource = filePath64;
        // The do-while(false) body runs exactly once. Returning when the source is missing leaves
        // both the target and the other copy untouched.
        do
        {
            if (!File.Exists(filePathSource))
            {
                return;
            }
            // The existing target is deleted first because File.Move throws on the .NET Framework
            // when the destination already exists.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            File.Move(filePathSource, filePath);
        } while (false);

        // Reached only after a successful move. Deleting the unused copy removes the 32/64 pair
        // that Main checks for, so later non-administrator starts skip the swap.
        var filePath32 = Path.Combine(d, n32);

        if (File.Exists(filePath32))
        {
            File.Delete(filePath32);
        }
    }

}
