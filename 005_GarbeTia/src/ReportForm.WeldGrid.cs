/*
 * Builds the report grid for weld data by first turning a list of requested column names into grid
 * columns, then adding one row per assembly, cast unit and part. Each requested name is matched
 * against a fixed set of known names, each paired with a column name and a localized header; extra
 * columns can also come from prefixed names when the weld header enables them. Row cells come from
 * FillWeldRow, which is given the same column list, one parser and the weld header for every row.
 * Columns must exist before rows are added, and the row loops run assemblies, then cast units,
 * then parts, since each row's header index depends on how many rows came before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using GarbeTia;

partial class ReportForm : Form
{
    /// <summary>
    /// Expects assemblies to hold entries in pairs, reading only the second entry of each pair,
    /// while castUnits and parts hold one object list per entry; columnNames fixes both which
    /// columns appear and what FillWeldRow is asked to fill.
    /// </summary>
    internal void PopulateColumnsAndRows(ArrayList assemblies, ArrayList castUnits, ArrayList parts, Model model, List<string> columnNames, WeldHeader weldHeader)
    {
        // One parser instance is made here and handed to every FillWeldRow call below, so all rows
        // share it.
        RevisionReportParser parser = new RevisionReportParser(mainForm);
        // The option checkbox is hidden only when all three source lists are empty; nothing in
        // this method makes it visible again.
        if (assemblies.Count < 1 && castUnits.Count < 1 && parts.Count < 1)
        {
            optionCheckBox.Visible = false;
        }

        // Existing columns are removed so repeated calls rebuild the header from the current
        // column list rather than appending to it.
        reportGrid.Columns.Clear();
        for (int l = 0; l < columnNames.Count; l++)
        {
            string name = columnNames[l];
            // Each branch compares the requested name with one known name and adds a column whose
            // name and localized header text are fixed for that match; the first match wins, and
            // one known name is matched but deliberately adds no column.
            if (name == StringTable.Decode(45918)) reportGrid.Columns.Add(StringTable.Decode(70162), mainForm.csLocalization.GetText(StringTable.Decode(2217)));
            else if (name == StringTable.Decode(41724)) reportGrid.Columns.Add(StringTable.Decode(18914), mainForm.csLocalization.GetText(StringTable.Decode(5691)));
            else if (name == StringTable.Decode(18925)) { }
            else if (name == StringTable.Decode(41615)) reportGrid.Columns.Add(StringTable.Decode(70180), mainForm.csLocalization.GetText(StringTable.Decode(2381)));
            else if (name == StringTable.Decode(41617)) reportGrid.Columns.Add(StringTable.Decode(70190), mainForm.csLocalization.GetText(StringTable.Decode(2396)));
            else if (name == StringTable.Decode(41637)) reportGrid.Columns.Add(StringTable.Decode(70194), mainForm.csLocalization.GetText(StringTable.Decode(2413)));
            else if (name == StringTable.Decode(41641)) reportGrid.Columns.Add(StringTable.Decode(70342), mainForm.csLocalization.GetText(StringTable.Decode(2430)));
            else if (name == StringTable.Decode(41661)) reportGrid.Columns.Add(StringTable.Decode(70346), mainForm.csLocalization.GetText(StringTable.Decode(2319)));
            else if (name == StringTable.Decode(41800)) reportGrid.Columns.Add(StringTable.Decode(70373), mainForm.csLocalization.GetText(StringTable.Decode(2343)));
            else if (name == StringTable.Decode(41822)) reportGrid.Columns.Add(StringTable.Decode(70379), mainForm.csLocalization.GetText(StringTable.Decode(2354)));
            else if (name == StringTable.Decode(41836)) reportGrid.Columns.Add(StringTable.Decode(70393), mainForm.csLocalization.GetText(StringTable.Decode(2509)));
            else if (name == StringTable.Decode(41851)) reportGrid.Columns.Add(StringTable.Decode(70288), mainForm.csLocalization.GetText(StringTable.Decode(2529)));
            else if (name == StringTable.Decode(41746)) reportGrid.Columns.Add(StringTable.Decode(70319), mainForm.csLocalization.GetText(StringTable.Decode(2437)));
            else if (name == StringTable.Decode(41771)) reportGrid.Columns.Add(StringTable.Decode(70471), mainForm.csLocalization.GetText(StringTable.Decode(2458)));
            else if (name == StringTable.Decode(41921)) reportGrid.Columns.Add(StringTable.Decode(70492), mainForm.csLocalization.GetText(StringTable.Decode(2492)));
            else if (name == StringTable.Decode(41948)) reportGrid.Columns.Add(StringTable.Decode(70511), mainForm.csLocalization.GetText(StringTable.Decode(2644)));
            else if (name == StringTable.Decode(41953)) reportGrid.Columns.Add(StringTable.Decode(70524), mainForm.csLocalization.GetText(StringTable.Decode(2662)));
            else if (name == StringTable.Decode(41974)) reportGrid.Columns.Add(StringTable.Decode(70401), mainForm.csLocalization.GetText(StringTable.Decode(2672)));
            else if (name == StringTable.Decode(41979)) reportGrid.Columns.Add(StringTable.Decode(70422), mainForm.csLocalization.GetText(StringTable.Decode(2562)));
            else if (name == StringTable.Decode(41864)) reportGrid.Columns.Add(StringTable.Decode(70427), mainForm.csLocalization.GetText(StringTable.Decode(2588)));
            else if (name == StringTable.Decode(41887)) reportGrid.Columns.Add(StringTable.Decode(70442), mainForm.csLocalization.GetText(StringTable.Decode(2600)));
            else if (name == StringTable.Decode(41899)) reportGrid.Columns.Add(StringTable.Decode(70598), mainForm.csLocalization.GetText(StringTable.Decode(2753)));
            else if (name == StringTable.Decode(41914)) reportGrid.Columns.Add(StringTable.Decode(70613), mainForm.csLocalization.GetText(StringTable.Decode(2781)));
            else if (name == StringTable.Decode(42062)) reportGrid.Columns.Add(StringTable.Decode(70617), mainForm.csLocalization.GetText(StringTable.Decode(2798)));
            else if (name == StringTable.Decode(42066)) reportGrid.Columns.Add(StringTable.Decode(70637), mainForm.csLocalization.GetText(StringTable.Decode(2815)));
            else if (name == StringTable.Decode(42080)) reportGrid.Columns.Add(StringTable.Decode(70643), mainForm.csLocalization.GetText(StringTable.Decode(2698)));
            else if (name == StringTable.Decode(42098)) reportGrid.Columns.Add(StringTable.Decode(70541), mainForm.csLocalization.GetText(StringTable.Decode(2721)));
            else if (name == StringTable.Decode(41996)) reportGrid.Columns.Add(StringTable.Decode(70559), mainForm.csLocalization.GetText(StringTable.Decode(2744)));
            else if (name == StringTable.Decode(42000)) reportGrid.Columns.Add(StringTable.Decode(70563), mainForm.csLocalization.GetText(StringTable.Decode(2890)));
            else if (name == StringTable.Decode(42023)) reportGrid.Columns.Add(StringTable.Decode(70578), mainForm.csLocalization.GetText(StringTable.Decode(2918)));
            else if (name == StringTable.Decode(42039)) reportGrid.Columns.Add(StringTable.Decode(70722), mainForm.csLocalization.GetText(StringTable.Decode(2931)));
            else if (name == StringTable.Decode(42183)) reportGrid.Columns.Add(StringTable.Decode(70738), mainForm.csLocalization.GetText(StringTable.Decode(2824)));
            else if (name == StringTable.Decode(42194)) reportGrid.Columns.Add(StringTable.Decode(70765), mainForm.csLocalization.GetText(StringTable.Decode(2848)));
            else if (name == StringTable.Decode(42221)) reportGrid.Columns.Add(StringTable.Decode(70776), mainForm.csLocalization.GetText(StringTable.Decode(2872)));
            else if (name == StringTable.Decode(42231)) reportGrid.Columns.Add(StringTable.Decode(70658), mainForm.csLocalization.GetText(StringTable.Decode(3023)));
            else if (name == StringTable.Decode(42234)) reportGrid.Columns.Add(StringTable.Decode(70677), mainForm.csLocalization.GetText(StringTable.Decode(3039)));
            else if (name == StringTable.Decode(45657)) reportGrid.Columns.Add(StringTable.Decode(45657), mainForm.csLocalization.GetText(StringTable.Decode(5950)));
            else if (name == StringTable.Decode(42125)) reportGrid.Columns.Add(StringTable.Decode(70680), mainForm.csLocalization.GetText(StringTable.Decode(3055)));
            else if (name == StringTable.Decode(42128)) reportGrid.Columns.Add(StringTable.Decode(70691), mainForm.csLocalization.GetText(StringTable.Decode(3071)));
            else if (name == StringTable.Decode(42139)) reportGrid.Columns.Add(StringTable.Decode(70710), mainForm.csLocalization.GetText(StringTable.Decode(2959)));
            else if (name == StringTable.Decode(42159)) reportGrid.Columns.Add(StringTable.Decode(70714), mainForm.csLocalization.GetText(StringTable.Decode(2968)));
            else if (name == StringTable.Decode(42170)) reportGrid.Columns.Add(StringTable.Decode(70869), mainForm.csLocalization.GetText(StringTable.Decode(2992)));
            else if (name == StringTable.Decode(42326)) reportGrid.Columns.Add(StringTable.Decode(70881), mainForm.csLocalization.GetText(StringTable.Decode(3145)));
            else if (name == StringTable.Decode(45941)) reportGrid.Columns.Add(StringTable.Decode(70908), mainForm.csLocalization.GetText(StringTable.Decode(3169)));
            else
            {
                // Names not in the fixed list reach this fallback; without either flag on the weld
                // header, or without the expected prefix, the name produces no column at all. The
                // UDA prefix is compared after upper-casing the column name, while the template
                // prefix below is compared against the name as given.
                if (weldHeader.uda && columnNames[l].ToUpper().StartsWith(StringTable.Decode(19091)))
                {
                    // Everything after the first four characters becomes the shown name; for
                    // example, a ten-character column name yields Substring(4, 6), its last six
                    // characters.
                    string udaName = columnNames[l].Substring(4, columnNames[l].Length - 4);
                    // The column keeps the full requested name as its key, and its header joins a
                    // localized caption, a separator string and the trimmed name.
                    reportGrid.Columns.Add(columnNames[l], mainForm.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + udaName);
                }
                else if (weldHeader.template && columnNames[l].StartsWith(StringTable.Decode(19104)))
                {
                    // Same scheme as the UDA branch but trimming nine characters; a column name of
                    // length 15 gives Substring(9, 6).
                    string templateName = columnNames[l].Substring(9, columnNames[l].Length - 9);
                    reportGrid.Columns.Add(columnNames[l], mainForm.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + templateName);
                }
            }
        }

        // Assembly
        for (int i = 0; i < assemblies.Count; i += 2)
        {
            // The empty initial array is always replaced by the list's contents before it is used.
            string[] cellValues = new string[0];
            List<string> cells = new List<string>();
            // Only the odd-indexed entry of each pair is read, because the loop steps by two and
            // takes i + 1.
            var assemblyObjects = assemblies[i + 1] as ArrayList;
            // FillWeldRow appends cell texts to the list passed in, so the cells list must be
            // fresh for each row.
            FillWeldRow(cells, columnNames, assemblyObjects, parser, weldHeader);
            cellValues = cells.ToArray();

            // The string array is passed where Rows.Add takes params object[], so each string
            // becomes one cell value in order.
            reportGrid.Rows.Add(cellValues);
            // Because the loop steps by two, i / 2 is the row's position; with six assembly
            // entries, i = 0, 2, 4 give rows 0, 1 and 2.
            reportGrid.Rows[i / 2].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(70785));
        }

        // Cast Unit
        for (int j = 0; j < castUnits.Count; j++)
        {
            string[] cellValues = new string[0];
            List<string> cells = new List<string>();
            // Each cast unit entry is itself the object list for one row, with no pairing as in
            // the assembly list.
            var castUnitObjects = castUnits[j] as ArrayList;
            FillWeldRow(cells, columnNames, castUnitObjects, parser, weldHeader);
            cellValues = cells.ToArray();

            reportGrid.Rows.Add(cellValues);
            // Cast unit rows follow the assembly rows, so with six assembly entries the first cast
            // unit row is 6 / 2 + 0 = 3.
            reportGrid.Rows[assemblies.Count / 2 + j].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(51314));
        }

        // Part
        for (int k = 0; k < parts.Count; k++)
        {
            string[] cellValues = new string[0];
            List<string> cells = new List<string>();
            // Part entries, like cast unit entries, are one object list per row.
            var partObjects = parts[k] as ArrayList;
            FillWeldRow(cells, columnNames, partObjects, parser, weldHeader);
            cellValues = cells.ToArray();

            reportGrid.Rows.Add(cellValues);
            // Part rows come after both earlier groups; with six assembly entries and two cast
            // units, the first part row is 3 + 2 + 0 = 5.
            reportGrid.Rows[assemblies.Count / 2 + castUnits.Count + k].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(51219));
        }
    }
}
