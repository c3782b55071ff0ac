using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using pelnovel;


// Punkt0
namespace GarbeTia
{
    // Punkt1
    public partial class MainForm : ApplicationFormBase
    {
        // Punkt2
        #region Help functions

        // Punkt3
        // FUNCTION (general): Compare and report differences.
        private void WriteComparisonReport(String location, String modelname, Boolean logAction, List<String> propertiesToCompare)
        {
            // Punkt4
            List<String> header = new List<string>();
            // PartHeader and ParsePartHeader share this header list. Afterwards the list holds the
            // selected column names in report order, and ph carries the matching on/off flags,
            // units and decimal counts that the loops below read.
            PartHeader ph = new PartHeader(ref header);

            // The parser gets this form so it can work with the form's state. Its
            // FormatRoundedValue is used later to format length, weight, volume and area in the
            // chosen unit and number of decimals.
            RevisionReportParser cf = new RevisionReportParser(this);
            cf.ParsePartHeader(ref ph, ref header, propertiesToCompare);

            // Punkt6
            reportSections = new ArrayList();
            // One message string per compared pair goes here, one per new part into newPartsInfo.
            // Both end up in reportSections at the end, so they are filled even when no file is
            // written.
            List<String> changes = new List<String>();
            List<String> newPartsInfo = new List<String>();
            String message = string.Empty;
            String path = location;
            List<int> notProcessedParts = new List<int>();
            // This is a copy of boltsIdParts, so removing IDs below never changes the form's own
            // list. Each ID in it forces the geometry and bolt flags to "Moved" at most once.
            notProcessedParts.AddRange(boltsIdParts);

            // Punkt7
            //Open new Report file where the comparison report will be inputted (the .txt file)
            StreamWriter report = null;
            // This holds the number of UDA/template columns that WriteReportColumns put in the
            // current section's heading. The loops count down from it to find those values at the
            // end of each row. It is set again for each section.
            Int32 weldMark = 0;


            // Punkt8
            if (logAction)
            {
                // FileMode.Create replaces any existing file at this path, so every run writes a
                // fresh report in UTF-8.
                report = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8);
                report.WriteLine();
                report.WriteLine(csLocalization.GetText("History_Report") + " \"" + csLocalization.GetText(StringTable.Decode(19295)) + "\"" + " - " + DateTime.Now.Date.ToString("dd.MM.yyyy"));
                // Only the text before the first dot of the model name is kept. For example,
                // "Tower.v2.db1" becomes "Tower".
                report.WriteLine(csLocalization.GetText("Model") + " \"" + model.GetInfo().ModelName.Split('.')[0] + "\"" + " - " + csLocalization.GetText("Date") + " " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
                report.WriteLine(csLocalization.GetText("HistoryReport_ProgramUsed") + StringTable.Decode(19246));

                // Punkt9
                report.WriteLine(); report.WriteLine();
                report.WriteLine(csLocalization.GetText("SelectedProperties"));
            }

            // Punkt10
            String[] refDate = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
            String[] compDate = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');

            // Punkt11                
            // Determine maximum number of steps for progress bar
            Int32 progressMax = 0;
            // pendingRows holds a reference row and a compared row for each part, so pairs count
            // as one step. For example, 10 rows plus 3 new and 2 deleted parts give a maximum of
            // 10/2 + 3 + 2 = 10.
            progressMax += pendingRows.Count / 2; // rows come in pairs (reference and compared model)
            progressMax += newParts.Count;
            progressMax += deletedParts.Count;

            // The progress bar may only be touched on the thread that created it. When called from
            // a worker thread, the same settings are marshalled through Invoke.
            if (saveSessionProgressBar.InvokeRequired)
            {
                saveSessionProgressBar.Invoke(new MethodInvoker(delegate
                {
                    // Marquee speed and style are reset so the bar switches from the indeterminate
                    // animation to a 0..progressMax count.
                    saveSessionProgressBar.MarqueeAnimationSpeed = 0;
                    saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                    saveSessionProgressBar.Minimum = 0;
                    saveSessionProgressBar.Maximum = progressMax;
                    saveSessionProgressBar.Value = 0;
                    Application.DoEvents();
                }));
            }
            else
            {
                saveSessionProgressBar.MarqueeAnimationSpeed = 0;
                saveSessionProgressBar.Style = ProgressBarStyle.Continuous;
                saveSessionProgressBar.Minimum = 0;
                saveSessionProgressBar.Maximum = progressMax;
                saveSessionProgressBar.Value = 0;
                Application.DoEvents();
            }

            // Punkt12
            SetControlText(statusLabel2, csLocalization.GetText("ReadingParts"));


            // Punkt13
            if (report != null)
            {
                // Both dates are written in quotes with a trailing space inside the closing quote.
                report.WriteLine(csLocalization.GetText("ReferenceModelDate") + "\"" + refDate[0].ToString() + " " + refDate[1].ToString() + " " + "\"");
                report.WriteLine(csLocalization.GetText("ComparedModelDate") + "\"" + compDate[0].ToString() + " " + compDate[1].ToString() + " " + "\"");
                report.WriteLine(); report.WriteLine();
                report.WriteLine();
            }

            // Punkt14
            //If model parts were changed
            if (pendingRows.Count > 0)
            {
                // Punkt15
                //Write snapshot log heading in Report textfile                    
                weldMark = WriteReportColumns(report, header, ph, true, csLocalization.GetText("ModelParts"));
            }

            // Punkt16
            //Loop comparing index by index who is different between lists gathered from the two snapshots (Reference and Compared Model)
            for (Int32 i = 0; i < pendingRows.Count; i += 2)
            {
                // The UDA/template values sit in the last weldMark cells of every row. The counter
                // starts again at weldMark for each pair and drops by one per UDA/template column
                // found in the header.
                Int32 udaColumnsLeft = weldMark;

                // Punkt17
                //Progress bar update
                if (saveSessionProgressBar.InvokeRequired)
                {
                    saveSessionProgressBar.Invoke(new MethodInvoker(delegate
                    {
                        // The value here is the pair number, starting at 1. For example, i = 4
                        // gives step 3.
                        saveSessionProgressBar.Value = 1 + i / 2;
                        Application.DoEvents();
                    }));
                }
                else
                {
                    saveSessionProgressBar.Value = 1 + i / 2;
                    Application.DoEvents();
                }
                SetStatus(statusLabel2, (1 + i / 2).ToString() + "/" + progressMax);

                // Punkt18
                //Assign line in pendingRows list to row1
                ArrayList row1 = pendingRows[i] as ArrayList;

                //Assign following line in pendingRows list to row2
                ArrayList row2 = pendingRows[i + 1] as ArrayList;

                // Punkt19
                //if values of 2 lines in list object begin with the same Int32 value (the same part ID) then we go the code further
                if (Int32.Parse(row1[0].ToString()) == Int32.Parse(row2[0].ToString()))
                {
                    // Punkt20
                    //Reset variables for each new line in Revision report
                    String line1 = string.Empty;
                    String line2 = string.Empty;
                    message = string.Empty;

                    //Reset flags for each new line in Revision report
                    String geometryReference = csLocalization.GetText("NoChange");
                    String geometryReferenceOld = csLocalization.GetText("NoChange");
                    String geometryGlobal = csLocalization.GetText("NoChange");
                    String boltGeometry = csLocalization.GetText("NoChange");

                    // Punkt21
                    //if values of 2 lines in list object (per each list index) do not match:
                    if (!Compare.EQ(Double.Parse(row1[13].ToString()), Double.Parse(row2[13].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[14].ToString()), Double.Parse(row2[14].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[15].ToString()), Double.Parse(row2[15].ToString())) ||
                        Int32.Parse(row1[16].ToString()) != Int32.Parse(row2[16].ToString()))
                    {
                        //change flag value to "Moved" for detecting that part localy (in reference model) was moved
                        geometryReference = "§br 00 00 FF s3.2 b(" + csLocalization.GetText("HistoryReport_Moved") + ")";
                    }
                    // Punkt22
                    //if values of 2 lines in list object (per each list index) do not match:
                    if (!Compare.EQ(Double.Parse(row1[21].ToString()), Double.Parse(row2[21].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[22].ToString()), Double.Parse(row2[22].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[23].ToString()), Double.Parse(row2[23].ToString())) ||
                        Int32.Parse(row1[20].ToString()) != Int32.Parse(row2[20].ToString()) ||
                        row1[4].ToString() != row2[4].ToString() ||
                        !Compare.EQ(Double.Parse(row1[7].ToString()), Double.Parse(row2[7].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[8].ToString()), Double.Parse(row2[8].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[9].ToString()), Double.Parse(row2[9].ToString())))
                    {
                        //change flag value to "Moved" for detecting that part globally (in real world or just after split/import of submodel) was moved
                        geometryReferenceOld = "§br 00 00 FF s3.2 b(" + csLocalization.GetText("HistoryReport_Moved") + ")";
                    }
                    // Punkt23
                    //if values of 2 lines in list object (per each list index) do not match:
                    if (!Compare.EQ(Double.Parse(row1[17].ToString()), Double.Parse(row2[17].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[18].ToString()), Double.Parse(row2[18].ToString())) ||
                        !Compare.EQ(Double.Parse(row1[19].ToString()), Double.Parse(row2[19].ToString())))
                    {
                        //change flag value to "Moved" for detecting that part centre of gravity recalculated and changed on left axes value
                        geometryGlobal = "§br 00 00 FF s3.2 b(" + csLocalization.GetText("HistoryReport_Moved") + ")";
                    }

                    // A part whose ID is in the bolt list is treated as moved in the local, global
                    // and bolt columns, even when its coordinates match. The ID is then removed,
                    // so a later pair with the same ID is not forced again.
                    if (notProcessedParts.Contains(Int32.Parse(row1[0].ToString())))
                    {
                        notProcessedParts.Remove(Int32.Parse(row1[0].ToString()));
                        geometryReferenceOld = "§br 00 00 FF s3.2 b(" + csLocalization.GetText("HistoryReport_Moved") + ")";
                        geometryGlobal = "§br 00 00 FF s3.2 b(" + csLocalization.GetText("HistoryReport_Moved") + ")";
                        boltGeometry = "§br 00 00 FF s3.2 b(" + csLocalization.GetText("HistoryReport_Moved") + ")";
                    }


                    // Punkt24
                    //if Part ID is the same in reference and compared model then:
                    if (row1[1].ToString() == row2[1].ToString())
                    {
                        line1 = line1 + row1[1].ToString() + ";";
                        line2 = line2 + row2[1].ToString() + ";";
                    }
                    else
                    {
                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[1].ToString() + ")§";
                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[1].ToString() + ")§";
                    }

                    // message always starts with the compared model's cell 1. It is built from
                    // compared-model values only.
                    message += row2[1].ToString() + ";";

                    for (Int32 j = 0; j < header.Count; j++)
                    {
                        String prop = header[j];

                        // Columns are picked by a hash of the header name. Any name without a
                        // matching case falls into the default branch, which only prints UDA_ and
                        // Template_ columns.
                        switch (StringHasher.ComputeHash(prop))
                        {
                            //if matched Part Position Number
                            case IdColumnHash:
                                // Punkt25
                                //if checkbox for Position number in report header was chosen then:
                                if (ph.partsId == true)
                                {
                                    // Choosing the position column replaces message with the
                                    // "changed from/to" text. Anything appended to message before
                                    // this column in header is lost, so the column order affects
                                    // the summary.
                                    message = csLocalization.GetText("HistoryReport_ChangedFromTo") + " \'";
                                    message += row2[0].ToString() + ";";

                                    //Mark column as empty for changed Position No
                                    line1 = line1 + row1[0].ToString() + ";";
                                    // The compared line gets an empty cell here, so the reference
                                    // line alone shows the position number from cell 0.
                                    line2 = line2 + ";";
                                }
                                break;

                            //if matched Part Origin
                            case NewOriginColumnHash:
                                //if checkbox for Part Origin (new, changed, not changed/actual state) in report header was chosen then:
                                if (ph.originNew)
                                {
                                    //log the state for part in reference and compared model
                                    line1 = line1 + csLocalization.GetText("ReferenceModelDate") + ";";
                                    // Each line of the pair is labelled with its model's date
                                    // heading.
                                    line2 = line2 + csLocalization.GetText("ComparedModelDate") + ";";
                                }
                                break;

                            //if matched Assembly number
                            case 3730554907:
                                //if checkbox for Assembly number in report header was chosen then:
                                if (ph.assemblyNumber)
                                {
                                    // Punkt26
                                    if (row1[2].ToString() == row2[2].ToString())
                                    {
                                        line1 = line1 + row1[2].ToString() + ";";
                                        line2 = line2 + row2[2].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[2].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[2].ToString() + ")§";
                                    }
                                    message += row2[2].ToString() + ";";
                                }
                                break;
                            //if matched Phase number
                            case 2918522264:
                                //if checkbox for Phase number in report header was chosen then:
                                if (ph.phase)
                                {
                                    // Punkt27
                                    if (Int32.Parse(row1[3].ToString()) == Int32.Parse(row2[3].ToString()))
                                    {
                                        line1 = line1 + row1[3].ToString() + ";";
                                        line2 = line2 + row2[3].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[3].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[3].ToString() + ")§";
                                    }
                                    message += row2[3].ToString() + ";";
                                }
                                break;

                            //if matched profile name
                            case 3440849550:
                                //if checkbox for profile in report header was chosen then:
                                if (ph.profile)
                                {
                                    // Punkt28
                                    if (row1[4].ToString() == row2[4].ToString())
                                    {
                                        line1 = line1 + row1[4].ToString() + ";";
                                        line2 = line2 + row2[4].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[4].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[4].ToString() + ")§";
                                    }
                                    message += row2[4].ToString() + ";";
                                }
                                break;

                            //if matched material name
                            case ProfileColumnHash:
                                //if checkbox for material in report header was chosen then:
                                if (ph.material)
                                {
                                    // Punkt29
                                    if (row1[5].ToString() == row2[5].ToString())
                                    {
                                        line1 = line1 + row1[5].ToString() + ";";
                                        line2 = line2 + row2[5].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[5].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[5].ToString() + ")§";
                                    }
                                    message += row2[5].ToString() + ";";
                                }
                                break;

                            //if matched length
                            case LengthColumnHash:
                                //if checkbox for length in report header was chosen then:
                                if (ph.length)
                                {
                                    // Punkt30
                                    if (Compare.EQ(Double.Parse(row1[6].ToString()), Double.Parse(row2[6].ToString())))
                                    {
                                        line1 = line1 + cf.FormatRoundedValue(ph.lengthUnit, row1[6].ToString(), ph.lengthDec).ToString() + ";";
                                        line2 = line2 + cf.FormatRoundedValue(ph.lengthUnit, row2[6].ToString(), ph.lengthDec).ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.lengthUnit, row1[6].ToString(), ph.lengthDec).ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.lengthUnit, row2[6].ToString(), ph.lengthDec).ToString() + ")§";
                                    }
                                    message += cf.FormatRoundedValue(ph.lengthUnit, row2[6].ToString(), ph.lengthDec).ToString() + ";";
                                }
                                break;

                            //if matched weight
                            case WeightColumnHash:
                                //if checkbox for weight in report header was chosen then:
                                if (ph.weight)
                                {
                                    // Punkt31
                                    if (Compare.EQ(Double.Parse(row1[7].ToString()), Double.Parse(row2[7].ToString())))
                                    {
                                        line1 = line1 + cf.FormatRoundedValue(ph.weightUnit, row1[7].ToString(), ph.weightDec).ToString() + ";";
                                        line2 = line2 + cf.FormatRoundedValue(ph.weightUnit, row2[7].ToString(), ph.weightDec).ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.weightUnit, row1[7].ToString(), ph.weightDec).ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.weightUnit, row2[7].ToString(), ph.weightDec).ToString() + ")§";
                                    }
                                    message += cf.FormatRoundedValue(ph.weightUnit, row2[7].ToString(), ph.weightDec).ToString() + ";";
                                }
                                break;

                            //if matched volume
                            case VolumeColumnHash:
                                //if checkbox for volume in report header was chosen then:
                                if (ph.volume)
                                {
                                    // Punkt32
                                    if (Compare.EQ(Double.Parse(row1[8].ToString()), Double.Parse(row2[8].ToString())))
                                    {
                                        line1 = line1 + cf.FormatRoundedValue(ph.volumeUnit, row1[8].ToString(), ph.volumeDec).ToString() + ";";
                                        line2 = line2 + cf.FormatRoundedValue(ph.volumeUnit, row2[8].ToString(), ph.volumeDec).ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.volumeUnit, row1[8].ToString(), ph.volumeDec).ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.volumeUnit, row2[8].ToString(), ph.volumeDec).ToString() + ")§";
                                    }
                                    message += cf.FormatRoundedValue(ph.volumeUnit, row2[8].ToString(), ph.volumeDec).ToString() + ";";
                                }
                                break;

