/*
 * Finds files whose names contain .rmm# in the model's attributes folder and in folders listed by
 * the config, system and inp advanced options, and renames each by replacing that marker with
 * .rmm_repaired. GetSearchPaths builds the folder list from GetModelPath and
 * AddAdvancedOptionValues, and RenameModelFiles walks it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tekla.Structures.Model;
using Tekla.Structures;

internal class ModelFiles
{
	private Model model;

	public ModelFiles()
	{
		model = new Model();
	}

	public bool RenameModelFiles()
	{
		bool result = false;
		if (model == null)
		{
			return result;
		}
		result = true;
		List<string> list = GetSearchPaths();
		try
		{
			for (int i = 0; i < list.Count; i++)
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(list[i]);
				if (directoryInfo.Exists)
				{
					FileInfo[] files = directoryInfo.GetFiles("*.*");
					foreach (FileInfo fileInfo in files)
					{
						if (fileInfo.Name.Contains(".rmm#"))
						{
							try
							{
								// Replace acts on the whole path, so x.rmm#1 becomes
								// x.rmm_repaired1; a failed move is skipped and the loop goes on.
								string destFileName = fileInfo.FullName.Replace(".rmm#", ".rmm_repaired");
								File.Move(fileInfo.FullName, destFileName);
							}
							catch
							{
							}
						}
					}
				}
			}
		}
		catch (Exception)
		{
			// An exception here ends the walk over the remaining folders and reports false.
			result = false;
		}
		return result;
	}

	public List<string> GetSearchPaths()
	{
		List<string> list = new List<string>();
		list.Add(GetModelPath());
		AddAdvancedOptionValues(list, "config");
		AddAdvancedOptionValues(list, "system");
		AddAdvancedOptionValues(list, "inp");
		return list;
	}

	public string GetModelPath()
	{
		string result = "";
		try
		{
			result = model.GetInfo().ModelPath + "\\attributes";
		}
		catch (Exception)
		{
			result = "";
		}
		return result;
	}

	public void AddAdvancedOptionValues(List<string> FolderPaths, string SearchPathName)
	{
		string advancedOption = "";
		try
		{
			TeklaStructuresSettings.GetAdvancedOption(SearchPathName, ref advancedOption);
		}
		catch
		{
		}
		if (advancedOption != string.Empty)
		{
			// A relative prefix is cut to its backslash: with option value C:\a;.\b the list gets
			// C:\a and \b.
			if (advancedOption.Contains(".\\"))
			{
				advancedOption = advancedOption.Replace(".\\", "\\");
			}
			string[] array = advancedOption.Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < array.Length; i++)
			{
				string item = array[i];
				// Duplicates are checked by exact string, so paths differing only in case or a
				// trailing slash are both kept.
				if (!FolderPaths.Contains(item))
				{
					FolderPaths.Add(item);
				}
			}
		}
	}
}
