/*
 * Saves one report session to an SQLite database: it opens the connection, begins a transaction,
 * inserts a session row and runs several write helpers, then switches the model to the global work
 * plane and writes one row per beam, poly beam, contour plate, bolt group, weld, polygon weld,
 * rebar or mesh, and assembly, in that fixed order. Each row writer gets an offset equal to the
 * number of items written before it, so index plus offset is one running counter that drives a
 * single progress bar and time estimate across every category. The loops wait on pauseEvent before
 * each item and check cancelRequested; the part, bolt and weld loops shown here roll back the
 * transaction and restore the saved work plane themselves when they see the flag. On success
 * SaveReportSession commits, closes the connection and restores the work plane. All SQL text is
 * built with string.Format, so numbers go through FormatSqlNumber and text goes through
 * EscapeSqlText before being placed in the statement.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using System.Drawing;

using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using TSM = Tekla.Structures.Model;
using TSG = Tekla.Structures.Geometry3d;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog;

using System.Security.Cryptography;
using System.Data.SQLite;

using pelnovel;
using TSAssembly = Tekla.Structures.Model.Assembly;
using TSPart = Tekla.Structures.Model.Part;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Turns a double into an SQL numeric literal that does not depend on the current culture's
        /// decimal separator.
        /// </summary>
        private static string FormatSqlNumber(double value)
        {
            // Rounds to six decimals and formats with the current culture, then swaps a comma for
            // a dot. Example: 1.23456789 rounds to 1.234568; a culture that uses a comma formats
            // it as "1,234568", which becomes "1.234568".
            return Math.Round(value, 6).ToString().Replace(',', '.');
        }

        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each single quote, so "it's"
        /// becomes "it''s". A null input gives back null, which string.Format writes as an empty
        /// string.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one row for a part: its identifiers, report properties, profile, material and
        /// phase, plus the geometry sums, solid values, centroid, start and end points and bounding
        /// box that the calling loop has already computed. Any failure, including a failed insert,
        /// is shown in a message box and the caller moves on to the next part.
        /// </summary>
        private void WritePartRecord(TSPart part, int sessionId, double sumX, double sumY, double sumZ, int pointCount, double solidValueX, double solidValueY, double solidValueZ, int solidCount, double centroidX, double centroidY, double centroidZ, double startX, double startY, double startZ, double endX, double endY, double endZ, double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            new RevisionReportParser(this);
            // These two strings collect extra column names and their matching values; they stay
            // empty unless report properties are appended below, and then the insert holds only
            // the fixed columns.
            string extraColumns = string.Empty;
            string extraValues = string.Empty;
            // BuildReportLines runs before selectedNames is checked, so whatever it leaves in
            // place is read by the check below.
            BuildReportLines(true);
            if (selectedNames.Count > 0)
            {
                // Appends one column name and one value per selected property to the two ref
                // strings, and they are spliced into the column list and the value list of the
                // insert below.
                AppendReportProperties(part, selectedNames, StringTable.Decode(1152), ref extraColumns, ref extraValues);
            }

            try
            {
                // The part's assembly is read here, inside the try, so a part with no assembly
                // ends up in the catch below instead of stopping the whole save.
                int assemblyId = part.GetAssembly().Identifier.ID;
                string partReportText = string.Empty;
                // Each report property read starts from a default of empty text or 0.0, and that
                // default is what gets written unless the call fills the variable in.
                part.GetReportProperty(StringTable.Decode(25577), ref partReportText);
                string assemblyReportText = string.Empty;
                part.GetReportProperty(StringTable.Decode(25586), ref assemblyReportText);
                TSM.Phase phase;
                part.GetPhase(out phase);
                double reportValueA = 0.0;
                part.GetReportProperty(StringTable.Decode(27062), ref reportValueA);
                double reportValueB = 0.0;
                part.GetReportProperty(StringTable.Decode(25479), ref reportValueB);
                double reportValueC = 0.0;
                part.GetReportProperty(StringTable.Decode(25486), ref reportValueC);
                double reportValueD = 0.0;
                part.GetReportProperty(StringTable.Decode(25489), ref reportValueD);

                // The statement is assembled as a fixed prefix, the extra column names, a fixed
                // middle part, then the formatted value list. The order of the arguments in the
                // array must match the placeholders in the format template, and extraValues comes
                // last so that it lines up with the extra columns.
                string sql = StringTable.Decode(25498) + extraColumns + StringTable.Decode(29521);
                sql += string.Format(StringTable.Decode(25862), new object[]
                {
                    part.Identifier.ID,
                    EscapeSqlText(partReportText),
                    EscapeSqlText(assemblyReportText),
                    phase.PhaseNumber,
                    EscapeSqlText(part.Profile.ProfileString),
                    EscapeSqlText(part.Material.MaterialString),
                    FormatSqlNumber(reportValueA),
                    FormatSqlNumber(reportValueB),
                    FormatSqlNumber(reportValueC),
                    FormatSqlNumber(reportValueD),
                    EscapeSqlText(part.Name),
                    EscapeSqlText(part.Finish),
                    EscapeSqlText(part.Class),
                    sessionId,
                    FormatSqlNumber(sumX),
                    FormatSqlNumber(sumY),
                    FormatSqlNumber(sumZ),
                    pointCount,
                    FormatSqlNumber(solidValueX),
                    FormatSqlNumber(solidValueY),
                    FormatSqlNumber(solidValueZ),
                    solidCount,
                    FormatSqlNumber(centroidX),
                    FormatSqlNumber(centroidY),
                    FormatSqlNumber(centroidZ),
                    assemblyId,
                    FormatSqlNumber(startX),
                    FormatSqlNumber(startY),
                    FormatSqlNumber(startZ),
                    FormatSqlNumber(endX),
                    FormatSqlNumber(endY),
                    FormatSqlNumber(endZ),
                    FormatSqlNumber(minX),
                    FormatSqlNumber(minY),
                    FormatSqlNumber(minZ),
                    FormatSqlNumber(maxX),
                    FormatSqlNumber(maxY),
                    FormatSqlNumber(maxZ),
                    extraValues
                });
                // ExecuteSql runs the statement after BeginTransaction in SaveReportSession, and
                // it is only kept once that transaction is committed.
                ExecuteSql(sql);
            }

            catch (System.Exception ex)
            {
                // The full exception text, stack trace included, goes into a message box; nothing
                // is rethrown, so one bad part does not stop the loop that called this method.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Shows an estimate of the remaining time in partsStatusLabel by scaling the elapsed time
        /// by the share of items that are still left.
        /// </summary>
        private void UpdateTimeEstimate(int total, long startTicks, int current)
        {
            // With nothing processed yet there is no rate to scale by and total / current would
            // divide by zero, so a fixed message is shown instead.
            if (current == 0)
            {
                SetControlText(partsStatusLabel, csLocalization.GetText(StringTable.Decode(26172)) + StringTable.Decode(7748) + csLocalization.GetText(StringTable.Decode(26313)));
                return;
            }

            DateTime now = DateTime.Now;
            // Ticks are 100-nanosecond units, 10,000,000 per second; paused time is taken off so
            // that pauses do not count as work. The division is done on long values, so the result
            // is whole seconds.
            double elapsedSeconds = (now.Ticks - startTicks - pausedTicks) / 10000000L;
            double ratio = (double)total / current;
            // Worked example: total 1000, current 250 and 30 s elapsed give a ratio of 4 and a
            // remaining time of 30 × (4 − 1) = 90 s, which is shown as 1 minute and 30 seconds.
            double remainingSeconds = elapsedSeconds * (ratio - 1.0);
            int minutes = (int)remainingSeconds / 60;
            int seconds = (int)remainingSeconds % 60;
            string text = string.Empty;

            // Under one minute, a fixed localized message replaces the minutes-and-seconds text.
            if (remainingSeconds < 60.0)
            {
                text = csLocalization.GetText(StringTable.Decode(26172)) + StringTable.Decode(7748) + csLocalization.GetText(StringTable.Decode(26330));
            }
            else
            {
                // Localized words and numbers are joined with a separator taken from the string
                // table between each piece.
                text = string.Concat(new object[]
                {
                    csLocalization.GetText(StringTable.Decode(26172)),
                    StringTable.Decode(7748),
                    minutes,
                    StringTable.Decode(7748),
                    csLocalization.GetText(StringTable.Decode(26336)),
                    StringTable.Decode(7748),
                    seconds,
                    StringTable.Decode(7748),
                    csLocalization.GetText(StringTable.Decode(26351))
                });
            }

            SetControlText(partsStatusLabel, text);
        }

        /// <summary>
        /// Inserts one row per assembly, continuing the shared progress counter from current. It
        /// reads the main part's start and end points, the assembly's numbering and parent, and its
        /// report properties. It returns 1 whether the loop ends normally or on cancel, so the
        /// caller checks cancelRequested itself afterwards.
        /// </summary>
        private int ProcessAssemblies(List<TSM.ModelObject> assemblies, int progressStep, int current, int sessionId, int total, long startTicks)
        {
            foreach (TSM.ModelObject modelObject in assemblies)
            {
                // Blocks here while the save is paused, so a pause takes effect between assemblies
                // and never halfway through one.
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    // On cancel the loop only stops; rolling back the transaction and restoring
                    // the work plane are left to SaveReportSession.
                    break;
                }

                // Progress is refreshed only when the running counter is a multiple of
                // progressStep, which limits how often the UI is updated; the count label is still
                // updated for every item.
                if (current % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, current);
                    UpdateProgressBar(current);
                }
                SetControlText(progressLabel, current.ToString() + StringTable.Decode(4879) + total.ToString());

                // A null entry writes no row but still moves the counter forward, so the progress
                // stays in step with total.
                if (modelObject != null)
                {
                    try
                    {
                        // The as cast gives null for an object that is not an assembly; the member
                        // access that follows then throws, and the empty catch below skips that
                        // entry without a message.
                        TSAssembly assembly = modelObject as TSAssembly;
                        int assemblyId = assembly.Identifier.ID;
                        TSPart mainPart = assembly.GetMainPart() as TSPart;
                        double startX = 0.0;
                        double startY = 0.0;
                        double startZ = 0.0;
                        double endX = 0.0;
                        double endY = 0.0;
                        double endZ = 0.0;
                        string material = mainPart.Material.MaterialString;
                        double mainPartValue = 0.0;
                        mainPart.GetReportProperty(StringTable.Decode(27062), ref mainPartValue);

                        // The main part's type is told apart by comparing its ToString() text with
                        // entries from the string table. The Beam, PolyBeam and ContourPlate
                        // branches fill the start and end points; for any other type they stay at
                        // the origin.
                        if (mainPart.ToString() == StringTable.Decode(6380))
                        {
                            TSM.Beam beam = mainPart as TSM.Beam;
                            startX = beam.StartPoint.X;
                            startY = beam.StartPoint.Y;
                            startZ = beam.StartPoint.Z;
                            endX = beam.EndPoint.X;
                            endY = beam.EndPoint.Y;
                            endZ = beam.EndPoint.Z;
                        }
                        else if (mainPart.ToString() == StringTable.Decode(6176))
                        {
                            TSM.PolyBeam polyBeam = mainPart as TSM.PolyBeam;
                            // Only the first two contour points are read: point 0 becomes the
                            // start and point 1 becomes the end. A poly beam with fewer than two
                            // points throws, and that assembly is skipped.
                            for (int index = 0; index < 2; index++)
                            {
                                TSM.ContourPoint point = (TSM.ContourPoint)polyBeam.Contour.ContourPoints[index];
                                if (index == 0)
                                {
                                    startX = point.X;
                                    startY = point.Y;
                                    startZ = point.Z;
                                }
                                if (index == 1)
                                {
                                    endX = point.X;
                                    endY = point.Y;
                                    endZ = point.Z;
                                }
                            }
                        }
                        else if (mainPart.ToString() == StringTable.Decode(6336))
                        {
                            TSM.ContourPlate contourPlate = mainPart as TSM.ContourPlate;
                            double maxDistance = 0.0;
                            // For a plate, point 0 is the start, and the end is the point farthest
                            // from it among the first two. Point 0 is at distance zero, which is
                            // not greater than the starting maximum of 0, so it is never picked.
                            // Example: (0,0,0) and (500,0,0) give an end of (500,0,0) and a
                            // maximum of 500. If both points coincide, the end stays at the
                            // origin.
                            for (int index = 0; index < 2; index++)
                            {
                                TSM.ContourPoint point = (TSM.ContourPoint)contourPlate.Contour.ContourPoints[index];
                                if (index == 0)
                                {
                                    startX = point.X;
                                    startY = point.Y;
                                    startZ = point.Z;
                                }

                                // The start point used for the distance is the one set from point
                                // 0 on the first pass.
                                double distance = TSG.Distance.PointToPoint(new TSG.Point(startX, startY, startZ), point);
                                if (Compare.GT(distance, maxDistance))
                                {
                                    endX = point.X;
                                    endY = point.Y;
                                    endZ = point.Z;
                                    maxDistance = distance;
                                }
                            }
                        }

                        string assemblyName = assembly.Name;
                        string prefix = assembly.AssemblyNumber.Prefix;
                        int startNumber = assembly.AssemblyNumber.StartNumber;
                        int parentId = 0;
                        string assemblyReportText = string.Empty;
                        double reportValueA = 0.0;
                        double reportValueB = 0.0;
                        assembly.GetReportProperty(StringTable.Decode(25586), ref assemblyReportText);
                        assembly.GetReportProperty(StringTable.Decode(25479), ref reportValueA);
                        assembly.GetReportProperty(StringTable.Decode(26358), ref reportValueB);

                        // The parent id is set to -1 when the assembly has no enclosing assembly;
                        // otherwise it is that assembly's identifier.
                        if (assembly.GetAssembly() == null)
                        {
                            parentId = -1;
                        }
                        else
                        {
                            parentId = assembly.GetAssembly().Identifier.ID;
                        }

                        new RevisionReportParser(this);
                        string extraColumns = string.Empty;
                        string extraValues = string.Empty;
                        BuildSecondaryReportLines(true);
                        if (selectedNames.Count > 0)
                        {
                            AppendReportProperties(assembly, selectedNames, StringTable.Decode(1266), ref extraColumns, ref extraValues);
                        }

                        // A probe query is run on the shared connection and its reader is closed
                        // at once. Only if it throws are the four statements in the catch run,
                        // before this assembly's insert. The probe runs again for every assembly.
                        SQLiteCommand command = new SQLiteCommand();
                        command.Connection = dbConnection;
                        command.CommandText = StringTable.Decode(26365);
                        try
                        {
                            command.ExecuteReader().Close();
                        }
                        catch
                        {
                            ExecuteSql(StringTable.Decode(26270));
                            ExecuteSql(StringTable.Decode(26443));
                            ExecuteSql(StringTable.Decode(26368));
                            ExecuteSql(StringTable.Decode(26567));
                        }

                        // Built the same way as the part insert: a prefix, the extra columns, a
                        // fixed middle part, then values whose order must match the template's
                        // placeholders, with extraValues last.
                        string sql = StringTable.Decode(26620) + extraColumns + StringTable.Decode(29521);
                        sql += string.Format(StringTable.Decode(38973), new object[]
                        {
                            assemblyId,
                            parentId,
                            EscapeSqlText(assemblyName),
                            EscapeSqlText(prefix),
                            startNumber,
                            sessionId,
                            EscapeSqlText(assemblyReportText),
                            FormatSqlNumber(startX),
                            FormatSqlNumber(startY),
                            FormatSqlNumber(startZ),
                            FormatSqlNumber(endX),
                            FormatSqlNumber(endY),
                            FormatSqlNumber(endZ),
                            FormatSqlNumber(mainPartValue),
                            FormatSqlNumber(reportValueA),
                            EscapeSqlText(material),
                            FormatSqlNumber(reportValueB),
                            extraValues
                        });
                        ExecuteSql(sql);
                    }
                    catch (System.Exception)
                    {
                    }
                }

                // The counter moves forward for every entry, whether its row was written, skipped
                // as null or dropped by an exception.
                current++;
            }

            // The count label is set to total out of total when the loop ends, even after a
            // cancel.
            SetControlText(progressLabel, total.ToString() + StringTable.Decode(4879) + total.ToString());
            return 1;
        }

        /// <summary>
        /// Runs the whole session save and returns 1 on success or 0 when cancelled. A 0 can come
        /// from any row writer's cancel check, and each one returns at once without running the
        /// remaining categories.
        /// </summary>
        private int SaveReportSession(string sessionName, int sessionId, List<TSM.ModelObject> assemblies)
        {
            // Waits for pauseEvent before opening anything, so a save that starts while paused
            // holds off until it is resumed.
            pauseEvent.WaitOne();
            CreateConnection();
            dbConnection.Open();
            // The transaction is kept in the saveTransaction field and handed to every row writer,
            // so any one of them can roll the whole session back.
            saveTransaction = dbConnection.BeginTransaction();

            string sql = StringTable.Decode(39233);
            // The session name is escaped because it is placed inside a quoted SQL literal by the
            // format template.
            sql += string.Format(StringTable.Decode(39276), EscapeSqlText(sessionName));
            ExecuteSql(sql);

            // These six helpers run after the session row is inserted and before any model
            // geometry is read, inside the open transaction.
            WriteDetails();
            WriteTrailer();
            WriteSummary();
            WriteBanner();
            WriteClosing();
            WriteTotals();

            // The current work plane is saved and the global plane is set, so that every
            // coordinate read below is in global model coordinates. The saved plane must be
            // restored on every exit path that leaves the transaction finished.
            TSM.TransformationPlane currentPlane = model.GetWorkPlaneHandler().GetCurrentTransformationPlane();
            model.GetWorkPlaneHandler().SetCurrentTransformationPlane(new TSM.TransformationPlane());

            int assemblyCount = assemblies.Count;
            // Total counts every collected item in all categories, assemblies included, and it is
            // the progress bar's maximum and the denominator of the time estimate.
            int total = beams.Count + contourPlates.Count + polyBeams.Count + boltCircles.Count + boltArrays.Count + boltXYLists.Count + assemblyCount + welds.Count + polygonWelds.Count + rebarGroups.Count + rebarMeshes.Count;
            // Aims for about 100 progress updates. Example: a total of 250 gives a step of 2; a
            // total of 40 gives 0, which is raised to 1 so the modulo checks in the writers never
            // divide by zero.
            int progressStep = total / 100;
            if (progressStep == 0)
            {
                progressStep = 1;
            }

            SetProgressBarMaximum(saveSessionProgressBar, total);
            SetProgressBarMinimum(saveSessionProgressBar, 0);

            int beamCount = beams.Count;
            int polyBeamCount = polyBeams.Count;
            int contourPlateCount = contourPlates.Count;
            // startTicks is the start point of the time estimate; UpdateTimeEstimate takes
            // pausedTicks off the time elapsed since this moment.
            long startTicks = DateTime.Now.Ticks;

            // Beams go first, so they get no offset. Each later writer is passed the number of
            // items already written in earlier categories, so its index plus offset carries on the
            // same count.
            WriteBeamRows(beamCount, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane);
            pauseEvent.WaitOne();
            // After each category the method waits while paused and returns 0 if cancelled; a
            // writer that met the flag inside its own loop has already rolled back and restored
            // the work plane.
            if (cancelRequested)
            {
                return 0;
            }

            WritePolyBeamRows(polyBeamCount, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            WriteContourPlateRows(contourPlates, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            WriteBoltCircleRows(boltCircles, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount + contourPlateCount);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            WriteBoltArrayRows(boltArrays, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount + contourPlateCount + boltCircles.Count);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            WriteBoltXYListRows(boltArrays, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount + contourPlateCount + boltCircles.Count + boltArrays.Count);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            WriteWeldRows(welds, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount + contourPlateCount + boltCircles.Count + boltArrays.Count + boltXYLists.Count);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            WritePolygonWeldRows(polygonWelds, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount + contourPlateCount + boltCircles.Count + boltArrays.Count + boltXYLists.Count + welds.Count);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            ProcessRebarsAndMeshes(rebarMeshes, rebarGroups, saveTransaction, total, startTicks, progressStep, sessionId, currentPlane, beamCount + polyBeamCount + contourPlateCount + boltCircles.Count + boltArrays.Count + boltXYLists.Count + welds.Count + polygonWelds.Count);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                return 0;
            }

            int assemblyOffset = beamCount + polyBeamCount + contourPlateCount + boltCircles.Count + boltArrays.Count + boltXYLists.Count + welds.Count + polygonWelds.Count;
            // The return value is not used; cancellation is checked directly below.
            ProcessAssemblies(assemblies, progressStep, assemblyOffset, sessionId, total, startTicks);
            pauseEvent.WaitOne();
            if (cancelRequested)
            {
                // The rollback is wrapped so that a failure there does not prevent the work plane
                // from being restored.
                try
                {
                    saveTransaction.Rollback();
                }
                catch
                {
                }
                model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                return 0;
            }

            // The bar is pushed to its maximum before committing, because the per-item updates
            // fire only on step boundaries and can stop short of total.
            UpdateProgressBar(total);
            progressLabel.Text = total.ToString() + StringTable.Decode(4879) + total.ToString();
            // Commit comes before closing the connection; the work plane is restored last, after
            // all writes.
            saveTransaction.Commit();
            dbConnection.Close();
            model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
            return 1;
        }

        /// <summary>
        /// Sets the progress bar value from any thread. The value has to stay between the bar's
        /// minimum of 0 and its maximum of total, or the ProgressBar setter throws.
        /// </summary>
        private void UpdateProgressBar(int value)
        {
            if (saveSessionProgressBar.InvokeRequired)
            {
                // From a worker thread the change is marshalled to the UI thread with Invoke,
                // which waits until the update is done.
                Invoke(new MethodInvoker(delegate { saveSessionProgressBar.Value = value; }));
                return;
            }

            saveSessionProgressBar.Value = value;
            // On the UI thread, DoEvents lets the form repaint and handle pending input, such as
            // pause or cancel clicks, during the long loop.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Writes one part row per beam, taking the first beamCount entries of the beams field.
        /// Beams come first in the shared counter, so the loop index is used directly for progress.
        /// </summary>
        private int WriteBeamRows(int beamCount, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane)
        {
            for (int index = 0; index < beamCount; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    // On cancel the transaction is rolled back, with any rollback error ignored,
                    // and the saved work plane is put back before 0 is returned to
                    // SaveReportSession.
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                // Every accumulator is reset for each beam, because the helpers below take them by
                // ref and add to them.
                double sumX = 0.0;
                double sumY = 0.0;
                double sumZ = 0.0;
                double solidValueX = 0.0;
                double solidValueY = 0.0;
                double solidValueZ = 0.0;
                double centroidX = 0.0;
                double centroidY = 0.0;
                double centroidZ = 0.0;
                int solidCount = 0;
                double startX = 0.0;
                double startY = 0.0;
                double startZ = 0.0;
                double endX = 0.0;
                double endY = 0.0;
                double endZ = 0.0;
                double minX = 0.0;
                double minY = 0.0;
                double minZ = 0.0;
                double maxX = 0.0;
                double maxY = 0.0;
                double maxZ = 0.0;

                if (index % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index);
                    UpdateProgressBar(index);
                }
                SetControlText(progressLabel, index.ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.Beam beam = beams[index];
                int pointCount = 0;
                TSG.Point centroid = new TSG.Point();
                // Fills the solid values, solid count and centroid by ref; only the centroid's
                // coordinates are copied out separately for the row.
                ComputeSolidCentroid(ref solidValueX, ref solidValueY, ref solidValueZ, ref solidCount, beam, ref centroid);
                centroidX = centroid.X;
                centroidY = centroid.Y;
                centroidZ = centroid.Z;
                // Fills the point sums and count, start and end points, and bounding box minimum
                // and maximum by ref, all read in the global plane set earlier.
                CollectBeamGeometry(beam, ref sumX, ref sumY, ref sumZ, ref pointCount, ref startX, ref startY, ref startZ, ref endX, ref endY, ref endZ, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                WritePartRecord(beam, sessionId, sumX, sumY, sumZ, pointCount, solidValueX, solidValueY, solidValueZ, solidCount, centroidX, centroidY, centroidZ, startX, startY, startZ, endX, endY, endZ, minX, minY, minZ, maxX, maxY, maxZ);
            }

            return 1;
        }

        /// <summary>
        /// Writes one record per bolt array through WriteBoltArrayRecord, using index + offset in
        /// the shared progress counter.
        /// </summary>
        private int WriteBoltArrayRows(List<TSM.BoltArray> items, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < items.Count; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                // Using index + offset keeps progress updates on the same step boundaries as the
                // earlier categories.
                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.BoltArray boltArray = items[index];
                WriteBoltArrayRecord(boltArray, sessionId);
            }

            return 1;
        }

        /// <summary>
        /// Writes one record per bolt circle through WriteBoltCircleRecord, continuing the shared
        /// counter from offset.
        /// </summary>
        private int WriteBoltCircleRows(List<TSM.BoltCircle> items, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < items.Count; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.BoltCircle boltCircle = items[index];
                WriteBoltCircleRecord(boltCircle, sessionId);
            }

            return 1;
        }

        /// <summary>
        /// Loops over the boltXYLists field and passes each entry to ReportBoltGroup, continuing
        /// the shared counter from offset.
        /// </summary>
        private int WriteBoltXYListRows(List<TSM.BoltArray> items, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < boltXYLists.Count; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.BoltXYList boltXYList = boltXYLists[index];
                ReportBoltGroup(boltXYList, sessionId);
            }

            return 1;
        }

        /// <summary>
        /// Writes one part row per contour plate, with the same per-item reset and geometry
        /// collection as the beam loop, and the counter starting at offset.
        /// </summary>
        private int WriteContourPlateRows(List<TSM.ContourPlate> items, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < items.Count; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                double sumX = 0.0;
                double sumY = 0.0;
                double sumZ = 0.0;
                double solidValueX = 0.0;
                double solidValueY = 0.0;
                double solidValueZ = 0.0;
                double centroidX = 0.0;
                double centroidY = 0.0;
                double centroidZ = 0.0;
                double startX = 0.0;
                double startY = 0.0;
                double startZ = 0.0;
                double endX = 0.0;
                double endY = 0.0;
                double endZ = 0.0;
                double minX = 0.0;
                double minY = 0.0;
                double minZ = 0.0;
                double maxX = 0.0;
                double maxY = 0.0;
                double maxZ = 0.0;
                int pointCount = 0;
                int solidCount = 0;

                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.ContourPlate contourPlate = items[index];
                TSG.Point centroid = new TSG.Point();
                ComputeSolidCentroid(ref solidValueX, ref solidValueY, ref solidValueZ, ref solidCount, contourPlate, ref centroid);
                centroidX = centroid.X;
                centroidY = centroid.Y;
                centroidZ = centroid.Z;
                // The plate's own geometry helper fills the same by-ref outputs that the beam
                // helper fills, so WritePartRecord takes the same argument list for both.
                CollectContourPlateGeometry(contourPlate, ref sumX, ref sumY, ref sumZ, ref pointCount, ref startX, ref startY, ref startZ, ref endX, ref endY, ref endZ, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                WritePartRecord(contourPlate, sessionId, sumX, sumY, sumZ, pointCount, solidValueX, solidValueY, solidValueZ, solidCount, centroidX, centroidY, centroidZ, startX, startY, startZ, endX, endY, endZ, minX, minY, minZ, maxX, maxY, maxZ);
            }

            return 1;
        }

        /// <summary>
        /// Writes one part row per poly beam, taking the first polyBeamCount entries of the
        /// polyBeams field, with progress continuing from offset.
        /// </summary>
        private int WritePolyBeamRows(int polyBeamCount, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < polyBeamCount; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                double sumX = 0.0;
                double sumY = 0.0;
                double sumZ = 0.0;
                double solidValueX = 0.0;
                double solidValueY = 0.0;
                double solidValueZ = 0.0;
                double centroidX = 0.0;
                double centroidY = 0.0;
                double centroidZ = 0.0;
                double startX = 0.0;
                double startY = 0.0;
                double startZ = 0.0;
                double endX = 0.0;
                double endY = 0.0;
                double endZ = 0.0;
                double minX = 0.0;
                double minY = 0.0;
                double minZ = 0.0;
                double maxX = 0.0;
                double maxY = 0.0;
                double maxZ = 0.0;
                int pointCount = 0;
                int solidCount = 0;

                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.PolyBeam polyBeam = polyBeams[index];
                TSG.Point centroid = new TSG.Point();
                ComputeSolidCentroid(ref solidValueX, ref solidValueY, ref solidValueZ, ref solidCount, polyBeam, ref centroid);
                centroidX = centroid.X;
                centroidY = centroid.Y;
                centroidZ = centroid.Z;
                // The poly beam's own helper fills the shared by-ref outputs before the row is
                // written.
                CollectPolyBeamGeometry(polyBeam, ref sumX, ref sumY, ref sumZ, ref pointCount, ref startX, ref startY, ref startZ, ref endX, ref endY, ref endZ, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                WritePartRecord(polyBeam, sessionId, sumX, sumY, sumZ, pointCount, solidValueX, solidValueY, solidValueZ, solidCount, centroidX, centroidY, centroidZ, startX, startY, startZ, endX, endY, endZ, minX, minY, minZ, maxX, maxY, maxZ);
            }

            return 1;
        }

        /// <summary>
        /// Passes each polygon weld to ReportPolygonWeld, with the same pause and cancel handling
        /// and shared progress counter as the other writers.
        /// </summary>
        private int WritePolygonWeldRows(List<TSM.PolygonWeld> items, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < items.Count; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.PolygonWeld polygonWeld = items[index];
                ReportPolygonWeld(polygonWeld, sessionId);
            }

            return 1;
        }

        /// <summary>
        /// Passes each weld to ReportWeld; it stops with a rollback and a work plane restore as
        /// soon as cancel is seen.
        /// </summary>
        private int WriteWeldRows(List<TSM.Weld> items, SQLiteTransaction transaction, int total, long startTicks, int progressStep, int sessionId, TSM.TransformationPlane currentPlane, int offset)
        {
            for (int index = 0; index < items.Count; index++)
            {
                pauseEvent.WaitOne();
                if (cancelRequested)
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch
                    {
                    }
                    model.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentPlane);
                    return 0;
                }

                if ((index + offset) % progressStep == 0)
                {
                    UpdateTimeEstimate(total, startTicks, index + offset);
                    UpdateProgressBar(index + offset);
                }
                SetControlText(progressLabel, (index + offset).ToString() + StringTable.Decode(4879) + total.ToString());

                TSM.Weld weld = items[index];
                ReportWeld(weld, sessionId);
            }

            return 1;
        }
    }
}