                            //if matched area
                            case 498456164:
                                //if checkbox for area in report header was chosen then:
                                if (ph.area)
                                {
                                    if (Compare.EQ(Double.Parse(row1[9].ToString()), Double.Parse(row2[9].ToString())))
                                    {
                                        line1 = line1 + cf.FormatRoundedValue(ph.areaUnit, row1[9].ToString(), ph.areaDec).ToString() + ";";
                                        line2 = line2 + cf.FormatRoundedValue(ph.areaUnit, row2[9].ToString(), ph.areaDec).ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.areaUnit, row1[9].ToString(), ph.areaDec).ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + cf.FormatRoundedValue(ph.areaUnit, row2[9].ToString(), ph.areaDec).ToString() + ")§";
                                    }
                                    message += cf.FormatRoundedValue(ph.areaUnit, row2[9].ToString(), ph.areaDec).ToString() + ";";
                                }
                                break;

                            // Punkt33
                            //if matched part name
                            case 266367750:
                                //if checkbox for part name in report header was chosen then:
                                if (ph.name)
                                {
                                    if (row1[10].ToString() == row2[10].ToString())
                                    {
                                        line1 = line1 + row1[10].ToString() + ";";
                                        line2 = line2 + row2[10].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[10].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[10].ToString() + ")§";
                                    }
                                    message += row2[10].ToString() + ";";
                                }
                                break;

                            //if matched finish
                            case 2670325426:
                                //if checkbox for finish in report header was chosen then:
                                if (ph.finish)
                                {
                                    // Punkt34
                                    if (row1[11].ToString() == row2[11].ToString())
                                    {
                                        line1 = line1 + row1[11].ToString() + ";";
                                        line2 = line2 + row2[11].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[11].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[11].ToString() + ")§";
                                    }
                                    message += row2[11].ToString() + ";";
                                }
                                break;

                            //if matched class code
                            case 1358527903:
                                //if checkbox for number class in report header was chosen then:
                                if (ph.classNumber)
                                {
                                    // Punkt35
                                    if (row1[12].ToString() == row2[12].ToString())
                                    {
                                        line1 = line1 + row1[12].ToString() + ";";
                                        line2 = line2 + row2[12].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[12].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[12].ToString() + ")§";
                                    }
                                    message += row2[12].ToString() + ";";
                                }
                                break;

                            //if matched reference line for solid body
                            case 770697538:
                                //if checkbox for referece line in report header was chosen then:
                                if (ph.referenceLine)
                                {
                                    // Punkt36
                                    line2 += geometryReference + ";";
                                    line1 = line1 + ";";

                                    // Only a "Moved" flag carries the colour code "00 00 FF", so
                                    // this test tells the two flag states apart. The plain
                                    // localized word is used in message.
                                    if (geometryReference.Contains("00 00 FF"))
                                    {
                                        message += csLocalization.GetText("HistoryReport_Moved") + ";";
                                    }
                                    else
                                    {
                                        message += csLocalization.GetText("NoChange") + ";";
                                    }
                                }
                                break;

                            //if matched (local in family) gometry reference line for solid body
                            case 1959004786:
                                //if checkbox for geometry local in report header was chosen then:
                                if (ph.geometryLocal)
                                {
                                    // Punkt37
                                    line2 += geometryReferenceOld + ";";
                                    line1 = line1 + ";";

                                    if (geometryReferenceOld.Contains("00 00 FF"))
                                    {
                                        message += csLocalization.GetText("HistoryReport_Moved") + ";";
                                    }
                                    else
                                    {
                                        message += csLocalization.GetText("NoChange") + ";";
                                    }
                                }
                                break;

                            //if matched (global ~ position in tekla model compared to real world) gometry reference line for solid body
                            case 3466873560:
                                //if checkbox for geometry global in report header was chosen then:
                                if (ph.geometryGlobal)
                                {
                                    // Punkt38
                                    line2 += geometryGlobal + ";";
                                    line1 = line1 + ";";


                                    if (geometryGlobal.Contains("00 00 FF"))
                                    {
                                        message += csLocalization.GetText("HistoryReport_Moved") + ";";
                                    }
                                    else
                                    {
                                        message += csLocalization.GetText("NoChange") + ";";
                                    }
                                }
                                break;

                            //if matched bolts changed
                            case 2844004932:
                                //if checkbox for bolts changed in report header was chosen then:
                                if (ph.boltsChanged)
                                {
                                    // Punkt39
                                    line2 += boltGeometry + ";";
                                    line1 = line1 + ";";


                                    if (boltGeometry.Contains("00 00 FF"))
                                    {
                                        message += csLocalization.GetText("HistoryReport_Moved") + ";";
                                    }
                                    else
                                    {
                                        message += csLocalization.GetText("NoChange") + ";";
                                    }
                                }
                                break;

                            // Punkt40.1
                            // UDA's
                            default:
                                // The UDA_ prefix is matched in any letter case, but Template_
                                // must match exactly.
                                if ((ph.uda == true && header[j].ToUpper().StartsWith("UDA_")) || (ph.template == true && header[j].StartsWith("Template_")))
                                {
                                    // The index counts back from the row end. For example, with a
                                    // row of 30 cells and weldMark 3, the first UDA/template
                                    // column reads cell 27, the next 28, then 29. Both rows of a
                                    // pair must have the same length for the index to match.
                                    Int32 indexUDATemplate = row1.Count - udaColumnsLeft;

                                    if (row1[indexUDATemplate].ToString() == row2[indexUDATemplate].ToString())
                                    {
                                        line1 = line1 + row1[indexUDATemplate].ToString() + ";";
                                        line2 = line2 + row2[indexUDATemplate].ToString() + ";";
                                    }
                                    else
                                    {
                                        line1 = line1 + "§br 00 00 FF s3.2 b(" + row1[indexUDATemplate].ToString() + ")§";
                                        line2 = line2 + "§br 00 00 FF s3.2 b(" + row2[indexUDATemplate].ToString() + ")§";
                                    }
                                    message += row2[indexUDATemplate].ToString() + ";";
                                    udaColumnsLeft--;
                                }
                                break;
                        }
                    }

                    // Punkt41
                    //Make sure report file is opened and write lines with property values:
                    if (report != null)
                    {
                        // Punkt42
                        //Write in Report textfile:
                        report.WriteLine(line1);
                        report.WriteLine(line2);
                    }

                    // Punkt43
                    changes.Add(message);

                    //and repeat

                } // Punkt45
            } // and repeat

            // Punkt46
            //If new parts added in compared model:
            if (newParts.Count > 0)
            {
                // Punkt47
                //Add spaces to Revision report
                if (report != null)
                {
                    report.WriteLine(); report.WriteLine(); report.WriteLine();
                }

                // Punkt48
                // Write snapshot log heading in Report textfile
                weldMark = WriteReportColumns(report, header, ph, false, csLocalization.GetText("NewParts"));
            }

            // Punkt49
            for (Int32 i = 0; i < newParts.Count; i++)
            {
                // Punkt50
                //Progress bar update
                if (saveSessionProgressBar.InvokeRequired)
                {
                    saveSessionProgressBar.Invoke(new MethodInvoker(delegate
                    {
                        // The new-part steps continue after the pair steps. For example, with 10
                        // pending rows, new part i = 0 is step 6.
                        saveSessionProgressBar.Value = 1 + i + pendingRows.Count / 2;
                        Application.DoEvents();
                    }));
                }
                else
                {
                    saveSessionProgressBar.Value = 1 + i + pendingRows.Count / 2;
                    Application.DoEvents();
                }
                SetControlText(statusLabel2, (1 + i + pendingRows.Count / 2) + "/" + progressMax + ";" + GetLabelText(statusLabel2));

                // Punkt51
                //Get one line with (new) part's comparable properties at the time
                ArrayList row = newParts[i] as ArrayList;

                message = string.Empty;
                String line = string.Empty;
                Int32 udaColumnsLeft = weldMark;


                // Punkt52
                //Add part's ID (before attribute/property name in row)
                line = line + row[1].ToString() + ";";

                // Punkt56
                message += row[1].ToString() + ";";

                // Punkt53
                //For each property/attribute of part in row:
                for (Int32 j = 0; j < header.Count; j++)
                {
                    // Punkt54
                    String prop = header[j];
                    switch (StringHasher.ComputeHash(prop))
                    {
                        //if matched Part Position Number
                        case IdColumnHash:
                            //if checkbox for Position number in report header was chosen then:
                            if (ph.partsId == true)
                            {
                                // Punkt55
                                line = line + row[0].ToString() + ";";

                                // As in the changed section, this resets message, discarding the
                                // cell 1 text added above.
                                message = csLocalization.GetText("HistoryReport_ChangedFromTo") + " \'";
                                message += row[0].ToString() + ";";
                            }
                            break;

                        //if matched Part Origin
                        case NewOriginColumnHash:
                            //if checkbox for Part Origin (new, changed, not changed/actual state) in report header was chosen then:
                            if (ph.originNew)
                            {
                                //Mark NewModel state in report as "New"
                                line = line + csLocalization.GetText("New") + ";";
                            }
                            break;

                        //if matched Assembly number
                        case 3730554907:
                            //if checkbox for Assembly number in report header was chosen then:
                            if (ph.assemblyNumber)
                            {
                                // Punkt57
                                line = line + row[2].ToString() + ";";

                                message += row[2].ToString() + ";";
                            }
                            break;
                        //if matched Phase number
                        case 2918522264:
                            //if checkbox for Phase number in report header was chosen then:
                            if (ph.phase)
                            {
                                // Punkt58
                                line = line + row[3].ToString() + ";";

                                message += row[3].ToString() + ";";
                            }
                            break;

                        //if matched profile name
                        case 3440849550:
                            //if checkbox for profile in report header was chosen then:
                            if (ph.profile)
                            {
                                // Punkt59
                                line = line + row[4].ToString() + ";";

                                message += row[4].ToString() + ";";
                            }
                            break;

                        //if matched material name
                        case ProfileColumnHash:
                            //if checkbox for material in report header was chosen then:
                            if (ph.material)
                            {
                                // Punkt60
                                line = line + row[5].ToString() + ";";

                                message += row[5].ToString() + ";";
                            }
                            break;

                        //if matched length
                        case LengthColumnHash:
                            //if checkbox for length in report header was chosen then:
                            if (ph.length)
                            {
                                // Punkt61
                                line = line + cf.FormatRoundedValue(ph.lengthUnit, row[6].ToString(), ph.lengthDec).ToString() + ";";

                                message += cf.FormatRoundedValue(ph.lengthUnit, row[6].ToString(), ph.lengthDec).ToString() + ";";
                            }
                            break;

                        //if matched weight
                        case WeightColumnHash:
                            //if checkbox for weight in report header was chosen then:
                            if (ph.weight)
                            {
                                // Punkt62
                                line = line + cf.FormatRoundedValue(ph.weightUnit, row[7].ToString(), ph.weightDec).ToString() + ";";

                                message += cf.FormatRoundedValue(ph.weightUnit, row[7].ToString(), ph.weightDec).ToString() + ";";
                            }
                            break;

                        //if matched volume
                        case VolumeColumnHash:
                            //if checkbox for volume in report header was chosen then:
                            if (ph.volume)
                            {
                                // Punkt63
                                line = line + cf.FormatRoundedValue(ph.volumeUnit, row[8].ToString(), ph.volumeDec).ToString() + ";";

                                message += cf.FormatRoundedValue(ph.volumeUnit, row[8].ToString(), ph.volumeDec).ToString() + ";";
                            }
                            break;

                        //if matched area
                        case 498456164:
                            //if checkbox for area in report header was chosen then:
                            if (ph.area)
                            {
                                // Punkt64
                                line = line + cf.FormatRoundedValue(ph.areaUnit, row[9].ToString(), ph.areaDec).ToString() + ";";

                                message += cf.FormatRoundedValue(ph.areaUnit, row[9].ToString(), ph.areaDec).ToString() + ";";
                            }
                            break;

                        //if matched part name
                        case 266367750:
                            //if checkbox for part name in report header was chosen then:
                            if (ph.name)
                            {
                                // Punkt65
                                line = line + row[10].ToString() + ";";

                                message += row[10].ToString() + ";";
                            }
                            break;

                        //if matched finish
                        case 2670325426:
                            //if checkbox for finish in report header was chosen then:
                            if (ph.finish)
                            {
                                // Punkt66
                                line = line + row[11].ToString() + ";";

                                message += row[11].ToString() + ";";
                            }
                            break;

                        //if matched class code
                        case 1358527903:
                            //if checkbox for number class in report header was chosen then:
                            if (ph.classNumber)
                            {
                                // Punkt67
                                line = line + row[12].ToString() + ";";

                                message += row[12].ToString() + ";";
                            }
                            break;

                        // Punkt40.2
                        // UDA's
                        default:
                            if ((ph.uda == true && header[j].ToUpper().StartsWith("UDA_")) || (ph.template == true && header[j].StartsWith("Template_")))
                            {
                                // This uses the same count-back rule as the changed section: the
                                // index is the row length minus the remaining UDA/template count.
                                Int32 indexUDATemplate = row.Count - udaColumnsLeft;
                                line = line + row[indexUDATemplate].ToString() + ";";

                                message += row[indexUDATemplate].ToString() + ";";
                                udaColumnsLeft--;
                            }
                            break;
                    }

                }

                // This entry is added even when no report file is written.
                newPartsInfo.Add(message);

                // Punkt68
                //Write in Report textfile:
                if (report != null)
                {
                    report.WriteLine(line);
                }
            }

            // Punkt72
            //If parts were deleted from reference model:
            if (deletedParts.Count > 0)
            {
                // Punkt73
                //Add spaces to Revision report
                if (report != null)
                {
                    report.WriteLine(); report.WriteLine(); report.WriteLine();
                }

                // Punkt74
                // Write snapshot log heading in Report textfile
                weldMark = WriteReportColumns(report, header, ph, false, csLocalization.GetText("DeletedParts"));
            }

            // Punkt75
            for (Int32 i = 0; i < deletedParts.Count; i++)
            {
                // Punkt76
                //Progress bar update
                if (saveSessionProgressBar.InvokeRequired)
                {
                    saveSessionProgressBar.Invoke(new MethodInvoker(delegate
                    {
                        // The deleted-part steps come after both the pair and new-part steps. For
                        // example, with 10 rows and 3 new parts, deleted part i = 0 is step 9.
                        saveSessionProgressBar.Value = 1 + i + pendingRows.Count / 2 + newParts.Count;
                        Application.DoEvents();
                    }));
                }
                else
                {
                    saveSessionProgressBar.Value = 1 + i + pendingRows.Count / 2 + newParts.Count;
                    Application.DoEvents();
                }
                SetControlText(statusLabel2, (1 + i + pendingRows.Count / 2 + newParts.Count) + "/"
                    + progressMax + ";" + GetLabelText(statusLabel2));

                // Punkt77
                //Get one line with (deleted) part's comparable properties at the time it was deleted
                
                ArrayList deletedPart = deletedParts[i] as ArrayList;
                String line1 = string.Empty;
                Int32 udaColumnsLeft = weldMark;

                // Punkt78
                //Add part's ID (before attribute/property name in deleted part when part was before deletion)
                line1 = line1 + deletedPart[1].ToString() + ";";


                // Punkt79
                //For each property/attribute of part in row:
                for (Int32 j = 0; j < header.Count; j++)
                {
                    // Punkt80
                    String prop = header[j];

                    switch (StringHasher.ComputeHash(prop))
                    {
                        //if matched Part Position Number
                        case IdColumnHash:
                            //if checkbox for Position number in report header was chosen then:
                            if (ph.partsId == true)
                            {
                                // Punkt81
                                line1 = line1 + deletedPart[0].ToString() + ";";
                            }
                            break;

                        //if matched Part Origin
                        case NewOriginColumnHash:
                            //if checkbox for Part Origin (new, changed, not changed/actual state) in report header was chosen then:
                            if (ph.originNew)
                            {
                                //Mark NewModel state in report as "Deleted"
                                line1 = line1 + csLocalization.GetText("Deleted") + ";";
                            }
                            break;

                        //if matched Assembly number
                        case 3730554907:
                            //if checkbox for Assembly number in report header was chosen then:
                            if (ph.assemblyNumber)
                            {
                                // Punkt82
                                line1 = line1 + deletedPart[2].ToString() + ";";
                            }
                            break;
                        //if matched Phase number
                        case 2918522264:
                            //if checkbox for Phase number in report header was chosen then:
                            if (ph.phase)
                            {
                                // Punkt83
                                line1 = line1 + deletedPart[3].ToString() + ";";
                            }
                            break;

                        //if matched profile name
                        case 3440849550:
                            //if checkbox for profile in report header was chosen then:
                            if (ph.profile)
                            {
                                // Punkt84
                                line1 = line1 + deletedPart[4].ToString() + ";";
                            }
                            break;

                        //if matched material name
                        case ProfileColumnHash:
                            //if checkbox for material in report header was chosen then:
                            if (ph.material)
                            {
                                // Punkt85
                                line1 = line1 + deletedPart[5].ToString() + ";";
                            }
                            break;

                        //if matched length
                        case LengthColumnHash:
                            //if checkbox for length in report header was chosen then:
                            if (ph.length)
                            {
                                // Punkt86
                                line1 = line1 + cf.FormatRoundedValue(ph.lengthUnit, deletedPart[6].ToString(), ph.lengthDec).ToString() + ";";
                            }
                            break;

                        //if matched weight
                        case WeightColumnHash:
                            //if checkbox for weight in report header was chosen then:
                            if (ph.weight)
                            {
                                // Punkt87
                                line1 = line1 + cf.FormatRoundedValue(ph.weightUnit, deletedPart[7].ToString(), ph.weightDec).ToString() + ";";
                            }
                            break;

                        //if matched volume
                        case VolumeColumnHash:
                            //if checkbox for volume in report header was chosen then:
                            if (ph.volume)
                            {
                                // Punkt88
                                line1 = line1 + cf.FormatRoundedValue(ph.volumeUnit, deletedPart[8].ToString(), ph.volumeDec).ToString() + ";";
                            }
                            break;

                        //if matched area
                        case 498456164:
                            //if checkbox for area in report header was chosen then:
                            if (ph.area)
                            {
                                // Punkt89
                                line1 = line1 + cf.FormatRoundedValue(ph.areaUnit, deletedPart[9].ToString(), ph.areaDec).ToString() + ";";
                            }
                            break;

                        //if matched part name
                        case 266367750:
                            //if checkbox for part name in report header was chosen then:
                            if (ph.name)
                            {
                                // Punkt90
                                line1 = line1 + deletedPart[10].ToString() + ";";
                            }
                            break;

                        //if matched finish
                        case 2670325426:
                            //if checkbox for finish in report header was chosen then:
                            if (ph.finish)
                            {
                                // Punkt91
                                line1 = line1 + deletedPart[11].ToString() + ";";
                            }
                            break;

                        //if matched class code
                        case 1358527903:
                            //if checkbox for number class in report header was chosen then:
                            if (ph.classNumber)
                            {
                                // Punkt92
                                line1 = line1 + deletedPart[12].ToString() + ";";
                            }
                            break;

                        // Punkt40.3
                        // UDA's
                        default:
                            if ((ph.uda == true && header[j].ToUpper().StartsWith("UDA_")) || (ph.template == true && header[j].StartsWith("Template_")))
                            {
                                // The same count-back rule applies here, based on the deleted
                                // row's own length.
                                Int32 indexUDATemplate = deletedPart.Count - udaColumnsLeft;
                                line1 = line1 + deletedPart[indexUDATemplate].ToString() + ";";
                                udaColumnsLeft--;
                            }
                            break;
                    }
                }

                // Punkt93
                //Write in Report textfile:
                if (report != null)
                {
                    report.WriteLine(line1);
                }
            }

            // Punkt94
            //Close and save report and open document for user
            if (report != null)
            {
                // The writer is closed before opening the file, so all buffered text is flushed to
                // disk.
                report.Close();

                // Punkt95
                //If checkbox was marked, open generated report txt report file for user:
                if (openReportCheckBox.Checked == true)
                {
                    // Process.Start opens the file with the program Windows associates with its
                    // extension. It is only called when a file was written.
                    System.Diagnostics.Process.Start(location);
                }
            }

            // Readers of reportSections rely on this order: changed-part messages, then new-part
            // messages, then the decoded text.
            reportSections.Add(changes);
            reportSections.Add(newPartsInfo);
            reportSections.Add(StringTable.Decode(19459));
        }//Punkt97
        #endregion

    }
}
