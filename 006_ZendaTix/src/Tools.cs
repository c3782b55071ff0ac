using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

namespace ZendaTix
{
	internal static class Tools
	{
		public static bool IsAdministrator
		{
			get
			{
				// True only when the process token holds the Administrators role. Under UAC an
				// unelevated process gets false even for an admin user, and the HKLM writes below
				// need true.
				return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
			}

		}

		public static RegistryKey LocalRegistryKey
		{
			get
			{
				RegistryKey localKey = null;
				// The view is picked by the OS, not the process bitness, so a 32-bit build reads
				// and writes the native 64-bit hive instead of the redirected WOW6432Node copy.
				if (Environment.Is64BitOperatingSystem)
				{
					localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
				}
				else
				{
					localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				}
				return localKey;
			}
		}

		/// <summary>
		/// Creeate a reference to the AppManager in Programs and features found in Control Panel!
		/// </summary>
		public static void CreateUninstallerToProgramsAndFeatures()
		{
			RegistryKey key;
			if (Environment.Is64BitOperatingSystem)
			{
				key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
			}
			else
			{
				key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
			}

			// This fixed key name ties the entry to RemoveFromProgramsAndFeatures, which must use
			// the same value.
			string entryName = "{f329a189-4844-4994-9c06-f43c71c8efda}";
			string uninstallKeyName = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

			// Opening for write needs administrator rights. A failure here is thrown as is,
			// because it happens outside the wrapping catch below.
			using (RegistryKey subkey = key.OpenSubKey(uninstallKeyName, true))
			{
				if (subkey == null)
					throw new Exception("albl_Uninstall_registry_key_not_found");
				try
				{
					// Reusing an existing entry makes a reinstall overwrite the values instead of
					// failing.
					using (RegistryKey uninstallEntry = subkey.OpenSubKey(entryName, true) ?? subkey.CreateSubKey(entryName))
					{
						if (uninstallEntry == null)
							throw new Exception(String.Format("{0} '{1}\\{2}'", "albl_Unable_to_create_uninstaller", uninstallKeyName, entryName));

						//Pseudo production version
						Version executableVersion = Assembly.GetExecutingAssembly().GetName().Version;
						// Only the major part is shown, with "i" added when the minor part is 1.
						// Version 2020.1.0.0 gives "Tekla Structures 2020i Rentalin Library", and
						// 2020.0.3.0 gives "Tekla Structures 2020 Rentalin Library".
						uninstallEntry.SetValue("DisplayName", string.Format("Tekla Structures {0} Rentalin Library", executableVersion.Minor == 1 ? executableVersion.ToString(1) + "i" : executableVersion.ToString(1)));
						uninstallEntry.SetValue("ApplicationVersion", executableVersion.ToString());
						uninstallEntry.SetValue("Publisher", "Rentalin");
						uninstallEntry.SetValue("DisplayIcon", Application.ExecutablePath);
						uninstallEntry.SetValue("DisplayVersion", executableVersion.ToString());
						uninstallEntry.SetValue("URLInfoAbout", "http://www.vendor.example");
						uninstallEntry.SetValue("Contact", "info@vendor.example");
						// Programs and Features reads InstallDate in yyyyMMdd form.
						uninstallEntry.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
						// Programs and Features runs these commands, so the flags are how the
						// executable is told to uninstall or repair.
						uninstallEntry.SetValue("UninstallString", Application.ExecutablePath + " -uninstallAppManager");
						uninstallEntry.SetValue("ModifyPath", Application.ExecutablePath + " -repairAppManager");
						uninstallEntry.SetValue("Language", 5, RegistryValueKind.QWord);
					}
				}
				catch (Exception ex)
				{
					throw new Exception("albl_An_error_occurred_writing_uninstall_information_to_the_registry", ex);
				}
			}
		}

		/// <summary>
		/// Find Controls by Type in a Form
		/// </summary>
		/// <typeparam name="T">Type to look for</typeparam>
		/// <param name="mainControl">Form or Panel</param>
		/// <param name="getAllChild">Boolean to get also the childs</param>
		/// <returns>A list with Controls found in the specified form</returns>
		public static List<T> FindControlByType<T>(this Control mainControl, bool getAllChild = false) where T : Control
		{
			List<T> returnControlList = new List<T>();
			// The search is depth-first, and each match is added before its own descendants.
			// Without getAllChild only direct children are searched.
			for (int i = 0; i < mainControl.Controls.Count; i++)
			{
				if (mainControl.Controls[i] is T)
					returnControlList.Add((T)mainControl.Controls[i]);
				if (getAllChild)
					returnControlList.AddRange(FindControlByType<T>(mainControl.Controls[i], getAllChild));
			}
			return returnControlList;
		}

		/// <summary>
		/// Force remove directory with Read Only attributtes
		/// </summary>
		/// <param name="path">path with the directory Name</param>
		public static void ForceDeleteDirectory(string path)
		{
			DirectoryInfo directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };
			ForceDeleteDirectory(directory);
		}

