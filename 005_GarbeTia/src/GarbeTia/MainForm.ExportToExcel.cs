/*
 * Writes an Excel workbook that compares two model revisions assembly by assembly, and hands the
 * same values to reportSections as lines of text. The form's pendingRows, allAssembly, newAssembly
 * and deleteAssembly collections are read in that order. Matched pairs are removed from
 * allAssembly while pendingRows is written, so each pair is reported once. A modified assembly
 * takes two rows: the first from the first list of its pair, the second from the second list, with
 * a cell set bold where the two differ. New and deleted assemblies take one row each under their
 * own header. Every row follows the column order of the list that ParseAssemblyHeader fills, and
 * each column is recognised by a hash of its name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
//Local references
using Tekla.Structures.Dialog;
using TextStyle = ExcelSheetWriter.CellStyle;
namespace GarbeTia
{
public partial class MainForm : ApplicationFormBase
{
   /// <summary>
   /// Each row loop switches on StringHasher.ComputeHash of a report column name and compares it
   /// with these values. A name whose hash matches none of them goes to the default case, where it
   /// is written only if it passes the UDA or template prefix test. If the hashing changes, all of
   /// these values must change with it.
   /// </summary>
   private const uint IdColumnHash = 1458105184u;
   private const uint NewOriginColumnHash = 2476693356u;
   private const uint NameColumnHash = 1015553389u;
   private const uint PrefixColumnHash = 3495221737u;
   private const uint StartNumberColumnHash = 611737073u;
   /// <summary>
   /// The four status columns (moved, changed, weld, bolt) have cases only in the modified-assembly
   /// loops. In new and deleted rows their names reach the default case, and they take a cell there
   /// only if they pass the UDA or template prefix test.
   /// </summary>
   private const uint MovedColumnHash = 2228000365u;
   private const uint ChangedColumnHash = 1385161039u;
   private const uint WeldChangedColumnHash = 3566912926u;
   private const uint BoltChangedColumnHash = 864769057u;
   /// <summary>
   /// Length, profile, weight and volume are never checked against an assemblyHeader flag. Whenever
   /// they are in the column list they take a cell in every row of every section.
   /// </summary>
   private const uint LengthColumnHash = 3428718901u;
   private const uint ProfileColumnHash = 3419754368u;
   private const uint WeightColumnHash = 2570065113u;
   private const uint VolumeColumnHash = 1962243759u;

   //<summary> XLSX </summary>
   private void ExportToExcel(string excelPath, string excelSheetTitle, List<string> selectedReportUdaList)
   {
      //Read the selected report columns into the AssemblyHeader
      List<string> unusedReportUdas = new List<string>();
      // The loops below read flags, units and decimal counts from assemblyHeader and take their
      // column order from unusedReportUdas. Both are passed by reference to the parser together
      // with the user's selection. Every row loop walks unusedReportUdas from start to end, so its
      // order is the order of the cells in each row.
      AssemblyHeader assemblyHeader = new AssemblyHeader(ref unusedReportUdas);
      // The same parser instance is used later through FormatRoundedValue to format length, weight
      // and volume values with the header's units and decimal counts.
      RevisionReportParser exportToExcelClass = new RevisionReportParser(this);
      exportToExcelClass.ParseAssemblyHeader(ref assemblyHeader, ref unusedReportUdas, selectedReportUdaList);

      //<summary> Excel Report </summary>
      reportSections = new ArrayList();
      // Each modified assembly adds one text line here, whether it comes from the pending loop or
      // from the paired loop. New assemblies add theirs to the second list. Deleted assemblies add
      // none. Both lists end up in reportSections at the end of the method.
      List<string> exportDataToExcelFirst = new List<string>();
      List<string> exportDataToExcelSecond = new List<string>();
      // Reset for each assembly. Every value written is appended followed by the AssemblyReport014
      // text, so a finished line ends with that separator.
      string callBackText;
      // The writer keeps a current cell. WriteCell fills it and moves one column right, NextColumn
      // leaves it empty and moves one column right, and NextRow starts the next row. The row loops
      // rely on each reachable case taking exactly one column, so that values stay under their
      // column titles.
      ExcelSheetWriter eLogObject = new ExcelSheetWriter();
      eLogObject.Workbook.Author = csLocalization.GetText("FromTS");
      eLogObject.Workbook.Title = csLocalization.GetText("FromTS");
      //Creation des colonnes de fiches xlsx
      eLogObject.Worksheet.Name = csLocalization.GetText("AssemblyReport001");
      // Two empty rows come before the title block.
      eLogObject.NextRow();
      eLogObject.NextRow();
      // The title goes in the first column. The six NextColumn calls that follow leave columns two
      // to seven empty, so the date label falls in the eighth column and the date in the ninth.
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport003"), new TextStyle[0]);
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport004"), new TextStyle[0]);
      // Only the date part of the current time is used. The AssemblyReport005 text serves as the
      // .NET format string, so the localized resources decide how the date reads.
      eLogObject.WriteCell(DateTime.Now.Date.ToString(csLocalization.GetText("AssemblyReport005")), new TextStyle[0]);
      eLogObject.NextRow();
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport006") + ":", new TextStyle[0]);
      // Keeps the model name up to its first dot. For example, "Hall.db1" gives "Hall". A name
      // with no dot is written whole.
      eLogObject.WriteCell(model.GetInfo().ModelName.Split(new Char[] { '.' })[0], new TextStyle[0]);
      // The label and the model name take columns one and two. These five skips put the time label
      // in the eighth column and the time in the ninth, under the date cells of the row above.
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.NextColumn();
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport007"), new TextStyle[0]);
      // The full current time, formatted with the AssemblyReport008 text as the format string.
      eLogObject.WriteCell(DateTime.Now.ToString(csLocalization.GetText("AssemblyReport008")), new TextStyle[0]);
      eLogObject.NextRow();
      //Time stamps of the compared revisions
      string[] saveTime = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
      // saveTime comes from the right list box and currentTime from the left. Each selected item's
      // text is split on single spaces, and only parts 0 and 1 are written, so the text must hold
      // at least one space or the index reads below throw. For example, the text "a b c" gives the
      // cells "a" and "b".
      string[] currentTime = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
      // The AssemblyReport009 label stands alone, with an empty row after it, before the
      // AssemblyReport011 label and the two revision lines.
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport009") + ":", new TextStyle[0]);
      eLogObject.NextRow();
      eLogObject.NextRow();
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport011") + ":", new TextStyle[0]);
      eLogObject.NextRow();
      // The right-hand revision is labelled with the AssemblyReport012 text. The new-origin column
      // writes that same text in the first row of each modified pair, and AssemblyReport013 in the
      // second row, so each row can be matched to one of these two lines.
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport012"), new TextStyle[0]);
      eLogObject.NextColumn();
      // After the label one cell is left empty, so both parts of the revision text fall in columns
      // three and four.
      eLogObject.WriteCell(saveTime[0].ToString(), new TextStyle[0]);
      eLogObject.WriteCell(saveTime[1].ToString(), new TextStyle[0]);
      eLogObject.NextRow();
      // The left-hand revision, laid out like the line above it.
      eLogObject.WriteCell(csLocalization.GetText("AssemblyReport013"), new TextStyle[0]);
      eLogObject.NextColumn();
      eLogObject.WriteCell(currentTime[0].ToString(), new TextStyle[0]);
      eLogObject.WriteCell(currentTime[1].ToString(), new TextStyle[0]);
      // Ends the current row and leaves two empty rows before the first section.
      eLogObject.NextRow();
      eLogObject.NextRow();
      eLogObject.NextRow();
      int udaColumnCount = 0;
      // The modified-assemblies header is written only when there is something to list.
      // udaColumnCount keeps its value from AppendHeaderRows and sets where the UDA and template
      // values are read from at the tail of each row list.
      if (pendingRows.Count > 0 || allAssembly.Count > 0)
      {
         //Column titles of the modified assemblies
         udaColumnCount = AppendHeaderRows(eLogObject, unusedReportUdas, assemblyHeader, true, csLocalization.GetText("ModifiedAssemblies001"));
         // Data rows start on the row after the header.
         eLogObject.NextRow();
      }
      // Each pending row gives two sheet rows and one text line. If a pair in allAssembly has the
      // same id, that pair supplies the values for both rows and is removed from allAssembly. The
      // allAssembly loop below therefore writes only the pairs that were not matched here.
      for (int r = 0; r < pendingRows.Count; r++)
      {
         ArrayList innerList = pendingRows[r] as ArrayList;
         // Both variables start as the same ArrayList, so if no pair matches, every comparison
         // finds equal values and no cell is bold. The Insert that follows changes the stored list
         // in pendingRows itself: a boxed 1 goes in at index 5 and every item from 5 on moves up
         // one place. The indexes 6 to 14 read below are these shifted positions.
         ArrayList previousValues = pendingRows[r] as ArrayList;
         //Movement determination
         innerList.Insert(5, 1);

         // The id at index 0 must be integer text, or int.Parse throws a FormatException and the
         // export stops before anything is saved.
         int AssemblyPos = int.Parse(innerList[0].ToString());
         //Get all information of this assembly from all ArrayList.
         for (int s = 0; s < allAssembly.Count; s += 2)
         {
            // allAssembly holds consecutive pairs. Even indexes hold a first list, and the next
            // odd index holds its second list. Only the first list's id is compared.
            if (int.Parse((allAssembly[s] as ArrayList)[0].ToString()) == AssemblyPos)
            {
               // From here on, the second list of the pair supplies the second row and the values
               // that go into the text line.
               innerList = allAssembly[s + 1] as ArrayList;
               // Items 11 to 14 of the pending row are appended to the end of the second list.
               // That list object is still held by allAssembly until the removals below, so it is
               // changed in place.
               innerList.Add(previousValues[11]);
               innerList.Add(previousValues[12]);
               innerList.Add(previousValues[13]);
               innerList.Add(previousValues[14]);
               // The first list of the pair now supplies the first row. Its Count, which does not
               // include the four appended items, sets the UDA tail index below.
               previousValues = allAssembly[s] as ArrayList;
               // Removing s + 1 before s keeps index s pointing at the first list during the
               // second removal.
               allAssembly.RemoveAt(s + 1);
               allAssembly.RemoveAt(s);
            }
         }
         //save Dex
         int udaColumnsLeft = udaColumnCount;
         // The text line for this assembly starts empty. It is added to exportDataToExcelFirst
         // only after both rows are written.
         callBackText = string.Empty;

         // The first cell of the first row holds the first list's index 6 value. It is bold when
         // the second list's value differs. The comparison is on ToString text, so a number and a
         // string with the same text count as equal.
         if (previousValues[6].ToString() == innerList[6].ToString())
         {
            eLogObject.WriteCell(previousValues[6].ToString(), new TextStyle[] { TextStyle.Text });
         }
         else
         {
            eLogObject.WriteCell(previousValues[6].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
         }
         // The text line takes the second list's value, not the value shown in this row.
         callBackText = callBackText + innerList[6].ToString() + csLocalization.GetText("AssemblyReport014");

         // Columns are written in list order. A case that takes no cell (through continue when its
         // flag is off) moves every later value one column left, so the header must leave out the
         // same columns.
         for (int t = 0; t < unusedReportUdas.Count; t++)
         {
            string uda = unusedReportUdas[t];
            // The hash is computed again for every column of every row. The case taken decides
            // which list index fills the cell.
            switch (StringHasher.ComputeHash(uda))
            {
               case IdColumnHash:
                  // continue goes to the next column of the for loop. With the id flag off, this
                  // column takes no cell in this row.
                  if (!assemblyHeader.id) continue;
                  // Only the first row shows the id. The second row leaves this cell empty.
                  eLogObject.WriteCell(previousValues[0].ToString(), new TextStyle[] { TextStyle.Numeric });
                  // Assigning instead of appending starts the text over. Anything added before
                  // this column, including the index 6 value, is replaced by the AssemblyReport019
                  // and AssemblyReport018 texts and then the second list's id.
                  callBackText = csLocalization.GetText("AssemblyReport019") + csLocalization.GetText("AssemblyReport018");
                  callBackText = callBackText + innerList[0].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case NewOriginColumnHash:
                  if (!assemblyHeader.newOrigin) continue;
                  // Labels this row as belonging to the revision shown under AssemblyReport012 in
                  // the title block.
                  eLogObject.WriteCell(csLocalization.GetText("AssemblyReport012"), new TextStyle[0]);
                  break;
               case NameColumnHash:
                  if (!assemblyHeader.name) continue;
                  // Name at index 2. The first row shows the first list's value, and the cell is
                  // bold when the second list's value differs.
                  if (previousValues[2].ToString() == innerList[2].ToString())
                  {
                     eLogObject.WriteCell(previousValues[2].ToString(), new TextStyle[] { TextStyle.Text });
                  }
                  else
                  {
                     eLogObject.WriteCell(previousValues[2].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  callBackText = callBackText + innerList[2].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case PrefixColumnHash:
                  if (!assemblyHeader.prefix) continue;
                  // Prefix at index 3, handled like the name.
                  if (previousValues[3].ToString() == innerList[3].ToString())
                  {
                     eLogObject.WriteCell(previousValues[3].ToString(), new TextStyle[] { TextStyle.Text });
                  }
                  else
                  {
                     eLogObject.WriteCell(previousValues[3].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  callBackText = callBackText + innerList[3].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case StartNumberColumnHash:
                  if (!assemblyHeader.startNumber) continue;
                  // Start number at index 4, written as a numeric cell.
                  if (previousValues[4].ToString() == innerList[4].ToString())
                  {
                     eLogObject.WriteCell(previousValues[4].ToString(), new TextStyle[] { TextStyle.Numeric });
                  }
                  else
                  {
                     eLogObject.WriteCell(previousValues[4].ToString(), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  }
                  callBackText = callBackText + innerList[4].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case MovedColumnHash:
                  if (!assemblyHeader.moved) continue;
                  // The status columns are empty in the first row. Their markers appear only in
                  // the second row, read from items 11 to 14.
                  eLogObject.NextColumn();
                  break;
               case ChangedColumnHash:
                  if (!assemblyHeader.changed) continue;
                  eLogObject.NextColumn();
                  break;
               case WeldChangedColumnHash:
                  if (!assemblyHeader.weldChanged) continue;
                  eLogObject.NextColumn();
                  break;
               case BoltChangedColumnHash:
                  if (!assemblyHeader.boltChanged) continue;
                  eLogObject.NextColumn();
                  break;
               case LengthColumnHash:
                  // Unlike the columns above, length has no header flag. When the advanced box is
                  // off, the first row leaves the cell empty and the second row shows only an
                  // unchanged or changed marker. The text line gets the second list's raw value
                  // either way.
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[7].ToString() == innerList[7].ToString())
                     {
                        // Equality is tested on the unformatted strings, so bold marks any change
                        // in the raw value, whatever FormatRoundedValue then shows with the unit
                        // and decimal count.
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, previousValues[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, previousValues[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     eLogObject.NextColumn();
                  }
                  callBackText = callBackText + innerList[7].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case ProfileColumnHash:
                  // Profile at index 8 is text, so it is written as it stands, without unit
                  // formatting.
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[8].ToString() == innerList[8].ToString())
                     {
                        eLogObject.WriteCell(previousValues[8].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(previousValues[8].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     eLogObject.NextColumn();
                  }
                  callBackText = callBackText + innerList[8].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case WeightColumnHash:
                  // Weight at index 9, formatted with the weight unit and decimal count.
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[9].ToString() == innerList[9].ToString())
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, previousValues[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, previousValues[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     eLogObject.NextColumn();
                  }
                  callBackText = callBackText + innerList[9].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               // Volume at index 10, formatted with the volume unit and decimal count.
               case VolumeColumnHash:
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[10].ToString() == innerList[10].ToString())
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, previousValues[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, previousValues[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     eLogObject.NextColumn();
                  }
                  callBackText = callBackText + innerList[10].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               // A name that matches no fixed column is written only if the UDA flag is set and
               // its upper-cased form starts with the AssemblyReportMainForm029 text, or if the
               // template flag is set and the name itself starts with the
               // AssemblyReportMainForm030 text. The template test is case-sensitive. Any other
               // name takes no cell.
               default:
                  // UDA or Template
                  if ((assemblyHeader.uda && unusedReportUdas[t].ToUpper().StartsWith(csLocalization.GetText("AssemblyReportMainForm029"))) || (assemblyHeader.template && unusedReportUdas[t].StartsWith(csLocalization.GetText("AssemblyReportMainForm030"))))
                  {
                     // Reads UDA and template values from the end of the list, one step nearer the
                     // end per column. For example, with Count 20 and udaColumnCount 3 the indexes
                     // are 17, 18 and 19. If udaColumnCount exceeds Count, the index is negative and
                     // the read throws.
                     int tempX = previousValues.Count - udaColumnsLeft;
                     // The index comes from the earlier list, which never has the four status
                     // values appended, and is used on both lists.
                     if (previousValues[tempX].ToString() == innerList[tempX].ToString())
                     {
                        eLogObject.WriteCell(previousValues[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(previousValues[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                     callBackText = callBackText + innerList[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                     udaColumnsLeft--;
                  }
                  break;
            }
         }
         // Ends the first row of the pair.
         eLogObject.NextRow();

         // The tail count starts again, so the second row reads the UDA and template values from
         // the same indexes, in the same order, as the first row.
         udaColumnsLeft = udaColumnCount;
         //End of After Excel.
         //Befor Excel start

         if (previousValues[6].ToString() == innerList[6].ToString())
         {
            eLogObject.WriteCell(innerList[6].ToString(), new TextStyle[] { TextStyle.Text });
         }
         else {
            // When index 6 differs, one bold cell shows the second value, then the
            // AssemblyReport016 text between two AssemblyReport014 texts, then the first value.
            string tempAfterMethod = csLocalization.GetText("AssemblyReport014") + csLocalization.GetText("AssemblyReport016") + csLocalization.GetText("AssemblyReport014");
            eLogObject.WriteCell(innerList[6].ToString() + tempAfterMethod + previousValues[6].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
         }

         // The same column list is walked again, so each second-row value lands directly under the
         // first-row cell for the same column.
         for (int t = 0; t < unusedReportUdas.Count; t++)
         {
            string uda = unusedReportUdas[t];
            switch (StringHasher.ComputeHash(uda))
            {
               case IdColumnHash:
                  if (!assemblyHeader.id) continue;
                  // The id cell is left empty, because the first row already shows it.
                  eLogObject.NextColumn();
                  break;
               case NewOriginColumnHash:
                  if (!assemblyHeader.newOrigin) continue;
                  // Labels this row as belonging to the revision shown under AssemblyReport013.
                  eLogObject.WriteCell(csLocalization.GetText("AssemblyReport013"), new TextStyle[0]);
                  break;
               case NameColumnHash:
                  if (!assemblyHeader.name) continue;
                  // Name, prefix and start number show the second list's value. They are not added
                  // to the text line here, because the first row already added them.
                  if (previousValues[2].ToString() == innerList[2].ToString())
                  {
                     eLogObject.WriteCell(innerList[2].ToString(), new TextStyle[] { TextStyle.Text });
                  }
                  else
                  {
                     eLogObject.WriteCell(innerList[2].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  break;
               case PrefixColumnHash:
                  if (!assemblyHeader.prefix) continue;
                  if (previousValues[3].ToString() == innerList[3].ToString())
                  {
                     eLogObject.WriteCell(innerList[3].ToString(), new TextStyle[] { TextStyle.Text });
                  }
                  else
                  {
                     eLogObject.WriteCell(innerList[3].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  break;
               case StartNumberColumnHash:
                  if (!assemblyHeader.startNumber) continue;
                  if (previousValues[4].ToString() == innerList[4].ToString())
                  {
                     eLogObject.WriteCell(innerList[4].ToString(), new TextStyle[] { TextStyle.Numeric });
                  }
                  else
                  {
                     eLogObject.WriteCell(innerList[4].ToString(), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  }
                  break;
               case MovedColumnHash:
                  if (!assemblyHeader.moved) continue;
                  // A status item counts as set when its text equals the ModifiedAssemblies002
                  // text. Then the bold ReportColumnMoved label is shown. Any other value gives
                  // ReportColumnUnchanged. The raw item goes into the text line either way.
                  if (innerList[11].ToString() == csLocalization.GetText("ModifiedAssemblies002"))
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  else
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                  }
                  callBackText = callBackText + innerList[11].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case ChangedColumnHash:
                  if (!assemblyHeader.changed) continue;
                  // Uses the same rule with item 12. The cell shows the same ReportColumnMoved
                  // label as the moved column.
                  if (innerList[12].ToString() == csLocalization.GetText("ModifiedAssemblies002"))
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  else
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                  }
                  callBackText = callBackText + innerList[12].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case WeldChangedColumnHash:
                  if (!assemblyHeader.weldChanged) continue;
                  // Item 13, with the same rule and labels.
                  if (innerList[13].ToString() == csLocalization.GetText("ModifiedAssemblies002"))
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  else
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                  }
                  callBackText = callBackText + innerList[13].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case BoltChangedColumnHash:
                  if (!assemblyHeader.boltChanged) continue;
                  // Item 14, with the same rule and labels.
                  if (innerList[14].ToString() == csLocalization.GetText("ModifiedAssemblies002"))
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  }
                  else
                  {
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                  }
                  callBackText = callBackText + innerList[14].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case LengthColumnHash:
                  // With the advanced box checked, the second row shows the formatted second-list
                  // length.
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[7].ToString() == innerList[7].ToString())
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, innerList[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, innerList[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     // Without the advanced box, the cell shows whether the raw values differ
                     // rather than showing the values. The first row left this column empty in
                     // that mode.
                     if (previousValues[7].ToString() == innerList[7].ToString())
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                  }
                  callBackText = callBackText + innerList[7].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case ProfileColumnHash:
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[8].ToString() == innerList[8].ToString())
                     {
                        eLogObject.WriteCell(innerList[8].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(innerList[8].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     // Profile follows the same two modes as length.
                     if (previousValues[8].ToString() == innerList[8].ToString())
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                  }
                  callBackText = callBackText + innerList[8].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case WeightColumnHash:
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[9].ToString() == innerList[9].ToString())
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, innerList[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, innerList[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     // Weight follows the same two modes.
                     if (previousValues[9].ToString() == innerList[9].ToString())
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                  }
                  callBackText = callBackText + innerList[9].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case VolumeColumnHash:
                  if (advancedCheckBox.Checked)
                  {
                     if (previousValues[10].ToString() == innerList[10].ToString())
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, innerList[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, innerList[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                  }
                  else
                  {
                     // Volume follows the same two modes.
                     if (previousValues[10].ToString() == innerList[10].ToString())
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                  }
                  callBackText = callBackText + innerList[10].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               default:
                  // UDA
                  if (assemblyHeader.uda && unusedReportUdas[t].ToUpper().StartsWith(csLocalization.GetText("AssemblyReportMainForm029")))
                  {
                     // A UDA value is shown as it stands in both modes. Only template columns
                     // switch to a marker when the advanced box is off.
                     int tempX = previousValues.Count - udaColumnsLeft;
                     if (previousValues[tempX].ToString() == innerList[tempX].ToString())
                     {
                        eLogObject.WriteCell(innerList[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(innerList[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }

                     callBackText = callBackText + innerList[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                     udaColumnsLeft--;
                  }
                  // Template
                  else if (assemblyHeader.template && unusedReportUdas[t].StartsWith(csLocalization.GetText("AssemblyReportMainForm030")))
                  {
                     // Uses the same tail index as the matching first-row column, because udaColumnsLeft
                     // was reset and both loops decrement in the same order.
                     int tempX = previousValues.Count - udaColumnsLeft;
                     // In the first row a template value is shown whatever the advanced box says.
                     // Here, the second row shows the value only in advanced mode.
                     if (advancedCheckBox.Checked)
                     {
                        if (previousValues[tempX].ToString() == innerList[tempX].ToString())
                        {
                           eLogObject.WriteCell(innerList[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(innerList[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        // Without the advanced box, the template column shows only whether the two
                        // tail values differ.
                        if (previousValues[tempX].ToString() == innerList[tempX].ToString())
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }

                     callBackText = callBackText + innerList[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                     udaColumnsLeft--;
                  }
                  break;
            }
         }
         // One text line per pending row, added after both of its rows.
         exportDataToExcelFirst.Add(callBackText);
         eLogObject.NextRow();
         //End of Before.
      }

      // Only the pairs that no pending row matched are left here.
      if (allAssembly.Count > 0)
      {
         // The loop reads items r and r + 1 as a pair, so allAssembly must hold an even number of
         // items. With an odd count, allAssembly[r + 1] throws on the last pass.
         for (int r = 0; r < allAssembly.Count; r += 2)
         {
            // The first list supplies the first row, and the second list supplies the second row
            // and the text line. This is the same split as in the pending loop after a match.
            ArrayList BeforeTickTemp = allAssembly[r] as ArrayList;
            ArrayList AfterTickTemp = allAssembly[r + 1] as ArrayList;

            //start writing
            //After Excel start
            callBackText = string.Empty;
            // rowUdaColumnsLeft plays the same part as udaColumnsLeft in the pending loop.
            int rowUdaColumnsLeft = udaColumnCount;
            // Same first cell as in the pending loop. The first list's index 6 value is shown,
            // bold when the second list's value differs.
            if (BeforeTickTemp[6].ToString() == AfterTickTemp[6].ToString())
            {
               eLogObject.WriteCell(BeforeTickTemp[6].ToString(), new TextStyle[] { TextStyle.Text });
            }
            else {
               eLogObject.WriteCell(BeforeTickTemp[6].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
            }
            callBackText = callBackText + AfterTickTemp[6].ToString() + csLocalization.GetText("AssemblyReport014");

            for (int t = 0; t < unusedReportUdas.Count; t++)
            {
               string uda = unusedReportUdas[t];
               switch (StringHasher.ComputeHash(uda))
               {
                  case IdColumnHash:
                     if (!assemblyHeader.id) continue;
                     // The id is shown from the first list, and the text line starts over with the
                     // second list's id, as in the pending loop.
                     eLogObject.WriteCell(BeforeTickTemp[0].ToString(), new TextStyle[] { TextStyle.Numeric });
                     callBackText = csLocalization.GetText("AssemblyReport019") + csLocalization.GetText("AssemblyReport018");
                     callBackText = callBackText + AfterTickTemp[0].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case NewOriginColumnHash:
                     if (!assemblyHeader.newOrigin) continue;
                     eLogObject.WriteCell(csLocalization.GetText("AssemblyReport012"), new TextStyle[0]);
                     break;
                  case NameColumnHash:
                     if (!assemblyHeader.name) continue;
                     if (BeforeTickTemp[2].ToString() == AfterTickTemp[2].ToString())
                     {
                        eLogObject.WriteCell(BeforeTickTemp[2].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(BeforeTickTemp[2].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                     callBackText = callBackText + AfterTickTemp[2].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case PrefixColumnHash:
                     if (!assemblyHeader.prefix) continue;
                     if (BeforeTickTemp[3].ToString() == AfterTickTemp[3].ToString())
                     {
                        eLogObject.WriteCell(BeforeTickTemp[3].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(BeforeTickTemp[3].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                     callBackText = callBackText + AfterTickTemp[3].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case StartNumberColumnHash:
                     if (!assemblyHeader.startNumber) continue;
                     if (BeforeTickTemp[4].ToString() == AfterTickTemp[4].ToString())
                     {
                        eLogObject.WriteCell(BeforeTickTemp[4].ToString(), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(BeforeTickTemp[4].ToString(), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                     callBackText = callBackText + AfterTickTemp[4].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case MovedColumnHash:
                     if (!assemblyHeader.moved) continue;
                     // The status cells are left empty in the first row. The second row fills them
                     // with fixed labels.
                     eLogObject.NextColumn();
                     break;
                  case ChangedColumnHash:
                     if (!assemblyHeader.changed) continue;
                     eLogObject.NextColumn();
                     break;
                  case WeldChangedColumnHash:
                     if (!assemblyHeader.weldChanged) continue;
                     eLogObject.NextColumn();
                     break;
                  case BoltChangedColumnHash:
                     if (!assemblyHeader.boltChanged) continue;
                     eLogObject.NextColumn();
                     break;
                  case LengthColumnHash:
                     // With the advanced box off, the length cell is left empty here and the
                     // second row shows a marker.
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[7].ToString() == AfterTickTemp[7].ToString())
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, BeforeTickTemp[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric });
                        }
                        else
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, BeforeTickTemp[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        eLogObject.NextColumn();
                     }
                     callBackText = callBackText + AfterTickTemp[7].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case ProfileColumnHash:
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[8].ToString() == AfterTickTemp[8].ToString())
                        {
                           eLogObject.WriteCell(BeforeTickTemp[8].ToString(), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(BeforeTickTemp[8].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        eLogObject.NextColumn();
                     }
                     callBackText = callBackText + AfterTickTemp[8].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case WeightColumnHash:
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[9].ToString() == AfterTickTemp[9].ToString())
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, BeforeTickTemp[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric });
                        }
                        else
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, BeforeTickTemp[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        eLogObject.NextColumn();
                     }
                     callBackText = callBackText + AfterTickTemp[9].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case VolumeColumnHash:
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[10].ToString() == AfterTickTemp[10].ToString())
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, BeforeTickTemp[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric });
                        }
                        else
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, BeforeTickTemp[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        eLogObject.NextColumn();
                     }
                     callBackText = callBackText + AfterTickTemp[10].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  default:
                     // UDA or Template
                     if ((assemblyHeader.uda && unusedReportUdas[t].ToUpper().StartsWith(csLocalization.GetText("AssemblyReportMainForm029"))) || (assemblyHeader.template && unusedReportUdas[t].StartsWith(csLocalization.GetText("AssemblyReportMainForm030"))))
                     {
                        // Unlike the pending loop, the tail index here comes from the second
                        // list's Count, and it is used on both lists. For example, with Count 18
                        // and udaColumnCount 2 the indexes are 16 and 17. The first list must be
                        // at least that long, or the read throws.
                        int tempX = AfterTickTemp.Count - rowUdaColumnsLeft;
                        if (BeforeTickTemp[tempX].ToString() == AfterTickTemp[tempX].ToString())
                        {
                           eLogObject.WriteCell(BeforeTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(BeforeTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                        callBackText = callBackText + AfterTickTemp[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                        rowUdaColumnsLeft--;
                     }
                     break;
               }
            }
            // Ends the first row. The counter is reset just below, so the second row reads the
            // same tail indexes.
            eLogObject.NextRow();
            //Before Excel start
            rowUdaColumnsLeft = udaColumnCount;

            // The second row's first cell is written from the later list. Index 6 is already in
            // callBackText from the first row.
            if (BeforeTickTemp[6].ToString() == AfterTickTemp[6].ToString())
            {
               // The second row starts with the second list's index 6 value, bold when it differs
               // from the first list's value.
               eLogObject.WriteCell(AfterTickTemp[6].ToString(), new TextStyle[] { TextStyle.Text });
            }
            else
            {
               eLogObject.WriteCell(AfterTickTemp[6].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
            }

            for (int t = 0; t < unusedReportUdas.Count; t++)
            {
               string uda = unusedReportUdas[t];
               switch (StringHasher.ComputeHash(uda))
               {
                  case IdColumnHash:
                     if (!assemblyHeader.id) continue;
                     // The id cell is left empty in the second row.
                     eLogObject.NextColumn();
                     break;
                  case NewOriginColumnHash:
                     if (!assemblyHeader.newOrigin) continue;
                     // Labels the row with the AssemblyReport013 revision, as in the pending loop.
                     eLogObject.WriteCell(csLocalization.GetText("AssemblyReport013"), new TextStyle[0]);
                     break;
                  case NameColumnHash:
                     if (!assemblyHeader.name) continue;
                     if (BeforeTickTemp[2].ToString() == AfterTickTemp[2].ToString())
                     {
                        eLogObject.WriteCell(AfterTickTemp[2].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(AfterTickTemp[2].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                     // Unlike the pending loop, this row appends name, prefix and start number to
                     // the text line again, so each appears twice in it.
                     callBackText = callBackText + AfterTickTemp[2].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case PrefixColumnHash:
                     if (!assemblyHeader.prefix) continue;
                     if (BeforeTickTemp[3].ToString() == AfterTickTemp[3].ToString())
                     {
                        eLogObject.WriteCell(AfterTickTemp[3].ToString(), new TextStyle[] { TextStyle.Text });
                     }
                     else
                     {
                        eLogObject.WriteCell(AfterTickTemp[3].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     }
                     callBackText = callBackText + AfterTickTemp[3].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case StartNumberColumnHash:
                     if (!assemblyHeader.startNumber) continue;
                     if (BeforeTickTemp[4].ToString() == AfterTickTemp[4].ToString())
                     {
                        eLogObject.WriteCell(AfterTickTemp[4].ToString(), new TextStyle[] { TextStyle.Numeric });
                     }
                     else
                     {
                        eLogObject.WriteCell(AfterTickTemp[4].ToString(), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                     }
                     callBackText = callBackText + AfterTickTemp[4].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case MovedColumnHash:
                     if (!assemblyHeader.moved) continue;
                     // These four cells do not depend on the lists. Moved, weld and bolt always
                     // show ReportColumnUnchanged, and changed always shows the bold
                     // ReportColumnMoved label. The same labels, not raw values, go into the text
                     // line.
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     callBackText = callBackText + csLocalization.GetText("ReportColumnUnchanged") + csLocalization.GetText("AssemblyReport014");
                     break;
                  case ChangedColumnHash:
                     if (!assemblyHeader.changed) continue;
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     callBackText = callBackText + csLocalization.GetText("ReportColumnMoved") + csLocalization.GetText("AssemblyReport014");
                     break;
                  case WeldChangedColumnHash:
                     if (!assemblyHeader.weldChanged) continue;
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     callBackText = callBackText + csLocalization.GetText("ReportColumnUnchanged") + csLocalization.GetText("AssemblyReport014");
                     break;
                  case BoltChangedColumnHash:
                     if (!assemblyHeader.boltChanged) continue;
                     eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                     callBackText = callBackText + csLocalization.GetText("ReportColumnUnchanged") + csLocalization.GetText("AssemblyReport014");
                     break;
                  case LengthColumnHash:
                     // Length, profile, weight and volume follow the same two modes as the second
                     // row of the pending loop.
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[7].ToString() == AfterTickTemp[7].ToString())
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, AfterTickTemp[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric });
                        }
                        else
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, AfterTickTemp[7].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        if (BeforeTickTemp[7].ToString() == AfterTickTemp[7].ToString())
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     callBackText = callBackText + AfterTickTemp[7].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case ProfileColumnHash:
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[8].ToString() == AfterTickTemp[8].ToString())
                        {
                           eLogObject.WriteCell(AfterTickTemp[8].ToString(), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(AfterTickTemp[8].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        if (BeforeTickTemp[8].ToString() == AfterTickTemp[8].ToString())
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     callBackText = callBackText + AfterTickTemp[8].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case WeightColumnHash:
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[9].ToString() == AfterTickTemp[9].ToString())
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, AfterTickTemp[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric });
                        }
                        else
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, AfterTickTemp[9].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        if (BeforeTickTemp[9].ToString() == AfterTickTemp[9].ToString())
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     callBackText = callBackText + AfterTickTemp[9].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  case VolumeColumnHash:
                     if (advancedCheckBox.Checked)
                     {
                        if (BeforeTickTemp[10].ToString() == AfterTickTemp[10].ToString())
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, AfterTickTemp[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric });
                        }
                        else
                        {
                           eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, AfterTickTemp[10].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                        }
                     }
                     else
                     {
                        if (BeforeTickTemp[10].ToString() == AfterTickTemp[10].ToString())
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                     }
                     callBackText = callBackText + AfterTickTemp[10].ToString() + csLocalization.GetText("AssemblyReport014");
                     break;
                  default:
                     // UDA
                     if (assemblyHeader.uda && unusedReportUdas[t].ToUpper().StartsWith(csLocalization.GetText("AssemblyReportMainForm029")))
                     {
                        // Uses the second list's Count, like the first row of this pair, so both
                        // rows read the same tail items.
                        int tempX = AfterTickTemp.Count - rowUdaColumnsLeft;
                        if (BeforeTickTemp[tempX].ToString() == AfterTickTemp[tempX].ToString())
                        {
                           eLogObject.WriteCell(AfterTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                        }
                        else
                        {
                           eLogObject.WriteCell(AfterTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                        }
                        callBackText = callBackText + AfterTickTemp[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                        rowUdaColumnsLeft--;
                     }
                     // Template
                     else if (assemblyHeader.template && unusedReportUdas[t].StartsWith(csLocalization.GetText("AssemblyReportMainForm030")))
                     {
                        // A template column shows the value in advanced mode, and otherwise only
                        // whether the two values differ.
                        int tempX = AfterTickTemp.Count - rowUdaColumnsLeft;
                        if (advancedCheckBox.Checked)
                        {
                           if (BeforeTickTemp[tempX].ToString() == AfterTickTemp[tempX].ToString())
                           {
                              eLogObject.WriteCell(AfterTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                           }
                           else
                           {
                              eLogObject.WriteCell(AfterTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                           }
                        }
                        else
                        {
                           if (BeforeTickTemp[tempX].ToString() == AfterTickTemp[tempX].ToString())
                           {
                              eLogObject.WriteCell(csLocalization.GetText("ReportColumnUnchanged"), new TextStyle[] { TextStyle.Text });
                           }
                           else
                           {
                              eLogObject.WriteCell(csLocalization.GetText("ReportColumnMoved"), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                           }
                        }
                        callBackText = callBackText + AfterTickTemp[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                        rowUdaColumnsLeft--;
                     }
                     break;
               }
            }
            // One text line per pair. It joins the pending rows' lines in exportDataToExcelFirst.
            exportDataToExcelFirst.Add(callBackText);
            //End of Before.
            eLogObject.NextRow();
         }
      }
      //new
      if (newAssembly.Count > 0)
      {
         // Three empty rows separate this section from the one above. The header's return value
         // replaces udaColumnCount because new-assembly rows have their own tail layout.
         eLogObject.NextRow();
         eLogObject.NextRow();
         eLogObject.NextRow();
         udaColumnCount = AppendHeaderRows(eLogObject, unusedReportUdas, assemblyHeader, false, csLocalization.GetText("NewAssemblies001"));
         // New-assembly rows start on the row after their header.
         eLogObject.NextRow();
      }

      // Each new assembly has a single list and gives one row. Its layout differs from the
      // modified lists: index 5 is the first cell, then 0 id, 1 name, 2 prefix, 3 start number, 6
      // length, 7 profile, 8 weight, 9 volume. All values except the new-origin label are bold,
      // because nothing older exists to compare them with.
      for (int r = 0; r < newAssembly.Count; r++)
      {
         ArrayList BeforeTickTemp = newAssembly[r] as ArrayList;
         //Before Excel start
         callBackText = string.Empty;
         // Starts from the count returned by the new-assemblies header, not from the modified
         // section's count.
         int rowUdaColumnsLeft = udaColumnCount;
         // The index 5 value opens both the row and the text line.
         eLogObject.WriteCell(BeforeTickTemp[5].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
         callBackText = callBackText + BeforeTickTemp[5].ToString() + csLocalization.GetText("AssemblyReport014");

         for (int t = 0; t < unusedReportUdas.Count; t++)
         {
            string uda = unusedReportUdas[t];
            switch (StringHasher.ComputeHash(uda))
            {
               case IdColumnHash:
                  if (!assemblyHeader.id) continue;
                  eLogObject.WriteCell(BeforeTickTemp[0].ToString(), new TextStyle[] { TextStyle.Numeric });
                  // Assigning starts the text over here too, replacing the index 5 value that was
                  // added above.
                  callBackText = csLocalization.GetText("AssemblyReport019") + csLocalization.GetText("AssemblyReport018");
                  callBackText = callBackText + BeforeTickTemp[0].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case NewOriginColumnHash:
                  if (!assemblyHeader.newOrigin) continue;
                  // The new-origin column shows the NewAssemblies002 text instead of a revision
                  // label.
                  eLogObject.WriteCell(csLocalization.GetText("NewAssemblies002"), new TextStyle[0]);
                  break;
               case NameColumnHash:
                  if (!assemblyHeader.name) continue;
                  eLogObject.WriteCell(BeforeTickTemp[1].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[1].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case PrefixColumnHash:
                  if (!assemblyHeader.prefix) continue;
                  eLogObject.WriteCell(BeforeTickTemp[2].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[2].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case StartNumberColumnHash:
                  if (!assemblyHeader.startNumber) continue;
                  eLogObject.WriteCell(BeforeTickTemp[3].ToString(), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[3].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case LengthColumnHash:
                  // Length, profile, weight and volume are written whatever the advanced box says,
                  // always formatted and bold.
                  eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, BeforeTickTemp[6].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[6].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case ProfileColumnHash:
                  eLogObject.WriteCell(BeforeTickTemp[7].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[7].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case WeightColumnHash:
                  eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, BeforeTickTemp[8].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[8].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               case VolumeColumnHash:
                  eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, BeforeTickTemp[9].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  callBackText = callBackText + BeforeTickTemp[9].ToString() + csLocalization.GetText("AssemblyReport014");
                  break;
               // The status column names also arrive here. They take a cell only if they pass one
               // of the prefix tests below.
               default:
                  // UDA or Template
                  if ((assemblyHeader.uda && unusedReportUdas[t].ToUpper().StartsWith(csLocalization.GetText("AssemblyReportMainForm029"))) || (assemblyHeader.template && unusedReportUdas[t].StartsWith(csLocalization.GetText("AssemblyReportMainForm030"))))
                  {
                     // For example, with Count 12 and udaColumnCount 2, the two tail columns read
                     // indexes 10 and 11.
                     int tempX = BeforeTickTemp.Count - rowUdaColumnsLeft;
                     eLogObject.WriteCell(BeforeTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                     callBackText = callBackText + BeforeTickTemp[tempX].ToString() + csLocalization.GetText("AssemblyReport014");
                     rowUdaColumnsLeft--;
                  }
                  break;
            }
         }
         // New assemblies fill the second text list, one line each.
         exportDataToExcelSecond.Add(callBackText);
         eLogObject.NextRow();
      }

      //  delete
      if (deleteAssembly.Count > 0)
      {
         // Three empty rows separate the deleted section from the one above.
         eLogObject.NextRow();
         eLogObject.NextRow();
         eLogObject.NextRow();
         // Deleted assemblies use the same header routine, and udaColumnCount is recomputed for their layout.
         udaColumnCount = AppendHeaderRows(eLogObject, unusedReportUdas, assemblyHeader, false, csLocalization.GetText("DeletedAssemblies001"));
         // Deleted-assembly rows start on the row after their header.
         eLogObject.NextRow();
      }

      // Deleted assemblies use the same list layout as new ones and give one row each. No text
      // line is built for them.
      for (int r = 0; r < deleteAssembly.Count; r++)
      {
         ArrayList BeforeTickTemp = deleteAssembly[r] as ArrayList;
         //Before Excel start

         int rowUdaColumnsLeft = udaColumnCount;
         // The index 5 value opens the row. Unlike new rows, it is not bold.
         eLogObject.WriteCell(BeforeTickTemp[5].ToString(), new TextStyle[] { TextStyle.Text });

         for (int t = 0; t < unusedReportUdas.Count; t++)
         {
            string uda = unusedReportUdas[t];
            switch (StringHasher.ComputeHash(uda))
            {
               case IdColumnHash:
                  if (!assemblyHeader.id) continue;
                  eLogObject.WriteCell(BeforeTickTemp[0].ToString(), new TextStyle[] { TextStyle.Numeric });
                  break;
               case NewOriginColumnHash:
                  if (!assemblyHeader.newOrigin) continue;
                  // The new-origin column shows the DeletedAssemblies002 text.
                  eLogObject.WriteCell(csLocalization.GetText("DeletedAssemblies002"), new TextStyle[0]);
                  break;
               case NameColumnHash:
                  if (!assemblyHeader.name) continue;
                  // Name, prefix, id and start number are plain, but length, profile, weight and
                  // volume below are bold.
                  eLogObject.WriteCell(BeforeTickTemp[1].ToString(), new TextStyle[] { TextStyle.Text });
                  break;
               case PrefixColumnHash:
                  if (!assemblyHeader.prefix) continue;
                  eLogObject.WriteCell(BeforeTickTemp[2].ToString(), new TextStyle[] { TextStyle.Text });
                  break;
               case StartNumberColumnHash:
                  if (!assemblyHeader.startNumber) continue;
                  eLogObject.WriteCell(BeforeTickTemp[3].ToString(), new TextStyle[] { TextStyle.Numeric });
                  break;
               case LengthColumnHash:
                  // Written in every mode, formatted with the length unit and decimal count.
                  eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.lengthUnit, BeforeTickTemp[6].ToString(), assemblyHeader.lengthDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  break;
               case ProfileColumnHash:
                  eLogObject.WriteCell(BeforeTickTemp[7].ToString(), new TextStyle[] { TextStyle.Text, TextStyle.Bold });
                  break;
               case WeightColumnHash:
                  eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.weightUnit, BeforeTickTemp[8].ToString(), assemblyHeader.weightDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  break;
               case VolumeColumnHash:
                  eLogObject.WriteCell(exportToExcelClass.FormatRoundedValue(assemblyHeader.volumeUnit, BeforeTickTemp[9].ToString(), assemblyHeader.volumeDec), new TextStyle[] { TextStyle.Numeric, TextStyle.Bold });
                  break;
               default:
                  // UDA or Template
                  if ((assemblyHeader.uda && unusedReportUdas[t].ToUpper().StartsWith(csLocalization.GetText("AssemblyReportMainForm029"))) || (assemblyHeader.template && unusedReportUdas[t].StartsWith(csLocalization.GetText("AssemblyReportMainForm030"))))
                  {
                     // The tail index comes from this list's Count and the deleted header's column
                     // count.
                     int tempX = BeforeTickTemp.Count - rowUdaColumnsLeft;
                     eLogObject.WriteCell(BeforeTickTemp[tempX].ToString(), new TextStyle[] { TextStyle.Text });
                     rowUdaColumnsLeft--;
                  }
                  break;
            }
         }
         // Ends the row. No text line is kept for deleted assemblies.
         eLogObject.NextRow();
      }
      //------------------------------------------------------------------------------------
      //     Save-Excel
      //------------------------------------------------------------------------------------
      try
      {
         // The whole sheet is built in memory first. Nothing is written to excelPath until this
         // call.
         eLogObject.SaveWorkbook(excelPath);
      }
      catch (Exception)
      {
         // Any exception from saving shows an error box, and the method then goes on. The open
         // step and the reportSections entries below still run after a failed save.
         MessageBox.Show(this, csLocalization.GetText("AssemblyReport017"), csLocalization.GetText("AssemblyReport015"), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      if (OpenReportCheckBox.Checked)
      {
         // Opens the saved file whenever the box is checked, even if the save above failed.
         System.Diagnostics.Process.Start(excelPath);
      }
      // reportSections gets three items in a fixed order: the modified-assembly text lines, the
      // new-assembly text lines, then the ReportSectionsEnd text as a closing marker.
      reportSections.Add(exportDataToExcelFirst);
      reportSections.Add(exportDataToExcelSecond);
      reportSections.Add(csLocalization.GetText("ReportSectionsEnd"));
   }
}
}
