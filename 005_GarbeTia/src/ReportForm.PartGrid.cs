/*
 * Fills the revision report grid. PopulateReport builds the part comparison view and
 * LoadAssemblyReport builds the assembly view. Each one first turns the selected column names into
 * a header object and a header list, clears and rebuilds the grid columns, then appends row groups
 * by status. For parts, AddReportColumns creates one column per enabled header plus a trailing
 * column and returns how many UDA and template columns it made. AddPartRows and AddAssemblyRows
 * then walk the same header list in the same order, so each cell lands under its column: fixed
 * values are read by position and extra values from the tail of each row list. Removed parts
 * arrive as old/new pairs and are compared field by field to mark reference line, local geometry,
 * global geometry and bolt changes. GetBoundingBox separately computes the axis-aligned box around
 * a list of points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System.Data.SQLite;
using GarbeTia;
using System.Windows.Forms;
using Microsoft.Win32;
using pelnovel;

partial class ReportForm : Form
{
    /// <summary>
    /// Writes the per-axis minimum and maximum of all points into the coordinates of minPoint and
    /// maxPoint, changing the two Point objects in place rather than replacing them. Every element
    /// must be a Tekla Point, since the cast otherwise yields null. Example: (1,5,0) and (4,2,-3)
    /// give min (1,2,-3) and max (4,5,0).
    /// </summary>
    private void GetBoundingBox(ref Point minPoint, ref Point maxPoint, ArrayList pointList)
    {
        // These zero starting values survive only for an empty list, in which case both points are
        // set to the origin.
        double minX = 0.00;
        double minY = 0.00;
        double minZ = 0.00;

        double maxX = 0.00;
        double maxY = 0.00;
        double maxZ = 0.00;

        for (int i = 0; i < pointList.Count; i++)
        {
            Point tempPoint = pointList[i] as Tekla.Structures.Geometry3d.Point;

            // The first point seeds both the minimum and the maximum, so the result never depends
            // on the zero defaults. The comparisons below then leave this point's values
            // unchanged.
            if (i == 0)
            {
                minX = tempPoint.X;
                minY = tempPoint.Y;
                minZ = tempPoint.Z;

                maxX = tempPoint.X;
                maxY = tempPoint.Y;
                maxZ = tempPoint.Z;
            }

            if (minX > tempPoint.X)
                minX = tempPoint.X;
            if (minY > tempPoint.Y)
                minY = tempPoint.Y;
            if (minZ > tempPoint.Z)
                minZ = tempPoint.Z;

            if (maxX < tempPoint.X)
                maxX = tempPoint.X;
            if (maxY < tempPoint.Y)
                maxY = tempPoint.Y;
            if (maxZ < tempPoint.Z)
                maxZ = tempPoint.Z;
        }

        minPoint.X = minX;
        minPoint.Y = minY;
        minPoint.Z = minZ;

        maxPoint.X = maxX;
        maxPoint.Y = maxY;
        maxPoint.Z = maxZ;
    }

    /// <summary>
    /// remList holds old/new pairs of parts, while oldList and curList hold one row list per part.
    /// Rows are appended in that order: pairs first, then old rows, then current rows. newPartsId
    /// is changed by AddPartRows, which removes every id it matches from the caller's list.
    /// </summary>
    public void PopulateReport(ArrayList oldList, ArrayList curList, ArrayList remList, List<int> newPartsId, List<string> columnNames)
    {
        // The option check box is hidden only when all three lists are empty, and nothing here
        // makes it visible again.
        if (oldList.Count < 1 && remList.Count < 1 && curList.Count < 1)
            this.optionCheckBox.Visible = false;

        // allHeaders is filled through the PartHeader constructor and ParsePartHeader from
        // columnNames. Its order fixes the column order, and the flags on partHeader decide which
        // headers actually get a column.
        List<string> allHeaders = new List<string>();
        PartHeader partHeader = new PartHeader(ref allHeaders);
        RevisionReportParser logicFunc = new RevisionReportParser(this.mainForm);
        logicFunc.ParsePartHeader(ref partHeader, ref allHeaders, columnNames);

        // Columns are rebuilt from scratch on every call. The returned colCount counts only UDA
        // and template columns, and the row builders need it to find those values at the end of
        // each row list.
        reportGrid.Columns.Clear();
        int colCount = AddReportColumns(allHeaders, partHeader);
        int rowCount = 0;

        // Add removed parts to the table
        AddPartRows(allHeaders, partHeader, remList, logicFunc, rowCount, StringTable.Decode(69988), newPartsId, colCount);
        // Pairs take two list entries per grid row, so the row offset advances by half the list.
        // Example: 6 entries in remList give 3 rows, so the old rows start at grid row 3.
        rowCount += (remList.Count / 2);

        // Add old parts to the table
        AddAssemblyRows(allHeaders, partHeader, oldList, logicFunc, rowCount, StringTable.Decode(19523), colCount);

        // Add current parts to the table
        rowCount += oldList.Count;
        // Continuing the example, 6 pair entries and 4 old rows put the first current row at grid
        // row 7. rowCount must match the rows already in the grid, or the status labels land on
        // the wrong rows.
        AddAssemblyRows(allHeaders, partHeader, curList, logicFunc, rowCount, StringTable.Decode(19569), colCount);
    }

    /// <summary>
    /// Walks the list in steps of two: entry i is the older state and entry i+1 the newer state of
    /// the same part, so the list must hold an even count. Displayed values come from the newer
    /// entry; the older one is used only for the four change flags.
    /// </summary>
    private void AddPartRows(List<string> allHeaders, PartHeader partHeader, ArrayList oldList, RevisionReportParser logicFunc, int rowCount, string objectStatus, List<int> newPartsId, int colCount)
    {
        for (int i = 0; i < oldList.Count; i += 2)
        {
            // Extra UDA and template values are read from the tail of the newer entry. Starting at
            // one more than colCount means they end one element before the last entry. Example: 30
            // entries and 2 extra columns give indexes 27 and 28.
            int extraColCount = colCount + 1;
            ArrayList oldPart = oldList[i] as ArrayList;
            ArrayList newPart = oldList[i + 1] as ArrayList;

            // The id of the newer entry is appended to columnIndexes in the same order the rows
            // are added to the grid.
            int originPrtId = Int32.Parse(newPart[0].ToString());
            columnIndexes.Add(originPrtId);

            // All four change flags start with the same unchanged marker, and the comparisons
            // below switch them to the changed marker. The markers are fixed table strings that
            // are shown as cell text.
            string geometryLocal = StringTable.Decode(10444);
            string geometryGlobal = StringTable.Decode(10444);

            string refLine = StringTable.Decode(10444);
            string boltsChanged = StringTable.Decode(10444);

            // The reference line counts as changed on any Compare.NE difference in the numeric
            // fields at positions 13 to 15, or on a different integer at 16. Values are parsed
            // with the current culture, so the stored text must use its number format.
            if (Compare.NE(Double.Parse(oldPart[13].ToString()), Double.Parse(newPart[13].ToString())) ||
                Compare.NE(Double.Parse(oldPart[14].ToString()), Double.Parse(newPart[14].ToString())) ||
                Compare.NE(Double.Parse(oldPart[15].ToString()), Double.Parse(newPart[15].ToString())) ||
                (Int32.Parse(oldPart[16].ToString()) != (Int32.Parse(newPart[16].ToString()))))
            {
                refLine = StringTable.Decode(10447);
            }
            
            // Local geometry compares the numeric fields at 21 to 23, the integer at 20, the
            // profile text at 4, and the values at 7 to 9, which the columns below show as weight,
            // volume and area.
            if (Compare.NE(Double.Parse(oldPart[21].ToString()), Double.Parse(newPart[21].ToString())) ||
                Compare.NE(Double.Parse(oldPart[22].ToString()), Double.Parse(newPart[22].ToString())) ||
                Compare.NE(Double.Parse(oldPart[23].ToString()), Double.Parse(newPart[23].ToString())) ||
                (Int32.Parse(oldPart[20].ToString()) != (Int32.Parse(newPart[20].ToString()))) || 
                oldPart[4].ToString() != newPart[4].ToString() ||
                Compare.NE(Double.Parse(oldPart[7].ToString()), Double.Parse(newPart[7].ToString())) ||
                Compare.NE(Double.Parse(oldPart[8].ToString()), Double.Parse(newPart[8].ToString())) ||
                Compare.NE(Double.Parse(oldPart[9].ToString()), Double.Parse(newPart[9].ToString())))
            {
                geometryLocal = StringTable.Decode(10447);
            }
            // Global geometry looks only at the three numeric fields at positions 17 to 19.
            if (Compare.NE(Double.Parse(oldPart[17].ToString()), Double.Parse(newPart[17].ToString())) ||
                Compare.NE(Double.Parse(oldPart[18].ToString()), Double.Parse(newPart[18].ToString())) ||
                Compare.NE(Double.Parse(oldPart[19].ToString()), Double.Parse(newPart[19].ToString())))
            {
                geometryGlobal = StringTable.Decode(10447);
            }

            // A part whose id is in newPartsId is marked as changed in local geometry, global
            // geometry and bolts, whatever the comparisons found; this is the only place where
            // bolts are marked. Remove drops just the first matching occurrence, so the caller's
            // list shrinks by one per matched pair.
            if (newPartsId.Contains(Int32.Parse(oldPart[0].ToString())))
            {
                newPartsId.Remove(Int32.Parse(oldPart[0].ToString()));

                geometryLocal = StringTable.Decode(10447);
                geometryGlobal = StringTable.Decode(10447);
                boltsChanged = StringTable.Decode(10447);
            }

            string[] partRowOld = { };
            List<string> partList = new List<string>();

            // Cells are added in allHeaders order under the same conditions AddReportColumns uses
            // to create columns. Skipping a cell here without also skipping its column would shift
            // every later cell into the wrong column.
            for (int k = 0; k < allHeaders.Count; k++)
            {
                string header = allHeaders[k];

                // The hash picks a candidate header and the string comparison confirms it. A
                // header whose hash matches but whose text differs adds no cell and does not fall
                // through to the default branch.
                switch (StringHasher.ComputeHash(header))
                {
                    case 1458105184:
                        if (header == StringTable.Decode(18914))
                        {
                            // Fixed headers map to positions 0 to 12 of the newer entry, using the
                            // same positions as AddAssemblyRows.
                            if (partHeader.partsId)
                                partList.Add(newPart[0].ToString());
                        }
                        break;
                    case 404900476:
                        if (header == StringTable.Decode(39783))
                        {
                            if (partHeader.partNumber)
                                partList.Add(newPart[1].ToString());
                        }
                        break;
                    case 3730554907:
                        if (header == StringTable.Decode(18928))
                        {
                            if (partHeader.assemblyNumber)
                                partList.Add(newPart[2].ToString());
                        }
                        break;
                    case 2918522264:
                        if (header == StringTable.Decode(18816))
                        {
                            if (partHeader.phase)
                                partList.Add(newPart[3].ToString());
                        }
                        break;
                    case 3440849550:
                        if (header == StringTable.Decode(18830))
                        {
                            if (partHeader.profile)
                                partList.Add(newPart[4].ToString());
                        }
                        break;
                    case 3419754368:
                        if (header == StringTable.Decode(18838))
                        {
                            if (partHeader.material)
                                partList.Add(newPart[5].ToString());
                        }
                        break;
                    case 3428718901:
                        if (header == StringTable.Decode(18847))
                        {
                            if (partHeader.length)
                                partList.Add(logicFunc.FormatRoundedValue(partHeader.lengthUnit, newPart[6].ToString(), partHeader.lengthDec).ToString());
                        }
                        break;
                    case 2570065113:
                        if (header == StringTable.Decode(18854))
                        {
                            if (partHeader.weight)
                                partList.Add(logicFunc.FormatRoundedValue(partHeader.weightUnit, newPart[7].ToString(), partHeader.weightDec).ToString());
                        }
                        break;
                    case 1962243759:
                        if (header == StringTable.Decode(18861))
                        {
                            if (partHeader.volume)
                                partList.Add(logicFunc.FormatRoundedValue(partHeader.volumeUnit, newPart[8].ToString(), partHeader.volumeDec).ToString());
                        }
                        break;
                    case 498456164:
                        if (header == StringTable.Decode(18868))
                        {
                            if (partHeader.area)
                                partList.Add(logicFunc.FormatRoundedValue(partHeader.areaUnit, newPart[9].ToString(), partHeader.areaDec).ToString());
                        }
                        break;
                    case 266367750:
                        if (header == StringTable.Decode(18865))
                        {
                            if (partHeader.name)
                                partList.Add(newPart[10].ToString());
                        }
                        break;
                    case 2670325426:
                        if (header == StringTable.Decode(18878))
                        {
                            if (partHeader.finish)
                                partList.Add(newPart[11].ToString());
                        }
                        break;
                    case 1358527903:
                        if (header == StringTable.Decode(19013))
                        {
                            if (partHeader.classNumber)
                                partList.Add(newPart[12].ToString());
                        }
                        break;
                    case 770697538:
                        if (header == StringTable.Decode(19011))
                        {
                            // The four status columns show the markers computed above rather than
                            // row data.
                            if (partHeader.referenceLine)
                                partList.Add(refLine);
                        }
                        break;
                    case 1959004786:
                        if (header == StringTable.Decode(19034))
                        {
                            if (partHeader.geometryLocal)
                                partList.Add(geometryLocal);
                        }
                        break;
                    case 3466873560:
                        if (header == StringTable.Decode(19057))
                        {
                            if (partHeader.geometryGlobal)
                                partList.Add(geometryGlobal);
                        }
                        break;
                    case 2844004932:
                        if (header == StringTable.Decode(18953))
                        {
                            if (partHeader.boltsChanged)
                                partList.Add(boltsChanged);
                        }
                        break;
                    default:
                        // UDA headers are matched ignoring case, template headers
                        // case-sensitively. Each match takes the next value from the tail and
                        // moves the read position one step toward the end.
                        if (partHeader.uda && allHeaders[k].ToUpper().StartsWith(StringTable.Decode(19091)))
                        {
                            int headerLength = newPart.Count - extraColCount;
                            partList.Add(newPart[headerLength].ToString());
                            extraColCount--;
                        }
                        else if (partHeader.template && allHeaders[k].StartsWith(StringTable.Decode(19104)))
                        {
                            int headerLength = newPart.Count - extraColCount;
                            partList.Add(newPart[headerLength].ToString());
                            extraColCount--;
                        }
                        break;
                }
            }

            // This empty cell fills the final column that AddReportColumns always appends; for
            // pair rows it stays blank. The row header label set right after Rows.Add uses index i
            // / 2, which equals the new row's index only because these rows are the first ones
            // added after the columns are rebuilt.
            partList.Add("");
            partRowOld = partList.ToArray();
            this.reportGrid.Rows.Add(partRowOld);

            // For each row we want to paint the row header for it
            this.reportGrid.Rows[i / 2].HeaderCell.Value = this.mainForm.csLocalization.GetText(StringTable.Decode(69988));
        }
    }

    /// <summary>
    /// Each entry of partList is one row list. The fixed columns are filled exactly as in
    /// AddPartRows, the four change-status columns are left blank, and the final column is filled
    /// only for the current status. rowCount is the grid index of the first row added here and is
    /// used only to label row headers.
    /// </summary>
    private void AddAssemblyRows(List<string> allHeaders, PartHeader partHeader, ArrayList partList, RevisionReportParser logicFunc, int rowCount, string objectStatus, int colCount)
    {
        for (int i = 0; i < partList.Count; i++)
        {
            // Unlike AddPartRows, the read position starts at colCount, so the extra values are
            // exactly the last colCount entries. Example: 25 entries and 2 extra columns give
            // indexes 23 and 24.
            int extraColCount = colCount;
            ArrayList curRow = partList[i] as ArrayList;

            // Row ids are appended to columnIndexes after those of the pair rows, in grid order.
            this.columnIndexes.Add(Int32.Parse(curRow[0].ToString()));

            string[] partRow = { };
            List<string> partRowList = new List<string>();

            for (int k = 0; k < allHeaders.Count; k++)
            {
                string header = allHeaders[k];

                switch (StringHasher.ComputeHash(header))
                {
                    case 1458105184:
                        if (header == StringTable.Decode(18914))
                        {
                            if (partHeader.partsId)
                                partRowList.Add(curRow[0].ToString());
                        }
                        break;
                    case 404900476:
                        if (header == StringTable.Decode(39783))
                        {
                            if (partHeader.partNumber)
                                partRowList.Add(curRow[1].ToString());
                        }
                        break;
                    case 3730554907:
                        if (header == StringTable.Decode(18928))
                        {
                            if (partHeader.assemblyNumber)
                                partRowList.Add(curRow[2].ToString());
                        }
                        break;
                    case 2918522264:
                        if (header == StringTable.Decode(18816))
                        {
                            if (partHeader.phase)
                                partRowList.Add(curRow[3].ToString());
                        }
                        break;
                    case 3440849550:
                        if (header == StringTable.Decode(18830))
                        {
                            if (partHeader.profile)
                                partRowList.Add(curRow[4].ToString());
                        }
                        break;
                    case 3419754368:
                        if (header == StringTable.Decode(18838))
                        {
                            if (partHeader.material)
                                partRowList.Add(curRow[5].ToString());
                        }
                        break;
                    case 3428718901:
                        if (header == StringTable.Decode(18847))
                        {
                            if (partHeader.length)
                                partRowList.Add(logicFunc.FormatRoundedValue(partHeader.lengthUnit, curRow[6].ToString(), partHeader.lengthDec).ToString());
                        }
                        break;
                    case 2570065113:
                        if (header == StringTable.Decode(18854))
                        {
                            if (partHeader.weight)
                                partRowList.Add(logicFunc.FormatRoundedValue(partHeader.weightUnit, curRow[7].ToString(), partHeader.weightDec).ToString());
                        }
                        break;
                    case 1962243759:
                        if (header == StringTable.Decode(18861))
                        {
                            if (partHeader.volume)
                                partRowList.Add(logicFunc.FormatRoundedValue(partHeader.volumeUnit, curRow[8].ToString(), partHeader.volumeDec).ToString());
                        }
                        break;
                    case 498456164:
                        if (header == StringTable.Decode(18868))
                        {
                            if (partHeader.area)
                                partRowList.Add(logicFunc.FormatRoundedValue(partHeader.areaUnit, curRow[9].ToString(), partHeader.areaDec).ToString());
                        }
                        break;
                    case 266367750:
                        if (header == StringTable.Decode(18865))
                        {
                            if (partHeader.name)
                                partRowList.Add(curRow[10].ToString());
                        }
                        break;
                    case 2670325426:
                        if (header == StringTable.Decode(18878))
                        {
                            if (partHeader.finish)
                                partRowList.Add(curRow[11].ToString());
                        }
                        break;
                    case 1358527903:
                        if (header == StringTable.Decode(19013))
                        {
                            if (partHeader.classNumber)
                                partRowList.Add(curRow[12].ToString());
                        }
                        break;
                    case 770697538:
                        if (header == StringTable.Decode(19011))
                        {
                            // The change-status columns get empty cells so that later cells stay
                            // aligned with their columns.
                            if (partHeader.referenceLine)
                                partRowList.Add("");
                        }
                        break;
                    case 1959004786:
                        if (header == StringTable.Decode(19034))
                        {
                            if (partHeader.geometryLocal)
                                partRowList.Add("");
                        }
                        break;
                    case 3466873560:
                        if (header == StringTable.Decode(19057))
                        {
                            if (partHeader.geometryGlobal)
                                partRowList.Add("");
                        }
                        break;
                    case 2844004932:
                        if (header == StringTable.Decode(18953))
                        {
                            if (partHeader.boltsChanged)
                                partRowList.Add("");
                        }
                        break;
                    // AddReportColumns creates no column for this header, so it is skipped here
                    // too. The continue moves to the next header, and since nothing follows the
                    // switch inside the loop, it acts like break.
                    case 2603067144:
                        if (header == StringTable.Decode(40053))
                        {
                            continue;
                        }
                        break;
                    default:
                        if (partHeader.uda && allHeaders[k].ToUpper().StartsWith(StringTable.Decode(19091)))
                        {
                            int headerLength = curRow.Count - extraColCount;
                            partRowList.Add(curRow[headerLength].ToString());
                            extraColCount--;
                        }
                        else if (partHeader.template && allHeaders[k].StartsWith(StringTable.Decode(19104)))
                        {
                            int headerLength = curRow.Count - extraColCount;
                            partRowList.Add(curRow[headerLength].ToString());
                            extraColCount--;
                        }
                        break;
                }
            }

            // Only rows passed with the current status string fill the final column; old rows get
            // an empty cell there.
            if (objectStatus == StringTable.Decode(19569))
            {
                // Joins positions 13 to 18 into one text as two groups of three, using fixed
                // separators and fixed start and end strings. Commas are replaced by dots, so
                // values written with a decimal comma still show a dot.
                partRowList.Add(StringTable.Decode(29527) + curRow[13].ToString().Replace(',', '.') + StringTable.Decode(20156) + curRow[14].ToString().Replace(',', '.') + StringTable.Decode(20156) + curRow[15].ToString().Replace(',', '.') + StringTable.Decode(70006) + curRow[16].ToString().Replace(',', '.') + StringTable.Decode(20156) + curRow[17].ToString().Replace(',', '.') + StringTable.Decode(20156) + curRow[18].ToString().Replace(',', '.') + StringTable.Decode(29521));
            }
            else
            {
                partRowList.Add("");
            }

            partRow = partRowList.ToArray();
            // The row header at rowCount + i gets the localized status text. Example: after 3 pair
            // rows, old rows are labelled from row 3 on.
            this.reportGrid.Rows.Add(partRow);

            // For each row we want to paint the row header for it
            this.reportGrid.Rows[rowCount + i].HeaderCell.Value = this.mainForm.csLocalization.GetText(objectStatus);
        }
    }

    /// <summary>
    /// Adds a column for each header in defQry whose flag in partHeader is set, naming it with a
    /// fixed key and titling it with localized text, then always appends one final column. The
    /// return value counts only UDA and template columns, not the total.
    /// </summary>
    private int AddReportColumns(List<string> defQry, PartHeader partHeader)
    {
        // Here we must set up the columns
        int colCount = 0;

        for (int j = 0; j < defQry.Count; j++)
        {
            string header = defQry[j] as string;

            // Uses the same hash and equality matching as both row builders, so any header added
            // or changed here must be mirrored in their switches.
            switch (StringHasher.ComputeHash(header))
            {
                case 1458105184:
                    if (header == StringTable.Decode(18914))
                    {
                        if (partHeader.partsId)
                            this.reportGrid.Columns.Add(StringTable.Decode(18914), this.mainForm.csLocalization.GetText(StringTable.Decode(5691)));
                    }
                    break;
                case 404900476:
                    if (header == StringTable.Decode(39783))
                    {
                        if (partHeader.partNumber)
                            this.reportGrid.Columns.Add(StringTable.Decode(69842), this.mainForm.csLocalization.GetText(StringTable.Decode(5827)));
                    }
                    break;
                case 3730554907:
                    if (header == StringTable.Decode(18928))
                    {
                        if (partHeader.assemblyNumber)
                            this.reportGrid.Columns.Add(StringTable.Decode(69851), this.mainForm.csLocalization.GetText(StringTable.Decode(5840)));
                    }
                    break;
                case 2918522264:
                    if (header == StringTable.Decode(18816))
                    {
                        if (partHeader.phase)
                            this.reportGrid.Columns.Add(StringTable.Decode(18816), this.mainForm.csLocalization.GetText(StringTable.Decode(5860)));
                    }
                    break;
                case 3440849550:
                    if (header == StringTable.Decode(18830))
                    {
                        if (partHeader.profile)
                            this.reportGrid.Columns.Add(StringTable.Decode(18830), this.mainForm.csLocalization.GetText(StringTable.Decode(5871)));
                    }
                    break;
                case 3419754368:
                    if (header == StringTable.Decode(18838))
                    {
                        if (partHeader.material)
                            this.reportGrid.Columns.Add(StringTable.Decode(18838), this.mainForm.csLocalization.GetText(StringTable.Decode(5884)));
                    }
                    break;
                case 3428718901:
                    if (header == StringTable.Decode(18847))
                    {
                        if (partHeader.length)
                            this.reportGrid.Columns.Add(StringTable.Decode(18847), this.mainForm.csLocalization.GetText(StringTable.Decode(5762)));
                    }
                    break;
                case 2570065113:
                    if (header == StringTable.Decode(18854))
                    {
                        if (partHeader.weight)
                            this.reportGrid.Columns.Add(StringTable.Decode(18854), this.mainForm.csLocalization.GetText(StringTable.Decode(5782)));
                    }
                    break;
                case 1962243759:
                    if (header == StringTable.Decode(18861))
                    {
                        if (partHeader.volume)
                            this.reportGrid.Columns.Add(StringTable.Decode(18861), this.mainForm.csLocalization.GetText(StringTable.Decode(5786)));
                    }
                    break;
                case 498456164:
                    if (header == StringTable.Decode(18868))
                    {
                        if (partHeader.area)
                            this.reportGrid.Columns.Add(StringTable.Decode(18868), this.mainForm.csLocalization.GetText(StringTable.Decode(5806)));
                    }
                    break;
                case 266367750:
                    if (header == StringTable.Decode(18865))
                    {
                        if (partHeader.name)
                            this.reportGrid.Columns.Add(StringTable.Decode(18865), this.mainForm.csLocalization.GetText(StringTable.Decode(5700)));
                    }
                    break;
                case 2670325426:
                    if (header == StringTable.Decode(18878))
                    {
                        if (partHeader.finish)
                            this.reportGrid.Columns.Add(StringTable.Decode(18878), this.mainForm.csLocalization.GetText(StringTable.Decode(5808)));
                    }
                    break;
                case 1358527903:
                    if (header == StringTable.Decode(19013))
                    {
                        if (partHeader.classNumber)
                            this.reportGrid.Columns.Add(StringTable.Decode(19013), this.mainForm.csLocalization.GetText(StringTable.Decode(5958)));
                    }
                    break;
                case 770697538:
                    if (header == StringTable.Decode(19011))
                    {
                        if (partHeader.referenceLine)
                            this.reportGrid.Columns.Add(StringTable.Decode(69864), this.mainForm.csLocalization.GetText(StringTable.Decode(5961)));
                    }
                    break;
                case 1959004786:
                    if (header == StringTable.Decode(19034))
                    {
                        if (partHeader.geometryLocal)
                            this.reportGrid.Columns.Add(StringTable.Decode(69766), this.mainForm.csLocalization.GetText(StringTable.Decode(5996)));
                    }
                    break;
                case 3466873560:
                    if (header == StringTable.Decode(19057))
                    {
                        if (partHeader.geometryGlobal)
                            this.reportGrid.Columns.Add(StringTable.Decode(69788), this.mainForm.csLocalization.GetText(StringTable.Decode(5895)));
                    }
                    break;
                case 2844004932:
                    if (header == StringTable.Decode(18953))
                    {
                        if (partHeader.boltsChanged)
                            this.reportGrid.Columns.Add(StringTable.Decode(69803), this.mainForm.csLocalization.GetText(StringTable.Decode(5672)));
                    }
                    break;
                case 2603067144:
                    if (header == StringTable.Decode(40053))
                    {
                        continue;
                    }
                    break;
                default:
                    if (partHeader.uda && defQry[j].ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                        // The first four characters of the header are dropped from the title while
                        // the full header stays as the column name. The title is the localized UDA
                        // label, a fixed separator and the remainder.
                        string udaHeader = defQry[j].Substring(4);
                        this.reportGrid.Columns.Add(defQry[j], this.mainForm.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + udaHeader);

                        // Only these columns add to the return value, which the row builders use
                        // to locate their values at the end of each row list.
                        colCount += 1;
                    }
                    else if (partHeader.template && defQry[j].StartsWith(StringTable.Decode(19104)))
                    {
                        // Template headers drop the first nine characters in the same way.
                        string templateHeader = defQry[j].Substring(9);
                        this.reportGrid.Columns.Add(defQry[j], this.mainForm.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + templateHeader);

                        colCount += 1;
                    }
                    break;
            }
        }
        // The final column exists in every part report, and both row builders add one cell for it
        // after walking the headers.
        this.reportGrid.Columns.Add(StringTable.Decode(69817), this.mainForm.csLocalization.GetText(StringTable.Decode(69960)));
        return colCount;
    }

    /// <summary>
    /// Builds the assembly version of the report from ReportItem lists. Rows are appended old, then
    /// current, then removed, whereas the part report puts removed rows first. The archive database
    /// connection is passed only to the removed group.
    /// </summary>
    internal void LoadAssemblyReport(List<ReportItem> oldAModif, List<ReportItem> curAModif, List<ReportItem> remAModif, SQLiteConnection archiveFileDb, List<string> columnNames)
    {
        // As in PopulateReport, the check box is hidden only when all three lists are empty.
        if (oldAModif.Count < 1 && curAModif.Count < 1 && remAModif.Count < 1)
            this.optionCheckBox.Visible = false;

        List<string> allHeaders = new List<string>();
        AssemblyHeader assemblyHeader = new AssemblyHeader(ref allHeaders);
        RevisionReportParser logicFunc = new RevisionReportParser(this.mainForm);
        // The header list and the AssemblyHeader flags are built from columnNames before the
        // columns are rebuilt.
        logicFunc.ParseAssemblyHeader(ref assemblyHeader, ref allHeaders, columnNames);

        reportGrid.Columns.Clear();
        BuildReportColumns(allHeaders, assemblyHeader);

        // rowCount is passed by reference to each append call, so a group can continue from the
        // row where the previous group stopped.
        int rowCount = 0;

        AppendItemRows(allHeaders, assemblyHeader, oldAModif, ref rowCount, StringTable.Decode(70148), logicFunc);

        AppendItemRows(allHeaders, assemblyHeader, curAModif, ref rowCount, StringTable.Decode(19814), logicFunc);

        FillReportRows(allHeaders, assemblyHeader, remAModif, ref rowCount, StringTable.Decode(19731), archiveFileDb, logicFunc);
    }
}
