/*
 * Builds a revision-comparison report for assembly groups from the SQLite database, as
 * separator-joined text lines and as an ExcelSheetWriter workbook. The rows are fetched for one
 * mark and for the dates picked in the two list boxes. Every method walks the same ordered column
 * list and emits a field only when the matching AssemblyHeader flag is set. GenerateReport2 opens
 * the connection, writes the sheet's title block and headings, then passes each group in
 * PartGroups to the row writers before saving. LoadRowsFromDatabase appends new entries to
 * ReportRows and ExportedRows, and BuildLabelLine amends whatever entry is last in ReportRows, so
 * that list must not be empty when it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using pelnovel;
using Microsoft.CSharp;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;

namespace GarbeTia
{
	public partial class MainForm : Tekla.Structures.Dialog.ApplicationFormBase
	{
		/// <summary>
		/// Adds a group's summary ids to the last ReportRows entry and writes one text line for
		/// them, doing nothing when SummaryIds is empty. In that line the id column holds the
		/// sorted ids joined by a separator, the assembly-count column holds SummaryIds.Count, and
		/// every other enabled column gets an empty field made of just the separator.
		/// </summary>
		private void BuildLabelLine(ref System.IO.StreamWriter writer, AssemblyHeader header, List<string> columns, MainForm.RevisionGroup group, string mark, List<int> dates, ref List<int> values, ref int totalCount)
		{
			int count = group.SummaryIds.Count;
			int num = 0;
			if (count > num)
			{
				// The entry is read from the end of ReportRows, so an empty list throws here; it
				// is written back by index after the loop.
				ReportItem reportItem = ReportRows[ReportRows.Count - 1];
				string line = string.Empty;
				// Sorting in place puts both the tj list and the joined id text in ascending
				// order, and the group's own list stays sorted afterwards.
				group.SummaryIds.Sort();
				reportItem.tj.AddRange(group.SummaryIds);
				// Each branch tests one column name and appends a separator-terminated field only
				// when its header flag is on; a column name matching no branch adds nothing.
				for (int j = 0; j < columns.Count; j++)
				{
					string text = columns[j];
					if (text == StringTable.Decode(18914))
					{
						if (header.id)
						{
							string ids = string.Empty;
							// Joins the ids with no trailing separator: ids 3, 7 and 12 give 3,
							// separator, 7, separator, 12.
							for (int k = 0; k < group.SummaryIds.Count; k++)
							{
								ids += group.SummaryIds[k];
								if (k != group.SummaryIds.Count - 1)
								{
									ids += StringTable.Decode(20156);
								}
							}
							line = line + ids + StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(18925))
					{
						if (header.newOrigin)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19465))
					{
						if (header.name)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(45212))
					{
						if (header.posNumber)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19487))
					{
						if (header.prefix)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19494))
					{
						if (header.startNumber)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19499))
					{
						if (header.moved)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19514))
					{
						if (header.changed)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19663))
					{
						if (header.weldChanged)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(19676))
					{
						if (header.boltChanged)
						{
							line += StringTable.Decode(5256);
						}
					}
					else if (text == StringTable.Decode(45223))
					{
						// Writes the number of summary ids and adds the same number to totalCount,
						// which accumulates across calls because it is passed by ref.
						if (header.assemblyCount)
						{
							line = line + group.SummaryIds.Count + StringTable.Decode(5256);
							totalCount += group.SummaryIds.Count;
						}
					}
					else if (text == StringTable.Decode(18847) || text == StringTable.Decode(18854) || text == StringTable.Decode(18861) || text == StringTable.Decode(18838))
					{
						// These four columns are written as empty fields whatever the header flags
						// say.
						line += StringTable.Decode(5256);
					}
					else if ((header.uda && columns[j].ToUpper().StartsWith(StringTable.Decode(19091))) || (header.template && columns[j].StartsWith(StringTable.Decode(19104))))
					{
						// UDA columns are matched case-insensitively by upper-casing the name,
						// template columns case-sensitively; each also needs its header flag.
						line += StringTable.Decode(5256);
					}
				}
				// Stores the entry back at the last position, which is what keeps the added ids if
				// ReportItem is a value type, since the local would then be a copy.
				ReportRows[ReportRows.Count - 1] = reportItem;
				// With a null writer ReportRows is still updated but no text is written.
				if (writer != null)
				{
					writer.WriteLine(line);
				}
			}
		}
		/// <summary>
		/// Queries the database for one group and turns the result into a text line and two new
		/// ReportItem entries, one appended to ExportedRows and one to ReportRows. The id used in
		/// the query, and stored in currentId, is the first of HiddenIds, else of SummaryIds, else
		/// of RowIds; with none of these the query has no id and currentId keeps its value. Results
		/// are read back by position, so the column order of the SQL result must match the order in
		/// which enabled columns consume values below.
		/// </summary>
		private void LoadRowsFromDatabase(ref System.IO.StreamWriter writer, AssemblyHeader header, List<string> columns, MainForm.RevisionGroup group, string mark, List<int> dates, ref List<string> values, ref int currentId, int boltCount)
		{
			SQLiteCommand sQLiteCommand = new SQLiteCommand();
			sQLiteCommand.Connection = this.dbConnection;
			int count = group.HiddenIds.Count;
			int num = 0;
			if (count > num)
			{
				// HiddenIds pair with the date selected in the right list box, SummaryIds with the
				// left one, and RowIds again with the right one.
				sQLiteCommand.CommandText = StringTable.Decode(45332) + mark + StringTable.Decode(45537) + dates[this.GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(10496) + group.HiddenIds[0];
				currentId = group.HiddenIds[0];
			}
			else if (group.SummaryIds.Count > 0)
			{
				sQLiteCommand.CommandText = StringTable.Decode(45332) + mark + StringTable.Decode(45537) + dates[this.GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(10496) + group.SummaryIds[0];
				currentId = group.SummaryIds[0];
			}
			else if (group.RowIds.Count > 0)
			{
				sQLiteCommand.CommandText = StringTable.Decode(45332) + mark + StringTable.Decode(45537) + dates[this.GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(10496) + group.RowIds[0];
				currentId = group.RowIds[0];
			}
			else
			{
				sQLiteCommand.CommandText = StringTable.Decode(45332) + mark + StringTable.Decode(45537) + dates[this.GetListBoxSelectedIndex(this.rightListBox)].ToString();
			}
			// Every field of every returned row is appended to values in order; a failed query is
			// only shown in a message box and execution goes on with whatever values holds.
			try
			{
				SQLiteDataReader sQLiteDataReader = sQLiteCommand.ExecuteReader();
				while (sQLiteDataReader.Read())
				{
					for (int j = 0; j < sQLiteDataReader.FieldCount; j++)
					{
						values.Add(sQLiteDataReader[j].ToString());
					}
				}
				sQLiteDataReader.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			// Reading starts at index 0, so values must hold only this query's output; if it is
			// empty, the read below throws ArgumentOutOfRangeException, which this method does not
			// catch.
			ReportItem exportedRow = new ReportItem();
			ReportItem reportRow = new ReportItem();
			int index = 0;
			string line = string.Empty;
			// The line opens with three fixed fields: the first query value, the number of hidden
			// ids and the bolt count passed in. Only the first of these also goes into ti.
			line = line + values[index] + StringTable.Decode(5256);
			line = line + group.HiddenIds.Count + StringTable.Decode(5256);
			line = line + boltCount + StringTable.Decode(5256);
			exportedRow.ti.Add(values[index]);
			reportRow.ti.Add(values[index]);
			index++;
			// index moves only when a value is consumed. Name, prefix, start number, the four
			// fixed columns and UDA or template columns each take the next value; the id column
			// and the four change-flag columns take none.
			for (int k = 0; k < columns.Count; k++)
			{
				string text = columns[k];
				if (text == StringTable.Decode(18914))
				{
					if (header.id)
					{
						string ids = string.Empty;
						// Sorted in place, so the group's HiddenIds stays sorted for later
						// callers.
						group.HiddenIds.Sort();
						for (int l = 0; l < group.HiddenIds.Count; l++)
						{
							ids += group.HiddenIds[l];
							if (l != group.HiddenIds.Count - 1)
							{
								ids += StringTable.Decode(29524);
							}
						}
						line = line + ids + StringTable.Decode(5256);
					}
				}
				else if (text == StringTable.Decode(19465))
				{
					if (header.name)
					{
						line = line + values[index] + StringTable.Decode(5256);
						exportedRow.ti.Add(values[index]);
						reportRow.ti.Add(values[index]);
						index++;
					}
				}
				else if (text == StringTable.Decode(19487))
				{
					if (header.prefix)
					{
						line = line + values[index] + StringTable.Decode(5256);
						exportedRow.ti.Add(values[index]);
						reportRow.ti.Add(values[index]);
						index++;
					}
				}
				else if (text == StringTable.Decode(19494))
				{
					if (header.startNumber)
					{
						line = line + values[index] + StringTable.Decode(5256);
						exportedRow.ti.Add(values[index]);
						reportRow.ti.Add(values[index]);
						index++;
					}
				}
				else if (text == StringTable.Decode(19499))
				{
					// Change-flag columns get an empty text field and an empty ti entry, keeping
					// ti in step with the enabled columns.
					if (header.moved)
					{
						line += StringTable.Decode(5256);
						exportedRow.ti.Add(string.Empty);
						reportRow.ti.Add(string.Empty);
					}
				}
				else if (text == StringTable.Decode(19514))
				{
					if (header.changed)
					{
						line += StringTable.Decode(5256);
						exportedRow.ti.Add(string.Empty);
						reportRow.ti.Add(string.Empty);
					}
				}
				else if (text == StringTable.Decode(19663))
				{
					if (header.weldChanged)
					{
						line += StringTable.Decode(5256);
						exportedRow.ti.Add(string.Empty);
						reportRow.ti.Add(string.Empty);
					}
				}
				else if (text == StringTable.Decode(19676))
				{
					if (header.boltChanged)
					{
						line += StringTable.Decode(5256);
						exportedRow.ti.Add(string.Empty);
						reportRow.ti.Add(string.Empty);
					}
				}
				else if (text == StringTable.Decode(18847) || text == StringTable.Decode(18854) || text == StringTable.Decode(18861) || text == StringTable.Decode(18838))
				{
					// For these four columns the query value goes into ti, but the text line gets
					// only an empty field.
					line += StringTable.Decode(5256);
					exportedRow.ti.Add(values[index]);
					reportRow.ti.Add(values[index]);
					index++;
				}
				else if ((header.uda && columns[k].ToUpper().StartsWith(StringTable.Decode(19091))) || (header.template && columns[k].StartsWith(StringTable.Decode(19104))))
				{
					line = line + values[index] + StringTable.Decode(5256);
					exportedRow.ti.Add(values[index]);
					reportRow.ti.Add(values[index]);
					index++;
				}
			}
			if (writer != null)
			{
				writer.WriteLine(line);
			}
			// The two lists receive separate ReportItem instances with the same ti contents.
			this.ExportedRows.Add(exportedRow);
			this.ReportRows.Add(reportRow);
		}
		/// <summary>
		/// Writes the column heading row. It skips one column and starts a new row, then writes a
		/// bordered bold cell with the localized caption of each enabled column, and a final
		/// NextRow leaves the writer at the first data row. Most captions use WriteHighlightedCell,
		/// while the new-origin, position-number and assembly-count headings use plain WriteCell.
		/// The position-number heading shows statusText instead of a fixed caption. The four fixed
		/// columns are written with no header flag check.
		/// </summary>
		private void AppendFormattedItems(ref ExcelSheetWriter writer, AssemblyHeader header, List<string> columns, string statusText)
		{
			writer.NextColumn();
			writer.NextRow();
			for (int i = 0; i < columns.Count; i++)
			{
				string current = columns[i];
				if (current == StringTable.Decode(18914))
				{
					if (header.id)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5691)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(18925))
				{
					if (header.newOrigin)
					{
						writer.WriteCell(this.csLocalization.GetText(StringTable.Decode(39995)), new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19465))
				{
					if (header.name)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5700)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(45212))
				{
					if (header.posNumber)
					{
						writer.WriteCell(this.csLocalization.GetText(statusText), new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19487))
				{
					if (header.prefix)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5714)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19494))
				{
					if (header.startNumber)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5734)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19499))
				{
					if (header.moved)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(19681)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19514))
				{
					if (header.changed)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(19086)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19663))
				{
					if (header.weldChanged)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5662)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(19676))
				{
					if (header.boltChanged)
					{
						writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(45185)), true, new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(45223))
				{
					if (header.assemblyCount)
					{
						writer.WriteCell(this.csLocalization.GetText(StringTable.Decode(40151)), new ExcelSheetWriter.CellStyle[]
						{
							ExcelSheetWriter.CellStyle.Border,
							ExcelSheetWriter.CellStyle.Bold
						});
					}
				}
				else if (current == StringTable.Decode(18847))
				{
					writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(4079)), true, new ExcelSheetWriter.CellStyle[]
					{
						ExcelSheetWriter.CellStyle.Border,
						ExcelSheetWriter.CellStyle.Bold
					});
				}
				else if (current == StringTable.Decode(18854))
				{
					writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5782)), true, new ExcelSheetWriter.CellStyle[]
					{
						ExcelSheetWriter.CellStyle.Border,
						ExcelSheetWriter.CellStyle.Bold
					});
				}
				else if (current == StringTable.Decode(18861))
				{
					writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(5786)), true, new ExcelSheetWriter.CellStyle[]
					{
						ExcelSheetWriter.CellStyle.Border,
						ExcelSheetWriter.CellStyle.Bold
					});
				}
				else if (current == StringTable.Decode(18838))
				{
					writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(3973)), true, new ExcelSheetWriter.CellStyle[]
					{
						ExcelSheetWriter.CellStyle.Border,
						ExcelSheetWriter.CellStyle.Bold
					});
				}
				else if (header.uda && columns[i].ToUpper().StartsWith(StringTable.Decode(19091)))
				{
					// The UDA heading drops the first four characters of the column name and puts
					// a localized label and a separator before the rest.
					string text = columns[i].Substring(4, columns[i].Length - 4);
					writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + text, true, new ExcelSheetWriter.CellStyle[]
					{
						ExcelSheetWriter.CellStyle.Border,
						ExcelSheetWriter.CellStyle.Bold
					});
				}
				else if (header.template && columns[i].StartsWith(StringTable.Decode(19104)))
				{
					// Template headings work the same way but drop the first nine characters.
					string text2 = columns[i].Substring(9, columns[i].Length - 9);
					writer.WriteHighlightedCell(this.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + text2, true, new ExcelSheetWriter.CellStyle[]
					{
						ExcelSheetWriter.CellStyle.Border,
						ExcelSheetWriter.CellStyle.Bold
					});
				}
			}
			writer.NextRow();
		}
		/// <summary>
		/// Runs GenerateReport with opening suppressed. Only when autoOpen is true does it then
		/// build an Excel workbook at the same path and, if the check box allows, open it.
		/// </summary>
		private void GenerateReport2(string saveFilePathAndName, string ctlTyp, bool autoOpen, List<string> xmlCtrlList)
		{
			// The check box is cleared around the GenerateReport call and restored afterwards, so
			// that call never opens its output, whatever the user chose.
			bool @checked = this.OpenReportCheckBox.Checked;
			this.SetCheckBoxChecked(this.OpenReportCheckBox, false);
			this.GenerateReport(saveFilePathAndName, ctlTyp, false, xmlCtrlList);
			this.SetCheckBoxChecked(this.OpenReportCheckBox, @checked);
			// With autoOpen false the method ends here; the workbook below is built only when
			// autoOpen is true.
			if (!autoOpen)
			{
				return;
			}
			// Any exception the inner handlers miss ends up in the outer catch, which only closes
			// the connection and shows no message. One example is a list-box item with fewer than
			// two space-separated tokens.
			try
			{
				this.dbConnection.Open();
				List<string> list = new List<string>();
				// h is filled from the XML control list, and list receives the ordered column
				// names that every row writer walks.
				AssemblyHeader h = new AssemblyHeader(ref list);
				RevisionReportParser parser = new RevisionReportParser(this);
				parser.ParseAssemblyHeader(ref h, ref list, xmlCtrlList);
				this.reportSections = new ArrayList();
				ExcelSheetWriter sheetWriter = new ExcelSheetWriter();
				sheetWriter.Workbook.Author = StringTable.Decode(20100);
				sheetWriter.Workbook.Title = StringTable.Decode(20100);
				sheetWriter.Worksheet.Name = this.csLocalization.GetText(StringTable.Decode(18975));
				// Title block: two blank rows, then a label and, six columns to the right, the
				// date without time. The next row holds the model name and, five columns further,
				// the current time in a second format.
				sheetWriter.NextRow();
				sheetWriter.NextRow();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19700)), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19295)), new ExcelSheetWriter.CellStyle[0]);
				DateTime now = DateTime.Now;
				// Truncating to Date drops the time part before the first format is applied.
				now = now.Date;
				sheetWriter.WriteCell(now.ToString(StringTable.Decode(19297)), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextRow();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19316)) + StringTable.Decode(19592), new ExcelSheetWriter.CellStyle[0]);
				// Only the model name up to its first '.' is written, so "Model.db1" becomes
				// "Model".
				sheetWriter.WriteCell(this.model.GetInfo().ModelName.Split(new char[]
				{
					'.'
				})[0], new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.NextColumn();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19201)), new ExcelSheetWriter.CellStyle[0]);
				now = DateTime.Now;
				sheetWriter.WriteCell(now.ToString(StringTable.Decode(19211)), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextRow();
				// Each selected list-box item is split on spaces, and its first two tokens are
				// written as two cells: the right box fills the first line and the left box the
				// second.
				string[] array = this.GetListBoxSelectedItem(this.rightListBox).ToString().Split(new char[]
				{
					' '
				});
				string[] array2 = this.GetListBoxSelectedItem(this.leftListBox).ToString().Split(new char[]
				{
					' '
				});
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19228)) + StringTable.Decode(19592), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextRow();
				sheetWriter.NextRow();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19241)) + StringTable.Decode(19592), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextRow();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19418)), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextColumn();
				sheetWriter.WriteCell(array[0].ToString(), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.WriteCell(array[1].ToString(), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextRow();
				sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19432)), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextColumn();
				sheetWriter.WriteCell(array2[0].ToString(), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.WriteCell(array2[1].ToString(), new ExcelSheetWriter.CellStyle[0]);
				sheetWriter.NextRow();
				sheetWriter.NextRow();
				List<int> list5 = new List<int>();
				// Positions in list5 match the list-box indexes used to pick the query dates.
				this.GetDateListFromDatabase(ref list5);
				string empty = string.Empty;
				// empty is filled by AppendHeaderLines and then passed to the row writers as the
				// mark.
				this.AppendHeaderLines(h, list, ref empty);
				int num = 0;
				// GetGroupStatusText sets num, the first group index to print, and returns the
				// text used as the position-number heading.
				string text = this.GetGroupStatusText(this.PartGroups, ref num);
				this.AppendFormattedItems(ref sheetWriter, h, list, text);
				try
				{
					List<int> list6 = new List<int>();
					// Groups before num are skipped.
					for (int i = num; i < this.PartGroups.Count; i++)
					{
						MainForm.RevisionGroup group = this.PartGroups[i];
						int num2 = this.CountMatchingBolts(group);
						List<string> list7 = new List<string>();
						int num3 = 0;
						// Every printed group after the first gets a bold section label. One label
						// is used when the group has no line texts and no section ids but has
						// summary ids, another when it has none of these, and a third when it has
						// line texts or section ids.
						if (i > num)
						{
							if (group.LineTexts.Count == 0 && group.SectionIds.Count == 0)
							{
								if (group.SummaryIds.Count > 0)
								{
									sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19783)), new ExcelSheetWriter.CellStyle[]
									{
										ExcelSheetWriter.CellStyle.Bold
									});
									sheetWriter.NextRow();
								}
								else
								{
									sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19824)), new ExcelSheetWriter.CellStyle[]
									{
										ExcelSheetWriter.CellStyle.Bold
									});
									sheetWriter.NextRow();
								}
							}
							else
							{
								sheetWriter.WriteCell(this.csLocalization.GetText(StringTable.Decode(19605)), new ExcelSheetWriter.CellStyle[]
								{
									ExcelSheetWriter.CellStyle.Bold
								});
								sheetWriter.NextRow();
							}
						}
						this.AppendReportRows(ref sheetWriter, h, list, group, empty, list5, ref list7, ref num3, num2, parser);
						// list8 is a copy of HiddenIds, and num4 is a running counter; both are
						// shared by the grouped, part and assembly writers for this group.
						List<int> list8 = new List<int>(group.HiddenIds);
						int num4 = 0;
						for (int j = 0; j < group.LineTexts.Count; j++)
						{
							// NestedGroups is indexed in step with LineTexts, so it needs at least
							// as many entries.
							List<int> l = group.NestedGroups[j];
							MainForm.ItemSelection selection = new MainForm.ItemSelection();
							this.ClassifyIds(l, ref selection);
							this.WriteGroupedRows(ref sheetWriter, h, list, group, empty, list5, ref list8, ref num4, selection, parser);
							list6.AddRange(l);
						}
						// list6 is declared outside the group loop, so ids collected for this
						// group or any earlier one are all removed from this group's SectionIds.
						foreach (int current in list6)
						{
							group.SectionIds.Remove(current);
						}
						// Section ids not covered by any nested group are written as one extra
						// grouped block.
						if (group.SectionIds.Count > 0)
						{
							MainForm.ItemSelection selection2 = new MainForm.ItemSelection();
							this.ClassifyIds(group.SectionIds, ref selection2);
							this.WriteGroupedRows(ref sheetWriter, h, list, group, empty, list5, ref list8, ref num4, selection2, parser);
						}
						this.WritePartColumns(ref sheetWriter, h, list, group, empty, list5, ref list8, ref num4);
						this.WriteAssemblyColumns(ref sheetWriter, h, list, group, empty, list5, ref list8, ref num4);
						// A blank row separates consecutive groups.
						sheetWriter.NextRow();
					}
					// With export on, LoadDeletedParts gets a string built from the two selected
					// dates, right box first, together with the output path box text.
					if (this.exportCheckBox.Checked)
					{
						string str = StringTable.Decode(14228) + list5[this.GetListBoxSelectedIndex(this.rightListBox)].ToString() + StringTable.Decode(10247) + list5[this.GetListBoxSelectedIndex(this.leftListBox)].ToString() + StringTable.Decode(15824);
						this.LoadDeletedParts(str, this.outputPathBox.Text);
					}
				}
				catch (Exception ex)
				{
					// An exception while writing rows is shown, but the workbook is still saved
					// with whatever was written.
					MessageBox.Show(ex.ToString());
				}
				try
				{
					// A save failure is reported with a localized message; the connection is still
					// closed afterwards.
					sheetWriter.SaveWorkbook(saveFilePathAndName);
				}
				catch (Exception)
				{
					MessageBox.Show(this, this.csLocalization.GetText(StringTable.Decode(20104)), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				// autoOpen is always true here, so only the check box decides whether
				// Process.Start opens the saved file.
				if (this.OpenReportCheckBox.Checked & autoOpen)
				{
					Process.Start(saveFilePathAndName);
				}
				this.dbConnection.Close();
			}
			catch
			{
				this.dbConnection.Close();
			}
		}
	}
}
