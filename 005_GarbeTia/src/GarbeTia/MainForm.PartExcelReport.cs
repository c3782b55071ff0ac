/*
 * Writes a revision report for parts, as Excel cells and as plain text lines, comparing an old and
 * a new set of property values per part. ClassifyProperty maps each property name to a
 * ReportColumn. WriteReportRow and FormatChangedRow then walk the property list in order, keeping
 * a running index into the value list. That index moves by a column-specific amount, so
 * reference-line and geometry columns use several values and the origin, bolt and count columns
 * use none. GenerateReport opens the database connection, writes the sheet header, loops over the
 * export rows, writes two report sections, closes the connection, saves the workbook and finally
 * resets the progress bar. The small cell helpers pick the styles, and Bold marks a value that
 * differs between old and new.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using CellStyle = ExcelSheetWriter.CellStyle;

namespace GarbeTia
{
  public partial class MainForm : ApplicationFormBase
  {
      #region Save Session To Excel
      /// <summary>
      /// Category of a property column. Other covers UDA and template properties as well as any
      /// name that matches no table entry.
      /// </summary>
      enum ReportColumn
      {
          Other,
          PartsId,
          OriginNew,
          PartNumber,
          AssemblyNumber,
          Phase,
          Profile,
          Material,
          Length,
          Weight,
          Volume,
          Area,
          Name,
          Finish,
          ClassNumber,
          ReferenceLine,
          GeometryLocal,
          GeometryGlobal,
          BoltsChanged,
          PartCount
      }

      /// <summary>
      /// Tests the name against each decoded table entry in turn with ordinal, case-sensitive
      /// string equality. The first match wins, and a name matching none returns Other.
      /// </summary>
      static ReportColumn ClassifyProperty(string property)
      {
          if (property == StringTable.Decode(18914)) return ReportColumn.PartsId;
          if (property == StringTable.Decode(18925)) return ReportColumn.OriginNew;
          if (property == StringTable.Decode(39783)) return ReportColumn.PartNumber;
          if (property == StringTable.Decode(18928)) return ReportColumn.AssemblyNumber;
          if (property == StringTable.Decode(18816)) return ReportColumn.Phase;
          if (property == StringTable.Decode(18830)) return ReportColumn.Profile;
          if (property == StringTable.Decode(18838)) return ReportColumn.Material;
          if (property == StringTable.Decode(18847)) return ReportColumn.Length;
          if (property == StringTable.Decode(18854)) return ReportColumn.Weight;
          if (property == StringTable.Decode(18861)) return ReportColumn.Volume;
          if (property == StringTable.Decode(18868)) return ReportColumn.Area;
          if (property == StringTable.Decode(18865)) return ReportColumn.Name;
          if (property == StringTable.Decode(18878)) return ReportColumn.Finish;
          if (property == StringTable.Decode(19013)) return ReportColumn.ClassNumber;
          if (property == StringTable.Decode(19011)) return ReportColumn.ReferenceLine;
          if (property == StringTable.Decode(19034)) return ReportColumn.GeometryLocal;
          if (property == StringTable.Decode(19057)) return ReportColumn.GeometryGlobal;
          if (property == StringTable.Decode(18953)) return ReportColumn.BoltsChanged;
          if (property == StringTable.Decode(40053)) return ReportColumn.PartCount;
          return ReportColumn.Other;
      }

      /// <summary>
      /// Builds one text line for a part by appending each enabled column's text followed by a
      /// space. The value index starts at uda_template_count, not at zero. When a column's flag is
      /// off, the index still moves by exactly one at the end of the loop, so the layout of info
      /// must follow the same flags and property order.
      /// </summary>
      void WriteReportRow(ref StreamWriter myStream, List<string> info, List<string> PropertyArray, PartHeader exportProperty, List<int> origins, RevisionReportParser type, int uda_template_count)
      {
          string spValue = string.Empty;
          int uda_template_countInner = uda_template_count;
          for (int id = 0; id < PropertyArray.Count; id++)
          {
              string PropertyArrayString = PropertyArray[id];
              switch (ClassifyProperty(PropertyArrayString))
              {
                  case ReportColumn.PartsId:
                      if (exportProperty.partsId)
                      {
                          // Sorting changes the caller's list in place. For origins {7, 3}, the
                          // loop produces "3, 7 ", with a comma after every id but the last, which
                          // gets a space.
                          origins.Sort();
                          for (int inter = 0; inter < origins.Count; inter++)
                          {
                              spValue += origins[inter];
                              if (inter == (origins.Count - 1))
                                  spValue += " ";
                              else
                                  spValue += ", ";
                          }
                      }
                      break;
                  case ReportColumn.OriginNew:
                      if (exportProperty.originNew)
                      {
                          // Writes the origin count, which is computed rather than read from info.
                          // The decrement cancels the loop's increment, so this column uses no
                          // slot of info.
                          spValue += origins.Count + " ";
                          uda_template_countInner--;
                      }
                      break;

                  case ReportColumn.PartNumber:
                      if (exportProperty.partNumber)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.AssemblyNumber:
                      if (exportProperty.assemblyNumber)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.Phase:
                      if (exportProperty.phase)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.Profile:
                      if (exportProperty.profile)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.Material:
                      if (exportProperty.material)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.Length:
                      if (exportProperty.length)
                          spValue += type.FormatRoundedValue(exportProperty.lengthUnit, info[uda_template_countInner], exportProperty.lengthDec) + " ";
                      break;

                  case ReportColumn.Weight:
                      if (exportProperty.weight)
                          spValue += type.FormatRoundedValue(exportProperty.weightUnit, info[uda_template_countInner], exportProperty.weightDec) + " ";
                      break;

                  case ReportColumn.Volume:
                      if (exportProperty.volume)
                          spValue += type.FormatRoundedValue(exportProperty.volumeUnit, info[uda_template_countInner], exportProperty.volumeDec) + " ";
                      break;

                  case ReportColumn.Area:
                      if (exportProperty.area)
                          spValue += type.FormatRoundedValue(exportProperty.areaUnit, info[uda_template_countInner], exportProperty.areaDec) + " ";
                      break;

                  case ReportColumn.Name:
                      if (exportProperty.name)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.Finish:
                      if (exportProperty.finish)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.ClassNumber:
                      if (exportProperty.classNumber)
                          spValue += info[uda_template_countInner] + " ";
                      break;

                  case ReportColumn.ReferenceLine:
                      if (exportProperty.referenceLine)
                      {
                          // Only a blank is written. The extra 3 plus the loop's 1 skip four
                          // values, which is the same group size FormatChangedRow compares for
                          // this column.
                          spValue += " ";
                          uda_template_countInner += 3;
                      }
                      break;

                  case ReportColumn.GeometryLocal:
                      if (exportProperty.geometryLocal)
                      {
                          spValue += " ";
                          // Skips three values in total (2 plus the loop increment), which matches
                          // the count of 3 that FormatChangedRow compares for local geometry.
                          uda_template_countInner += 2;
                      }
                      break;

                  case ReportColumn.GeometryGlobal:
                      if (exportProperty.geometryGlobal)
                      {
                          spValue += " ";
                          // Skips four values in total, matching the count of 4 that
                          // FormatChangedRow compares for global geometry.
                          uda_template_countInner += 3;
                      }
                      break;

                  case ReportColumn.BoltsChanged:
                      if (exportProperty.boltsChanged)
                      {
                          spValue += " ";
                          // Writes a blank and uses no slot of info, because the decrement cancels
                          // the loop increment.
                          uda_template_countInner--;
                      }
                      break;

                  case ReportColumn.PartCount:
                      if (exportProperty.partCount)
                      {
                          // Writes the uda_template_count argument itself, not the running index,
                          // and uses no slot of info.
                          spValue += uda_template_count + " ";
                          uda_template_countInner--;
                      }
                      break;

                  default:
                      // The UDA prefix test ignores case via ToUpper, while the TEMPLATE prefix
                      // test is case-sensitive. Names that pass neither test write nothing but
                      // still take one slot of info.
                      if ((exportProperty.uda && (PropertyArray[id].ToUpper().StartsWith("UDA.")) || (exportProperty.template && PropertyArray[id].StartsWith("TEMPLATE."))))
                      {
                          spValue += info[uda_template_countInner] + " ";
                      }
                      break;
              }
              // Runs for every property, enabled or not, and is the step that the decrements and
              // additions above are balanced against.
              uda_template_countInner++;
          }
          myStream.WriteLine(spValue);
      }

      /// <summary>
      /// Builds the whole workbook, saves it to reportPath and can open it. The database connection
      /// stays open from the first step until the close after both report sections are written.
      /// </summary>
      void GenerateReport(string reportPath, string templateFileName, List<string> uids, ReportData exportData)
      {
          // The connection has to be open before the helpers below run. It is closed only near the
          // end, after the deleted-part export.
          dbConnection.Open();

          List<string> propertyListNames = new List<string>();
          PartHeader propertyHeader = new PartHeader(ref propertyListNames);
          RevisionReportParser calculateTypes = new RevisionReportParser(this);
          // types and calculateTypes refer to the same parser instance. propertyListNames and
          // propertyHeader are filled here by ref and then passed unchanged to every writer below.
          RevisionReportParser types = calculateTypes;
          List<string> path = uids;
          types.ParsePartHeader(ref propertyHeader, ref propertyListNames, path);
          this.reportSections = new ArrayList();
          List<int> originIDs = new List<int>();

          // originIDs is indexed later by the selected positions of the two list boxes, so those
          // positions must lie inside this list.
          GetDateListFromDatabase(ref originIDs);
          int leftCounter = GetListBoxSelectedIndex(leftListBox);
          int rightCounter = GetListBoxSelectedIndex(rightListBox);
          SetControlText(statusLabel2, csLocalization.GetText("MainForm.TekaRequests"));
          ExcelSheetWriter excelDocument = new ExcelSheetWriter();
          excelDocument.Workbook.Author = "Tekla CS";
          excelDocument.Workbook.Title = "Tekla CS";
          excelDocument.Worksheet.Name = "Revision Report";
          // Two empty rows go above the title. The runs of NextColumn calls push the date labels
          // to the right of the title and model name.
          excelDocument.NextRow();
          excelDocument.NextRow();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.PageHeader"), new CellStyle[0]);
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.Date"), new CellStyle[0]);
          excelDocument.WriteCell(DateTime.Now.Date.ToString(StringTable.Decode(19297)), new CellStyle[0]);
          excelDocument.NextRow();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.ModelName") + ":", new CellStyle[0]);
          // Keeps only the text before the first dot, so "abc.db1" gives "abc". A name without a
          // dot is written whole.
          excelDocument.WriteCell(model.GetInfo().ModelName.Split(new string[] { @"." }, StringSplitOptions.None)[0], new CellStyle[0]);
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.NextColumn();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.DateTime"), new CellStyle[0]);
          excelDocument.WriteCell(DateTime.Now.ToString(StringTable.Decode(19211)), new CellStyle[0]);
          excelDocument.NextRow();
          // Each selected item is split on single spaces, and elements [0] and [1] are written
          // below. For an item text such as "5 abc" that gives "5" and "abc". An item with no
          // space makes the [1] access throw IndexOutOfRangeException.
          string[] startingNumberRight = GetListBoxSelectedItem(rightListBox).ToString().Split(new string[] { " " }, StringSplitOptions.None);
          string[] startingNumberLeft = GetListBoxSelectedItem(leftListBox).ToString().Split(new string[] { " " }, StringSplitOptions.None);
          excelDocument.WriteCell(csLocalization.GetText("MainForm.ExportSettings"), new CellStyle[0]);
          excelDocument.NextRow();
          excelDocument.NextRow();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.SessionProperties"), new CellStyle[0]);
          excelDocument.NextRow();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.StartingNumberRight") + ":", new CellStyle[0]);
          excelDocument.NextColumn();
          excelDocument.WriteCell(startingNumberRight[0].ToString(), new CellStyle[0]);
          excelDocument.WriteCell(startingNumberRight[1].ToString(), new CellStyle[0]);
          excelDocument.NextRow();
          excelDocument.WriteCell(csLocalization.GetText("MainForm.StartingNumberLeft") + ":", new CellStyle[0]);
          excelDocument.NextColumn();
          excelDocument.WriteCell(startingNumberLeft[0].ToString(), new CellStyle[0]);
          excelDocument.WriteCell(startingNumberLeft[1].ToString(), new CellStyle[0]);
          excelDocument.NextRow();
          excelDocument.NextRow();
          excelDocument.NextRow();
          excelDocument.NextRow();
          string exportMode = GetSummaryText(exportData);
          // AppendHeaderLines returns the value count that is later passed only to the first
          // WriteReportSection call.
          int uda_template_count = AppendHeaderLines(ref excelDocument, propertyListNames, propertyHeader, exportMode);
          string temp = string.Empty;
          // temp is filled by SetPartHeader and then handed unchanged to QueryPartValues and
          // AppendPartRows for every row.
          SetPartHeader(ref temp, propertyListNames, propertyHeader);
          SetStatus(statusLabel2, StringTable.Decode(39382));
          // RowNames and DetailGroups are read in parallel by the same index, so they must have
          // equal length. Each DetailGroups entry needs at least one element, because [0] is read.
          for (int i = 0; i < exportData.RowNames.Count; i++)
          {
              string uidsChangesI = exportData.RowNames[i];
              List<int> uidsPositionI = exportData.DetailGroups[i];
              int idNull = uidsPositionI[0];
              int maxPartsId = CountUnusedIndices(uidsPositionI, exportData, i);
              List<string> tempNewInfo = new List<string>();
              QueryPartValues(ref tempNewInfo, temp, idNull, originIDs, uidsChangesI, rightCounter);
              WriteRows(ref excelDocument, tempNewInfo, propertyListNames, propertyHeader, uidsPositionI, types, maxPartsId);
              List<int> uidsPosition = new List<int>();
              // The copy is passed by ref, so AppendPartRows can change it without touching
              // exportData.DetailGroups[i], which is also passed.
              uidsPosition.AddRange(uidsPositionI);
              AppendPartRows(ref excelDocument, propertyListNames, propertyHeader, uidsPositionI, exportData, temp, i, originIDs, ref uidsPosition, uidsChangesI, types);
              // A row name may appear in both SubNames and MainNames. In that case both extra
              // blocks are written, in this order, before the row break.
              if (exportData.SubNames.Contains(uidsChangesI))
              {
                  ApplyHeaderFormat(ref excelDocument, propertyListNames, propertyHeader, types, ref exportData, uidsChangesI);
              }

              if (exportData.MainNames.Contains(uidsChangesI))
              {
                  RemoveDeletedPart(ref excelDocument, propertyListNames, propertyHeader, types, ref exportData, uidsChangesI);
              }
              excelDocument.NextRow();
          }
          // excludedMarks is reset before the two section writers run, so marks recorded in an
          // earlier report are not carried over.
          excludedMarks = new List<string>();
          SetStatus(statusLabel2, StringTable.Decode(39420));
          // The first section gets uda_template_count. The second call omits it.
          WriteReportSection(ref excelDocument, propertyListNames, propertyHeader, types, originIDs, exportData, uda_template_count);
          SetStatus(statusLabel2, StringTable.Decode(39416));
          WriteReportSection(ref excelDocument, propertyListNames, propertyHeader, types, originIDs, exportData);
          if (exportCheckBox.Checked)
          {
              // The request text joins decoded table pieces with the origin ids of the right and
              // left selections. This is indexed by the same list-box positions read earlier.
              string deletedPartsRequest = StringTable.Decode(18756) + originIDs[rightCounter].ToString() + StringTable.Decode(14836) + originIDs[leftCounter].ToString() + StringTable.Decode(14761);
              LoadDeletedParts(deletedPartsRequest, outputPathTextBox2.Text);
          }
          try
          {
              // A failure on Close is swallowed so that saving the workbook still runs.
              dbConnection.Close();
          }
          catch
          {
          }
          try
          {
              // A failed save shows a localized error message. The method then carries on, and may
              // still pass the path to Process.Start.
              excelDocument.SaveWorkbook(reportPath);
          }
          catch (Exception)
          {
              MessageBox.Show(this, csLocalization.GetText("MainForm.ErrorText"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          }

          if (openReportCheckBox.Checked)
          {
              // Hands the saved path to Process.Start when the user has asked for the report to be
              // opened.
              System.Diagnostics.Process.Start(reportPath);
          }

          // Off the UI thread, the work is marshalled to InitProgressBarRange and this method
          // returns without touching the bar itself.
          if (saveSessionProgressBar.InvokeRequired)
          {
              this.Invoke(new MethodInvoker(InitProgressBarRange));
              return;
          }
          // Stops the marquee and shows a full continuous bar, value 1 of range 0 to 1. DoEvents
          // then lets the form repaint at once.
          saveSessionProgressBar.MarqueeAnimationSpeed = 0;
          saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
          saveSessionProgressBar.Minimum = 0;
          saveSessionProgressBar.Maximum = 1;
          saveSessionProgressBar.Value = 1;
          System.Windows.Forms.Application.DoEvents();
      }

      /// <summary>
      /// Picks the report title by priority: any RowNames first, then SubNames, and otherwise the
      /// full-report text. The first key is itself a decoded table entry passed through
      /// localization.
      /// </summary>
      string GetSummaryText(ReportData exportData)
      {
          string createExportTitleString;
          if (exportData.RowNames.Count > 0)
          {
              createExportTitleString = csLocalization.GetText(StringTable.Decode(19441));
          }
          else if (exportData.SubNames.Count > 0)
          {
              createExportTitleString = csLocalization.GetText("MainForm.CompareReport");
          }
          else
          {
              createExportTitleString = csLocalization.GetText("MainForm.FullReport");
          }
          return createExportTitleString;
      }

      /// <summary>
      /// When the label already contains the decoded marker, the new text is kept together with
      /// only the second space-separated token of the old text. For "A B C" that keeps "B".
      /// Otherwise, the whole old text is appended after the separator.
      /// </summary>
      void SetStatus(Label statusLabel, string text)
      {
          if (GetLabelText(statusLabel).Contains(StringTable.Decode(4879)))
          {
              string[] labelParts = GetLabelText(statusLabel).Split(new char[] { ' ' });
              SetControlText(statusLabel, text + StringTable.Decode(7748) + labelParts[1].Trim());
          }
          else
          {
              SetControlText(statusLabel, text + StringTable.Decode(7748) + GetLabelText(statusLabel));
          }
      }

      /// <summary>
      /// Writes one Excel row comparing old and new values column by column, starting the value
      /// index at 0. Each written origin is removed from remainingOrigins so the caller can tell
      /// which ids are still unreported. The value index moves the same way as in WriteReportRow.
      /// </summary>
      void FormatChangedRow(ref ExcelSheetWriter excelDocument, List<string> oldValues, List<string> colums, PartHeader excelPropperties, List<int> origins, ref List<int> remainingOrigins, List<string> newValues, int partId, RevisionReportParser types)
      {
          int uda_template_countInner = 0;
          origins.Sort();
          string toCell = string.Empty;
          for (int inter = 0; inter < origins.Count; inter++)
          {
              // The separator is added only once toCell is non-empty, so the first id has none
              // before it.
              if (string.Compare(toCell, string.Empty) != 0)
                  toCell += StringTable.Decode(29524);
              toCell += origins[inter];
              remainingOrigins.Remove(origins[inter]);
          }
          // By this point the origins have already been removed from remainingOrigins. An empty
          // old or new list returns with no cells and no NextRow.
          if (newValues.Count <= 0 || oldValues.Count <= 0)
              return;

          for (int id = 0; id < colums.Count; id++)
          {
              switch (ClassifyProperty(colums[id]))
              {
                  case ReportColumn.PartsId:
                      if (excelPropperties.partsId)
                          excelDocument.WriteCell(toCell, new CellStyle[] { CellStyle.Border });
                      break;
                  case ReportColumn.OriginNew:
                      if (excelPropperties.originNew)
                      {
                          // Leaves an empty cell and uses no value slot, because the decrement
                          // cancels the loop's increment.
                          excelDocument.NextColumn();
                          uda_template_countInner--;
                      }
                      break;
                  case ReportColumn.PartNumber:
                      if (excelPropperties.partNumber)
                      {
                          if (string.Compare(oldValues[uda_template_countInner], newValues[uda_template_countInner]) == 0)
                          {
                              excelDocument.WriteCell(newValues[uda_template_countInner], new CellStyle[] { CellStyle.Border });
                          }
                          else
                          {
                              // A changed part number is written as the new value, a localized
                              // word between decoded separators, then the old value, all in bold.
                              string separator = StringTable.Decode(7748) + csLocalization.GetText(StringTable.Decode(19629)) + StringTable.Decode(7748);
                              excelDocument.WriteCell(newValues[uda_template_countInner] + separator + oldValues[uda_template_countInner], new CellStyle[] { CellStyle.Border, CellStyle.Bold });
                          }
                      }
                      break;
                  case ReportColumn.AssemblyNumber:
                      if (excelPropperties.assemblyNumber)
                          WriteComparedCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner]);
                      break;
                  case ReportColumn.Phase:
                      if (excelPropperties.phase)
                      {
                          // Only the old value is passed through ReplaceDecimalSeparator before
                          // the comparison. On a match the raw new value is written plain, and
                          // otherwise the converted new value is written in bold.
                          if (string.Compare(ReplaceDecimalSeparator(oldValues[uda_template_countInner]), newValues[uda_template_countInner]) == 0)
                              excelDocument.WriteCell(newValues[uda_template_countInner], new CellStyle[] { CellStyle.Normal });
                          else
                              excelDocument.WriteCell(ReplaceDecimalSeparator(newValues[uda_template_countInner]), new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
                      }
                      break;
                  case ReportColumn.Profile:
                      if (excelPropperties.profile)
                          WriteComparedCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner]);
                      break;
                  case ReportColumn.Material:
                      if (excelPropperties.material)
                          WriteComparedCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner]);
                      break;
                  case ReportColumn.Length:
                      // Bold depends on the raw old and new strings, while the cell shows the
                      // rounded new value. Two raw values that round to the same text are
                      // therefore still shown in bold.
                      if (excelPropperties.length)
                          WriteMeasuredCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner], ReplaceDecimalSeparator(types.FormatRoundedValue(excelPropperties.lengthUnit, newValues[uda_template_countInner], excelPropperties.lengthDec).ToString()));
                      break;
                  case ReportColumn.Weight:
                      if (excelPropperties.weight)
                          WriteMeasuredCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner], ReplaceDecimalSeparator(types.FormatRoundedValue(excelPropperties.weightUnit, newValues[uda_template_countInner], excelPropperties.weightDec).ToString()));
                      break;
                  case ReportColumn.Volume:
                      if (excelPropperties.volume)
                          WriteMeasuredCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner], ReplaceDecimalSeparator(types.FormatRoundedValue(excelPropperties.volumeUnit, newValues[uda_template_countInner], excelPropperties.volumeDec).ToString()));
                      break;
                  case ReportColumn.Area:
                      if (excelPropperties.area)
                          WriteMeasuredCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner], ReplaceDecimalSeparator(types.FormatRoundedValue(excelPropperties.areaUnit, newValues[uda_template_countInner], excelPropperties.areaDec).ToString()));
                      break;
                  case ReportColumn.Name:
                      if (excelPropperties.name)
                          WriteComparedCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner]);
                      break;
                  case ReportColumn.Finish:
                      if (excelPropperties.finish)
                          WriteComparedCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner]);
                      break;
                  case ReportColumn.ClassNumber:
                      if (excelPropperties.classNumber)
                          WriteMeasuredCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner], ReplaceDecimalSeparator(newValues[uda_template_countInner]));
                      break;
                  case ReportColumn.ReferenceLine:
                      if (excelPropperties.referenceLine)
                      {
                          // Compares four consecutive numeric values from the current index and
                          // writes one of two localized texts. The extra 3 plus the loop increment
                          // move past the whole group.
                          WriteCheckCell(ref excelDocument, ValuesEqual(oldValues, newValues, uda_template_countInner, 4));
                          uda_template_countInner += 3;
                      }
                      break;
                  case ReportColumn.GeometryLocal:
                      if (excelPropperties.geometryLocal)
                      {
                          WriteCheckCell(ref excelDocument, ValuesEqual(oldValues, newValues, uda_template_countInner, 3));
                          uda_template_countInner += 2;
                      }
                      break;
                  case ReportColumn.GeometryGlobal:
                      if (excelPropperties.geometryGlobal)
                      {
                          WriteCheckCell(ref excelDocument, ValuesEqual(oldValues, newValues, uda_template_countInner, 4));
                          uda_template_countInner += 3;
                      }
                      break;
                  case ReportColumn.BoltsChanged:
                      if (excelPropperties.boltsChanged)
                      {
                          // A part counts as unchanged here when its id is not in boltsIdParts. No
                          // value slot is used.
                          WriteCheckCell(ref excelDocument, !boltsIdParts.Contains(partId));
                          uda_template_countInner--;
                      }
                      break;
                  case ReportColumn.PartCount:
                      if (excelPropperties.partCount)
                      {
                          // Shows how many origin ids were grouped into this row, and uses no
                          // value slot.
                          excelDocument.WriteCell(origins.Count.ToString(), new CellStyle[] { CellStyle.Normal });
                          uda_template_countInner--;
                      }
                      break;
                  default:
                      if ((excelPropperties.uda && colums[id].ToUpper().StartsWith("UDA.")) || (excelPropperties.template && colums[id].StartsWith("TEMPLATE.")))
                      {
                          WriteComparedCell(ref excelDocument, oldValues[uda_template_countInner], newValues[uda_template_countInner]);
                      }
                      break;
              }
              // Runs for every column, so a disabled column still moves the index by one.
              uda_template_countInner++;
          }
          excelDocument.NextRow();
      }

      /// <summary>
      /// Replaces every occurrence of one decoded table text with another. A null value throws
      /// NullReferenceException.
      /// </summary>
      static string ReplaceDecimalSeparator(string value)
      {
          return value.Replace(StringTable.Decode(20156), StringTable.Decode(7786));
      }

      /// <summary>
      /// Always writes the new value with a border, adding Bold when the culture-sensitive
      /// comparison finds the two strings differ.
      /// </summary>
      static void WriteComparedCell(ref ExcelSheetWriter excelDocument, string oldValue, string newValue)
      {
          if (string.Compare(oldValue, newValue) == 0)
              excelDocument.WriteCell(newValue, new CellStyle[] { CellStyle.Border });
          else
              excelDocument.WriteCell(newValue, new CellStyle[] { CellStyle.Border, CellStyle.Bold });
      }

      /// <summary>
      /// The same difference rule as WriteComparedCell, but it writes the given display text
      /// instead of newValue and uses the Normal style.
      /// </summary>
      static void WriteMeasuredCell(ref ExcelSheetWriter excelDocument, string oldValue, string newValue, string text)
      {
          if (string.Compare(oldValue, newValue) == 0)
              excelDocument.WriteCell(text, new CellStyle[] { CellStyle.Normal });
          else
              excelDocument.WriteCell(text, new CellStyle[] { CellStyle.Normal, CellStyle.Bold });
      }

      /// <summary>
      /// Writes the first localized text with a border when unchanged, and otherwise the second in
      /// bold.
      /// </summary>
      void WriteCheckCell(ref ExcelSheetWriter excelDocument, bool unchanged)
      {
          if (unchanged)
              excelDocument.WriteCell(csLocalization.GetText(StringTable.Decode(19340)), new CellStyle[] { CellStyle.Border });
          else
              excelDocument.WriteCell(csLocalization.GetText(StringTable.Decode(19350)), new CellStyle[] { CellStyle.Border, CellStyle.Bold });
      }

      /// <summary>
      /// Checks indices start through start + count - 1, so start 5 with count 4 covers 5, 6, 7 and
      /// 8. It returns false at the first pair that pelnovel.Compare.EQ rejects, and true for count
      /// 0. double.Parse uses the current culture and throws FormatException on non-numeric text.
      /// </summary>
      static bool ValuesEqual(List<string> oldValues, List<string> newValues, int start, int count)
      {
          for (int index = start; index < start + count; index++)
          {
              if (!pelnovel.Compare.EQ(double.Parse(oldValues[index]), double.Parse(newValues[index])))
                  return false;
          }
          return true;
      }

      #endregion
  }
}
