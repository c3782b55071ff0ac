/*
 * Builds a weld revision report and reads reinforcement differences between two revisions from a
 * SQLite database, as part of the main form. ReportAttributeErrors turns the column keys in
 * activeColumns into localized header cells through an ExcelSheetWriter. ApplyRevisionChanges runs
 * as background work. It locks the form's inputs, resets the weld lists and weld id lists, loads
 * weld changes and optionally stamps weld properties in the model. It then builds an output file
 * name from the two selected revision entries and writes the report. LoadReinforcementRevisions
 * builds a column list from the parsed reinforcement header, queries changed, new and deleted
 * rows, and fills the result lists and rebar id registries, polling CheckCancellation between
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Geometry3d;
using Tekla.Structures;
using TSM = Tekla.Structures.Model;
using System.ComponentModel;
using System.Data.SQLite;
using System.Data;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// This method writes the header cell for each active column.
        /// </summary>
        private void ReportAttributeErrors(ExcelSheetWriter writer)
        {
            // Walks activeColumns in order and handles each key in at most one branch. Each key is
            // compared against a fixed chain of names, and the first match wins. The
            // user-attribute and template prefix tests at the end therefore only see keys that
            // none of the fixed names claimed. A key that matches nothing gets neither a WriteCell
            // nor a NextColumn call.
            for (int c = 0; c < activeColumns.Count; c++)
            {
                string column = activeColumns[c];

                if (column == StringTable.Decode(45918))
                {
                    // Each fixed name maps to its own localization key; GetText supplies the
                    // header text, and the empty CellStyle array writes the cell with no styles.
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2217)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41724))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(5691)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(18925))
                {
                    // This one name writes no header text; it only calls NextColumn on the writer.
                    writer.NextColumn();
                }
                else if (column == StringTable.Decode(41615))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2381)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41617))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2396)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41637))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2413)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41641))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2430)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41661))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2319)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41800))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2343)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41822))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2354)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41836))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2509)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41851))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2529)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41746))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2437)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41771))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2458)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41921))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2492)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41948))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2644)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41953))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2662)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41974))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2672)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41979))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2562)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41864))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2588)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41887))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2600)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41899))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2753)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41914))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2781)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42062))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2798)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42066))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2815)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42080))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2698)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42098))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2721)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(41996))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2744)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42000))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2890)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42023))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2918)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42039))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2931)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42183))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2824)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42194))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2848)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42221))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2872)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42231))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(3023)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42234))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(3039)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(45657))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(5950)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42125))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(3055)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42128))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(3071)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42139))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2959)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42159))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2968)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42170))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(2992)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(42326))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(3145)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (column == StringTable.Decode(45941))
                {
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(3169)), new ExcelSheetWriter.CellStyle[0]);
                }
                else if (weldHeader.uda && activeColumns[c].ToUpper().StartsWith(StringTable.Decode(19091)))
                {
                    // Drops the first four characters and keeps the rest as the attribute name;
                    // for a ten-character key, Substring(4, 6) yields its last six characters. The
                    // header is the localized label, a fixed separator, then that name.
                    string newHeaderElement = (activeColumns[c]).Substring(4, activeColumns[c].Length - 4);
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + newHeaderElement, new ExcelSheetWriter.CellStyle[0]);
                }
                else if (weldHeader.template && activeColumns[c].StartsWith(StringTable.Decode(19104)))
                {
                    // Keeps everything after the ninth character; a key of length 15 gives
                    // Substring(9, 6), its last six characters, joined to the localized label with
                    // the same separator as above.
                    string newHeaderElement = (activeColumns[c]).Substring(9, activeColumns[c].Length - 9);
                    writer.WriteCell(csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + newHeaderElement, new ExcelSheetWriter.CellStyle[0]);
                }
            }
        }

        /// <summary>
        /// This method does the main work of the program.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyRevisionChanges(object sender, DoWorkEventArgs e)
        {

            // Runs as a BackgroundWorker DoWork handler; each CheckCancellation call lets a cancel
            // request end the run before the next stage. An early return skips every later step,
            // including the final status text and the revision file export.
            if (CheckCancellation(e))
            {
                return;
            }

            // setting the displayed text of the buttons during the process on NOT ACTIVE
            SetTabPagesEnabled(5, false);

            // The options, check boxes, path box and buttons are disabled so that the target path,
            // options and selections read later in this run stay as they were when it started.
            SetControlEnabled(optionsGroup, false);
            SetControlEnabled(includeChangesCheckBox, false);
            SetControlEnabled(includeNewCheckBox, false);
            SetControlEnabled(clearOnStartCheck, false);
            SetControlEnabled(openButton, false);
            SetControlEnabled(modelPathTextBox, false);
            SetControlText(actionButton2, csLocalization.GetText(StringTable.Decode(41485)));
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(41516)));
            SetControlEnabled(saveLoad, false);
            SetControlEnabled(actionButton, false);

            // The weld result lists are replaced with new empty lists on each run, so nothing from
            // an earlier run is carried into this report.
            changedWelds = new ArrayList();
            newWelds = new ArrayList();
            deletedWelds = new ArrayList();

            if (CheckCancellation(e))
            {
                return;
            }

            try
            {
                // The four weld id lists are reset before loading; the stamping step below reads
                // these shared lists after LoadWeldChanges has run.
                PartIdRegistry.ChangedWeldIds = new List<int>();
                PartIdRegistry.NewWeldIds = new List<int>();
                PartIdRegistry.DeletedWeldIds = new List<int>();
                PartIdRegistry.OtherWeldIds = new List<int>();

                if (CheckCancellation(e))
                {
                    return;
                }

                // A false result from LoadWeldChanges ends the run before any file name is built
                // or report written.
                if (!LoadWeldChanges(e))
                {
                    return;
                }

                if (CheckCancellation(e))
                {
                    return;
                }

                // Only with exportCheck ticked are the changed, new, deleted and other weld ids
                // passed to StampWeldProperties, together with the raw text of aboutDateTextBox.
                if (exportCheck.Checked)
                {
                    RevisionReporter.StampWeldProperties(model, PartIdRegistry.ChangedWeldIds, PartIdRegistry.NewWeldIds, PartIdRegistry.DeletedWeldIds, PartIdRegistry.OtherWeldIds, aboutDateTextBox.Text);
                }

                if (CheckCancellation(e))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // On any failure the database connection is closed, the error is shown and the run
                // ends before the report is written.
                this.dbConnection.Close();
                MessageBox.Show(ex.ToString());
                return;
            }
                        
            if (CheckCancellation(e))
            {
                return;
            }

            // source starts as the model folder path and is later replaced by the folder that
            // EnsureOutputFolder returns.
            string source = this.model.GetInfo().ModelPath;

            // The right list box selects the target revision entry and the left one the source
            // entry; both entries feed into the generated file name.
            string target_path_and_ext = modelPathTextBox.Text;
            string target_extension_upper = listNames[GetListBoxSelectedIndex(rightListBox)];
            string source_extension_upper = listNames[GetListBoxSelectedIndex(leftListBox)];

            // Each entry is split on spaces: the first token is used as a label and the second
            // must hold three colon-separated parts. For an entry such as A 12:34:56 this gives A,
            // then 12, 34 and 56. An entry with fewer parts throws IndexOutOfRangeException here,
            // outside both try blocks.
            string[] target_extension = target_extension_upper.Split(' ');
            string[] source_extension = source_extension_upper.Split(' ');

            string[] time_target = target_extension[1].Split(':');
            string[] time_source = source_extension[1].Split(':');

            // Splitting the typed path on backslashes and its last segment on dots isolates the
            // file name; out\report.xlsx yields report and xlsx.
            string[] splitTarget = target_path_and_ext.Split('\\');

            string[] splitTargetTwo = splitTarget[splitTarget.Length - 1].Split('.'); // this is for getting the extension from the target file

            // EnsureOutputFolder gets the split target path, the model path and the typed target,
            // and its return value becomes the folder for the output file.
            source = EnsureOutputFolder(splitTarget, source, target_path_and_ext);
            
            // A file name with exactly one dot keeps its extension. A name with no dot, or with
            // several dots, gets a fixed ending instead, and for a.b.c only a is kept as the base
            // name.
            if (splitTargetTwo.Length == 2)
            {
                // For report.xlsx the name becomes report, a separator, then the target label and
                // its three time parts with fixed separators between them. The source label and
                // its time parts follow in the same way, and the name ends with the original
                // extension xlsx.
                target_path_and_ext = splitTargetTwo[0] + StringTable.Decode(41521) + target_extension[0] + StringTable.Decode(7772) + time_target[0] + StringTable.Decode(7786) + time_target[1] + StringTable.Decode(41532) + time_target[2] + StringTable.Decode(41534) + source_extension[0] + StringTable.Decode(7772) + time_source[0] + StringTable.Decode(7786) + time_source[1] + StringTable.Decode(41532) + time_source[2] + StringTable.Decode(41530) + splitTargetTwo[1];
            }
            else
            {
                // Same name layout as above, but ending in a fixed ending in place of an original
                // extension.
                target_path_and_ext = splitTargetTwo[0] + StringTable.Decode(41521) + target_extension[0] + StringTable.Decode(7772) + time_target[0] + StringTable.Decode(7786) + time_target[1] + StringTable.Decode(41532) + time_target[2] + StringTable.Decode(41534) + source_extension[0] + StringTable.Decode(7772) + time_source[0] + StringTable.Decode(7786) + time_source[1] + StringTable.Decode(41532) + time_source[2] + StringTable.Decode(41669);
            }

            // The full output path joins the output folder and the generated name with a fixed
            // separator.
            source = source + StringTable.Decode(7784) + target_path_and_ext;

            if (CheckCancellation(e))
            {
                return;
            }

            // The result of CanAccessFile gates all writing. When it is false, both export
            // branches below and the final ExportRevisionFile call are skipped.
            bool fileexists = CanAccessFile(source, target_path_and_ext);
                     
            if (CheckCancellation(e))
            {
                return;
            }

            try
            {
                // The single extension picks the writer: one value goes to ExportReport and
                // another to WriteReport. Any other extension gets a fixed suffix appended to the
                // path before ExportReport.
                if ((splitTargetTwo.Length == 2) & (fileexists == true))
                {
                    string extension = splitTargetTwo[1];
                    if (extension == StringTable.Decode(41667))
                    {
                        ExportReport(source);
                    }
                    else if (extension == StringTable.Decode(41679))
                    {
                        WriteReport(source);
                    }
                    else
                    {
                        source = source + StringTable.Decode(41675);
                        ExportReport(source);
                    }
                }
                else if ((splitTargetTwo.Length != 2) & (fileexists == true))
                {
                    // A name without a single extension is exported with the generated ending
                    // already added above.
                    ExportReport(source);
                }
            }
            catch (Exception ex)
            {
                // An error while writing is shown and ends the run, so the completion status text
                // and the revision file export are skipped.
                MessageBox.Show(ex.ToString());
                return;
            }

            if (CheckCancellation(e))
            {
                return;
            }

            // Reached after a successful write, and also when the target could not be accessed and
            // nothing was written.
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(41680)));

            // Exporting the revision file additionally needs includeNewCheckBox ticked and an
            // accessible target.
            if (includeNewCheckBox.Checked & fileexists)
            {
                ExportRevisionFile();
            }
        }

        /// <summary>
        /// This method reads the changed, new and deleted reinforcements between the two selected revisions.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool LoadReinforcementRevisions(DoWorkEventArgs e)
        {

            // The report definition lines and both reinforcementHeader and attributeNames are
            // handed to the parser. attributeNames is passed by ref and so are the header flags.
            // The flags and names it leaves behind drive the column list built below.
            List<string> reinforcementStrings = BuildReportLines(true, false);

            attributeNames = new List<string>();
            reinforcementHeader = new ReinforcementHeader(ref attributeNames);
            RevisionReportParser program = new RevisionReportParser(this);
            program.ParseReinforcementHeader(ref reinforcementHeader, ref attributeNames, reinforcementStrings);

            if (CheckCancellation(e))
            {
                return false;
            }

            // Every return after this point closes the connection before leaving, on cancellation
            // as well as at the end.
            dbConnection.Open();

            string selectString = string.Empty;



            // Reads one integer per row from column 0. The selected list box positions are later
            // used as indexes into these ids, so row i is the id used for list entry i.
            SQLiteCommand selectCommand = new SQLiteCommand();
            selectCommand.Connection = dbConnection;
            selectCommand.CommandText = StringTable.Decode(1084);

            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return true;
            }

            List<int> targetCombAndSourceCombInts = new List<int>();

            // Any exception while reading is caught and ignored, leaving the id list with the rows
            // read so far, possibly none.
            try
            {
                SQLiteDataReader selectReader = selectCommand.ExecuteReader();

                while (selectReader.Read())
                {

                    targetCombAndSourceCombInts.Add(selectReader.GetInt32(0));

                }
                selectReader.Close();
            }

            catch
            {

            }

            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return false;
            }

            List<string> udas = new List<string>();

            // idBase is the reader column from which each result row's id is parsed. When
            // attributeNames has no id entry, the id fragment is put first in the column list and
            // idBase stays 0.
            int idBase = 0;

            if (!attributeNames.Contains(StringTable.Decode(51248)))
            {
                selectString = selectString + StringTable.Decode(51393);
                idBase = 0;
            }

            // Walks attributeNames in order and appends one SQL fragment per attribute whose
            // header flag is on, so the selected columns follow the order of the report
            // definition.
            for (int u = 0; u < attributeNames.Count; u++)
            {

                // For the id attribute, the fragment is added and idBase set to its position u
                // only when idNumber is set. With the id as the third name, idBase is 2. With
                // idNumber off, no id fragment is added here and idBase stays 0.
                if (attributeNames[u] == StringTable.Decode(51248))
                {
                    if (reinforcementHeader.idNumber)
                    {
                        selectString = selectString + StringTable.Decode(51393);
                        idBase = u;
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(19013))
                {
                    // Each fixed attribute follows this pattern: its fragment is appended only
                    // when the matching flag in reinforcementHeader is true; otherwise it adds
                    // nothing.
                    if (reinforcementHeader.reinforcementClass)
                    {
                        selectString = selectString + StringTable.Decode(51414);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51416))
                {
                    if (reinforcementHeader.endFromPlaneOffset)
                    {
                        selectString = selectString + StringTable.Decode(51446);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51341))
                {
                    if (reinforcementHeader.endHookShape)
                    {
                        selectString = selectString + StringTable.Decode(51356);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51373))
                {
                    if (reinforcementHeader.endHookAngle)
                    {
                        selectString = selectString + StringTable.Decode(51388);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51533))
                {
                    if (reinforcementHeader.endHookLength)
                    {
                        selectString = selectString + StringTable.Decode(51549);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51567))
                {
                    if (reinforcementHeader.endHookRadius)
                    {
                        selectString = selectString + StringTable.Decode(51583);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51465))
                {
                    if (reinforcementHeader.endPoint)
                    {
                        selectString = selectString + StringTable.Decode(51475);
                    }
                    
                }
                else if (attributeNames[u] == StringTable.Decode(51488))
                {
                    if (reinforcementHeader.endPointOffsetType)
                    {
                        selectString = selectString + StringTable.Decode(51518);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51669))
                {
                    if (reinforcementHeader.endPointOffsetValue)
                    {
                        selectString = selectString + StringTable.Decode(51692);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51588))
                {
                    if (reinforcementHeader.excludeType)
                    {
                        selectString = selectString + StringTable.Decode(51593);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51609))
                {
                    if (reinforcementHeader.father)
                    {
                        selectString = selectString + StringTable.Decode(51629);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51632))
                {
                    if (reinforcementHeader.fromPlaneOffset)
                    {
                        selectString = selectString + StringTable.Decode(51778);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51806))
                {
                    if (reinforcementHeader.grade)
                    {
                        selectString = selectString + StringTable.Decode(51812);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(18865))
                {
                    if (reinforcementHeader.name)
                    {
                        selectString = selectString + StringTable.Decode(51822);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(45660))
                {
                    if (reinforcementHeader.size)
                    {
                        selectString = selectString + StringTable.Decode(51831);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51832))
                {
                    if (reinforcementHeader.spacings)
                    {
                        selectString = selectString + StringTable.Decode(51713);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51734))
                {
                    if (reinforcementHeader.spacingType)
                    {
                        selectString = selectString + StringTable.Decode(51739);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51755))
                {
                    if (reinforcementHeader.startFromPlaneOffset)
                    {
                        selectString = selectString + StringTable.Decode(51907);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51940))
                {
                    if (reinforcementHeader.startHookShape)
                    {
                        selectString = selectString + StringTable.Decode(51957);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51840))
                {
                    if (reinforcementHeader.startHookAngle)
                    {
                        selectString = selectString + StringTable.Decode(51857);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51884))
                {
                    if (reinforcementHeader.startHookLength)
                    {
                        selectString = selectString + StringTable.Decode(51902);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(52042))
                {
                    if (reinforcementHeader.startHookRadius)
                    {
                        selectString = selectString + StringTable.Decode(52068);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(52080))
                {
                    if (reinforcementHeader.startPoint)
                    {
                        selectString = selectString + StringTable.Decode(51972);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(51979))
                {
                    if (reinforcementHeader.startPointOffsetType)
                    {
                        selectString = selectString + StringTable.Decode(52003);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(52164))
                {
                    if (reinforcementHeader.startPointOffsetValue)
                    {
                        selectString = selectString + StringTable.Decode(52189);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(52215))
                {
                    if (reinforcementHeader.stirrupType)
                    {
                        selectString = selectString + StringTable.Decode(52100);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(52116))
                {
                    if (reinforcementHeader.radiusValues)
                    {
                        selectString = selectString + StringTable.Decode(52122);
                    }

                }
                else if (attributeNames[u] == StringTable.Decode(52139))
                {
                    if (reinforcementHeader.meshType)
                    {
                        selectString = selectString + StringTable.Decode(52157);
                    }


                }
                else if (attributeNames[u].ToUpper().StartsWith(StringTable.Decode(19091)))
                {
                    // User-attribute names are upper-cased before the prefix test. With uda on,
                    // the name after its first four characters is wrapped in fixed text for the
                    // column list and also kept in udas for the extra query parts built below.
                    if (reinforcementHeader.uda)
                    {
                        selectString = selectString + StringTable.Decode(46318) + attributeNames[u].Substring(4, attributeNames[u].Length - 4) + StringTable.Decode(40041);
                        udas.Add(attributeNames[u].Substring(4, attributeNames[u].Length - 4));
                    }
                }
                else if (attributeNames[u].StartsWith(StringTable.Decode(19104)))
                {
                    // Template names must match case exactly. They lose their first nine
                    // characters before the same wrapping and recording in udas.
                    if (reinforcementHeader.template)
                    {
                        selectString = selectString + StringTable.Decode(46318) + attributeNames[u].Substring(9, attributeNames[u].Length - 9) + StringTable.Decode(40041);
                        udas.Add(attributeNames[u].Substring(9, attributeNames[u].Length - 9));
                    }
                }
                else
                {
                    // Names matching none of the known attributes or prefixes append one fixed
                    // fragment without any flag test, so each such name still adds to the column
                    // list.
                    selectString = selectString + StringTable.Decode(52290);
                }
            }

            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return false;
            }


            // These gather per-attribute text for the changed-rows and changed-ids queries; with
            // no user or template attributes both stay empty and the queries get no extra parts.
            string uda_string_new_old = String.Empty;
            string uda_string_sel = String.Empty;

            //building the select string query for the desired udas
            foreach (string s in udas)
            {
                // For each collected attribute name a logged query runs first. Then the name is
                // formatted into two query parts: one for the changed-rows query and one for the
                // changed-ids query.
                ExecuteQueryLogged(StringTable.Decode(30571), s);
                uda_string_new_old = uda_string_new_old + string.Format(StringTable.Decode(1243), s);
                uda_string_sel = uda_string_sel + string.Format(StringTable.Decode(23042), s);
            }

            SQLiteCommand commandChangedReinforcements = new SQLiteCommand();
            commandChangedReinforcements.Connection = dbConnection;
            // The two selected revision ids are inserted twice, once in each order. The list box
            // positions index straight into the ids read at the start, so a position beyond that
            // list throws ArgumentOutOfRangeException here, before the try block.
            commandChangedReinforcements.CommandText = StringTable.Decode(39293) + selectString + StringTable.Decode(52308) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(16374) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16259) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16374) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(52445) + uda_string_new_old + StringTable.Decode(9904);

            SQLiteCommand commandNewReinforcements = new SQLiteCommand();
            commandNewReinforcements.Connection = dbConnection;
            // The new and deleted queries share one template and differ only in id order. The new
            // query puts the left id first and the right id second, and the deleted query swaps
            // them.
            commandNewReinforcements.CommandText = StringTable.Decode(39293) + selectString + StringTable.Decode(49211) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(49395) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(49338);

            SQLiteCommand commandDeletedReinforcements = new SQLiteCommand();
            commandDeletedReinforcements.Connection = dbConnection;
            commandDeletedReinforcements.CommandText = StringTable.Decode(39293) + selectString + StringTable.Decode(49211) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(49395) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(49338);

            SQLiteCommand commandChangedReinforcementsTable = new SQLiteCommand();
            commandChangedReinforcementsTable.Connection = dbConnection;
            // This query takes none of the selectString columns and appends uda_string_sel instead
            // of uda_string_new_old. Only the value at idBase is read from its rows.
            commandChangedReinforcementsTable.CommandText = StringTable.Decode(49498) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(16374) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16259) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(leftListBox)] + StringTable.Decode(16374) + targetCombAndSourceCombInts[GetListBoxSelectedIndex(rightListBox)] + StringTable.Decode(49662) + uda_string_sel + StringTable.Decode(9904);

            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return false;
            }

            try
            {

                SQLiteDataReader selectReader;

                // Each result kind is read only when its check box is ticked; unticked kinds leave
                // their result list and id registry unchanged.
                if (changedCheckBox.Checked)
                {
                    selectReader = commandChangedReinforcements.ExecuteReader();

                    while (selectReader.Read()) // for each of these changes we read out the each column and also the id
                    {
                        ArrayList revisedReinforcement = new ArrayList();

                        // fieldCount is overwritten for every row, so afterwards it holds the
                        // column count of the most recently read row.
                        fieldCount = selectReader.FieldCount;

                        // The id is taken by converting the idBase column to text and parsing it.
                        // A null or non-integer value throws FormatException, which the catch
                        // below handles.
                        int selecIntOneBase = Int32.Parse(selectReader[idBase].ToString());


                        // Each field is copied into the row. Two particular upper-cased values are
                        // replaced by fixed texts, and every other value is kept as the raw reader
                        // object.
                        for (int m = 0; m < selectReader.FieldCount; m++)
                        {

                            if ((selectReader[m].ToString().ToUpper()) == StringTable.Decode(6782))
                            {
                                revisedReinforcement.Add(StringTable.Decode(55272));
                            }
                            else if ((selectReader[m].ToString().ToUpper()) == StringTable.Decode(55284))
                            {
                                revisedReinforcement.Add(StringTable.Decode(55282));
                            }
                            else
                            {
                                revisedReinforcement.Add(selectReader[m]);
                            }

                        }

                        // ChangedRebarIds, like the other rebar id lists and the three
                        // reinforcement result lists, is not created in this method and must exist
                        // before the call. The Contains check keeps each id once even when several
                        // rows share it.
                        if (!PartIdRegistry.ChangedRebarIds.Contains(selecIntOneBase))
                        {
                            PartIdRegistry.ChangedRebarIds.Add(selecIntOneBase);
                        }

                        changedReinforcements.Add(revisedReinforcement);
                    }
                    selectReader.Close();

                    // Only ids are taken from this query. They go to OtherRebarIds, separate from the
                    // changed-row ids in ChangedRebarIds.
                    selectReader = commandChangedReinforcementsTable.ExecuteReader();

                    while (selectReader.Read())
                    {
                        // The id is read from position idBase in these rows too, so this query's
                        // id column must sit at that same position.
                        int selectIntOneBase = Int32.Parse(selectReader[idBase].ToString());

                        if (!PartIdRegistry.OtherRebarIds.Contains(selectIntOneBase))
                        {
                            PartIdRegistry.OtherRebarIds.Add(selectIntOneBase);
                        }
                    }
                    selectReader.Close();

                }

                // Cancelling between the three reads closes the connection and returns false;
                // lists keep whatever was added before.
                if (CheckCancellation(e))
                {
                    dbConnection.Close();
                    return false;
                }

                if (newCheckBox.Checked)
                {
                    selectReader = commandNewReinforcements.ExecuteReader();

                    while (selectReader.Read())
                    {
                        ArrayList createdReinforcement = new ArrayList();

                        fieldCount = selectReader.FieldCount;

                        selectReader[idBase].ToString();
                        selectReader[idBase + 1].ToString();

                        int selectInt = Int32.Parse(selectReader[idBase].ToString());


                        for (int k = 0; k < selectReader.FieldCount; k++)
                        {

                            if ((selectReader[k].ToString().ToUpper()) == StringTable.Decode(6782))
                            {
                                createdReinforcement.Add(StringTable.Decode(55272));
                            }
                            else if ((selectReader[k].ToString().ToUpper()) == StringTable.Decode(55284))
                            {
                                createdReinforcement.Add(StringTable.Decode(55282));
                            }
                            else
                            {
                                createdReinforcement.Add(selectReader[k]);
                            }

                        }



                        // New reinforcement ids go to NewRebarIds without duplicates.
                        if (!PartIdRegistry.NewRebarIds.Contains(selectInt))
                        {
                            PartIdRegistry.NewRebarIds.Add(selectInt);
                        }

                        // Every row is kept in reader order, even when its id was already
                        // registered.
                        newReinforcements.Add(createdReinforcement);
                    }
                    selectReader.Close();


                }

                if (CheckCancellation(e))
                {
                    dbConnection.Close();
                    return false;
                }

                if (deletedCheckBox.Checked)
                {
                    selectReader = commandDeletedReinforcements.ExecuteReader();

                    while (selectReader.Read())
                    {
                        ArrayList deletedReinforcement = new ArrayList();

                        fieldCount = selectReader.FieldCount;

                        // Deleted rows use the same steps: parse the id at idBase, copy and
                        // translate every field, register the id, then keep the row.
                        int selectInt = Int32.Parse(selectReader[idBase].ToString());

                        for (int n = 0; n < selectReader.FieldCount; n++)
                        {

                            if (((selectReader[n].ToString().ToUpper()) == StringTable.Decode(6782)))
                            {
                                deletedReinforcement.Add(StringTable.Decode(55272));
                            }
                            else if (((selectReader[n].ToString().ToUpper()) == StringTable.Decode(55284)))
                            {
                                deletedReinforcement.Add(StringTable.Decode(55282));
                            }
                            else
                            {
                                deletedReinforcement.Add(selectReader[n]);
                            }

                        }


                        // Deleted reinforcement ids go to DeletedRebarIds without duplicates.
                        if (!PartIdRegistry.DeletedRebarIds.Contains(selectInt))
                        {
                            PartIdRegistry.DeletedRebarIds.Add(selectInt);
                        }

                        deletedReinforcements.Add(deletedReinforcement);
                    }
                    selectReader.Close();


                }

            }
            catch (Exception e2)
            {
                // An error in any read shows the exception and skips the remaining reads. The
                // method then still closes the connection and returns true, so rows and ids
                // gathered before the error stay in the lists.
                MessageBox.Show(e2.ToString());
            }


            dbConnection.Close();

            return true;
        }
    }
}
