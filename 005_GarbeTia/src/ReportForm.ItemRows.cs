/*
 * Fills the report grid in ReportForm. BuildReportColumns adds one grid column for each known
 * column name whose header flag allows it, plus prefixed UDA and template columns, and then a
 * final trailing column. AppendItemRows and FillReportRows then add one grid row per id found in
 * each item's tj list. They walk the same column list under the same conditions, so each cell
 * lines up under the column that BuildReportColumns created. Both also record each row's id in the
 * shared columnIndexes field and write the localized row header at the caller's running rowIndex.
 * FillReportRows also appends cells read from SQLite for each id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GarbeTia;
using System.Data.SQLite;

partial class ReportForm : Form
{
    /// <summary>
    /// Builds the same rows as AppendItemRows and adds, for each id, one extra cell per record
    /// returned by a query keyed on that id and an older session value. The connection is opened
    /// here and closed at the end, so the caller must pass it closed. rowIndex is passed by ref so
    /// that consecutive calls keep numbering the grid rows where the last call stopped.
    /// </summary>
    private void FillReportRows(List<string> columns, AssemblyHeader header, List<ReportItem> items, ref int rowIndex, string rowHeader, SQLiteConnection connection, RevisionReportParser parser)
    {
        connection.Open();
        List<int> sessions = new List<int>();
        var form = mainForm;
        // The sessions list is passed by reference to the main form's GetDateListFromDatabase.
        // Later, GetOldSessionIndex() picks one entry from it for every query built below.
        form.GetDateListFromDatabase(ref sessions);
        {
            int itemIndex = 0;
            for (; itemIndex < items.Count; itemIndex++)
            {
                var item = items[itemIndex];
                // Each id in an item's tj list becomes its own grid row. All of these rows read
                // their values from the same item.ti list, starting again at index 0 for each row.
                for (var idIndex = 0; idIndex < item.tj.Count; idIndex++)
                {
                    var itemId = item.tj[idIndex];
                    {
                        // One id is added per grid row, in the order the rows are added. This
                        // keeps columnIndexes in step with the grid rows that these methods
                        // create.
                        columnIndexes.Add(itemId);
                        // valueIndex moves forward only when a column actually takes a value from
                        // item.ti, so ti must hold values for just the included columns, in column
                        // order. Example: for the columns [id-flagged, name-flagged, weight] with
                        // header.id and header.name set, the cells are itemId, ti[0] and the
                        // formatted ti[1], and valueIndex ends at 2.
                        int valueIndex = 0;
                        List<string> cells = new List<string>();
                        for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                        {
                            string column = columns[columnIndex];
                            // The hash picks a case, and the string comparison inside the case
                            // confirms the exact name. A name whose hash matches a case but whose
                            // text differs leaves through that case's break. It adds no cell and
                            // never reaches the UDA/template check in default.
                            switch (StringHasher.ComputeHash(column))
                            {
                                case 1458105184:
                                    // The id cell comes from itemId itself rather than from
                                    // item.ti, so it does not advance valueIndex.
                                    if (column == StringTable.Decode(18914) && header.id)
                                    {
                                        cells.Add(itemId.ToString());
                                    }

                                    break;
                                case 1015553389:
                                    if (column == StringTable.Decode(19465) && header.name)
                                    {
                                        // Cells in cases gated by a header flag are added only
                                        // when that flag is set. When the flag is clear, no ti
                                        // value is used for that column.
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 1628163279:
                                    if (column == StringTable.Decode(45212) && header.posNumber)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 611737073:
                                    if (column == StringTable.Decode(19494) && header.startNumber)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 1385161039:
                                    if (column == StringTable.Decode(19514) && header.changed)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 864769057:
                                    if (column == StringTable.Decode(19676) && header.boltChanged)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 3419754368:
                                    // This case and the volume, weight and length cases below have
                                    // no header flag, so they always take a ti value whenever the
                                    // name matches.
                                    if (column == StringTable.Decode(18838))
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 1962243759:
                                    if (column == StringTable.Decode(18861))
                                    {
                                        // The raw ti text is passed to the parser together with
                                        // the header's volume unit and decimal count. The weight
                                        // and length cases below do the same with their own unit
                                        // and decimal fields.
                                        cells.Add(parser.FormatRoundedValue(header.volumeUnit, item.ti[valueIndex], header.volumeDec));
                                        valueIndex++;
                                    }

                                    break;
                                case 2228000365:
                                    if (column == StringTable.Decode(19499) && header.moved)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 2570065113:
                                    if (column == StringTable.Decode(18854))
                                    {
                                        cells.Add(parser.FormatRoundedValue(header.weightUnit, item.ti[valueIndex], header.weightDec));
                                        valueIndex++;
                                    }

                                    break;
                                case 3428718901:
                                    if (column == StringTable.Decode(18847))
                                    {
                                        cells.Add(parser.FormatRoundedValue(header.lengthUnit, item.ti[valueIndex], header.lengthDec));
                                        valueIndex++;
                                    }

                                    break;
                                case 3495221737:
                                    if (column == StringTable.Decode(19487) && header.prefix)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 3566912926:
                                    if (column == StringTable.Decode(19663) && header.weldChanged)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                default:
                                    // Any other name takes the next ti value when header.uda is
                                    // set and its upper-cased form starts with the UDA prefix, or
                                    // when header.template is set and it starts with the template
                                    // prefix. The template test is case-sensitive. A name matching
                                    // both still adds only one cell.
                                    if ((header.uda && columns[columnIndex].ToUpper().StartsWith(StringTable.Decode(19091))) || (header.template && columns[columnIndex].StartsWith(StringTable.Decode(19104))))
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                            }
                        }
                        var command = new SQLiteCommand();
                        command.Connection = connection;
                        // The query text is built by joining fixed fragments with the selected
                        // session value and the item id. The session lookup happens before the try
                        // block, so only failures in executing or reading the query are caught.
                        command.CommandText = StringTable.Decode(67713) + sessions[mainForm.GetOldSessionIndex()].ToString() + StringTable.Decode(10496) + itemId;
                        // Any exception while executing or reading the query is ignored. The row
                        // is still added, just without any database cells.
                        try
                        {
                            SQLiteDataReader reader = command.ExecuteReader();
                            while (reader.Read())
                            {
                                // Each result record becomes a single cell made from its first six
                                // fields. Commas are turned into dots, and the fields are joined
                                // with fixed separators, so the number of such cells per row
                                // equals the number of records returned.
                                cells.Add(StringTable.Decode(29527) + reader[0].ToString().Replace(',', '.') + StringTable.Decode(20156) + reader[1].ToString().Replace(',', '.') + StringTable.Decode(20156) + reader[2].ToString().Replace(',', '.') + StringTable.Decode(70006) + reader[3].ToString().Replace(',', '.') + StringTable.Decode(20156) + reader[4].ToString().Replace(',', '.') + StringTable.Decode(20156) + reader[5].ToString().Replace(',', '.') + StringTable.Decode(29521));
                            }
                            reader.Close();
                        }
                        catch
                        {
                        }

                        // The empty cell fills the trailing column that BuildReportColumns adds
                        // after all the others.
                        cells.Add(string.Empty);
                        var row = cells.ToArray();
                        reportGrid.Rows.Add(row);
                        // This assumes the row just added sits at rowIndex, which means the grid
                        // held exactly rowIndex rows before the add. The header text is the
                        // localized form of rowHeader, and every row in this call gets the same
                        // header.
                        reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(rowHeader);
                        rowIndex = rowIndex + 1;
                    }
                }
            }
        }

        connection.Close();
    }

    /// <summary>
    /// Adds one grid row per id in each item's tj list, using the same column matching and ti
    /// consumption as FillReportRows but with no database lookup. Each row therefore ends with only
    /// the empty trailing cell. rowIndex advances by one for every row added.
    /// </summary>
    private void AppendItemRows(List<string> columns, AssemblyHeader header, List<ReportItem> items, ref int rowIndex, string rowHeader, RevisionReportParser parser)
    {
        int itemIndex = 0;
        while (itemIndex < items.Count)
        {
            var current = items[itemIndex];
            {
                ReportItem item = current;
                var idIndex = 0;
                while (idIndex < item.tj.Count)
                {
                    var itemId = item.tj[idIndex];
                    {
                        var indexes = columnIndexes;
                        int value = itemId;

                        // The id is recorded in the same columnIndexes field that FillReportRows
                        // uses, one entry per added row.
                        indexes.Add(value);
                        int valueIndex = 0;
                        List<string> cells = new List<string>();
                        for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                        {
                            string column = columns[columnIndex];
                            switch (StringHasher.ComputeHash(column))
                            {
                                case 1458105184:
                                    if (column == StringTable.Decode(18914) && header.id)
                                    {
                                        cells.Add(itemId.ToString());
                                    }

                                    break;
                                case 1015553389:
                                    if (column == StringTable.Decode(19465) && header.name)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 1628163279:
                                    if (column == StringTable.Decode(45212) && header.posNumber)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 611737073:
                                    if (column == StringTable.Decode(19494) && header.startNumber)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 1385161039:
                                    if (column == StringTable.Decode(19514) && header.changed)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 864769057:
                                    if (column == StringTable.Decode(19676) && header.boltChanged)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 3419754368:
                                    if (column == StringTable.Decode(18838))
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 1962243759:
                                    if (column == StringTable.Decode(18861))
                                    {
                                        cells.Add(parser.FormatRoundedValue(header.volumeUnit, item.ti[valueIndex], header.volumeDec));
                                        valueIndex++;
                                    }

                                    break;
                                case 2228000365:
                                    if (column == StringTable.Decode(19499) && header.moved)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 2570065113:
                                    if (column == StringTable.Decode(18854))
                                    {
                                        cells.Add(parser.FormatRoundedValue(header.weightUnit, item.ti[valueIndex], header.weightDec));
                                        valueIndex++;
                                    }

                                    break;
                                case 3428718901:
                                    if (column == StringTable.Decode(18847))
                                    {
                                        cells.Add(parser.FormatRoundedValue(header.lengthUnit, item.ti[valueIndex], header.lengthDec));
                                        valueIndex++;
                                    }

                                    break;
                                case 3495221737:
                                    if (column == StringTable.Decode(19487) && header.prefix)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                case 3566912926:
                                    if (column == StringTable.Decode(19663) && header.weldChanged)
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                                default:
                                    if ((header.uda && columns[columnIndex].ToUpper().StartsWith(StringTable.Decode(19091))) || (header.template && columns[columnIndex].StartsWith(StringTable.Decode(19104))))
                                    {
                                        cells.Add(item.ti[valueIndex]);
                                        valueIndex++;
                                    }

                                    break;
                            }
                        }
                        // This fills the trailing column created last by BuildReportColumns.
                        cells.Add(string.Empty);
                        var row = cells.ToArray();
                        reportGrid.Rows.Add(row);
                        reportGrid.Rows[rowIndex].HeaderCell.Value = mainForm.csLocalization.GetText(rowHeader);
                        rowIndex = rowIndex + 1;
                    }

                    idIndex++;
                }
            }

            itemIndex++;
        }
    }

    /// <summary>
    /// Adds grid columns in the order of the columns list, using the same name and header-flag
    /// tests that the row methods apply to their cells. The row methods build their cells against
    /// this layout, so it must run first. It ends by adding one fixed trailing column after all the
    /// listed ones.
    /// </summary>
    private void BuildReportColumns(List<string> columns, AssemblyHeader header)
    {
        for (int index = 0; index < columns.Count; index++)
        {
            string column = columns[index];
            {
                string name = column;
                // As in the row methods, the hash chooses the case and the exact string comparison
                // confirms it. A name that matches on hash only adds no column.
                switch (StringHasher.ComputeHash(name))
                {
                    case 1458105184:
                        if (name == StringTable.Decode(18914))
                        {
                            if (header.id)
                            {
                                // Columns.Add takes the grid column's Name first and its localized
                                // header text second. In several cases that Name is a different
                                // constant from the list entry that was matched.
                                reportGrid.Columns.Add(StringTable.Decode(18914), mainForm.csLocalization.GetText(StringTable.Decode(5691)));
                            }
                        }

                        break;
                    case 1015553389:
                        if (name == StringTable.Decode(19465))
                        {
                            if (header.name)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(18865), mainForm.csLocalization.GetText(StringTable.Decode(5700)));
                            }
                        }

                        break;
                    case 1628163279:
                        if (name == StringTable.Decode(45212))
                        {
                            if (header.posNumber)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(70064), mainForm.csLocalization.GetText(StringTable.Decode(5710)));
                            }
                        }

                        break;
                    case 611737073:
                        if (name == StringTable.Decode(19494))
                        {
                            if (header.startNumber)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(70073), mainForm.csLocalization.GetText(StringTable.Decode(5734)));
                            }
                        }

                        break;
                    case 1385161039:
                        if (name == StringTable.Decode(19514))
                        {
                            if (header.changed)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(70237), mainForm.csLocalization.GetText(StringTable.Decode(5644)));
                            }
                        }

                        break;
                    case 864769057:
                        if (name == StringTable.Decode(19676))
                        {
                            if (header.boltChanged)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(67949), mainForm.csLocalization.GetText(StringTable.Decode(45185)));
                            }
                        }

                        break;
                    case 3419754368:
                        if (name == StringTable.Decode(18838))
                        {
                            // This column and the volume, weight and length columns below are
                            // added whenever their names match, with no header flag.
                            reportGrid.Columns.Add(StringTable.Decode(18838), mainForm.csLocalization.GetText(StringTable.Decode(3973)));
                        }

                        break;
                    case 1962243759:
                        if (name == StringTable.Decode(18861))
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18861), mainForm.csLocalization.GetText(StringTable.Decode(5786)));
                        }

                        break;
                    case 2228000365:
                        if (name == StringTable.Decode(19499))
                        {
                            if (header.moved)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(70222), mainForm.csLocalization.GetText(StringTable.Decode(5744)));
                            }
                        }

                        break;
                    case 2570065113:
                        if (name == StringTable.Decode(18854))
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18854), mainForm.csLocalization.GetText(StringTable.Decode(5782)));
                        }

                        break;
                    case 3428718901:
                        if (name == StringTable.Decode(18847))
                        {
                            reportGrid.Columns.Add(StringTable.Decode(18847), mainForm.csLocalization.GetText(StringTable.Decode(4079)));
                        }

                        break;
                    case 3495221737:
                        if (name == StringTable.Decode(19487))
                        {
                            if (header.prefix)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(19487), mainForm.csLocalization.GetText(StringTable.Decode(5714)));
                            }
                        }

                        break;
                    case 3566912926:
                        if (name == StringTable.Decode(19663))
                        {
                            if (header.weldChanged)
                            {
                                reportGrid.Columns.Add(StringTable.Decode(67928), mainForm.csLocalization.GetText(StringTable.Decode(5662)));
                            }
                        }

                        break;
                    default:
                        if (header.uda && columns[index].ToUpper().StartsWith(StringTable.Decode(19091)))
                        {
                            string udaName;
                            // The first four characters are dropped, and the remainder is shown
                            // after the localized UDA label and a separator. For example, a
                            // 10-character entry contributes its last 6 characters, and the full
                            // entry stays the column's Name.
                            udaName = columns[index].Substring(4, columns[index].Length - 4);
                            reportGrid.Columns.Add(columns[index], mainForm.csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + udaName);
                        }
                        else if (header.template && columns[index].StartsWith(StringTable.Decode(19104)))
                        {
                            // For template columns, the first nine characters are dropped instead,
                            // and the rest follows the localized template label.
                            string templateName = columns[index].Substring(9, columns[index].Length - 9);
                            reportGrid.Columns.Add(columns[index], mainForm.csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + templateName);
                        }

                        break;
                }
            }

        }

        // The trailing column is always added, even when no listed column matched. This is why
        // each row method appends one empty cell at the end.
        reportGrid.Columns.Add(StringTable.Decode(69817), mainForm.csLocalization.GetText(StringTable.Decode(69960)));
    }

    /// <summary>
    /// Disposes the designer component container when it exists, then lets the base Form release
    /// the window.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the read-only grid, which selects whole rows and sizes its rows and columns to their
    /// cells, and places a checked option box above it. It wires the grid's cell-click and key-up
    /// events and the form's closed event to handlers. Layout is suspended while controls are
    /// configured and resumed once they are added.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
        reportGrid = new System.Windows.Forms.DataGridView();
        optionCheckBox = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(reportGrid)).BeginInit();
        this.SuspendLayout();

        reportGrid.AllowUserToAddRows = false;
        reportGrid.AllowUserToDeleteRows = false;
        reportGrid.AllowUserToOrderColumns = true;
        reportGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        reportGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
        reportGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        reportGrid.BorderStyle = BorderStyle.Fixed3D;
        reportGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        reportGrid.EditMode = DataGridViewEditMode.EditOnEnter;
        reportGrid.Location = new System.Drawing.Point(0, 23);
        reportGrid.Name = StringTable.Decode(67954);

        reportGrid.ReadOnly = true;
        this.reportGrid.RightToLeft = System.Windows.Forms.RightToLeft.No;
        reportGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
        reportGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        reportGrid.Size = new System.Drawing.Size(706, 240);
        reportGrid.TabIndex = 2;
        reportGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(OnGridCellClick);
        reportGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(OnGridKeyDown);
        optionCheckBox.AutoSize = true;
        optionCheckBox.Checked = true;
        optionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
        optionCheckBox.Location = new System.Drawing.Point(12, 2);
        optionCheckBox.Name = StringTable.Decode(67853);
        optionCheckBox.Size = new System.Drawing.Size(128, 17);
        optionCheckBox.TabIndex = 1;
        optionCheckBox.Text = StringTable.Decode(67867);
        optionCheckBox.UseVisualStyleBackColor = true;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.ClientSize = new System.Drawing.Size(706, 263);
        this.Controls.Add(optionCheckBox);
        this.Controls.Add(reportGrid);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.Decode(4779))));
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(2000, 700);
        this.MinimumSize = new System.Drawing.Size(200, 200);
        this.Name = StringTable.Decode(67895);
        this.ShowInTaskbar = false;
        this.Text = StringTable.Decode(67899);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(HandleFormClosed);
        ((System.ComponentModel.ISupportInitialize)(reportGrid)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}
