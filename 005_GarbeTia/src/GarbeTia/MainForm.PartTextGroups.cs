/*
 * Writes groups of deleted parts into a tab-separated revision report, with one cell per enabled
 * column. WriteColumnHeaders writes two heading lines. WriteReportGroup and WriteAndRemoveGroup
 * write rows whose cells follow the same props order and the same partheader flags, so rows line
 * up under the headings. A group is found by its mark in whoAmI, where MainNames and MainGroups
 * are parallel lists and HeaderNames gives the position of the part's values in deletedParts.
 * WriteReportGroup also reads marks from the SQLite Partlist table for the entry selected in
 * rightListBox, while WriteAndRemoveGroup removes the group it writes from both parallel lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tx = Tekla.Structures.TeklaStructures;

namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
	{
		/// <summary>
		/// Write the ids, marks and values of each group that is not excluded to the report
		/// </summary>
		private void WriteReportGroup(ref StreamWriter revisionStream, List<string> props, PartHeader partheader, RevisionReportParser commonFunctions, MainForm.ReportData whoAmI, List<int> counts)
		{
			// Nothing is written at all when deletedParts is empty.
			int numDeleted = deletedParts.Count;

			if (numDeleted <= 0)
			{
				return;
			}

			// The selected entry of rightListBox picks, through counts, the headerId used in the
			// Partlist query below.
			int selectedIndex = GetListBoxSelectedIndex(rightListBox);

			// The group at index holds the part ids that share the mark MainNames[index];
			// MainGroups is read at the same index.
			for (int index = 0; index < whoAmI.MainNames.Count; index++)
			{
				string currentOriginalId = whoAmI.MainNames[index];
				// HeaderNames gives the position of this mark's values in deletedParts; a mark
				// missing from it yields -1.
				int currentIdIndex = whoAmI.HeaderNames.FindIndex(x => x.Equals(currentOriginalId));

				string idsString = string.Empty;
				List<int> idList = whoAmI.MainGroups[index];
				// The sort is done in place on the list held by whoAmI.MainGroups, so later
				// readers such as WriteAndRemoveGroup see ascending ids; it runs even for excluded
				// marks, since the exclusion check comes later.
				idList.Sort();
				int count = 0;
				// Ids are joined with HEADER_NEW_LINE and closed with TAB_SPACING so the whole
				// list fills one cell; for ids {42, 7} the cell is 7, HEADER_NEW_LINE, 42,
				// TAB_SPACING. count ends equal to idList.Count.
				for (int u = 0; u < idList.Count; u++)
				{
					idsString += idList[u];

					if (u == idList.Count - 1)
					{
						idsString += Constants.TAB_SPACING;
					}
					else
					{
						idsString += Constants.HEADER_NEW_LINE;
					}
					count++;
				}

				// Excluded marks are skipped only after their id string is built, and no lines are
				// written for them.
				if (excludedMarks.Contains(currentOriginalId))
				{
					continue;
				}

				string fabricateString = string.Empty;
				string containedIds = string.Empty;

				// The query is parameterised by the mark and by the header id of the selected list
				// entry.
				SQLiteCommand command = new SQLiteCommand();
				command.Connection = dbConnection;
				// DISTINCT means each mark appears once per id and header.
				command.CommandText = "SELECT DISTINCT(mark) FROM Partlist WHERE id=@id AND headerId=@headerId;";
				command.Parameters.AddWithValue("@id", currentOriginalId);
				command.Parameters.AddWithValue("@headerId", counts[selectedIndex]);
				SQLiteDataReader reader = command.ExecuteReader();

				// Marks are joined with HEADER_NEW_LINE, with no separator before the first, so
				// they fill the first cell of the values row.
				while (reader.Read())
				{
					if (containedIds != string.Empty)
					{
						containedIds += Constants.HEADER_NEW_LINE;
					}
					containedIds += reader[0].ToString();
				}
				// The reader is closed before the next group runs its own query on the same
				// connection.
				reader.Close();

				// Column positions in currentValues are fixed: 0 id, 1 part prefix, 2 assembly
				// prefix, 3 position, 4 profile, 5 material, 6 to 9 length, weight, volume and
				// area, 10 name, 11 finish, 12 class. UDA and template values are the trailing
				// values, in the order of their entries in props.
				ArrayList currentValues = deletedParts[currentIdIndex] as ArrayList;
				// udaOffset counts the UDA and template props with the same test as the last
				// branch below. Each matching prop reads currentValues[Count - udaOffset] and then
				// lowers the offset by one, so the trailing values are read in order: with 16
				// values and 3 such props, indices 13, 14 and 15 are read.
				int udaOffset = props.FindAll(p => (partheader.uda && p.ToUpper().StartsWith("UDA_")) || (partheader.template && p.StartsWith("Template_"))).Count;
				string dataLine = string.Empty;
				string dataFabricateString = string.Empty;

				// Each enabled column adds exactly one tab-ended cell to both dataFabricateString
				// and fabricateString, in props order, so both rows line up with the headings from
				// WriteColumnHeaders; a column whose flag is off adds nothing to either.
				for (int i = 0; i < props.Count; i++)
				{
					string currentProp = props[i];
					if (currentProp == "id" + Constants.COLON)
					{
						if (partheader.partsId)
						{
							// The values row carries the marks read from the database, and the
							// second row carries the sorted ids of the group.
							dataFabricateString += containedIds + Constants.TAB_SPACING;
							fabricateString += idsString;
							dataLine = csLocalization.GetText("part.id") + Constants.HUN_UNDER;
							dataLine += currentValues[0].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "Droplines")
					{
						if (partheader.originNew)
						{
							fabricateString += Constants.TAB_SPACING;
							// The values row shows the number of ids in the group here, and the
							// second row leaves the cell empty.
							dataFabricateString += count + Constants.TAB_SPACING;
						}
					}
					else if (currentProp == "prefix" + Constants.COLON)
					{
						if (partheader.partNumber)
						{
							// Unlike the other columns, the second row labels this cell with the
							// localized part-mark text.
							fabricateString += csLocalization.GetText("report.part_mark") + Constants.TAB_SPACING;
							dataFabricateString += currentValues[1].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[1].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "assemblyPrefix" + Constants.COLON)
					{
						if (partheader.assemblyNumber)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[2].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[2].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "position" + Constants.COLON)
					{
						if (partheader.phase)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[3].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[3].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "profile" + Constants.COLON)
					{
						if (partheader.profile)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[4].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[4].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "material" + Constants.COLON)
					{
						if (partheader.material)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[5].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[5].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "lengthActual" + Constants.COLON)
					{
						if (partheader.length)
						{
							fabricateString += Constants.TAB_SPACING;
							// FormatRoundedValue applies this quantity's unit and decimal count
							// from partheader; weight, volume and area below do the same with
							// their own settings.
							dataFabricateString += commonFunctions.FormatRoundedValue(partheader.lengthUnit, currentValues[6].ToString(), partheader.lengthDec).ToString() + Constants.TAB_SPACING;
							dataLine += commonFunctions.FormatRoundedValue(partheader.lengthUnit, currentValues[6].ToString(), partheader.lengthDec).ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "weightActual" + Constants.COLON)
					{
						if (partheader.weight)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += commonFunctions.FormatRoundedValue(partheader.weightUnit, currentValues[7].ToString(), partheader.weightDec).ToString() + Constants.TAB_SPACING;
							dataLine += commonFunctions.FormatRoundedValue(partheader.weightUnit, currentValues[7].ToString(), partheader.weightDec).ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "volumeActual" + Constants.COLON)
					{
						if (partheader.volume)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += commonFunctions.FormatRoundedValue(partheader.volumeUnit, currentValues[8].ToString(), partheader.volumeDec).ToString() + Constants.TAB_SPACING;
							dataLine += commonFunctions.FormatRoundedValue(partheader.volumeUnit, currentValues[8].ToString(), partheader.volumeDec).ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "areaActual" + Constants.COLON)
					{
						if (partheader.area)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += commonFunctions.FormatRoundedValue(partheader.areaUnit, currentValues[9].ToString(), partheader.areaDec).ToString() + Constants.TAB_SPACING;
							dataLine += commonFunctions.FormatRoundedValue(partheader.areaUnit, currentValues[9].ToString(), partheader.areaDec).ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "name" + Constants.COLON)
					{
						if (partheader.name)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[10].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[10].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "finish" + Constants.COLON)
					{
						if (partheader.finish)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[11].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[11].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "class" + Constants.COLON)
					{
						if (partheader.classNumber)
						{
							fabricateString += Constants.TAB_SPACING;
							dataFabricateString += currentValues[12].ToString() + Constants.TAB_SPACING;
							dataLine += currentValues[12].ToString() + Constants.CURLY_LINE_BREAK;
						}
					}
					else if (currentProp == "Original Part Count" + Constants.COLON)
					{
						if (partheader.partCount)
						{
							fabricateString += idList.Count + Constants.TAB_SPACING;
							// Both lines carry the number of parts in the group, as the single
							// line of WriteAndRemoveGroup does.
							dataFabricateString += idList.Count + Constants.TAB_SPACING;
						}
					}
					else if (currentProp == "referenceLine" + Constants.COLON)
					{
						if (partheader.referenceLine)
						{
							// Change-flag columns get empty cells in both rows, which keeps the
							// later columns aligned.
							dataFabricateString += Constants.TAB_SPACING;
							fabricateString += Constants.TAB_SPACING;
						}
					}
					else if (currentProp == "localGeometryChanged" + Constants.COLON)
					{
						if (partheader.geometryLocal)
						{
							dataFabricateString += Constants.TAB_SPACING;
							fabricateString += Constants.TAB_SPACING;
						}
					}
					else if (currentProp == "globalGeometryChanged" + Constants.COLON)
					{
						if (partheader.geometryGlobal)
						{
							dataFabricateString += Constants.TAB_SPACING;
							fabricateString += Constants.TAB_SPACING;
						}
					}
					else if (currentProp == "Bolts Changed:" + Constants.COLON)
					{
						if (partheader.boltsChanged)
						{
							dataFabricateString += Constants.TAB_SPACING;
							fabricateString += Constants.TAB_SPACING;
						}
					}
					else if ((partheader.uda && (props[i].ToUpper().StartsWith("UDA_"))) || (partheader.template && (props[i].StartsWith("Template_"))))
					{
						fabricateString += Constants.TAB_SPACING;
						dataFabricateString += currentValues[currentValues.Count - udaOffset].ToString() + Constants.TAB_SPACING;
						dataLine += currentValues[currentValues.Count - udaOffset].ToString() + Constants.CURLY_LINE_BREAK;
						udaOffset--;
					}
				}
				// A part-mark heading line comes before the first group, and only when whoAmI has
				// row or sub names; if the first group's mark is excluded, the continue above
				// skips this and no heading is written.
				if (index == 0)
				{
					if (whoAmI.RowNames.Count > 0 || whoAmI.SubNames.Count > 0)
					{
						revisionStream.WriteLine(csLocalization.GetText("report.part_mark"));
					}
				}
				// Each group produces three lines: the values row, the id row and a blank line.
				revisionStream.WriteLine(dataFabricateString);
				revisionStream.WriteLine(fabricateString);
				revisionStream.WriteLine();
			}
		}

		/// <summary>
		/// Write the id row of the given mark and remove its group
		/// </summary>
		private void WriteAndRemoveGroup(ref StreamWriter revisionStream, List<string> props, PartHeader partheader, RevisionReportParser commonFunctions, ref MainForm.ReportData whoAmI, string currMark)
		{
			// numParts is the group's position in the parallel MainNames and MainGroups lists, and
			// idIndex is the position of its values in deletedParts; a mark missing from either
			// gives -1, and the indexing below then fails.
			int numParts = whoAmI.MainNames.FindIndex(x => x.Equals(currMark));
			int idIndex = whoAmI.HeaderNames.FindIndex(x => x.Equals(currMark));
			ArrayList currentValues = deletedParts[idIndex] as ArrayList;
			string nameLine = string.Empty;
			string containedIds = string.Empty;
			int size;
			// The ids keep the order held in MainGroups, which is ascending if WriteReportGroup
			// has already sorted this group.
			List<int> idList = whoAmI.MainGroups[numParts];
			size = idList.Count;

			// Only containedIds is written; it gets one tab-ended cell per enabled column in props
			// order, so it aligns with the headings.
			for (int j = 0; j < props.Count; j++)
			{
				string currentProp = props[j];
				if (currentProp == "id" + Constants.COLON)
				{
					if (partheader.partsId)
					{
						// The ids fill the first cell, joined by HEADER_NEW_LINE and closed by
						// TAB_SPACING, as they are in WriteReportGroup.
						for (int k = 0; k < idList.Count; k++)
						{
							containedIds = containedIds + idList[k];
							if (k == idList.Count - 1)
							{
								containedIds += Constants.TAB_SPACING;
							}
							else
							{
								containedIds += Constants.HEADER_NEW_LINE;
							}
						}
						nameLine = csLocalization.GetText("part.id") + Constants.HUN_UNDER;
						nameLine = nameLine + currentValues[0].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "Droplines")
				{
					if (partheader.originNew)
					{
						containedIds += Constants.TAB_SPACING;
					}
				}
				else if (currentProp == "prefix" + Constants.COLON)
				{
					if (partheader.partNumber)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[1].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "assemblyPrefix" + Constants.COLON)
				{
					if (partheader.assemblyNumber)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[2].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "position" + Constants.COLON)
				{
					if (partheader.phase)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[3].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "profile" + Constants.COLON)
				{
					if (partheader.profile)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[4].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "material" + Constants.COLON)
				{
					if (partheader.material)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[5].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "lengthActual" + Constants.COLON)
				{
					if (partheader.length)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + commonFunctions.FormatRoundedValue(partheader.lengthUnit, currentValues[6].ToString(), partheader.lengthDec).ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "weightActual" + Constants.COLON)
				{
					if (partheader.weight)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + commonFunctions.FormatRoundedValue(partheader.weightUnit, currentValues[7].ToString(), partheader.weightDec).ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "volumeActual" + Constants.COLON)
				{
					if (partheader.volume)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + commonFunctions.FormatRoundedValue(partheader.volumeUnit, currentValues[8].ToString(), partheader.volumeDec).ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "areaActual" + Constants.COLON)
				{
					if (partheader.area)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + commonFunctions.FormatRoundedValue(partheader.areaUnit, currentValues[9].ToString(), partheader.areaDec).ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "name" + Constants.COLON)
				{
					if (partheader.name)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[10].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "finish" + Constants.COLON)
				{
					if (partheader.finish)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[11].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "class" + Constants.COLON)
				{
					if (partheader.classNumber)
					{
						containedIds += Constants.TAB_SPACING;
						nameLine = nameLine + currentValues[12].ToString() + Constants.CURLY_LINE_BREAK;
					}
				}
				else if (currentProp == "Original Part Count" + Constants.COLON)
				{
					if (partheader.partCount)
					{
						// Besides the ids, the part-count column is the only cell in this row that
						// receives a value.
						containedIds = containedIds + size + Constants.TAB_SPACING;
					}
				}
				else if (currentProp == "referenceLine" + Constants.COLON)
				{
					if (partheader.referenceLine)
					{
						containedIds += Constants.TAB_SPACING;
					}
				}
				else if (currentProp == "localGeometryChanged" + Constants.COLON)
				{
					if (partheader.geometryLocal)
					{
						containedIds += Constants.TAB_SPACING;
					}
				}
				else if (currentProp == "globalGeometryChanged" + Constants.COLON)
				{
					if (partheader.geometryGlobal)
					{
						containedIds += Constants.TAB_SPACING;
					}
				}
				else if (currentProp == "Bolts Changed:" + Constants.COLON)
				{
					if (partheader.boltsChanged)
					{
						containedIds += Constants.TAB_SPACING;
					}
				}
				else if ((partheader.uda && (props[j].ToUpper().StartsWith("UDA_"))) || (partheader.template && (props[j].StartsWith("Template_"))))
				{
					containedIds += Constants.TAB_SPACING;
					nameLine = nameLine + currentValues[j].ToString() + Constants.CURLY_LINE_BREAK;
				}
			}
			// The single row is written with no blank line after it, unlike the three lines
			// WriteReportGroup writes per group.
			revisionStream.WriteLine(containedIds);
			// Both parallel lists drop the same index so names and groups stay paired; later
			// lookups see one group fewer, and every group after it moves down one position.
			whoAmI.MainNames.RemoveAt(numParts);
			whoAmI.MainGroups.RemoveAt(numParts);
		}

		/// <summary>
		/// Write the two column header lines and return the number of attribute columns
		/// </summary>
		private int WriteColumnHeaders(ref StreamWriter revisionFormat, List<string> props, PartHeader partheader, string mark)
		{
			// count tallies only the UDA and template columns, using the same test
			// WriteReportGroup uses for udaOffset.
			int count = 0;
			string printLine = string.Empty;
			string nameLine = string.Empty;

			// Each enabled prop adds one tab-ended cell to both lines in props order, the order
			// the row writers follow; nameLine is an upper heading row whose cells are mostly
			// empty, and printLine holds the column titles.
			for (int i = 0; i < props.Count; i++)
			{
				if (props[i] == "id" + Constants.COLON)
				{
					if (partheader.partsId)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("PART_ID") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "Droplines")
				{
					if (partheader.originNew)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("ORIGINAL_NEW") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "prefix" + Constants.COLON)
				{
					if (partheader.partNumber)
					{
						nameLine += Constants.TAB_SPACING;
						// The part-mark column title is the mark passed in, not localized text.
						printLine = printLine + mark + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "assemblyPrefix" + Constants.COLON)
				{
					if (partheader.assemblyNumber)
					{
						// The assembly column is one of the few with text in the upper heading row
						// as well as a title.
						nameLine = nameLine + csLocalization.GetText("ASSEMBLY_MARK") + Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("report.main_assembly_mark") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "position" + Constants.COLON)
				{
					if (partheader.phase)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("report.phase") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "profile" + Constants.COLON)
				{
					if (partheader.profile)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("report.cut_length") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "material" + Constants.COLON)
				{
					if (partheader.material)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("report.materials") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "lengthActual" + Constants.COLON)
				{
					if (partheader.length)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("PART_LENGTH") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "weightActual" + Constants.COLON)
				{
					if (partheader.weight)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("PART_WEIGHT") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "volumeActual" + Constants.COLON)
				{
					if (partheader.volume)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("PART_VOLUME") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "areaActual" + Constants.COLON)
				{
					if (partheader.area)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("PART_AREA") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "name" + Constants.COLON)
				{
					if (partheader.name)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("15") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "finish" + Constants.COLON)
				{
					if (partheader.finish)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("INITIAL_FINISH") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "class" + Constants.COLON)
				{
					if (partheader.classNumber)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("INITIAL_CLASS") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "Original Part Count" + Constants.COLON)
				{
					if (partheader.partCount)
					{
						nameLine += Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("ORIGINAL_PARTS_COUNT") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "referenceLine" + Constants.COLON)
				{
					if (partheader.referenceLine)
					{
						nameLine = nameLine + csLocalization.GetText("reportTypDialog.directions") + Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("PART_REFERENCE_LINE") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "localGeometryChanged" + Constants.COLON)
				{
					if (partheader.geometryLocal)
					{
						// The local and global geometry columns share the same upper heading text.
						nameLine = nameLine + csLocalization.GetText("AskGeometry.panel1.text") + Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("LOCAL_PART_GEOMETRY") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "globalGeometryChanged" + Constants.COLON)
				{
					if (partheader.geometryGlobal)
					{
						nameLine = nameLine + csLocalization.GetText("AskGeometry.panel1.text") + Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("GLOBAL_PART_GEOMETRY") + Constants.TAB_SPACING;
					}
				}
				else if (props[i] == "Bolts Changed:" + Constants.COLON)
				{
					if (partheader.boltsChanged)
					{
						nameLine = nameLine + csLocalization.GetText("report.reinformsName") + Constants.TAB_SPACING;
						printLine = printLine + csLocalization.GetText("BOLTS_CHANGED") + Constants.TAB_SPACING;
					}
				}
				else if (partheader.uda && props[i].ToUpper().StartsWith("UDA_"))
				{
					nameLine = nameLine + csLocalization.GetText("UDAVALUE") + Constants.TAB_SPACING;
					// Substring(4) drops the four-character UDA_ prefix; because the test uses
					// ToUpper, a lower-case prefix is dropped too, and the rest keeps its own
					// case, so uda_Comment becomes Comment.
					printLine = printLine + props[i].Substring(4) + Constants.TAB_SPACING;
					count++;
				}
				else if (partheader.template && props[i].StartsWith("Template_"))
				{
					nameLine = nameLine + csLocalization.GetText("PART_TEMPLATE_ATTRIBUTE") + Constants.TAB_SPACING;
					// Substring(9) drops the nine-character Template_ prefix, so Template_WEIGHT
					// becomes WEIGHT.
					printLine = printLine + props[i].Substring(9) + Constants.TAB_SPACING;
					count++;
				}
			}
			// The upper heading row is written first and the column titles second.
			revisionFormat.WriteLine(nameLine);
			revisionFormat.WriteLine(printLine);
			return count;
		}
	}
}
