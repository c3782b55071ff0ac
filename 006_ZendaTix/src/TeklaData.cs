/*
 * Represents one installed Tekla Structures version found under the Windows Uninstall registry
 * key, and installs or removes the bundled tools and environments for it. The constructor reads
 * display name, install location and date, derives version number, edition type and a sort
 * priority, then locates the version folder and the environment folders listed in
 * TeklaStructures.ini. Install first undoes any earlier install recorded in InstallerData. It then
 * copies each file, backing up the one it replaces and recording the pair. Uninstall replays those
 * records in reverse to restore the backups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

using Microsoft.Win32;
using System.Windows.Forms;


namespace ZendaTix
{
    public class TeklaData:Cancelable, IComparable<TeklaData>
    {
        /// <summary>
        /// May be null when built by GetInstalTeklaVersionsTest, hence the ?. logging in the
        /// constructor; Install and Uninstall use it directly and need it set.
        /// </summary>
        readonly MainForm parent;

        public List<EnvironmentData> Enviroments { get; private set; }
        public string FolderInstall { get; private set; }
        public DirectoryInfo FolderMainBackUp { get; private set; }
        public string InstallDate { get; private set; }
        public bool IsValidInstallation { get; private set; }
        /// <summary>
        /// A single digit kept as a string, set by ReadRegistry and compared as a string in
        /// CompareTo.
        /// </summary>
        public string Priority { get; private set; }
        public Constants.ETeklaType TeklaType { get; private set; }
        public bool Update { get; private set; }
        public string Version { get; private set; }
        public string VersionNumber { get; private set; }

        public TeklaData(RegistryKey innerKey, MainForm parent)
            :
            base(parent)
        {
            Update = false;
            this.parent = parent;
            Enviroments = new List<EnvironmentData>();
            IsValidInstallation = false;

            // ReadRegistry must run first, because the parsing below and FindFolders read Version
            // and FolderInstall.
            ReadRegistry(innerKey);

            // A number directly followed by "i" is preferred over a plain number; for "Tekla
            // Structures 2020 SP3" the first pattern finds nothing and the second gives "2020".
            string letter = Regex.Match(Version, @"\d+i").Value;
            VersionNumber = letter != string.Empty ? letter : Regex.Match(Version, @"\d+").Value;

            // The checks run in this order, so a name containing both "Learning" and "Partner"
            // becomes Campus.
            TeklaType = Constants.ETeklaType.Full;
            if (Version.Contains("Learning"))
                TeklaType = Constants.ETeklaType.Campus;
            else if (Version.Contains("Partner"))
                TeklaType = Constants.ETeklaType.Partner;
            else if (Version.Contains("Daily Build"))
                TeklaType = Constants.ETeklaType.DailyBuild;

            // A non-Full edition with no number in its name, such as "Tekla Structures Learning",
            // is treated as 2020 so the 2020 filter keeps it; a Full edition without a number
            // keeps an empty VersionNumber and is filtered out.
            if (VersionNumber == string.Empty && TeklaType != Constants.ETeklaType.Full)
                VersionNumber = "2020";


            this.parent?.LogWriter.WriteLineLog(String.Format("Version: {0} ", Version));
            this.parent?.LogWriter.WriteLineLog(String.Format("Version number: {0}", VersionNumber));
            this.parent?.LogWriter.WriteLineLog(String.Format("Tekla type: {0}", TeklaType));
            this.parent?.LogWriter.WriteLineLog(String.Format("Install location: {0} ", FolderInstall));
            this.parent?.LogWriter.WriteLineLog(String.Format("Install date: {0} ", InstallDate));
            this.parent?.LogWriter.WriteLineLog(String.Format("Priority: {0}", Priority));

            // FindFolders uses VersionNumber and TeklaType, so it runs after both are set.
            FindFolders();
        }

        /// <summary>
        /// Reads the Uninstall key and keeps entries whose DisplayName starts with one of the three
        /// patterns. Names containing "Rentalin Library" or "Env" anywhere are dropped
        /// (case-insensitive). The "." in the patterns matches any character.
        /// </summary>
        public static List<TeklaData> GetInstalTeklaVersions(MainForm parent)
        {
            List<TeklaData> list = new List<TeklaData>();;
            // For "Tekla Structures 2020" this reads "20", then "2" through the dot, then "0"; the
            // Learning pattern needs no digits at all.
            Regex regex = new Regex(@"^Tekla Structures [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex regexPartner = new Regex(@"^Tekla Structures Partner [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex regexStudent = new Regex(@"^Tekla Structures Learning", RegexOptions.IgnoreCase);
            Regex regexdestroyLibrary = new Regex(@"Rentalin Library", RegexOptions.IgnoreCase);
            Regex regexEnviroment = new Regex(@"Env", RegexOptions.IgnoreCase);

            try
            {
                RegistryKey uninstallKey = Tools.LocalRegistryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");

                if (Environment.Is64BitOperatingSystem)
                    parent.LogWriter.WriteLineLog("64-bit Operating System");
                else
                    parent.LogWriter.WriteLineLog("32-bit Operating System");

                // If the Uninstall key cannot be opened, the list stays empty and is returned as
                // is.
                if (uninstallKey != null)
                {
                    foreach (string name in uninstallKey.GetSubKeyNames())
                    {
                        // Each subkey is handled on its own: an error while reading it or building
                        // its TeklaData is logged and only that entry is skipped.
                        try
                        {
                            RegistryKey innerKey = uninstallKey.OpenSubKey(name);

                            if (innerKey != null)
                            {
                                string displayName = innerKey.GetValue("DisplayName") == null
                                    ? string.Empty
                                    : innerKey.GetValue("DisplayName").ToString();

                                if ((regex.IsMatch(displayName) || regexPartner.IsMatch(displayName)
                                    || regexStudent.IsMatch(displayName)) &&
                                    !regexdestroyLibrary.IsMatch(displayName) && !regexEnviroment.IsMatch(displayName))
                                    list.Add(new TeklaData(innerKey, parent));
                            }
                        }
                        catch (Exception e)
                        {
                            parent.LogWriter.WriteLineLog(String.Format("EXCEPTION: {0}", e.Message));
                            parent.LogWriter.WriteLineLog(String.Format("EXCEPTION ToString(): {0}", e.ToString()));
                        }
                    }
                    // Only entries whose VersionNumber is exactly "2020" survive, applied after
                    // all subkeys are read.
                    list = list.FindAll(version => version.VersionNumber == "2020");
                }

            }
            catch (Exception e)
            {
                // A failure outside the per-key handler is logged, empties the list and is thrown
                // on to the caller.
                parent.LogWriter.WriteLineLog(String.Format("GENERAL EXCEPTION: {0}", e.Message));
                parent.LogWriter.WriteLineLog(String.Format("GENERAL EXCEPTION ToString(): {0}", e.ToString()));
                list.Clear();
            throw e;
            }

            list.Sort();

            return list;
        }

        /// <summary>
        /// Runs the same scan as GetInstalTeklaVersions but without a form: entries get a null
        /// parent, per-key errors are ignored silently and nothing is logged.
        /// </summary>
        public static List<TeklaData> GetInstalTeklaVersionsTest()
        {
            List<TeklaData> list = new List<TeklaData>(); ;
            Regex regex = new Regex(@"^Tekla Structures [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex regexPartner = new Regex(@"^Tekla Structures Partner [0-9][0-9].[0-9]", RegexOptions.IgnoreCase);
            Regex regexStudent = new Regex(@"^Tekla Structures Learning", RegexOptions.IgnoreCase);
            Regex regexdestroyLibrary = new Regex(@"Rentalin Library", RegexOptions.IgnoreCase);
            Regex regexEnviroment = new Regex(@"Env", RegexOptions.IgnoreCase);

            try
            {
                RegistryKey uninstallKey = Tools.LocalRegistryKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");

                if (uninstallKey != null)
                {
                    foreach (string name in uninstallKey.GetSubKeyNames())
                    {
                        try{
                            RegistryKey innerKey = uninstallKey.OpenSubKey(name);
                            if (innerKey != null)
                            {
                                string displayName = innerKey.GetValue("DisplayName") == null
                                    ? string.Empty
                                    : innerKey.GetValue("DisplayName").ToString();

                                if ((regex.IsMatch(displayName) || regexPartner.IsMatch(displayName) 
                                    || regexStudent.IsMatch(displayName)) &&
                                    !regexdestroyLibrary.IsMatch(displayName) && !regexEnviroment.IsMatch(displayName))
                                    list.Add(new TeklaData(innerKey, null));
                            }
                        }
                        catch{}
                    }
                    list = list.FindAll(version => version.VersionNumber == "2020");
                }
            }
            catch (Exception e)
            {
                list.Clear();
                throw e;
            }

            list.Sort();

            return list;
        }

        /// <summary>
        /// Orders by TeklaType enum value, then by Priority string. Priorities are single digits,
        /// so string order equals numeric order, and within an edition "1" (service packs) sorts
        /// before "2" (x86/x64), then "3", "4" and "5".
        /// </summary>
        public int CompareTo(TeklaData other)
        {
            int res = this.TeklaType.CompareTo(other.TeklaType);

            if (res == 0)
                res = this.Priority.CompareTo(other.Priority);

            return res;
        }

        public void Install(ResourcesDataToInstall resourcesInstaller, bool reinstall = false)
        {
            if (Canceled) return;

            // An earlier install of this version recorded in InstallerData is undone first,
            // restoring its backups before new files are copied.
            InstallerData.InstalledTekla installedVersion = parent.Installer.Find(this);
            // The progress maximum is the total file count of the extracted archives; Enviroments
            // and Tools must both be non-null, which holds only when ResourcesDataToInstall was
            // built without a cancel.
            int count = resourcesInstaller.Enviroments.FilesCount + resourcesInstaller.Tools.FilesCount;

            if (resourcesInstaller.LocalEnviroment != null)
                count += resourcesInstaller.LocalEnviroment.FilesCount;

            if (installedVersion == null)
                installedVersion = parent.Installer.CreateNewInstalledVersion(FolderInstall);
            else
                Uninstall(installedVersion);

            // The record starts empty so it lists only the files copied by this run.
            installedVersion.Files.Clear();

            if (Canceled) return;

            // The main backup folder is emptied because backups are written with non-overwriting
            // copies; the environment backup folders lie inside it too, since EnvironmentData
            // builds them from the same backupData and edition path.
            if (!FolderMainBackUp.Exists)
                FolderMainBackUp.Create();
            else
            {
                Tools.ForceDeleteDirectory(FolderMainBackUp);
                FolderMainBackUp.Create();
            }

            if (Canceled) return;

            
            parent.SetProgressBar(count);
            parent.WriteMessage(Constants.EMessageType.Info, reinstall ? "albl_Copy_tools" : "albl_Install_tools", "");
            parent.LogWriter.WriteLineLog(reinstall ? "Start copy tools" : "Start install tools");

            // Each top-level folder of the extracted CS_Tools archive is merged into the version
            // folder chosen by FindFolders.
            foreach (DirectoryInfo toolsFolder in resourcesInstaller.Tools.ExtractTempDir.GetDirectories())
            {
                if (Canceled) return;

                BackUpAndInstall(FolderMainBackUp, toolsFolder, new DirectoryInfo(this.FolderInstall),
                    installedVersion);
            }

            parent.LogWriter.WriteLineLog(reinstall ? "Finished copy tools" : "Finished install tools");

            parent.LogWriter.WriteLineLog(reinstall ? "Start copy of environments" : "Start install of environments");

            foreach (DirectoryInfo enviroment in resourcesInstaller.Enviroments.ExtractTempDir.GetDirectories())
            {
                if (Canceled) return;

                // The target root is two levels above the first known environment, so a first
                // environment D:\Data\Environments\common gives D:\Data. Extracted folders are
                // matched to the root's subfolders ignoring case, or get a new path under it. At
                // least one environment is needed, otherwise First throws.
                var path=new DirectoryInfo(Directory.GetParent(Enviroments.First().FolderInstall.Parent.FullName).ToString());
                var foldersPath=path.GetDirectories().ToList();
                var searchFile = foldersPath.Find(item => item.Name.ToLower() == enviroment.Name.ToLower());
                if(searchFile==null){
                    searchFile=new DirectoryInfo(Path.Combine(Directory.GetParent(Enviroments.First().FolderInstall.Parent.FullName).ToString(),enviroment.Name));
                }
                // EnvironmentData supplies the backup folder for this destination under backupData
                // and the edition type.
                EnvironmentData destination=new EnvironmentData(searchFile, TeklaType);

                parent.WriteMessage(Constants.EMessageType.Info, reinstall ? "albl_Copy_to_" : "albl_Install_to_",
                    destination.ToString());

                BackUpAndInstall(destination.FolderBackUp, enviroment, destination.FolderInstall,
                    installedVersion);
            }

            parent.LogWriter.WriteLineLog(reinstall ? "Finished copy of environments" : "Finished install of environments");
          
            // The local archive uses the same destination lookup as the general environments.
            if (resourcesInstaller.LocalEnviroment != null)
            {
                parent.LogWriter.WriteLineLog(reinstall ? "Start copy of local environments" : "Start install of local environments");

                if (Canceled) return;

                foreach (DirectoryInfo enviroment in resourcesInstaller.LocalEnviroment.ExtractTempDir.GetDirectories())
                {
                    if (Canceled) return;

                    var path=new DirectoryInfo(Directory.GetParent(Enviroments.First().FolderInstall.Parent.FullName).ToString());
                    var foldersPath=path.GetDirectories().ToList();
                    var searchFile = foldersPath.Find(item => item.Name.ToLower() == enviroment.Name.ToLower());
                    if(searchFile==null){
                        searchFile=new DirectoryInfo(Path.Combine(Directory.GetParent(Enviroments.First().FolderInstall.Parent.FullName).ToString(),enviroment.Name));
                    }
                    EnvironmentData destination=new EnvironmentData(searchFile, TeklaType);
                    parent.WriteMessage(Constants.EMessageType.Info, reinstall ? "albl_Copy_to_" : "albl_Install_to_",
                        destination.ToString());

                    BackUpAndInstall(destination.FolderBackUp, enviroment, destination.FolderInstall,
                        installedVersion);
                }

                parent.LogWriter.WriteLineLog(reinstall ? "Finished copy of local environments" : "Finished install of local environments");

            }

            InstallRentalinToolBar();

            parent.MaxProgress();
        }

        public override string ToString()
        {
            return Version;
        }

        /// <summary>
        /// Walks the recorded pairs from last to first, restoring files in reverse install order;
        /// RemoveAt never shifts an entry still to be visited. Item1 is the installed path, Item2
        /// the backup path, or empty for a file that was new.
        /// </summary>
        public void Uninstall(InstallerData.InstalledTekla installedVersion)
        {
            if (!Canceled)
                parent.SetProgressBar(installedVersion.Files.Count);

            for (int i = installedVersion.Files.Count - 1; i >= 0; i--)
            {
                FileInfo destinationPath = new FileInfo(installedVersion.Files[i].Item1);
                FileInfo sourcePath = null;

                if (installedVersion.Files[i].Item2 != string.Empty)
                    sourcePath = new FileInfo(installedVersion.Files[i].Item2);


                // Both files present: the installed file is replaced by moving the backup back.
                if (sourcePath != null && sourcePath.Exists && destinationPath.Exists)
                {
                    Tools.ForceDeleteFile(destinationPath.FullName);
                    Tools.ForceMoveFile(sourcePath.FullName, destinationPath.FullName);

                }
                else if (sourcePath != null && sourcePath.Exists)
                {
                    // Only the backup is left, and it is deleted.
                    Tools.ForceDeleteFile(sourcePath.FullName);
                }
                else if (destinationPath.Exists)
                {
                    // No backup file on disk, so the installed file is deleted.
                    Tools.ForceDeleteFile(destinationPath.FullName);
                }

                // The loop does not stop on cancel; progress is still reported, with the last
                // argument false once canceled.
                parent.ReportProgress(Tools.GetRelativePath(installedVersion.Files[i].Item1, FolderInstall),
                    this.ToString(), !Canceled);

                installedVersion.Files.RemoveAt(i);
            }
        }

        /// <summary>
        /// Check-box event handler; a sender that is not a CheckBox makes the cast null and the
        /// property access throw.
        /// </summary>
        public void UpdateChanged(object sender, EventArgs e)
        {
            Update = (sender as CheckBox).Checked;
        }
        


        /// <summary>
        /// Recursively copies original into teklaInstalled. Each same-named target file is first
        /// moved into a matching subfolder of backUpDirectory, and each pair of installed path and
        /// backup path is recorded in installVersion for Uninstall. The backup subfolder is named
        /// after original, so each recursion level adds one folder level on both sides.
        /// </summary>
        private void BackUpAndInstall(DirectoryInfo backUpDirectory, DirectoryInfo original, DirectoryInfo teklaInstalled,
          InstallerData.InstalledTekla installVersion)
        {
            
            try
            {
                if (Canceled) return;

                DirectoryInfo folderBackUp = backUpDirectory.CreateSubdirectory(original.Name);
                List<FileInfo> listFiles = new List<FileInfo>();
                List<DirectoryInfo> listDirectories = new List<DirectoryInfo>();

                if (teklaInstalled.Exists)
                {
                    listFiles.AddRange(teklaInstalled.GetFiles());
                    listDirectories.AddRange(teklaInstalled.GetDirectories());
                }
                else
                    teklaInstalled.Create();

                if (Canceled) return;

                foreach (FileInfo file in original.GetFiles())
                {
                    if (Canceled) return;

                    // Files rejected by the tools database are neither copied nor recorded.
                    if (parent.Installer.ToolsDatabase.CanBeInstalled(file))
                    {
                        // Names are compared in lowercase, so an existing file that differs only
                        // in case is still backed up and replaced.
                        FileInfo searchFile = listFiles.Find(item => item.Name.ToLower() == file.Name.ToLower());
                        if (searchFile != null)
                        {
                            // The existing file is copied to backup and then deleted, which lets
                            // the non-overwriting CopyTo below succeed.
                            searchFile.CopyTo(Path.Combine(folderBackUp.FullName, searchFile.Name));
                            Tools.ForceDeleteFile(searchFile);
                            installVersion.Files.Add(new Tuple<string, string>(searchFile.FullName, Path.Combine(folderBackUp.FullName, searchFile.Name)));
                        }
                        else
                            installVersion.Files.Add(new Tuple<string, string>(Path.Combine(teklaInstalled.FullName, file.Name), string.Empty));

                        parent.ReportProgress(Tools.GetRelativePath(Path.Combine(teklaInstalled.FullName, file.Name), FolderInstall), Version, true);
                        
                        // CopyTo does not overwrite; any same-named target file was deleted above.
                        file.CopyTo(Path.Combine(teklaInstalled.FullName, file.Name));
                    }

                }

                foreach (DirectoryInfo directory in original.GetDirectories())
                {
                    if (Canceled) return;

                    // Reusing an existing subfolder keeps its own name and casing; otherwise a new
                    // path is built and the recursive call creates it.
                    DirectoryInfo searchFolder = listDirectories.Find(item => item.Name.ToLower() == directory.Name.ToLower());

                    if (searchFolder == null)
                        searchFolder = new DirectoryInfo(Path.Combine(teklaInstalled.FullName, directory.Name));

                    BackUpAndInstall(folderBackUp, directory, searchFolder, installVersion);
                }
                
            }
            catch (Exception ex)
            {
                // Any error ends the work for this folder level with a message box and is not
                // passed up, so the caller continues with the next folder.
                ex.ToString();
                MessageBox.Show(ex.ToString());
            }
            
        }

        private void FindFolders()
        {
            // Appends the version number to the registry install location: C:\TeklaStructures plus
            // 2020 gives C:\TeklaStructures\2020, which is valid when nt\bin\TeklaStructures.exe
            // exists there.
            FolderInstall = Path.Combine(FolderInstall, VersionNumber);
            IsValidInstallation = File.Exists(Path.Combine(FolderInstall, "nt", "bin", "TeklaStructures.exe"));

            if (!IsValidInstallation)
            {
                // On the second try a number ending in "i" loses the "i" and gets ".1", any other
                // gets ".0": ...\2020 becomes ...\2020.0, and ...\21i would become ...\21.1.
                string letter = Regex.Match(Version, @"\d+i").Value;
                if (letter != string.Empty)
                {
                    FolderInstall = FolderInstall.Replace(letter, letter.Replace("i", ""));
                }

                FolderInstall += letter != string.Empty ? ".1" : ".0";
                IsValidInstallation = File.Exists(Path.Combine(FolderInstall, "nt", "bin", "TeklaStructures.exe"));
            }

            // Backups are grouped by edition type, so versions of the same type share one backup
            // folder.
            FolderMainBackUp = new DirectoryInfo(Path.Combine(Constants.InstallerFolder, "backupData", TeklaType.ToString()));

            // Environments are looked up only for a valid installation with an existing
            // TeklaStructures.ini; otherwise the list stays empty.
            if (IsValidInstallation)
            {
                string programFiles= Path.Combine(FolderInstall, "nt", "bin", "TeklaStructures.ini");

                if (File.Exists(programFiles))
                {
                    TeklaIniFile teklaIni = new TeklaIniFile(programFiles);
                    string pathComplete = teklaIni.GetAttributte("XSDATADIR");

                    // XSDATADIR may hold several folders separated by semicolons; each one's
                    // Environments subfolder contributes all of its direct subfolders.
                    foreach (string path in pathComplete.Split(new string[] { ";" },StringSplitOptions.RemoveEmptyEntries))
                    {
                        DirectoryInfo folderEnvirons = new DirectoryInfo(Path.Combine(path, "Environments"));

                        if (folderEnvirons.Exists)
			            {
				            foreach (DirectoryInfo folder in folderEnvirons.GetDirectories())
					              Enviroments.Add(new EnvironmentData(folder, TeklaType));
			            }
                    }
                }
            }
        }

        private void InstallRentalinToolBar()
        {
            try
            {
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Missing values become empty strings. Priority comes from the first keyword found, in
        /// order: Beta 5, Release Candidate 4, SR or Service Pack 1, x86 or x64 2, else 3. So a
        /// name with "SR1 x64" gets 1.
        /// </summary>
        private void ReadRegistry(RegistryKey innerKey)
        {
            
            Version = innerKey.GetValue("DisplayName") == null ? string.Empty : innerKey.GetValue("DisplayName").ToString();
            FolderInstall = innerKey.GetValue("InstallLocation") == null ? string.Empty : innerKey.GetValue("InstallLocation").ToString();
            InstallDate = innerKey.GetValue("InstallDate") == null ? string.Empty : innerKey.GetValue("InstallDate").ToString();

            Priority = string.Empty;

            if (Version.Contains("Beta"))
                Priority = "5";
            else if (Version.Contains("Release Candidate"))
                Priority = "4";
            else if (Version.Contains("SR") || Version.Contains("Service Pack"))
                Priority = "1";
            else if (Version.Contains("x86") || Version.Contains("x64"))
                Priority = "2";
            else
                Priority = "3";

        }

        /// <summary>
        /// Pairs an environment folder with its backup folder,
        /// InstallerFolder\backupData\&lt;edition type&gt;\&lt;folder name&gt;.
        /// </summary>
        public class EnvironmentData
        {
            public EnvironmentData(DirectoryInfo folderInstall, Constants.ETeklaType teklaType)
            {
                FolderInstall = folderInstall;
                FolderBackUp = new DirectoryInfo(Path.Combine(Constants.InstallerFolder, "backupData", teklaType.ToString(), FolderInstall.Name));
            }

            public DirectoryInfo FolderBackUp { get; private set; }

            public DirectoryInfo FolderInstall { get; set; }

            public string Name
            {
                get
                {
                    return FolderInstall.Name;
                }
            }

            public override string ToString()
            {
                return FolderInstall.Name;
            }
        }
    }
}
