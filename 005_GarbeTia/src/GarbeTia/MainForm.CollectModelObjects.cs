/*
 * Sorts model objects from the open structural model into the form's typed collections, writes
 * rebar groups and meshes to a SQLite database inside a caller-supplied transaction, and exports
 * revision data from that database to a UTF-8 text report. Every collecting loop follows the same
 * pattern: block on pauseEvent, stop once cancelRequested is set, refresh the time estimate and
 * progress bar every step items, and show counter and total in the progress label. The Collect
 * methods share one counter passed by ref, so calling them in sequence gives one continuous
 * progress count across all object kinds. CollectRebarGroups and ConvertSingleRebars append one
 * convertedFlags entry for each group they add, which keeps that list index-aligned with
 * rebarGroups for ProcessRebarsAndMeshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using ModelObject = Tekla.Structures.Model.ModelObject;
using Point = Tekla.Structures.Geometry3d.Point;
using Tekla.Structures.Dialog;
using Tekla.Structures.Geometry3d;
using Part = Tekla.Structures.Model.Part;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Writes every rebar group, then every rebar mesh, to the database. Returns 1 when both
        /// lists finish and 0 on cancel. The offset argument shifts the local index so progress
        /// carries on from earlier stages. For example, with offset 200 and step 50, groupIndex 0
        /// gives 200 % 50 == 0, so the estimate refreshes at the first group. On cancel the
        /// caller's transaction is rolled back and originalPlane is restored, so the caller must
        /// pass the plane that was current before its work-plane change.
        /// </summary>
        private int ProcessRebarsAndMeshes(List<RebarMesh> meshes, List<RebarGroup> groups, SQLiteTransaction transaction, int total, long startTime, int step, int revisionId, TransformationPlane originalPlane, int offset)
        {
            int groupIndex = 0;
            while (groupIndex < groups.Count)
            {
                // Blocks while pauseEvent is reset, so the UI can hold the loop between records.
                // Cancellation is checked only after the wait ends.
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    // Rollback errors are swallowed so the work plane is still restored and 0 is
                    // still returned.
                    try { transaction.Rollback(); } catch { }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(originalPlane);
                    return 0;
                }
                // The estimate and bar refresh only on multiples of step, which limits
                // cross-thread UI calls. A step of zero makes the modulo throw
                // DivideByZeroException.
                if ((groupIndex + offset) % step == 0)
                {
                    UpdateTimeEstimate(total, startTime, groupIndex + offset);
                    UpdateProgressBar(groupIndex + offset);
                }
                // The label text, unlike the bar, is updated for every record.
                SetControlText(progressLabel, (groupIndex + offset).ToString() + StringTable.Decode(4879) + total.ToString());
                RebarGroup group = groups[groupIndex];
                // convertedFlags is read at groupIndex, so it must have at least groups.Count
                // entries in the same order as the groups passed in. A shorter list throws
                // ArgumentOutOfRangeException.
                WriteRebarGroupRecord(group, revisionId, convertedFlags[groupIndex]);
                groupIndex++;
            }
            int meshIndex = 0;
            while (meshIndex < meshes.Count)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try { transaction.Rollback(); } catch { }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(originalPlane);
                    return 0;
                }
                if ((meshIndex + offset) % step == 0)
                {
                    UpdateTimeEstimate(total, startTime, meshIndex + offset);
                    UpdateProgressBar(meshIndex + offset);
                }
                SetControlText(progressLabel, (meshIndex + offset).ToString() + StringTable.Decode(4879) + total.ToString());
                RebarMesh mesh = meshes[meshIndex];
                WriteRebarMeshRecord(mesh, revisionId); //Insert the ModelObject data into the database
                meshIndex++;
            }
            return 1;
        }
        /// <summary>
        /// Adds each item to beams after passing it to ConfirmNumberingUpdate, and advances the
        /// shared counter by one per item. numberingChecked is forwarded by ref, so any change
        /// ConfirmNumberingUpdate makes to it persists for the caller and for later Collect calls.
        /// The method returns 1 even after a cancel break, so callers must test cancelRequested
        /// themselves.
        /// </summary>
        private int CollectBeams(List<ModelObject> objects, int step, ref int counter, int total, long startTime, ref bool numberingChecked)
        { foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { ConfirmNumberingUpdate(current, ref numberingChecked); try { Beam beam = current as Beam; beams.Add(beam); } catch { } } counter++; } return 1; }
        /// <summary>
        /// Fills boltArrays, boltCircles and boltXYLists from their three input lists in that
        /// order, advancing one shared counter. A cancel breaks only the current loop. Each later
        /// loop stops on its first pass, however, because it re-checks cancelRequested right after
        /// pauseEvent.WaitOne.
        /// </summary>
        private int CollectBoltObjects(List<ModelObject> boltArrayObjects, List<ModelObject> boltCircleObjects, List<ModelObject> boltXYListObjects, int step, ref int counter, int total, long startTime)
        {
            foreach (ModelObject item in boltArrayObjects)
            {
                pauseEvent.WaitOne();
                if (cancelRequested) break;
                // Uses the same step rule as the other loops, so progress refreshes whenever the
                // running counter is a multiple of step, whichever bolt list supplied the item.
                if (counter % step == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); }
                SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString());
                ModelObject current = null;
                try { current = item; } catch { }
                if (current != null)
                {
                    try
                    {
                        BoltArray boltArray = current as BoltArray;
                        boltArrays.Add(boltArray);
                    }
                    catch { }
                }
                counter++;
            }

            // The counter continues from the array loop. For example, if counter entered at 0 and
            // there were 30 bolt arrays, the first bolt circle is reported as 30.
            foreach (ModelObject item in boltCircleObjects)
            {
                pauseEvent.WaitOne();
                if (cancelRequested) break;
                if (counter % step == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); }
                SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString());
                ModelObject current = null;
                try { current = item; } catch { }
                if (current != null)
                {
                    try
                    {
                        BoltCircle boltCircle = current as BoltCircle;
                        boltCircles.Add(boltCircle);
                    }
                    catch { }
                }
                counter++;
            }

            // The XY-list loop continues the count after the arrays and circles, so with 30 arrays
            // and 10 circles (counter entering at 0) the first XY list is reported as 40.
            foreach (ModelObject item in boltXYListObjects)
            {
                pauseEvent.WaitOne();
                if (cancelRequested) break;
                if (counter % step == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); }
                SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString());
                ModelObject current = null;
                try { current = item; } catch { }
                if (current != null)
                {
                    try
                    {
                        BoltXYList boltXYList = current as BoltXYList;
                        boltXYLists.Add(boltXYList);
                    }
                    catch { }
                }
                counter++;
            }
            return 1;
        }
        /// <summary>
        /// Follows the same flow as CollectBeams, including the numbering confirmation, and adds
        /// each item to contourPlates.
        /// </summary>
        private int CollectContourPlates(List<ModelObject> objects, int step, ref int counter, int total, long startTime, ref bool numberingChecked)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { ConfirmNumberingUpdate(current, ref numberingChecked); try { ContourPlate plate = current as ContourPlate; contourPlates.Add(plate); } catch { } } counter++; } return 1;
        }
        /// <summary>
        /// Follows the same flow as CollectBeams, including the numbering confirmation, and adds
        /// each item to polyBeams.
        /// </summary>
        private int CollectPolyBeams(List<ModelObject> objects, int step, ref int counter, int total, long startTime, ref bool numberingChecked)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { ConfirmNumberingUpdate(current, ref numberingChecked); try { PolyBeam polyBeam = current as PolyBeam; polyBeams.Add(polyBeam); } catch { } } counter++; } return 1;
        }
        /// <summary>
        /// Adds each item to polygonWelds and advances the counter. Unlike the part collectors, it
        /// makes no ConfirmNumberingUpdate call, so numberingChecked is not touched.
        /// </summary>
        private int CollectPolygonWelds(List<ModelObject> objects, int step, ref int counter, int total, long startTime)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { try { PolygonWeld polygonWeld = current as PolygonWeld; polygonWelds.Add(polygonWeld); } catch { } } counter++; } return 1;
        }
        /// <summary>
        /// Adds each item to welds and advances the counter, with no numbering confirmation.
        /// </summary>
        private int CollectWelds(List<ModelObject> objects, int step, ref int counter, int total, long startTime)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { try { Weld weld = current as Weld; welds.Add(weld); } catch { } } counter++; } return 1;
        }
        /// <summary>
        /// Adds each item to rebarGroups and appends false to convertedFlags, marking it as a
        /// native group rather than one built from a single rebar.
        /// </summary>
        private int CollectRebarGroups(List<ModelObject> objects, int step, ref int counter, int total, long startTime)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { try { RebarGroup rebarGroup = current as RebarGroup; rebarGroups.Add(rebarGroup); convertedFlags.Add(false); } catch { } } counter++; } return 1;
        }
        /// <summary>
        /// Adds each item to rebarMeshes and advances the counter, with no flag list to keep
        /// aligned.
        /// </summary>
        private int CollectRebarMeshes(List<ModelObject> objects, int step, ref int counter, int total, long startTime)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { try { RebarMesh rebarMesh = current as RebarMesh; rebarMeshes.Add(rebarMesh); } catch { } } counter++; } return 1;
        }
        /// <summary>
        /// Builds a new RebarGroup from each SingleRebar by copying its properties. StartPoint and
        /// EndPoint come from the first and last points of the rebar's polygon. The group is then
        /// added with a true flag in convertedFlags. Both Add calls come last inside the try, so an
        /// item that throws earlier (for instance, an empty polygon at Points[0]) leaves
        /// rebarGroups and convertedFlags unchanged and still aligned. The counter advances either
        /// way.
        /// </summary>
        private int ConvertSingleRebars(List<ModelObject> objects, int step, ref int counter, int total, long startTime)
        {
            foreach (ModelObject item in objects) { pauseEvent.WaitOne(); if (cancelRequested) break; int remainder = counter % step; if (remainder == 0) { UpdateTimeEstimate(total, startTime, counter); UpdateProgressBar(counter); } SetControlText(progressLabel, counter.ToString() + StringTable.Decode(4879) + total.ToString()); ModelObject current = null; try { current = item; } catch { }if (current != null) { try { SingleRebar rebar = current as SingleRebar; RebarGroup rg = new RebarGroup(); rg.Class = rebar.Class; rg.EndHook = rebar.EndHook; rg.EndPointOffsetType = rebar.EndPointOffsetType; rg.EndPointOffsetValue = rebar.EndPointOffsetValue; rg.Father = rebar.Father; rg.FromPlaneOffset = rebar.FromPlaneOffset; rg.Grade = rebar.Grade; rg.Identifier = rebar.Identifier; rg.Name = rebar.Name; rg.NumberingSeries = rebar.NumberingSeries; rg.OnPlaneOffsets = rebar.OnPlaneOffsets; rg.Polygons.Add(rebar.Polygon.Points); rg.Polygons.Add(rebar.Polygon.Points); rg.StartPoint = rebar.Polygon.Points[0] as Point; rg.EndPoint = rebar.Polygon.Points[rebar.Polygon.Points.Count - 1] as Point; rg.RadiusValues = rebar.RadiusValues; rg.Size = rebar.Size; rg.StartHook = rebar.StartHook; rg.StartPointOffsetType = rebar.StartPointOffsetType; rg.StartPointOffsetValue = rebar.StartPointOffsetValue; rebarGroups.Add(rg); convertedFlags.Add(true); } catch { } } counter++; } return 1;
        }

        /// <summary>
        /// Runs a query built by joining the column text, partName, dates[dateIndex] and partValue
        /// into the command text. It appends every field of every result row as a string, in row
        /// order. For example, two rows of three columns yield six values. dbConnection must
        /// already be open, and the shared fieldCount field is overwritten.
        /// </summary>
        private void QueryPartValues(ref List<string> values, string columns, int partValue, List<int> dates, string partName, int dateIndex)
        {
            SQLiteCommand command = new SQLiteCommand();
            command.Connection = dbConnection;
            command.CommandText = StringTable.Decode(39293) + columns + StringTable.Decode(39173) + partName + StringTable.Decode(39209) + dates[dateIndex] + StringTable.Decode(39365) + partValue;
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                fieldCount = reader.FieldCount;
                for (int index = 0; index < fieldCount; index++)
                {
                    values.Add(reader[index].ToString());
                }
            }
            reader.Close();
        }
        /// <summary>
        /// Produces the revision report. It opens the connection, writes title and model header
        /// lines, then writes each reportData row with its part groups, followed by the part
        /// section, the group section and, if requested, the deleted parts. Afterwards it closes
        /// the connection and the file, can open the file, and shows the progress bar as complete.
        /// The connection must be closed on entry, because Open is called here.
        /// </summary>
        private void ExportReport(String filePath, String reportTitle, List<string> attributeNames, ReportData reportData)
        {
            dbConnection.Open();
            List<string> headerColumns = new List<string>();//The report's header columns
            PartHeader partHeader = new PartHeader(ref headerColumns);
            RevisionReportParser parser = new RevisionReportParser(this);
            parser.ParsePartHeader(ref partHeader, ref headerColumns, attributeNames);
            reportSections = new ArrayList();
            StreamWriter writer = new StreamWriter(new FileStream(filePath, FileMode.Create, FileAccess.Write), Encoding.UTF8);
            writer.WriteLine();
            // The right-hand selection indexes the revision whose values are queried, and both
            // indices later index the date list from GetDateListFromDatabase.
            int rightIndex = GetListBoxSelectedIndex(rightListBox);
            int leftIndex = GetListBoxSelectedIndex(leftListBox);
            SetControlText(statusLabel2, csLocalization.GetText(StringTable.Decode(19402)));
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19135)) + StringTable.Decode(19287) + csLocalization.GetText(StringTable.Decode(19295)) + StringTable.Decode(5256) + DateTime.Now.Date.ToString(StringTable.Decode(19297)));
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19316)) + StringTable.Decode(19327) + model.GetInfo().ModelName.Split('.')[0] + StringTable.Decode(19323) + csLocalization.GetText(StringTable.Decode(19201)) + StringTable.Decode(5256) + DateTime.Now.ToString(StringTable.Decode(19211)));
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19228)) + StringTable.Decode(19246));
            writer.WriteLine();
            writer.WriteLine();
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19241)));
            // Each selected item is split on spaces and its first two tokens are written. An item
            // without a space throws IndexOutOfRangeException here, outside the try block.
            string[] rightParts = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
            string[] leftParts = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19418)) + StringTable.Decode(19327) + rightParts[0].ToString() + StringTable.Decode(5256) + rightParts[1].ToString() + StringTable.Decode(5256));
            writer.WriteLine(csLocalization.GetText(StringTable.Decode(19432)) + StringTable.Decode(19327) + leftParts[0].ToString() + StringTable.Decode(5256) + leftParts[1].ToString() + StringTable.Decode(5256));
            writer.WriteLine();
            writer.WriteLine();
            List<int> date = new List<int>();
            GetDateListFromDatabase(ref date);
            String output = string.Empty;
            // SetPartHeader fills output with the column text that QueryPartValues places in each
            // row query.
            SetPartHeader(ref output, headerColumns, partHeader);
            writer.WriteLine();
            String csvStr = GetSummaryText(reportData);
            int header = WriteColumnHeaders(ref writer, headerColumns, partHeader, csvStr);
            SetStatus(statusLabel2, StringTable.Decode(39382));
            // Failures while writing rows show a message box and stop the row loop. Rows already
            // written stay in the file, and the later sections are still written.
            try
            {
                for (int i = 0; i < reportData.RowNames.Count; i++)
                {
                    String selectText = reportData.RowNames[i];
                    List<int> partDate = reportData.DetailGroups[i];
                    // The first entry of the detail group is used as the part value in the row
                    // query.
                    int partCount = partDate[0];
                    int repeatTime = CountUnusedIndices(partDate, reportData, i);
                    List<string> temp = new List<string>();
                    QueryPartValues(ref temp, output, partCount, date, selectText, rightIndex);
                    WriteReportRow(ref writer, temp, headerColumns, partHeader, partDate, parser, repeatTime);
                    // The copy is passed by ref, so anything WritePartGroups does to it leaves
                    // partDate and reportData.DetailGroups[i] unchanged.
                    List<int> partDateSorted = new List<int>();
                    partDateSorted.AddRange(partDate);
                    WritePartGroups(ref writer, headerColumns, partHeader, partDate, reportData, output, i, date, ref partDateSorted, selectText, parser);
                    // reportData is passed by ref to both writers, so changes they make to it are
                    // seen by later iterations of this loop.
                    if (reportData.SubNames.Contains(selectText))
                        WriteAndRemoveParts(ref writer, headerColumns, partHeader, parser, ref reportData, selectText);
                    if (reportData.MainNames.Contains(selectText))
                        WriteAndRemoveGroup(ref writer, headerColumns, partHeader, parser, ref reportData, selectText);
                    writer.WriteLine();
                }
            }
            catch
            {
                MessageBox.Show(StringTable.Decode(39378));
            }
            // excludedMarks is reset before the part section, so the list starts empty there.
            excludedMarks = new List<string>();
            SetStatus(statusLabel2, StringTable.Decode(39420));
            WritePartSection(ref writer, headerColumns, partHeader, parser, reportData, date, header);
            SetStatus(statusLabel2, StringTable.Decode(39416));
            WriteReportGroup(ref writer, headerColumns, partHeader, parser, reportData, date);
            if (exportCheckBox.Checked)
            {
                // The deleted-parts query is built from the dates at the two selected indices,
                // right first, then left.
                string deletedPartsQuery = StringTable.Decode(18756) + date[rightIndex].ToString() + StringTable.Decode(14836) + date[leftIndex].ToString() + StringTable.Decode(14761);
                LoadDeletedParts(deletedPartsQuery, outputPathTextBox2.Text);
            }
            // A failed close is ignored so the writer is still flushed and closed.
            try { dbConnection.Close(); } catch { }
            writer.Close();
            // Process.Start with a file path opens the report in the application associated with
            // its extension.
            if (GetCheckedSafe(openReportCheckBox))
                Process.Start(filePath);

            // When called off the UI thread, InitProgressBar is marshalled to the UI thread and
            // the method returns without calling DoEvents. On the UI thread the bar is set
            // directly to a full continuous bar (maximum 1, value 1).
            if (saveSessionProgressBar.InvokeRequired)
            {
                Invoke((MethodInvoker)(() => InitProgressBar()));
                return;
            }
            else
            {
                saveSessionProgressBar.MarqueeAnimationSpeed = 0;
                saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                saveSessionProgressBar.Minimum = 0;
                saveSessionProgressBar.Maximum = 1;
                saveSessionProgressBar.Value = 1;
            }
            Application.DoEvents();
        }
        /// <summary>
        /// For each part id, runs a query that uses the id twice along with the dates at the two
        /// selected indices, and parses every returned field as an int into foundIds. Each found id
        /// is then removed from partIds. A non-numeric field throws FormatException. List.Remove
        /// deletes only the first match, so an id listed twice in partIds keeps one copy. Ids
        /// already in foundIds before the call are removed as well.
        /// </summary>
        private void LoadIdsFromDatabase(ref List<int> foundIds, ref List<int> partIds, List<int> dates)
        {
            int leftIndex = GetListBoxSelectedIndex(leftListBox);
            int rightIndex = GetListBoxSelectedIndex(rightListBox);
            int index;
            // partIds is only read inside this loop, and the removals wait until it ends, so they
            // cannot shift the indices the loop uses.
            for (index = 0; index < partIds.Count; index++)
            {
                int partId = partIds[index];
                using (SQLiteCommand command = new SQLiteCommand())
                {
                command.Connection = dbConnection;
                command.CommandText = StringTable.Decode(39300) + partId + StringTable.Decode(8958) + partId + StringTable.Decode(8841) + dates[rightIndex] + StringTable.Decode(1732) + dates[leftIndex] + StringTable.Decode(39352);
                using (SQLiteDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    fieldCount = reader.FieldCount;
                    for (int j = 0; j < fieldCount; j++)
                    {
                        foundIds.Add(int.Parse(reader[j].ToString()));
                    }
                }
                }
            }
            foreach (int foundId in foundIds)
            {
                partIds.Remove(foundId);
            }
        }
    }
}
