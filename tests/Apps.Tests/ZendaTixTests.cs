/*
 * Runs the ZendaTix installer end to end under mono against a throwaway installation that a bash
 * script lays out in a temp folder. Each run points MONO_REGISTRY_PATH and WINDIR into that
 * folder, so the installer's registry writes and its Installer folder stay inside it. The tests
 * then check the copied files and the uninstall entry, which Mono keeps as a values.xml file. The
 * form test instead builds MainForm in this process and changes the process environment, which
 * Dispose restores; the ini test reaches the tool filter by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Xunit;
using ZendaTix;

namespace Apps.Tests
{
    public class ZendaTixTests : IDisposable
    {
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// The installer's key, used both under the Uninstall registry key and as its folder in
        /// WINDIR/Installer.
        /// </summary>
        const string Entry = "{f329a189-4844-4994-9c06-f43c71c8efda}";

        // The process environment as the test found it; the form test changes it and Dispose puts it back.
        readonly string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        readonly string windir = Environment.GetEnvironmentVariable("WINDIR");

        /// <summary>
        /// xunit makes a new instance for each test and disposes it afterwards, so each test ends
        /// with the environment it began with.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Environment.SetEnvironmentVariable("WINDIR", windir);
        }

        // A new stand-in installation (stubs/tekla-installation) under a temp folder.
        static string NewInstallation()
        {
            // A random name gives each test its own installation.
            string root = Path.Combine(Path.GetTempPath(), "zendatix-" + Path.GetRandomFileName());
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder to the one holding Apps.sln. Trimming a trailing
            // slash first makes GetDirectoryName go up a level instead of only dropping the slash.
            while (!File.Exists(Path.Combine(repo, "Apps.sln")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            Process setup = Process.Start("bash", string.Format("\"{0}/stubs/tekla-installation/setup.sh\" \"{1}\"", repo, root));
            setup.WaitForExit();
            // A failed setup stops the test here rather than in the installer runs.
            Assert.Equal(0, setup.ExitCode);
            return root;
        }

        // Runs the installer as a user does: it copies itself to WINDIR/Installer and runs the copy.
        static void RunInstaller(string root, string args)
        {
            // Starts in the output folder, where ZendaTix.exe is run from.
            var start = new ProcessStartInfo("mono", "ZendaTix.exe " + args) { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            start.EnvironmentVariables["WINDIR"] = Path.Combine(root, "windows");
            // Fails the test if the installer has not exited within 60 seconds; its exit code is
            // not checked.
            Assert.True(Process.Start(start).WaitForExit(60000));
        }

        static string Plugin(string root) => Path.Combine(root, "TeklaStructures", "2020", "nt", "bin", "plugins", "pelnovel.dll");

        /// <summary>
        /// Mono keeps each registry key as a folder holding values.xml, so the entry exists exactly
        /// while this file does.
        /// </summary>
        static string UninstallEntry(string root) =>
            Path.Combine(root, "registry", "LocalMachine", "software", "microsoft", "windows", "currentversion", "uninstall", Entry, "values.xml");

        [Fact]
        public void SilentInstallCopiesToolsAndEnvironmentsAndWritesUninstallEntry()
        {
            string root = NewInstallation();
            RunInstaller(root, "-s");
            Assert.True(File.Exists(Plugin(root)));
            Assert.True(Directory.Exists(Path.Combine(root, "ProgramData", "Environments", "rentalin")));
            Assert.True(Directory.Exists(Path.Combine(root, "ProgramData", "Environments", "spain")));
            Assert.Contains("Tekla Structures 2020 Rentalin Library", File.ReadAllText(UninstallEntry(root)));
        }

        [Fact]
        public void UninstallRestoresReplacedFileAndRemovesEntry()
        {
            string root = NewInstallation();
            // Puts an existing plugin in place, marked by the text "old", for the install to
            // replace.
            Directory.CreateDirectory(Path.GetDirectoryName(Plugin(root)));
            File.WriteAllText(Plugin(root), "old");
            RunInstaller(root, "-s");
            Assert.NotEqual("old", File.ReadAllText(Plugin(root)));
            RunInstaller(root, "-u -s");
            Assert.Equal("old", File.ReadAllText(Plugin(root)));
            Assert.False(File.Exists(UninstallEntry(root)));
        }

        [Fact]
        public void UninstallAfterSecondInstallRestoresReplacedFile()
        {
            string root = NewInstallation();
            Directory.CreateDirectory(Path.GetDirectoryName(Plugin(root)));
            File.WriteAllText(Plugin(root), "old");
            RunInstaller(root, "-s");
            // A second install over the first must still leave the original file to restore.
            RunInstaller(root, "-s");
            RunInstaller(root, "-u -s");
            Assert.Equal("old", File.ReadAllText(Plugin(root)));
        }

        [Fact]
        public void MalformedSettingsFallBackToDefaults()
        {
            string root = NewInstallation();
            Directory.CreateDirectory(Path.Combine(root, "windows", "Installer", Entry));
            // The unclosed elements make the settings file malformed XML.
            File.WriteAllText(Path.Combine(root, "windows", "Installer", Entry, "settings.xml"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><InstallerData><Settings><Language Code=\"enu\" />");
            RunInstaller(root, "-s");
            Assert.True(File.Exists(Plugin(root)));
        }

        [Fact]
        public void RepairPutsBackARemovedTool()
        {
            string root = NewInstallation();
            RunInstaller(root, "-s");
            File.Delete(Plugin(root));
            // Repair brings back the deleted plugin and keeps the uninstall entry.
            RunInstaller(root, "-repairAppManager -s");
            Assert.True(File.Exists(Plugin(root)));
            Assert.True(File.Exists(UninstallEntry(root)));
        }

        [Fact]
        public void FormOffersOnly2020InstallationsSortedByTypeThenPriority()
        {
            string root = NewInstallation();
            // MainForm runs in this process, so its registry and Installer folder come from these
            // variables.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Environment.SetEnvironmentVariable("WINDIR", Path.Combine(root, "windows"));
            Directory.CreateDirectory(Path.Combine(root, "windows", "Installer", Entry));
            using (RegistryKey uninstall = Registry.LocalMachine.OpenSubKey(Uninstall, true))
            {
                foreach (string name in new[] { "Tekla Structures 2020 Beta", "Tekla Structures Partner 2020", "Tekla Structures 2021",
                    "Tekla Structures 2020 Environment Spain", "Tekla Structures 2020 Rentalin Library", "Tekla Structures 2020 SR1" })
                    uninstall.CreateSubKey(name.Replace(" ", "")).SetValue("DisplayName", name);
            }

            CSLocalization localization;
            Assembly assembly = typeof(MainForm).Assembly;
            // Single requires exactly one embedded resource ending in ZendaTix.ail.
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().Single(n => n.EndsWith("ZendaTix.ail"))))
                localization = new CSLocalization(Constants.ELanguage.esp, stream);
            var log = new LogWriter(Path.Combine(root, "test.log"), localization);
            using (var form = new MainForm(Constants.EAction.Install, new InstallerData(), localization, log, false))
            {
                // Of the six names, 2021 and the Environment and Library entries are left out. The
                // remaining four are listed with SR1 first, then the plain release, then Beta, and
                // Partner last.
                Assert.Equal(new[] { "Tekla Structures 2020 SR1", "Tekla Structures 2020", "Tekla Structures 2020 Beta", "Tekla Structures Partner 2020" },
                    form.teklaVersionsInstalled.Select(version => version.Version));
                // The second checkbox shows the second entry of that list.
                Assert.Equal("Tekla Structures 2020", form.Controls.Find("version02CheckBox", true)[0].Text);
            }
        }

        [Fact]
        public void IniFilterSkipsOnlyToolsSetFalse()
        {
            string ini = Path.GetTempFileName();
            File.WriteAllLines(ini, new[] { "[DOTNET Tools]", "My_Tool=FALSE", "[DOTNET Plugins]", "plugin=true", "Off=no",
                "[C++ Macros]", "macro.dll=FALSE" });
            Type type = typeof(InstallerData.ToolsToInstall);
            // Made without running a constructor; only the path field and the three section
            // properties are filled in, by reflection.
            var tools = (InstallerData.ToolsToInstall)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            type.GetField("path", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tools, ini);
            MethodInfo read = type.GetMethod("GetKeysAndValues", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string section in new[] { "DotNetTools", "DotNetPlugins", "CppMacros" })
                type.GetProperty(section).SetValue(tools, read.Invoke(tools, new object[] { Enum.Parse(typeof(Constants.EToolAndMacroSection), section) }));

            // The asserts expect keys to match without regard to case, with My_Tool matching "My
            // Tool.exe", and both FALSE and no to skip a tool.
            Assert.False(tools.CanBeInstalled(new FileInfo("My Tool.exe")));
            Assert.False(tools.CanBeInstalled(new FileInfo("OFF.dll")));
            Assert.False(tools.CanBeInstalled(new FileInfo("macro.dll")));
            Assert.True(tools.CanBeInstalled(new FileInfo("Plugin.dll")));
            // A file with no key in the ini is installed.
            Assert.True(tools.CanBeInstalled(new FileInfo("unlisted.dll")));
        }
    }
}
