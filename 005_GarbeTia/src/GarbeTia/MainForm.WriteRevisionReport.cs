/*
 * Builds a revision report that compares part data from two sessions. Text lines are always
 * collected, and a spreadsheet workbook is also written when createWorkbook is true.
 * RevisionReportParser fills a PartHeader and the ordered headers list from sourceLines, and these
 * drive three passes in turn. The first pass covers changed parts from pendingRows, where each
 * even entry is an old row and the next odd entry is its new row. The second covers newParts and
 * the third covers deletedParts, and each walks headers in order so spreadsheet columns follow
 * header order. All three passes advance one shared progress bar, and at the end the changed and
 * new text lines go into the reportSections field, while the workbook is saved to reportPath and
 * may be opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Diagnostics;
using Tekla.Structures;
using Tekla.Structures.Model;
using CellStyle = ExcelSheetWriter.CellStyle;

namespace GarbeTia
{	
	partial class MainForm
	{
		/// <summary>
		/// Reads the form's pendingRows, newParts, deletedParts, boltsIdParts and model, so these
		/// must be filled before the call. When createWorkbook is false, every spreadsheet call
		/// below is skipped, but the text lines, progress updates and reportSections are still
		/// produced.
		/// </summary>
		private void WriteRevisionReport(string reportPath,
			string reportName,
			bool createWorkbook,
			List<string> sourceLines)
		{
			List<string> headers = new List<string>();

			// header and headers are both passed by ref to ParsePartHeader, which fills them from
			// sourceLines. Everything after this point reads column order from headers, and the
			// column switches, units, decimals and flag positions from header.
			PartHeader header = new PartHeader(ref headers);

			RevisionReportParser parser = new RevisionReportParser(this);

			parser.ParsePartHeader(ref header, ref headers, sourceLines);

			// Replaced on every call, so after the method returns it holds only this run's three
			// entries, added at the end.
			reportSections = new ArrayList();

			// One text line per old/new pair whose ids match; pairs with different ids add nothing
			// here.
			List<string> changedRows = new List<string>();

			// One text line per new part; deleted parts produce spreadsheet rows only and get no
			// text line.
			List<string> newRows = new List<string>();

			// Shared text buffer, reset at the start of each part and filled with one value plus
			// separator per shown column.
			string row = string.Empty;

			List<int> boltPartIds = new List<int>();

			// A copy is taken so ids can be removed as they are used without touching
			// boltsIdParts. Once removed, an id cannot force the changed states on a later pair
			// that has the same id.
			boltPartIds.AddRange(boltsIdParts);

			// This holds the count that WriteHeaderFields returns for a section. When a workbook is
			// written, each section sets it again before its rows are written; without one it is
			// counted here the same way: the attribute columns, plus one for the changed-parts
			// section. Each part row uses it as the starting offset for its trailing attribute
			// values.
			int attributeColumns = headers.Count(h =>
				(header.uda && h.ToUpper().StartsWith(StringTable.Decode(19091)))
				||
				(header.template && h.StartsWith(StringTable.Decode(19104))));
			// Example: three attribute columns give 4 here. In the changed section, the first
			// attribute value is then read at row.Count - 4.
			int headerOffset = attributeColumns + 1;

			// Rounds the value through parser.FormatRoundedValue for the given unit and decimals,
			// then replaces one decoded text with another in the result. Spreadsheet cells and
			// text lines both use it, so the two outputs show numbers the same way.
			Func<string, string, int, string> formatValue = delegate(string unit, string value, int decimals)
			{
				return parser.FormatRoundedValue(unit, value, decimals).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786));
			};

			// A null writer means no workbook is made, and every spreadsheet call below is guarded
			// by a writer != null check.
			ExcelSheetWriter writer = null;

			if (createWorkbook)
			{
				writer = new ExcelSheetWriter();

				writer.Workbook.Author = StringTable.Decode(20100);

				writer.Workbook.Title = StringTable.Decode(20100);

				writer.Worksheet.Name = StringTable.Decode(19459);

				// The two empty rows come first, and the title cell is written on the third row.
				// The six NextColumn calls that follow set the gap between the title and the date
				// label on that same row.
				writer.NextRow();

				writer.NextRow();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19135)), new CellStyle[0]);

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19295)), new CellStyle[0]);

				// Only the date part of the current time is formatted here; the second line below
				// formats the full current time with another pattern.
				writer.WriteCell(DateTime.Now.Date.ToString(StringTable.Decode(19297)), new CellStyle[0]);

				writer.NextRow();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19316)) + StringTable.Decode(19592), new CellStyle[0]);

				// Keeps only the text before the first '.', so "Hall.db1" becomes "Hall"; a name
				// without a dot is written whole.
				writer.WriteCell(model.GetInfo().ModelName.Split(new char[1] { '.' })[0], new CellStyle[0]);

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.NextColumn();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19201)), new CellStyle[0]);

				writer.WriteCell(DateTime.Now.ToString(StringTable.Decode(19211)), new CellStyle[0]);

				writer.NextRow();
			}

			// Each list box item text is split on single spaces, and the two header lines below
			// write elements [0] and [1]. So, when a workbook is made, each selected item's text
			// must contain at least one space.
			string[] rightSelection = GetListBoxSelectedItem(rightListBox).ToString().Split(new char[1] { ' ' });

			string[] leftSelection = GetListBoxSelectedItem(leftListBox).ToString().Split(new char[1] { ' ' });

			// Sums the three step counts. Example: 6 entries in pendingRows (3 pairs), 2 new parts
			// and 1 deleted part give 3 + 2 + 1 = 6 steps.
			int totalSteps = 0;

			totalSteps += pendingRows.Count / 2;

			totalSteps += newParts.Count;

			totalSteps += deletedParts.Count;

			// The progress bar belongs to the UI thread, so when this runs on another thread the
			// changes are marshalled through Invoke. Invoke waits until the delegate has run.
			if (
				saveSessionProgressBar.InvokeRequired
			)
			{
				Invoke(new MethodInvoker(delegate
				{
					// A marquee bar cannot show a Value, so the speed is set to 0 and the style is
					// switched to Continuous before the range is set.
					saveSessionProgressBar.MarqueeAnimationSpeed = 0;

					saveSessionProgressBar.Style = ProgressBarStyle.Continuous;

					saveSessionProgressBar.Minimum = 0;

					saveSessionProgressBar.Maximum = totalSteps;

					saveSessionProgressBar.Value = 0;

					// Processes pending window messages so the reset bar is painted before the
					// long loops start.
					Application.DoEvents();
				}
				));
			}
			else
			{
				saveSessionProgressBar.MarqueeAnimationSpeed = 0;

				saveSessionProgressBar.Style = ProgressBarStyle.Continuous;

				saveSessionProgressBar.Minimum = 0;

				saveSessionProgressBar.Maximum = totalSteps;

				saveSessionProgressBar.Value = 0;

				Application.DoEvents();
			}

			SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(20140)));

			// Writes the section title, then two lines, one per list box selection. Each line
			// holds a label followed by ':'-style text, an empty cell, and the first two words of
			// the selected item.
			if (
				writer != null
			)
			{
				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19228)), new CellStyle[0]);

				writer.NextRow();

				writer.NextRow();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19241)), new CellStyle[0]);

				writer.NextRow();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19418)) + StringTable.Decode(19592), new CellStyle[0]);

				writer.NextColumn();

				writer.WriteCell(rightSelection[0], new CellStyle[0]);

				writer.WriteCell(rightSelection[1], new CellStyle[0]);

				writer.NextRow();

				writer.WriteCell(csLocalization.GetText(StringTable.Decode(19432)) + StringTable.Decode(19592), new CellStyle[0]);

				writer.NextColumn();

				writer.WriteCell(leftSelection[0], new CellStyle[0]);

				writer.WriteCell(leftSelection[1], new CellStyle[0]);

				writer.NextRow();

				writer.NextRow();
			}

			// The changed-section header is written only when there are pairs. Passing true
			// selects the changed-section layout, and the returned count replaces the value
			// computed above.
			if (
				pendingRows.Count > 0
				&&
				writer != null
			)
			{
				writer.NextRow();

				headerOffset = WriteHeaderFields(
					writer,
					headers,
					header,
					true,
					csLocalization.GetText(StringTable.Decode(19441))
				);
			}

			// Puts one empty row between the header block and the first part row, even when no
			// section header was written.
			if (
				writer != null
			)
			{
				writer.NextRow();
			}

			// Steps by 2 because each pair takes two entries. An odd entry count would make
			// pendingRows[step + 1] go past the end on the last pair.
			for (
				int step = 0;
				step < pendingRows.Count;
				step = step + 2
				)
			{
				// Invoke runs synchronously, so the delegate sees the current value of step.
				// Example: step 4 is the third pair, and 1 + 4 / 2 sets the bar to 3.
				if (
					saveSessionProgressBar.InvokeRequired
					)
				{
					Invoke(new MethodInvoker(delegate
					{
						saveSessionProgressBar.Value = 1 + step / 2;

						Application.DoEvents();
					}
					));
				}
				else
				{
					saveSessionProgressBar.Value = 1 + step / 2;

					Application.DoEvents();
				}

				// The status text is the step number, a separator, totalSteps, another separator
				// and the label's current text, which is read back through GetLabelText.
				SetControlText(statusLabel2, string.Concat(new object[] { 1 + step / 2, StringTable.Decode(4879), totalSteps, StringTable.Decode(7748), GetLabelText(statusLabel2) }));

				// The 'as' casts give null for an entry that is not an ArrayList, and the index
				// reads below would then throw.
				ArrayList oldRow = pendingRows[step] as ArrayList;

				ArrayList newRow = pendingRows[step + 1] as ArrayList;

				List<bool> changedFlags = new List<bool>();

				row = string.Empty;

				// All four states start as the same localized "unchanged" text. Each is switched
				// on its own to the "changed" text; the columns written later compare against that
				// text.
				string referenceLineState = csLocalization.GetText(StringTable.Decode(19340));

				string localGeometryState = csLocalization.GetText(StringTable.Decode(19340));

				string globalGeometryState = csLocalization.GetText(StringTable.Decode(19340));

				string boltState = csLocalization.GetText(StringTable.Decode(19340));

				// Reference-line check: indices 13 to 15 are parsed as doubles and compared with
				// Compare.EQ, and index 16 is compared as an integer. Any one difference marks the
				// state as changed.
				if (
					!pelnovel.Compare.EQ(double.Parse(oldRow[13].ToString()), double.Parse(newRow[13].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[14].ToString()), double.Parse(newRow[14].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[15].ToString()), double.Parse(newRow[15].ToString()))
					||
					int.Parse(oldRow[16].ToString()) != int.Parse(newRow[16].ToString())
				)
				{
					referenceLineState = csLocalization.GetText(StringTable.Decode(19350));
				}

				// Local-geometry check: indices 21 to 23 as doubles, index 20 as an integer, the
				// string at index 4, and indices 7 to 9. Indices 4 and 7 to 9 are the same values
				// shown in the profile, weight, volume and area columns.
				if (
					!pelnovel.Compare.EQ(double.Parse(oldRow[21].ToString()), double.Parse(newRow[21].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[22].ToString()), double.Parse(newRow[22].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[23].ToString()), double.Parse(newRow[23].ToString()))
					||
					int.Parse(oldRow[20].ToString()) != int.Parse(newRow[20].ToString())
					||
					oldRow[4].ToString() != newRow[4].ToString()
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[7].ToString()), double.Parse(newRow[7].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[8].ToString()), double.Parse(newRow[8].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[9].ToString()), double.Parse(newRow[9].ToString()))
				)
				{
					localGeometryState = csLocalization.GetText(StringTable.Decode(19350));
				}

				// Global-geometry check uses indices 17 to 19 only.
				if (
					!pelnovel.Compare.EQ(double.Parse(oldRow[17].ToString()), double.Parse(newRow[17].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[18].ToString()), double.Parse(newRow[18].ToString()))
					||
					!pelnovel.Compare.EQ(double.Parse(oldRow[19].ToString()), double.Parse(newRow[19].ToString()))
				)
				{
					globalGeometryState = csLocalization.GetText(StringTable.Decode(19350));
				}

				// A part listed in the bolt id list gets the local, global and bolt states forced
				// to changed, whatever the comparisons above found. The id is removed so this
				// applies to one pair only.
				if (
					boltPartIds.Contains(int.Parse(oldRow[0].ToString()))
				)
				{
					boltPartIds.Remove(int.Parse(oldRow[0].ToString()));

					localGeometryState = csLocalization.GetText(StringTable.Decode(19350));

					globalGeometryState = csLocalization.GetText(StringTable.Decode(19350));

					boltState = csLocalization.GetText(StringTable.Decode(19350));
				}

				// Counts down for each attribute column met, so attribute values are read from the
				// end of the row in header order.
				int udaOffset = headerOffset;

				// Only pairs with equal ids are written. A pair with different ids gets no
				// spreadsheet rows and no text line, but it still counted toward the progress bar.
				if (
					int.Parse(oldRow[0].ToString()) == int.Parse(newRow[0].ToString())
				)
				{
					if (
						writer != null
					)
					{
						// The first cell of the old row is the old part number, bold when the two
						// part numbers differ. Its flag is the first entry in changedFlags.
						if (
							oldRow[1].ToString() == newRow[1].ToString()
						)
						{
							writer.WriteCell(oldRow[1].ToString(), new CellStyle[] { CellStyle.Text });

							changedFlags.Add(false);
						}
						else
						{
							writer.WriteCell(oldRow[1].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

							changedFlags.Add(true);
						}
					}

					// The text line records the new values; the spreadsheet's first row shows the
					// old ones.
					row = row + newRow[1].ToString() + StringTable.Decode(7748);

					// The first header pass writes the old row. Each shown column writes the old
					// value, bold when it differs from the new one, and appends a matching flag.
					// changedFlags therefore grows in column order.
					for (
						int column = 0;
						column < headers.Count;
						column++
					)
					{
						string headerName = headers[column];

						// The id column writes the old id in normal style. It restarts the text
						// line with a label and the new id, replacing the text built so far, and
						// its flag is always true.
						if (headerName == StringTable.Decode(18914))
						{
							if (header.partsId)
							{
								if (writer != null)
								{
									writer.WriteCell(oldRow[0].ToString(), new CellStyle[] { CellStyle.Normal });
								}

								row = csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);

								row = row + newRow[0].ToString() + StringTable.Decode(7748);

								if (writer != null)
								{
									changedFlags.Add(true);
								}
							}
						}
						else if (headerName == StringTable.Decode(18925))
						{
							// The origin column holds the same localized label used for the right
							// list box line above, marking this row as the old side. It only
							// appends a flag when a workbook is written.
							if (header.originNew && writer != null)
							{
								writer.WriteCell(csLocalization.GetText(StringTable.Decode(19418)), new CellStyle[0]);

								changedFlags.Add(true);
							}
						}
						else if (headerName == StringTable.Decode(18928))
						{
							if (header.assemblyNumber)
							{
								if (writer != null)
								{
									// String columns are compared with ==, so the match is exact
									// and case-sensitive.
									if (oldRow[2].ToString() == newRow[2].ToString())
									{
										writer.WriteCell(oldRow[2].ToString(), new CellStyle[] { CellStyle.Text });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[2].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[2].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18816))
						{
							if (header.phase)
							{
								if (writer != null)
								{
									// Phase is compared as integers, so "01" and "1" count as
									// equal and the cell is not bold.
									if (int.Parse(oldRow[3].ToString()) == int.Parse(newRow[3].ToString()))
									{
										writer.WriteCell(oldRow[3].ToString(), new CellStyle[] { CellStyle.Normal });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[3].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[3].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18830))
						{
							if (header.profile)
							{
								if (writer != null)
								{
									if (oldRow[4].ToString() == newRow[4].ToString())
									{
										writer.WriteCell(oldRow[4].ToString(), new CellStyle[] { CellStyle.Text });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[4].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[4].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18838))
						{
							if (header.material)
							{
								if (writer != null)
								{
									if (oldRow[5].ToString() == newRow[5].ToString())
									{
										writer.WriteCell(oldRow[5].ToString(), new CellStyle[] { CellStyle.Text });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[5].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[5].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18847))
						{
							if (header.length)
							{
								if (writer != null)
								{
									// Numbers are compared after parsing, with Compare.EQ deciding
									// equality. The cell shows the formatted old value, while the
									// text line below gets the formatted new value.
									if (pelnovel.Compare.EQ(double.Parse(oldRow[6].ToString()), double.Parse(newRow[6].ToString())))
									{
										writer.WriteCell(formatValue(header.lengthUnit, oldRow[6].ToString(), header.lengthDec), new CellStyle[] { CellStyle.Normal });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(formatValue(header.lengthUnit, oldRow[6].ToString(), header.lengthDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + formatValue(header.lengthUnit, newRow[6].ToString(), header.lengthDec) + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18854))
						{
							if (header.weight)
							{
								if (writer != null)
								{
									if (pelnovel.Compare.EQ(double.Parse(oldRow[7].ToString()), double.Parse(newRow[7].ToString())))
									{
										writer.WriteCell(formatValue(header.weightUnit, oldRow[7].ToString(), header.weightDec), new CellStyle[] { CellStyle.Normal });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(formatValue(header.weightUnit, oldRow[7].ToString(), header.weightDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + formatValue(header.weightUnit, newRow[7].ToString(), header.weightDec) + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18861))
						{
							if (header.volume)
							{
								if (writer != null)
								{
									if (pelnovel.Compare.EQ(double.Parse(oldRow[8].ToString()), double.Parse(newRow[8].ToString())))
									{
										writer.WriteCell(formatValue(header.volumeUnit, oldRow[8].ToString(), header.volumeDec), new CellStyle[] { CellStyle.Normal });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(formatValue(header.volumeUnit, oldRow[8].ToString(), header.volumeDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + formatValue(header.volumeUnit, newRow[8].ToString(), header.volumeDec) + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18868))
						{
							if (header.area)
							{
								if (writer != null)
								{
									if (pelnovel.Compare.EQ(double.Parse(oldRow[9].ToString()), double.Parse(newRow[9].ToString())))
									{
										writer.WriteCell(formatValue(header.areaUnit, oldRow[9].ToString(), header.areaDec), new CellStyle[] { CellStyle.Normal });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(formatValue(header.areaUnit, oldRow[9].ToString(), header.areaDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + formatValue(header.areaUnit, newRow[9].ToString(), header.areaDec) + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18865))
						{
							if (header.name)
							{
								if (writer != null)
								{
									if (oldRow[10].ToString() == newRow[10].ToString())
									{
										writer.WriteCell(oldRow[10].ToString(), new CellStyle[] { CellStyle.Text });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[10].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[10].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(18878))
						{
							if (header.finish)
							{
								if (writer != null)
								{
									if (oldRow[11].ToString() == newRow[11].ToString())
									{
										writer.WriteCell(oldRow[11].ToString(), new CellStyle[] { CellStyle.Text });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[11].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[11].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(19013))
						{
							if (header.classNumber)
							{
								if (writer != null)
								{
									if (oldRow[12].ToString() == newRow[12].ToString())
									{
										writer.WriteCell(oldRow[12].ToString(), new CellStyle[] { CellStyle.Normal });

										changedFlags.Add(false);
									}
									else
									{
										writer.WriteCell(oldRow[12].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });

										changedFlags.Add(true);
									}
								}

								row = row + newRow[12].ToString() + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(19011))
						{
							// The reference-line, geometry and bolt columns leave the old row's
							// cell empty, because their state is written only on the new row. The
							// true flag keeps changedFlags indices in step with the column order.
							if (header.referenceLine && writer != null)
							{
								writer.NextColumn();

								changedFlags.Add(true);
							}
						}
						else if (headerName == StringTable.Decode(19034))
						{
							if (header.geometryLocal && writer != null)
							{
								writer.NextColumn();

								changedFlags.Add(true);
							}
						}
						else if (headerName == StringTable.Decode(19057))
						{
							if (header.geometryGlobal && writer != null)
							{
								writer.NextColumn();

								changedFlags.Add(true);
							}
						}
						else if (headerName == StringTable.Decode(18953))
						{
							if (header.boltsChanged && writer != null)
							{
								writer.NextColumn();

								changedFlags.Add(true);
							}
						}
						else if (
							(header.uda && headers[column].ToUpper().StartsWith(StringTable.Decode(19091)))
							||
							(header.template && headers[column].StartsWith(StringTable.Decode(19104)))
						)
						{
							// Example: a row with 30 values and udaOffset 4 reads index 26. The
							// next attribute column reads 27, then 28, since udaOffset is
							// decremented after each one.
							int udaIndex = oldRow.Count - udaOffset;

							if (writer != null)
							{
								if (oldRow[udaIndex].ToString() == newRow[udaIndex].ToString())
								{
									writer.WriteCell(oldRow[udaIndex].ToString(), new CellStyle[] { CellStyle.Text });

									changedFlags.Add(false);
								}
								else
								{
									writer.WriteCell(oldRow[udaIndex].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

									changedFlags.Add(true);
								}
							}

							row = row + newRow[udaIndex].ToString() + StringTable.Decode(7748);

							udaOffset--;
						}
					}

					if (
						writer != null
					)
					{
						// Ends the old row. The new row for the same pair starts on the next
						// spreadsheet row.
						writer.NextRow();
					}

					// Reset so the second pass reads the same attribute indices as the first.
					udaOffset = headerOffset;

					if (
						writer != null
					)
					{
						// header.partNumberPosition and the other *Position values index into
						// changedFlags. They must match the order in which the first pass appended
						// flags, so a new-row cell is bold exactly where its old-row cell was.
						if (
							!changedFlags[header.partNumberPosition]
						)
						{
							writer.WriteCell(newRow[1].ToString(), new CellStyle[] { CellStyle.Text });
						}
						else
						{
							writer.WriteCell(newRow[1].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}
					}

					// The second header pass writes the new row and reuses the flags from the
					// first pass instead of comparing again. The exceptions are the attribute
					// columns, which compare again.
					for (
						int column = 0;
						column < headers.Count;
						column++
					)
					{
						string headerName = headers[column];

						if (headerName == StringTable.Decode(18914))
						{
							// The id is shown on the old row only; here its cell is just skipped.
							if (header.partsId && writer != null)
							{
								writer.NextColumn();
							}
						}
						else if (headerName == StringTable.Decode(18925))
						{
							if (header.originNew && writer != null)
							{
								// Uses the same localized label as the left list box line, marking
								// this row as the new side.
								writer.WriteCell(csLocalization.GetText(StringTable.Decode(19432)), new CellStyle[0]);
							}
						}
						else if (headerName == StringTable.Decode(18928))
						{
							if (header.assemblyNumber && writer != null)
							{
								if (!changedFlags[header.assemblyNumberPosition])
								{
									writer.WriteCell(newRow[2].ToString(), new CellStyle[] { CellStyle.Text });
								}
								else
								{
									writer.WriteCell(newRow[2].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18816))
						{
							if (header.phase && writer != null)
							{
								if (!changedFlags[header.phasePosition])
								{
									writer.WriteCell(newRow[3].ToString(), new CellStyle[] { CellStyle.Normal });
								}
								else
								{
									writer.WriteCell(newRow[3].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18830))
						{
							if (header.profile && writer != null)
							{
								if (!changedFlags[header.profilePosition])
								{
									writer.WriteCell(newRow[4].ToString(), new CellStyle[] { CellStyle.Text });
								}
								else
								{
									writer.WriteCell(newRow[4].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18838))
						{
							if (header.material && writer != null)
							{
								if (!changedFlags[header.materialPosition])
								{
									writer.WriteCell(newRow[5].ToString(), new CellStyle[] { CellStyle.Text });
								}
								else
								{
									writer.WriteCell(newRow[5].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18847))
						{
							if (header.length && writer != null)
							{
								if (!changedFlags[header.lengthPosition])
								{
									writer.WriteCell(formatValue(header.lengthUnit, newRow[6].ToString(), header.lengthDec), new CellStyle[] { CellStyle.Normal });
								}
								else
								{
									writer.WriteCell(formatValue(header.lengthUnit, newRow[6].ToString(), header.lengthDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18854))
						{
							if (header.weight && writer != null)
							{
								if (!changedFlags[header.weightPosition])
								{
									writer.WriteCell(formatValue(header.weightUnit, newRow[7].ToString(), header.weightDec), new CellStyle[] { CellStyle.Normal });
								}
								else
								{
									writer.WriteCell(formatValue(header.weightUnit, newRow[7].ToString(), header.weightDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18861))
						{
							if (header.volume && writer != null)
							{
								if (!changedFlags[header.volumePosition])
								{
									writer.WriteCell(formatValue(header.volumeUnit, newRow[8].ToString(), header.volumeDec), new CellStyle[] { CellStyle.Normal });
								}
								else
								{
									writer.WriteCell(formatValue(header.volumeUnit, newRow[8].ToString(), header.volumeDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18868))
						{
							if (header.area && writer != null)
							{
								if (!changedFlags[header.areaPosition])
								{
									writer.WriteCell(formatValue(header.areaUnit, newRow[9].ToString(), header.areaDec), new CellStyle[] { CellStyle.Normal });
								}
								else
								{
									writer.WriteCell(formatValue(header.areaUnit, newRow[9].ToString(), header.areaDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18865))
						{
							if (header.name && writer != null)
							{
								if (!changedFlags[header.namePosition])
								{
									writer.WriteCell(newRow[10].ToString(), new CellStyle[] { CellStyle.Text });
								}
								else
								{
									writer.WriteCell(newRow[10].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(18878))
						{
							if (header.finish && writer != null)
							{
								if (!changedFlags[header.finishPosition])
								{
									writer.WriteCell(newRow[11].ToString(), new CellStyle[] { CellStyle.Text });
								}
								else
								{
									writer.WriteCell(newRow[11].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(19013))
						{
							if (header.classNumber && writer != null)
							{
								if (!changedFlags[header.classNumberPosition])
								{
									writer.WriteCell(newRow[12].ToString(), new CellStyle[] { CellStyle.Normal });
								}
								else
								{
									writer.WriteCell(newRow[12].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
								}
							}
						}
						else if (headerName == StringTable.Decode(19011))
						{
							if (header.referenceLine)
							{
								if (writer != null)
								{
									// The state is bold only when it equals the "changed" text.
									// This works because both values come from the same localized
									// lookup.
									if (referenceLineState == csLocalization.GetText(StringTable.Decode(19350)))
									{
										writer.WriteCell(referenceLineState, new CellStyle[] { CellStyle.Text, CellStyle.Bold });
									}
									else
									{
										writer.WriteCell(referenceLineState, new CellStyle[0]);
									}
								}

								// This state is followed by a separator in the text line.
								row = row + referenceLineState + StringTable.Decode(7748);
							}
						}
						else if (headerName == StringTable.Decode(19034))
						{
							if (header.geometryLocal)
							{
								if (writer != null)
								{
									if (localGeometryState == csLocalization.GetText(StringTable.Decode(19350)))
									{
										writer.WriteCell(localGeometryState, new CellStyle[] { CellStyle.Text, CellStyle.Bold });
									}
									else
									{
										writer.WriteCell(localGeometryState, new CellStyle[0]);
									}
								}

								// The geometry and bolt states are appended to the text line as
								// they are.
								row += localGeometryState;
							}
						}
						else if (headerName == StringTable.Decode(19057))
						{
							if (header.geometryGlobal)
							{
								if (writer != null)
								{
									if (globalGeometryState == csLocalization.GetText(StringTable.Decode(19350)))
									{
										writer.WriteCell(globalGeometryState, new CellStyle[] { CellStyle.Text, CellStyle.Bold });
									}
									else
									{
										writer.WriteCell(globalGeometryState, new CellStyle[0]);
									}
								}

								row += globalGeometryState;
							}
						}
						else if (headerName == StringTable.Decode(18953))
						{
							if (header.boltsChanged)
							{
								if (writer != null)
								{
									if (boltState == csLocalization.GetText(StringTable.Decode(19350)))
									{
										writer.WriteCell(boltState, new CellStyle[] { CellStyle.Text, CellStyle.Bold });
									}
									else
									{
										writer.WriteCell(boltState, new CellStyle[0]);
									}
								}

								row += boltState;
							}
						}
						else if (
							(header.uda && headers[column].ToUpper().StartsWith(StringTable.Decode(19091)))
							||
							(header.template && headers[column].StartsWith(StringTable.Decode(19104)))
						)
						{
							int udaIndex = oldRow.Count - udaOffset;

							if (writer != null)
							{
								// The attribute values are compared again here. The flags appended
								// in this second pass are not read afterwards.
								if (oldRow[udaIndex].ToString() == newRow[udaIndex].ToString())
								{
									writer.WriteCell(newRow[udaIndex].ToString(), new CellStyle[] { CellStyle.Text });

									changedFlags.Add(false);
								}
								else
								{
									writer.WriteCell(newRow[udaIndex].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });

									changedFlags.Add(true);
								}
							}

							udaOffset--;
						}
					}

					if (
						writer != null
					)
					{
						writer.NextRow();
					}

					// Text lines are added only for pairs with matching ids.
					changedRows.Add(row);
				}
			}

			// The new and deleted sections drop the extra column counted for the changed section.
			// Example: 3 attribute columns and a 30-value row read indices 27, 28 and 29. When a
			// workbook is written, WriteHeaderFields supplies the value instead.
			headerOffset = attributeColumns;

			if (
				newParts.Count > 0
				&&
				writer != null
			)
			{
				// Three empty rows separate each section from the one before it.
				writer.NextRow();

				writer.NextRow();

				writer.NextRow();

				// Passing false selects the single-row layout used for new and deleted parts.
				headerOffset = WriteHeaderFields(
					writer,
					headers,
					header,
					false,
					csLocalization.GetText(StringTable.Decode(19369))
				);

				writer.NextRow();
			}

			// Progress continues after the pairs. Example: with 3 pairs, new part index 0 sets the
			// bar to 4.
			for (
				int index = 0;
				index < newParts.Count;
				index++
			)
			{
				if (
					saveSessionProgressBar.InvokeRequired
				)
				{
					Invoke(new MethodInvoker(delegate
					{
						saveSessionProgressBar.Value = 1 + index + pendingRows.Count / 2;

						Application.DoEvents();
					}
					));
				}
				else
				{
					saveSessionProgressBar.Value = 1 + index + pendingRows.Count / 2;

					Application.DoEvents();
				}

				SetStatus(statusLabel2, string.Concat(1 + index + pendingRows.Count / 2, StringTable.Decode(4879), totalSteps));

				ArrayList part = newParts[index] as ArrayList;

				row = string.Empty;

				int udaOffset = headerOffset;

				if (
					writer != null
				)
				{
					// Every value of a new part is written bold, because the whole row is new. The
					// only exceptions are the id and origin cells.
					writer.WriteCell(part[1].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
				}

				row = row + part[1].ToString() + StringTable.Decode(7748);

				for (
					int column = 0;
					column < headers.Count;
					column++
				)
				{
					string headerName = headers[column];

					if (headerName == StringTable.Decode(18914))
					{
						if (header.partsId)
						{
							if (writer != null)
							{
								writer.WriteCell(part[0].ToString(), new CellStyle[] { CellStyle.Normal });
							}

							// As in the changed section, the id column restarts the text line with
							// a label and the id.
							row = csLocalization.GetText(StringTable.Decode(19354)) + StringTable.Decode(19374);

							row = row + part[0].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18925))
					{
						if (header.originNew && writer != null)
						{
							// The origin cell gets its own localized label, which marks the row as
							// a new part.
							writer.WriteCell(csLocalization.GetText(StringTable.Decode(19523)), new CellStyle[0]);
						}
					}
					else if (headerName == StringTable.Decode(18928))
					{
						if (header.assemblyNumber)
						{
							if (writer != null)
							{
								writer.WriteCell(part[2].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
							}

							row = row + part[2].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18816))
					{
						if (header.phase)
						{
							if (writer != null)
							{
								writer.WriteCell(part[3].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
							}

							row = row + part[3].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18830))
					{
						if (header.profile)
						{
							if (writer != null)
							{
								writer.WriteCell(part[4].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
							}

							row = row + part[4].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18838))
					{
						if (header.material)
						{
							if (writer != null)
							{
								writer.WriteCell(part[5].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
							}

							row = row + part[5].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18847))
					{
						if (header.length)
						{
							if (writer != null)
							{
								writer.WriteCell(formatValue(header.lengthUnit, part[6].ToString(), header.lengthDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
							}

							row = row + formatValue(header.lengthUnit, part[6].ToString(), header.lengthDec) + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18854))
					{
						if (header.weight)
						{
							if (writer != null)
							{
								writer.WriteCell(formatValue(header.weightUnit, part[7].ToString(), header.weightDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
							}

							row = row + formatValue(header.weightUnit, part[7].ToString(), header.weightDec) + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18861))
					{
						if (header.volume)
						{
							if (writer != null)
							{
								writer.WriteCell(formatValue(header.volumeUnit, part[8].ToString(), header.volumeDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
							}

							row = row + formatValue(header.volumeUnit, part[8].ToString(), header.volumeDec) + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18868))
					{
						if (header.area)
						{
							if (writer != null)
							{
								writer.WriteCell(formatValue(header.areaUnit, part[9].ToString(), header.areaDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
							}

							row = row + formatValue(header.areaUnit, part[9].ToString(), header.areaDec) + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18865))
					{
						if (header.name)
						{
							if (writer != null)
							{
								writer.WriteCell(part[10].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
							}

							row = row + part[10].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(18878))
					{
						if (header.finish)
						{
							if (writer != null)
							{
								writer.WriteCell(part[11].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
							}

							row = row + part[11].ToString() + StringTable.Decode(7748);
						}
					}
					else if (headerName == StringTable.Decode(19013))
					{
						if (header.classNumber)
						{
							if (writer != null)
							{
								writer.WriteCell(part[12].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
							}

							row = row + part[12].ToString() + StringTable.Decode(7748);
						}
					}
					else if (
						(header.uda && headers[column].ToUpper().StartsWith(StringTable.Decode(19091)))
						||
						(header.template && headers[column].StartsWith(StringTable.Decode(19104)))
					)
					{
						// Uses the same count-from-the-end lookup as the changed section, starting
						// from this section's headerOffset.
						int udaIndex = part.Count - udaOffset;

						if (writer != null)
						{
							writer.WriteCell(part[udaIndex].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}

						row = row + part[udaIndex].ToString() + StringTable.Decode(7748);

						udaOffset--;
					}
				}

				// Added whether or not a workbook is written, so newRows always has one line per
				// new part.
				newRows.Add(row);

				if (
					writer != null
				)
				{
					writer.NextRow();
				}
			}

			if (
				deletedParts.Count > 0
				&&
				writer != null
			)
			{
				writer.NextRow();

				writer.NextRow();

				writer.NextRow();

				headerOffset = WriteHeaderFields(
					writer,
					headers,
					header,
					false,
					csLocalization.GetText(StringTable.Decode(19537))
				);

				writer.NextRow();
			}

			// Deleted parts produce spreadsheet rows only. Their progress values follow the new
			// parts; example: 3 pairs, 2 new parts and index 0 give 6, which equals totalSteps.
			for (
				int index = 0;
				index < deletedParts.Count;
				index++
			)
			{
				if (
					saveSessionProgressBar.InvokeRequired
				)
				{
					Invoke(new MethodInvoker(delegate
					{
						saveSessionProgressBar.Value = 1 + index + pendingRows.Count / 2 + newParts.Count;

						Application.DoEvents();
					}
					));
				}
				else
				{
					saveSessionProgressBar.Value = 1 + index + pendingRows.Count / 2 + newParts.Count;

					Application.DoEvents();
				}

				SetStatus(statusLabel2, string.Concat(1 + index + pendingRows.Count / 2 + newParts.Count, StringTable.Decode(4879), totalSteps));

				ArrayList part = deletedParts[index] as ArrayList;

				int udaOffset = headerOffset;

				if (
					writer != null
				)
				{
					// All values of a deleted part are bold, except the id and origin cells.
					writer.WriteCell(part[1].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
				}

				for (
					int column = 0;
					column < headers.Count;
					column++
				)
				{
					string headerName = headers[column];

					if (headerName == StringTable.Decode(18914))
					{
						if (header.partsId && writer != null)
						{
							writer.WriteCell(part[0].ToString(), new CellStyle[] { CellStyle.Normal });
						}
					}
					else if (headerName == StringTable.Decode(18925))
					{
						if (header.originNew && writer != null)
						{
							// The origin cell gets a third localized label, which marks the row as
							// deleted.
							writer.WriteCell(csLocalization.GetText(StringTable.Decode(19569)), new CellStyle[0]);
						}
					}
					else if (headerName == StringTable.Decode(18928))
					{
						if (header.assemblyNumber && writer != null)
						{
							writer.WriteCell(part[2].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18816))
					{
						if (header.phase && writer != null)
						{
							writer.WriteCell(part[3].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18830))
					{
						if (header.profile && writer != null)
						{
							writer.WriteCell(part[4].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18838))
					{
						if (header.material && writer != null)
						{
							writer.WriteCell(part[5].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18847))
					{
						if (header.length && writer != null)
						{
							writer.WriteCell(formatValue(header.lengthUnit, part[6].ToString(), header.lengthDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18854))
					{
						if (header.weight && writer != null)
						{
							writer.WriteCell(formatValue(header.weightUnit, part[7].ToString(), header.weightDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18861))
					{
						if (header.volume && writer != null)
						{
							writer.WriteCell(formatValue(header.volumeUnit, part[8].ToString(), header.volumeDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18868))
					{
						if (header.area && writer != null)
						{
							writer.WriteCell(formatValue(header.areaUnit, part[9].ToString(), header.areaDec), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18865))
					{
						if (header.name && writer != null)
						{
							writer.WriteCell(part[10].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(18878))
					{
						if (header.finish && writer != null)
						{
							writer.WriteCell(part[11].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}
					}
					else if (headerName == StringTable.Decode(19013))
					{
						if (header.classNumber && writer != null)
						{
							writer.WriteCell(part[12].ToString(), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
						}
					}
					else if (
						(header.uda && headers[column].ToUpper().StartsWith(StringTable.Decode(19091)))
						||
						(header.template && headers[column].StartsWith(StringTable.Decode(19104)))
					)
					{
						// Same attribute lookup as above; nothing is collected as text for deleted
						// parts.
						int udaIndex = part.Count - udaOffset;

						if (writer != null)
						{
							writer.WriteCell(part[udaIndex].ToString(), new CellStyle[] { CellStyle.Text, CellStyle.Bold });
						}

						udaOffset--;
					}
				}

				if (
					writer != null
				)
				{
					writer.NextRow();
				}
			}

			// Any exception from saving is caught and reported in an error message box. The method
			// then goes on, so reportSections is still filled.
			try
			{
				if (writer != null)
				{
					writer.SaveWorkbook(reportPath);
				}
			}
			catch (System.Exception)
			{
				MessageBox.Show(csLocalization.GetText(StringTable.Decode(20104)), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			// Entries are added in a fixed order: changed lines, new lines, then the same decoded
			// text used as the worksheet name. Readers of reportSections depend on this position
			// order.
			reportSections.Add(changedRows);

			reportSections.Add(newRows);

			reportSections.Add(StringTable.Decode(19459));

			// Opens reportPath through the shell's file association, but only when the checkbox is
			// ticked and a workbook was created.
			if (
				openReportCheckBox.Checked
				&&
				writer != null
			)
			{
				System.Diagnostics.Process.Start(reportPath);
			}
		}
	}
}
