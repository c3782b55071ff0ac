/*
 * Builds the two text parts of a bolt report from an ordered list of attribute names,
 * attributeNames2, and a list of values. BuildSummary appends one localized heading to data for
 * each name whose boltHeader flag is set, and returns where the ID value sits in the value list.
 * AppendReportLines walks the same names again and appends the matching values, formatted, to data
 * and to a second string, components. In that walk a name normally takes one value slot, the
 * origin takes none when its header is on, the bolt distance takes two and the moved bolts take
 * three. BuildSummary applies matching corrections for names that come before the ID, so the two
 * methods must keep the same name order and slot counts to stay aligned.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Catalogs;
using TS = Tekla.Structures;
using pelnovel;
using pelnovel.FP;
using pelnovel.FP.CUT;
using pelnovel.FP.CUT.BOLT;
using System.Data.SQLite;
using TSD = Tekla.Structures.Dialog;
using Tekla.Structures.Dialog;
namespace GarbeTia
{
    public partial class MainForm : Tekla.Structures.Dialog.ApplicationFormBase
    {
        #region func
        /// <summary>
        /// Writes one localized heading line per selected bolt attribute, in the order of
        /// attributeNames2, and returns the position of the ID value in the value list. The return
        /// is idNameIndex + i, where idNameIndex is the index of "ID" in attributeNames2 and i
        /// corrects for names that take fewer or more value slots than one. For example, with names
        /// ["StandardBolt.Bolt Distance", "ID"] and both headers on, i becomes 1 and idNameIndex
        /// becomes 1, so 2 is returned. If the ID header is off, idNameIndex stays -1 and the result
        /// is -1 plus any corrections.
        /// </summary>
        private int BuildSummary(ref string data)
        {
            int idNameIndex = -1;
            int nameIndex = 0;
            // i collects the extra value slots taken by names that come before the ID: +1 for the
            // bolt distance, +2 for moved bolts and -1 for the origin. These offsets match the
            // two, three and zero slots that AppendReportLines gives those names, against the
            // usual one.
            int i = 0;
            while (nameIndex < attributeNames2.Count)
            {
                string str = attributeNames2[nameIndex];
                // The switch compares names exactly, so each case label must match its entry in
                // attributeNames2 character for character, and anything else falls to default.
                // Names whose flag is off, or that match no case and no prefix, write nothing.
                switch (str)
                {
                    case "ID":
                        {
                            if (boltHeader.id)
                            {
                                idNameIndex = nameIndex;
                                // idNameIndex records the ID's position among the names, not among the
                                // values. The corrections in i turn it into a value index.
                                data = data + csLocalization.GetText("Bolt_ID") + "\n";
                            }
                        }
                        break;
                    case "Position numbering origin x, y, z":
                        {
                            if (boltHeader.newOrigin)
                            {
                                data = data + "\n";
                                // The origin entry gets a blank heading line but has no value
                                // slot, so the index is reduced by one. Like the distance and
                                // move-bolt cases, this applies only before the ID.
                                if (idNameIndex < 0)
                                {
                                    i--;
                                }
                            }
                        }
                        break;
                    case "Profile":
                        {
                            if (boltHeader.size)
                            {
                                data = data + csLocalization.GetText("Bolt_Size") + "\n";
                            }
                        }
                        break;
                    case "Standard":
                        {
                            if (boltHeader.standard)
                            {
                                data = data + csLocalization.GetText("Bolt_Standard") + "\n";
                            }
                        }
                        break;
                    case "Type":
                        {
                            if (boltHeader.type)
                            {
                                data = data + csLocalization.GetText("Bolt_Type") + "\n";
                            }
                        }
                        break;
                    case "Length":
                        {
                            if (boltHeader.length)
                            {
                                data = data + csLocalization.GetText("Bolt_Length") + "\n";
                            }
                        }
                        break;
                    case "Number":
                        {
                            if (boltHeader.number)
                            {
                                data = data + csLocalization.GetText("Bolt_Number") + "\n";
                            }
                        }
                        break;
                    case "Shape":
                        {
                            if (boltHeader.shape)
                            {
                                data = data + csLocalization.GetText("Bolt_Shape") + "\n";
                            }
                        }
                        break;
                    case "Tolerance":
                        {
                            if (boltHeader.tolerance)
                            {
                                data = data + csLocalization.GetText("Bolt_Tolerance") + "\n";
                            }
                        }
                        break;
                    case "BoltHoleType":
                        {
                            if (boltHeader.holeType)
                            {
                                data = data + csLocalization.GetText("Bolt_Type_Of_Hole") + "\n";
                            }
                        }
                        break;
                    case "BoltHoleSlotExtensionX":
                        {
                            if (boltHeader.slottedHoleX)
                            {
                                data = data + csLocalization.GetText("Bolt_Slotted_Hole_X") + "\n";
                            }
                        }
                        break;
                    case "BoltHoleSlotExtensionY":
                        {
                            if (boltHeader.slottedHoleY)
                            {
                                data = data + csLocalization.GetText("Bolt_Slotted_Hole_Y") + "\n";
                            }
                        }
                        break;
                    case "BoltHoleRotateSlots":
                        {
                            if (boltHeader.rotateSlots)
                            {
                                data = data + csLocalization.GetText("Bolt_Rotate_Slots") + "\n";
                            }
                        }
                        break;
                    case "Bolt":
                        {
                            if (boltHeader.bolt)
                            {
                                data = data + csLocalization.GetText("Bolt_Bolt") + "\n";
                            }
                        }
                        break;
                    case "StandardWasher1.Washer Count":
                        {
                            if (boltHeader.washer1)
                            {
                                data = data + csLocalization.GetText("Bolt_Rotate_Washer1") + "\n";
                            }
                        }
                        break;
                    case "StandardWasherPlateHole1.BehindWasher1":
                        {
                            if (boltHeader.hole1)
                            {
                                data = data + csLocalization.GetText("Bolt_Hole1") + "\n";
                            }
                        }
                        break;
                    case "StandardWasherPlateHole2.BehindWasher1":
                        {
                            if (boltHeader.hole2)
                            {
                                data = data + csLocalization.GetText("Bolt_Hole2") + "\n";
                            }
                        }
                        break;
                    case "StandardWasherPlateHole3.BehindWasher1":
                        {
                            if (boltHeader.hole3)
                            {
                                data = data + csLocalization.GetText("Bolt_Hole3") + "\n";
                            }
                        }
                        break;
                    case "StandardWasherPlateHole4.BehindWasher1":
                        {
                            if (boltHeader.hole4)
                            {
                                data = data + csLocalization.GetText("Bolt_Hole4") + "\n";
                            }
                        }
                        break;
                    case "StandardWasherPlateHole5.BehindWasher1":
                        {
                            if (boltHeader.hole5)
                            {
                                data = data + csLocalization.GetText("Bolt_Hole5") + "\n";
                            }
                        }
                        break;
                    case "StandardWasher2.Washer Count":
                        {
                            if (boltHeader.washer2)
                            {
                                data = data + csLocalization.GetText("Bolt_Rotate_Washer2") + "\n";
                            }
                        }
                        break;
                    case "StandardWasher3.Washer Count":
                        {
                            if (boltHeader.washer3)
                            {
                                data = data + csLocalization.GetText("Bolt_Rotate_Washer3") + "\n";
                            }
                        }
                        break;
                    case "StandardNut1.Nut Count":
                        {
                            if (boltHeader.nut1)
                            {
                                data = data + csLocalization.GetText("Bolt_Rotate_Nut1") + "\n";
                            }
                        }
                        break;
                    case "StandardNut2.Nut Count":
                        {
                            if (boltHeader.nut2)
                            {
                                data = data + csLocalization.GetText("Bolt_Rotate_Nut2") + "\n";
                            }
                        }
                        break;
                    case "StandardBolt.Bolt Distance":
                        {
                            if (boltHeader.distanceBetweenBolt)
                            {
                                data = data + csLocalization.GetText("Bolt_Distance") + "\n";
                                // Corrections count only while the ID has not been met, because
                                // slots taken after the ID do not move the ID value. Once
                                // idNameIndex is set, this branch adds nothing.
                                if (idNameIndex < 0)
                                {
                                    i++;
                                }
                            }
                        }
                        break;
                    case "StandardBolt.Move Bolts":
                        {
                            if (boltHeader.movedBolts)
                            {
                                data = data + csLocalization.GetText("Bolt_Moved_Bolts") + "\n";
                                // Moved bolts take three value slots in AppendReportLines, two
                                // more than usual. Example: names ["StandardBolt.Move Bolts",
                                // "Profile", "ID"] with all flags on give i = 2 and idNameIndex =
                                // 2, so 4 is returned. AppendReportLines reads the ID from
                                // values[4], because slots 0 to 2 go to the moved bolts and slot 3
                                // to Profile.
                                if (idNameIndex < 0)
                                {
                                    i += 2;
                                }
                            }
                        }
                        break;
                    case "CustomPartToBoldTo":
                        {
                            if (boltHeader.partToBoldTo)
                            {
                                data = data + csLocalization.GetText("Bolt_CustomPartToBoldTo") + "\n";
                            }
                        }
                        break;
                    case "CustomPart1":
                        {
                            if (boltHeader.part1)
                            {
                                data = data + csLocalization.GetText("Bolt_CustomPart1") + "\n";
                            }
                        }
                        break;
                    case "CustomPart2":
                        {
                            if (boltHeader.part2)
                            {
                                data = data + csLocalization.GetText("Bolt_CustomPart2") + "\n";
                            }
                        }
                        break;
                    case "CustomPart3":
                        {
                            if (boltHeader.part3)
                            {
                                data = data + csLocalization.GetText("Bolt_CustomPart3") + "\n";
                            }
                        }
                        break;
                    case "CustomPart4":
                        {
                            if (boltHeader.part4)
                            {
                                data = data + csLocalization.GetText("Bolt_CustomPart4") + "\n";
                            }
                        }
                        break;
                    default:
                        {
                            // User attribute names are matched by a "TS" start in any letter case,
                            // but the heading keeps only the text after the first four characters.
                            // Substring throws ArgumentOutOfRangeException on a name shorter than
                            // four characters.
                            if (boltHeader.uda && attributeNames2[nameIndex].ToUpper().StartsWith("TS"))
                            {
                                string digits = attributeNames2[nameIndex].Substring(4, attributeNames2[nameIndex].Length - 4);
                                data = data + csLocalization.GetText("Bolt_Prefix") + " " + digits + "\n";
                            }
                            else if (boltHeader.template && attributeNames2[nameIndex].StartsWith(pelnovel.FP.CUT.BOLT.BS.prefixBDHP))
                            {
                                // Template names start with BS.prefixBDHP, and the heading keeps
                                // the text after the first nine characters. This branch is reached
                                // only when the user attribute test above fails, so a name that
                                // passes both tests gets the user attribute heading.
                                string digits = attributeNames2[nameIndex].Substring(9, attributeNames2[nameIndex].Length - 9);
                                data = data + csLocalization.GetText("Bolt_Prefix_Distance") + " " + digits + "\n";
                            }
                        }
                        break;
                }
                nameIndex++;
            }
            // Example: names ["Position numbering origin x, y, z", "ID"] with both flags on give i
            // = -1 and idNameIndex = 1, so 0 is returned. That is the slot AppendReportLines reads
            // the ID from, since the origin takes no slot there.
            return idNameIndex + i;
        }

        /// <summary>
        /// Appends each selected attribute's value to data and components, walking attributeNames2
        /// in order and using i as the index into values. A known name advances i by one even when
        /// its header flag is off, so its slot is skipped rather than read by the next name. parser
        /// formats lengths and tolerances, and newOrigin picks which origin label goes into
        /// components.
        /// </summary>
        private void AppendReportLines(ref string data, ref string components, RevisionReportParser parser, ArrayList values, bool newOrigin)
        {
            bool findID = attributeNames2.Contains("ID");
            // Without an ID name, reading starts at values[1], so values[0] is never read. With an
            // ID name, reading starts at values[0].
            int i = 1;
            if (findID)
            {
                i = 0;
            }
            for (int j = 0; j < attributeNames2.Count; j++)
            {
                if (attributeNames2[j] == "ID")
                {
                    if (boltHeader.id)
                    {
                        // The ID line is appended after anything already written for names that
                        // come before "ID".
                        data = data + csLocalization.GetText("Bolt_ID") + " ";
                        // If the ID name is present but boltHeader.id is off, nothing is written
                        // and i still moves past the ID value.
                        data = data + values[i].ToString() + "\n";
                        components = components + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Position numbering origin x, y, z")
                {
                    if (boltHeader.newOrigin)
                    {
                        // newOrigin only chooses the label. The origin writes no value, and writes
                        // nothing to data.
                        if (newOrigin)
                        {
                            components = components + csLocalization.GetText("Bolt_Origin") + "\n";
                        }
                        else
                        {
                            components = components + csLocalization.GetText("Bolt_Original_Origin") + "\n";
                        }
                        // This cancels the i++ at the end of the loop, so the origin takes no
                        // value slot. With its header off, the origin skips this step, reaches
                        // that i++, and takes one slot.
                        i--;
                    }
                }
                else if (attributeNames2[j] == "Profile")
                {
                    if (boltHeader.size)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Standard")
                {
                    if (boltHeader.standard)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Type")
                {
                    if (boltHeader.type)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Length")
                {
                    if (boltHeader.length)
                    {
                        // The length is rounded by parser.FormatRoundedValue with the header's
                        // unit and decimal count, and any comma then becomes a dot, so the decimal
                        // mark does not depend on the culture. components gets a leading space
                        // that data does not.
                        components = components + " " + parser.FormatRoundedValue(boltHeader.lengthUnit, values[i].ToString(), boltHeader.lengthDec).ToString().Replace(",", ".") + "\n";
                        data = data + parser.FormatRoundedValue(boltHeader.lengthUnit, values[i].ToString(), boltHeader.lengthDec).ToString().Replace(",", ".") + "\n";
                    }
                }
                else if (attributeNames2[j] == "Number")
                {
                    if (boltHeader.number)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Shape")
                {
                    if (boltHeader.shape)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Tolerance")
                {
                    if (boltHeader.tolerance)
                    {
                        // Tolerances get the same rounding and comma-to-dot step as lengths, using
                        // the tolerance unit and decimal count, but without the leading space in
                        // components.
                        components = components + parser.FormatRoundedValue(boltHeader.toleranceUnit, values[i].ToString(), boltHeader.toleranceDec).ToString().Replace(",", ".") + "\n";
                        data = data + parser.FormatRoundedValue(boltHeader.toleranceUnit, values[i].ToString(), boltHeader.toleranceDec).ToString().Replace(",", ".") + "\n";
                    }
                }
                else if (attributeNames2[j] == "BoltHoleType")
                {
                    if (boltHeader.holeType)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "BoltHoleSlotExtensionX" || attributeNames2[j] == "BoltHoleSlotExtensionY")
                {
                    // Because the test joins the two flags, turning on either slot flag prints
                    // both the X and Y values. Each name still reads its own slot.
                    if (boltHeader.slottedHoleX || boltHeader.slottedHoleY)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "BoltHoleRotateSlots")
                {
                    if (boltHeader.rotateSlots)
                    {
                        components = components + values[i].ToString() + "\n";
                        data = data + values[i].ToString() + "\n";
                    }
                }
                else if (attributeNames2[j] == "Bolt")
                {
                    if (boltHeader.bolt)
                    {
                        // Only the text TRUE, in any letter case, counts as yes. Any other value,
                        // an empty one included, prints the localized no.
                        components = components + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                        data = data + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                    }
                }
                else if (attributeNames2[j] == "StandardWasher1.Washer Count" || attributeNames2[j] == "StandardWasher2.Washer Count" || attributeNames2[j] == "StandardWasher3.Washer Count")
                {
                    // Any one washer flag prints all the washer values. The same joined test
                    // applies to the holes, nuts and custom parts below.
                    if (boltHeader.washer1 || boltHeader.washer2 || boltHeader.washer3)
                    {
                        components = components + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                        data = data + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                    }
                }
                else if (attributeNames2[j] == "StandardWasherPlateHole1.BehindWasher1" || attributeNames2[j] == "StandardWasherPlateHole2.BehindWasher1" || attributeNames2[j] == "StandardWasherPlateHole3.BehindWasher1" || attributeNames2[j] == "StandardWasherPlateHole4.BehindWasher1" || attributeNames2[j] == "StandardWasherPlateHole5.BehindWasher1")
                {
                    if (boltHeader.hole1 || boltHeader.hole2 || boltHeader.hole3 || boltHeader.hole4 || boltHeader.hole5)
                    {
                        components = components + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                        data = data + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                    }
                }
                else if (attributeNames2[j] == "StandardNut1.Nut Count" || attributeNames2[j] == "StandardNut2.Nut Count")
                {
                    if (boltHeader.nut1 || boltHeader.nut2)
                    {
                        components = components + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                        data = data + (values[i].ToString().ToUpper() == "TRUE" ? csLocalization.GetText("Bolt_Yes") + "\n" : csLocalization.GetText("Bolt_No") + "\n");
                    }
                }
                else if (attributeNames2[j] == "CustomPartToBoldTo" || attributeNames2[j] == "CustomPart1" || attributeNames2[j] == "CustomPart2" || attributeNames2[j] == "CustomPart3" || attributeNames2[j] == "CustomPart4")
                {
                    if (boltHeader.partToBoldTo || boltHeader.part1 || boltHeader.part2 || boltHeader.part3 || boltHeader.part4)
                    {
                        // An empty part value adds one line break to components, and a filled one
                        // is wrapped in blank lines. For example, the value P1 adds "\nP1\n\n".
                        // data always gets the value, possibly empty, followed by a line break.
                        components = components + (values[i].ToString() == "" ? string.Empty : "\n" + values[i] + "\n") + "\n";
                        data = data + (values[i].ToString() == "" ? string.Empty : values[i].ToString()) + "\n";
                    }
                }
                else if (attributeNames2[j] == "StandardBolt.Bolt Distance")
                {
                    // The bolt distance takes two value slots, this i++ plus the loop's own.
                    // Nothing goes to data, components gets a blank line, and the header flag is
                    // not checked here.
                    i++;
                    components = components + "\n";
                }
                else if (attributeNames2[j] == "StandardBolt.Move Bolts")
                {
                    // Moved bolts take three slots. Example: names ["Profile", "StandardBolt.Move
                    // Bolts", "Length"] with no ID start at i = 1 and read Profile from values[1].
                    // After the moved bolts i is 5, and Length is read from values[5].
                    i += 2;
                    components = components + "\n";
                }
                else if (boltHeader.uda && attributeNames2[j].ToUpper().StartsWith("TS") || boltHeader.template && attributeNames2[j].StartsWith(pelnovel.FP.CUT.BOLT.BS.prefixBDHP))
                {
                    // User attribute and template values are written unformatted. The condition
                    // groups as (uda and a TS start) or (template and the prefix), matching the
                    // checks in BuildSummary.
                    components = components + values[i].ToString() + "\n";
                    data = data + values[i].ToString() + "\n";
                }
                else
                {
                    // Names that match nothing, including user attribute or template names whose
                    // flag is off, cancel the loop's i++ and take no value slot.
                    i--;
                }
                // Every name not adjusted above advances i by one, the usual one value slot per
                // name.
                i++;
            }
        }
        #endregion
    }
}
