/*
 * Loads a revision comparison from a SQLite database and writes grouped part rows to a
 * spreadsheet. RunBackgroundLoad opens the connection and reads the distinct dates. It then runs
 * its loading stages in order, passing the same date list, group list and title list to each stage
 * so later stages build on earlier results. After every stage it checks for cancellation, and it
 * copies the results into form fields only when all stages finish. LoadReportData fills the groups
 * from three queries for changed, new and deleted parts. WriteRows and ApplyHeaderFormat then emit
 * one spreadsheet row per group, making one writer call for each enabled column in the order given
 * by columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using Tekla.Structures.Dialog;
using CellStyle = ExcelSheetWriter.CellStyle;

namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
	{
		/// <summary>
		/// Writes the header row for the group named name, then removes that group from the name
		/// and group lists. The group index comes from data.SubNames and the part entry from
		/// data.FooterNames, matched through the filter's two predicates. Both names must be
		/// present: FindIndex returns -1 on no match, and indexing with -1 throws. The PARTSID cell
		/// gets the group's ids joined by ';' and the PART_COUNT cell gets their count. Every other
		/// enabled column only advances the writer, so the header stays aligned with the data rows
		/// below it.
		/// </summary>
		private void ApplyHeaderFormat(ref ExcelSheetWriter writer, List<string> columns, PartHeader header, RevisionReportParser parser, ref ReportData data, string name)
		{
			// The filter carries the searched name; its Matches and MatchesAlternate methods serve
			// as the predicates for the two FindIndex calls.
			TextFilter8 filter = new TextFilter8();
			filter.Value = name;
			// Find the index of the next change
			int num = data.SubNames.FindIndex(filter.Matches);
			// Find the index of the next element in the list
			int num2 = data.FooterNames.FindIndex(filter.MatchesAlternate);
			// Entry positions 0 to 12 are read by the fixed columns below, while the default case
			// reads the position equal to the column index j.
			ArrayList arrayList = this.newParts[num2] as ArrayList;
			string text = string.Empty;
			List<int> list = data.SubGroups[num];
			int count = list.Count;
			string text2 = string.Empty;
			// Joins the group ids with ';' and no trailing separator, e.g. [4, 7, 9] gives
			// "4;7;9"; an empty group gives an empty string.
			for (int i = 0; i < list.Count; i++)
			{
				text2 = text2 + string.Empty + list[i].ToString() + string.Empty;
				if (i != list.Count - 1)
				{
					text2 += ";";
				}
			}
			// Create a for loop that will go through all the properties
			for (int j = 0; j < columns.Count; j++)
			{
				switch (columns[j])
				{
				case "PARTSID":
					if (header.partsId)
					{
						writer.WriteCell(text2, new CellStyle[] { CellStyle.Text });
						// text collects the entry's values for the enabled columns, each followed
						// by the same decoded separator.
						text = this.csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);
						text = text + arrayList[0].ToString() + StringTable.Decode(7748);
					}
					break;
				case "ORIGIN_NEW":
					if (header.originNew)
					{
						writer.NextColumn();
					}
					break;
				case "PART_NUMBER":
					if (header.partNumber)
					{
						writer.NextColumn();
						text = text + arrayList[1].ToString() + StringTable.Decode(7748);
					}
					break;
				case "ASSEMBLY_NUMBER":
					if (header.assemblyNumber)
					{
						writer.NextColumn();
						text = text + arrayList[2].ToString() + StringTable.Decode(7748);
					}
					break;
				case "PHASE":
					if (header.phase)
					{
						writer.NextColumn();
						text = text + arrayList[3].ToString() + StringTable.Decode(7748);
					}
					break;
				case "PROFILE":
					if (header.profile)
					{
						writer.NextColumn();
						text = text + arrayList[4].ToString() + StringTable.Decode(7748);
					}
					break;
				case "MATERIAL":
					if (header.material)
					{
						writer.NextColumn();
						text = text + arrayList[5].ToString() + StringTable.Decode(7748);
					}
					break;
				case "LENGTH":
					if (header.length)
					{
						writer.NextColumn();
						// Numeric columns pass the raw value, the unit and the decimal count from
						// the header to FormatRoundedValue before appending it.
						text = text + parser.FormatRoundedValue(header.lengthUnit, arrayList[6].ToString(), header.lengthDec).ToString() + StringTable.Decode(7748);
					}
					break;
				case "WEIGHT":
					if (header.weight)
					{
						writer.NextColumn();
						text = text + parser.FormatRoundedValue(header.weightUnit, arrayList[7].ToString(), header.weightDec).ToString() + StringTable.Decode(7748);
					}
					break;
				case "VOLUME":
					if (header.volume)
					{
						writer.NextColumn();
						text = text + parser.FormatRoundedValue(header.volumeUnit, arrayList[8].ToString(), header.volumeDec).ToString() + StringTable.Decode(7748);
					}
					break;
				case "AREA":
					if (header.area)
					{
						writer.NextColumn();
						text = text + parser.FormatRoundedValue(header.areaUnit, arrayList[9].ToString(), header.areaDec).ToString() + StringTable.Decode(7748);
					}
					break;
				case "NAME":
					if (header.name)
					{
						writer.NextColumn();
						text = text + arrayList[10].ToString() + StringTable.Decode(7748);
					}
					break;
				case "FINISH":
					if (header.finish)
					{
						writer.NextColumn();
						text = text + arrayList[11].ToString() + StringTable.Decode(7748);
					}
					break;
				case "CLASS":
					if (header.classNumber)
					{
						writer.NextColumn();
						text = text + arrayList[12].ToString() + StringTable.Decode(7748);
					}
					break;
				case "PART_COUNT":
					if (header.partCount)
					{
						writer.WriteCell(count.ToString(), new CellStyle[] { CellStyle.Number });
					}
					break;
				case "REFERENCE_LINE":
					if (header.referenceLine)
					{
						writer.NextColumn();
					}
					break;
				case "GEOMETRY_LOCAL":
					if (header.geometryLocal)
					{
						writer.NextColumn();
					}
					break;
				case "GEOMETRY_GLOBAL":
					if (header.geometryGlobal)
					{
						writer.NextColumn();
					}
					break;
				case "BOLTS_CHANGED":
					if (header.boltsChanged)
					{
						writer.NextColumn();
					}
					break;
				default:
					// Any other column counts only when its matching header flag is set:
					// user-defined attribute columns are matched case-insensitively, and template
					// columns must start exactly with "reportProperty".
					if ((header.uda && columns[j].ToUpper().StartsWith("USERDEFINEDATTRIBUTE")) || (header.template && columns[j].StartsWith("reportProperty")))
					{
						writer.NextColumn();
						text = text + arrayList[j].ToString() + StringTable.Decode(7748);
					}
					break;
				}
			}
			// Move on to the next row
			writer.NextRow();
			// Remove the handled entries from the lists.
			data.SubNames.RemoveAt(num);
			data.SubGroups.RemoveAt(num);
		}

		/// <summary>
		/// Writes one bordered data row. values is read by position through valueIndex, which rises
		/// by one per column even when that column is disabled. Enabled columns that use no value
		/// undo that step. Example with all flags set and columns [PART_NUMBER, REFERENCE_LINE,
		/// PROFILE]: PART_NUMBER reads values[0], REFERENCE_LINE moves the index from 1 to 5, and
		/// PROFILE reads values[5].
		/// </summary>
		private void WriteRows(ref ExcelSheetWriter writer, List<string> values, List<string> columns, PartHeader header, List<int> ids, RevisionReportParser parser, int partCount)
		{
			int valueIndex = 0;
			// Create a for loop that will go through all the properties
			for (int j = 0; j < columns.Count; j++)
			{
				switch (columns[j])
				{
				case "PARTSID":
					// Check if we should write the value to worksheet
					if (header.partsId)
					{
						// Sorting changes the caller's list in place; e.g. ids [9, 4] are written
						// as "4;9".
						ids.Sort();
						// Create a for loop that will go through all elements in the list
						string text = string.Empty;
						for (int k = 0; k < ids.Count; k++)
						{
							text = text + string.Empty + ids[k] + string.Empty;
							if (k != ids.Count - 1)
							{
								text += ";";
							}
						}
						writer.WriteCell(text, new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "ORIGIN_NEW":
					if (header.originNew)
					{
						// Writes how many ids the row holds; the decrement cancels the loop's
						// increment, so this column uses no slot in values.
						writer.WriteCell(ids.Count.ToString(), new CellStyle[] { CellStyle.Number, CellStyle.Border });
						valueIndex--;
					}
					break;
				case "PART_NUMBER":
					if (header.partNumber)
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "ASSEMBLY_NUMBER":
					if (header.assemblyNumber)
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "PHASE":
					if (header.phase)
					{
						// Any comma becomes a point, so a value such as "12,5" is written as
						// "12.5" in a number cell.
						writer.WriteCell(values[valueIndex].ToString().Replace(",", "."), new CellStyle[] { CellStyle.Number, CellStyle.Border });
					}
					break;
				case "PROFILE":
					if (header.profile)
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "MATERIAL":
					if (header.material)
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "LENGTH":
					if (header.length)
					{
						// The value is rounded and unit-converted by the parser first; only then
						// are commas replaced.
						writer.WriteCell(parser.FormatRoundedValue(header.lengthUnit, values[valueIndex], header.lengthDec).ToString().Replace(",", "."), new CellStyle[] { CellStyle.Number, CellStyle.Border });
					}
					break;
				case "WEIGHT":
					if (header.weight)
					{
						writer.WriteCell(parser.FormatRoundedValue(header.weightUnit, values[valueIndex], header.weightDec).ToString().Replace(",", "."), new CellStyle[] { CellStyle.Number, CellStyle.Border });
					}
					break;
				case "VOLUME":
					if (header.volume)
					{
						writer.WriteCell(parser.FormatRoundedValue(header.volumeUnit, values[valueIndex], header.volumeDec).ToString().Replace(",", "."), new CellStyle[] { CellStyle.Number, CellStyle.Border });
					}
					break;
				case "AREA":
					if (header.area)
					{
						writer.WriteCell(parser.FormatRoundedValue(header.areaUnit, values[valueIndex], header.areaDec).ToString().Replace(",", "."), new CellStyle[] { CellStyle.Number, CellStyle.Border });
					}
					break;
				case "NAME":
					if (header.name)
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "FINISH":
					if (header.finish)
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				case "CLASS":
					if (header.classNumber)
					{
						writer.WriteCell(values[valueIndex].ToString().Replace(",", "."), new CellStyle[] { CellStyle.Number, CellStyle.Border });
					}
					break;
				case "REFERENCE_LINE":
					if (header.referenceLine)
					{
						writer.WriteCell(string.Empty, new CellStyle[] { CellStyle.Border });
						// This column writes an empty cell but skips three extra values, so it
						// spans four slots in values.
						valueIndex += 3;
					}
					break;
				case "GEOMETRY_LOCAL":
					if (header.geometryLocal)
					{
						writer.WriteCell(string.Empty, new CellStyle[] { CellStyle.Border });
						// Skips two extra values, so this column spans three slots in values.
						valueIndex += 2;
					}
					break;
				case "GEOMETRY_GLOBAL":
					if (header.geometryGlobal)
					{
						writer.WriteCell(string.Empty, new CellStyle[] { CellStyle.Border });
						// Skips three extra values, so this column spans four slots in values.
						valueIndex += 3;
					}
					break;
				case "BOLTS_CHANGED":
					if (header.boltsChanged)
					{
						writer.WriteCell(string.Empty, new CellStyle[] { CellStyle.Border });
						// Writes an empty cell and uses no slot in values.
						valueIndex--;
					}
					break;
				case "PART_COUNT":
					// Check if we should write the value to worksheet
					if (header.partCount)
					{
						// partCount comes from the caller, and the column uses no slot in values.
						writer.WriteCell(partCount.ToString(), new CellStyle[] { CellStyle.Number, CellStyle.Border });
						valueIndex--;
					}
					break;
				default:
					if ((header.uda && columns[j].ToUpper().StartsWith("USERDEFINEDATTRIBUTE")) || (header.template && columns[j].StartsWith("reportProperty")))
					{
						writer.WriteCell(values[valueIndex], new CellStyle[] { CellStyle.Text, CellStyle.Border });
					}
					break;
				}
				valueIndex++;
			}
			writer.NextRow();
		}

		/// <summary>
		/// Counts the ids found neither in any inner list of data.TripleGroups[index] nor in
		/// data.MainIds. Example: groups [[1,2],[3]], MainIds [5] and ids [1,4,5,6] give 2,
		/// counting 4 and 6. The sort changes the caller's list but not the count.
		/// </summary>
		private int CountUnusedIndices(List<int> ids, ReportData data, int index)
		{
			List<int> list = new List<int>();
			List<List<int>> list2 = data.TripleGroups[index];
			// Flattens the nested id lists into one list, so each id needs only one Contains check
			// below.
			foreach (List<int> collection in list2)
			{
				list.AddRange(collection);
			}
			ids.Sort();
			int num = 0;
			for (int j = 0; j < ids.Count; j++)
			{
				if (!list.Contains(ids[j]) && !data.MainIds.Contains(ids[j]))
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Appends each distinct ADATE value in ascending order to dateId, and needs an open
		/// connection. LoadReportData indexes this list by the list boxes' selected indices. Any
		/// exception stops the reading and leaves only the dates read so far.
		/// </summary>
		public void GetDateListFromDatabase(ref List<int> dateId)
		{
			SQLiteCommand sqliteCommand = new SQLiteCommand();
			sqliteCommand.Connection = this.dbConnection;
			sqliteCommand.CommandText = "SELECT DISTINCT ADATE FROM PARTS ORDER BY ADATE ASC";
			try
			{
				SQLiteDataReader sqliteDataReader = sqliteCommand.ExecuteReader();
				while (sqliteDataReader.Read())
				{
					List<int> list = dateId;
					int date = sqliteDataReader.GetInt32(0);
					list.Add(date);
				}
				sqliteDataReader.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs as the body of background work and returns false when cancelled, true when
		/// complete. The stages run in a fixed order because each one receives the date list from
		/// the first step and adds to the shared group and title lists. On every cancellation
		/// return the connection is closed and no form field is changed.
		/// </summary>
		private bool RunBackgroundLoad(DoWorkEventArgs doWorkEventArgs)
		{
			this.dbConnection.Open();
			List<int> list = new List<int>();
			this.GetDateListFromDatabase(ref list);
			if (this.CheckCancellation(doWorkEventArgs))
			{
				this.dbConnection.Close();
				return false;
			}
			// Each stage first puts a localized status text into the status label.
			this.SetControlText(this.statusLabel2, this.csLocalization.GetText("FILL_DATAGRIDVIEW"));
			List<RevisionGroup> list2 = new List<RevisionGroup>();
			List<string> list3 = new List<string>();
			this.LoadReportData(list, ref list2, ref list3);
			if (this.CheckCancellation(doWorkEventArgs))
			{
				this.dbConnection.Close();
				return false;
			}
			this.SetControlText(this.statusLabel2, this.csLocalization.GetText("FILL_DATEVIEW"));
			List<int> list4 = new List<int>();
			List<int> list5 = new List<int>();
			List<int> list6 = new List<int>();
			List<int> list7 = new List<int>();
			// The assembly stage fills list4, list5 and list6, which become PositionIds,
			// PartCounts and LineCounts below.
			this.LoadAssemblyData(list, ref list4, ref list5, ref list6, ref list2, ref list3, ref list7);
			if (this.CheckCancellation(doWorkEventArgs))
			{
				this.dbConnection.Close();
				return false;
			}
			this.SetControlText(this.statusLabel2, this.csLocalization.GetText("FILL_CHECKSUMVIEW"));
			List<int> list8 = new List<int>();
			this.LoadRevisionData(list, ref list8, ref list2, ref list3);
			if (this.CheckCancellation(doWorkEventArgs))
			{
				this.dbConnection.Close();
				return false;
			}
			this.SetControlText(this.statusLabel2, this.csLocalization.GetText("FILL_PROBLEMSVIEW"));
			List<int> list9 = new List<int>();
			this.ExecuteRevisionQueries(list, ref list9, ref list2, ref list3);
			if (this.CheckCancellation(doWorkEventArgs))
			{
				this.dbConnection.Close();
				return false;
			}
			this.LoadSubItems(list, ref list2, ref list3);
			if (this.CheckCancellation(doWorkEventArgs))
			{
				this.dbConnection.Close();
				return false;
			}
			this.dbConnection.Close();
			// All results are stored together at the end, so the form fields keep their earlier
			// values until every stage has finished.
			this.PartGroups = list2;
			this.groupNames = list3;
			this.PositionIds = list4;
			this.PartCounts = list5;
			this.LineCounts = list6;
			this.AssemblyIds = list8;
			this.SelectedIds = list9;
			return true;
		}

		/// <summary>
		/// Groups part ids by title from three queries built from the selected column names and the
		/// two selected dates. The titles list is parallel to groups: a new title is appended to
		/// both lists at once, so titles[i] names groups[i]. Each result set is read only when its
		/// checkbox is checked, and an exception ends the loading silently.
		/// </summary>
		private void LoadReportData(List<int> dateIds, ref List<RevisionGroup> groups, ref List<string> titles)
		{
			new RevisionReportParser(this);
			string empty = string.Empty;
			string columns = string.Empty;
			string prefixedColumns = string.Empty;
			// Each selected name is added to three column lists; for example, names A and B make
			// empty hold p1."A",p1."B", with a trailing comma.
			foreach (string text in this.selectedNames)
			{
				this.ExecuteQueryLogged(StringTable.Decode(1266), text);
				empty += string.Format("p1.\"{0}\",", text);
				columns = columns + StringTable.Decode(1166) + text + StringTable.Decode(1172);
				prefixedColumns = prefixedColumns + StringTable.Decode(40299) + text + StringTable.Decode(1172);
			}
			string text3 = string.Empty;
			// An extra decoded clause is added to the first query only when the right list box's
			// selected index is greater than the left's.
			if (this.GetListBoxSelectedIndex(this.rightListBox) > this.GetListBoxSelectedIndex(this.leftListBox))
			{
				text3 = StringTable.Decode(1079);
			}
			SQLiteCommand sqliteCommand = new SQLiteCommand();
			sqliteCommand.Connection = this.dbConnection;
			sqliteCommand.CommandText = StringTable.Decode(40305) + columns + StringTable.Decode(40241) + prefixedColumns + StringTable.Decode(40419) + dateIds[this.GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(1732) + dateIds[this.GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(40517) + empty + StringTable.Decode(15455) + text3;
			SQLiteCommand sqliteCommand2 = new SQLiteCommand();
			sqliteCommand2.Connection = this.dbConnection;
			// The second and third commands use the same text pieces and differ only in which
			// selected date comes first, so they run the same query in both directions.
			sqliteCommand2.CommandText = StringTable.Decode(40798) + columns + StringTable.Decode(15503) + dateIds[this.GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(15539) + dateIds[this.GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(15824);
			SQLiteCommand sqliteCommand3 = new SQLiteCommand();
			sqliteCommand3.Connection = this.dbConnection;
			sqliteCommand3.CommandText = StringTable.Decode(40798) + columns + StringTable.Decode(15503) + dateIds[this.GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(15539) + dateIds[this.GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(15824);
			try
			{
				SQLiteDataReader sqliteDataReader = sqliteCommand.ExecuteReader();
				if (this.changedCheckBox.Checked)
				{
					while (sqliteDataReader.Read())
					{
						TextFilter9 changedFilter = new TextFilter9();
						// Row layout: id, title, group id, then one column per selected name,
						// followed by a second id, a line text and a second group id. With two
						// selected names these last three are columns 5, 6 and 7. A group id of -1
						// is never stored.
						int num2 = int.Parse(sqliteDataReader[0].ToString());
						changedFilter.Value = sqliteDataReader[1].ToString();
						int num3 = int.Parse(sqliteDataReader[2].ToString());
						int num4 = int.Parse(sqliteDataReader[3 + this.selectedNames.Count].ToString());
						changedFilter.AlternateValue = sqliteDataReader[4 + this.selectedNames.Count].ToString();
						int num5 = int.Parse(sqliteDataReader[5 + this.selectedNames.Count].ToString());
						// The registry keeps each changed id only once across all rows.
						if (!PartIdRegistry.ChangedIds.Contains(num2))
						{
							PartIdRegistry.ChangedIds.Add(num2);
						}
						if (titles.Contains(changedFilter.Value))
						{
							int num6 = titles.FindIndex(changedFilter.Matches);
							// The group is written back after it is updated, so the change stays
							// in the list even if RevisionGroup is a value type.
							RevisionGroup group = groups[num6];
							if (!group.SectionIds.Contains(num2))
							{
								group.SectionIds.Add(num2);
							}
							if (num3 != -1)
							{
								group.GroupIds.Add(num3);
							}
							// LineTexts and NestedGroups are parallel: the position of a line text
							// selects its id list, which holds each second id once. GroupIds has
							// no duplicate check.
							if (group.LineTexts.Contains(changedFilter.AlternateValue))
							{
								int num7 = group.LineTexts.FindIndex(changedFilter.MatchesAlternate);
								List<int> list = group.NestedGroups[num7];
								if (!list.Contains(num4))
								{
									list.Add(num4);
								}
								if (num5 != -1)
								{
									group.GroupIds.Add(num5);
								}
								group.NestedGroups[num7] = list;
							}
							else
							{
								group.LineTexts.Add(changedFilter.AlternateValue);
								List<int> list2 = new List<int>();
								list2.Add(num4);
								group.NestedGroups.Add(list2);
								if (num5 != -1)
								{
									group.GroupIds.Add(num5);
								}
							}
							groups[num6] = group;
						}
						else
						{
							RevisionGroup group2 = new RevisionGroup();
							group2.Title = changedFilter.Value;
							titles.Add(changedFilter.Value);
							group2.SectionIds.Add(num2);
							if (num3 != -1)
							{
								group2.GroupIds.Add(num3);
							}
							group2.LineTexts.Add(changedFilter.AlternateValue);
							List<int> list3 = new List<int>();
							list3.Add(num4);
							group2.NestedGroups.Add(list3);
							if (num5 != -1)
							{
								group2.GroupIds.Add(num5);
							}
							groups.Add(group2);
						}
					}
				}
				sqliteDataReader.Close();
				sqliteDataReader = sqliteCommand2.ExecuteReader();
				if (this.newCheckBox.Checked)
				{
					while (sqliteDataReader.Read())
					{
						// New-part rows use only id, title and group id. Ids go once each into
						// SummaryIds, and group ids other than -1 go into TotalIds.
						TextFilter10 newFilter = new TextFilter10();
						int num8 = int.Parse(sqliteDataReader[0].ToString());
						newFilter.Value = sqliteDataReader[1].ToString();
						int num9 = int.Parse(sqliteDataReader[2].ToString());
						if (!PartIdRegistry.NewIds.Contains(num8))
						{
							PartIdRegistry.NewIds.Add(num8);
						}
						if (titles.Contains(newFilter.Value))
						{
							int num10 = titles.FindIndex(newFilter.Matches);
							RevisionGroup group3 = groups[num10];
							if (!group3.SummaryIds.Contains(num8))
							{
								group3.SummaryIds.Add(num8);
							}
							if (num9 != -1)
							{
								group3.TotalIds.Add(num9);
							}
							groups[num10] = group3;
						}
						else
						{
							RevisionGroup group4 = new RevisionGroup();
							group4.Title = newFilter.Value;
							titles.Add(newFilter.Value);
							group4.SummaryIds.Add(num8);
							if (num9 != -1)
							{
								group4.TotalIds.Add(num9);
							}
							groups.Add(group4);
						}
					}
				}
				sqliteDataReader.Close();
				sqliteDataReader = sqliteCommand3.ExecuteReader();
				if (this.deletedCheckBox.Checked)
				{
					while (sqliteDataReader.Read())
					{
						// Deleted-part rows have the same layout. Ids go once each into RowIds,
						// and group ids other than -1 go into ColumnIds.
						TextFilter11 deletedFilter = new TextFilter11();
						int num11 = int.Parse(sqliteDataReader[0].ToString());
						deletedFilter.Value = sqliteDataReader[1].ToString();
						int num12 = int.Parse(sqliteDataReader[2].ToString());
						if (!PartIdRegistry.DeletedIds.Contains(num11))
						{
							PartIdRegistry.DeletedIds.Add(num11);
						}
						if (titles.Contains(deletedFilter.Value))
						{
							int num13 = titles.FindIndex(deletedFilter.Matches);
							RevisionGroup group5 = groups[num13];
							if (!group5.RowIds.Contains(num11))
							{
								group5.RowIds.Add(num11);
							}
							if (num12 != -1)
							{
								group5.ColumnIds.Add(num12);
							}
							groups[num13] = group5;
						}
						else
						{
							RevisionGroup group6 = new RevisionGroup();
							group6.Title = deletedFilter.Value;
							titles.Add(deletedFilter.Value);
							group6.RowIds.Add(num11);
							if (num12 != -1)
							{
								group6.ColumnIds.Add(num12);
							}
							groups.Add(group6);
						}
					}
				}
				sqliteDataReader.Close();
			}
			catch
			{
			}
		}
	}
}
