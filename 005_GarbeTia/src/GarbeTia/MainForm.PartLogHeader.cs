/*
 * Builds the text of a semicolon-separated part report: one header line of column labels and one
 * value row per part. SetPartHeader walks the key list and appends a label for each key whose
 * PartHeader flag is set. CreatePartLogHeader walks the same key list to build a row and writes it
 * to the StreamWriter. For each column it compares the strPartColection entry with the strPartTag
 * entry and quotes the cell when they differ. The row method keeps a second index into both value
 * lists; it moves with the key list except for keys that read several values or none, so the value
 * lists must follow key order. Numeric cells are rounded through RevisionReportParser, and status
 * words come from csLocalization.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Dialog;
using pelnovel;
using GarbeTia;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Set description (Properties) for header on report file.
        /// </summary>
        private void SetPartHeader(
            ref string strPartPosReport,
            List<string> strPartColectionLog,
            PartHeader partHeader)
        {
            // Append all report headers to “strPartPosReport”.
            for (int i = 0; i < strPartColectionLog.Count; i++)
            {
                // Labels are appended in the order of the key list. Each key is tied to one
                // PartHeader flag, and its label is added only when that flag is set. Keys not
                // matched here fall to the default branch.
                switch (strPartColectionLog[i])
                {
                    case "PARTS_ID":
                        // This key gets the fixed label "Part IDs" rather than its own name.
                        if (partHeader.partsId)
                            strPartPosReport = strPartPosReport + ";Part IDs";
                        break;
                    case "ORIGINT_NEW":
                        // This key never adds a label. A set flag jumps straight to the next key
                        // through continue, and a cleared flag leaves the switch through break.
                        if (partHeader.originNew)
                            continue;
                            break;
                    case "NUMBER":
                        if (partHeader.partNumber)
                            strPartPosReport = strPartPosReport + ";NUMBER";
                        break;
                    case "ASSEMBLY.POSITION":
                        if (partHeader.assemblyNumber)
                            strPartPosReport = strPartPosReport + ";ASSEMBLY.POSITION";
                        break;
                    case "ASSEMBLY.PREFIX":
                        if (partHeader.phase)
                            strPartPosReport = strPartPosReport + ";ASSEMBLY.PREFIX";
                        break;
                    case "PROFILE":
                        if (partHeader.profile)
                            strPartPosReport = strPartPosReport + ";PROFILE";
                        break;
                    case "MATERIAL":
                        if (partHeader.material)
                            strPartPosReport = strPartPosReport + ";MATERIAL";
                        break;
                    case "LENGTH":
                        if (partHeader.length)
                            strPartPosReport = strPartPosReport + ";LENGTH";
                        break;
                    case "WEIGHT":
                        if (partHeader.weight)
                            strPartPosReport = strPartPosReport + ";WEIGHT";
                        break;
                    case "VOLUME":
                        if (partHeader.volume)
                            strPartPosReport = strPartPosReport + ";VOLUME";
                        break;
                    case "GROSS.AREA":
                        if (partHeader.area)
                            strPartPosReport = strPartPosReport + ";GROSS.AREA";
                        break;
                    case "NAME":
                        if (partHeader.name)
                            strPartPosReport = strPartPosReport + ";NAME";
                        break;
                    case "FINISH":
                        if (partHeader.finish)
                            strPartPosReport = strPartPosReport + ";FINISH";
                        break;
                    case "CLASS":
                        if (partHeader.classNumber)
                            strPartPosReport = strPartPosReport + ";CLASS";
                        break;
                    case "U_REFERENCE_LINE":
                        if (partHeader.referenceLine)
                            strPartPosReport = strPartPosReport + ";U_REFERENCE_LINE";
                        break;
                    case "U_GEOMETRY_LOCAL":
                        if (partHeader.geometryLocal)
                            strPartPosReport = strPartPosReport + ";U_GEOMETRY_LOCAL";
                        break;
                    case "U_GEOMETRY_GLOBAL":
                        if (partHeader.geometryGlobal)
                            strPartPosReport = strPartPosReport + ";U_GEOMETRY_GLOBAL";
                        break;
                    case "BOLT_CHANGED":
                        // As with ORIGINT_NEW, no label is produced whether the flag is set or
                        // not.
                        if (partHeader.boltsChanged)
                            continue;
                            break;
                    default:
                        // The UDA test upper-cases the key before the prefix check. The template
                        // test below compares the key exactly as given.
                        if (partHeader.uda && strPartColectionLog[i].ToUpper().StartsWith(StrAttr.report_UDA))
                        {
                            // Drops the first four characters of the key, so the label is the rest
                            // of the key followed by the string_changed suffix.
                            string propertyName = strPartColectionLog[i].Substring(4);

                            strPartPosReport = strPartPosReport + ";" + propertyName + StrAttr.string_changed;
                        }
                        else if (partHeader.template && strPartColectionLog[i].StartsWith(StrAttr.report_Template))
                        {
                            // Drops the first nine characters of the key, and the remaining name
                            // gets the same string_changed suffix.
                            string templateName = strPartColectionLog[i].Substring(9);

                            strPartPosReport = strPartPosReport + ";" + templateName + StrAttr.string_changed;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Set properties of the model part for the tagging header on report file.
        /// </summary>
        private void CreatePartLogHeader(
            ref StreamWriter streamWriter,
            List<string> strPartColection,
            List<string> strPartColectionLog,
            PartHeader partHeader,
            List<int> boltsIdParts,
            ref List<int> boltsIdPartsOld,
            List<string> strPartTag,
            int id,
            RevisionReportParser csMeasurement)
        {
            // Each cell is terminated by ";", so the row ends with a separator. Header labels are
            // instead prefixed with one.
            string strPartPosReportHeader = string.Empty;

            // i indexes strPartColection and strPartTag, while logIndex indexes the key list. They
            // start together, and i drifts from logIndex only where a case adjusts it.
            int i = 0;
            // i is advanced on every pass, even when the key's flag is off, so a disabled column
            // still uses up its value slot.
            for (int logIndex = 0; logIndex < strPartColectionLog.Count; logIndex++, i++)
            {
                switch (strPartColectionLog[logIndex])
                {
                    case "PARTS_ID":
                        if (partHeader.partsId)
                        {
                            // Sorts the caller's list in place, so the caller also sees it in
                            // ascending order after the call.
                            boltsIdParts.Sort();
                            for (int b = 0; b < boltsIdParts.Count; b++)
                            {
                                // Example: ids [7, 3] are sorted to [3, 7] and written as "3, 7;".
                                // An empty list appends nothing at all, not even the separator.
                                strPartPosReportHeader = strPartPosReportHeader + boltsIdParts[b].ToString();
                                // Remove takes out only the first matching entry of the ref list.
                                // After the loop, boltsIdPartsOld keeps only ids that are not in
                                // this part's list.
                                boltsIdPartsOld.Remove(boltsIdParts[b]);
                                if (b == boltsIdParts.Count - 1)
                                    strPartPosReportHeader = strPartPosReportHeader + ";";
                                else
                                    strPartPosReportHeader = strPartPosReportHeader + ", ";
                            }
                        }
                        // PARTS_ID reads nothing from the value lists, but the loop still advances
                        // i past one slot.
                        break;
                    case "ORIGINT_NEW":
                        if (partHeader.originNew)
                        {
                            // Writes an empty cell. The decrement undoes the loop's increment, so
                            // this key uses no value slot, but only when the flag is set.
                            strPartPosReportHeader = strPartPosReportHeader + ";";
                            i--;
                        }
                        break;
                    case "NUMBER":
                        if (partHeader.partNumber)
                        {
                            // An index past the end of either list gives an empty cell instead of
                            // an out-of-range exception.
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                // string.Compare with the default overload is culture-sensitive
                                // and case-sensitive. Equal values are written once, unquoted.
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                // Builds the middle text: the localized current-status word with a
                                // space on each side.
                                string texCur = StrAttr.string_Space + csLocalization.GetText(StrAttr.loc_CurrentStatus) + StrAttr.string_Space;
                                // A changed number is written as one quoted cell: the strPartTag
                                // value, the status text, then the strPartColection value.
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + texCur + strPartColection[i] + StrAttr.string_Quotes;
                                strPartPosReportHeader = strPartPosReportHeader + ";";
                            }
                        }
                        break;
                    case "ASSEMBLY.POSITION":
                        if (partHeader.assemblyNumber)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                // Unlike NUMBER, a changed value here shows only the quoted
                                // strPartTag value. The strPartColection value is not written.
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "ASSEMBLY.PREFIX":
                        if (partHeader.phase)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "PROFILE":
                        if (partHeader.profile)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "MATERIAL":
                        if (partHeader.material)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "LENGTH":
                        if (partHeader.length)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                // Only the strPartTag value is formatted, using the length unit
                                // and decimal count from PartHeader. The strPartColection value is
                                // used only to detect a change.
                                strPartPosReportHeader = strPartPosReportHeader +
                                    csMeasurement.FormatRoundedValue(partHeader.lengthUnit, strPartTag[i], partHeader.lengthDec) + ";";
                            }
                            else
                            {
                                // Same rounded value as above, but quoted to mark a change.
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csMeasurement.FormatRoundedValue(partHeader.lengthUnit, strPartTag[i], partHeader.lengthDec) + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "WEIGHT":
                        if (partHeader.weight)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                // Weight follows the length pattern, with its own unit and decimal
                                // settings from PartHeader.
                                strPartPosReportHeader = strPartPosReportHeader +
                                    csMeasurement.FormatRoundedValue(partHeader.weightUnit, strPartTag[i], partHeader.weightDec) + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csMeasurement.FormatRoundedValue(partHeader.weightUnit, strPartTag[i], partHeader.weightDec) + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "VOLUME":
                        if (partHeader.volume)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                // Volume follows the same pattern with the volume unit and decimal
                                // count.
                                strPartPosReportHeader = strPartPosReportHeader +
                                    csMeasurement.FormatRoundedValue(partHeader.volumeUnit, strPartTag[i], partHeader.volumeDec) + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csMeasurement.FormatRoundedValue(partHeader.volumeUnit, strPartTag[i], partHeader.volumeDec) + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "GROSS.AREA":
                        if (partHeader.area)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                // Area follows the same pattern with the area unit and decimal
                                // count.
                                strPartPosReportHeader = strPartPosReportHeader +
                                    csMeasurement.FormatRoundedValue(partHeader.areaUnit, strPartTag[i], partHeader.areaDec) + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csMeasurement.FormatRoundedValue(partHeader.areaUnit, strPartTag[i], partHeader.areaDec) + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "NAME":
                        if (partHeader.name)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                // Name, finish and class use the plain pattern: the value is
                                // written unquoted when equal and quoted when changed.
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "FINISH":
                        if (partHeader.finish)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "CLASS":
                        if (partHeader.classNumber)
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                    case "U_REFERENCE_LINE":
                        if (partHeader.referenceLine)
                        {
                            // The reference line takes four consecutive values, i to i+3, so both
                            // lists must reach index i+3. Otherwise a single empty cell is
                            // written.
                            if ((strPartColection.Count - 1) < i + 3 || (strPartTag.Count - 1) < i + 3)
                            {
                                strPartPosReportHeader += ";";
                                // This break leaves the switch before i is moved forward by three.
                                // In this case only one slot is consumed, not four.
                                break;
                            }
                            else if (Compare.EQ(
                                 double.Parse(strPartColection[i]), double.Parse(strPartTag[i])) &&
                                 Compare.EQ(double.Parse(strPartColection[i + 1]), double.Parse(strPartTag[i + 1])) &&
                                 Compare.EQ(double.Parse(strPartColection[i + 2]), double.Parse(strPartTag[i + 2])) &&
                                 Compare.EQ(double.Parse(strPartColection[i + 3]), double.Parse(strPartTag[i + 3])))
                            {
                                // All four values match within Compare.EQ tolerance. double.Parse
                                // uses the current culture and throws on text that is not a
                                // number.
                                strPartPosReportHeader = strPartPosReportHeader +
                                    csLocalization.GetText(StrAttr.loc_NoChange) + ";";
                            }
                            else
                            {
                                // Any one of the four values differing marks the whole cell with
                                // the quoted localized change word. The cell does not say which
                                // value changed.
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csLocalization.GetText(StrAttr.loc_StatusChange) + StrAttr.string_Quotes + ";";
                            }
                            // Together with the loop's own increment, this moves i past all four
                            // values. Example: with i at 1, values 1 to 4 are read, i becomes 4,
                            // and the next key reads index 5.
                            i = i + 3;
                        }
                        break;
                    case "U_GEOMETRY_LOCAL":
                        if (partHeader.geometryLocal)
                        {
                            // Local geometry takes three values, i to i+2, so both lists must
                            // reach index i+2.
                            if ((strPartColection.Count - 1) < i + 2 || (strPartTag.Count - 1) < i + 2)
                            {
                                strPartPosReportHeader += ";";
                                // As above, leaving the switch here skips the +2 adjustment, so
                                // only one slot is consumed.
                                break;
                            }
                            else if (Compare.EQ(
                                double.Parse(strPartColection[i]), double.Parse(strPartTag[i])) &&
                                Compare.EQ(double.Parse(strPartColection[i + 1]), double.Parse(strPartTag[i + 1])) &&
                                Compare.EQ(double.Parse(strPartColection[i + 2]), double.Parse(strPartTag[i + 2])))
                            {
                                strPartPosReportHeader = strPartPosReportHeader +
                                     csLocalization.GetText(StrAttr.loc_NoChange) + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csLocalization.GetText(StrAttr.loc_StatusChange) + StrAttr.string_Quotes + ";";
                            }
                            // Plus the loop increment, this moves past the three values just
                            // compared.
                            i = i + 2;
                        }
                        break;
                    case "U_GEOMETRY_GLOBAL":
                        if (partHeader.geometryGlobal)
                        {
                            // Global geometry takes four values, i to i+3, handled the same way as
                            // the reference line.
                            if ((strPartColection.Count - 1) < i + 3 || (strPartTag.Count - 1) < i + 3)
                            {
                                strPartPosReportHeader += ";";
                                break;
                            }
                            else if (Compare.EQ(
                                 double.Parse(strPartColection[i]), double.Parse(strPartTag[i])) &&
                                 Compare.EQ(double.Parse(strPartColection[i + 1]), double.Parse(strPartTag[i + 1])) &&
                                 Compare.EQ(double.Parse(strPartColection[i + 2]), double.Parse(strPartTag[i + 2])) &&
                                 Compare.EQ(double.Parse(strPartColection[i + 3]), double.Parse(strPartTag[i + 3])))
                            {
                                strPartPosReportHeader = strPartPosReportHeader +
                                    csLocalization.GetText(StrAttr.loc_NoChange) + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csLocalization.GetText(StrAttr.loc_StatusChange) + StrAttr.string_Quotes + ";";
                            }
                            // Plus the loop increment, this moves past the four values just
                            // compared.
                            i = i + 3;
                        }
                        break;
                    case "BOLT_CHANGED":
                        if (partHeader.boltsChanged)
                        {
                            // Checks the form's boltsIdParts field, not the parameter of the same
                            // name, for the part id passed in.
                            if (this.boltsIdParts.Contains(id))
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes +
                                    csLocalization.GetText(StrAttr.loc_StatusChange) + StrAttr.string_Quotes;
                                strPartPosReportHeader = strPartPosReportHeader + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + csLocalization.GetText(StrAttr.loc_NoChange) + ";";
                            }
                            // The bolt-change cell uses no value slot, so the loop's increment is
                            // undone, but only when the flag is set.
                            i--;
                        }
                        break;
                    // The cell holds the length of the boltsIdParts parameter and uses no value
                    // slot.
                    case StrAttr.string_Count:
                        if (partHeader.partCount)
                        {
                            strPartPosReportHeader = strPartPosReportHeader + boltsIdParts.Count + ";";
                            i--;
                        }
                        break;
                    default:
                        // UDA and template keys read one value slot each and use the plain
                        // equal/quoted pattern. Other unknown keys write nothing but still advance
                        // i.
                        if ((partHeader.uda && strPartColectionLog[logIndex].ToUpper().StartsWith(StrAttr.report_UDA)) ||
                            (partHeader.template && strPartColectionLog[logIndex].StartsWith(StrAttr.report_Template)))
                        {
                            if ((strPartColection.Count - 1) < i || (strPartTag.Count - 1) < i)
                            {
                                strPartPosReportHeader += ";";
                            }
                            else if (string.Compare(strPartColection[i], strPartTag[i]) == 0)
                            {
                                strPartPosReportHeader = strPartPosReportHeader + strPartTag[i] + ";";
                            }
                            else
                            {
                                strPartPosReportHeader = strPartPosReportHeader + StrAttr.string_Quotes + strPartTag[i] + StrAttr.string_Quotes + ";";
                            }
                        }
                        break;
                }
            }
            
            // The whole row is written as a single line. The writer is not flushed or closed here.
            streamWriter.WriteLine(strPartPosReportHeader);
        }
    }
}
