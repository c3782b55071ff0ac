/*
 * Builds the cell texts for one bolt or part row of a report and passes grid selection changes on,
 * as part of a Windows Forms form class. Each Collect method walks the column names in order and
 * compares each name with a StringTable.Decode entry. It appends a value to the caller's values
 * list only when the header flag for that column is set, so values holds exactly the shown cells
 * in column order. Both methods can also append the row's leading integer to the shared
 * columnIndexes field. Bolt data is read through a moving cursor, while part data sits at fixed
 * positions, with user-defined and template values counted back from the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using pelnovel;

using GarbeTia;

    internal partial class ReportForm : Form
    {
        /// <summary>
        /// Fills values for one bolt row from currentValues, reading through the cursor count
        /// rather than the column index i. Most recognised columns use one value, the distance
        /// column uses two and the moved column uses three. When compareWithPrevious is set,
        /// previousValues must follow the same layout, because it is read at the same indexes.
        /// </summary>
        private void CollectBoltValues(BoltHeader header, List<string> values,
            List<string> columns, ArrayList previousValues, ArrayList currentValues, RevisionReportParser parser, bool compareWithPrevious)
        {
            // Both statuses are declared outside the loop, so when compareWithPrevious is false
            // they stay String.Empty and an empty cell is added for those columns.
            string distanceStatus = String.Empty;
            string movedStatus = String.Empty;
            // count is the read position in currentValues and previousValues. It moves
            // independently of i, because some columns consume more than one value and unmatched
            // columns consume none.
            int count = 0;

            // When the columns include no entry with this name, index 0 is still recorded in
            // columnIndexes and then skipped, so the first column reads index 1.
            if (!columns.Contains(StringTable.Decode(18914)))
            {
                // Int32.Parse throws FormatException if index 0 is not integer text.
                int num = Int32.Parse(currentValues[0].ToString());
                columnIndexes.Add(num);
                count = 1;
            }

            for (int i = 0; i < columns.Count; i++)
            {
                string column = columns[i];

                if (column == StringTable.Decode(18914))
                {
                    // count may already be past 0 here if this column is not the first one. values
                    // then gets currentValues[count], while columnIndexes always gets index 0.
                    if (header.id)
                    {
                        values.Add(currentValues[count].ToString());
                        int num = Int32.Parse(currentValues[0].ToString());
                        columnIndexes.Add(num);
                    }
                }
                else if (column == StringTable.Decode(45660))
                {
                    if (header.size)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45657))
                {
                    if (header.standard)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45666))
                {
                    if (header.type)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(18847))
                {
                    if (header.length)
                        values.Add(parser.FormatRoundedValue(header.lengthUnit, currentValues[count].ToString(), header.lengthDec).ToString());
                }
                else if (column == StringTable.Decode(45679))
                {
                    if (header.number)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45686))
                {
                    if (header.shape)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45692))
                {
                    if (header.tolerance)
                        values.Add(parser.FormatRoundedValue(header.toleranceUnit, currentValues[count].ToString(), header.toleranceDec).ToString());
                }
                else if (column == StringTable.Decode(45574))
                {
                    if (header.holeType)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45583))
                {
                    if (header.slottedHoleX)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45598))
                {
                    if (header.slottedHoleY)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45613))
                {
                    if (header.rotateSlots)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45617))
                {
                    if (header.bolt)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45785))
                {
                    if (header.washer1)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45630))
                {
                    if (header.hole1)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45765))
                {
                    if (header.hole2)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45772))
                {
                    if (header.hole3)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45771))
                {
                    if (header.hole4)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45778))
                {
                    if (header.hole5)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45794))
                {
                    if (header.washer2)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45803))
                {
                    if (header.washer3)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45820))
                {
                    if (header.nut1)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45818))
                {
                    if (header.nut2)
                        values.Add(currentValues[count].ToString());
                }
                else if (column == StringTable.Decode(45696))
                {
                    if (header.partToBoldTo)
                    {
                        // A value equal to this decoded marker is shown as an empty cell instead
                        // of its text. The same rule repeats for each of the part columns below.
                        if (currentValues[count].ToString() == StringTable.Decode(41569))
                        {
                            string str = "";
                            values.Add(str);
                        }
                        else
                            values.Add(currentValues[count].ToString());
                    }
                }
                else if (column == StringTable.Decode(45712))
                {
                    if (header.part1)
                    {
                        if (currentValues[count].ToString() == StringTable.Decode(41569))
                        {
                            string str = "";
                            values.Add(str);
                        }
                        else
                            values.Add(currentValues[count].ToString());
                    }
                }
                else if (column == StringTable.Decode(45727))
                {
                    if (header.part2)
                    {
                        if (currentValues[count].ToString() == StringTable.Decode(41569))
                        {
                            string str = "";
                            values.Add(str);
                        }
                        else
                            values.Add(currentValues[count].ToString());
                    }
                }
                else if (column == StringTable.Decode(45734))
                {
                    if (header.part3)
                    {
                        if (currentValues[count].ToString() == StringTable.Decode(41569))
                        {
                            string str = "";
                            values.Add(str);
                        }
                        else
                            values.Add(currentValues[count].ToString());
                    }
                }
                else if (column == StringTable.Decode(45741))
                {
                    if (header.part4)
                    {
                        if (currentValues[count].ToString() == StringTable.Decode(41569))
                        {
                            string str = "";
                            values.Add(str);
                        }
                        else
                            values.Add(currentValues[count].ToString());
                    }
                }
                else if (column == StringTable.Decode(45748))
                {
                    if (header.distanceBetweenBolt)
                    {
                        // The two consumed values are compared as text, so a change in formatting
                        // alone also counts as different.
                        if (compareWithPrevious)
                        {
                            if (previousValues[count].ToString() != currentValues[count].ToString() || previousValues[count + 1].ToString() != currentValues[count + 1].ToString())
                                distanceStatus = StringTable.Decode(10447);
                            else
                                distanceStatus = StringTable.Decode(10444);
                        }
                        // This extra step, plus the common step at the end of the loop, moves past
                        // both values. It only happens when header.distanceBetweenBolt is set, so
                        // with the flag off only one value is skipped.
                        count = count + 1;
                        values.Add(distanceStatus);
                    }
                }
                else if (column == StringTable.Decode(45898))
                {
                    if (header.movedBolts)
                    {
                        if (compareWithPrevious)
                        {
                            // The three consumed values are parsed as doubles and compared with
                            // Compare.NE. Text that is not numeric makes double.Parse throw
                            // FormatException.
                            if (Compare.NE(double.Parse(previousValues[count].ToString()), double.Parse(currentValues[count].ToString())) ||
                                Compare.NE(double.Parse(previousValues[count + 1].ToString()), double.Parse(currentValues[count + 1].ToString())) ||
                                 Compare.NE(double.Parse(previousValues[count + 2].ToString()), double.Parse(currentValues[count + 2].ToString())))
                                movedStatus = StringTable.Decode(10447);
                            else
                                movedStatus = StringTable.Decode(10444);
                        }
                        // The moved column consumes three positions only when header.movedBolts is
                        // set.
                        count = count + 2;
                        values.Add(movedStatus);
                    }
                }
                else
                {
                    // User-defined columns match their prefix case-insensitively, because the name
                    // is upper-cased first. Template columns match case-sensitively. A column that
                    // matches neither gets count decremented, which cancels the step below, so it
                    // consumes no value.
                    if ((header.uda && columns[i].ToUpper().StartsWith(StringTable.Decode(19091))) ||
                        (header.template && columns[i].StartsWith(StringTable.Decode(19104))))
                        values.Add(currentValues[count].ToString());
                    else
                        count = count - 1;
                }
                // Example: with no id column and columns [size, distance, moved, other], count
                // starts at 1. Size reads index 1. Distance compares 2 and 3. Moved compares 4, 5
                // and 6. The unmatched column leaves count at 7.
                count = count + 1;
            }
        }

        /// <summary>
        /// Fills values for one part row. Fixed positions 0 to 12 of partValues hold id, part
        /// number, assembly, phase, profile, material, length, weight, volume, area, name, finish
        /// and class. The geometry, reference-line and bolt strings come from the caller. udaOffset
        /// must equal how many values at the end of partValues belong to user-defined or template
        /// columns.
        /// </summary>
        private void CollectPartValues(PartHeader header, List<string> values,
            List<string> columns, ArrayList partValues, RevisionReportParser parser, string globalGeometry,
            string referenceLine, string localGeometry, string boltsChanged, int udaOffset)
        {

            // The part id at index 0 is always recorded in columnIndexes, whether or not its
            // column is shown. Int32.Parse throws FormatException if it is not integer text.
            int num = Int32.Parse(partValues[0].ToString());

            columnIndexes.Add(num);
            for (int i = 0; i < columns.Count; i++)
            {
                string column = columns[i];

                if (column == StringTable.Decode(18914))
                {
                    if (header.partsId)
                        values.Add(partValues[0].ToString());
                }
                else if (column == StringTable.Decode(39783))
                {
                    if (header.partNumber)
                        values.Add(partValues[1].ToString());
                }
                else if (column == StringTable.Decode(18928))
                {
                    if (header.assemblyNumber)
                        values.Add(partValues[2].ToString());
                }
                else if (column == StringTable.Decode(18816))
                {
                    if (header.phase)
                        values.Add(partValues[3].ToString());
                }
                else if (column == StringTable.Decode(18830))
                {
                    if (header.profile)
                        values.Add(partValues[4].ToString());
                }
                else if (column == StringTable.Decode(18838))
                {
                    if (header.material)
                        values.Add(partValues[5].ToString());
                }
                else if (column == StringTable.Decode(18847))
                {
                    // Length, weight, volume and area are each rounded by the parser, using that
                    // quantity's own unit and decimal count from the header.
                    if (header.length)
                        values.Add(parser.FormatRoundedValue(header.lengthUnit, partValues[6].ToString(), header.lengthDec).ToString());
                }
                else if (column == StringTable.Decode(18854))
                {
                    if (header.weight)
                        values.Add(parser.FormatRoundedValue(header.weightUnit, partValues[7].ToString(), header.weightDec).ToString());
                }
                else if (column == StringTable.Decode(18861))
                {
                    if (header.volume)
                        values.Add(parser.FormatRoundedValue(header.volumeUnit, partValues[8].ToString(), header.volumeDec).ToString());
                }
                else if (column == StringTable.Decode(18868))
                {
                    if (header.area)
                        values.Add(parser.FormatRoundedValue(header.areaUnit, partValues[9].ToString(), header.areaDec).ToString());
                }
                else if (column == StringTable.Decode(18865))
                {
                    if (header.name)
                        values.Add(partValues[10].ToString());
                }
                else if (column == StringTable.Decode(18878))
                {
                    if (header.finish)
                        values.Add(partValues[11].ToString());
                }
                else if (column == StringTable.Decode(19013))
                {
                    if (header.classNumber)
                        values.Add(partValues[12].ToString());
                }
                else if (column == StringTable.Decode(19011))
                {
                    if (header.referenceLine)
                        values.Add(referenceLine);
                }
                else if (column == StringTable.Decode(19034))
                {
                    if (header.geometryLocal)
                        values.Add(localGeometry);
                }
                else if (column == StringTable.Decode(19057))
                {
                    if (header.geometryGlobal)
                        values.Add(globalGeometry);
                }
                else if (column == StringTable.Decode(18953))
                {
                    if (header.boltsChanged)
                        values.Add(boltsChanged);
                }
                else
                {
                    // Unlike the bolt method, each branch here is tested on its own, and a column
                    // that matches neither branch reads nothing.
                    if (header.uda && columns[i].ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                        // Reads from the tail of the list. Example: with partValues.Count 16 and
                        // udaOffset 3, successive matching columns read indexes 13, 14 and 15. A
                        // further match would request index 16, which ArrayList rejects with
                        // ArgumentOutOfRangeException.
                        values.Add(partValues[partValues.Count - udaOffset].ToString());
                        // udaOffset is a value parameter, so decrementing it only affects this
                        // call.
                        udaOffset--;
                    }
                    else if (header.template && columns[i].StartsWith(StringTable.Decode(19104)))
                    {
                        values.Add(partValues[partValues.Count - udaOffset].ToString());
                        udaOffset--;
                    }
                }
            }
        }

        /// <summary>
        /// Handles only the Up and Down arrow keys and ignores every other key.
        /// </summary>
        private void OnGridKeyDown(object sender, KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;

            if (keyCode == Keys.Down || keyCode == Keys.Up)
            {
                // GetRowCount with DataGridViewElementStates.Selected returns how many rows are
                // selected, not the position of a row. That count is stored in reportIndex and
                // passed on.
                reportIndex = this.reportGrid.Rows.GetRowCount(DataGridViewElementStates.Selected);
                SelectGridObjects(reportIndex);
            }
        }

        private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Passes the same selected-row count as the key handler, but keeps it in a local
            // variable and leaves reportIndex unchanged.
            int num = this.reportGrid.Rows.GetRowCount(DataGridViewElementStates.Selected);
            SelectGridObjects(num);
        }
    }
