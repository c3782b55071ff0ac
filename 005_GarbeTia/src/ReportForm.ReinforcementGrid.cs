/*
 * Fills the report grid for reinforcement changes and formats single rows of reinforcement and
 * weld values. BuildReport first lets RevisionReportParser.ParseReinforcementHeader fill the
 * ordered column list and the ReinforcementHeader flags from the change list. It then adds one
 * grid column for each listed name whose flag is set, plus a final faceObject column. Rows follow
 * in three groups, old, new and changed, each built by FillReinforcementRow, which checks the
 * grid's columns to decide which values get a cell, so the columns must exist before any row is
 * filled. Both row fillers can also record the row's object id in the form's columnIndexes list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using GarbeTia;


internal partial class ReportForm : Form
{
    /// <summary>
    /// objectsListOld holds value lists read two at a time as pairs, while objectsListNew and
    /// changedObjectsList hold one value list per row; columns and rows are built in that order.
    /// </summary>
    internal void BuildReport(ArrayList objectsListOld, ArrayList objectsListNew,
                              ArrayList changedObjectsList, Tekla.Structures.Model.Model model,
                              List<string> changes)
    {
        // The check box is hidden only when all three lists are empty, and this method never sets
        // it back to visible.
        if (objectsListOld.Count < 1 && objectsListNew.Count < 1 && changedObjectsList.Count < 1)
            optionCheckBox.Visible = false;

        // Columns are rebuilt on every call because FillReinforcementRow later decides which
        // values get a cell by looking up these column names in the grid.
        this.reportGrid.Columns.Clear();

        // currentColumns starts empty and is passed by ref to the header constructor and then to
        // the parser; after the parse it holds the ordered column names that every row's values
        // follow.
        List<string> currentColumns = new List<string>();
        ReinforcementHeader headerProps = new ReinforcementHeader(ref currentColumns);

        // calc is kept for the whole build because the row filler uses it to round measured
        // values.
        RevisionReportParser calc = new RevisionReportParser(mainForm);
        // Both arguments are changed in place: the parser fills the column list and headerProps,
        // whose show flags, units and decimal counts are read below.
        calc.ParseReinforcementHeader(ref headerProps, ref currentColumns, changes);

        string headerName;
        // currentColumn is the position of the id inside each value list, used by the old-object
        // comparison.
        int currentColumn = 0;

        // Columns are added in list order and keyed by the same name strings, so a shown column's
        // key is exactly the name FillReinforcementRow later looks up. A name whose flag is false
        // gets no grid column and therefore no cell in any row.
        for (int i = 0; i < currentColumns.Count; i++)
        {
            headerName = currentColumns[i];
            switch (headerName)
            {
                case Strings.id:

                    // currentColumn keeps the list position of the id column, shown or not. It
                    // stays 0 when the id column is missing, so the old-object id test then
                    // compares entry 0.
                    currentColumn = i;
                    if (!headerProps.idNumber) continue;

                    // Each case follows this pattern: the name string is the column key the row
                    // filler matches on, and the localized text is only the visible header.
                    reportGrid.Columns.Add(Strings.id, mainForm.csLocalization.GetText(Strings.idColumnHeader));
                    continue;
                case Strings.catalogName:

                    if (!headerProps.catalogName) continue;

                    reportGrid.Columns.Add(Strings.catalogName, mainForm.csLocalization.GetText(Strings.catalogNameColumnHeader));
                    continue;
                case Strings.reinforcementClass:

                    if (!headerProps.reinforcementClass) continue;

                    reportGrid.Columns.Add(Strings.reinforcementClass, mainForm.csLocalization.GetText(Strings.reinforcementClassColumnHeader));
                    continue;
                case Strings.crossBarLocation:

                    if (!headerProps.crossBarLocation) continue;

                    reportGrid.Columns.Add(Strings.crossBarLocation, mainForm.csLocalization.GetText(Strings.crossBarLocationHeader));
                    continue;
                case Strings.crossDistances:

                    if (!headerProps.crossDistances) continue;

                    reportGrid.Columns.Add(Strings.crossDistances, mainForm.csLocalization.GetText(Strings.crossDistancesHeader));
                    continue;
                case Strings.crossSize:

                    if (!headerProps.crossSize) continue;

                    reportGrid.Columns.Add(Strings.crossSize, mainForm.csLocalization.GetText(Strings.crossSizeHeader));
                    continue;
                case Strings.cutByFatherPartCuts:

                    if (!headerProps.cutByFatherPartCuts) continue;

                    reportGrid.Columns.Add(Strings.cutByFatherPartCuts, mainForm.csLocalization.GetText(Strings.cutByFatherPartCutsHeader));
                    continue;
                case Strings.endFromPlaneOffset:

                    if (!headerProps.endFromPlaneOffset) continue;

                    reportGrid.Columns.Add(Strings.endFromPlaneOffset, mainForm.csLocalization.GetText(Strings.endFromPlaneOffsetHeader));
                    continue;
                case Strings.endHookShape:

                    if (!headerProps.endHookShape) continue;

                    reportGrid.Columns.Add(Strings.endHookShape, mainForm.csLocalization.GetText(Strings.endHookShapeHeader));
                    continue;
                case Strings.endHookAngle:

                    if (!headerProps.endHookAngle) continue;

                    reportGrid.Columns.Add(Strings.endHookAngle, mainForm.csLocalization.GetText(Strings.endHookAngleHeader));
                    continue;
                case Strings.endHookLength:

                    if (!headerProps.endHookLength) continue;

                    reportGrid.Columns.Add(Strings.endHookLength, mainForm.csLocalization.GetText(Strings.endHookLengthHeader));
                    continue;
                case Strings.endHookRadius:

                    if (!headerProps.endHookRadius) continue;

                    reportGrid.Columns.Add(Strings.endHookRadius, mainForm.csLocalization.GetText(Strings.endHookRadiusHeader));
                    continue;
                case Strings.endPoint:

                    if (!headerProps.endPoint) continue;

                    reportGrid.Columns.Add(Strings.endPoint, mainForm.csLocalization.GetText(Strings.endPointHeader));
                    continue;
                case Strings.endPointOffsetType:

                    if (!headerProps.endPointOffsetType) continue;

                    reportGrid.Columns.Add(Strings.endPointOffsetType, mainForm.csLocalization.GetText(Strings.endPointOffsetTypeHeader));
                    continue;
                case Strings.endPointOffsetValue:

                    if (!headerProps.endPointOffsetValue) continue;

                    reportGrid.Columns.Add(Strings.endPointOffsetValue, mainForm.csLocalization.GetText(Strings.endPointOffsetValueHeader));
                    continue;
                case Strings.father:

                    if (!headerProps.father) continue;

                    reportGrid.Columns.Add(Strings.father, mainForm.csLocalization.GetText(Strings.fatherHeader));
                    continue;
                case Strings.fromPlaneOffset:

                    if (!headerProps.fromPlaneOffset) continue;

                    reportGrid.Columns.Add(Strings.fromPlaneOffset, mainForm.csLocalization.GetText(Strings.fromPlaneOffsetHeader));
                    continue;
                case Strings.grade:

                    if (!headerProps.grade) continue;

                    reportGrid.Columns.Add(Strings.grade, mainForm.csLocalization.GetText(Strings.gradeHeader));
                    continue;
                case Strings.leftOverhangCross:

                    if (!headerProps.leftOverhangCross) continue;

                    reportGrid.Columns.Add(Strings.leftOverhangCross, mainForm.csLocalization.GetText(Strings.leftOverhangCrossHeader));
                    continue;
                case Strings.leftOverhangLongitudinal:

                    if (!headerProps.leftOverhangLongitudinal) continue;

                    reportGrid.Columns.Add(Strings.leftOverhangLongitudinal, mainForm.csLocalization.GetText(Strings.leftOverhangLongitudinalHeader));
                    continue;
                case Strings.length:

                    if (!headerProps.length) continue;

                    reportGrid.Columns.Add(Strings.length, mainForm.csLocalization.GetText(Strings.lengthHeader));
                    continue;
                case Strings.longitudinalDistances:

                    if (!headerProps.longitudinalDistances) continue;

                    reportGrid.Columns.Add(Strings.longitudinalDistances, mainForm.csLocalization.GetText(Strings.longitudinalDistancesHeader));
                    continue;
                case Strings.longitudinalSize:

                    if (!headerProps.longitudinalSize) continue;

                    reportGrid.Columns.Add(Strings.longitudinalSize, mainForm.csLocalization.GetText(Strings.longitudinalSizeHeader));
                    continue;
                case Strings.longitudinalSpacingMethod:

                    if (!headerProps.longitudinalSpacingMethod) continue;

                    reportGrid.Columns.Add(Strings.longitudinalSpacingMethod, mainForm.csLocalization.GetText(Strings.longitudinalSpacingMethodHeader));
                    continue;
                case Strings.meshType:

                    if (!headerProps.meshType) continue;

                    reportGrid.Columns.Add(Strings.meshType, mainForm.csLocalization.GetText(Strings.meshTypeHeader));
                    continue;
                case Strings.name:

                    if (!headerProps.name) continue;
                    reportGrid.Columns.Add(Strings.name, mainForm.csLocalization.GetText(Strings.nameHeader));
                    continue;
                case Strings.onPlaneOffsets:

                    if (!headerProps.onPlaneOffsets) continue;

                    reportGrid.Columns.Add(Strings.onPlaneOffsets, mainForm.csLocalization.GetText(Strings.onPlaneOffsetsHeader));
                    continue;
                case Strings.polygon:

                    if (!headerProps.polygon) continue;

                    reportGrid.Columns.Add(Strings.polygon, mainForm.csLocalization.GetText(Strings.polygonHeader));
                    continue;
                case Strings.radiusValues:

                    if (!headerProps.radiusValues) continue;

                    reportGrid.Columns.Add(Strings.radiusValues, mainForm.csLocalization.GetText(Strings.radiusValuesHeader));
                    continue;
                case Strings.rightOverhangCross:

                    if (!headerProps.rightOverhangCross) continue;

                    reportGrid.Columns.Add(Strings.rightOverhangCross, mainForm.csLocalization.GetText(Strings.rightOverhangCrossHeader));
                    continue;
                case Strings.rightOverhangLongitudinal:

                    if (!headerProps.rightOverhangLongitudinal) continue;

                    reportGrid.Columns.Add(Strings.rightOverhangLongitudinal, mainForm.csLocalization.GetText(Strings.rightOverhangLongitudinalHeader));
                    continue;
                case Strings.startFromPlaneOffset:

                    if (!headerProps.startFromPlaneOffset) continue;

                    reportGrid.Columns.Add(Strings.startFromPlaneOffset, mainForm.csLocalization.GetText(Strings.startFromPlaneOffsetHeader));
                    continue;
                case Strings.startHookShape:

                    if (!headerProps.startHookShape) continue;

                    reportGrid.Columns.Add(Strings.startHookShape, mainForm.csLocalization.GetText(Strings.startHookShapeHeader));
                    continue;
                case Strings.startHookAngle:

                    if (!headerProps.startHookAngle) continue;

                    reportGrid.Columns.Add(Strings.startHookAngle, mainForm.csLocalization.GetText(Strings.startHookAngleHeader));
                    continue;
                case Strings.startHookLength:

                    if (!headerProps.startHookLength) continue;

                    reportGrid.Columns.Add(Strings.startHookLength, mainForm.csLocalization.GetText(Strings.startHookLengthHeader));
                    continue;
                case Strings.startHookRadius:

                    if (!headerProps.startHookRadius) continue;

                    reportGrid.Columns.Add(Strings.startHookRadius, mainForm.csLocalization.GetText(Strings.startHookRadiusHeader));
                    continue;
                case Strings.startPoint:

                    if (!headerProps.startPoint) continue;

                    reportGrid.Columns.Add(Strings.startPoint, mainForm.csLocalization.GetText(Strings.startPointHeader));
                    continue;
                case Strings.startPointOffsetType:

                    if (!headerProps.startPointOffsetType) continue;

                    reportGrid.Columns.Add(Strings.startPointOffsetType, mainForm.csLocalization.GetText(Strings.startPointOffsetTypeHeader));
                    continue;
                case Strings.startPointOffsetValue:

                    if (!headerProps.startPointOffsetValue) continue;

                    reportGrid.Columns.Add(Strings.startPointOffsetValue, mainForm.csLocalization.GetText(Strings.startPointOffsetValueHeader));
                    continue;
                case Strings.width:

                    if (!headerProps.width) continue;

                    reportGrid.Columns.Add(Strings.width, mainForm.csLocalization.GetText(Strings.widthHeader));
                    continue;
                case Strings.excludeType:

                    if (!headerProps.excludeType) continue;

                    reportGrid.Columns.Add(Strings.excludeType, mainForm.csLocalization.GetText(Strings.excludeTypeHeader));
                    continue;
                case Strings.size:

                    if (!headerProps.size) continue;

                    reportGrid.Columns.Add(Strings.size, mainForm.csLocalization.GetText(Strings.sizeHeader));
                    continue;
                case Strings.spacings:

                    if (!headerProps.spacings) continue;

                    reportGrid.Columns.Add(Strings.spacings, mainForm.csLocalization.GetText(Strings.spacingHeader));
                    continue;
                case Strings.spacingType:

                    if (!headerProps.spacingType) continue;

                    reportGrid.Columns.Add(Strings.spacingType, mainForm.csLocalization.GetText(Strings.spacingTypeHeader));
                    continue;
                case Strings.stirrupType:

                    if (!headerProps.stirrupType) continue;

                    reportGrid.Columns.Add(Strings.stirrupType, mainForm.csLocalization.GetText(Strings.stirrupTypeHeader));
                    continue;
                // Names matching no fixed case are shown only as UDA or template columns, and only
                // when their own flag is set; any other unknown name gets no column and is skipped
                // in every row.
                default:
                    // Cехранение удобное свойство. Такие свойства имеют заранее
                    // определённый для них ID.
                    if (headerProps.uda && currentColumns[i].ToUpper().StartsWith(Strings.savedUDA))
                    {
                        // The UDA test upper-cases the name first, so its prefix match ignores
                        // case. The header shows the text after the first four characters as the
                        // key, while the column is still keyed by the full name so rows can find
                        // it.
                        string splittedValue = currentColumns[i].Substring(4, currentColumns[i].Length - 4);
                        reportGrid.Columns.Add(currentColumns[i], mainForm.csLocalization.GetText(Strings.udaColumnHeader) + "; Key: " + splittedValue);
                    }
                    else if (headerProps.template && currentColumns[i].StartsWith(Strings.strengthCertificate))
                    {
                        // Unlike the UDA test, this prefix match is case-sensitive. The displayed
                        // key drops the first nine characters, and the full name stays the column
                        // key, so the row filler writes the raw value into it.
                        string splittedValue = currentColumns[i].Substring(9, currentColumns[i].Length - 9);
                        reportGrid.Columns.Add(currentColumns[i], mainForm.csLocalization.GetText(Strings.templateColumnHeader) + "; Key: " + splittedValue);
                    }

                    continue;
            }


        }


        // The faceObject column is always added last and is never in currentColumns, so the row
        // filler never fills it; old and new rows append an empty string for it.
        reportGrid.Columns.Add(Strings.faceObject, mainForm.csLocalization.GetText(Strings.faceObjectHeader));

        // Old entries are read in pairs, entry i and entry i + 1, so four entries give the pairs
        // (0,1) and (2,3).
        for (int i = 0; i < objectsListOld.Count; i += 2)
        {
            // The as casts give null for an entry that is not an ArrayList, and the index read
            // below would then throw.
            ArrayList objAttributes = objectsListOld[i] as ArrayList;

            ArrayList columnAttributes = objectsListOld[i + 1] as ArrayList;

            // A row is added only when both lists of the pair carry the same id at position
            // currentColumn. Both values go through int.Parse, so a non-numeric value there
            // throws. For example 512 and 512 add a row, while 512 and 513 add nothing.
            if (int.Parse(objAttributes[currentColumn].ToString()) == int.Parse(columnAttributes[currentColumn].ToString()))
            {
                string[] attributes = new string[0];
                List<string> attributesList = new List<string>();

                // The row is built from the second list of the pair; the first list serves only
                // the id test.
                FillReinforcementRow(attributesList, currentColumns, columnAttributes, calc, headerProps);
                // The empty string fills the trailing faceObject column.
                attributesList.Add("");
                attributes = attributesList.ToArray();

                int rowIndex = reportGrid.Rows.Add(attributes);
                // The label goes on the row that was just added, whatever pairs before this one
                // did.
                reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(Strings.legacyObject);


            }
        }

        // Every new object gets a row, with no id test and no pairing.
        for (int i = 0; i < objectsListNew.Count; i++)
        {
            ArrayList columnAttributes = objectsListNew[i] as ArrayList;
            string[] attributes = new string[0];
            List<string> attributesList = new List<string>();

            // Same filler as the old rows, so new rows line up with the same columns and also
            // record their id in columnIndexes.
            FillReinforcementRow(attributesList, currentColumns, columnAttributes, calc, headerProps);
            attributesList.Add("");
            attributes = attributesList.ToArray();

            int rowIndex = reportGrid.Rows.Add(attributes);
            // New rows are labelled after the old rows, each on the row that was just added.
            reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(Strings.newObject);


        }

        // Each changed object gets a row; unlike the other two groups, no empty string is appended
        // here for the faceObject column.
        for (int i = 0; i < changedObjectsList.Count; i++)
        {
            ArrayList columnAttributes = changedObjectsList[i] as ArrayList;
            string[] attributes = new string[0];
            List<string> attributesList = new List<string>();

            FillReinforcementRow(attributesList, currentColumns, columnAttributes, calc, headerProps);

            attributes = attributesList.ToArray();

            int rowIndex = reportGrid.Rows.Add(attributes);
            // Changed rows come after the old and new rows. Each label goes on the row that was
            // just added.
            reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(Strings.changedObject);
        }
    }

    /// <summary>
    /// Turns one list of raw values into display strings, one for each listed name that has a grid
    /// column, in list order, so the result lines up with the grid columns because both follow
    /// currentColumns. Measured columns are rounded through calc.FormatRoundedValue with their unit
    /// and decimal count from headerProps; all others use the value's ToString.
    /// </summary>
    private void FillReinforcementRow(List<string> attributesList, List<string> currentColumns ,ArrayList columnAttributes,
                                      RevisionReportParser calc, ReinforcementHeader headerProps)
    {
        int beginNum = 0;

        // Whether the column list names the id decides the value layout: without it, the row's
        // first value is the object id and every listed column's value sits one position later.
        bool mod = currentColumns.Contains(Strings.id);

        if (!mod)
        {
            // The leading id is still recorded in columnIndexes even though it is not a column; it
            // must parse as an int or this throws.
            int modelObjectsID = int.Parse(columnAttributes[0].ToString());
            columnIndexes.Add(modelObjectsID);
            beginNum = 1;
        }

        // i walks the row's values: without a listed id the row holds the id first, so column
        // i - beginNum reads value i. A column that the grid did not add gets no cell.
        for (int i = beginNum; i < currentColumns.Count + beginNum; i++)
        {
            // Example: columns [name, length] with no id and values [17, B1, 1200] give beginNum
            // 1; 17 goes to columnIndexes, i = 1 reads B1 for name and i = 2 rounds 1200 for
            // length. A listed name with no grid column is passed over, but i still advances past
            // its value.
            if (!reportGrid.Columns.Contains(currentColumns[i - beginNum])) continue;
            switch (currentColumns[i - beginNum])
            {
                // The id column both shows the value and records it in columnIndexes. If the id is
                // listed but its column was not added, the skip above means this row records no id
                // at all.
                case Strings.id:
                    attributesList.Add(columnAttributes[i].ToString());
                    // int.Parse throws when the id value is not numeric.
                    int id = int.Parse(columnAttributes[i].ToString());
                    columnIndexes.Add(id);
                    break;
                // Measured columns are rounded: FormatRoundedValue gets the column's unit, the raw
                // text and its decimal count, and its result is turned back into a string for the
                // cell.
                case Strings.length:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.lengthUnit, columnAttributes[i].ToString(), headerProps.lengthDec).ToString());
                    break;
                case Strings.crossDistances:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.crossDistancesUnit, columnAttributes[i].ToString(), headerProps.crossDistancesDec).ToString());
                    break;
                case Strings.endFromPlaneOffset:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.endFromPlaneOffsetUnit, columnAttributes[i].ToString(), headerProps.endFromPlaneOffsetDec).ToString()); 
                    break;
                case Strings.endHookLength:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.endHookLengthUnit, columnAttributes[i].ToString(), headerProps.endHookLengthDec).ToString()); 
                    break;
                case Strings.endPointOffsetValue:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.endPointOffsetValueUnit, columnAttributes[i].ToString(), headerProps.endPointOffsetValueDec).ToString()); 
                    break;
                case Strings.leftOverhangCross:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.leftOverhangCrossUnit, columnAttributes[i].ToString(), headerProps.leftOverhangCrossDec).ToString());
                    break;
                case Strings.leftOverhangLongitudinal:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.leftOverhangLongitudinalUnit, columnAttributes[i].ToString(), headerProps.leftOverhangLongitudinalDec).ToString()); 
                    break;
                case Strings.longitudinalDistances:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.longitudinalDistancesUnit, columnAttributes[i].ToString(), headerProps.longitudinalDistancesDec).ToString()); 
                    break;
                case Strings.rightOverhangCross:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.rightOverhangCrossUnit, columnAttributes[i].ToString(), headerProps.rightOverhangCrossDec).ToString());
                    break;
                case Strings.rightOverhangLongitudinal:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.rightOverhangLongitudinalUnit, columnAttributes[i].ToString(), headerProps.rightOverhangLongitudinalDec).ToString()); 
                    break;
                case Strings.startFromPlaneOffset:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.startFromPlaneOffsetUnit, columnAttributes[i].ToString(), headerProps.startFromPlaneOffsetDec).ToString());
                    break;
                case Strings.startHookLength:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.startHookLengthUnit, columnAttributes[i].ToString(), headerProps.startHookLengthDec).ToString()); 
                    break;
                case Strings.startPointOffsetValue:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.startPointOffsetValueUnit, columnAttributes[i].ToString(), headerProps.startPointOffsetValueDec).ToString()); 
                    break;
                case Strings.width:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.widthUnit, columnAttributes[i].ToString(), headerProps.widthDec).ToString()); 
                    break;
                case Strings.spacings:
                        attributesList.Add(calc.FormatRoundedValue(headerProps.spacingsUnit, columnAttributes[i].ToString(), headerProps.spacingsDec).ToString());
                    break;
                // Text columns and the UDA and template columns keep the raw value as text.
                default:

                    attributesList.Add(columnAttributes[i].ToString());
                    break;

            }

        }

    }
    /// <summary>
    /// Builds one weld row with a value index, dataIndex, that moves apart from the column index,
    /// because some column names use no value or several values and add no cell. It does not check
    /// the grid's columns, so every listed name except those skipping ones adds a cell, and its id
    /// test uses Strings.idNumber rather than Strings.id.
    /// </summary>
    private void FillWeldRow(List<string> attributesList, List<string> currentColumns, ArrayList twoFatherParts,
                             RevisionReportParser calc, WeldHeader headerProps)
    {
        int dataIndex = 0;

        // Same leading-id rule as the reinforcement filler: with no idNumber column the first
        // value is the object id and data starts at position 1.
        bool mod = currentColumns.Contains(Strings.idNumber);

        if (!mod)
        {
            int modelObjectsID = int.Parse(twoFatherParts[0].ToString());
            columnIndexes.Add(modelObjectsID);
            dataIndex = 1;
        }

        for (int i = 0; i < currentColumns.Count; i++)
        {
            switch (currentColumns[i])
            {
                // noDataColumn adds no cell and uses no value, because this decrement cancels the
                // increment at the end of the pass.
                case Strings.noDataColumn:
                    dataIndex--;
                    break;
                case Strings.idNumber:
                    // Shows the id and records it in columnIndexes, as the reinforcement filler
                    // does; a non-numeric value throws.
                    attributesList.Add(twoFatherParts[dataIndex].ToString());
                    int id = int.Parse(twoFatherParts[dataIndex].ToString());
                    columnIndexes.Add(id);
                    break;

                // The two length columns are rounded with their own unit and decimal count from
                // the weld header.
                case Strings.length_Above:
                    attributesList.Add(calc.FormatRoundedValue(headerProps.length_AboveUnit, twoFatherParts[dataIndex].ToString(), headerProps.length_AboveDec).ToString());
                    break;
                case Strings.length_Below:
                    attributesList.Add(calc.FormatRoundedValue(headerProps.length_BelowUnit, twoFatherParts[dataIndex].ToString(), headerProps.length_BelowDec).ToString()); 
                    break;

                // secondModelObjectID adds no cell and skips three values, two here plus the usual
                // one.
                case Strings.secondModelObjectID:
                    dataIndex += 2;
                    break;
                // angleManualValues adds no cell and skips six values, five here plus the usual
                // one.
                case Strings.angleManualValues:
                    dataIndex += 5;
                    break;
                default:
                    // Any other weld column shows the value at dataIndex as raw text.
                    attributesList.Add(twoFatherParts[dataIndex].ToString());
                    break;

            }

            // Every pass moves to the next value. Example: columns [a, noDataColumn, b] without
            // idNumber and values [7, x, y]; a reads x at 1, noDataColumn moves 2 back to 1 and
            // then to 2, b reads y at 2, so the row is [x, y] and 7 is recorded.
            dataIndex++;
        }

    }

}
