/*
 * Compares two snapshots of model data held in SQLite tables named "database" plus a date value,
 * and writes a plain-text revision report from the result. ExecuteRevisionQueries runs three
 * queries on the already open dbConnection and folds each (id, mark, counter) triplet into
 * RevisionGroup objects keyed by mark, through AddPartEntry, AddComponentEntry and
 * AddAssemblyEntry. Those three share a parallel list of marks, a list of ids seen in both
 * snapshots, and the PartIdRegistry.ChangedIds list. GenerateReport opens the connection and turns
 * the tracked property names into report columns. It then writes a header block and walks
 * PartGroups from the first group that GetGroupStatusText picks, writing a status label and rows
 * for each group through helper methods, and optionally runs an export.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using System.Text;

using System.Collections;
using System.Data.SQLite;

using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using T3D = Tekla.Structures.Geometry3d;
using Tekla.Structures.Datatype;
using TSM = Tekla.Structures.Model;
using GarbeTia;
using Tekla.Structures.Dialog.UIControls;
using pelnovel;


namespace GarbeTia
{
    /// <summary>
    /// Revision Report Tool
    /// </summary>
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Reads three result sets and merges their rows into assemblyInformations, strMarks and
        /// intersection, all of which the caller owns and may have filled already. The caller must
        /// open dbConnection first, because this method only attaches commands to it. Each table
        /// name is "database" followed by dates[i], where i is the selected index of a list box, so
        /// list box order must match the order of dates. For example, with dates [7, 9] and the
        /// right list box on index 1, the table is "database9".
        /// </summary>
        private void ExecuteRevisionQueries(List<int> dates, ref List<int> intersection, ref List<RevisionGroup> assemblyInformations, ref List<string> strMarks)
        {
            new RevisionReportParser(this);
            string str = string.Empty;
            foreach (string selectedName in selectedNames)
            {
                ExecuteQueryLogged("DROP TABLE database;", selectedName);
                str += string.Format("DROP TABLE IF EXISTS database{0};", selectedName);
            }
            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = dbConnection;
            cmd.CommandText = "SELECT * FROM database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(leftListBox)].ToString() + ";" + "(" + str + ")";
            SQLiteCommand cmd2 = new SQLiteCommand();
            cmd2.Connection = dbConnection;
            // Rows of the left-selected table whose guid also occurs in the right-selected table,
            // so both tables must have a column named guid.
            cmd2.CommandText = "SELECT * FROM database" + dates[GetListBoxSelectedIndex(leftListBox)].ToString() + " WHERE " + "guid IN (SELECT guid FROM database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + ");";
            SQLiteCommand cmd3 = new SQLiteCommand();
            cmd3.Connection = dbConnection;
            // Rows of the right-selected table whose guid does not occur in the left-selected
            // table.
            cmd3.CommandText = "SELECT * FROM database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + " WHERE " + "guid NOT IN (SELECT guid FROM database" + dates[GetListBoxSelectedIndex(leftListBox)].ToString() + ");";
            // Any exception from the three readers, including a parse failure, is shown and
            // swallowed. The ref lists keep whatever was merged before the failure, and the caller
            // gets no other sign of it.
            try
            {
                SQLiteDataReader reader = cmd.ExecuteReader();
                // Each row is read as five (id, mark, counter) triplets at columns 0-2, 3-5, 6-8,
                // 9-11 and 12-14, so the result must have at least 15 columns, or the indexer
                // throws.
                while (reader.Read())
                {
                    // A NULL column is DBNull, whose ToString gives an empty string. A triplet
                    // with a NULL id therefore fails this test and is skipped as a whole, and its
                    // mark and counter are never read.
                    if ((reader[0].ToString() != string.Empty) && (reader[0].ToString() != null))
                    {
                        // The id and counter columns must hold integers. A parse failure throws
                        // into the catch below, which shows it and ends the method, leaving the
                        // remaining rows and readers unread.
                        int guidFromDate1 = int.Parse(reader[0].ToString());
                        // The mark is the grouping key. A NULL mark becomes an empty string, so
                        // all such rows share one group titled "".
                        string markFromDate1 = reader[1].ToString();
                        int arrangementCounter = int.Parse(reader[2].ToString());
                        AddPartEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[3].ToString() != string.Empty) && (reader[3].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[3].ToString());
                        string markFromDate1 = reader[4].ToString();
                        int arrangementCounter = int.Parse(reader[5].ToString());
                        AddPartEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[6].ToString() != string.Empty) && (reader[6].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[6].ToString());
                        string markFromDate1 = reader[7].ToString();
                        int arrangementCounter = int.Parse(reader[8].ToString());
                        AddPartEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[9].ToString() != string.Empty) && (reader[9].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[9].ToString());
                        string markFromDate1 = reader[10].ToString();
                        int arrangementCounter = int.Parse(reader[11].ToString());
                        AddPartEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[12].ToString() != string.Empty) && (reader[12].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[12].ToString());
                        string markFromDate1 = reader[13].ToString();
                        int arrangementCounter = int.Parse(reader[14].ToString());
                        AddPartEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                }
                // Each reader is closed before the next command runs on the same connection.
                reader.Close();

                // The second pass uses AddComponentEntry, which leaves out ids already listed in
                // the matching group's RowIds or SummaryIds.
                reader = cmd2.ExecuteReader();
                while (reader.Read())
                {
                    if ((reader[0].ToString() != string.Empty) && (reader[0].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[0].ToString());
                        string markFromDate1 = reader[1].ToString();
                        int arrangementCounter = int.Parse(reader[2].ToString());
                        AddComponentEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[3].ToString() != string.Empty) && (reader[3].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[3].ToString());
                        string markFromDate1 = reader[4].ToString();
                        int arrangementCounter = int.Parse(reader[5].ToString());
                        AddComponentEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[6].ToString() != string.Empty) && (reader[6].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[6].ToString());
                        string markFromDate1 = reader[7].ToString();
                        int arrangementCounter = int.Parse(reader[8].ToString());
                        AddComponentEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[9].ToString() != string.Empty) && (reader[9].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[9].ToString());
                        string markFromDate1 = reader[10].ToString();
                        int arrangementCounter = int.Parse(reader[11].ToString());
                        AddComponentEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[12].ToString() != string.Empty) && (reader[12].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[12].ToString());
                        string markFromDate1 = reader[13].ToString();
                        int arrangementCounter = int.Parse(reader[14].ToString());
                        AddComponentEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                }
                reader.Close();

                // The third pass uses AddAssemblyEntry, which follows the same rules as the second
                // pass.
                reader = cmd3.ExecuteReader();
                while (reader.Read())
                {
                    if ((reader[0].ToString() != string.Empty) && (reader[0].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[0].ToString());
                        string markFromDate1 = reader[1].ToString();
                        int arrangementCounter = int.Parse(reader[2].ToString());
                        AddAssemblyEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[3].ToString() != string.Empty) && (reader[3].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[3].ToString());
                        string markFromDate1 = reader[4].ToString();
                        int arrangementCounter = int.Parse(reader[5].ToString());
                        AddAssemblyEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[6].ToString() != string.Empty) && (reader[6].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[6].ToString());
                        string markFromDate1 = reader[7].ToString();
                        int arrangementCounter = int.Parse(reader[8].ToString());
                        AddAssemblyEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[9].ToString() != string.Empty) && (reader[9].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[9].ToString());
                        string markFromDate1 = reader[10].ToString();
                        int arrangementCounter = int.Parse(reader[11].ToString());
                        AddAssemblyEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                    if ((reader[12].ToString() != string.Empty) && (reader[12].ToString() != null))
                    {
                        int guidFromDate1 = int.Parse(reader[12].ToString());
                        string markFromDate1 = reader[13].ToString();
                        int arrangementCounter = int.Parse(reader[14].ToString());
                        AddAssemblyEntry(guidFromDate1, markFromDate1, arrangementCounter, ref assemblyInformations, ref strMarks, ref intersection);
                    }
                }
                reader.Close();
            }
            catch (Exception e)
            {
                // Shows the full exception text, including its stack trace.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Records one id under the group for its mark. A group is created when the mark is new,
        /// and otherwise it is updated in place. Example: calls with (10,"A",3), then (11,"A",-1),
        /// then (10,"B",3) give strMarks ["A","B"]. Group A gets SectionIds [10,11] and GroupIds
        /// [3], group B gets SectionIds [10] and GroupIds [3], and guidFromBothDate becomes
        /// [10,11].
        /// </summary>
        private void AddPartEntry(int guidFromDate1, string markFromDate1, int arrangementCounter, ref List<RevisionGroup> assemblyInformations, ref List<string> strMarks, ref List<int> guidFromBothDate)
        {
            string mark1 = markFromDate1;
            // Every id that passes through here is added once to PartIdRegistry.ChangedIds,
            // whichever group it ends up in.
            if (!PartIdRegistry.ChangedIds.Contains(guidFromDate1))
            {
                PartIdRegistry.ChangedIds.Add(guidFromDate1);
            }
            // strMarks and assemblyInformations are parallel lists: the mark at position i is the
            // Title of the group at position i. This holds only because the else branch appends to
            // both together, so FindIndex on strMarks locates the right group.
            if (strMarks.Contains(mark1))
            {
                int index = strMarks.FindIndex((matchForReportGroup) => matchForReportGroup == mark1);
                RevisionGroup assembly = assemblyInformations[index];
                // SectionIds is kept free of duplicates, so the same id arriving from several
                // triplets or rows is stored once per group.
                if (!assembly.SectionIds.Contains(guidFromDate1))
                {
                    assembly.SectionIds.Add(guidFromDate1);
                }
                // A counter of -1 means the row has no counter. Other values are added without a
                // duplicate check, so counter 3 arriving twice is stored twice.
                if (arrangementCounter != -1)
                {
                    assembly.GroupIds.Add(arrangementCounter);
                }
                // guidFromBothDate gains each id once, whichever group or branch handles it.
                if (!guidFromBothDate.Contains(guidFromDate1))
                {
                    guidFromBothDate.Add(guidFromDate1);
                }
                // Stores the group back into the list, so the update is kept even if RevisionGroup
                // is a value type.
                assemblyInformations[index] = assembly;
            }
            else
            {
                // Add is called on the new group's lists straight away, so its constructor must
                // leave them ready for use.
                RevisionGroup assembly = new RevisionGroup();
                assembly.Title = mark1;
                strMarks.Add(mark1);
                // A new group starts with this single id, so no duplicate check is needed here.
                assembly.SectionIds.Add(guidFromDate1);
                if (arrangementCounter != -1)
                {
                    assembly.GroupIds.Add(arrangementCounter);
                }
                if (!guidFromBothDate.Contains(guidFromDate1))
                {
                    guidFromBothDate.Add(guidFromDate1);
                }
                assemblyInformations.Add(assembly);
            }
        }

        /// <summary>
        /// Works like AddPartEntry, with one difference: when the mark's group already exists and
        /// lists the id in RowIds or SummaryIds, the call ends early.
        /// </summary>
        private void AddComponentEntry(int guidFromDate1, string markFromDate1, int arrangementCounter, ref List<RevisionGroup> assemblyInformations, ref List<string> strMarks, ref List<int> guidFromBothDate)
        {
            string mark1 = markFromDate1;
            if (!PartIdRegistry.ChangedIds.Contains(guidFromDate1))
            {
                PartIdRegistry.ChangedIds.Add(guidFromDate1);
            }
            if (strMarks.Contains(mark1))
            {
                int index = strMarks.FindIndex((matchForReportGroup) => matchForReportGroup == mark1);
                RevisionGroup assembly = assemblyInformations[index];
                // The early return comes after the ChangedIds update, so a skipped id is still
                // registered there. The group's SectionIds and GroupIds and guidFromBothDate are
                // left unchanged. The check runs only for existing groups, so a new mark always
                // takes the id.
                if (assembly.RowIds.Contains(guidFromDate1) || assembly.SummaryIds.Contains(guidFromDate1))
                {
                    return;
                }
                if (!assembly.SectionIds.Contains(guidFromDate1))
                {
                    assembly.SectionIds.Add(guidFromDate1);
                }
                if (arrangementCounter != -1)
                {
                    assembly.GroupIds.Add(arrangementCounter);
                }
                if (!guidFromBothDate.Contains(guidFromDate1))
                {
                    guidFromBothDate.Add(guidFromDate1);
                }
                assemblyInformations[index] = assembly;
            }
            else
            {
                RevisionGroup assembly = new RevisionGroup();
                assembly.Title = mark1;
                strMarks.Add(mark1);
                assembly.SectionIds.Add(guidFromDate1);
                if (arrangementCounter != -1)
                {
                    assembly.GroupIds.Add(arrangementCounter);
                }
                if (!guidFromBothDate.Contains(guidFromDate1))
                {
                    guidFromBothDate.Add(guidFromDate1);
                }
                assemblyInformations.Add(assembly);
            }
        }

        /// <summary>
        /// Same logic as AddComponentEntry, used for the third query's rows.
        /// </summary>
        private void AddAssemblyEntry(int guidFromDate1, string markFromDate1, int arrangementCounter, ref List<RevisionGroup> assemblyInformations, ref List<string> strMarks, ref List<int> guidFromBothDate)
        {
            string mark1 = markFromDate1;
            if (!PartIdRegistry.ChangedIds.Contains(guidFromDate1))
            {
                PartIdRegistry.ChangedIds.Add(guidFromDate1);
            }
            if (strMarks.Contains(mark1))
            {
                int index = strMarks.FindIndex((matchForReportGroup) => matchForReportGroup == mark1);
                RevisionGroup assembly = assemblyInformations[index];
                // As in AddComponentEntry, ids already in RowIds or SummaryIds of the existing
                // group are left out, but they stay in ChangedIds.
                if (assembly.RowIds.Contains(guidFromDate1) || assembly.SummaryIds.Contains(guidFromDate1))
                {
                    return;
                }
                if (!assembly.SectionIds.Contains(guidFromDate1))
                {
                    assembly.SectionIds.Add(guidFromDate1);
                }
                if (arrangementCounter != -1)
                {
                    assembly.GroupIds.Add(arrangementCounter);
                }
                if (!guidFromBothDate.Contains(guidFromDate1))
                {
                    guidFromBothDate.Add(guidFromDate1);
                }
                assemblyInformations[index] = assembly;
            }
            else
            {
                RevisionGroup assembly = new RevisionGroup();
                assembly.Title = mark1;
                strMarks.Add(mark1);
                assembly.SectionIds.Add(guidFromDate1);
                if (arrangementCounter != -1)
                {
                    assembly.GroupIds.Add(arrangementCounter);
                }
                if (!guidFromBothDate.Contains(guidFromDate1))
                {
                    guidFromBothDate.Add(guidFromDate1);
                }
                assemblyInformations.Add(assembly);
            }
        }

        /// <summary>
        /// Writes the report's column legend as one block. The block holds the group status text
        /// passed in as mark, two fixed localized header lines, and one localized line for each
        /// column in headers whose matching flag in assemblyProperties is set.
        /// </summary>
        private void WriteHeaderChanges(ref StreamWriter file, AssemblyHeader assemblyProperties, List<string> headers, string mark)
        {

            string createLetters = mark + "\r\n";
            createLetters = createLetters + csLocalization.GetText("HEADER1") + "\r\n";
            createLetters = createLetters + csLocalization.GetText("HEADER2") + "\r\n";
            // Legend lines follow the order of the headers list, so the legend lists columns in
            // that order.
            for (int i = 0; i < headers.Count; ++i)
            {
                // Columns not matched by any case here and not starting with a known prefix add
                // nothing to the legend.
                switch (headers[i])
                {
                    case "id":
                        if (assemblyProperties.id)
                        {
                            createLetters = createLetters + csLocalization.GetText("ID") + "\r\n";
                        }
                        break;
                    case "name":
                        if (assemblyProperties.name)
                        {
                            createLetters = createLetters + csLocalization.GetText("NAME") + "\r\n";
                        }
                        break;
                    case "prefix":
                        if (assemblyProperties.prefix)
                        {
                            createLetters = createLetters + csLocalization.GetText("PREFIX") + "\r\n";
                        }
                        break;
                    case "startNumber":
                        if (assemblyProperties.startNumber)
                        {
                            createLetters = createLetters + csLocalization.GetText("STRNUM") + "\r\n";
                        }
                        break;
                    case "moved":
                        if (assemblyProperties.moved)
                        {
                            createLetters = createLetters + csLocalization.GetText("MOVED") + "\r\n";
                        }
                        break;
                    case "changed":
                        if (assemblyProperties.changed)
                        {
                            createLetters = createLetters + csLocalization.GetText("CHANGED") + "\r\n";
                        }
                        break;
                    case "weldChanged":
                        if (assemblyProperties.weldChanged)
                        {
                            createLetters = createLetters + csLocalization.GetText("WELDCHANGED") + "\r\n";
                        }
                        break;
                    case "boltChanged":
                        if (assemblyProperties.boltChanged)
                        {
                            createLetters = createLetters + csLocalization.GetText("BOLTCHANGED") + "\r\n";
                        }
                        break;
                    // These four keys add their label whatever the flags in assemblyProperties
                    // are.
                    case "new":
                        createLetters = createLetters + csLocalization.GetText("Новый") + "\r\n";
                        break;
                    case "del":
                        createLetters = createLetters + csLocalization.GetText("Удалить") + "\r\n";
                        break;
                    case "WELD":
                        createLetters = createLetters + csLocalization.GetText("*Новые/Изменённые сварные швы") + "\r\n";
                        break;
                    case "BOLT":
                        createLetters = createLetters + csLocalization.GetText("*Новые/Изменённые болты") + "\r\n";
                        break;

                    default:
                        // The prefix test upper-cases the header first, so "ud." and "UD." both
                        // match. Substring(4) then drops the first four characters, so the header
                        // must be at least four characters long, or Substring throws.
                        if (assemblyProperties.uda && headers[i].ToUpper().StartsWith("UD."))
                        {
                            string withoutprefix = headers[i].Substring(4, headers[i].Length - 4);
                            createLetters = createLetters + csLocalization.GetText("UDA") + ": " + withoutprefix + "\r\n";
                        }
                        else if (assemblyProperties.template && headers[i].StartsWith("bb_"))
                        {
                            // StartsWith("bb_") is case-sensitive, unlike the test above.
                            // Substring(9) drops the first nine characters, so such headers must
                            // be at least nine characters long.
                            string withoutprefix = headers[i].Substring(9, headers[i].Length - 9);
                            createLetters = createLetters + csLocalization.GetText("TEMPLATE") + ": " + withoutprefix + "\r\n";
                        }
                        break;

                }
            }
            // The block already ends with "\r\n", and WriteLine adds another, so a blank line
            // separates the legend from the group rows that follow.
            file.WriteLine(createLetters);

        }
        /// <summary>
        /// Builds the whole report. It opens the connection, resets the per-run item lists, works
        /// out the tracked columns and writes the header block. It then writes each reportable
        /// group of PartGroups, optionally exports, opens the file if asked, and closes the
        /// connection. When en is false no file is created, but the group processing and the export
        /// still run.
        /// </summary>
        private void GenerateReport(string filepath, String directoryName, Boolean en, List<string> Things_TO_TRACK_ALL)
        {
            String path = this.model.GetInfo().ModelPath;
            String btnDir = this.model.GetInfo().ModelName.Split('.')[0];

            // The helper methods below read through dbConnection, so it has to be open before
            // them. It is closed again only at the end of this method.
            CreateConnection();
            dbConnection.Open();

            // These fields are replaced on every run, so items from an earlier report do not carry
            // over.
            changedItems = new List<ReportItem>();
            ReportRows = new List<ReportItem>();
            ExportedRows = new List<ReportItem>();
            List<string> columns = new List<string>();
            // The AssemblyHeader constructor and ParseAssemblyHeader together fill columns from
            // Things_TO_TRACK_ALL. Their order sets the legend order and the order of the row
            // columns.
            AssemblyHeader assemblyProperties = new AssemblyHeader(ref columns);
            RevisionReportParser reportFunctions = new RevisionReportParser(this);
            reportFunctions.ParseAssemblyHeader(ref assemblyProperties, ref columns, Things_TO_TRACK_ALL);


            reportSections = new ArrayList();
            List<int> dates = new List<int>();
            // dates gives the numeric part of each table name. The list box indexes used below
            // select entries from it.
            GetDateListFromDatabase(ref dates);

            StreamWriter file = null;
            if (en == true)
            {
                // FileMode.Create overwrites an existing file at filepath. Encoding.UTF8 writes a
                // byte order mark at the start.
                file = new StreamWriter(new FileStream(filepath, FileMode.Create, FileAccess.Write), Encoding.UTF8);
                file.WriteLine();
                file.WriteLine(csLocalization.GetText("Взято изменений за период") + "  -  " + csLocalization.GetText("От:") + " " + DateTime.Now.Date.ToString("dd.MM.y"));
                file.WriteLine(csLocalization.GetText("НАЗВАНИЕ ПРОЕКТА") + ": " + " " + model.GetInfo().ModelName.Split('.')[0] + "  -  " + csLocalization.GetText("ДАТА СОЗДАНИЯ ПРОЕКТА") + ": " + " " + DateTime.Now.ToString("dd.MM.y-hh:mm:ss tt"));
                file.WriteLine(csLocalization.GetText("Имя модели в которой были сделаны изменения") + ".");
                file.WriteLine();
                file.WriteLine();
                file.WriteLine(csLocalization.GetText("Дата") + ":" + "\r\n");
            }
            // Each list box item text is split on spaces. When a file is written, the first two
            // parts are printed, so the item text must contain at least one space.
            string[] dateFrom = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
            string[] dateTo = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
            if (file != null)
            {
                file.WriteLine(csLocalization.GetText("ОТ") + ": " + "  " + dateFrom[0].ToString() + "  " + dateFrom[1].ToString() + "  ");
                file.WriteLine(csLocalization.GetText("ДО") + ": " + "  " + dateTo[0].ToString() + "  " + dateTo[1].ToString() + "  ");
                file.WriteLine();
                file.WriteLine();
            }

            String headers = String.Empty;
            // The header text is built once and passed unchanged to every group's helper calls.
            AppendHeaderLines(assemblyProperties, columns, ref headers);
            int index = 0;
            if (file != null)
            {
                // index is set to the first group that gets a status label, and that label heads
                // the legend. If no group qualifies, index stays 0 and the legend's first line is
                // empty.
                string marks = GetGroupStatusText(PartGroups, ref index);
                WriteHeaderChanges(ref file, assemblyProperties, columns, marks);
            }

            try
            {
                // This list is declared outside the group loop, so ids taken from one group's
                // nested lists are also removed from the SectionIds of every later group.
                List<int> guidFromBothDate = new List<int>();
                // Groups before index are skipped. By GetGroupStatusText they have no LineTexts,
                // SectionIds, SummaryIds or RowIds, so they have nothing to report.
                for (int i = index; i < PartGroups.Count; ++i)
                {
                    RevisionGroup temp = PartGroups[i];
                    List<string> strMarks = new List<string>();
                    // The mark list and counter are new for each group, so duplicate tracking
                    // inside LoadRowsFromDatabase only spans one group.
                    int triangleCounter = 0;
                    int count = CountMatchingBolts(temp);
                    // The group at index already has its label in the legend, so only later groups
                    // get one here. A later group with no line texts or section ids is labelled
                    // changed when it has summary ids and moved otherwise; any other group is
                    // labelled new.
                    if (i > index && file != null)
                    {
                        if (temp.LineTexts.Count == 0 && temp.SectionIds.Count == 0)
                        {
                            if (temp.SummaryIds.Count > 0)
                            {
                                file.WriteLine(csLocalization.GetText("*Деталь изменена"));
                            }
                            else
                            {
                                file.WriteLine(csLocalization.GetText("*Деталь перемещена"));
                            }
                        }
                        else
                        {
                            file.WriteLine(csLocalization.GetText("НОВЫЙ"));
                        }
                    }
                    LoadRowsFromDatabase(ref file, assemblyProperties, columns, temp, headers, dates, ref strMarks, ref triangleCounter, count);
                    // A copy of HiddenIds, so the helpers that take it by ref work on this list
                    // and not on the group's own list.
                    List<int> guidFromDate = new List<int>(temp.HiddenIds);
                    int changeCounter = 0;
                    for (int j = 0; j < temp.LineTexts.Count; ++j)
                    {
                        // NestedGroups must have an entry for every index of LineTexts, or this
                        // indexer throws.
                        List<int> arrangementFromDate = temp.NestedGroups[j];
                        ItemSelection bolt = new ItemSelection();
                        ClassifyIds(arrangementFromDate, ref bolt);
                        WriteBucketRows(ref file, assemblyProperties, columns, temp, headers, dates, ref guidFromDate, ref changeCounter, bolt, reportFunctions);
                        // Every id handled as part of a nested group is collected here, so the
                        // removal loop below stops it from being written a second time in the
                        // leftover bucket.
                        guidFromBothDate.AddRange(arrangementFromDate);
                    }
                    // List.Remove drops only the first match, which is enough because the
                    // Add*Entry methods keep SectionIds free of duplicates.
                    foreach (int removeGuid in guidFromBothDate)
                    {
                        temp.SectionIds.Remove(removeGuid);
                    }
                    // Section ids not covered by any nested group are classified and written as
                    // one more bucket after the nested ones.
                    if (temp.SectionIds.Count > 0)
                    {
                        ItemSelection bolt = new ItemSelection();
                        ClassifyIds(temp.SectionIds, ref bolt);
                        WriteBucketRows(ref file, assemblyProperties, columns, temp, headers, dates, ref guidFromDate, ref changeCounter, bolt, reportFunctions);
                    }
                    // The label line and header row come after all buckets and share the same
                    // changeCounter, so they see the count the buckets left behind.
                    BuildLabelLine(ref file, assemblyProperties, columns, temp, headers, dates, ref guidFromDate, ref changeCounter);
                    BuildHeaderRow(ref file, assemblyProperties, columns, temp, headers, dates, ref guidFromDate, ref changeCounter);
                    if (file != null)
                    {
                        file.WriteLine();
                    }
                }
                // The export depends only on the checkbox, not on en, and compares the right- and
                // left-selected tables.
                if (exportCheckBox.Checked)
                {
                    String sqlQueryExp1 = "SELECT * FROM database" + dates[GetListBoxSelectedIndex(rightListBox)].ToString() + "," + "database" + dates[GetListBoxSelectedIndex(leftListBox)].ToString() + ";";
                    LoadDeletedParts(sqlQueryExp1, outputPathBox.Text);
                }

                if (en == true)
                {
                    // Closing the writer flushes the buffered report to disk.
                    file.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            // Process.Start on the file path opens the report with the program the system
            // associates with its extension. This happens only when a file was written.
            if (OpenReportCheckBox.Checked == true && en == true)
            {
                Process.Start(filepath);
            }

            dbConnection.Close();
        }

       
        /// <summary>
        /// Finds the first group worth reporting, returns its localized status text and writes its
        /// position to index. A group with line texts or section ids is new. Otherwise, summary ids
        /// make it changed and row ids make it moved. Example: for groups [g0 with every list
        /// empty, g1 with SummaryIds [5]], g0 is passed over, index becomes 1 and the changed text
        /// is returned.
        /// </summary>
        private string GetGroupStatusText(List<RevisionGroup> assemblyInformations, ref int index)
        {
            string marks = string.Empty;
            for (int i = 0; i < assemblyInformations.Count; ++i)
            {
                RevisionGroup temp = assemblyInformations[i];
                // A group with all four lists empty matches no branch, so the search moves on to
                // the next group.
                if (temp.LineTexts.Count == 0 && temp.SectionIds.Count == 0)
                {
                    if (temp.SummaryIds.Count > 0)
                    {
                        marks = csLocalization.GetText("*Деталь изменена");
                        index = i;
                        break;
                    }
                    else if (temp.RowIds.Count > 0)
                    {
                        marks = csLocalization.GetText("*Деталь перемещена");
                        index = i;
                        break;
                    }
                }
                else
                {
                    marks = csLocalization.GetText("НОВЫЙ");
                    index = i;
                    break;
                }
            }
            // Returns an empty string and leaves index as the caller set it when no group matches,
            // including when the list is empty.
            return marks;
        }

    }
}
