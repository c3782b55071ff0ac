/*
 * Builds the bolt section of a report through an ExcelSheetWriter: one method writes the heading
 * row and the other writes one bolt's values and also collects them as tab-separated text. Both
 * walk the shared attributeNames2 list in its own order and write only the entries whose
 * boltHeader flag is set, so a heading and its value appear in the same relative position.
 * Headings and labels come from csLocalization. The heading method also returns where the bolt id
 * sits among a row's values. The row method reads its values from an ArrayList, moving through it
 * by an index that some entries advance by more than one and some leave unchanged.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Collections;

using Tekla.Structures.Model;
using Tekla.Structures.Dialog;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog.UIControls;

using pelnovel;

using TSM = Tekla.Structures.Model;
using TSUI = Tekla.Structures.Model.UI;
using TSD = Tekla.Structures.Dialog;

namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
	{
		#region private functions
		/// <summary>
		/// Writes one heading cell per enabled bolt attribute, in the order of attributeNames2.
		/// Returns the index of "No." in that list plus an offset from the "O", distance and
		/// moved-bolt entries before it, which is the id's place in a bolt row; 0 when "No." is
		/// absent, as the id is then the row's first field.
		/// </summary>
		private int CountMarkedItems(ExcelSheetWriter writer)
		{
			// Stays -1 until "No." is found and enabled.
			int headerCount = -1;
			// Offset added to the index of "No." at the end. It is lowered by "O" and raised by
			// distance and moved-bolt entries.
			int height = 0;

			for (int j = 0; j < attributeNames2.Count; j++)
			{
				string test = attributeNames2[j];

				switch (test)
				{
					case "No.":
						{
							// The id column exists only when its flag is set. A list that has
							// "No." with the flag off therefore still returns 0.
							if (boltHeader.id)
							{
								writer.WriteCell(csLocalization.GetText("ID"), new ExcelSheetWriter.CellStyle[0]);
								headerCount = j;
							}
						};
						break;

					case "O":
						{
							if (boltHeader.newOrigin)
							{
								// "O" gets an empty heading column. It lowers the offset by one
								// wherever it stands in the list, including after "No.".
								writer.NextColumn();
								height -= 1;
							}
						};
						break;

					case "Size:":
						{
							if (boltHeader.size)
							{
								writer.WriteCell(csLocalization.GetText("Size"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Standard:":
						{
							if (boltHeader.standard)
							{
								writer.WriteCell(csLocalization.GetText("Standard"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Type:":
						{
							if (boltHeader.type)
							{
								writer.WriteCell(csLocalization.GetText("Type"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "L:":
						{
							if (boltHeader.length)
							{
								writer.WriteCell(csLocalization.GetText("Length"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Num:":
						{
							if (boltHeader.number)
							{
								writer.WriteCell(csLocalization.GetText("Number"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Shape:":
						{
							if (boltHeader.shape)
							{
								writer.WriteCell(csLocalization.GetText("Shape"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "T:":
						{
							if (boltHeader.tolerance)
							{
								writer.WriteCell(csLocalization.GetText("Tolerance"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Hole Type:":
						{
							if (boltHeader.holeType)
							{
								writer.WriteCell(csLocalization.GetText("Hole_Type"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "X:":
						{
							if (boltHeader.slottedHoleX)
							{
								writer.WriteCell(csLocalization.GetText("Slotted_Hole_X"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Y:":
						{
							if (boltHeader.slottedHoleY)
							{
								writer.WriteCell(csLocalization.GetText("Slotted_Hole_Y"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Rotate:":
						{
							if (boltHeader.rotateSlots)
							{
								writer.WriteCell(csLocalization.GetText("Slot_Rotation"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "AW:":
						{
							if (boltHeader.bolt)
							{
								writer.WriteCell(csLocalization.GetText("AW_/_BN"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "1st Washer:":
						{
							if (boltHeader.washer1)
							{
								writer.WriteCell(csLocalization.GetText("Washer_1"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "1st Hole:":
						{
							if (boltHeader.hole1)
							{
								writer.WriteCell(csLocalization.GetText("Hole_1"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "2nd Hole:":
						{
							if (boltHeader.hole2)
							{
								writer.WriteCell(csLocalization.GetText("Hole_2"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "3rd Hole:":
						{
							if (boltHeader.hole3)
							{
								writer.WriteCell(csLocalization.GetText("Hole_3"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "4th Hole:":
						{
							if (boltHeader.hole4)
							{
								writer.WriteCell(csLocalization.GetText("Hole_4"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "5th Hole:":
						{
							if (boltHeader.hole5)
							{
								writer.WriteCell(csLocalization.GetText("Hole_5"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "2nd Washer:":
						{
							if (boltHeader.washer2)
							{
								writer.WriteCell(csLocalization.GetText("Washer_2"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "3rd Washer:":
						{
							if (boltHeader.washer3)
							{
								writer.WriteCell(csLocalization.GetText("Washer_3"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "1st Nut:":
						{
							if (boltHeader.nut1)
							{
								writer.WriteCell(csLocalization.GetText("Nut_1"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "2nd Nut:":
						{
							if (boltHeader.nut2)
							{
								writer.WriteCell(csLocalization.GetText("Nut_2"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "Part to be Bolted To:":
						{
							if (boltHeader.partToBoldTo)
							{
								writer.WriteCell(csLocalization.GetText("Part_to_be_Bolted_To"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "1st Part:":
						{
							if (boltHeader.part1)
							{
								writer.WriteCell(csLocalization.GetText("Part_1"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "2nd Part:":
						{
							if (boltHeader.part2)
							{
								writer.WriteCell(csLocalization.GetText("Part_2"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "3rd Part:":
						{
							if (boltHeader.part3)
							{
								writer.WriteCell(csLocalization.GetText("Part_3"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "4th Part:":
						{
							if (boltHeader.part4)
							{
								writer.WriteCell(csLocalization.GetText("Part_4"), new ExcelSheetWriter.CellStyle[0]);
							}
						};
						break;

					case "DIST BETW BLT:":
						{
							if (boltHeader.distanceBetweenBolt)
							{
								writer.WriteCell(csLocalization.GetText("Distance_Between_Bolts"), new ExcelSheetWriter.CellStyle[0]);
								// Only entries before "No." change the offset, because headerCount
								// is still -1 until "No." has been seen.
								if (headerCount < 0)
								{
									height += 1;
								}
							}
						};
						break;

					case "SL:":
						{
							if (boltHeader.movedBolts)
							{
								writer.WriteCell(csLocalization.GetText("Moved_Bolts"), new ExcelSheetWriter.CellStyle[0]);
								// Moved bolts add two to the offset, again only before "No.".
								if (headerCount < 0)
								{
									height += 2;
								}
							}
						};
						break;

					default:
						{
							// The upper-casing makes the "AU1-AU6" prefix test case-insensitive.
							// The template test below compares case-sensitively.
							if (boltHeader.uda && attributeNames2[j].ToUpper().StartsWith("AU1-AU6"))
							{
								// Drops the first four characters of the entry. The heading is the
								// localized "UDA_(" text, a tab, and then the remainder.
								string text = attributeNames2[j].Substring(4, attributeNames2[j].Length - 4);
								writer.WriteCell(csLocalization.GetText("UDA_(") + "\t" + text, new ExcelSheetWriter.CellStyle[0]);
							}
							else
							{
								// Tried only for names that did not pass the UDA test. Names
								// matching neither test write nothing.
								if (boltHeader.template && attributeNames2[j].StartsWith("CORP TEMPLATE"))
								{
									// Drops the first nine characters of the entry for the
									// template heading, which is built the same way as the UDA
									// one.
									string text2 = attributeNames2[j].Substring(9, attributeNames2[j].Length - 9);
									writer.WriteCell(csLocalization.GetText("Bolt_Template_(") + "\t" + text2, new ExcelSheetWriter.CellStyle[0]);
								}
							}
						};
						break;
				}
			}

			// Example: for ["DIST BETW BLT:", "SL:", "No."] with all flags on, height is 1+2=3 and
			// headerCount is 2, so the result is 5. For ["O", "No."] with both flags on, height is
			// -1 and headerCount is 1, so the result is 0.
			return headerCount < 0 ? 0 : headerCount + height;
		}

		/// <summary>
		/// Writes one bolt row to table1 and appends the same fields to tabbedLines, each followed
		/// by a tab. headerRow is the index into values. Every entry advances it by one at the loop
		/// end, whether or not its flag is set, except where a case adjusts it. Example: for
		/// ["Size:", "DIST BETW BLT:", "L:"] with no "No.", Size reads values[1], the distance
		/// entry moves the index from 2 to 4, and L reads values[4].
		/// </summary>
		private void AppendTokenText(ref string tabbedLines, ExcelSheetWriter table1, ArrayList values, RevisionReportParser csHelper, bool defaultUnits)
		{
			int headerRow = 0;
			bool containsNumber = attributeNames2.Contains("No.");
			// Without "No." the first value, values[0], is skipped. This matches the id being the
			// row's first field in that case.
			if (!containsNumber)
			{
				headerRow = 1;
			}
			for (int r = 0; r < attributeNames2.Count; r++)
			{
				switch (attributeNames2[r])
				{
					case "No.":
						{
							if (boltHeader.id)
							{
								// Appended after anything already written for entries listed
								// before "No.".
								tabbedLines = tabbedLines + csLocalization.GetText("ID") + "\t";
								// When other entries precede "No.", this reads the value at their
								// combined position, not values[0].
								tabbedLines += values[headerRow].ToString() + "\t";
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
							}
						}
						break;

					case "O":
						{
							if (boltHeader.newOrigin)
							{
								// When defaultUnits is false, the "O" column gets the localized
								// QR-Code label instead of the "O" label.
								if (!defaultUnits)
								{
									table1.WriteCell(csLocalization.GetText("QR-Code"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								}
								else
								{
									table1.WriteCell(csLocalization.GetText("O"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								}
							}
							// Cancels the loop's increment, so "O" uses up no value from the list.
							headerRow--;
						}
						break;

					case "Size:":
						{
							if (boltHeader.size)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "Standard:":
						{
							if (boltHeader.standard)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "Type:":
						{
							if (boltHeader.type)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "L:":
						{
							if (boltHeader.length)
							{
								// The raw length is rounded by FormatRoundedValue using the length
								// unit and the decimal count from boltHeader. The decimal point is
								// then turned into a comma in both the cell and the text.
								table1.WriteCell(csHelper.FormatRoundedValue(boltHeader.lengthUnit, values[headerRow].ToString(), boltHeader.lengthDec).ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines = tabbedLines + csHelper.FormatRoundedValue(boltHeader.lengthUnit, values[headerRow].ToString(), boltHeader.lengthDec).ToString().Replace(".", ",") + "\t";
							}
						}
						break;

					case "Num:":
						{
							if (boltHeader.number)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "Shape:":
						{
							if (boltHeader.shape)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "T:":
						{
							if (boltHeader.tolerance)
							{
								// Tolerance goes through the same rounding and comma replacement,
								// with its own unit and decimal count.
								table1.WriteCell(csHelper.FormatRoundedValue(boltHeader.toleranceUnit, values[headerRow].ToString(), boltHeader.toleranceDec).ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines = tabbedLines + csHelper.FormatRoundedValue(boltHeader.toleranceUnit, values[headerRow].ToString(), boltHeader.toleranceDec).ToString().Replace(".", ",") + "\t";
							}
						}
						break;

					case "Hole Type:":
						{
							if (boltHeader.holeType)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "X:":
					case "Y:":
						{
							// Either slotted-hole flag writes both X and Y. Only the cell gets a
							// comma for the decimal point; the text keeps the raw value.
							if (boltHeader.slottedHoleX || boltHeader.slottedHoleY)
							{
								table1.WriteCell(values[headerRow].ToString().Replace(".", ","), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "Rotate:":
						{
							if (boltHeader.rotateSlots)
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
						}
						break;

					case "AW:":
						{
							if (boltHeader.bolt)
							{
								// The value is compared as text, ignoring case: "TRUE" becomes the
								// localized Yes and anything else becomes No.
								table1.WriteCell((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines = tabbedLines + ((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No")) + "\t";
							}
						}
						break;

					case "1st Washer:":
					case "2nd Washer:":
					case "3rd Washer:":
						{
							// Any one washer flag turns on all three washer entries. Holes and
							// nuts below are grouped the same way.
							if (boltHeader.washer1 || boltHeader.washer2 || boltHeader.washer3)
							{
								table1.WriteCell((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines = tabbedLines + ((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No")) + "\t";
							}
						}
						break;

					case "1st Hole:":
					case "2nd Hole:":
					case "3rd Hole:":
					case "4th Hole:":
					case "5th Hole:":
						{
							if (boltHeader.hole1 || boltHeader.hole2 || boltHeader.hole3 || boltHeader.hole4 || boltHeader.hole5)
							{
								table1.WriteCell((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines = tabbedLines + ((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No")) + "\t";
							}
						}
						break;

					case "1st Nut:":
					case "2nd Nut:":
						{
							if (boltHeader.nut1 || boltHeader.nut2)
							{
								table1.WriteCell((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No"), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines = tabbedLines + ((values[headerRow].ToString().ToUpper() == "TRUE") ? csLocalization.GetText("Yes") : csLocalization.GetText("No")) + "\t";
							}
						}
						break;

					case "Part to be Bolted To:":
					case "1st Part:":
					case "2nd Part:":
					case "3rd Part:":
					case "4th Part:":
						{
							// Each part attribute is controlled by its own flag, as in the headings.
							if ((attributeNames2[r] == "Part to be Bolted To:" && boltHeader.partToBoldTo) || (attributeNames2[r] == "1st Part:" && boltHeader.part1) || (attributeNames2[r] == "2nd Part:" && boltHeader.part2) || (attributeNames2[r] == "3rd Part:" && boltHeader.part3) || (attributeNames2[r] == "4th Part:" && boltHeader.part4))
							{
								// A part value of "Error" leaves the cell empty. An empty field
								// still followed by a tab goes into the text, so later fields keep
								// their positions.
								if (values[headerRow].ToString() == "Error")
								{
									table1.NextColumn();
								}
								else
								{
									table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Center, ExcelSheetWriter.CellStyle.Bold });
								}
								tabbedLines = tabbedLines + ((values[headerRow].ToString() == "Error") ? string.Empty : values[headerRow].ToString()) + "\t";
							}
						}
						break;

					case "DIST BETW BLT:":
						{
							// Uses up two values, since the loop adds one more, and leaves one
							// empty column. No text is appended, and this happens whether or not
							// the distance flag is set.
							headerRow += 1;
							table1.NextColumn();
						}
						break;

					case "SL:":
						{
							// Uses up three values and leaves one empty column, likewise without
							// checking the moved-bolt flag.
							headerRow += 2;
							table1.NextColumn();
						}
						break;

					default:
						{
							if ((boltHeader.uda && attributeNames2[r].ToUpper().StartsWith("AU1-AU6")) || (boltHeader.template && attributeNames2[r].StartsWith("CORP TEMPLATE")))
							{
								table1.WriteCell(values[headerRow].ToString(), new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
								tabbedLines += values[headerRow].ToString() + "\t";
							}
							else
							{
								// Entries that are neither enabled UDAs nor enabled templates use
								// up no value. This differs from the named cases, which use one
								// even when their flag is off.
								headerRow--;
							}
						}
						break;
				}
				// Moves to the next value. The adjustments above are written relative to this
				// single step.
				headerRow++;
			}
		}
		#endregion
	}
}
