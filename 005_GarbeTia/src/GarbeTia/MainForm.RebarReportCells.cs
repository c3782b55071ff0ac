/*
 * Builds the attribute-driven parts of a reinforcement comparison report that goes to a
 * spreadsheet: one method writes a single cell for a given attribute column and row, and the other
 * appends the localized column labels of the header. Both read the shared attributeNames list held
 * elsewhere in the form. An attribute's position in that list fixes both the order of the header
 * labels and which formatting branch a column index selects. Cell writing picks between an
 * original and a modified value and marks a difference in bold. Length-like values are run through
 * the parser's unit conversion, using the unit and decimal count stored on the header settings.
 * Header building checks the flags on the reinforcementHeader field and the localization table,
 * and turns user-defined and template attribute names into "caption=name" labels.
 */
using System;
using System.Data.SQLite;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Dialog;
using System.Windows.Forms;
using Tek = Tekla.Structures;
using Environment = System.Environment;
using System.Collections;
using System.Collections.Generic;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        // Separators of the reinforcement text header: labels stand in tab-separated columns
        // like the values under them; UDA and template labels read "caption=name".
        private const string reinforcementHeaderNewLine = "\t";
        /// <summary>
        /// Used only between the caption and the stripped attribute name, never at the end, so each
        /// UDA or template label still closes with the tab separator like every other label.
        /// </summary>
        private const string reinforcementEqualsSign = "=";

        /// <summary>
        /// Writes the cell for one attribute and one row into the worksheet. It uses the original
        /// value when it equals the modified one, and otherwise the modified value in bold. The
        /// column argument only selects the attribute name, and through it the formatting branch.
        /// Both value lists are read at index row, so they must hold at least row + 1 entries or
        /// ArrayList throws ArgumentOutOfRangeException. WriteCell receives only the text and the
        /// styles, never the column or row, so where the cell lands is left to the sheet writer.
        /// </summary>
        private void WriteCellValue(int column, int row, ExcelSheetWriter myExcelWorksheet, ArrayList originalValues, ArrayList modifiedValues, bool isEvenRow, RevisionReportParser unitConversionData, ReinforcementHeader myReinforcementHeader)
        {
            // The comparison is on the ToString() forms, so values of different types with the
            // same text, such as the integer 5 and the string "5", count as equal. A null entry in
            // either list throws NullReferenceException here.
            bool valuesMatch = originalValues[row].ToString() == modifiedValues[row].ToString();
            // Both strings are taken once here, so every branch below can use them without reading
            // the lists again.
            string outputOriginal = originalValues[row].ToString();
            string outputModified = modifiedValues[row].ToString();
            // On rows flagged as even, the match result is thrown away, so the cell always takes
            // the modified value and the bold style. Example: original "250" and modified "250" on
            // an even row give a bold "250", the same text a plain match would show, only
            // emphasised.
            if (isEvenRow)
            {
                valuesMatch = false;
            }
            // Each named case below formats a numeric attribute. Any name not listed, including
            // UDA and template attributes, falls to the default branch and is written as plain
            // text.
            switch (attributeNames[column])
            {
                // Pattern shared by the converted cases: FormatRoundedValue receives the unit and
                // decimal count the header stores for this attribute, plus the raw string. Its
                // result is turned back into a string and written with Number style, with Bold
                // added when the values differ.
                case "crossDistances":
                    if (valuesMatch)
                    {
                        // Matching branch: the original value is converted and no bold is added,
                        // so unchanged cells read as normal numbers.
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.crossDistancesUnit, outputOriginal, myReinforcementHeader.crossDistancesDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        // Differing branch: the modified value is the one converted and shown, so
                        // the sheet displays the new state marked in bold. This method does not
                        // write the original value anywhere in this case.
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.crossDistancesUnit, outputModified, myReinforcementHeader.crossDistancesDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Uses the end-specific unit and decimal fields, separate from those of
                // startFromPlaneOffset, so the two offsets can be rounded to different precisions.
                case "endFromPlaneOffset":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.endFromPlaneOffsetUnit, outputOriginal, myReinforcementHeader.endFromPlaneOffsetDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.endFromPlaneOffsetUnit, outputModified, myReinforcementHeader.endFromPlaneOffsetDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Angle values skip FormatRoundedValue entirely: the raw string is written as it
                // is and tagged Number, so no unit conversion or rounding applies.
                case "endHookAngle":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(outputOriginal, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(outputModified, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Hook length is converted like a distance, unlike the hook angle and hook radius
                // cases on either side of it.
                case "endHookLength":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.endHookLengthUnit, outputOriginal, myReinforcementHeader.endHookLengthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.endHookLengthUnit, outputModified, myReinforcementHeader.endHookLengthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // The radius is written raw, so its text in the sheet is exactly what the value
                // list holds, whatever unit the converted columns use.
                case "endHookRadius":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(outputOriginal, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(outputModified, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Converted with its own unit and decimal pair, separate from the start point
                // offset settings.
                case "endPointOffsetValue":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.endPointOffsetValueUnit, outputOriginal, myReinforcementHeader.endPointOffsetValueDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.endPointOffsetValueUnit, outputModified, myReinforcementHeader.endPointOffsetValueDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // fromPlaneOffset is written raw, while its start and end counterparts are
                // converted. A change to how these offsets display therefore has to touch each
                // case separately.
                case "fromPlaneOffset":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(outputOriginal, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(outputModified, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Each of the four overhang cases (left and right, cross and longitudinal) reads
                // its own unit and decimal pair from the header, so changing one setting affects
                // only its column.
                case "leftOverhangCross":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.leftOverhangCrossUnit, outputOriginal, myReinforcementHeader.leftOverhangCrossDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.leftOverhangCrossUnit, outputModified, myReinforcementHeader.leftOverhangCrossDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                case "leftOverhangLongitudinal":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.leftOverhangLongitudinalUnit, outputOriginal, myReinforcementHeader.leftOverhangLongitudinalDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.leftOverhangLongitudinalUnit, outputModified, myReinforcementHeader.leftOverhangLongitudinalDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Example of the converted path: for a raw length "1500.0", the lengthUnit and
                // lengthDec held by the header decide the output text. An unchanged value gives a
                // plain Number cell, and a changed one gives a bold Number cell.
                case "length":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.lengthUnit, outputOriginal, myReinforcementHeader.lengthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.lengthUnit, outputModified, myReinforcementHeader.lengthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Distance strings go through the same conversion call as single values. How a
                // string holding several values is handled is left to FormatRoundedValue.
                case "longitudinalDistances":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.longitudinalDistancesUnit, outputOriginal, myReinforcementHeader.longitudinalDistancesDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.longitudinalDistancesUnit, outputModified, myReinforcementHeader.longitudinalDistancesDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Mirrors leftOverhangCross, using the right-side unit and decimal fields.
                case "rightOverhangCross":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.rightOverhangCrossUnit, outputOriginal, myReinforcementHeader.rightOverhangCrossDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.rightOverhangCrossUnit, outputModified, myReinforcementHeader.rightOverhangCrossDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                case "rightOverhangLongitudinal":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.rightOverhangLongitudinalUnit, outputOriginal, myReinforcementHeader.rightOverhangLongitudinalDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.rightOverhangLongitudinalUnit, outputModified, myReinforcementHeader.rightOverhangLongitudinalDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // The start cases mirror the end ones above: startFromPlaneOffset, startHookLength
                // and startPointOffsetValue are converted, while startHookAngle and
                // startHookRadius are written raw.
                case "startFromPlaneOffset":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.startFromPlaneOffsetUnit, outputOriginal, myReinforcementHeader.startFromPlaneOffsetDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.startFromPlaneOffsetUnit, outputModified, myReinforcementHeader.startFromPlaneOffsetDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Raw angle text, tagged Number, with no rounding.
                case "startHookAngle":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(outputOriginal, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(outputModified, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Converted with the start hook unit and decimals, independent of the end hook
                // settings.
                case "startHookLength":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.startHookLengthUnit, outputOriginal, myReinforcementHeader.startHookLengthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.startHookLengthUnit, outputModified, myReinforcementHeader.startHookLengthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                case "startHookRadius":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(outputOriginal, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(outputModified, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Converted with the start point offset unit and decimal count.
                case "startPointOffsetValue":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.startPointOffsetValueUnit, outputOriginal, myReinforcementHeader.startPointOffsetValueDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.startPointOffsetValueUnit, outputModified, myReinforcementHeader.startPointOffsetValueDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Width is converted with its own unit and decimal count.
                case "width":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.widthUnit, outputOriginal, myReinforcementHeader.widthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.widthUnit, outputModified, myReinforcementHeader.widthDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Like the distance strings, spacings pass the whole string to FormatRoundedValue
                // with spacingsUnit and spacingsDec.
                case "spacings":
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.spacingsUnit, outputOriginal, myReinforcementHeader.spacingsDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number });
                    }
                    else
                    {
                        myExcelWorksheet.WriteCell(unitConversionData.FormatRoundedValue(myReinforcementHeader.spacingsUnit, outputModified, myReinforcementHeader.spacingsDec).ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Number, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
                // Every other attribute is written unchanged with Text style instead of Number.
                // This covers text-like properties such as name, grade or the hook shapes, and any
                // UDA or template column. No conversion happens here, so a numeric UDA appears
                // exactly as stored.
                default:
                    if (valuesMatch)
                    {
                        myExcelWorksheet.WriteCell(outputOriginal, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text });
                    }
                    else
                    {
                        // Bold is the only marker of a change. When the values differ, the
                        // original text does not appear in this cell.
                        myExcelWorksheet.WriteCell(outputModified, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Text, ExcelSheetWriter.CellStyle.Bold });
                    }
                    break;
            }
        }

        /// <summary>
        /// Appends one localized label per enabled attribute to the caller's string, walking
        /// attributeNames in order. The string is passed by ref and only extended, never reset, so
        /// anything the caller already put in it stays in front. Every label ends with the tab
        /// separator, so a non-empty addition leaves a trailing tab. If no flag matches, or the
        /// list is empty, the string comes back unchanged.
        /// </summary>
        private void AppendHeaderLabels(ref string reinforcementPropertyNames)
        {
            // A name that appears twice in attributeNames gets its label appended twice.
            for (int i = 0; i < attributeNames.Count; i++)
            {
                // Each case appends only when its header flag is true. An attribute whose flag is
                // false adds no label and no empty slot, so the labels after it move one
                // tab-separated position to the left.
                switch (attributeNames[i])
                {
                    // Example: with "name" then "grade" in attributeNames and both flags true, an
                    // empty string becomes the Name text, a tab, the Grade text and a tab.
                    case "name":
                        if (reinforcementHeader.name == true)
                        {
                            // Labels come from csLocalization by key, so the header text follows
                            // the active language, while the switch keys stay the fixed attribute
                            // names.
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Name") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "catalogName":
                        if (reinforcementHeader.catalogName == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Catalog_Name") + reinforcementHeaderNewLine;
                        }
                        break;
                    // The key tested is the attribute name "reinforcingClass", not the flag name
                    // reinforcementClass. Case labels must match the entries of attributeNames
                    // exactly, because string switching is case-sensitive.
                    case "reinforcingClass":
                        if (reinforcementHeader.reinforcementClass == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Class") + reinforcementHeaderNewLine;
                        }
                        break;
                    // Cross bar location has no numeric case in WriteCellValue, so its cells are
                    // written as text.
                    case "crossBarLocation":
                        if (reinforcementHeader.crossBarLocation == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Cross_Bar_Location") + reinforcementHeaderNewLine;
                        }
                        break;
                    // This label heads a column that WriteCellValue converts with
                    // crossDistancesUnit. The header text itself carries no unit.
                    case "crossDistances":
                        if (reinforcementHeader.crossDistances == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Cross_Distances") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "crossSize":
                        if (reinforcementHeader.crossSize == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Cross_Size") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "cutByFatherPartCuts":
                        if (reinforcementHeader.cutByFatherPartCuts == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Cut_By_Father_Part_Cuts") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "designStrength":
                        if (reinforcementHeader.idNumber == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Design_Strength") + reinforcementHeaderNewLine;
                        }
                        break;
                    // The end offset label pairs with the converted endFromPlaneOffset case in
                    // WriteCellValue.
                    case "endFromPlaneOffset":
                        if (reinforcementHeader.endFromPlaneOffset == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_From_Plane_Offset") + reinforcementHeaderNewLine;
                        }
                        break;
                    // The hook shape has a header label but no case in WriteCellValue, so its
                    // cells take the Text branch there.
                    case "endHookShape":
                        if (reinforcementHeader.endHookShape == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Hook_Shape") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "endHookAngle":
                        if (reinforcementHeader.endHookAngle == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Hook_Angle") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "endHookLength":
                        if (reinforcementHeader.endHookLength == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Hook_Length") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "endHookRadius":
                        if (reinforcementHeader.endHookRadius == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Hook_Radius") + reinforcementHeaderNewLine;
                        }
                        break;
                    // endPoint and startPoint have labels here but fall to the Text branch in
                    // WriteCellValue, so point values show as their ToString text.
                    case "endPoint":
                        if (reinforcementHeader.endPoint == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Point") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "endPointOffsetType":
                        if (reinforcementHeader.endPointOffsetType == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Point_Offset_Type") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "endPointOffsetValue":
                        if (reinforcementHeader.endPointOffsetValue == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_End_Point_Offset_Value") + reinforcementHeaderNewLine;
                        }
                        break;
                    // The father value is likewise written by WriteCellValue as text.
                    case "father":
                        if (reinforcementHeader.father == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Father") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "fromPlaneOffset":
                        if (reinforcementHeader.fromPlaneOffset == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_From_Plane_Offset") + reinforcementHeaderNewLine;
                        }
                        break;
                    // The grade label pairs with a Text cell, because WriteCellValue has no grade
                    // case.
                    case "grade":
                        if (reinforcementHeader.grade == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Grade") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "leftOverhangCross":
                        if (reinforcementHeader.leftOverhangCross == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Left_Overhang_Cross") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "leftOverhangLongitudinal":
                        if (reinforcementHeader.leftOverhangLongitudinal == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Left_Overhang_Longitudinal") + reinforcementHeaderNewLine;
                        }
                        break;
                    // This label heads the column that WriteCellValue rounds with lengthUnit and
                    // lengthDec.
                    case "length":
                        if (reinforcementHeader.length == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Length") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "longitudinalDistances":
                        if (reinforcementHeader.longitudinalDistances == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Longitudinal_Distances") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "longitudinalSize":
                        if (reinforcementHeader.longitudinalSize == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Longitudinal_Size") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "longitudinalSpacingMethod":
                        if (reinforcementHeader.longitudinalSpacingMethod == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Longitudinal_Spacing_Method") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "meshType":
                        if (reinforcementHeader.meshType == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Mesh_Type") + reinforcementHeaderNewLine;
                        }
                        break;
                    // Polygon and radius value columns are written as text by WriteCellValue, with
                    // no unit conversion.
                    case "polygon":
                        if (reinforcementHeader.polygon == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Polygon") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "radiusValues":
                        if (reinforcementHeader.radiusValues == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Radius_Values") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "rightOverhangCross":
                        if (reinforcementHeader.rightOverhangCross == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Right_Overhang_Cross") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "rightOverhangLongitudinal":
                        if (reinforcementHeader.rightOverhangLongitudinal == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Right_Overhang_Longitudinal") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startFromPlaneOffset":
                        if (reinforcementHeader.startFromPlaneOffset == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_From_Plane_Offset") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startHookShape":
                        if (reinforcementHeader.startHookShape == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Hook_Shape") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startHookAngle":
                        if (reinforcementHeader.startHookAngle == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Hook_Angle") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startHookLength":
                        if (reinforcementHeader.startHookLength == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Hook_Length") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startHookRadius":
                        if (reinforcementHeader.startHookRadius == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Hook_Radius") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startPoint":
                        if (reinforcementHeader.startPoint == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Point") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startPointOffsetType":
                        if (reinforcementHeader.startPointOffsetType == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Point_Offset_Type") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "startPointOffsetValue":
                        if (reinforcementHeader.startPointOffsetValue == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Start_Point_Offset_Value") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "width":
                        if (reinforcementHeader.width == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Width") + reinforcementHeaderNewLine;
                        }
                        break;
                    // onPlaneOffsets has a label but no numeric case, so its values appear as text
                    // without unit conversion.
                    case "onPlaneOffsets":
                        if (reinforcementHeader.onPlaneOffsets == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_On_Plane_Offsets") + reinforcementHeaderNewLine;
                        }
                        break;
                    // The exclude, size, spacing type and stirrup type labels all head columns
                    // that WriteCellValue writes as text.
                    case "excludeType":
                        if (reinforcementHeader.excludeType == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Exclude_Type") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "size":
                        if (reinforcementHeader.size == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Size") + reinforcementHeaderNewLine;
                        }
                        break;
                    // Spacings is one of the few labelled attributes whose cells WriteCellValue
                    // converts, using spacingsUnit.
                    case "spacings":
                        if (reinforcementHeader.spacings == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Spacings") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "spacingType":
                        if (reinforcementHeader.spacingType == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Spacing_Type") + reinforcementHeaderNewLine;
                        }
                        break;
                    case "stirrupType":
                        if (reinforcementHeader.stirrupType == true)
                        {
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Stirrup_Type") + reinforcementHeaderNewLine;
                        }
                        break;
                    // Names not matched above land here. A name that is neither an enabled UDA nor
                    // an enabled template attribute is skipped without a label.
                    default:
                        // The UDA prefix test upper-cases the name first, so "uda_", "Uda_" and
                        // "UDA_" all qualify. It applies only while the uda flag is set.
                        if (reinforcementHeader.uda == true && attributeNames[i].ToUpper().StartsWith("UDA_"))
                        {
                            // Strips the four prefix characters, so "UDA_COMMENT" leaves
                            // "COMMENT". StartsWith has already guaranteed those characters exist,
                            // so Substring stays in range.
                            string easyReadPropertyNameUda = attributeNames[i].Substring(4, attributeNames[i].Length - 4);
                            // Produces the UDA caption, the equals sign, the stripped name and a
                            // tab, for example the caption followed by "=COMMENT" and a tab.
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_UDA") + reinforcementEqualsSign + easyReadPropertyNameUda + reinforcementHeaderNewLine;
                        }
                        else if (reinforcementHeader.template == true && attributeNames[i].StartsWith("Template_"))
                        {
                            // Reached only for names that begin exactly with "Template_", a
                            // case-sensitive test unlike the UDA one, while the template flag is
                            // set. The nine prefix characters are removed, so "Template_WEIGHT"
                            // leaves "WEIGHT".
                            string easyReadPropertyNameTemplateUda = attributeNames[i].Substring(9, attributeNames[i].Length - 9);
                            // Same "caption=name" layout as the UDA label, using the template
                            // caption key instead.
                            reinforcementPropertyNames = reinforcementPropertyNames + csLocalization.GetText("STR_Template_UDA") + reinforcementEqualsSign + easyReadPropertyNameTemplateUda + reinforcementHeaderNewLine;
                        }
                        // When the uda flag is off, a UDA name still reaches the template test. It
                        // fails there because of its prefix and is dropped without a label.
                        break;
                }
            }
        }
    }
}