		/// <summary>
		/// Force remove directory with Read Only attributtes
		/// </summary>
		/// <param name="directory">directory to remove</param>
		public static void ForceDeleteDirectory(DirectoryInfo directory)
		{
			// Delete(true) fails on read-only entries, so every nested file and folder is reset
			// first. The directory must exist, or setting Attributes throws.
			directory.Attributes = FileAttributes.Normal;
			foreach (
				var subDirectory
				in directory.GetFileSystemInfos("*", SearchOption.AllDirectories)
				)
			{
				subDirectory.Attributes = FileAttributes.Normal;
			}
			directory.Delete(true);
		}

		/// <summary>
		/// Force remove files with Read Only attributtes
		/// </summary>
		/// <param name="path">path with the file Name</param>
		public static void ForceDeleteFile(string path)
		{
			ForceDeleteFile(new FileInfo(path));
		}

		/// <summary>
		/// Force remove files with Read Only attributtes
		/// </summary>
		/// <param name="file"></param>
		public static void ForceDeleteFile(FileInfo file)
		{
			// FileInfo.Delete throws on a read-only file.
			file.IsReadOnly = false;
			file.Delete();
		}

		/// <summary>
		/// Forces the move of a diretory to an destination.
		/// </summary>
		/// <param name="directory">A directory with the source path.</param>
		/// <param name="destinationPath">A string with the destination path.</param>
		public static void ForceMoveDirectory(DirectoryInfo directory, string destinationPath)
		{
			// The destination must not exist, and a directory cannot be moved to another volume;
			// both cases throw IOException.
			directory.MoveTo(destinationPath);
		}

		/// <summary>
		/// Forces the move of a file to an destination.
		/// </summary>
		/// <param name="sourcePath">A string with the source path.</param>
		/// <param name="destinationPath">A string with the destination path.</param>
		public static void ForceMoveFile(string sourcePath, string destinationPath)
		{
			// Throws if destinationPath already exists.
			File.Move(sourcePath, destinationPath);
		}

		/// <summary>
		/// Retorns a relative path from the Full path
		/// </summary>
		/// <param name="filePath">Full path i.e C:\the\path\to\file</param>
		/// <param name="folderPath">Full of the folder path i.e. C:\the\path\to\folder</param>
		/// <returns>the relative path ... \path\to\file</returns>
		public static string GetRelativePath(string filePath, string folderPath)
		{
			// Uri treats a folder path without a trailing separator as a file, so the last folder
			// stays in the result. Folder C:\a\b and file C:\a\b\c\d.txt give "... b\c\d.txt",
			// while C:\a\b\ gives "... c\d.txt". Unescaping turns %20 back into spaces.
			return String.Format("... {0}", Uri.UnescapeDataString(new Uri(folderPath).MakeRelativeUri(new Uri(filePath)).ToString()).Replace("/", "\\"));
		}

		/// <summary>
		/// Remove Reference to the AppManager as Uninstaller in Programs and features found in Control Panel
		/// </summary>
		public static void RemoveFromProgramsAndFeatures()
		{
			// Uses the same registry view as the create method, so both touch the same entry.
			RegistryKey localKey = LocalRegistryKey;

			string entryName = "{f329a189-4844-4994-9c06-f43c71c8efda}";
			string uninstallKeyName = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

			using (var subkey = localKey.OpenSubKey(uninstallKeyName, true))
			{
				if (subkey == null)
					throw new Exception("albl_Uninstall_registry_key_not_found");
				try
				{
					// The entry is opened read-only just to test that it exists. A missing entry
					// is a no-op, so removal can be repeated.
					using (var uninstallEntry = subkey.OpenSubKey(entryName, false))
					{
						if (uninstallEntry != null)
						{
							subkey.DeleteSubKey(entryName);
						}
					}
				}
				catch (Exception ex)
				{
					throw new Exception("albl_An_error_occurred_writing_uninstall_information_to_the_registry", ex);
				}
			}
		}

		//Checks if the tekla that the user is trying to update is currently running.
		public static bool TeklaIsRunning(List<TeklaData> teklaVersionsInstalled)
		{
			bool isTeklaRunning = false;

			Process[] teklasRunnning = Process.GetProcessesByName("TeklaStructures");

			for (int index = 0; index < teklasRunnning.Length && !isTeklaRunning; index++)
			{
				// Matches when the directory two levels above the executable's folder equals
				// FolderInstall; X\p\q\TeklaStructures.exe gives X. The string comparison is exact
				// and case-sensitive, and the loop stops at the first match.
				isTeklaRunning = teklaVersionsInstalled.Find(version => version.FolderInstall == (new FileInfo(teklasRunnning[index].MainModule.FileName)).Directory.Parent.Parent.FullName) != null;
			}

			return isTeklaRunning;
		}
	}
}
