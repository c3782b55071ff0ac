/*
 * Compares two saved snapshots of weld data held in the SQLite database behind dbConnection. Each
 * snapshot is picked by its position among the DATE values of the OBJECTS rows. LoadWeldChanges
 * takes its two dates from the left and right list boxes and builds its column list from the
 * parsed weld header and any attribute or template tokens. It runs changed, new and deleted
 * queries, stores each result row in changedWelds, newWelds or deletedWelds, and adds each weld id
 * to the matching PartIdRegistry list. LoadUdaChanges takes its dates from the old and new combo
 * boxes, uses the names in selectedNames, and only adds weld ids to those same registry lists.
 * Both methods open the shared connection themselves, so it must be closed when either one starts,
 * and the three check boxes decide which queries run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using Tekla.Structures.Dialog;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using Microsoft.Win32;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Returns false when a cancellation check fires, except the one just after the connection
        /// opens, which returns true. Otherwise it returns true once the queries finish, even if
        /// one of them threw and its message was shown. The left and right list boxes must each
        /// have a selection, because their indexes choose the two compared dates. The header, token
        /// and column fields are rebuilt on every call, but the row lists and id registries are
        /// only added to.
        /// </summary>
        bool LoadWeldChanges(DoWorkEventArgs e)
        {
            // Here the revision list serves only as input to the parser below.
            List<string> udaFilteredArray = BuildRevisionList(true, false);

            // A new token list is made before WeldHeader receives it by ref, so tokens from an
            // earlier run cannot carry into this one.
            skipTokens = new List<string>();
            weldHeader = new WeldHeader(ref skipTokens);

            RevisionReportParser parser = new RevisionReportParser(this);
            // The parser sets the weldHeader flags and fills skipTokens. The loop below walks
            // skipTokens in order, so that order sets the order of the SELECT columns and of
            // activeColumns.
            parser.ParseWeldHeader(ref weldHeader, ref skipTokens, udaFilteredArray);

            // activeColumns gets one header name per chosen column below. The "origin New" entry
            // is added without any SQL fragment, so its entries need not line up one to one with
            // the result columns.
            activeColumns = new List<string>();


            // This check comes before the connection opens, so leaving here needs no cleanup.
            if (CheckCancellation(e))
            {
                return false;
            }

            // Opening throws if the connection is already open, so no other call may hold it at
            // this point.
            dbConnection.Open();
            string selectUDAsformated = string.Empty;
            SQLiteCommand sQLiteCommand = new SQLiteCommand();
            sQLiteCommand.Connection = dbConnection;
            // Every DATE is collected in row order. A box's selected index is later used directly
            // as a position in this list, so the boxes must show the dates in the same order as
            // these rows.
            sQLiteCommand.CommandText = "SELECT DATE from OBJECTS;";

            // The connection was opened above, so it is closed before leaving.
            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return true;
            }

            List<int> dateList = new List<int>();
            // Read errors are swallowed, leaving dateList with whatever rows were read before the
            // failure, possibly none.
            try
            {
                SQLiteDataReader rdr = sQLiteCommand.ExecuteReader();

                while (rdr.Read())
                {
                    dateList.Add(rdr.GetInt32(0));
                }
                rdr.Close();
            }
            catch
            { }

            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return false;
            }

            // Holds each attribute or template name with its prefix removed and its quote
            // characters left undoubled, in the form used for logging and parameter binding.
            List<string> udaSingleQuotes = new List<string>();

            // posNew is the result column that holds the weld id for the changed, new and deleted
            // rows. posOld is the column read from the udaCommand rows.
            int posNew = 1;
            int posOld = 0;
            // When the token matched by the weld_ID flag is missing from skipTokens, its fragment
            // goes first and posNew becomes 0. For example, tokens without it start the column
            // text with that fragment, and ids are then read from column 0.
            if (!skipTokens.Contains(StringTable.Decode(41724)))
            {
                posNew = 0;
                selectUDAsformated += StringTable.Decode(41604);
            }

            // For each recognised token whose weldHeader flag is set, its SQL fragment is appended
            // and its name goes into activeColumns. Tokens whose flag is off are skipped, and
            // tokens matching no branch add nothing.
            for (int k = 0; k < skipTokens.Count; k++)
            {

                string property = skipTokens[k];
                if (property == StringTable.Decode(45918))
                {
                    if (weldHeader.weld_GUID)
                    {
                        // posOld is one less than the token's index. For example, the GUID token
                        // at index 3 gives posOld 2, the column read as the id from the udaCommand
                        // rows.
                        posOld = k - 1;
                        selectUDAsformated += StringTable.Decode(42337);
                        activeColumns.Add(StringTable.Decode(45918));
                    }
                }
                else if (property == StringTable.Decode(41724))
                {
                    if (weldHeader.weld_ID)
                    {
                        // This replaces the defaults set before the loop. For example, the ID
                        // token at index 1 makes posNew 0.
                        posNew = k - 1;
                        selectUDAsformated += StringTable.Decode(41604);
                        activeColumns.Add(StringTable.Decode(41724));
                    }
                }
                else if (property == "origin New")
                {
                    // Only marks the column as active; no column is added to the SELECT for it.
                    if (weldHeader.origin_New)
                    {
                        activeColumns.Add("origin New");
                    }
                }
                else if (property == StringTable.Decode(41615))
                {
                    if (weldHeader.weld_Type)
                    {
                        selectUDAsformated += StringTable.Decode(42358);
                        activeColumns.Add(StringTable.Decode(41615));
                    }
                }
                else if (property == StringTable.Decode(41617))
                {
                    if (weldHeader.angle_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42363);
                        activeColumns.Add(StringTable.Decode(41617));
                    }
                }
                else if (property == StringTable.Decode(41637))
                {
                    if (weldHeader.angle_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42250);
                        activeColumns.Add(StringTable.Decode(41637));
                    }
                }
                else if (property == StringTable.Decode(41641))
                {
                    if (weldHeader.around_Weld)
                    {
                        selectUDAsformated += StringTable.Decode(42265);
                        activeColumns.Add(StringTable.Decode(41641));
                    }
                }
                else if (property == StringTable.Decode(41661))
                {
                    if (weldHeader.connect_Assemblies)
                    {
                        selectUDAsformated += StringTable.Decode(42280);
                        activeColumns.Add(StringTable.Decode(41661));
                    }
                }
                else if (property == StringTable.Decode(41800))
                {
                    if (weldHeader.contour_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42438);
                        activeColumns.Add(StringTable.Decode(41800));
                    }
                }
                else if (property == StringTable.Decode(41822))
                {
                    if (weldHeader.contour_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42455);
                        activeColumns.Add(StringTable.Decode(41822));
                    }
                }
                else if (property == StringTable.Decode(41836))
                {
                    if (weldHeader.effective_Throat_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42464);
                        activeColumns.Add(StringTable.Decode(41836));
                    }
                }
                else if (property == StringTable.Decode(41851))
                {
                    if (weldHeader.effective_Throat_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42489);
                        activeColumns.Add(StringTable.Decode(41851));
                    }
                }
                else if (property == StringTable.Decode(41746))
                {
                    if (weldHeader.electrode_Classification)
                    {
                        selectUDAsformated += StringTable.Decode(42386);
                        activeColumns.Add(StringTable.Decode(41746));
                    }
                }
                else if (property == StringTable.Decode(41771))
                {
                    if (weldHeader.electrode_Coefficient)
                    {
                        selectUDAsformated += StringTable.Decode(42422);
                        activeColumns.Add(StringTable.Decode(41771));
                    }
                }
                else if (property == StringTable.Decode(41921))
                {
                    if (weldHeader.electrode_Strength)
                    {
                        selectUDAsformated += StringTable.Decode(42575);
                        activeColumns.Add(StringTable.Decode(41921));
                    }
                }
                else if (property == StringTable.Decode(42231))
                {
                    if (weldHeader.size_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42793);
                        activeColumns.Add(StringTable.Decode(42231));
                    }
                }
                else if (property == StringTable.Decode(42234))
                {
                    if (weldHeader.size_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42815);
                        activeColumns.Add(StringTable.Decode(42234));
                    }
                }
                else if (property == StringTable.Decode(41948))
                {
                    if (weldHeader.finish_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42597);
                        activeColumns.Add(StringTable.Decode(41948));
                    }
                }
                else if (property == StringTable.Decode(41953))
                {
                    if (weldHeader.finish_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42613);
                        activeColumns.Add(StringTable.Decode(41953));
                    }
                }
                else if (property == StringTable.Decode(41974))
                {
                    if (weldHeader.length_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42501);
                        activeColumns.Add(StringTable.Decode(41974));
                    }
                }
                else if (property == StringTable.Decode(41979))
                {
                    if (weldHeader.length_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42517);
                        activeColumns.Add(StringTable.Decode(41979));
                    }
                }
                else if (property == StringTable.Decode(41864))
                {
                    if (weldHeader.main_Object_ID)
                    {
                        selectUDAsformated += StringTable.Decode(42533);
                        activeColumns.Add(StringTable.Decode(41864));
                    }
                }
                else if (property == StringTable.Decode(41887))
                {
                    if (weldHeader.secondary_Object_ID)
                    {
                        selectUDAsformated += StringTable.Decode(42550);
                        activeColumns.Add(StringTable.Decode(41887));
                    }
                }
                else if (property == StringTable.Decode(41899))
                {
                    if (weldHeader.ndt_Inspection)
                    {
                        selectUDAsformated += StringTable.Decode(42700);
                        activeColumns.Add(StringTable.Decode(41899));
                    }
                }
                else if (property == StringTable.Decode(41914))
                {
                    if (weldHeader.pitch_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42718);
                        activeColumns.Add(StringTable.Decode(41914));
                    }
                }
                else if (property == StringTable.Decode(42062))
                {
                    if (weldHeader.pitch_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42733);
                        activeColumns.Add(StringTable.Decode(42062));
                    }
                }
                else if (property == StringTable.Decode(42066))
                {
                    if (weldHeader.position_Weld)
                    {
                        selectUDAsformated += StringTable.Decode(42748);
                        activeColumns.Add(StringTable.Decode(42066));
                    }
                }
                else if (property == StringTable.Decode(42080))
                {
                    if (weldHeader.prefix_Above_Line)
                    {
                        selectUDAsformated += StringTable.Decode(42637);
                        activeColumns.Add(StringTable.Decode(42080));
                    }
                }
                else if (property == StringTable.Decode(42098))
                {
                    if (weldHeader.prefix_Below_Line)
                    {
                        selectUDAsformated += StringTable.Decode(42649);
                        activeColumns.Add(StringTable.Decode(42098));
                    }
                }
                else if (property == StringTable.Decode(41996))
                {
                    if (weldHeader.proces_Type)
                    {
                        selectUDAsformated += StringTable.Decode(42677);
                        activeColumns.Add(StringTable.Decode(41996));
                    }
                }
                else if (property == StringTable.Decode(42000))
                {
                    if (weldHeader.reference_Text)
                    {
                        selectUDAsformated += StringTable.Decode(42820);
                        activeColumns.Add(StringTable.Decode(42000));
                    }
                }
                else if (property == StringTable.Decode(42023))
                {
                    if (weldHeader.root_Face_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42838);
                        activeColumns.Add(StringTable.Decode(42023));
                    }
                }
                else if (property == StringTable.Decode(42039))
                {
                    if (weldHeader.root_Face_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42848);
                        activeColumns.Add(StringTable.Decode(42039));
                    }
                }
                else if (property == StringTable.Decode(42183))
                {
                    if (weldHeader.root_Opening_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42866);
                        activeColumns.Add(StringTable.Decode(42183));
                    }
                }
                else if (property == StringTable.Decode(42194))
                {
                    if (weldHeader.root_Opening_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42767);
                        activeColumns.Add(StringTable.Decode(42194));
                    }
                }
                else if (property == StringTable.Decode(42221))
                {
                    if (weldHeader.shop_Weld)
                    {
                        selectUDAsformated += StringTable.Decode(42788);
                        activeColumns.Add(StringTable.Decode(42221));
                    }
                }
                else if (property == StringTable.Decode(42125))
                {
                    if (weldHeader.type_Above)
                    {
                        selectUDAsformated += StringTable.Decode(42962);
                        activeColumns.Add(StringTable.Decode(42125));
                    }
                }
                else if (property == StringTable.Decode(42128))
                {
                    if (weldHeader.type_Below)
                    {
                        selectUDAsformated += StringTable.Decode(42976);
                        activeColumns.Add(StringTable.Decode(42128));
                    }
                }
                else if (property == StringTable.Decode(45657))
                {
                    if (weldHeader.standard)
                    {
                        selectUDAsformated += StringTable.Decode(42957);
                        activeColumns.Add(StringTable.Decode(45657));
                    }
                }
                else if (property == StringTable.Decode(42139))
                {
                    if (weldHeader.weld_Number)
                    {
                        selectUDAsformated += StringTable.Decode(42998);
                        activeColumns.Add(StringTable.Decode(42139));
                    }
                }
                else if (property == "Weld Number Prefix")
                {
                    if (weldHeader.weld_Number_Prefix)
                    {
                        selectUDAsformated += StringTable.Decode(42885);
                        activeColumns.Add("Weld Number Prefix");
                    }
                }
                else if (property == "WELD_CHANGED_GLOBAL")
                {
                    if (weldHeader.weld_Changed_Global)
                    {
                        selectUDAsformated += StringTable.Decode(42898);
                        activeColumns.Add("WELD_CHANGED_GLOBAL");
                    }
                }
                else if (property == "WELD_CHANGED_LOCAL")
                {
                    if (weldHeader.weld_Changed_Local)
                    {
                        selectUDAsformated += StringTable.Decode(55408);
                        activeColumns.Add("WELD_CHANGED_LOCAL");
                    }
                }
                else if (property == "Total_Points")
                {
                    if (weldHeader.total_Points)
                    {
                        // Adds the literal LENGTH column with its own ", " separator under the
                        // Total_Points header.
                        selectUDAsformated += "LENGTH" + ", ";
                        activeColumns.Add("Total_Points");
                    }
                }
                else if (skipTokens[k].ToUpper().StartsWith("UDA_"))
                {
                    if (weldHeader.uda)
                    {
                        // Only activeColumns is kept free of repeated names; the fragment below is
                        // appended on every match.
                        if (!activeColumns.Contains(skipTokens[k]))
                        {
                            activeColumns.Add(skipTokens[k]);
                        }
                        // Removes the four-character "UDA_" prefix, doubles any embedded double
                        // quote and wraps the name in double quotes so SQLite reads it as one
                        // quoted identifier. For example, UDA_NAME"A becomes "NAME""A", in the
                        // column text.
                        selectUDAsformated = selectUDAsformated + "\"" + skipTokens[k].Substring(4, skipTokens[k].Length - 4).Replace("\"", "\"\"") + "\"" + ", ";
                        // The raw name is kept so it can be bound as a parameter value later; for
                        // UDA_NAME"A this stores NAME"A.
                        udaSingleQuotes.Add(skipTokens[k].Substring(4, skipTokens[k].Length - 4));
                    }
                }
                else if (skipTokens[k].StartsWith("TEMPLATE_"))
                {
                    if (weldHeader.template)
                    {
                        if (!activeColumns.Contains(skipTokens[k]))
                        {
                            activeColumns.Add(skipTokens[k]);
                        }
                        // Same quoting as for attributes, but it removes the nine-character
                        // "TEMPLATE_" prefix.
                        selectUDAsformated = selectUDAsformated + "\"" + skipTokens[k].Substring(9, skipTokens[k].Length - 9).Replace("\"", "\"\"") + "\"" + ", ";
                        udaSingleQuotes.Add(skipTokens[k].Substring(9, skipTokens[k].Length - 9));
                    }
                }
            }

            // The connection is open again here, so it is closed before returning false.
            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return false;
            }

            string csv = string.Empty;
            string udaConcat = string.Empty;
            int udaIndex = 0;
            // For each name it logs a query through ExecuteQueryLogged, formats the name into the
            // csv text, and adds a numbered placeholder. For example, two names give udaConcat
            // "@uda0, @uda1, ", with the trailing separator followed by the closing text. The csv
            // text carries the names inline, while udaCommand receives them as bound parameters.
            foreach (string UDA in udaSingleQuotes)
            {
                ExecuteQueryLogged(StringTable.Decode(1233), UDA);

                csv += string.Format(StringTable.Decode(1243), UDA);
                udaConcat = udaConcat + string.Format("@uda{0}, ", udaIndex++);
            }
            SQLiteCommand changedCommand = new SQLiteCommand();

            changedCommand.Connection = dbConnection;
            // The two dates are written into the text as integer literals. They appear as right,
            // left, then left, right, so the query text refers to the pair in both orders.
            changedCommand.CommandText = "SELECT " + selectUDAsformated
                + StringTable.Decode(55334) + dateList[GetListBoxSelectedIndex(rightListBox)]
                + StringTable.Decode(16374) + dateList[GetListBoxSelectedIndex(leftListBox)]
                + StringTable.Decode(16259) + dateList[GetListBoxSelectedIndex(leftListBox)]
                + StringTable.Decode(16374) + dateList[GetListBoxSelectedIndex(rightListBox)]
                + StringTable.Decode(55638) + csv + StringTable.Decode(14069);

            SQLiteCommand newCommand = new SQLiteCommand();
            newCommand.Connection = dbConnection;
            // newCommand puts the left date first and the right date second.
            newCommand.CommandText = "SELECT " + selectUDAsformated
                + StringTable.Decode(57250) + dateList[GetListBoxSelectedIndex(leftListBox)]
                + StringTable.Decode(14177) + dateList[GetListBoxSelectedIndex(rightListBox)]
                + StringTable.Decode(14114);



            SQLiteCommand deletedCommand = new SQLiteCommand();
            deletedCommand.Connection = dbConnection;
            // deletedCommand uses the same text pieces as newCommand with the two dates swapped,
            // so it runs the same comparison in the opposite direction.
            deletedCommand.CommandText = "SELECT " + selectUDAsformated
                + StringTable.Decode(57250) + dateList[GetListBoxSelectedIndex(rightListBox)]
                + StringTable.Decode(14177) + dateList[GetListBoxSelectedIndex(leftListBox)]
                + StringTable.Decode(14114);

            SQLiteCommand udaCommand = new SQLiteCommand();
            udaCommand.Connection = dbConnection;
            // Uses the same right, left, left, right date pattern as changedCommand, but lists the
            // placeholder names where changedCommand inserts the csv text.
            udaCommand.CommandText = StringTable.Decode(53340) + dateList[GetListBoxSelectedIndex(rightListBox)]
                + StringTable.Decode(16374) + dateList[GetListBoxSelectedIndex(leftListBox)]
                + StringTable.Decode(16259) + dateList[GetListBoxSelectedIndex(leftListBox)]
                + StringTable.Decode(16374) + dateList[GetListBoxSelectedIndex(rightListBox)]
                + StringTable.Decode(53405) + udaConcat + StringTable.Decode(14069);
            // The bound names count from 0 in the same order as udaConcat, so @uda0 carries the
            // first entry of udaSingleQuotes.
            for (int u = 0; u < udaSingleQuotes.Count; u++)
            {
                udaCommand.Parameters.AddWithValue("@uda" + u, udaSingleQuotes[u]);
            }

            if (CheckCancellation(e))
            {
                dbConnection.Close();
                return false;
            }

            // Any exception in these reads, for example int.Parse meeting a non-numeric id, jumps
            // to the handler and skips the remaining sections. The connection is still closed, and
            // the method returns true.
            try
            {
                SQLiteDataReader rdr;
                // Only runs when the changed check box is ticked, and udaCommand runs only inside
                // this branch.
                if (changedCheckBox.Checked)
                {
                    // Reads the data return from the changedCommand
                    rdr = changedCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        ArrayList weldList = new ArrayList();
                        // fieldCount is overwritten on every row, so after all sections it holds
                        // the column count of the last row read.
                        fieldCount = rdr.FieldCount;
                        // The id is parsed from the text of column posNew. A null column gives
                        // empty text, because DBNull converts to an empty string, and int.Parse
                        // then throws.
                        int welded = int.Parse(rdr[posNew].ToString());
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            // Empty text, including database nulls, is stored as the literal
                            // "</td>" string in place of the value. ToUpper does not affect
                            // whether the text is empty.
                            if (rdr[i].ToString().ToUpper() == "")
                            {
                                weldList.Add("</td>");
                            }
                            else
                            {
                                // A cell whose text is WELD_CHANGED_LOCAL in any letter case is
                                // stored as "NOTE". Every other value is stored as the original
                                // object, not its text.
                                if (rdr[i].ToString().ToUpper() == "WELD_CHANGED_LOCAL")
                                {
                                    weldList.Add("NOTE");
                                }
                                else
                                {
                                    weldList.Add(rdr[i]);
                                }
                            }
                        }

                        // ChangedWeldIds holds changed weld ids. The Contains check keeps each id once,
                        // though it scans the whole list for every row.
                        if (!PartIdRegistry.ChangedWeldIds.Contains(welded))
                        {
                            PartIdRegistry.ChangedWeldIds.Add(welded);
                        }
                        // changedWelds is appended to and never cleared in this method, so
                        // repeated calls add their rows to it.
                        changedWelds.Add(weldList);
                    }
                    rdr.Close();

                    if (CheckCancellation(e))
                    {
                        dbConnection.Close();
                        return false;
                    }

                    // These rows add only ids, read at posOld rather than posNew, and produce no
                    // row lists.
                    rdr = udaCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        int welded = int.Parse(rdr[posOld].ToString());
                        if (!PartIdRegistry.ChangedWeldIds.Contains(welded))
                        {
                            PartIdRegistry.ChangedWeldIds.Add(welded);
                        }
                    }
                    rdr.Close();
                }

                

                // Leaves between sections so a cancellation does not wait for the remaining
                // queries.
                if (CheckCancellation(e))
                {
                    dbConnection.Close();
                    return false;
                }


                // Rows are handled the same way as in the changed section, but go to newWelds and
                // NewWeldIds.
                if (newCheckBox.Checked)
                {
                    rdr = newCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        ArrayList weldList = new ArrayList();
                        fieldCount = rdr.FieldCount;
                        // The id column is posNew here as well, because newCommand starts with the
                        // same column text.
                        int welded = int.Parse(rdr[posNew].ToString());
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            if (rdr[i].ToString().ToUpper() == "")
                            {
                                weldList.Add("</td>");
                            }
                            else
                            {
                                if (rdr[i].ToString().ToUpper() == "WELD_CHANGED_LOCAL")
                                {
                                    weldList.Add("NOTE");
                                }
                                else
                                {
                                    weldList.Add(rdr[i]);
                                }
                            }
                        }

                        // NewWeldIds holds ids of welds present only at the newer selection.
                        if (!PartIdRegistry.NewWeldIds.Contains(welded))
                        {
                            PartIdRegistry.NewWeldIds.Add(welded);
                        }

                        // newWelds, like changedWelds, keeps growing across calls.
                        newWelds.Add(weldList);
                    }
                    rdr.Close();
                }

                if (CheckCancellation(e))
                {
                    dbConnection.Close();
                    return false;
                }

                
                // Only runs when the deleted check box is ticked, and uses the right-then-left
                // query.
                if (deletedCheckBox.Checked)
                {
                    rdr = deletedCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        ArrayList weldList = new ArrayList();
                        fieldCount = rdr.FieldCount;
                        int welded = int.Parse(rdr[posNew].ToString());
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            if (rdr[i].ToString().ToUpper() == "")
                            {
                                weldList.Add("</td>");
                            }
                            else
                            {
                                if (rdr[i].ToString().ToUpper() == "WELD_CHANGED_LOCAL")
                                {
                                    weldList.Add("NOTE");
                                }
                                else
                                {
                                    weldList.Add(rdr[i]);
                                }
                            }
                        }

                        // DeletedWeldIds holds ids of removed welds. The id is read at posNew like the
                        // other diff rows because the SELECT columns are the same.
                        if (!PartIdRegistry.DeletedWeldIds.Contains(welded))
                        {
                            PartIdRegistry.DeletedWeldIds.Add(welded);
                        }
                        // Each deleted row keeps the same "</td>" and "NOTE" substitutions as the
                        // other sections.
                        deletedWelds.Add(weldList);
                    }
                    rdr.Close();
                }


            }
            catch (Exception ex)
            {
                // Shows the full exception text, including the stack trace, then continues on to
                // close the connection.
                MessageBox.Show(ex.ToString());
            }
            // Placed after the try, so it also runs when a read has thrown.
            dbConnection.Close();
            return true;
        }

        /// <summary>
        /// Adds weld ids to the shared PartIdRegistry lists for the attribute names in
        /// selectedNames, comparing the dates picked in the old and new combo boxes. It keeps no
        /// rows, checks for no cancellation and returns nothing. Both combo boxes need a selection,
        /// and the connection must be closed on entry.
        /// </summary>
        private void LoadUdaChanges()
        {
            // The alias is the same connection object as dbConnection, so opening it opens the
            // shared connection.
            System.Data.SQLite.SQLiteConnection sqlite = dbConnection;
            sqlite.Open();
            SQLiteCommand sQLiteCommand = new SQLiteCommand();
            sQLiteCommand.Connection = dbConnection;
            sQLiteCommand.CommandText = "SELECT DATE from OBJECTS;";

            // As in LoadWeldChanges, a read error is swallowed and leaves dateList with only the
            // rows read before it.
            List<int> dateList = new List<int>();
            try
            {
                SQLiteDataReader rdr = sQLiteCommand.ExecuteReader();



                while (rdr.Read())
                {
                    dateList.Add(rdr.GetInt32(0));
                }
                rdr.Close();
            }
            catch
            {
            }
            string csv = string.Empty;
            string udaConcat = string.Empty;
            List<string> udaValues = new List<string>();
            new RevisionReportParser(this);

            // The placeholder number is taken from udaValues.Count before each Add, so the numbers
            // run 0, 1, 2 and match the parameter indexes bound below.
            foreach (string UDA in selectedNames)
            {
                ExecuteQueryLogged(StringTable.Decode(1233), UDA);

                csv += string.Format(StringTable.Decode(1243), UDA);
                udaConcat = udaConcat + string.Format("@uda{0}, ", udaValues.Count);
                udaValues.Add(UDA);
            }

            SQLiteCommand changedCommand = new SQLiteCommand();

            changedCommand.Connection = dbConnection;
            // The text is built from the csv names and a fixed prefix, with no chosen column list.
            // The dates appear as old, new, then new, old.
            changedCommand.CommandText = StringTable.Decode(53340) + dateList[GetComboBoxSelectedIndex(oldUDADatecomboBox)]
                + StringTable.Decode(16374) + dateList[GetComboBoxSelectedIndex(newUDADatecomboBox)]
                + StringTable.Decode(16259) + dateList[GetComboBoxSelectedIndex(newUDADatecomboBox)]
                + StringTable.Decode(16374) + dateList[GetComboBoxSelectedIndex(oldUDADatecomboBox)]
                + StringTable.Decode(55638) + csv + StringTable.Decode(14069);

            SQLiteCommand newCommand = new SQLiteCommand();
            newCommand.Connection = dbConnection;
            // newCommand puts the new date first; deletedCommand below puts the old date first
            // with the same text pieces.
            newCommand.CommandText = StringTable.Decode(55293) + dateList[GetComboBoxSelectedIndex(newUDADatecomboBox)]
                + StringTable.Decode(14177) + dateList[GetComboBoxSelectedIndex(oldUDADatecomboBox)]
                + StringTable.Decode(14114);



            SQLiteCommand deletedCommand = new SQLiteCommand();
            deletedCommand.Connection = dbConnection;
            deletedCommand.CommandText = StringTable.Decode(55293) + dateList[GetComboBoxSelectedIndex(oldUDADatecomboBox)]
                + StringTable.Decode(14177) + dateList[GetComboBoxSelectedIndex(newUDADatecomboBox)]
                + StringTable.Decode(14114);

            SQLiteCommand udaCommand = new SQLiteCommand();
            udaCommand.Connection = dbConnection;
            // Uses the same old, new, new, old date pattern as changedCommand, but with the
            // placeholder list in place of the csv names.
            udaCommand.CommandText = StringTable.Decode(53340) + dateList[GetComboBoxSelectedIndex(oldUDADatecomboBox)]
                + StringTable.Decode(16374) + dateList[GetComboBoxSelectedIndex(newUDADatecomboBox)]
                + StringTable.Decode(16259) + dateList[GetComboBoxSelectedIndex(newUDADatecomboBox)]
                + StringTable.Decode(16374) + dateList[GetComboBoxSelectedIndex(oldUDADatecomboBox)]
                + StringTable.Decode(53405) + udaConcat + StringTable.Decode(14069);
            // Binds each name to the placeholder of the same number built in the loop above.
            for (int u = 0; u < udaValues.Count; u++)
            {
                udaCommand.Parameters.AddWithValue("@uda" + u, udaValues[u]);
            }

            // As above, any exception shows its text, skips the remaining sections, and the
            // connection is then closed.
            try
            {
              

                if (changedCheckBox.Checked)
                {
                    SQLiteDataReader rdr = changedCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        // The id is always read from column 0 here, unlike the posNew and posOld
                        // positions used in LoadWeldChanges.
                        int welded = int.Parse(rdr[0].ToString());

                        if (!PartIdRegistry.ChangedWeldIds.Contains(welded))
                        {
                            PartIdRegistry.ChangedWeldIds.Add(welded);
                        }
                    }
                    rdr.Close();


                    // Runs only with the changed box ticked, and adds its ids to the same
                    // ChangedWeldIds list as the query before it.
                    rdr = udaCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        int welded = int.Parse(rdr[0].ToString());
                        if (!PartIdRegistry.ChangedWeldIds.Contains(welded))
                        {
                            PartIdRegistry.ChangedWeldIds.Add(welded);
                        }
                    }
                    rdr.Close();
                }



                if (newCheckBox.Checked)
                {
                    // Ids land in the same NewWeldIds used by LoadWeldChanges, so running both keeps
                    // one deduplicated list.
                    SQLiteDataReader rdr = newCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        int welded = int.Parse(rdr[0].ToString());

                        if (!PartIdRegistry.NewWeldIds.Contains(welded))
                        {
                            PartIdRegistry.NewWeldIds.Add(welded);
                        }
                    }
                    rdr.Close();
                }

               
                // Adds ids to DeletedWeldIds, checking for repeats so an id already recorded by
                // LoadWeldChanges is not added twice.
                if (deletedCheckBox.Checked)
                {
                    SQLiteDataReader rdr = deletedCommand.ExecuteReader();
                    while (rdr.Read())
                    {
                        int welded = int.Parse(rdr[0].ToString());

                        if (!PartIdRegistry.DeletedWeldIds.Contains(welded))
                        {
                            PartIdRegistry.DeletedWeldIds.Add(welded);
                        }
                    }
                    rdr.Close();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            // Closes the shared connection, which LoadWeldChanges also opens and closes, so the
            // two methods must not run at the same time.
            dbConnection.Close();
        }
    }
}
