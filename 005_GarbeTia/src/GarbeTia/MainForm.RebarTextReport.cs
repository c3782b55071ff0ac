/*
 * Writes a tab-separated text report of reinforcement rows already collected on the form, in three
 * sections: new and changed, new, and deleted. The columns come from attributeNames, and the row
 * values come from the changedReinforcements, newReinforcements and deletedReinforcements lists.
 * ExportReport2 writes a header block, then each section that is both checked and non-empty.
 * Measured columns are formatted through RevisionReportParser.FormatRoundedValue, using the unit
 * and decimal fields kept in reinforcementHeader. Alongside the file it gathers per-row summary
 * strings and stores them, with a marker string, in the shared reportSections field. If the
 * about-log box is checked, the finished file is opened once it is closed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.UI;
using System.Collections.Generic;
using T3D = Tekla.Structures.Geometry3d;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
		/// <summary>
		/// Builds the whole report in one pass and overwrites fileName. The three row lists and
		/// attributeNames must already be filled. Each row's entries must line up with
		/// attributeNames, shifted by one when Position_number is not listed. When the method
		/// returns, reportSections holds the changed summaries at entry 0, the new summaries at
		/// entry 1 and a marker string at entry 2.
		/// </summary>
		private void ExportReport2(string fileName){
			// One parser instance serves every formatted cell in all three sections.
			RevisionReportParser cSCommon = new RevisionReportParser(this);
			// allInfo collects one summary string per changed pair, and infoListNew collects one
			// per new row.
			List<string> allInfo = new List<string>();
			List<string> infoListNew = new List<string>();
			// Reset here so reportSections holds only this export's results. Its entries are added
			// only at the end, after the file is closed, so if writing throws it stays empty.
			reportSections = new ArrayList();
			// Declared once for the whole method, not per row. It is restarted only when a
			// Position_number or Grade column is reached (only Position_number in the new
			// section). With neither column listed, it keeps growing across rows and on into the
			// new section.
			var newInfo = string.Empty;
			
			// FileMode.Create truncates an existing file or creates a new one. Encoding.UTF8 makes
			// the writer emit a byte-order mark before the first line.
			StreamWriter sw = new StreamWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write), System.Text.Encoding.UTF8);
			
			sw.WriteLine();
			// The title line pairs localized labels with today's date in month-day-two-digit-year
			// form. The model line below repeats the moment with hours and minutes.
			sw.WriteLine(csLocalization.GetText("Title") + ": " + csLocalization.GetText("Report") + '\t' + DateTime.Now.Date.ToString("MM-dd-yy"));
			// Split('.')[0] keeps the model name up to its first dot, so Bridge.db1 becomes
			// Bridge; a name with no dot is kept whole.
			sw.WriteLine(csLocalization.GetText("Model") + ": CS Reinforcement Report Tool - " + this.model.GetInfo().ModelName.Split('.')[0] + " - " + csLocalization.GetText("Date")
			             + '\t' + DateTime.Now.ToString("MM/dd/yyyy HH:mm"));
			sw.WriteLine(csLocalization.GetText("Info") + ":");
			sw.WriteLine();
			sw.WriteLine();
			sw.WriteLine(csLocalization.GetText("Units") + ":");
			// Each list box's selected item must read as at least two space-separated tokens. Only
			// the first two are written, so extra tokens are ignored and fewer than two throws
			// IndexOutOfRangeException.
			string[] date1 = GetListBoxSelectedItem(rightListBox).ToString().Split(' ');
			string[] date2 = GetListBoxSelectedItem(leftListBox).ToString().Split(' ');
			// The right list box supplies the WindowsDate line and the left one the ModelDate
			// line; each line ends with a trailing tab.
			sw.WriteLine(csLocalization.GetText("WindowsDate") + ": " + date1[0].ToString() + '\t' + date1[1].ToString() + '\t');
			sw.WriteLine(csLocalization.GetText("ModelDate") + ": " + date2[0].ToString() + '\t' + date2[1].ToString() + '\t');
			sw.WriteLine();
			sw.WriteLine();
			
			
			// This section needs both the checkbox and at least one entry; otherwise its heading
			// and header row are skipped as well.
			if (changedCheckBox.Checked && changedReinforcements.Count > 0)
			{
				sw.WriteLine(csLocalization.GetText("NewChangedInfo") + "\t");

				var tempHeadersExport = string.Empty;
				// AppendHeaderLabels fills the header row through the ref argument; each section
				// calls it on a fresh empty string.
				AppendHeaderLabels(ref tempHeadersExport);
				sw.WriteLine(tempHeadersExport);
				
				// changedReinforcements stores pairs: entry i holds a row's current values and
				// entry i+1 its earlier values. The loop therefore steps by two, and the count
				// must be even or the i+1 read runs past the end.
				for (int i = 0; i < changedReinforcements.Count; i+=2)
				{
					// These two strings are built column by column for one pair and become the two
					// lines written after the inner loop.
					var newReinforcement = string.Empty;
					var oldReinforcement = string.Empty;
					// The as casts yield null for an entry that is not an ArrayList, and GetRange
					// below would then throw.
					var tempList1 = changedReinforcements[i] as ArrayList;
					var tempList2 = changedReinforcements[i+1] as ArrayList;
					// index walks the row's entries while t walks attributeNames. When
					// Position_number is not a chosen column, entry 0 is skipped: with
					// attributeNames Grade, Length the loop reads entries 1 and 2 instead of 0 and
					// 1.
					int index = 0;
					if (!attributeNames.Contains("Position_number")) {
						index = 1;
					}
					// The last entry of each row is dropped before formatting, so it never appears
					// in the report. A shortened copy is used, so the shared ArrayList keeps all
					// its entries and a repeated export reads the same data. The same happens
					// for new rows, but not for deleted rows.
					tempList1 = new ArrayList(tempList1.GetRange(0, tempList1.Count - 1));
					tempList2 = new ArrayList(tempList2.GetRange(0, tempList2.Count - 1));
					// Both counters advance together, so cells come out in attributeNames order
					// and every line ends with a trailing tab.
					for (int t = 0; t < attributeNames.Count; index++, t++)
					{
						string head = attributeNames[t];
						// Each case writes the current value to the new line. For the old line it
						// writes either the same value or, when they differ, the earlier value
						// wrapped in ‘ ’ quotes, so a reader sees which cells changed. Measured
						// columns use their own unit and decimal fields; Position_number, Grade
						// and unlisted columns are written as raw text.
						switch(head){
								
								case "Position_number":
									// Equality is tested on the unformatted text, so any textual
									// difference in the raw values marks the cell, whether or not
									// it survives formatting.
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + tempList1[index].ToString() + '\t';
									}else{
										oldReinforcement = oldReinforcement + "‘" +tempList2[index].ToString()+ "’"  + '\t';
									}
									newReinforcement = newReinforcement + tempList1[index].ToString() + '\t';
									// Position_number and Grade restart newInfo with a localized
									// label, the word old and the earlier value, discarding
									// whatever earlier columns and rows had appended. A Grade
									// column listed after Position_number therefore replaces that
									// label.
									newInfo = csLocalization.GetText("PositionNumber") + "\t" + "old" + ':';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "Grade":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + tempList1[index].ToString() + '\t';
									}else{
										oldReinforcement = oldReinforcement + "‘" + tempList2[index].ToString()+ "’"  +  '\t';
									}
									newReinforcement = newReinforcement + tempList1[index].ToString() + '\t';
									newInfo = csLocalization.GetText("GradeName") + "\t" + "old" + ':';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								// From here on each case appends the earlier value to newInfo
								// unformatted, so the summary keeps raw values while the file gets
								// formatted ones.
								case "Length":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										// Each measured case pairs its column with the matching
										// Unit and Dec fields of reinforcementHeader. A new
										// measured column needs its own case; otherwise it falls
										// to default and is written unformatted.
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.lengthUnit, tempList1[index].ToString(), reinforcementHeader.lengthDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.lengthUnit, tempList2[index].ToString(), reinforcementHeader.lengthDec).ToString()+ "’"  +  '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.lengthUnit, tempList1[index].ToString(), reinforcementHeader.lengthDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								// Perpendicular reads the crossDistances unit and decimals, the
								// one case whose header fields do not share the column's name.
								case "Perpendicular":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.crossDistancesUnit, tempList1[index].ToString(), reinforcementHeader.crossDistancesDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" + cSCommon.FormatRoundedValue(reinforcementHeader.crossDistancesUnit, tempList2[index].ToString(), reinforcementHeader.crossDistancesDec).ToString()+ "’" + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.crossDistancesUnit, tempList1[index].ToString(), reinforcementHeader.crossDistancesDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "EndFromPlaneOffset":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.endFromPlaneOffsetUnit, tempList1[index].ToString(), reinforcementHeader.endFromPlaneOffsetDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" + cSCommon.FormatRoundedValue(reinforcementHeader.endFromPlaneOffsetUnit, tempList2[index].ToString(), reinforcementHeader.endFromPlaneOffsetDec).ToString()+ "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.endFromPlaneOffsetUnit, tempList1[index].ToString(), reinforcementHeader.endFromPlaneOffsetDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "EndHookLength":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.endHookLengthUnit, tempList1[index].ToString(), reinforcementHeader.endHookLengthDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" + cSCommon.FormatRoundedValue(reinforcementHeader.endHookLengthUnit, tempList2[index].ToString(), reinforcementHeader.endHookLengthDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.endHookLengthUnit, tempList1[index].ToString(), reinforcementHeader.endHookLengthDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "EndPointOffsetValue":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.endPointOffsetValueUnit, tempList1[index].ToString(), reinforcementHeader.endPointOffsetValueDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" + cSCommon.FormatRoundedValue(reinforcementHeader.endPointOffsetValueUnit, tempList2[index].ToString(), reinforcementHeader.endPointOffsetValueDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.endPointOffsetValueUnit, tempList1[index].ToString(), reinforcementHeader.endPointOffsetValueDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "LeftOverhangCross":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangCrossUnit, tempList1[index].ToString(), reinforcementHeader.leftOverhangCrossDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangCrossUnit, tempList2[index].ToString(), reinforcementHeader.leftOverhangCrossDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangCrossUnit, tempList1[index].ToString(), reinforcementHeader.leftOverhangCrossDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "LeftOverhangLongitudinal":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangLongitudinalUnit, tempList1[index].ToString(), reinforcementHeader.leftOverhangLongitudinalDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangLongitudinalUnit, tempList2[index].ToString(), reinforcementHeader.leftOverhangLongitudinalDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangLongitudinalUnit, tempList1[index].ToString(), reinforcementHeader.leftOverhangLongitudinalDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "LongitudinalDistances":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.longitudinalDistancesUnit, tempList1[index].ToString(), reinforcementHeader.longitudinalDistancesDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.longitudinalDistancesUnit, tempList2[index].ToString(), reinforcementHeader.longitudinalDistancesDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.longitudinalDistancesUnit, tempList1[index].ToString(), reinforcementHeader.longitudinalDistancesDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "RightOverhangCross":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangCrossUnit, tempList1[index].ToString(), reinforcementHeader.rightOverhangCrossDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangCrossUnit, tempList2[index].ToString(), reinforcementHeader.rightOverhangCrossDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangCrossUnit, tempList1[index].ToString(), reinforcementHeader.rightOverhangCrossDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "RightOverhangLongitudinal":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangLongitudinalUnit, tempList1[index].ToString(), reinforcementHeader.rightOverhangLongitudinalDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangLongitudinalUnit, tempList2[index].ToString(), reinforcementHeader.rightOverhangLongitudinalDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangLongitudinalUnit, tempList1[index].ToString(), reinforcementHeader.rightOverhangLongitudinalDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "StartFromPlaneOffset":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.startFromPlaneOffsetUnit, tempList1[index].ToString(), reinforcementHeader.startFromPlaneOffsetDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.startFromPlaneOffsetUnit, tempList2[index].ToString(), reinforcementHeader.startFromPlaneOffsetDec).ToString()+ "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.startFromPlaneOffsetUnit, tempList1[index].ToString(), reinforcementHeader.startFromPlaneOffsetDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "StartHookLength":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.startHookLengthUnit, tempList1[index].ToString(), reinforcementHeader.startHookLengthDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.startHookLengthUnit, tempList2[index].ToString(), reinforcementHeader.startHookLengthDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.startHookLengthUnit, tempList1[index].ToString(), reinforcementHeader.startHookLengthDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "StartPointOffsetValue":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.startPointOffsetValueUnit, tempList1[index].ToString(), reinforcementHeader.startPointOffsetValueDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.startPointOffsetValueUnit, tempList2[index].ToString(), reinforcementHeader.startPointOffsetValueDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.startPointOffsetValueUnit, tempList1[index].ToString(), reinforcementHeader.startPointOffsetValueDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "Width":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.widthUnit, tempList1[index].ToString(), reinforcementHeader.widthDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.widthUnit, tempList2[index].ToString(), reinforcementHeader.widthDec).ToString() + "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.widthUnit, tempList1[index].ToString(), reinforcementHeader.widthDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								case "Spacings":
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.spacingsUnit, tempList1[index].ToString(), reinforcementHeader.spacingsDec).ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +cSCommon.FormatRoundedValue(reinforcementHeader.spacingsUnit, tempList2[index].ToString(), reinforcementHeader.spacingsDec).ToString()+ "’"  + '\t';
									}
									newReinforcement = newReinforcement + cSCommon.FormatRoundedValue(reinforcementHeader.spacingsUnit, tempList1[index].ToString(), reinforcementHeader.spacingsDec).ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
								// Columns with no case of their own are compared and written as
								// their raw ToString text, and their earlier value is appended to
								// newInfo.
								default:
									if (tempList1[index].ToString() == tempList2[index].ToString()) {
										oldReinforcement = oldReinforcement + tempList1[index].ToString() + '\t';
									}else{
									oldReinforcement = oldReinforcement + "‘" +tempList2[index].ToString()+ "’"  +  '\t';
									}
									newReinforcement = newReinforcement + tempList1[index].ToString() + '\t';
									newInfo = newInfo + tempList2[index].ToString() + '\t';
									break;
						}
					}
					// The current-values line is written directly above the earlier-values line,
					// so each pair sits together under the header.
					sw.WriteLine(newReinforcement);
					sw.WriteLine(oldReinforcement);
					
					// One summary per pair, holding whatever newInfo reached after the last
					// column; it is added even when no cell differed.
					allInfo.Add(newInfo);
				}
			}
			
			// Same gating as the changed section: checkbox set and list non-empty.
			if (newCheckBox.Checked && newReinforcements.Count > 0)
			{
				// The separator depends on the changed checkbox alone, so it is written even when
				// the changed section was skipped for an empty list.
				if (changedCheckBox.Checked) { sw.WriteLine(); }
				sw.WriteLine(csLocalization.GetText("NewToolInfo") + '\t');
				string tempHeadersExport = string.Empty;
				AppendHeaderLabels(ref tempHeadersExport);
				sw.WriteLine(tempHeadersExport);
				
				for (int g = 0; g < newReinforcements.Count; g++)
				{
					var rfPropi = string.Empty;
					var tempList = newReinforcements[g] as ArrayList;
					tempList = new ArrayList(tempList.GetRange(0, tempList.Count - 1));
					// Same offset rule as above. A new row of five entries with three columns and
					// no Position_number is trimmed to entries 0 to 3, and the loop reads entries
					// 1, 2 and 3.
					int index = 0;
					if (!attributeNames.Contains("Position_number")) {
						index = 1;
					}
					for (int t = 0; t < attributeNames.Count; index++, t++)
					{
						var head = attributeNames[t];
						// There is no Grade case here, so Grade is written raw through default and
						// does not restart newInfo as it does in the changed section.
						switch(head){
						case "Position_number":
							// Concatenating the object directly turns a null entry into empty
							// text, whereas the other cases call ToString on the entry.
							rfPropi = rfPropi + tempList[index] + '\t';
							// Only Position_number restarts newInfo in this section, with the same
							// label and the word old. Without that column, newInfo continues from
							// where the changed section left it.
							newInfo = csLocalization.GetText("PositionNumber") + "\t" + "old" + ':';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "Length":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.lengthUnit, tempList[index].ToString(), reinforcementHeader.lengthDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "Perpendicular":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.crossDistancesUnit, tempList[index].ToString(), reinforcementHeader.crossDistancesDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "EndFromPlaneOffset":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.endFromPlaneOffsetUnit, tempList[index].ToString(), reinforcementHeader.endFromPlaneOffsetDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "EndHookLength":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.endHookLengthUnit, tempList[index].ToString(), reinforcementHeader.endHookLengthDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "EndPointOffsetValue":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.endPointOffsetValueUnit, tempList[index].ToString(), reinforcementHeader.endPointOffsetValueDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "LeftOverhangCross":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangCrossUnit, tempList[index].ToString(), reinforcementHeader.leftOverhangCrossDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "LeftOverhangLongitudinal":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangLongitudinalUnit, tempList[index].ToString(), reinforcementHeader.leftOverhangLongitudinalDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "LongitudinalDistances":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.longitudinalDistancesUnit, tempList[index].ToString(), reinforcementHeader.longitudinalDistancesDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "RightOverhangCross":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangCrossUnit, tempList[index].ToString(), reinforcementHeader.rightOverhangCrossDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "RightOverhangLongitudinal":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangLongitudinalUnit, tempList[index].ToString(), reinforcementHeader.rightOverhangLongitudinalDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "StartFromPlaneOffset":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.startFromPlaneOffsetUnit, tempList[index].ToString(), reinforcementHeader.startFromPlaneOffsetDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "StartHookLength":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.startHookLengthUnit, tempList[index].ToString(), reinforcementHeader.startHookLengthDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "StartPointOffsetValue":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.startPointOffsetValueUnit, tempList[index].ToString(), reinforcementHeader.startPointOffsetValueDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "Width":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.widthUnit, tempList[index].ToString(), reinforcementHeader.widthDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						case "Spacings":
							rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.spacingsUnit, tempList[index].ToString(), reinforcementHeader.spacingsDec).ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						default:
							// Unlisted columns are written as raw text, and their value is still
							// appended to newInfo.
							rfPropi = rfPropi + tempList[index].ToString() + '\t';
							newInfo = newInfo + tempList[index].ToString() + '\t';
							break;
						}
						

					}
					// One summary per new row; this list becomes entry 1 of reportSections.
					infoListNew.Add(newInfo);
					
					sw.WriteLine(rfPropi);
				}
			}

			// Deleted rows follow the same gating: checkbox set and list non-empty.
			if (deletedCheckBox.Checked && deletedReinforcements.Count > 0)
			{
				// A separator is written if either earlier checkbox is set, whether or not those
				// sections actually had rows.
				if (changedCheckBox.Checked || newCheckBox.Checked) { sw.WriteLine(); }
				sw.WriteLine(csLocalization.GetText("DeletedToolInfo") + '\t');
				string tempHeadersExport = string.Empty;
				AppendHeaderLabels(ref tempHeadersExport);
				sw.WriteLine(tempHeadersExport);

				for (int g=0; g < deletedReinforcements.Count; g++)
				{
					var rfPropi = string.Empty;
					// Deleted rows are read in place without dropping a last entry. No summary
					// string is built for them, so they appear only in the file.
					var tempList = deletedReinforcements[g] as ArrayList;
					int index = 0;
					if (!attributeNames.Contains("Position_number")) {
						index = 1;
					}
					for (int t = 0; t < attributeNames.Count; index++, t++)
					{
						var head = attributeNames[t];
						// With no Position_number or Grade case here, both columns fall to default
						// and are written as raw text.
						switch(head){
							
							
							case "Length":
								// The measured columns use the same unit and decimal fields as the
								// other two sections.
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.lengthUnit, tempList[index].ToString(), reinforcementHeader.lengthDec).ToString() + '\t';
								break;
							case "Perpendicular":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.crossDistancesUnit, tempList[index].ToString(), reinforcementHeader.crossDistancesDec).ToString() + '\t';
								break;
							case "EndFromPlaneOffset":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.endFromPlaneOffsetUnit, tempList[index].ToString(), reinforcementHeader.endFromPlaneOffsetDec).ToString() + '\t';
								break;
							case "EndHookLength":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.endHookLengthUnit, tempList[index].ToString(), reinforcementHeader.endHookLengthDec).ToString() + '\t';
								break;
							case "EndPointOffsetValue":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.endPointOffsetValueUnit, tempList[index].ToString(), reinforcementHeader.endPointOffsetValueDec).ToString() + '\t';
								break;
							case "LeftOverhangCross":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangCrossUnit, tempList[index].ToString(), reinforcementHeader.leftOverhangCrossDec).ToString() + '\t';
								break;
							case "LeftOverhangLongitudinal":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.leftOverhangLongitudinalUnit, tempList[index].ToString(), reinforcementHeader.leftOverhangLongitudinalDec).ToString() + '\t';
								break;
							case "LongitudinalDistances":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.longitudinalDistancesUnit, tempList[index].ToString(), reinforcementHeader.longitudinalDistancesDec).ToString() + '\t';
								break;
							case "RightOverhangCross":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangCrossUnit, tempList[index].ToString(), reinforcementHeader.rightOverhangCrossDec).ToString() + '\t';
								break;
							case "RightOverhangLongitudinal":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.rightOverhangLongitudinalUnit, tempList[index].ToString(), reinforcementHeader.rightOverhangLongitudinalDec).ToString() + '\t';
								break;
							case "StartFromPlaneOffset":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.startFromPlaneOffsetUnit, tempList[index].ToString(), reinforcementHeader.startFromPlaneOffsetDec).ToString() + '\t';
								break;
							case "StartHookLength":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.startHookLengthUnit, tempList[index].ToString(), reinforcementHeader.startHookLengthDec).ToString() + '\t';
								break;
							case "StartPointOffsetValue":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.startPointOffsetValueUnit, tempList[index].ToString(), reinforcementHeader.startPointOffsetValueDec).ToString() + '\t';
								break;
							case "Width":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.widthUnit, tempList[index].ToString(), reinforcementHeader.widthDec).ToString() + '\t';
								break;
							case "Spacings":
								rfPropi = rfPropi + cSCommon.FormatRoundedValue(reinforcementHeader.spacingsUnit, tempList[index].ToString(), reinforcementHeader.spacingsDec).ToString() + '\t';
								break;
							default:
								rfPropi = rfPropi + tempList[index].ToString() + '\t';
								break;
						}
						
					}
					sw.WriteLine(rfPropi);
				}
			}
			// Closing flushes the buffered text and releases the file, which must happen before
			// Process.Start so the opened file is complete.
			sw.Close();
			// Passing a file path to Process.Start opens it in the program associated with its
			// extension through the shell.
			if (aboutLogCheckBox.Checked) { Process.Start(fileName);}
			
			// reportSections is filled in a fixed order: changed summaries, new summaries, then
			// the marker string.
			reportSections.Add(allInfo);
			reportSections.Add(infoListNew);
			
			reportSections.Add("AMessage");
		}

    }
}
