/*
 * Keeps the program's user preferences in memory and persists them as an XML file stored next to
 * the per-user configuration file. The constructor and ResetToDefaults fill every property with
 * fixed defaults, LoadSettings overwrites them from the file when it exists, and SaveSettings
 * writes the current values back. Both file methods switch Application.CurrentCulture to the
 * invariant culture while they work and then restore the previous one, so numbers are written and
 * parsed the same way whatever the user's locale. Each scalar property is tied to one attribute
 * name, and the load and save sides must use the same names and keys. The two string-pair lists
 * are written as repeated child elements and read back by appending to the lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using System.Configuration;
using System.Globalization;
using System.Xml;

/// <summary>
/// Adding a new setting means touching four places: its default in the constructor, its reset in
/// ResetToDefaults, a branch in LoadSettings and a line in SaveSettings. If the names differ
/// between load and save, the value will silently fall back to its default on every start.
/// </summary>
internal class AppSettings
{
	/// <summary>
	/// Default for Setting50, used at construction, on reset and when its "mesJimen" attribute
	/// fails to parse.
	/// </summary>
	private static readonly int DefaultMeshValue = 500;
	
	/// <summary>
	/// Default for Setting51, used at construction, on reset and when its "elevJimen" attribute
	/// fails to parse.
	/// </summary>
	private static readonly int DefaultElevationValue = 1170;

	/// <summary>
	/// Shared default for the first group of int settings: Setting01 to Setting22, Setting48,
	/// Setting49 and Setting60, 25 properties in all.
	/// </summary>
	private static readonly int DefaultColorValue = 49;

	/// <summary>
	/// Shared default for the second group of int settings: Setting23 to Setting47, 25 properties
	/// in all.
	/// </summary>
	private static readonly int DefaultFontValue = 45;

	/// <summary>
	/// Computed once, when the type is first used. It takes the full path of the per-user
	/// configuration file and replaces "user.config" with "param.txt", so a path ending in
	/// .../user.config becomes .../param.txt in the same folder. Load and save both use only this
	/// path.
	/// </summary>
	private static readonly string ParamFilePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath.Replace("user.config", "param.txt");

	/// <summary>
	/// The defaults set here must match those in ResetToDefaults and the fallbacks in LoadSettings.
	/// Both lists start empty and non-null, so callers and SaveSettings can enumerate them without
	/// checks.
	/// </summary>
	public AppSettings()
	{
		this.Setting01 = DefaultColorValue; this.Setting02 = DefaultColorValue; this.Setting03 = DefaultColorValue; this.Setting04 = DefaultColorValue; this.Setting05 = DefaultColorValue;
		this.Setting06 = DefaultColorValue; this.Setting07 = DefaultColorValue; this.Setting08 = DefaultColorValue; this.Setting09 = DefaultColorValue; this.Setting10 = DefaultColorValue;
		this.Setting11 = DefaultColorValue; this.Setting12 = DefaultColorValue; this.Setting13 = DefaultColorValue; this.Setting14 = DefaultColorValue; this.Setting15 = DefaultColorValue;
		this.Setting16 = DefaultColorValue; this.Setting17 = DefaultColorValue; this.Setting18 = DefaultColorValue; this.Setting19 = DefaultColorValue; this.Setting20 = DefaultColorValue;
		this.Setting21 = DefaultColorValue; this.Setting22 = DefaultColorValue; this.Setting60 = DefaultColorValue;
		
		this.Setting23 = DefaultFontValue; this.Setting24 = DefaultFontValue; this.Setting25 = DefaultFontValue; this.Setting26 = DefaultFontValue; this.Setting27 = DefaultFontValue;
		this.Setting28 = DefaultFontValue; this.Setting29 = DefaultFontValue; this.Setting30 = DefaultFontValue; this.Setting31 = DefaultFontValue; this.Setting32 = DefaultFontValue;
		this.Setting33 = DefaultFontValue; this.Setting34 = DefaultFontValue; this.Setting35 = DefaultFontValue; this.Setting36 = DefaultFontValue; this.Setting37 = DefaultFontValue;
		this.Setting38 = DefaultFontValue; this.Setting39 = DefaultFontValue; this.Setting40 = DefaultFontValue; this.Setting41 = DefaultFontValue; this.Setting42 = DefaultFontValue;
		this.Setting43 = DefaultFontValue; this.Setting44 = DefaultFontValue; this.Setting45 = DefaultFontValue; this.Setting46 = DefaultFontValue; this.Setting47 = DefaultFontValue;

		this.Setting48 = DefaultColorValue; this.Setting49 = DefaultColorValue;

		this.Setting50 = DefaultMeshValue; this.Setting51 = DefaultElevationValue;

		this.PrimaryPairs = new List<string[]>();
		this.Setting53 = true;
		this.SecondaryPairs = new List<string[]>();

		this.Setting55 = 0;
		this.Setting56 = true;
		this.Setting57 = true;
		this.Setting58 = true;
		this.Setting59 = true;
	}

	/// <summary>
	/// Restores every scalar setting to the same value the constructor gives it. PrimaryPairs and
	/// SecondaryPairs are not touched, so any pairs already loaded or added stay in place.
	/// </summary>
	public void ResetToDefaults()
	{
		//
		// set property elevJimen, mesJimen
		//
		this.Setting51 = DefaultElevationValue;
		this.Setting50 = DefaultMeshValue;

		//
		// set property listCount_c
		//
		this.Setting55 = 0;

		//
		// set property chkbObj
		//
		this.Setting56 = true;

		//
		// set property chkMarks
		//
		this.Setting57 = true;

		//
		// set property chkDim
		//
		this.Setting58 = true;

		//
		// set property chkPart
		//
		this.Setting59 = true;

		//
		// set property chkParenLw
		//
		this.Setting53 = true;

		this.Setting01 = DefaultColorValue; this.Setting02 = DefaultColorValue; this.Setting03 = DefaultColorValue; this.Setting04 = DefaultColorValue; this.Setting05 = DefaultColorValue;
		this.Setting06 = DefaultColorValue; this.Setting07 = DefaultColorValue; this.Setting08 = DefaultColorValue; this.Setting09 = DefaultColorValue; this.Setting10 = DefaultColorValue;
		this.Setting11 = DefaultColorValue; this.Setting12 = DefaultColorValue; this.Setting13 = DefaultColorValue; this.Setting14 = DefaultColorValue; this.Setting15 = DefaultColorValue;
		this.Setting16 = DefaultColorValue; this.Setting17 = DefaultColorValue; this.Setting18 = DefaultColorValue; this.Setting19 = DefaultColorValue; this.Setting20 = DefaultColorValue;
		this.Setting21 = DefaultColorValue; this.Setting22 = DefaultColorValue; this.Setting48 = DefaultColorValue; this.Setting49 = DefaultColorValue; this.Setting60 = DefaultColorValue;

		this.Setting23 = DefaultFontValue; this.Setting24 = DefaultFontValue; this.Setting25 = DefaultFontValue; this.Setting26 = DefaultFontValue; this.Setting27 = DefaultFontValue;
		this.Setting28 = DefaultFontValue; this.Setting29 = DefaultFontValue; this.Setting30 = DefaultFontValue; this.Setting31 = DefaultFontValue; this.Setting32 = DefaultFontValue;
		this.Setting33 = DefaultFontValue; this.Setting34 = DefaultFontValue; this.Setting35 = DefaultFontValue; this.Setting36 = DefaultFontValue; this.Setting37 = DefaultFontValue;
		this.Setting38 = DefaultFontValue; this.Setting39 = DefaultFontValue; this.Setting40 = DefaultFontValue; this.Setting41 = DefaultFontValue; this.Setting42 = DefaultFontValue;
		this.Setting43 = DefaultFontValue; this.Setting44 = DefaultFontValue; this.Setting45 = DefaultFontValue; this.Setting46 = DefaultFontValue; this.Setting47 = DefaultFontValue;
	}

	/// <summary>
	/// Reads the file, if there is one, over the current property values. Attributes that are
	/// missing leave a property as it was, while attributes that are present but unparsable reset
	/// it to its default. Elements are processed only after the root element has been seen.
	/// </summary>
	public void LoadSettings()
	{
		// The current culture is captured before it is replaced, so it can be put back when the
		// read is done.
		CultureInfo cultureBefore = new CultureInfo(Application.CurrentCulture.LCID);
		CultureInfo culture = CultureInfo.InvariantCulture;

		// Under the invariant culture, int.Parse reads the file the same way whatever the user's
		// regional settings are, matching how SaveSettings wrote it.
		Application.CurrentCulture = culture;

		// When the file does not exist, nothing is read and every property keeps its current
		// value, usually the constructor defaults.
		FileInfo fi = new FileInfo(ParamFilePath);
		bool rootFound = false;

		if (fi.Exists)
		{
			// Any XML or I/O error is caught and ignored below. Values read before the failure
			// stay applied, and the rest keep their prior values.
			try
			{
				using (XmlReader reader = XmlReader.Create(ParamFilePath))
				{
					while (reader.Read())
					{
						// handle the nodes
						XmlNodeType nType = reader.NodeType;
						// Declarations, whitespace, text and end tags are skipped. Only start
						// elements carry settings.
						if (nType != XmlNodeType.Element)
						{
							continue;
						}

						// the top element of param.txt
						if (!rootFound)
						{
							// Every element up to and including the first one named
							// CS_sequence_ML013 is skipped. If no element has that name, nothing
							// in the file is applied.
							rootFound = reader.Name == "CS_sequence_ML013";
							continue;
						}

						string elementName = reader.Name;
						// The element whose name comes from lookup key 9216 carries all scalar
						// settings as attributes. SaveSettings writes its start tag with the same
						// key.
						if (elementName == ResourceLookup.LookupString(9216))
						{
							// Attributes are matched by name, so their order in the file does not
							// matter. Names that match no case or branch are ignored.
							while (reader.MoveToNextAttribute())
							{
								string attrName = reader.Name;
								switch (attrName)
								{
									case "elevJimen":
										// Each attribute falls back to its own default when
										// parsing fails. For example, "abc", an empty value or a
										// number beyond int range makes int.Parse throw, and
										// Setting51 becomes 1170.
										try { this.Setting51 = int.Parse(reader.Value); } catch { this.Setting51 = DefaultElevationValue; } break;
									case "mesJimen":
										try { this.Setting50 = int.Parse(reader.Value); } catch { this.Setting50 = DefaultMeshValue; } break;
									case "listCount_c":
										try { this.Setting55 = int.Parse(reader.Value); } catch { this.Setting55 = 0; } break;
									case "chkbObj":
										// bool.Parse ignores case and accepts "True" or "False",
										// which is what bool.ToString produces in SaveSettings.
										try { this.Setting56 = bool.Parse(reader.Value); } catch { this.Setting56 = true; } break;
									case "chkMarks":
										try { this.Setting57 = bool.Parse(reader.Value); } catch { this.Setting57 = true; } break;
									case "chkDim":
										try { this.Setting58 = bool.Parse(reader.Value); } catch { this.Setting58 = true; } break;
									case "chkPart":
										try { this.Setting59 = bool.Parse(reader.Value); } catch { this.Setting59 = true; } break;
									case "chkParenLw":
										try { this.Setting53 = bool.Parse(reader.Value); } catch { this.Setting53 = true; } break;
									default:
										// Names that are not literal strings are compared in turn
										// against the strings for each lookup key. Each key maps
										// to the same property it is written from in SaveSettings,
										// and a failed parse falls back to the default of that
										// property's group.
										if (attrName == ResourceLookup.LookupString(9627)) { try { this.Setting19 = int.Parse(reader.Value); } catch { this.Setting19 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9623)) { try { this.Setting15 = int.Parse(reader.Value); } catch { this.Setting15 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9602)) { try { this.Setting16 = int.Parse(reader.Value); } catch { this.Setting16 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9595)) { try { this.Setting04 = int.Parse(reader.Value); } catch { this.Setting04 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9570)) { try { this.Setting20 = int.Parse(reader.Value); } catch { this.Setting20 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9553)) { try { this.Setting18 = int.Parse(reader.Value); } catch { this.Setting18 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9548)) { try { this.Setting21 = int.Parse(reader.Value); } catch { this.Setting21 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9534)) { try { this.Setting09 = int.Parse(reader.Value); } catch { this.Setting09 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9514)) { try { this.Setting08 = int.Parse(reader.Value); } catch { this.Setting08 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9496)) { try { this.Setting22 = int.Parse(reader.Value); } catch { this.Setting22 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9483)) { try { this.Setting10 = int.Parse(reader.Value); } catch { this.Setting10 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9478)) { try { this.Setting11 = int.Parse(reader.Value); } catch { this.Setting11 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8957)) { try { this.Setting12 = int.Parse(reader.Value); } catch { this.Setting12 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8936)) { try { this.Setting17 = int.Parse(reader.Value); } catch { this.Setting17 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8922)) { try { this.Setting14 = int.Parse(reader.Value); } catch { this.Setting14 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8904)) { try { this.Setting49 = int.Parse(reader.Value); } catch { this.Setting49 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8901)) { try { this.Setting03 = int.Parse(reader.Value); } catch { this.Setting03 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8878)) { try { this.Setting02 = int.Parse(reader.Value); } catch { this.Setting02 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8851)) { try { this.Setting07 = int.Parse(reader.Value); } catch { this.Setting07 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8839)) { try { this.Setting06 = int.Parse(reader.Value); } catch { this.Setting06 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8808)) { try { this.Setting01 = int.Parse(reader.Value); } catch { this.Setting01 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8784)) { try { this.Setting05 = int.Parse(reader.Value); } catch { this.Setting05 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8763)) { try { this.Setting48 = int.Parse(reader.Value); } catch { this.Setting48 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8744)) { try { this.Setting13 = int.Parse(reader.Value); } catch { this.Setting13 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(9746)) { try { this.Setting60 = int.Parse(reader.Value); } catch { this.Setting60 = DefaultColorValue; } }
										else if (attrName == ResourceLookup.LookupString(8740)) { try { this.Setting39 = int.Parse(reader.Value); } catch { this.Setting39 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8726)) { try { this.Setting38 = int.Parse(reader.Value); } catch { this.Setting38 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8710)) { try { this.Setting27 = int.Parse(reader.Value); } catch { this.Setting27 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9206)) { try { this.Setting23 = int.Parse(reader.Value); } catch { this.Setting23 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9189)) { try { this.Setting37 = int.Parse(reader.Value); } catch { this.Setting37 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9166)) { try { this.Setting46 = int.Parse(reader.Value); } catch { this.Setting46 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9136)) { try { this.Setting47 = int.Parse(reader.Value); } catch { this.Setting47 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9117)) { try { this.Setting32 = int.Parse(reader.Value); } catch { this.Setting32 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9095)) { try { this.Setting33 = int.Parse(reader.Value); } catch { this.Setting33 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9056)) { try { this.Setting36 = int.Parse(reader.Value); } catch { this.Setting36 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9045)) { try { this.Setting34 = int.Parse(reader.Value); } catch { this.Setting34 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(9021)) { try { this.Setting40 = int.Parse(reader.Value); } catch { this.Setting40 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8986)) { try { this.Setting44 = int.Parse(reader.Value); } catch { this.Setting44 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8972)) { try { this.Setting45 = int.Parse(reader.Value); } catch { this.Setting45 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8425)) { try { this.Setting30 = int.Parse(reader.Value); } catch { this.Setting30 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8403)) { try { this.Setting31 = int.Parse(reader.Value); } catch { this.Setting31 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8380)) { try { this.Setting35 = int.Parse(reader.Value); } catch { this.Setting35 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8357)) { try { this.Setting42 = int.Parse(reader.Value); } catch { this.Setting42 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8323)) { try { this.Setting43 = int.Parse(reader.Value); } catch { this.Setting43 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8288)) { try { this.Setting28 = int.Parse(reader.Value); } catch { this.Setting28 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8270)) { try { this.Setting29 = int.Parse(reader.Value); } catch { this.Setting29 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8239)) { try { this.Setting24 = int.Parse(reader.Value); } catch { this.Setting24 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8213)) { try { this.Setting25 = int.Parse(reader.Value); } catch { this.Setting25 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8691)) { try { this.Setting26 = int.Parse(reader.Value); } catch { this.Setting26 = DefaultFontValue; } }
										else if (attrName == ResourceLookup.LookupString(8664)) { try { this.Setting41 = int.Parse(reader.Value); } catch { this.Setting41 = DefaultFontValue; } }
										// An attribute that matches none of the lookup strings
										// falls through every branch and changes nothing.
										break;
								}
							}
						}
						else if (elementName == "parentSettings")
						{
							// to get contant of Parent setting
							string[] lwlistTemp = new string[] {string.Empty, string.Empty};
							// Each parentSettings element gets its own new two-slot array, with
							// index 0 for the label and index 1 for the type. Both slots start
							// empty.
							while (reader.MoveToNextAttribute())
							{
								switch (reader.Name)
								{
									case "label":
										lwlistTemp[0] = reader.Value;
										break;
									case "type":
										lwlistTemp[1] = reader.Value;
										// The pair is added to the list when "type" is read. The
										// array is added by reference, so a "label" attribute that
										// comes after "type" still fills slot 0. An element with
										// no "type" attribute is never added, and one with "type"
										// twice would be added twice.
										this.PrimaryPairs.Add(lwlistTemp);
										break;
								}
							}
						}
						else if (elementName == "childSettings")
						{
							// to get contant of Child setting
							string[] llistTemp = new string[] {string.Empty, string.Empty};
							// Same handling as for parentSettings, but the pairs go to
							// SecondaryPairs.
							while (reader.MoveToNextAttribute())
							{
								switch (reader.Name)
								{
									case "label":
										llistTemp[0] = reader.Value;
										break;
									case "type":
										llistTemp[1] = reader.Value;
										// The lists are appended to, not cleared, so loading a
										// second time on the same instance adds the file's pairs
										// again after the existing ones.
										this.SecondaryPairs.Add(llistTemp);
										break;
								}
							}
						}
					}
				}
			}
			catch
			{
				// pass
			}
		}

		// The caller's culture is restored here, after the try/catch, which swallows every read
		// error.
		Application.CurrentCulture = cultureBefore;
	}

	/// <summary>
	/// Rewrites the whole file from the current property values. Unlike LoadSettings, exceptions
	/// are not caught and reach the caller, but the culture is still restored.
	/// </summary>
	public void SaveSettings()
	{
		CultureInfo cultureBefore = new CultureInfo(Application.CurrentCulture.LCID);
		CultureInfo culture = CultureInfo.InvariantCulture;

		// Under the invariant culture, int.ToString produces the format that LoadSettings parses
		// with the same culture.
		Application.CurrentCulture = culture;

		// The finally block restores the caller's culture even when the directory cannot be
		// created or the write fails.
		try
		{
		// Under Mono the per-user config folder exists only once something has been saved there.
		Directory.CreateDirectory(Path.GetDirectoryName(ParamFilePath));

		// set XmlWriter
		using (XmlWriter writer = XmlWriter.Create(ParamFilePath))
		{
			// The newline whitespace calls only put each element on its own line for readability.
			// The reader skips them as non-element nodes.
			writer.WriteStartDocument();
			writer.WriteWhitespace("\n");

			// start of ElementCS_sequence_ML013
			writer.WriteStartElement("CS_sequence_ML013");
			writer.WriteWhitespace("\n");

			// This element name and every attribute name below must stay in step with the
			// comparisons in LoadSettings, or the value will not be read back.
			writer.WriteStartElement(ResourceLookup.LookupString(9216));
			writer.WriteAttributeString("elevJimen", this.Setting51.ToString());
			writer.WriteAttributeString("mesJimen", this.Setting50.ToString());
			writer.WriteAttributeString("listCount_c", this.Setting55.ToString());
			// bool.ToString writes "True" or "False", which bool.Parse reads back.
			writer.WriteAttributeString("chkbObj", this.Setting56.ToString());
			writer.WriteAttributeString("chkMarks", this.Setting57.ToString());
			writer.WriteAttributeString("chkDim", this.Setting58.ToString());
			writer.WriteAttributeString("chkPart", this.Setting59.ToString());
			// These attributes follow the same key order as the branch chain in LoadSettings. That
			// order is for readability only, since the reader matches by name.
			writer.WriteAttributeString(ResourceLookup.LookupString(9627), this.Setting19.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9623), this.Setting15.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9602), this.Setting16.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9595), this.Setting04.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9570), this.Setting20.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9553), this.Setting18.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9548), this.Setting21.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9534), this.Setting09.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9514), this.Setting08.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9496), this.Setting22.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9483), this.Setting10.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9478), this.Setting11.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8957), this.Setting12.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8936), this.Setting17.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8922), this.Setting14.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8904), this.Setting49.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8901), this.Setting03.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8878), this.Setting02.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8851), this.Setting07.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8839), this.Setting06.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8808), this.Setting01.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8784), this.Setting05.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8763), this.Setting48.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8744), this.Setting13.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9746), this.Setting60.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8740), this.Setting39.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8726), this.Setting38.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8710), this.Setting27.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9206), this.Setting23.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9189), this.Setting37.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9166), this.Setting46.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9136), this.Setting47.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9117), this.Setting32.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9095), this.Setting33.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9056), this.Setting36.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9045), this.Setting34.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(9021), this.Setting40.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8986), this.Setting44.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8972), this.Setting45.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8425), this.Setting30.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8403), this.Setting31.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8380), this.Setting35.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8357), this.Setting42.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8323), this.Setting43.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8288), this.Setting28.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8270), this.Setting29.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8239), this.Setting24.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8213), this.Setting25.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8691), this.Setting26.ToString());
			writer.WriteAttributeString(ResourceLookup.LookupString(8664), this.Setting41.ToString());
			// chkParenLw is written last, after all the lookup-named attributes. On load its
			// position does not matter.
			writer.WriteAttributeString("chkParenLw", this.Setting53.ToString());
			// WriteFullEndElement writes an explicit closing tag instead of a self-closing one.
			// The reader sees the attributes either way.
			writer.WriteFullEndElement();
			writer.WriteWhitespace("\n");

			// childsetting
			foreach (string[] llistTemp in this.SecondaryPairs)
			{
				// All childSettings elements are written before any parentSettings. LoadSettings
				// sorts each element into its list by name, so only the order within each list is
				// kept on a round trip.
				writer.WriteStartElement("childSettings");
				// Slot 0 becomes "label" and slot 1 becomes "type". Each array needs at least two
				// slots, or indexing throws and the save is abandoned.
				writer.WriteAttributeString("label", llistTemp[0]);
				writer.WriteAttributeString("type", llistTemp[1]);
				writer.WriteFullEndElement();
				writer.WriteWhitespace("\n");
			}
			// parentsetting
			foreach (string[] lwlistTemp in this.PrimaryPairs)
			{
				// Each PrimaryPairs entry is written as one parentSettings element, in list order.
				writer.WriteStartElement("parentSettings");
				writer.WriteAttributeString("label", lwlistTemp[0]);
				writer.WriteAttributeString("type", lwlistTemp[1]);
				writer.WriteFullEndElement();
				writer.WriteWhitespace("\n");
			}

			// End of Element
			writer.WriteFullEndElement();
			writer.WriteWhitespace("\n");
			// WriteEndDocument closes anything still open. Disposing the writer at the end of the
			// using block flushes the file.
			writer.WriteEndDocument();
		}
		}
		finally
		{
			// Runs whether or not the write succeeded, so the application's culture is never left
			// as invariant.
			Application.CurrentCulture = cultureBefore;
		}
	}

	#region getter&setter

	/// <summary>
	/// Setting01 to Setting22 form the first group. They default to 49 and are persisted under
	/// attribute names from lookup keys.
	/// </summary>
	public int Setting01 { get; set; }
	public int Setting02 { get; set; }
	public int Setting03 { get; set; }
	public int Setting04 { get; set; }
	public int Setting05 { get; set; }
	public int Setting06 { get; set; }
	public int Setting07 { get; set; }
	public int Setting08 { get; set; }
	public int Setting09 { get; set; }
	public int Setting10 { get; set; }
	public int Setting11 { get; set; }
	public int Setting12 { get; set; }
	public int Setting13 { get; set; }
	public int Setting14 { get; set; }
	public int Setting15 { get; set; }
	public int Setting16 { get; set; }
	public int Setting17 { get; set; }
	public int Setting18 { get; set; }
	public int Setting19 { get; set; }
	public int Setting20 { get; set; }
	public int Setting21 { get; set; }
	public int Setting22 { get; set; }
	/// <summary>
	/// Setting23 to Setting47 form the second group. They default to 45 and are persisted under
	/// attribute names from lookup keys.
	/// </summary>
	public int Setting23 { get; set; }
	public int Setting24 { get; set; }
	public int Setting25 { get; set; }
	public int Setting26 { get; set; }
	public int Setting27 { get; set; }
	public int Setting28 { get; set; }
	public int Setting29 { get; set; }
	public int Setting30 { get; set; }
	public int Setting31 { get; set; }
	public int Setting32 { get; set; }
	public int Setting33 { get; set; }
	public int Setting34 { get; set; }
	public int Setting35 { get; set; }
	public int Setting36 { get; set; }
	public int Setting37 { get; set; }
	public int Setting38 { get; set; }
	public int Setting39 { get; set; }
	public int Setting40 { get; set; }
	public int Setting41 { get; set; }
	public int Setting42 { get; set; }
	public int Setting43 { get; set; }
	public int Setting44 { get; set; }
	public int Setting45 { get; set; }
	public int Setting46 { get; set; }
	public int Setting47 { get; set; }
	/// <summary>
	/// Setting48 and Setting49 belong to the first group and default to 49, even though they are
	/// declared after the second group.
	/// </summary>
	public int Setting48 { get; set; }
	public int Setting49 { get; set; }

	// jimen
	public int Setting50 { get; set; }
	/// <summary>
	/// Setting51 is persisted as "elevJimen" and Setting50, just above, as "mesJimen".
	/// </summary>
	public int Setting51 { get; set; }

	/// <summary>
	/// Label/type pairs read from and written as parentSettings elements. Each array is expected to
	/// hold two strings.
	/// </summary>
	public List<string[]> PrimaryPairs { get; set; }
	/// <summary>
	/// Persisted as "chkParenLw" and defaults to true.
	/// </summary>
	public bool Setting53 { get; set; }
	/// <summary>
	/// Label/type pairs read from and written as childSettings elements, with the same two-slot
	/// layout as PrimaryPairs.
	/// </summary>
	public List<string[]> SecondaryPairs { get; set; }

	/// <summary>
	/// Persisted as "listCount_c" and defaults to 0.
	/// </summary>
	public int Setting55 { get; set; }
	/// <summary>
	/// Setting56 to Setting59 are persisted as "chkbObj", "chkMarks", "chkDim" and "chkPart", and
	/// default to true.
	/// </summary>
	public bool Setting56 { get; set; }
	public bool Setting57 { get; set; }
	public bool Setting58 { get; set; }
	public bool Setting59 { get; set; }
	/// <summary>
	/// Setting60 belongs to the first group and defaults to 49. It is persisted under the attribute
	/// name for lookup key 9746.
	/// </summary>
	public int Setting60 { get; set; }

	#endregion
}
