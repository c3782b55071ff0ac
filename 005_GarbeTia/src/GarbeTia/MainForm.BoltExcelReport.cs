/*
 * Writes a comparison of bolts between two revisions into a new Excel sheet through
 * ExcelSheetWriter. Its cursor moves only forward, through NextRow, NextColumn and WriteCell, so
 * the order of calls alone decides where each cell lands. A header block holds the model name, the
 * dates and the two list box selections. Changed bolts from changedBolts follow as old/new row
 * pairs, then new bolts and deleted bolts are written through AppendTokenText, with
 * CountMarkedItems called after each section title. Columns come from reportOrder, filtered by the
 * BoltHeader flags, and a running index maps each column to a slot in the bolt's ArrayList row.
 * The summary strings gathered along the way are placed in reportSections after the save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Dialog;
using System.Data.SQLite;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using TextStyle = ExcelSheetWriter.CellStyle;
using System.Diagnostics;
using pelnovel;
namespace GarbeTia
{
    #region Mainform

    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Builds the bolt revision report as an Excel sheet: a header block, then paired old/new
        /// rows for changed bolts, then new bolts, then deleted bolts, and saves it to fileName. It
        /// also replaces reportSections with the summary strings gathered here, so callers read
        /// reportSections only after this returns.
        /// </summary>
        private void ExportReport(string fileName, string documentStatus, List<string> reportOrder, BoltHeader boltHeader)
        {
            // options is a RevisionReportParser bound to this form. Here it rounds and formats
            // length and tolerance values, and it is also handed to AppendTokenText for the new
            // and deleted rows.
            RevisionReportParser options = new RevisionReportParser(this);
            // reportSections is replaced by a new empty list before any sheet work. If anything
            // below throws, readers find an empty list rather than the sections of an earlier
            // report.
            reportSections = new ArrayList();
            // markingInfo receives one string for each written changed pair and one for each new
            // bolt, in that order. Deleted bolts add nothing to it.
            List<string> markingInfo = new List<string>();
            List<string> emptyInfo = new List<string>();
            // cellString is shared by all three sections. It is reset before each pair or bolt, so
            // no text from one entry leaks into the next.
            string cellString = string.Empty;
            // One writer serves the whole report. Its Workbook and Worksheet are the objects that
            // get their properties set here and are saved at the end, so every cell goes to this
            // single sheet.
            ExcelSheetWriter xlWorkSheet = new ExcelSheetWriter();
            Excel.Workbook workBook = xlWorkSheet.Workbook;
            // Author and Title both take the 20100 text, decoded once for each property.
            string text = StringTable.Decode(20100);
            workBook.Author = text;
            Excel.Workbook titleBook = xlWorkSheet.Workbook;
            string title = StringTable.Decode(20100);
            titleBook.Title = title;
            Excel.Worksheet workSheet = xlWorkSheet.Worksheet;
            // The sheet tab is named with the localized 19195 text.
            string text2 = csLocalization.GetText(StringTable.Decode(19195));
            workSheet.Name = text2;
            // Two NextRow calls leave two blank rows above the title line.
            xlWorkSheet.NextRow();
            xlWorkSheet.NextRow();
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(41582)), new TextStyle[0]);
            // Six column moves push the date label well to the right of the title on the same row.
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19295)), new TextStyle[0]);
            // Date takes midnight as its time of day, so any time fields in the 19297 format would
            // show midnight. The next header row writes the full current time instead.
            xlWorkSheet.WriteCell(DateTime.Now.Date.ToString(StringTable.Decode(19297)), new TextStyle[0]);
            xlWorkSheet.NextRow();
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19316)) + StringTable.Decode(19592), new TextStyle[0]);
            // The model name is cut at its first dot and only the part before it is kept. A name
            // such as "Plant.db1" gives "Plant", and a name with no dot is written whole.
            xlWorkSheet.WriteCell(model.GetInfo().ModelName.Split(new char[]{'.'})[0], new TextStyle[0]);
            // The code treats each WriteCell as taking one column. Counted that way, one cell plus
            // six moves on the row above and two cells plus five moves here put both date labels
            // in the same column.
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.NextColumn();
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19201)), new TextStyle[0]);
            // The full current date and time are written beside the 19201 label, formatted with
            // the 19211 string.
            xlWorkSheet.WriteCell(DateTime.Now.ToString(StringTable.Decode(19211)), new TextStyle[0]);
            xlWorkSheet.NextRow();
            // The selected items of both list boxes are split on single spaces, and only the first
            // two parts are written further down. An item such as "A B C" gives A and B. An item
            // with no space makes the index [1] throw, and a null selection makes ToString throw.
            string[] array  = GetListBoxSelectedItem(rightListBox).ToString().Split(new char[] { ' ' });
            string[] array2 = GetListBoxSelectedItem(leftListBox).ToString().Split(new char[] { ' ' });
            // The 19228 label takes the 19592 suffix but gets no value cell. Two NextRow calls
            // follow, leaving a blank row before the next label.
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19228)) + StringTable.Decode(19592), new TextStyle[0]);
            xlWorkSheet.NextRow();
            xlWorkSheet.NextRow();
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19241)) + StringTable.Decode(19592), new TextStyle[0]);
            xlWorkSheet.NextRow();
            // The right list box goes under the 19418 label, the same label the 18925 column
            // writes on the old row of each pair. The left list box goes under 19432, the label of
            // the new row.
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19418)), new TextStyle[0]);
            // One column move leaves a gap between the label and the two split parts.
            xlWorkSheet.NextColumn();
            xlWorkSheet.WriteCell(array[0].ToString(), new TextStyle[0]);
            xlWorkSheet.WriteCell(array[1].ToString(), new TextStyle[0]);
            xlWorkSheet.NextRow();
            xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19432)), new TextStyle[0]);
            xlWorkSheet.NextColumn();
            xlWorkSheet.WriteCell(array2[0].ToString(), new TextStyle[0]);
            xlWorkSheet.WriteCell(array2[1].ToString(), new TextStyle[0]);
            xlWorkSheet.NextRow();
            xlWorkSheet.NextRow();
            // n stays 0 when changedBolts is empty. In that case the pair loop does not run, so
            // this default is never read.
            int n = 0;
            if (changedBolts.Count > 0)
            {
                // The section title and the CountMarkedItems call happen only when there is at
                // least one changed bolt.
                xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(45185)), new TextStyle[0]);
                xlWorkSheet.NextRow();
                // n comes from CountMarkedItems, called with the writer on the row after the
                // title. The pair test below compares slot n of the old and new rows.
                n = CountMarkedItems(xlWorkSheet);
            }
            // This row move runs whether or not the changed section title was written, so a blank
            // row always follows.
            xlWorkSheet.NextRow();
            // changedBolts holds bolts in pairs, the old revision at an even index and the new one
            // right after it. An odd count makes the last changedBolts[i + 1] read past the end
            // and throw.
            for (int i = 0; i < changedBolts.Count; i += 2)
            {
                // The as operator gives null for an element that is not an ArrayList. Indexing
                // such a row below would then throw NullReferenceException.
                ArrayList oldBolt = changedBolts[i] as ArrayList;
                ArrayList newBolt = changedBolts[i + 1] as ArrayList;
                // A pair is written only when the value at index n is the same integer in both
                // rows; other pairs add no rows and no summary text. Both values must parse as
                // integers, or int.Parse throws and the whole export stops before anything is
                // saved.
                if (int.Parse(oldBolt[n].ToString()) == int.Parse(newBolt[n].ToString()))
                {
                    // cellString is cleared for each written pair, so summary text never carries
                    // from one pair to the next.
                    cellString = string.Empty;
                    // text3 and compareStateResult start each pair as the localized 19340 text.
                    // They switch to 19350 only when the distance or moved-bolt check finds a
                    // difference, so one pair's result is not carried into the next.
                    string text3 = csLocalization.GetText(StringTable.Decode(19340));
                    string compareStateResult = csLocalization.GetText(StringTable.Decode(19340));
                    // newMarkMarkLoc is the index into the bolt row for the current report column.
                    // It starts at 1 when the 18914 column is absent from reportOrder, so the data
                    // index skips the first slot whether or not that column is listed.
                    int newMarkMarkLoc = 0;
                    if (!reportOrder.Contains(StringTable.Decode(18914)))
                    {
                        newMarkMarkLoc = 1;
                    }
                    // First pass writes the old row and, in the same walk, builds cellString from
                    // the new values, each followed by the 7748 separator. Every branch here must
                    // move newMarkMarkLoc exactly as the matching branch of the second pass does,
                    // or the two rows read different fields.
                    for (int j = 0; j < reportOrder.Count; j++)
                    {
                        // In the first pass, a fixed column whose flag is off still uses its data
                        // slot, because there is no decrement. The index stays in step with the
                        // row layout, but no cell is written, so later cells sit one column
                        // further left.
                        if (reportOrder[j] == StringTable.Decode(18914))
                        {
                            if (boltHeader.id)
                            {
                                // The old id is written to the sheet. The new id reaches only the
                                // summary text.
                                xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                // cellString is reset here rather than appended to, so whatever
                                // was gathered before the 18914 column is dropped. Moving this
                                // column later in reportOrder changes the summary text.
                                cellString = csLocalization.GetText(StringTable.Decode(41398)) + StringTable.Decode(19374);
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else  if (reportOrder[j] == StringTable.Decode(18925))
                        {
                            // The 18925 column writes a label naming the row instead of data:
                            // 19418 on the old row and 19432 on the new one.
                            if (boltHeader.newOrigin)
                            {
                                xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19418)), new TextStyle[0]);
                            }
                            // The 18925 column has no data slot in the row. The decrement cancels
                            // the increment at the end of the loop, so the next column reads the
                            // same index.
                            newMarkMarkLoc--;
                        }
                        else if (reportOrder[j] == StringTable.Decode(45660))
                        {
                            // Size follows the pattern most fixed columns use. The old value is
                            // written, in bold when its text differs from the new value, and the
                            // new value is added to the summary with a 7748 separator.
                            if (boltHeader.size)
                            {
                                // Values are compared as strings, so a number with different
                                // formatting in the two rows counts as changed and is bolded.
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45657))
                        {
                            // Standard is written left aligned. Size and number, which hold
                            // numeric values, are right aligned.
                            if (boltHeader.standard)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45666))
                        {
                            // Type uses the same string comparison and left alignment as standard.
                            if (boltHeader.type)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(18847))
                        {
                            // Equality is tested on the raw strings before formatting. Raw values
                            // such as 10.001 and 10.004 are shown in bold even if
                            // FormatRoundedValue displays both with the same text.
                            if (boltHeader.length)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    // Length is rounded and formatted in the chosen unit, then the
                                    // 20156 text is replaced by 7786, so old and new cells share
                                    // one display format.
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.lengthUnit, oldBolt[newMarkMarkLoc].ToString(), boltHeader.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.lengthUnit, oldBolt[newMarkMarkLoc].ToString(), boltHeader.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                                // The summary gets the new length with the same unit, decimals and
                                // replacement as the cell, so the summary text and the sheet show
                                // one format.
                                cellString = cellString + options.FormatRoundedValue(boltHeader.lengthUnit, newBolt[newMarkMarkLoc].ToString(), boltHeader.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45679))
                        {
                            // Number is compared and written as raw text, right aligned, with no
                            // rounding.
                            if (boltHeader.number)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45686))
                        {
                            // Shape is compared as raw text and written left aligned.
                            if (boltHeader.shape)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45692))
                        {
                            // Tolerance follows the same steps as length, but uses its own unit
                            // and decimal settings from boltHeader.
                            if (boltHeader.tolerance)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.toleranceUnit, oldBolt[newMarkMarkLoc].ToString(), boltHeader.toleranceDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.toleranceUnit, oldBolt[newMarkMarkLoc].ToString(), boltHeader.toleranceDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                                // The summary takes the new tolerance formatted exactly like the
                                // cell.
                                cellString = cellString + options.FormatRoundedValue(boltHeader.toleranceUnit, newBolt[newMarkMarkLoc].ToString(), boltHeader.toleranceDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45574))
                        {
                            // Hole type is compared as raw text and written left aligned.
                            if (boltHeader.holeType)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45583) || reportOrder[j] == StringTable.Decode(45598))
                        {
                            // The two slotted hole columns share one branch, and either flag turns
                            // on both. The raw value is written without the rounding used for
                            // length and tolerance.
                            if (boltHeader.slottedHoleX || boltHeader.slottedHoleY)
                            {
                                // Slot values are compared as raw strings before the 20156
                                // replacement, so the bold choice rests on the stored text.
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                                // The summary takes the new slot value as stored, without the
                                // 20156 replacement applied to the cell.
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45613))
                        {
                            // Rotate slots is written as the raw stored text, left aligned.
                            if (boltHeader.rotateSlots)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45617))
                        {
                            // The bolt column writes mapped text rather than the stored value.
                            if (boltHeader.bolt)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    // The stored value is upper-cased and tested against 41573. A
                                    // match shows the localized 19350 text, and anything else
                                    // shows 19340. Bold still uses the case-sensitive raw
                                    // comparison, so values that differ only in letter case show
                                    // the same text in bold.
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                // The summary applies the same 41573 mapping to the new value, so
                                // it holds display text, not the stored flag.
                                cellString = cellString + (newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340))) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45785) || reportOrder[j] == StringTable.Decode(45794) || reportOrder[j] == StringTable.Decode(45803))
                        {
                            // Any one washer flag turns on all three washer columns, in both passes.
                            if (boltHeader.washer1 || boltHeader.washer2 || boltHeader.washer3)
                            {
                                // Washer columns use the same upper-case test against 41573 and
                                // the same two localized texts.
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + (newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340))) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45630) || reportOrder[j] == StringTable.Decode(45765) || reportOrder[j] == StringTable.Decode(45772) || reportOrder[j] == StringTable.Decode(45771) || reportOrder[j] == StringTable.Decode(45778))
                        {
                            // The five hole columns share one branch and any one hole flag turns
                            // on all of them; each column still reads its own index.
                            if (boltHeader.hole1 || boltHeader.hole2 || boltHeader.hole3 || boltHeader.hole4 || boltHeader.hole5)
                            {
                                // Each hole column maps its own slot through the 41573 test, like
                                // the bolt and washer columns.
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + (newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340))) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45820) || reportOrder[j] == StringTable.Decode(45818))
                        {
                            // Either nut flag turns on both nut columns. Their values use the same
                            // 41573 mapping.
                            if (boltHeader.nut1 || boltHeader.nut2)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                                cellString = cellString + (newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340))) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45696) || reportOrder[j] == StringTable.Decode(45712) || reportOrder[j] == StringTable.Decode(45727) || reportOrder[j] == StringTable.Decode(45734) || reportOrder[j] == StringTable.Decode(45741))
                        {
                            // Any part flag turns on all five part columns, in both passes.
                            if (boltHeader.partToBoldTo || boltHeader.part1 || boltHeader.part2 || boltHeader.part3 || boltHeader.part4)
                            {
                                // Part values are compared as raw strings. A value that differs
                                // but equals 41569 in the old row still gives a blank cell, not a
                                // bold one.
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    // A value equal to the 41569 text leaves the cell blank but
                                    // still takes a column, so the cells after it stay in line
                                    // with the old row.
                                    if (oldBolt[newMarkMarkLoc].ToString() == StringTable.Decode(41569))
                                    {
                                        xlWorkSheet.NextColumn();
                                    }
                                    else
                                    {
                                        // Part values are written right aligned, unlike the mapped
                                        // flag columns.
                                        xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                    }
                                }
                                else  if (oldBolt[newMarkMarkLoc].ToString() == StringTable.Decode(41569))
                                {
                                    xlWorkSheet.NextColumn();
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                                // In the summary text the 41569 value becomes an empty entry, yet
                                // the 7748 separator is still added, so the number of fields does
                                // not change.
                                cellString = cellString + (newBolt[newMarkMarkLoc].ToString() == StringTable.Decode(41569) ? string.Empty : newBolt[newMarkMarkLoc].ToString()) + StringTable.Decode(7748);
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45748))
                        {
                            // The 18925 entry and this column differ in width. This column reads
                            // two adjacent values (index and index + 1) and writes no cell in the
                            // old row; the changed/unchanged result goes into the new row.
                            if (boltHeader.distanceBetweenBolt)
                            {
                                // Distance compares two adjacent slots as strings. A difference in
                                // either one marks the pair as changed.
                                if (oldBolt[newMarkMarkLoc].ToString() != newBolt[newMarkMarkLoc].ToString() ||
                                     oldBolt[newMarkMarkLoc + 1].ToString() != newBolt[newMarkMarkLoc + 1].ToString())
                                {
                                    // text3 starts as the localized 19340 text and changes to
                                    // 19350 when either value differs. The second pass reads text3
                                    // again, so it must not be reset between the two passes.
                                    text3 = csLocalization.GetText(StringTable.Decode(19350));
                                }
                                xlWorkSheet.NextColumn();
                                // The summary gets text3 as it stands after the check, followed by
                                // the 7748 separator.
                                cellString = cellString + text3 + StringTable.Decode(7748);
                            }
                            // This column uses two slots. With the increment at the end of the
                            // loop, the index moves on by two.
                            newMarkMarkLoc++;
                        }
                        else if (reportOrder[j] == StringTable.Decode(45898))
                        {
                            // The moved-bolt check parses three adjacent values as doubles and
                            // compares them with pelnovel.Compare.NE. Each of the three must
                            // parse, or double.Parse throws.
                            if (boltHeader.movedBolts)
                            {
                                // double.Parse uses the current culture, so the stored coordinates
                                // must use that culture's number format. pelnovel.Compare.NE
                                // decides what counts as a difference.
                                if (pelnovel.Compare.NE(double.Parse(oldBolt[newMarkMarkLoc].ToString()), double.Parse(newBolt[newMarkMarkLoc].ToString())) ||
                                     pelnovel.Compare.NE(double.Parse(oldBolt[newMarkMarkLoc + 1].ToString()), double.Parse(newBolt[newMarkMarkLoc + 1].ToString())) ||
                                     pelnovel.Compare.NE(double.Parse(oldBolt[newMarkMarkLoc + 2].ToString()), double.Parse(newBolt[newMarkMarkLoc + 2].ToString())))
                                {
                                    // A true result from any of the three comparisons switches the
                                    // state text to 19350.
                                    compareStateResult = csLocalization.GetText(StringTable.Decode(19350));
                                }
                                // The old row leaves this cell empty. The result appears only on
                                // the new row and in the summary.
                                xlWorkSheet.NextColumn();
                                cellString = cellString + compareStateResult + StringTable.Decode(7748);
                            }
                            // Three slots for this column: += 2 here plus the loop increment. For
                            // example, if this column starts at index 7, the next column reads
                            // index 10.
                            newMarkMarkLoc += 2;
                        }
                        else if ((boltHeader.uda && reportOrder[j].ToUpper().StartsWith(StringTable.Decode(19091))) || (boltHeader.template && reportOrder[j].StartsWith(StringTable.Decode(19104))))
                        {
                            // UDA and template values are compared and written as raw text, left
                            // aligned, with no unit formatting.
                            if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                            {
                                xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                            }
                            else
                            {
                                xlWorkSheet.WriteCell(oldBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                            }
                            cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                        }
                        else
                        {
                            // Any column not matched above takes no data slot: the decrement
                            // cancels the increment below.
                            newMarkMarkLoc--;
                        }
                        // Each column moves the index on by one here, after branches with no slot
                        // or several slots have adjusted it. With reportOrder [18914, 18925,
                        // 45660], 18914 reads slot 0, 18925 reads none, and 45660 reads slot 1.
                        newMarkMarkLoc++;
                    }
                    // One summary entry per written pair is added. If a column reset cellString,
                    // the entry holds only the text gathered after that reset.
                    markingInfo.Add(cellString);
                    // Moves to a fresh row, so the new values sit directly under the old row.
                    xlWorkSheet.NextRow();
                    // The second pass starts where the first did, so both rows read the same fields.
                    newMarkMarkLoc = reportOrder.Contains(StringTable.Decode(18914)) ? 0 : 1;
                    // Second pass writes the new row under the old one in the same column order.
                    // Changed values are bolded again, so a difference shows in both rows.
                    for (int j = 0; j < reportOrder.Count; j++)
                    {
                        // The second pass repeats the first pass's column tests and slot moves,
                        // but writes the new values. Any branch that moved the index differently
                        // would shift every later column of the new row.
                        if (reportOrder[j] == StringTable.Decode(18914))
                        {
                            if (boltHeader.id)
                            {
                                // The id is shown only in the old row; here the column is skipped
                                // so the cells below stay in line with the row above.
                                xlWorkSheet.NextColumn();
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(18925))
                        {
                            if (boltHeader.newOrigin)
                            {
                                // The new row's label is 19432, matching the label the header
                                // block uses for the left list box.
                                xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(19432)), new TextStyle[0]);
                            }
                            // Same decrement as in the first pass, so both passes give 18925 no
                            // data slot.
                            newMarkMarkLoc--;
                        }
                        else  if (reportOrder[j] == StringTable.Decode(45660))
                        {
                            // The bold test is the same old-against-new comparison, so a changed
                            // size is bold in both rows.
                            if (boltHeader.size)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45657))
                        {
                            // Standard is written left aligned from the new row.
                            if (boltHeader.standard)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45666))
                        {
                            // Type is written from the new row, left aligned and bold on
                            // difference.
                            if (boltHeader.type)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else  if (reportOrder[j] == StringTable.Decode(18847))
                        {
                            // The same unit and decimals as in the first pass, so both rows of a
                            // pair share one display format.
                            if (boltHeader.length)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.lengthUnit, newBolt[newMarkMarkLoc].ToString(), boltHeader.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.lengthUnit, newBolt[newMarkMarkLoc].ToString(), boltHeader.lengthDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45679))
                        {
                            // Number is written from the new row as raw text, right aligned.
                            if (boltHeader.number)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45686))
                        {
                            // Shape is written from the new row, left aligned.
                            if (boltHeader.shape)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45692))
                        {
                            // Tolerance is formatted with toleranceUnit and toleranceDec, as in
                            // the old row.
                            if (boltHeader.tolerance)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.toleranceUnit, newBolt[newMarkMarkLoc].ToString(), boltHeader.toleranceDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(options.FormatRoundedValue(boltHeader.toleranceUnit, newBolt[newMarkMarkLoc].ToString(), boltHeader.toleranceDec).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45574))
                        {
                            // Hole type is written from the new row, left aligned.
                            if (boltHeader.holeType)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45583) || reportOrder[j] == StringTable.Decode(45598))
                        {
                            // Slot values get the 20156 replacement but no rounding, as in the old
                            // row.
                            if (boltHeader.slottedHoleX || boltHeader.slottedHoleY)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45613))
                        {
                            // Rotate slots is written from the new row as raw text.
                            if (boltHeader.rotateSlots)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45617))
                        {
                            // The new value goes through the same 41573 mapping, so a stored value
                            // that matches only after upper-casing still shows 19350.
                            if (boltHeader.bolt)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45785) || reportOrder[j] == StringTable.Decode(45794) || reportOrder[j] == StringTable.Decode(45803))
                        {
                            // Washer columns map the new value with the 41573 test.
                            if (boltHeader.washer1 || boltHeader.washer2 || boltHeader.washer3)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45630) || reportOrder[j] == StringTable.Decode(45765) || reportOrder[j] == StringTable.Decode(45772) || reportOrder[j] == StringTable.Decode(45771) || reportOrder[j] == StringTable.Decode(45778))
                        {
                            // Hole columns map the new value exactly as the first pass mapped the
                            // old one.
                            if (boltHeader.hole1 || boltHeader.hole2 || boltHeader.hole3 || boltHeader.hole4 || boltHeader.hole5)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45820) || reportOrder[j] == StringTable.Decode(45818))
                        {
                            // Nut columns map the new value with the same test.
                            if (boltHeader.nut1 || boltHeader.nut2)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString().ToUpper() == StringTable.Decode(41573) ? csLocalization.GetText(StringTable.Decode(19350)) : csLocalization.GetText(StringTable.Decode(19340)), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45696) || reportOrder[j] == StringTable.Decode(45712) || reportOrder[j] == StringTable.Decode(45727) || reportOrder[j] == StringTable.Decode(45734) || reportOrder[j] == StringTable.Decode(45741))
                        {
                            // Part columns follow the same rules as in the first pass, but read
                            // from the new row.
                            if (boltHeader.partToBoldTo || boltHeader.part1 || boltHeader.part2 || boltHeader.part3 || boltHeader.part4)
                            {
                                if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                                {
                                    // Here the blank test looks at the new value, while the first
                                    // pass looked at the old one. When only one of them equals
                                    // 41569, one row shows an empty cell and the other a bold
                                    // value.
                                    if (newBolt[newMarkMarkLoc].ToString() == StringTable.Decode(41569))
                                    {
                                        xlWorkSheet.NextColumn();
                                    }
                                    else
                                    {
                                        xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight });
                                    }
                                }
                                else if (newBolt[newMarkMarkLoc].ToString() == StringTable.Decode(41569))
                                {
                                    xlWorkSheet.NextColumn();
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignRight, TextStyle.Bold });
                                }
                            }
                        }
                        else if (reportOrder[j] == StringTable.Decode(45748))
                        {
                            // With the distance flag off, nothing is written, but the extra index
                            // step below still runs, as it does in the first pass.
                            if (boltHeader.distanceBetweenBolt)
                            {
                                // text3 holds localized text, while the comparison is against the
                                // undecoded 10447 resource, so the bold choice depends on whether
                                // that localized text equals it.
                                if (text3 != StringTable.Decode(10447))
                                {
                                    xlWorkSheet.WriteCell(text3, new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(text3, new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                            // The same extra step as in the first pass, so the column after
                            // distance reads the same slot in both rows.
                            newMarkMarkLoc++;
                        }
                        else if (reportOrder[j] == StringTable.Decode(45898))
                        {
                            // compareStateResult still holds the value set during the first pass
                            // for this pair.
                            if (boltHeader.movedBolts)
                            {
                                if (compareStateResult != StringTable.Decode(10447))
                                {
                                    xlWorkSheet.WriteCell(compareStateResult, new TextStyle[] { TextStyle.AlignLeft });
                                }
                                else
                                {
                                    xlWorkSheet.WriteCell(compareStateResult, new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                                }
                            }
                            // Two extra steps plus the loop increment give the moved-bolt column
                            // three slots, matching the first pass.
                            newMarkMarkLoc += 2;
                        }
                        else if ((boltHeader.uda && reportOrder[j].ToUpper().StartsWith(StringTable.Decode(19091))) || (boltHeader.template && reportOrder[j].StartsWith(StringTable.Decode(19104))))
                        {
                            // UDA and template columns write the new value, bold when it differs
                            // from the old one.
                            if (oldBolt[newMarkMarkLoc].ToString() == newBolt[newMarkMarkLoc].ToString())
                            {
                                xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft });
                            }
                            else
                            {
                                xlWorkSheet.WriteCell(newBolt[newMarkMarkLoc].ToString(), new TextStyle[] { TextStyle.AlignLeft, TextStyle.Bold });
                            }
                            // This is the only branch in the second pass that adds to cellString.
                            // The text is added after cellString was already stored in
                            // markingInfo, so it never reaches the summary.
                            cellString = cellString + newBolt[newMarkMarkLoc].ToString() + StringTable.Decode(7748);
                        }
                        else
                        {
                            // An unmatched column takes no data slot, as in the first pass.
                            newMarkMarkLoc--;
                        }
                        // The shared increment, which keeps the index equal to the one the first
                        // pass had at the same column.
                        newMarkMarkLoc++;
                    }
                    // A blank spacer row follows each old/new pair.
                    xlWorkSheet.NextRow();
                }
            }
            // The new-bolt title and the CountMarkedItems call appear only when there is at least
            // one new bolt.
            if (newBolts.Count != 0)
            {
                xlWorkSheet.NextRow();
                xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(41558)), new TextStyle[0]);
                xlWorkSheet.NextRow();
                // The return value is dropped here. Only the changed section uses it, as the index
                // of the integer compared for each pair.
                CountMarkedItems(xlWorkSheet);
                xlWorkSheet.NextRow();
            }
            // Each new bolt gets one row. With an empty list, nothing is written.
            for (int k = 0; k < newBolts.Count; k++)
            {
                // A non-ArrayList element becomes null here before it is passed to
                // AppendTokenText.
                ArrayList boltInfo = newBolts[k] as ArrayList;
                cellString = string.Empty;
                // The false flag marks the row as a new bolt. New bolt rows add their text to
                // markingInfo, while deleted bolt rows do not.
                AppendTokenText(ref cellString, xlWorkSheet, boltInfo, options, false);
                // Each new bolt goes on its own row.
                xlWorkSheet.NextRow();
                // New-bolt entries follow all changed-pair entries in markingInfo.
                markingInfo.Add(cellString);
            }
            // The deleted-bolt title appears only when there is at least one deleted bolt.
            if (deletedBolts.Count != 0)
            {
                xlWorkSheet.NextRow();
                xlWorkSheet.WriteCell(csLocalization.GetText(StringTable.Decode(41403)), new TextStyle[0]);
                xlWorkSheet.NextRow();
                // As in the new-bolt section, the return value is not used.
                CountMarkedItems(xlWorkSheet);
                xlWorkSheet.NextRow();
            }
            for (int l = 0; l < deletedBolts.Count; l++)
            {
                // A non-ArrayList element becomes null here before it is passed to
                // AppendTokenText.
                ArrayList deletedBoltInfo = deletedBolts[l] as ArrayList;
                cellString = string.Empty;
                // Deleted bolts are written with the true flag, and their cellString is thrown
                // away, so they add nothing to the summary.
                AppendTokenText(ref cellString, xlWorkSheet, deletedBoltInfo, options, true);
                // Each deleted bolt takes one row, in list order.
                xlWorkSheet.NextRow();
            }
            try
            {
                // A failed save shows a message and goes on. The open step and the reportSections
                // update below still run even though the file may not have been written.
                xlWorkSheet.SaveWorkbook(fileName);
            }
            catch (Exception e)
            {
                e.ToString();
                // The message box is owned by this form, with the Hand icon and the 93 text as its
                // caption. The exception details are not shown to the user.
                MessageBox.Show(this, csLocalization.GetText(StringTable.Decode(20104)), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Opening the saved workbook depends on includeDeletedCheckBox. If the save failed,
            // Process.Start can throw for a file that does not exist.
            if (includeDeletedCheckBox.Checked)
            {
                // Given a file path, Process.Start opens the workbook with the program associated
                // with its file type.
                Process.Start(fileName);
            }
            // reportSections has a fixed order for its readers: the marking list first, then an
            // always-empty list, then the 41479 text.
            reportSections.Add(markingInfo);
            reportSections.Add(emptyInfo);
            // The third entry is a plain string, not a list, so readers must cast each entry by
            // its position.
            reportSections.Add(StringTable.Decode(41479));
        }
    }

    #endregion
}
