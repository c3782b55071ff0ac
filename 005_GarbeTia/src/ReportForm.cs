/*
 * Builds a revision report of Tekla model parts or bolts in a grid owned by a main form.
 * BuildPartReport and BuildBoltReport follow the same path. RevisionReportParser turns the column
 * settings into a header object of per-field flags and an ordered column list. The grid gets one
 * column for each listed field whose flag is set, then user-defined and template columns, then one
 * final column. Rows are added in a fixed order: modified pairs, added rows, removed rows, each
 * with a localized row header. HandleFormClosed deletes every beam held in createdBeams and
 * commits the model.
 */
using Tekla.Structures.Model;
using W = System.Windows.Forms;
using System.Windows.Forms;
using D = System.Drawing;
using pelnovel;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Data.SQLite;
using GarbeTia;

internal partial class ReportForm : W.Form
{
    /// <summary>
    /// Model that DeleteCreatedBeams works against; it is committed after those deletions when the
    /// form closes.
    /// </summary>
    public Model ActiveModel;
    /// <summary>
    /// Beams that DeleteCreatedBeams removes from the model; the list is emptied afterwards, so a
    /// second call deletes nothing.
    /// </summary>
    List<Beam> createdBeams = new List<Beam>();
    int reportIndex;
    SQLiteConnection DatabaseConnection;
    /// <summary>
    /// Supplies csLocalization for every column and row header, and is handed to each
    /// RevisionReportParser this form creates.
    /// </summary>
    MainForm mainForm;
    List<int> columnIndexes;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Target of both report builders; each build clears its columns before adding new ones.
    /// </summary>
    public DataGridView reportGrid;
    /// <summary>
    /// Hidden by either builder when it receives no modified, added or removed rows.
    /// </summary>
    private CheckBox optionCheckBox;
    /// <summary>
    /// The window title is a fixed decoded prefix followed by title; the connection is stored
    /// before InitializeComponent runs.
    /// </summary>
    public ReportForm(Model model, bool topMost, string title, MainForm form, SQLiteConnection connection)
    {
        DatabaseConnection = connection;
        InitializeComponent();
        new UIPosition(this, false);
        ActiveModel = model;
        TopMost = topMost;
        this.Text = StringTable.Decode(69690) + title;
        columnIndexes = new List<int>();
        mainForm = form;
        // Localization runs last, after InitializeComponent has created the controls it walks.
        mainForm.csLocalization.Localize(this);
    }
    /// <summary>
    /// Deletion comes before CommitChanges so the removals are part of the commit. Any exception
    /// from either step is caught and dropped, so closing the form never throws from here.
    /// </summary>
    public void HandleFormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            DeleteCreatedBeams();
            ActiveModel.CommitChanges();
        }
        catch { }
    }
    /// <summary>
    /// An empty list does nothing. Clear runs only after every Delete has returned, so an exception
    /// part way leaves the list intact.
    /// </summary>
    public void DeleteCreatedBeams()
    {
        foreach (Beam beam in createdBeams)
        {
            beam.Delete();
        }
        createdBeams.Clear();
    }
    /// <summary>
    /// Application.Exit closes all of the application's forms and ends its message loop, not only
    /// this window.
    /// </summary>
    public void ExitApplication()
    {
        Application.Exit();
    }
    /// <summary>
    /// Each row is an ArrayList read by fixed positions. modifiedRows holds old/new pairs: old rows
    /// at even indices, new rows at the following odd ones. Ids found in changedPartIds are removed
    /// from the caller's list as they are matched. The model parameter is not read here.
    /// </summary>
    internal void BuildPartReport(ArrayList addedRows, ArrayList modifiedRows, ArrayList removedRows, List<int> changedPartIds, Model model, List<string> columnSettings)
    {
        // The grid is still given its columns when all three lists are empty; it just gets no
        // rows.
        if (addedRows.Count == 0 && modifiedRows.Count == 0 && removedRows.Count == 0)
        {
            optionCheckBox.Visible = false;
        }
        // partColumns is passed by reference to PartHeader and then to ParsePartHeader. Afterwards
        // it holds the column order taken from columnSettings, and partHeader holds one flag per
        // known field.
        List<string> partColumns = new List<string>();
        PartHeader partHeader = new PartHeader(ref partColumns);
        RevisionReportParser parser = new RevisionReportParser(mainForm);
        parser.ParsePartHeader(ref partHeader, ref partColumns, columnSettings);
        // Clearing first means a second build replaces the layout instead of appending to it.
        reportGrid.Columns.Clear();
        // Counts only the user-defined and template columns added below; CollectPartValues
        // receives the total.
        int extraColumnCount = 0;
        for (int columnIndex = 0; columnIndex < partColumns.Count; columnIndex++)
        {
            string columnName = partColumns[columnIndex];
            // The switch picks a case by the hash, then confirms it with an exact string
            // comparison. A known field name always ends in continue, whether or not its flag adds
            // a column, so it never reaches the prefix checks below. A name with no case, or with
            // a matching hash but different text, reaches break and falls through to them.
            switch (StringHasher.ComputeHash(columnName))
            {
                case 498456164:
                    if (columnName == StringTable.Decode(18868))
                    {
                        if (partHeader.area)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18868), mainForm.csLocalization.GetText(StringTable.Decode(5806)));
                        }
                        continue;
                    }
                    break;
                case 770697538:
                    if (columnName == StringTable.Decode(19011))
                    {
                        if (partHeader.referenceLine)
                        {
                            // Here the grid column is added under a different decoded name than
                            // the one matched. Some other fields below do the same, so grid column
                            // names do not always equal the setting names.
                            reportGrid.Columns.Add(StringTable.Decode(69864), mainForm.csLocalization.GetText(StringTable.Decode(5961)));
                        }
                        continue;
                    }
                    break;
                case 404900476:
                    if (columnName == StringTable.Decode(39783))
                    {
                        if (partHeader.partNumber)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69842), mainForm.csLocalization.GetText(StringTable.Decode(5827)));
                        }
                        continue;
                    }
                    break;
                case 1959004786:
                    if (columnName == StringTable.Decode(19034))
                    {
                        if (partHeader.geometryLocal)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69766), mainForm.csLocalization.GetText(StringTable.Decode(5996)));
                        }
                        continue;
                    }
                    break;
                case 3419754368u:
                    if (columnName == StringTable.Decode(18838))
                    {
                        if (partHeader.material)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18838), mainForm.csLocalization.GetText(StringTable.Decode(5884)));
                        }
                        continue;
                    }
                    break;
                case 3466873560u:
                    if (columnName == StringTable.Decode(19057))
                    {
                        if (partHeader.geometryGlobal)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69788), mainForm.csLocalization.GetText(StringTable.Decode(5895)));
                        }
                        continue;
                    }
                    break;
                case 3428718901u:
                    if (columnName == StringTable.Decode(18847))
                    {
                        if (partHeader.length)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18847), mainForm.csLocalization.GetText(StringTable.Decode(5762)));
                        }
                        continue;
                    }
                    break;
                case 266367750:
                    if (columnName == StringTable.Decode(18865))
                    {
                        if (partHeader.name)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18865), mainForm.csLocalization.GetText(StringTable.Decode(5700)));
                        }
                        continue;
                    }
                    break;
                case 2570065113u:
                    if (columnName == StringTable.Decode(18854))
                    {
                        if (partHeader.weight)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18854), mainForm.csLocalization.GetText(StringTable.Decode(5782)));
                        }
                        continue;
                    }
                    break;
                case 3730554907u:
                    if (columnName == StringTable.Decode(18928))
                    {
                        if (partHeader.assemblyNumber)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69851), mainForm.csLocalization.GetText(StringTable.Decode(5840)));
                        }
                        continue;
                    }
                    break;
                case 2670325426u:
                    if (columnName == StringTable.Decode(18878))
                    {
                        if (partHeader.finish)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18878), mainForm.csLocalization.GetText(StringTable.Decode(5808)));
                        }
                        continue;
                    }
                    break;
                case 1358527903:
                    if (columnName == StringTable.Decode(19013))
                    {
                        if (partHeader.classNumber)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(19013), mainForm.csLocalization.GetText(StringTable.Decode(5958)));
                        }
                        continue;
                    }
                    break;
                case 1458105184:
                    if (columnName == StringTable.Decode(18914))
                    {
                        if (partHeader.partsId)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18914), mainForm.csLocalization.GetText(StringTable.Decode(5691)));
                        }
                        continue;
                    }
                    break;
                case 2844004932u:
                    if (columnName == StringTable.Decode(18953))
                    {
                        if (partHeader.boltsChanged)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69803), mainForm.csLocalization.GetText(StringTable.Decode(5672)));
                        }
                        continue;
                    }
                    break;
                case 1962243759:
                    if (columnName == StringTable.Decode(18861))
                    {
                        if (partHeader.volume)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18861), mainForm.csLocalization.GetText(StringTable.Decode(5786)));
                        }
                        continue;
                    }
                    break;
                case 2918522264u:
                    if (columnName == StringTable.Decode(18816))
                    {
                        if (partHeader.phase)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18816), mainForm.csLocalization.GetText(StringTable.Decode(5860)));
                        }
                        continue;
                    }
                    break;
                case 3440849550u:
                    if (columnName == StringTable.Decode(18830))
                    {
                        if (partHeader.profile)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18830), mainForm.csLocalization.GetText(StringTable.Decode(5871)));
                        }
                        continue;
                    }
                    break;
            }
            // The user-defined prefix test upper-cases the name first, so it ignores case. The
            // template test below compares case-sensitively.
            if (partHeader.uda && partColumns[columnIndex].ToUpper().StartsWith(StringTable.Decode(19091)))
            {
                // Drops the first four characters and keeps the rest as the displayed name. For
                // example, a 12-character column name leaves an 8-character name.
                string udaName = partColumns[columnIndex].Substring(4, partColumns[columnIndex].Length - 4);
                // The grid column keeps the full setting name as its Name. Its header is the
                // localized label, a decoded separator, and the stripped name.
                reportGrid.Columns.Add(partColumns[columnIndex], mainForm.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + udaName);
                extraColumnCount++;
            }
            else if (partHeader.template && partColumns[columnIndex].StartsWith(StringTable.Decode(19104)))
            {
                // Same as the user-defined case, but the first nine characters are dropped.
                string templateName = partColumns[columnIndex].Substring(9, partColumns[columnIndex].Length - 9);
                reportGrid.Columns.Add(partColumns[columnIndex], mainForm.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + templateName);
                extraColumnCount++;
            }
        }
        // Added after all field columns, so it is always last. Modified and added rows put an
        // empty string here; removed rows put text built from their coordinates.
        reportGrid.Columns.Add(StringTable.Decode(69817), mainForm.csLocalization.GetText(StringTable.Decode(69960)));
        // Steps two entries at a time through old/new pairs, so modifiedRows must hold an even
        // count. For example, 6 entries give pairIndex 0, 2 and 4, which is three grid rows.
        for (int pairIndex = 0; pairIndex < modifiedRows.Count; pairIndex += 2)
        {
            ArrayList oldRow = modifiedRows[pairIndex] as ArrayList;
            ArrayList newRow = modifiedRows[pairIndex + 1] as ArrayList;
            // All four marks start with one decoded value and switch to another when their group
            // of fields differs. CollectPartValues receives them in the order third, first,
            // second, fourth.
            string firstMark = StringTable.Decode(10444);
            string secondMark = StringTable.Decode(10444);
            string thirdMark = StringTable.Decode(10444);
            string fourthMark = StringTable.Decode(10444);
            // Compares positions 13 to 15 as doubles through Compare.EQ and position 16 as an int.
            // For example, old position 16 "2" and new "3" set firstMark. double.Parse and
            // int.Parse use the current culture, and a value they cannot parse throws, ending the
            // build.
            if (!Compare.EQ(double.Parse(oldRow[13].ToString()), double.Parse(newRow[13].ToString())) || !Compare.EQ(double.Parse(oldRow[14].ToString()), double.Parse(newRow[14].ToString())) || !Compare.EQ(double.Parse(oldRow[15].ToString()), double.Parse(newRow[15].ToString())) || int.Parse(oldRow[16].ToString()) != int.Parse(newRow[16].ToString()))
            {
                firstMark = StringTable.Decode(10447);
            }
            // Compares positions 21 to 23 and 7 to 9 as doubles, position 20 as an int, and
            // position 4 as exact text. Any one difference sets secondMark.
            if (!Compare.EQ(double.Parse(oldRow[21].ToString()), double.Parse(newRow[21].ToString())) || !Compare.EQ(double.Parse(oldRow[22].ToString()), double.Parse(newRow[22].ToString())) || !Compare.EQ(double.Parse(oldRow[23].ToString()), double.Parse(newRow[23].ToString())) || int.Parse(oldRow[20].ToString()) != int.Parse(newRow[20].ToString()) || oldRow[4].ToString() != newRow[4].ToString() || !Compare.EQ(double.Parse(oldRow[7].ToString()), double.Parse(newRow[7].ToString())) || !Compare.EQ(double.Parse(oldRow[8].ToString()), double.Parse(newRow[8].ToString())) || !Compare.EQ(double.Parse(oldRow[9].ToString()), double.Parse(newRow[9].ToString())))
            {
                secondMark = StringTable.Decode(10447);
            }
            // Positions 17 to 19 alone decide thirdMark.
            if (!Compare.EQ(double.Parse(oldRow[17].ToString()), double.Parse(newRow[17].ToString())) || !Compare.EQ(double.Parse(oldRow[18].ToString()), double.Parse(newRow[18].ToString())) || !Compare.EQ(double.Parse(oldRow[19].ToString()), double.Parse(newRow[19].ToString())))
            {
                thirdMark = StringTable.Decode(10447);
            }
            // Position 0 is read as the part id. A listed id forces the second, third and fourth
            // marks and leaves firstMark as computed above. Remove drops one occurrence from the
            // caller's list, so a later pair with the same id is forced only if the id was listed
            // twice.
            if (changedPartIds.Contains(int.Parse(oldRow[0].ToString())))
            {
                changedPartIds.Remove(int.Parse(oldRow[0].ToString()));
                secondMark = StringTable.Decode(10447);
                thirdMark = StringTable.Decode(10447);
                fourthMark = StringTable.Decode(10447);
            }
            string[] rowValues = new string[0];
            List<string> values = new List<string>();
            // Drops the last entry of the new row before collecting values. This changes the
            // caller's list too. Added and removed rows keep their last entry.
            newRow.RemoveAt(newRow.Count - 1);
            CollectPartValues(partHeader, values, partColumns, newRow, parser, thirdMark, firstMark, secondMark, fourthMark, extraColumnCount);
            // Fills the final column with an empty string.
            values.Add(string.Empty);
            rowValues = values.ToArray();
            reportGrid.Rows.Add(rowValues);
            // Every pair adds exactly one row and modified rows come first, so row pairIndex / 2
            // is the one just added. For example, pairIndex 4 labels row 2.
            reportGrid.Rows[pairIndex / 2].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(69988));
        }
        for (int addedIndex = 0; addedIndex < addedRows.Count; addedIndex++)
        {
            ArrayList addedRow = addedRows[addedIndex] as ArrayList;
            string[] rowValues = new string[0];
            List<string> values = new List<string>();
            // Added rows pass empty strings for all four marks.
            CollectPartValues(partHeader, values, partColumns, addedRow, parser, string.Empty, string.Empty, string.Empty, string.Empty, extraColumnCount);
            values.Add(string.Empty);
            rowValues = values.ToArray();
            reportGrid.Rows.Add(rowValues);
            // Added rows follow the modified ones. For example, 6 modified entries (3 rows) and
            // addedIndex 1 give row 4.
            reportGrid.Rows[modifiedRows.Count / 2 + addedIndex].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(19523));
        }
        for (int removedIndex = 0; removedIndex < removedRows.Count; removedIndex++)
        {
            ArrayList removedRow = removedRows[removedIndex] as ArrayList;
            string[] rowValues = new string[0];
            List<string> values = new List<string>();
            CollectPartValues(partHeader, values, partColumns, removedRow, parser, string.Empty, string.Empty, string.Empty, string.Empty, extraColumnCount);
            // The final column for a removed row is built from positions 13 to 18 with decoded
            // separators. Commas become dots, so the decimal separator is a dot whatever the
            // culture.
            values.Add(StringTable.Decode(29527) + removedRow[13].ToString().Replace(',', '.') + StringTable.Decode(20156) + removedRow[14].ToString().Replace(',', '.') + StringTable.Decode(20156) + removedRow[15].ToString().Replace(',', '.') + StringTable.Decode(70006) + removedRow[16].ToString().Replace(',', '.') + StringTable.Decode(20156) + removedRow[17].ToString().Replace(',', '.') + StringTable.Decode(20156) + removedRow[18].ToString().Replace(',', '.') + StringTable.Decode(29521));
            rowValues = values.ToArray();
            reportGrid.Rows.Add(rowValues);
            // Removed rows follow modified and added rows. For example, 3 pairs, 2 added rows and
            // removedIndex 0 give row 5.
            reportGrid.Rows[modifiedRows.Count / 2 + addedRows.Count + removedIndex].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(19569));
        }
    }
    /// <summary>
    /// Takes the modified list first, unlike BuildPartReport. Columns are built the same way. A
    /// modified pair produces a row only when both rows carry the same id. CollectBoltValues gets
    /// the old and new rows with true for modified pairs, and an empty old row with false for added
    /// and removed rows. The model parameter is not read here.
    /// </summary>
    internal void BuildBoltReport(ArrayList modifiedRows, ArrayList addedRows, ArrayList removedRows, Model model, List<string> columnSettings)
    {
        if (modifiedRows.Count == 0 && addedRows.Count == 0 && removedRows.Count == 0)
        {
            optionCheckBox.Visible = false;
        }
        List<string> boltColumns = new List<string>();
        BoltHeader boltHeader = new BoltHeader(ref boltColumns);
        RevisionReportParser parser = new RevisionReportParser(mainForm);
        // boltColumns and boltHeader are filled by reference, as in the part report, but with the
        // bolt header's fields.
        parser.ParseBoltHeader(ref boltHeader, ref boltColumns, columnSettings);
        reportGrid.Columns.Clear();
        // Stays 0 unless the id field is listed and flagged. It is then set to one less than that
        // field's position in boltColumns: an id at position 3 makes the pair check read row index
        // 2.
        int idColumn = 0;
        for (int columnIndex = 0; columnIndex < boltColumns.Count; columnIndex++)
        {
            string columnName = boltColumns[columnIndex];
            // Hash then exact comparison, as in the part report. A known field always ends in
            // continue, whether or not its column is added.
            switch (StringHasher.ComputeHash(columnName))
            {
                case 2315320599u:
                    if (columnName == StringTable.Decode(45898))
                    {
                        if (boltHeader.movedBolts)
                        {
                            // Added under a different decoded name than the one matched; several
                            // bolt fields below do the same.
                            reportGrid.Columns.Add(StringTable.Decode(70060), mainForm.csLocalization.GetText(StringTable.Decode(5915)));
                        }
                        continue;
                    }
                    break;
                case 1458105184:
                    if (columnName == StringTable.Decode(18914))
                    {
                        if (boltHeader.id)
                        {
                            idColumn = columnIndex - 1;
                            reportGrid.Columns.Add(StringTable.Decode(18914), mainForm.csLocalization.GetText(StringTable.Decode(5691)));
                        }
                        continue;
                    }
                    break;
                case 1485672:
                    if (columnName == StringTable.Decode(45657))
                    {
                        if (boltHeader.standard)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45657), mainForm.csLocalization.GetText(StringTable.Decode(5950)));
                        }
                        continue;
                    }
                    break;
                case 312605939:
                    if (columnName == StringTable.Decode(45574))
                    {
                        if (boltHeader.holeType)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45574), mainForm.csLocalization.GetText(StringTable.Decode(6140)));
                        }
                        continue;
                    }
                    break;
                case 1132518854:
                    if (columnName == StringTable.Decode(45686))
                    {
                        if (boltHeader.shape)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45686), mainForm.csLocalization.GetText(StringTable.Decode(6106)));
                        }
                        continue;
                    }
                    break;
                case 1642719936u:
                    if (columnName == StringTable.Decode(45679))
                    {
                        if (boltHeader.number)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45679), mainForm.csLocalization.GetText(StringTable.Decode(6102)));
                        }
                        continue;
                    }
                    break;
                case 3483388616u:
                    if (columnName == StringTable.Decode(45692))
                    {
                        if (boltHeader.tolerance)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45692), mainForm.csLocalization.GetText(StringTable.Decode(6125)));
                        }
                        continue;
                    }
                    break;
                case 212816755:
                    if (columnName == StringTable.Decode(45803))
                    {
                        if (boltHeader.washer3)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70093), mainForm.csLocalization.GetText(StringTable.Decode(2085)));
                        }
                        continue;
                    }
                    break;
                case 2789707388u:
                    if (columnName == StringTable.Decode(45660))
                    {
                        if (boltHeader.size)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45660), mainForm.csLocalization.GetText(StringTable.Decode(5940)));
                        }
                        continue;
                    }
                    break;
                case 3512062061u:
                    if (columnName == StringTable.Decode(45666))
                    {
                        if (boltHeader.type)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45666), mainForm.csLocalization.GetText(StringTable.Decode(6092)));
                        }
                        continue;
                    }
                    break;
                case 3428718901u:
                    if (columnName == StringTable.Decode(18847))
                    {
                        if (boltHeader.length)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18847), mainForm.csLocalization.GetText(StringTable.Decode(5762)));
                        }
                        continue;
                    }
                    break;
                case 896955494:
                    if (columnName == StringTable.Decode(45617))
                    {
                        if (boltHeader.bolt)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45617), mainForm.csLocalization.GetText(StringTable.Decode(6075)));
                        }
                        continue;
                    }
                    break;
                case 902372014:
                    if (columnName == StringTable.Decode(45696))
                    {
                        if (boltHeader.partToBoldTo)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70106), mainForm.csLocalization.GetText(StringTable.Decode(2241)));
                        }
                        continue;
                    }
                    break;
                case 1232157888:
                    if (columnName == StringTable.Decode(45712))
                    {
                        if (boltHeader.part1)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70122), mainForm.csLocalization.GetText(StringTable.Decode(2270)));
                        }
                        continue;
                    }
                    break;
                case 1282490745:
                    if (columnName == StringTable.Decode(45727))
                    {
                        if (boltHeader.part2)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70129), mainForm.csLocalization.GetText(StringTable.Decode(2274)));
                        }
                        continue;
                    }
                    break;
                case 1265713126:
                    if (columnName == StringTable.Decode(45734))
                    {
                        if (boltHeader.part3)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70136), mainForm.csLocalization.GetText(StringTable.Decode(2294)));
                        }
                        continue;
                    }
                    break;
                case 1316045983:
                    if (columnName == StringTable.Decode(45741))
                    {
                        if (boltHeader.part4)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70023), mainForm.csLocalization.GetText(StringTable.Decode(2298)));
                        }
                        continue;
                    }
                    break;
                case 2895085242u:
                    if (columnName == StringTable.Decode(45748))
                    {
                        if (boltHeader.distanceBetweenBolt)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70030), mainForm.csLocalization.GetText(StringTable.Decode(2190)));
                        }
                        continue;
                    }
                    break;
                case 3444204402u:
                    if (columnName == StringTable.Decode(45583))
                    {
                        if (boltHeader.slottedHoleX)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70002), mainForm.csLocalization.GetText(StringTable.Decode(6018)));
                        }
                        continue;
                    }
                    break;
                case 3460982021u:
                    if (columnName == StringTable.Decode(45598))
                    {
                        if (boltHeader.slottedHoleY)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69889), mainForm.csLocalization.GetText(StringTable.Decode(6046)));
                        }
                        continue;
                    }
                    break;
                case 196039136:
                    if (columnName == StringTable.Decode(45794))
                    {
                        if (boltHeader.washer2)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70084), mainForm.csLocalization.GetText(StringTable.Decode(2071)));
                        }
                        continue;
                    }
                    break;
                case 246371993:
                    if (columnName == StringTable.Decode(45785))
                    {
                        if (boltHeader.washer1)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69904), mainForm.csLocalization.GetText(StringTable.Decode(2125)));
                        }
                        continue;
                    }
                    break;
                case 3572950807u:
                    if (columnName == StringTable.Decode(45630))
                    {
                        if (boltHeader.hole1)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69913), mainForm.csLocalization.GetText(StringTable.Decode(2131)));
                        }
                        continue;
                    }
                    break;
                case 1372439052:
                    if (columnName == StringTable.Decode(45820))
                    {
                        if (boltHeader.nut1)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70102), mainForm.csLocalization.GetText(StringTable.Decode(2091)));
                        }
                        continue;
                    }
                    break;
                case 3505840331u:
                    if (columnName == StringTable.Decode(45778))
                    {
                        if (boltHeader.hole5)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69949), mainForm.csLocalization.GetText(StringTable.Decode(2051)));
                        }
                        continue;
                    }
                    break;
                case 3472074503u:
                    if (columnName == StringTable.Decode(45613))
                    {
                        if (boltHeader.rotateSlots)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(45613), mainForm.csLocalization.GetText(StringTable.Decode(6058)));
                        }
                        continue;
                    }
                    break;
                case 3489062712u:
                    if (columnName == StringTable.Decode(45771))
                    {
                        if (boltHeader.hole4)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69942), mainForm.csLocalization.GetText(StringTable.Decode(2175)));
                        }
                        continue;
                    }
                    break;
                case 1422771909:
                    if (columnName == StringTable.Decode(45818))
                    {
                        if (boltHeader.nut2)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(70108), mainForm.csLocalization.GetText(StringTable.Decode(2110)));
                        }
                        continue;
                    }
                    break;
                case 3589728426u:
                    if (columnName == StringTable.Decode(45765))
                    {
                        if (boltHeader.hole2)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69920), mainForm.csLocalization.GetText(StringTable.Decode(2151)));
                        }
                        continue;
                    }
                    break;
                case 3606506045u:
                    if (columnName == StringTable.Decode(45772))
                    {
                        if (boltHeader.hole3)
                        {
                            reportGrid.Columns.Add(StringTable.Decode(69935), mainForm.csLocalization.GetText(StringTable.Decode(2155)));
                        }
                        continue;
                    }
                    break;
            }
            // Same prefix handling as the part report. No count of these extra columns is kept
            // here, since CollectBoltValues takes none.
            if (boltHeader.uda && boltColumns[columnIndex].ToUpper().StartsWith(StringTable.Decode(19091)))
            {
                string udaName = boltColumns[columnIndex].Substring(4, boltColumns[columnIndex].Length - 4);
                reportGrid.Columns.Add(boltColumns[columnIndex], mainForm.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + udaName);
            }
            else if (boltHeader.template && boltColumns[columnIndex].StartsWith(StringTable.Decode(19104)))
            {
                string templateName = boltColumns[columnIndex].Substring(9, boltColumns[columnIndex].Length - 9);
                reportGrid.Columns.Add(boltColumns[columnIndex], mainForm.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + templateName);
            }
        }
        // Always the last column; only removed rows put text in it.
        reportGrid.Columns.Add(StringTable.Decode(69817), mainForm.csLocalization.GetText(StringTable.Decode(69960)));
        // Steps through old/new pairs, so the list must hold an even count.
        for (int pairIndex = 0; pairIndex < modifiedRows.Count; pairIndex += 2)
        {
            ArrayList oldRow = modifiedRows[pairIndex] as ArrayList;
            ArrayList newRow = modifiedRows[pairIndex + 1] as ArrayList;
            // Both ids are parsed as ints, so a non-numeric value throws. A pair whose ids differ
            // is skipped with no row.
            if (int.Parse(oldRow[idColumn].ToString()) == int.Parse(newRow[idColumn].ToString()))
            {
                string[] rowValues = new string[0];
                List<string> values = new List<string>();
                // true marks the only call that passes both the old and the new row.
                CollectBoltValues(boltHeader, values, boltColumns, oldRow, newRow, parser, true);
                values.Add("");
                rowValues = values.ToArray();
                int rowIndex = reportGrid.Rows.Add(rowValues);
                // The header goes on the row just added, so a pair skipped by the id check does
                // not shift this header or later ones.
                reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(45185));
            }
        }
        for (int addedIndex = 0; addedIndex < addedRows.Count; addedIndex++)
        {
            ArrayList addedRow = addedRows[addedIndex] as ArrayList;
            string[] rowValues = new string[0];
            List<string> values = new List<string>();
            // An added row is passed as the new row, with an empty list as the old one.
            CollectBoltValues(boltHeader, values, boltColumns, new ArrayList(), addedRow, parser, false);
            values.Add("");
            rowValues = values.ToArray();
            int rowIndex = reportGrid.Rows.Add(rowValues);
            // The header goes on the row just added, whatever number of modified pairs were
            // listed above.
            reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(41558));
        }
        for (int removedIndex = 0; removedIndex < removedRows.Count; removedIndex++)
        {
            ArrayList removedRow = removedRows[removedIndex] as ArrayList;
            string[] rowValues = new string[0];
            List<string> values = new List<string>();
            // Coordinates come from the fourth-, third- and second-to-last entries; the last entry
            // is not used. For example, a row of 20 entries reads x at 16, y at 17 and z at 18. A
            // row needs at least four entries, or the indexing throws.
            int zIndex = removedRow.Count - 2;
            int yIndex = removedRow.Count - 3;
            int xIndex = removedRow.Count - 4;
            string zValue = removedRow[zIndex].ToString().Replace(',', '.');
            string yValue = removedRow[yIndex].ToString().Replace(',', '.');
            string xValue = removedRow[xIndex].ToString().Replace(',', '.');
            // Coordinates are read before CollectBoltValues runs; the removed row is passed as the
            // new row with an empty old row.
            CollectBoltValues(boltHeader, values, boltColumns, new ArrayList(), removedRow, parser, false);
            // Builds the same kind of coordinate text as the part report, with commas turned into
            // dots.
            values.Add(StringTable.Decode(29527) + xValue + StringTable.Decode(20156) + yValue + StringTable.Decode(20156) + zValue + StringTable.Decode(29521));
            rowValues = values.ToArray();
            int rowIndex = reportGrid.Rows.Add(rowValues);
            // Labels the row just added, after every listed modified and added row.
            reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(StringTable.Decode(41403));
        }
    }
}
