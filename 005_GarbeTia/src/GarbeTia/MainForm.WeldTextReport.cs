/*
 * Writes a revision comparison report for welds as a UTF-8 text file with pipe-separated cells. It
 * has three optional sections: changed welds, which are compared value by value, new welds and
 * deleted welds. The header, the list box selections, the active column list and the stored weld
 * rows all come from fields of the form. The same column walk is used in every section, including
 * the value-index offset and the grouped columns. Changed and new rows also produce short summary
 * strings, which are left in reportSections together with an end marker.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;


using Tekla.Structures.Dialog;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using TeklaStructuresModel = Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using TeklaStructuresDialog = Tekla.Structures.Dialog;
using System.Windows.Forms;


namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region Writing the Report
        /// <summary>
        /// Creates or overwrites the file at reportPath in one pass. It writes the header block,
        /// then each enabled section that has rows, and closes the file before it may open it or
        /// fill reportSections. Every row is built by walking activeColumns in order while a
        /// separate index moves through the row's stored values.
        /// </summary>
        private void WriteReport(string reportPath)
        {
            #region Programme Objects
            // Used only to format the two arrow-length columns with the unit and decimal settings
            // held in weldHeader.
            RevisionReportParser mathFunc = new RevisionReportParser(this);
            // Collects one summary string per changed pair, in the same order as the pairs are
            // written.
            List<string> changedWeldList = new List<string>();
            List<string> newWeldList = new List<string>();
            // Rebuilt on every call, so it holds only the summaries from this report.
            reportSections = new ArrayList();
            // Declared once and cleared at the start of each row, so each summary holds only that
            // row's text.
            string revString = string.Empty;
            // A column whose name equals this decoded string is handled as FIELD_DELETED in all
            // three sections.
            string deletedStateColumn = StringTable.Decode(41661);
            #endregion

            #region Building the Report File
            // FileMode.Create truncates any existing file at this path.
            StreamWriter newReport = new StreamWriter(
                new FileStream(reportPath, FileMode.Create, FileAccess.Write),
                System.Text.Encoding.UTF8
                );
            newReport.WriteLine();
            newReport.WriteLine(csLocalization.GetText("REPORT_TITLE")
                                    + "|" + "Rev" + "|"
                                    + csLocalization.GetText("DATE")
                                    + "|"
                                    + DateTime.Now.Date.ToString("dd/MM/yyyy")
                                    );
            // Keeps only the text before the first dot of the model name, so "Tower.v2" becomes
            // "Tower".
            newReport.WriteLine(csLocalization.GetText("PROJECT_CODE")
                                    + "|"
                                    + model.GetInfo().ModelName.Split('.')[0]
                                    + "|"
                                    + csLocalization.GetText("ASSEMBLY")
                                    + "|"
                                    + DateTime.Now.ToString("HH:mm:ss")
                                    );
            newReport.WriteLine(csLocalization.GetText(StringTable.Decode(19228)) + StringTable.Decode(19246));
            newReport.WriteLine();
            newReport.WriteLine();
            newReport.WriteLine(csLocalization.GetText("OWNER_MARK")
                                    + "|");
            // Only the first two space-separated tokens of each selected item are written. An item
            // with no space would make index 1 throw IndexOutOfRangeException.
            string[] currentSelection = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
            string[] newSelection = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
            newReport.WriteLine(csLocalization.GetText("CURR_REV")
                                    + "|"
                                    + currentSelection[0] + "|" + currentSelection[1] + "|");
            newReport.WriteLine(csLocalization.GetText("NEW_REV")
                                    + "|"
                                    + newSelection[0] + "|" + newSelection[1] + "|");
            newReport.WriteLine();
            newReport.WriteLine();
            // The section is written only when its box is checked and there is at least one stored
            // row.
            if (changedCheckBox.Checked && changedWelds.Count > 0)
            {
                newReport.WriteLine(csLocalization.GetText("CHANGED_RECORDS") + "|");
                string changedHeader = string.Empty;
                // BuildReportText fills the column header line; each section calls it again and
                // writes the same kind of header.
                BuildReportText(ref changedHeader);
                newReport.WriteLine(changedHeader);
                // changedWelds holds rows in adjacent pairs: the current revision at i and the new
                // revision at i + 1. That is why the index steps by two.
                for (int i = 0; i < changedWelds.Count; i += 2)
                {
                    string changeString = string.Empty;
                    string newString = string.Empty;
                    revString = string.Empty;
                    ArrayList currRev = changedWelds[i] as ArrayList;
                    ArrayList newRev = changedWelds[i + 1] as ArrayList;
                    int currColumnCounter = 0;
                    // The values start at index 1 unless FIELD_TSUPDATED is among skipTokens, in
                    // which case they start at index 0.
                    if (!skipTokens.Contains("FIELD_TSUPDATED"))
                    {
                        currColumnCounter = 1;
                    }
                    // This removes the last value of each row. The "as" cast refers to the list
                    // stored in changedWelds, so the stored row itself loses that element.
                    currRev.RemoveAt(currRev.Count - 1);
                    newRev.RemoveAt(newRev.Count - 1);
                    // fieldCounter walks the column names and currColumnCounter walks the values.
                    // Cases that use no value, or more than one, adjust currColumnCounter.
                    // Example: columns TAG_PRO, A, MATERIAL, B with the start at 1 read A from 1,
                    // MATERIAL from 1 to 3, and B from 4.
                    for (int fieldCounter = 0; fieldCounter < activeColumns.Count; fieldCounter++, currColumnCounter++)
                    {
                        string columnName = activeColumns[fieldCounter];
                        if (columnName == deletedStateColumn)
                        {
                            columnName = "FIELD_DELETED";
                        }
                        switch (columnName)
                        {
                            // When the two values match, each is written as "value|". When they
                            // differ, an extra "|" comes first, so a differing value lands one
                            // cell further right on both lines.
                            case "FIELD_MODIFYED":
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString())
                                {
                                    changeString = changeString + currRev[currColumnCounter].ToString() + "|";
                                    newString = newString + newRev[currColumnCounter].ToString() + "|";
                                }
                                else
                                {
                                    changeString = changeString + "|" + currRev[currColumnCounter].ToString() + "|";
                                    newString = newString + "|" + newRev[currColumnCounter].ToString() + "|";
                                }

                                // This assigns instead of appending, so anything gathered earlier
                                // in the row's summary is dropped. Example: columns X,
                                // FIELD_MODIFYED, Y give a summary of label, modified value, Y.
                                revString = csLocalization.GetText("FIELD_MODIFYED") + "|";
                                revString = revString + newRev[currColumnCounter].ToString() + "|";
                                break;
                            case "FIELD_TSUPDATED":
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString())
                                {
                                    changeString = changeString + currRev[currColumnCounter].ToString() + "|";
                                    newString = newString + newRev[currColumnCounter].ToString() + "|";
                                }
                                else
                                {
                                    changeString = changeString + "|" + currRev[currColumnCounter].ToString() + "|";
                                    newString = newString + "|" + newRev[currColumnCounter].ToString() + "|";
                                }

                                revString = csLocalization.GetText("FIELD_TSUPDATED") + "|";
                                revString = revString + newRev[currColumnCounter].ToString() + "|";
                                break;
                            // This column has no stored value. It writes a label on each line, and
                            // the decrement cancels the loop's increment so the next column reads
                            // the same index.
                            case "TAG_PRO":
                                changeString = changeString + csLocalization.GetText("CURR_REV") + "|";
                                newString = newString + csLocalization.GetText("NEW_REV") + "|";

                                currColumnCounter--;
                                break;
                            // A value equal to "TRUE" in any letter case adds the deleted text
                            // after the VALUE label. The comparison that follows uses the raw
                            // stored strings, not the built labels.
                            case "FIELD_DELETED":
                                string currString = csLocalization.GetText("VALUE");
                                string newString01 = csLocalization.GetText("VALUE");
                                if (currRev[currColumnCounter].ToString().ToUpper() == "TRUE")
                                {
                                    currString = currString + "|"
                                       + csLocalization.GetText("WELD_DEL") + "|";
                                }
                                if (newRev[currColumnCounter].ToString().ToUpper() == "TRUE")
                                {
                                    newString01 = newString01 + "|"
                                        + csLocalization.GetText("WELD_DEL") + "|";
                                }
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString())
                                {
                                    changeString = changeString + currString + "|";
                                    newString = newString + newString01 + "|";
                                }
                                else
                                {
                                    changeString = changeString + "|" + currString + "|";
                                    newString = newString + "|" + newString01 + "|";
                                }

                                revString = revString + newString01 + "|";
                                break;
                            // The difference test uses the raw strings. Two raw values that round
                            // to the same text are still written in the shifted, differing layout.
                            case "WELD_PROP_LENGTH_ABOVE_ARROW":
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString())
                                {
                                    changeString = changeString + mathFunc.FormatRoundedValue(weldHeader.length_AboveUnit, currRev[currColumnCounter].ToString(), weldHeader.length_AboveDec) + "|";
                                    newString = newString + mathFunc.FormatRoundedValue(weldHeader.length_AboveUnit, newRev[currColumnCounter].ToString(), weldHeader.length_AboveDec) + "|";
                                }
                                else
                                {
                                    changeString = changeString + "|" + mathFunc.FormatRoundedValue(weldHeader.length_AboveUnit, currRev[currColumnCounter].ToString(), weldHeader.length_AboveDec) + "|";
                                    newString = newString + "|" + mathFunc.FormatRoundedValue(weldHeader.length_AboveUnit, newRev[currColumnCounter].ToString(), weldHeader.length_AboveDec) + "|";
                                }

                                revString = revString + mathFunc.FormatRoundedValue(weldHeader.length_AboveUnit, newRev[currColumnCounter].ToString(), weldHeader.length_AboveDec) + "|";
                                break;
                            case "WELD_PROP_LENGTH_BELOW_ARROW":
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString())
                                {
                                    changeString = changeString + mathFunc.FormatRoundedValue(weldHeader.length_BelowUnit, currRev[currColumnCounter].ToString(), weldHeader.length_BelowDec) + "|";
                                    newString = newString + mathFunc.FormatRoundedValue(weldHeader.length_BelowUnit, newRev[currColumnCounter].ToString(), weldHeader.length_BelowDec) + "|";
                                }
                                else
                                {
                                    changeString = changeString + "|" + mathFunc.FormatRoundedValue(weldHeader.length_BelowUnit, currRev[currColumnCounter].ToString(), weldHeader.length_BelowDec) + "|";
                                    newString = newString + "|" + mathFunc.FormatRoundedValue(weldHeader.length_BelowUnit, newRev[currColumnCounter].ToString(), weldHeader.length_BelowDec) + "|";
                                }

                                revString = revString + mathFunc.FormatRoundedValue(weldHeader.length_BelowUnit, newRev[currColumnCounter].ToString(), weldHeader.length_BelowDec) + "|";
                                break;
                            case "TAG_PROPERTIES":
                                // This column covers six consecutive values. The current line
                                // always gets an empty cell. The new line gets VALUE if all six
                                // match, or the deleted text shifted one cell if any differ.
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString() && currRev[currColumnCounter+1].ToString() == newRev[currColumnCounter+1].ToString() && currRev[currColumnCounter+2].ToString() == newRev[currColumnCounter+2].ToString() && currRev[currColumnCounter+3].ToString() == newRev[currColumnCounter+3].ToString() && currRev[currColumnCounter+4].ToString() == newRev[currColumnCounter+4].ToString() && currRev[currColumnCounter+5].ToString() == newRev[currColumnCounter+5].ToString())
                                {
                                    changeString += "|";
                                    newString = newString + csLocalization.GetText("VALUE") + "|";
                                    // Together with the loop's increment, this moves the index
                                    // past all six values.
                                    currColumnCounter += 5;
                                    revString = revString + csLocalization.GetText("VALUE") + "|";
                                }
                                else
                                {
                                    changeString += "|";
                                    newString = newString + "|" + csLocalization.GetText("WELD_DEL") + "|";
                                    currColumnCounter += 5;
                                    revString = revString + csLocalization.GetText("WELD_DEL") + "|";
                                }
                                break;

                            case "MATERIAL":
                                // Same scheme as TAG_PROPERTIES, but it covers three consecutive
                                // values.
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString() && currRev[currColumnCounter+1].ToString() == newRev[currColumnCounter+1].ToString() && currRev[currColumnCounter+2].ToString() == newRev[currColumnCounter+2].ToString())
                                {
                                    changeString += "|";
                                    newString = newString + csLocalization.GetText("VALUE") + "|";
                                    currColumnCounter += 2;
                                    revString = revString + csLocalization.GetText("VALUE") + "|";
                                }
                                else
                                {
                                    changeString += "|";
                                    newString = newString + "|" + csLocalization.GetText("WELD_DEL") + "|";
                                    currColumnCounter += 2;
                                    revString = revString + csLocalization.GetText("WELD_DEL") + "|";
                                }
                                break;

                            // Any other column is compared and written as plain text. Only the new
                            // value goes into the summary.
                            default:
                                if (currRev[currColumnCounter].ToString() == newRev[currColumnCounter].ToString())
                                {
                                    changeString = changeString + currRev[currColumnCounter].ToString() + "|";
                                    newString = newString + newRev[currColumnCounter].ToString() + "|";
                                }
                                else
                                {
                                    changeString = changeString + "|" + currRev[currColumnCounter].ToString() + "|";
                                    newString = newString + "|" + newRev[currColumnCounter].ToString() + "|";
                                }

                                revString = revString + newRev[currColumnCounter].ToString() + "|";
                                break;
                        }
                    }
                    // Each pair becomes two lines, current then new, whose cells line up column by
                    // column.
                    newReport.WriteLine(changeString);
                    newReport.WriteLine(newString);
                    changedWeldList.Add(revString);
                }
            }
            if (this.newCheckBox.Checked && this.newWelds.Count > 0)
            {
                // The blank separator depends only on the checkbox, not on whether the changed
                // section actually had rows.
                if (this.changedCheckBox.Checked)
                {
                    newReport.WriteLine();
                }
                newReport.WriteLine(csLocalization.GetText("NEW_RECORDS") + "|");
                string strForm = string.Empty;
                this.BuildReportText(ref strForm);
                newReport.WriteLine(strForm);
                for (int i = 0; i < this.newWelds.Count; i++)
                {
                    string strDs = string.Empty;
                    revString = string.Empty;
                    ArrayList weldValues = this.newWelds[i] as ArrayList;
                    // Like the changed rows, the last value is removed from the stored list
                    // itself.
                    weldValues.RemoveAt(weldValues.Count - 1);
                    int valueIndex = 0;
                    if (!this.skipTokens.Contains("FIELD_TSUPDATED"))
                    {
                        valueIndex = 1;
                    }
                    // This follows the same column walk as the changed section, but nothing is
                    // compared because there is only one row.
                    for (int j = 0; j < this.activeColumns.Count; j++, valueIndex++)
                    {
                        string columnName = this.activeColumns[j];
                        if (columnName == deletedStateColumn)
                        {
                            columnName = "FIELD_DELETED";
                        }
                        switch (columnName)
                        {
                            // As in the changed section, this resets the summary to its label and
                            // value instead of appending.
                            case "FIELD_MODIFYED":
                                strDs = strDs + weldValues[valueIndex].ToString() + "|";
                                revString = csLocalization.GetText("FIELD_MODIFYED") + "|";
                                revString = revString + weldValues[valueIndex].ToString() + "|";
                                break;
                            case "FIELD_TSUPDATED":
                                strDs = strDs + weldValues[valueIndex].ToString() + "|";
                                revString = csLocalization.GetText("FIELD_TSUPDATED") + "|";
                                revString = revString + weldValues[valueIndex].ToString() + "|";
                                break;
                            // Writes the new-revision label without using a value. The decrement
                            // keeps the index in place.
                            case "TAG_PRO":
                                strDs = strDs + csLocalization.GetText("NEW_REV") + "|";
                                valueIndex--;
                                break;
                            case "FIELD_DELETED":
                                // The deleted state becomes either the deleted text or VALUE, in
                                // both the cell and the summary.
                                if (weldValues[valueIndex].ToString().ToUpper() == "TRUE")
                                {
                                    strDs = strDs + csLocalization.GetText("WELD_DEL") + "|";
                                    revString = revString + csLocalization.GetText("WELD_DEL") + "|";
                                }
                                else
                                {
                                    strDs = strDs + csLocalization.GetText("VALUE") + "|";
                                    revString = revString + csLocalization.GetText("VALUE") + "|";
                                }
                                break;
                            // Both length columns use the same unit and decimal settings as in the
                            // changed section.
                            case "WELD_PROP_LENGTH_ABOVE_ARROW":
                                strDs = strDs + mathFunc.FormatRoundedValue(this.weldHeader.length_AboveUnit, weldValues[valueIndex].ToString(), this.weldHeader.length_AboveDec) + "|";
                                revString = revString + mathFunc.FormatRoundedValue(this.weldHeader.length_AboveUnit, weldValues[valueIndex].ToString(), this.weldHeader.length_AboveDec) + "|";
                                break;
                            case "WELD_PROP_LENGTH_BELOW_ARROW":
                                strDs = strDs + mathFunc.FormatRoundedValue(this.weldHeader.length_BelowUnit, weldValues[valueIndex].ToString(), this.weldHeader.length_BelowDec) + "|";
                                revString = revString + mathFunc.FormatRoundedValue(this.weldHeader.length_BelowUnit, weldValues[valueIndex].ToString(), this.weldHeader.length_BelowDec) + "|";
                                break;
                            // The grouped columns take an empty cell, as on the current-revision
                            // line of a changed weld, and move the index past their values.
                            case "TAG_PROPERTIES":
                                strDs += "|";
                                valueIndex += 5;
                                break;
                            case "MATERIAL":
                                strDs += "|";
                                valueIndex += 2;
                                break;
                            // The raw value goes into both the cell and the summary.
                            default:
                                strDs = strDs + weldValues[valueIndex].ToString() + "|";
                                revString = revString + weldValues[valueIndex].ToString() + "|";
                                break;
                        }
                    }
                    // revString is cleared at the start of each row, so each summary holds only
                    // that row's text.
                    newWeldList.Add(revString);
                    newReport.WriteLine(strDs);
                }
            }
            // Deleted rows are written one line each. They add nothing to the summaries, and no
            // value is removed from them.
            if (this.deletedCheckBox.Checked && this.deletedWelds.Count > 0)
            {
                // A separator is added if either earlier section's box is checked, whether or not
                // that section was written.
                if (this.changedCheckBox.Checked || this.newCheckBox.Checked)
                {
                    newReport.WriteLine();
                }
                newReport.WriteLine(csLocalization.GetText("DELETED_RECORDS") + "|");
                string strForm2 = string.Empty;
                this.BuildReportText(ref strForm2);
                newReport.WriteLine(strForm2);
                for (int i = 0; i < this.deletedWelds.Count; i++)
                {
                    string strDs2 = string.Empty;
                    ArrayList deletedWeldValues = this.deletedWelds[i] as ArrayList;
                    int valueIndex = 0;
                    if (!this.skipTokens.Contains("FIELD_TSUPDATED"))
                    {
                        valueIndex = 1;
                    }
                    for (int j = 0; j < this.activeColumns.Count; j++, valueIndex++)
                    {
                        string columnName = this.activeColumns[j];
                        if (columnName == deletedStateColumn)
                        {
                            columnName = "FIELD_DELETED";
                        }
                        switch (columnName)
                        {
                            // In place of a revision label, this writes the deleted text. No value
                            // is used, so the index stays put.
                            case "TAG_PRO":
                                strDs2 = strDs2 + csLocalization.GetText("WELD_DEL") + "|";
                                valueIndex--;
                                break;
                            // The same "TRUE" test as in the other sections, case-insensitive
                            // through ToUpper.
                            case "FIELD_DELETED":
                                if (deletedWeldValues[valueIndex].ToString().ToUpper() == "TRUE")
                                {
                                    strDs2 = strDs2 + csLocalization.GetText("WELD_DEL") + "|";
                                }
                                else
                                {
                                    strDs2 = strDs2 + csLocalization.GetText("VALUE") + "|";
                                }
                                break;
                            // The lengths are formatted, but this section has no comparison and no
                            // summary.
                            case "WELD_PROP_LENGTH_ABOVE_ARROW":
                                strDs2 = strDs2 + mathFunc.FormatRoundedValue(this.weldHeader.length_AboveUnit, deletedWeldValues[valueIndex].ToString(), this.weldHeader.length_AboveDec) + "|";
                                break;
                            case "WELD_PROP_LENGTH_BELOW_ARROW":
                                strDs2 = strDs2 + mathFunc.FormatRoundedValue(this.weldHeader.length_BelowUnit, deletedWeldValues[valueIndex].ToString(), this.weldHeader.length_BelowDec) + "|";
                                break;
                            case "TAG_PROPERTIES":
                                strDs2 += "|";
                                valueIndex += 5;
                                break;
                            case "MATERIAL":
                                strDs2 += "|";
                                valueIndex += 2;
                                break;
                            // Any other column is written as its raw stored text.
                            default:
                                strDs2 = strDs2 + deletedWeldValues[valueIndex].ToString() + "|";
                                break;
                        }
                    }
                    newReport.WriteLine(strDs2);
                }
            }
            // Closing here flushes the writer, so the file is complete before Process.Start may
            // open it.
            newReport.Close();
            // When this box is checked, the finished report path is passed to Process.Start.
            if (this.clearOnStartCheck.Checked)
            {
                Process.Start(reportPath);
            }
            // reportSections ends with three entries in fixed order: the changed summaries, the
            // new summaries, then the "EndData" marker.
            reportSections.Add(changedWeldList);
            reportSections.Add(newWeldList);
            reportSections.Add("EndData");
            #endregion
        }
        #endregion
    }
}
