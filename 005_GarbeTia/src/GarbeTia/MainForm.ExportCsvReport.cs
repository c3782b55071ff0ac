/*
 * Writes the bolt revision report as a tab-separated text file and fills reportSections for the
 * caller. The file gets a title line with the model name and the current time, then a caption, the
 * summary headings, and the changed, new and deleted bolts. Every bolt is rendered by
 * AppendReportLines with the one parser made here. Failures while writing are caught and shown in
 * a message box, and reportSections is filled afterwards either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace GarbeTia
{
    public partial class MainForm
    {
        /// <summary>
        /// Text twin of the bolt ExportReport: the headings from BuildSummary, then the changed
        /// bolts (old and new value lines of each pair), the new and the deleted bolts, each bolt
        /// as its lines from AppendReportLines; reportSections gets the same three entries.
        /// </summary>
        private void ExportCsvReport(string fileName, string documentStatus, List<string> reportOrder, BoltHeader boltHeader)
        {
            RevisionReportParser parser = new RevisionReportParser(this);
            // A new list replaces the sections of an earlier run, so stale entries never carry
            // over.
            reportSections = new ArrayList();
            List<string> markingInfo = new List<string>();
            string headings = string.Empty;
            BuildSummary(ref headings);
            try
            {
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    // Split('.')[0] keeps the text before the first dot, so a model name
                    // "Plant.db1" is written as "Plant".
                    writer.WriteLine(csLocalization.GetText(StringTable.Decode(41582)) + "\t" + model.GetInfo().ModelName.Split('.')[0] + "\t" + DateTime.Now.ToString());
                    writer.WriteLine(csLocalization.GetText(StringTable.Decode(45185)));
                    writer.Write(headings);
                    // changedBolts holds old/new pairs at even/odd indexes; the i + 1 < Count test
                    // drops an unpaired last entry, so with five entries 0-1 and 2-3 are written
                    // and 4 is not.
                    for (int i = 0; i + 1 < changedBolts.Count; i += 2)
                    {
                        string oldLines = string.Empty;
                        string newLines = string.Empty;
                        string components = string.Empty;
                        // The old value is rendered with false and the new one with true; both add
                        // to the same components string, which is then discarded.
                        AppendReportLines(ref oldLines, ref components, parser, changedBolts[i] as ArrayList, false);
                        AppendReportLines(ref newLines, ref components, parser, changedBolts[i + 1] as ArrayList, true);
                        writer.Write(oldLines);
                        writer.Write(newLines);
                        writer.WriteLine();
                    }
                    writer.WriteLine(csLocalization.GetText(StringTable.Decode(41558)));
                    foreach (ArrayList bolt in newBolts)
                    {
                        string lines = string.Empty;
                        string components = string.Empty;
                        AppendReportLines(ref lines, ref components, parser, bolt, true);
                        writer.Write(lines);
                        // Only the new bolts' components reach markingInfo, which becomes the
                        // first entry of reportSections.
                        markingInfo.Add(components);
                    }
                    writer.WriteLine(csLocalization.GetText(StringTable.Decode(41403)));
                    foreach (ArrayList bolt in deletedBolts)
                    {
                        string lines = string.Empty;
                        string components = string.Empty;
                        AppendReportLines(ref lines, ref components, parser, bolt, false);
                        writer.Write(lines);
                    }
                }
                // The written file is opened in its associated program only when
                // includeDeletedCheckBox is checked.
                if (includeDeletedCheckBox.Checked)
                {
                    Process.Start(fileName);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, csLocalization.GetText(StringTable.Decode(20104)), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // These lines also run after the catch, so reportSections gets its three entries even
            // when writing failed.
            reportSections.Add(markingInfo);
            reportSections.Add(new List<string>());
            reportSections.Add(StringTable.Decode(41479));
        }
    }
}
