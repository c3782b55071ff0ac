namespace ZendaTix
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Class UserPreviousInstallationData.
    /// </summary>
    public class InstallerData
    {
        /// <summary>
        /// The document
        /// </summary>
        private XmlDocument document;

        /// <summary>
        /// The path
        /// </summary>
        private string path;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallerData" /> class.
        /// </summary>
        public InstallerData()
        {
            this.ToolsDatabase = new ToolsToInstall();

            this.WasInstalled = false;

            // The settings file lives in one fixed folder under the Windows directory and is
            // shared by every run.
            this.path = Path.Combine(Constants.InstallerFolder, "settings.xml");
            this.InstalledTeklas = new List<InstalledTekla>();
            this.document = new XmlDocument();
            // With no resolver, external DTD or entity references in the settings file are not
            // fetched.
            this.document.XmlResolver = null;

            if (File.Exists(this.path))
            {
                try
                {
                    this.document.Load(this.path);
                    // WasInstalled is true only when an existing file loaded. A file that fails to
                    // parse is replaced with defaults.
                    this.WasInstalled = true;
                }
                catch
                {
                    this.document.RemoveAll();
                    this.CreateDefaultEmptySettings();
                }
            }
            else
            {
                this.CreateDefaultEmptySettings();
            }

            // ReadData and the reads below use the first InstalledVersions, Version and Language
            // elements. A loaded file missing any of them, or their attributes, throws here.
            this.ReadData();

            // GetElementsByTagName searches in document order, so index 0 is the Settings Version
            // only because Settings is written before InstalledVersions.
            this.Environment = this.document.GetElementsByTagName("Version").Item(0).Attributes["Environment"].Value;
            Constants.ELanguage lang;
            // TryParse is case-sensitive here. An unknown code leaves lang at its default, enu,
            // the first member.
            Enum.TryParse(this.document.GetElementsByTagName("Language").Item(0).Attributes["Code"].Value, out lang);
            this.Language = lang;
            this.TS = this.document.GetElementsByTagName("Version").Item(0).Attributes["TS"].Value;
        }

        /// <summary>
        /// Gets or sets the environment.
        /// </summary>
        /// <value>The environment.</value>
        public string Environment { get; set; }

        /// <summary>
        /// Gets or sets the installed teklas.
        /// </summary>
        /// <value>The installed teklas.</value>
        public List<InstalledTekla> InstalledTeklas { get; set; }

        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>The language.</value>
        public Constants.ELanguage Language { get; set; }

        /// <summary>
        /// Gets the tools to install data.
        /// </summary>
        /// <value>The tools to install data.</value>
        public ToolsToInstall ToolsDatabase { get; private set; }

        /// <summary>
        /// Gets or sets the ts.
        /// </summary>
        /// <value>The ts.</value>
        public string TS { get; set; }

        /// <summary>
        /// Gets a value indicating whether [was installed].
        /// </summary>
        /// <value><c>true</c> if [was installed]; otherwise, <c>false</c>.</value>
        public bool WasInstalled { get; private set; }

        /// <summary>
        /// Creates a new installed version.
        /// </summary>
        /// <param name="folderToTS">The folder to ts.</param>
        /// <returns>InstalledVersion.</returns>
        public InstalledTekla CreateNewInstalledVersion(string folderToTS)
        {
            XmlNode node = this.document.GetElementsByTagName("InstalledVersions").Item(0);
            XmlElement newVersion = this.document.CreateElement("Version");
            newVersion.SetAttribute("Folder", folderToTS);

            // The entry is added to both the XML and the list, so Find sees it at once, and Save
            // rebuilds from the list.
            node.AppendChild(newVersion);
            InstalledTekla installedVersion = new InstalledTekla(newVersion);
            this.InstalledTeklas.Add(installedVersion);
            return installedVersion;
        }

        /// <summary>
        /// Finds the specified installed.
        /// </summary>
        /// <param name="installed">The installed.</param>
        /// <returns>InstalledVersion.</returns>
        public InstalledTekla Find(TeklaData installed)
        {
            InstalledTekla foundTekla = null;
            foreach (InstalledTekla installedTekla in this.InstalledTeklas)
            {
                // Paths are compared ignoring case only. A trailing separator or other spelling of
                // the same folder does not match, and then null is returned.
                if (installedTekla.InstallPath.ToLower() == installed.FolderInstall.ToLower())
                {
                    foundTekla = installedTekla;
                    break;
                }
            }

            return foundTekla;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // The document is rebuilt from the properties alone, so any node they do not hold is
            // lost on save. Settings must stay ahead of InstalledVersions for the constructor's
            // index-0 lookup of Version.
            this.document.RemoveAll();

            XmlDeclaration xmldecl = this.document.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root2 = this.document.DocumentElement;
            // The document is empty at this point, so DocumentElement is null and the declaration
            // becomes the first node.
            this.document.InsertBefore(xmldecl, root2);

            XmlElement addElement = this.document.CreateElement(string.Empty, "InstallerData", string.Empty);
            this.document.AppendChild(addElement);

            XmlElement settings = this.document.CreateElement(string.Empty, "Settings", string.Empty);
            addElement.AppendChild(settings);

            XmlElement language = this.document.CreateElement(string.Empty, "Language", string.Empty);
            language.SetAttribute("Code", this.Language.ToString());
            settings.AppendChild(language);

            XmlElement version = this.document.CreateElement(string.Empty, "Version", string.Empty);
            version.SetAttribute("TS", this.TS);
            version.SetAttribute("Environment", this.Environment);
            settings.AppendChild(version);

            XmlElement installedVersions = this.document.CreateElement(string.Empty, "InstalledVersions", string.Empty);
            addElement.AppendChild(installedVersions);

            for (int i = 0; i < this.InstalledTeklas.Count; i++)
            {
                this.InstalledTeklas[i].Save(installedVersions);
            }

            // Saving requires the installer folder to exist, because XmlDocument.Save does not
            // create directories.
            this.document.Save(this.path);
        }

        /// <summary>
        /// Creates the default empty settings.
        /// </summary>
        private void CreateDefaultEmptySettings()
        {
            XmlDeclaration xmldecl = this.document.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root2 = this.document.DocumentElement;
            this.document.InsertBefore(xmldecl, root2);

            XmlElement addElement = this.document.CreateElement(string.Empty, "InstallerData", string.Empty);
            this.document.AppendChild(addElement);

            XmlElement settings = this.document.CreateElement(string.Empty, "Settings", string.Empty);
            addElement.AppendChild(settings);

            XmlElement language = this.document.CreateElement(string.Empty, "Language", string.Empty);
            language.SetAttribute("Code", Constants.ELanguage.enu.ToString());
            settings.AppendChild(language);

            XmlElement version = this.document.CreateElement(string.Empty, "Version", string.Empty);
            version.SetAttribute("TS", "2020");
            version.SetAttribute("Environment", "environments_Spain.zip");
            settings.AppendChild(version);

            XmlElement installedVersions = this.document.CreateElement(string.Empty, "InstalledVersions", string.Empty);
            addElement.AppendChild(installedVersions);

            this.document.Save(this.path);
        }

        /// <summary>
        /// Reads the data.
        /// </summary>
        private void ReadData()
        {
            XmlNode node = this.document.GetElementsByTagName("InstalledVersions").Item(0);
            // Every child node of InstalledVersions is read as one installed version.
            foreach (XmlNode child in node.ChildNodes)
            {
                this.InstalledTeklas.Add(new InstalledTekla(child));
            }
        }

        /// <summary>
        /// Class InstalledTekla.
        /// </summary>
        [DebuggerDisplay("{InstallPath}")]
        public class InstalledTekla
        {
            /// <summary>
            /// The XML data
            /// </summary>
            private XmlNode xmlData;

            /// <summary>
            /// Initializes a new instance of the <see cref="InstalledTekla" /> class.
            /// </summary>
            /// <param name="data">The data.</param>
            public InstalledTekla(XmlNode data)
            {
                this.xmlData = data;
                // Folder is required, and each child node must carry Original and BackUp
                // attributes, or a NullReferenceException follows. Item1 holds the original path
                // and Item2 the backup path.
                this.InstallPath = this.xmlData.Attributes["Folder"].Value;
                this.Files = new List<Tuple<string, string>>();
                foreach (XmlNode node in this.xmlData.ChildNodes)
                {
                    this.Files.Add(new Tuple<string, string>(node.Attributes["Original"].Value, node.Attributes["BackUp"].Value));
                }
            }

            /// <summary>
            /// Gets the files.
            /// </summary>
            /// <value>The files.</value>
            public List<Tuple<string, string>> Files { get; private set; }

            /// <summary>
            /// Gets or sets the install path.
            /// </summary>
            /// <value>The install path.</value>
            public string InstallPath { get; set; }

            /// <summary>
            /// Saves the specified installed versions.
            /// </summary>
            /// <param name="installedVersions">The installed versions.</param>
            public void Save(XmlElement installedVersions)
            {
                XmlElement all = installedVersions.OwnerDocument.CreateElement(string.Empty, "InstalledVersions", string.Empty);
                all.SetAttribute("Folder", this.InstallPath);
                installedVersions.AppendChild(all);

                // Each pair is written with the same attribute names the constructor reads back.
                for (int i = 0; i < this.Files.Count; i++)
                {
                    XmlElement file = installedVersions.OwnerDocument.CreateElement(string.Empty, "File", string.Empty);
                    file.SetAttribute("Original", this.Files[i].Item1);
                    file.SetAttribute("BackUp", this.Files[i].Item2);
                    all.AppendChild(file);
                }
            }

            /// <summary>
            /// Returns a <see cref="System.String" /> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
            public override string ToString()
            {
                return this.InstallPath;
            }
        }

        /// <summary>
        /// Class ToolsToInstall.
        /// </summary>
        public class ToolsToInstall
        {
            /// <summary>
            /// The path
            /// </summary>
            private string path;

            /// <summary>
            /// Initializes a new instance of the <see cref="ToolsToInstall"/> class.
            /// </summary>
            public ToolsToInstall()
            {
                // The embedded list is copied to a temporary file because GetPrivateProfileSection
                // reads only from a file on disk.
                this.path = Path.GetTempFileName();

                // Single throws unless exactly one resource name ends with this file name.
                var iniFilename = Assembly.GetExecutingAssembly().GetManifestResourceNames().Single(str => str.EndsWith("CS_Tools_and_macros.ini"));
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(iniFilename))
                {
                    BinaryReader reader = new BinaryReader(stream);
                    FileStream fsOut = new FileStream(this.path, FileMode.Create);
                    BinaryWriter writer = new BinaryWriter(fsOut);
                    var bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    writer.Write(bytes);
                    reader.Close();
                    writer.Close();
                }

                // If the file is missing, the three dictionaries stay null and CanBeInstalled
                // throws.
                if (File.Exists(this.path))
                {
                    this.DotNetPlugins = this.GetKeysAndValues(Constants.EToolAndMacroSection.DotNetPlugins);
                    this.DotNetTools = this.GetKeysAndValues(Constants.EToolAndMacroSection.DotNetTools);
                    this.CppMacros = this.GetKeysAndValues(Constants.EToolAndMacroSection.CppMacros);
                }
            }

            /// <summary>
            /// Gets the C++ macros.
            /// </summary>
            /// <value>The C++ macros.</value>
            public Dictionary<string, bool> CppMacros { get; private set; }

            /// <summary>
            /// Gets the .net plugins.
            /// </summary>
            /// <value>The .net plugins.</value>
            public Dictionary<string, bool> DotNetPlugins { get; private set; }

            /// <summary>
            /// Gets the .net tools.
            /// </summary>
            /// <value>The .net tools.</value>
            public Dictionary<string, bool> DotNetTools { get; private set; }

            public bool CanBeInstalled(FileInfo file)
            {
                // Names listed in no section may be installed. The lookup uses the lower-cased
                // file name without its extension, so "MyTool.dll" looks up "mytool". Sections are
                // checked in the order macros, plug-ins, tools, and the first hit decides.
                bool val = true;
                string name = Path.GetFileNameWithoutExtension(file.Name).ToLower();
                if (this.CppMacros.ContainsKey(name))
                {
                    val = this.CppMacros[name];
                }
                else if (this.DotNetPlugins.ContainsKey(name))
                {
                    val = this.DotNetPlugins[name];
                }
                else if (this.DotNetTools.ContainsKey(name))
                {
                    val = this.DotNetTools[name];
                }

                return val;
            }

            /// <summary>
            /// Gets the keys and values.
            /// </summary>
            /// <param name="sectionType">Type of the section.</param>
            /// <returns>Dictionary{System.StringSystem.Boolean}.</returns>
            private Dictionary<string, bool> GetKeysAndValues(Constants.EToolAndMacroSection sectionType)
            {
                // The section must fit in 2048 bytes, since the API truncates longer output. The
                // bytes are decoded as ASCII, so non-ASCII names do not come through intact.
                byte[] returnedString = new byte[2048];
                switch (sectionType)
                {
                    case Constants.EToolAndMacroSection.DotNetPlugins:
                        GetPrivateProfileSection("DOTNET Plugins", returnedString, 2048, this.path);
                        break;
                    case Constants.EToolAndMacroSection.DotNetTools:
                        GetPrivateProfileSection("DOTNET Tools", returnedString, 2048, this.path);
                        break;
                    case Constants.EToolAndMacroSection.CppMacros:
                        GetPrivateProfileSection("C++ Macros", returnedString, 2048, this.path);
                        break;
                }

                Dictionary<string, bool> retvalue = new Dictionary<string, bool>();

                // Entries arrive as key=value pairs separated by single nulls. Trimming the
                // trailing nulls and splitting gives one entry per pair, so "a=TRUE\0b=no\0\0"
                // yields "a=TRUE" and "b=no".
                string[] tmp = Encoding.ASCII.GetString(returnedString).Trim(new char[] { '\0' }).Split(new char[] { '\0' });
                foreach (string entry in tmp)
                {
                    if (entry.Contains("="))
                    {
                        string name = entry.Substring(0, entry.IndexOf("=")).ToLower();
                        if (sectionType == Constants.EToolAndMacroSection.DotNetTools)
                        {
                            // Underscores in tool names become spaces, so "my_tool" is matched
                            // against a file named "my tool".
                            name = name.Replace("_", " ");
                        }
                        else if (sectionType == Constants.EToolAndMacroSection.CppMacros)
                        {
                            // Macro names lose any extension, so "x.dll" becomes "x" and matches
                            // how CanBeInstalled looks names up.
                            name = Path.GetFileNameWithoutExtension(name);
                        }

                        // Only "true", in any case and with surrounding spaces, counts as true.
                        // Add throws when two keys become equal after normalizing, for example
                        // "My_Tool" and "my tool" in the tools section.
                        retvalue.Add(name, entry.Substring(entry.IndexOf("=") + 1, entry.Length - entry.IndexOf("=") - 1).Trim().ToUpper() == "TRUE");
                    }
                }

                return retvalue;
            }

            /// <summary>
            /// Gets the private profile section.
            /// </summary>
            /// <param name="lpAppName">Name of the lp application.</param>
            /// <param name="lpszReturnBuffer">The LPSZ return buffer.</param>
            /// <param name="nSize">Size of the n.</param>
            /// <param name="lpFileName">Name of the lp file.</param>
            /// <returns>System.Int32.</returns>
            private static int GetPrivateProfileSection(string lpAppName,
               byte[] lpszReturnBuffer, int nSize, string lpFileName)
            {
                // Read here rather than through kernel32, which Mono has not: the section's lines
                // (comments and blank lines left out), each ended by a null, cut to fit the buffer.
                string section = string.Concat(File.ReadAllLines(lpFileName).Select(line => line.Trim())
                    .SkipWhile(line => !line.Equals("[" + lpAppName + "]", StringComparison.OrdinalIgnoreCase)).Skip(1)
                    .TakeWhile(line => !line.StartsWith("[")).Where(line => line != string.Empty && !line.StartsWith(";"))
                    .Select(line => line + "\0"));
                return Encoding.ASCII.GetBytes(section, 0, Math.Min(section.Length, nSize - 2), lpszReturnBuffer, 0);
            }
        }
    }
}
