/*
 * Turns the entries of revisionListBox into report lines, reorders those entries, switches which
 * tab pages are shown, and creates or deletes beams in the model. BuildReportLines walks the list
 * box in order and maps each recognised entry to a fixed line or to a line built from its
 * semicolon-separated fields. For two kinds of entry it also records a name in selectedNames and
 * runs two logged queries on dbConnection. LoadDeletedParts reads coordinate rows from an SQLite
 * query, inserts one beam per valid row through CreateDeletedPart and appends it to modelObjects.
 * DeleteModelObjects later deletes whatever that shared list still holds and commits the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Dialog;
using Tekla.Structures;

namespace GarbeTia
{
    public partial class MainForm: ApplicationFormBase
    {
        #region "casting"

        /// <summary>
        /// Returns one line per recognised list entry, in list order, optionally preceded by a
        /// header. connectionIsOpen tells the method whether the caller already holds dbConnection
        /// open. When it is true the connection must really be open, because the queries run
        /// without opening it. When it is false the method opens and closes the connection around
        /// each query pair itself.
        /// </summary>
        private List<string> BuildReportLines(bool addHeader, bool connectionIsOpen)
        {
            List<string> result = new List<string>();
            // selectedNames is replaced on every call, so it only holds names from this build, and
            // it ends up empty when no name entry matches.
            selectedNames = new List<string>();
            if(addHeader)
            {
                // The header goes in first, so it is always at index 0 when requested.
                result.Add(StringTable.Decode(18925));
            }
            // The foreach variable is typed string, so every item is cast and a non-string item in
            // the list box would throw InvalidCastException.
            foreach(string i in revisionListBox.Items)
            {
                string item = CleanItemText(i);
                string[] parts;
                // The guarded cases are tested top to bottom and the first true guard wins.
                // Reordering them can change the result when a StartsWith prefix is also the
                // beginning of another case's full text. Every label comes through
                // csLocalization.GetText, so matching depends on the active language.
                switch(item)
                {
                    case var _ when item == csLocalization.GetText(StringTable.Decode(5691)):
                        result.Add(StringTable.Decode(51248));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3187)):
                        result.Add(StringTable.Decode(50724));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(5958)):
                        result.Add(StringTable.Decode(19013));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3085)):
                        result.Add(StringTable.Decode(50745));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3109))):
                        // The entry must have at least three semicolon-separated fields, or
                        // parts[2] throws IndexOutOfRangeException. For example, "Label;10;20"
                        // yields the decoded prefix, then "10", the decoded separator and "20". A
                        // fourth field and any after it are ignored.
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60009) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    // Only the prefix is tested here, and the rest of the entry text is discarded
                    // because the output line is fixed.
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3122))):
                        result.Add(StringTable.Decode(50828));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3266)):
                        result.Add(StringTable.Decode(50853));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3303))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60026) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3322)):
                        result.Add(StringTable.Decode(51341));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3222)):
                        result.Add(StringTable.Decode(51373));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3234))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(59921) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3263)):
                        result.Add(StringTable.Decode(51567));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3412)):
                        result.Add(StringTable.Decode(51465));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3419)):
                        result.Add(StringTable.Decode(51488));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3454))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(59938) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3346)):
                        result.Add(StringTable.Decode(51609));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3374)):
                        result.Add(StringTable.Decode(51632));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3525)):
                        result.Add(StringTable.Decode(51806));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3528))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(59962) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3553))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60119) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(5762))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(59788) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3457))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60139) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    // Another prefix-only case: any trailing text after the label has no effect on
                    // the line produced.
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3493))):
                        result.Add(StringTable.Decode(51168));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3516)):
                        result.Add(StringTable.Decode(51087));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3677)):
                        result.Add(StringTable.Decode(52139));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(5700)):
                        result.Add(StringTable.Decode(18865));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3692)):
                        result.Add(StringTable.Decode(63553));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3706)):
                        result.Add(StringTable.Decode(63597));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3599)):
                        result.Add(StringTable.Decode(52116));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3610))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60035) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3644))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60057) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3805))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60094) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3826)):
                        result.Add(StringTable.Decode(51940));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3720)):
                        result.Add(StringTable.Decode(51840));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3750))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60247) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3773)):
                        result.Add(StringTable.Decode(52042));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3924)):
                        result.Add(StringTable.Decode(52080));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3941)):
                        result.Add(StringTable.Decode(51979));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3962))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60258) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3864))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60164) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(3875)):
                        result.Add(StringTable.Decode(51588));
                        break;
                    // Also prefix-only with a fixed line; it sits after the semicolon cases above,
                    // so an entry matching an earlier guard never reaches it.
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(5940))):
                        result.Add(StringTable.Decode(45660));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(3901))):
                        parts = item.Split(';');
                        result.Add(StringTable.Decode(60163) + parts[1] + StringTable.Decode(5256) + parts[2]);
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(4035)):
                        result.Add(StringTable.Decode(51734));
                        break;
                    case var _ when item == csLocalization.GetText(StringTable.Decode(4061)):
                        result.Add(StringTable.Decode(52215));
                        break;
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(19103))):
                        // The name is the second space-separated word: "Label abc def" gives "abc"
                        // and drops "def". An entry with no space throws on parts[1].
                        parts = item.Split(' ');
                        result.Add(StringTable.Decode(59810) + parts[1]);
                        // Names are appended in list order with no duplicate check, so the same
                        // name can appear twice.
                        selectedNames.Add(parts[1]);
                        // The same flag gates both the open and the close below, so a connection
                        // the caller opened is left open for it.
                        if(!connectionIsOpen)
                        {
                            dbConnection.Open();
                        }
                        // Both queries take the same name argument and always run in this order.
                        // This branch and the next differ only in the report prefix.
                        ExecuteQueryLogged(StringTable.Decode(30571), parts[1]);
                        ExecuteQueryLogged(StringTable.Decode(29523), parts[1]);
                        if(!connectionIsOpen)
                        {
                            dbConnection.Close();
                        }
                        break;
                    // Same handling as the previous case, including the two queries and the name
                    // recording, with a different report prefix.
                    case var _ when item.StartsWith(csLocalization.GetText(StringTable.Decode(19113))):
                        parts = item.Split(' ');
                        result.Add(StringTable.Decode(59832) + parts[1]);
                        selectedNames.Add(parts[1]);
                        if(!connectionIsOpen)
                        {
                            dbConnection.Open();
                        }
                        ExecuteQueryLogged(StringTable.Decode(30571), parts[1]);
                        ExecuteQueryLogged(StringTable.Decode(29523), parts[1]);
                        if(!connectionIsOpen)
                        {
                            dbConnection.Close();
                        }
                        break;
                    // Unrecognised entries add nothing, so the result can be shorter than the item
                    // count.
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// After MoveItemUp changes revisionListBox, UpdateSettingsText runs with the same list and
        /// inputTextBox so the text box follows the new order. That order is the one
        /// BuildReportLines reports in.
        /// </summary>
        private void OnMoveItemUp(object sender, EventArgs e)
        {
            MoveItemUp(revisionListBox);
            UpdateSettingsText(revisionListBox, inputTextBox);
        }

        /// <summary>
        /// Mirror of OnMoveItemUp: reorder first, then rewrite inputTextBox from the list.
        /// </summary>
        private void OnMoveItemDown(object sender, EventArgs e)
        {
            MoveItemDown(revisionListBox);
            UpdateSettingsText(revisionListBox, inputTextBox);
        }

        /// <summary>
        /// The checked state decides between showing all seven listed pages and hiding four of
        /// them.
        /// </summary>
        private void OnShowTabsChanged(object sender, EventArgs e)
        {
            var enable = advancedCheckBox.Checked;
            if(enable)
            {
                // All seven pages are removed and then re-added, so they end in this fixed order
                // whatever was shown before. Removing a page that is not in the collection does
                // nothing. Any other page in tabPage999 stays and comes before the re-added ones.
                tabPage999.TabPages.Remove(PageGeneral);
                tabPage999.TabPages.Remove(PageDetails);
                tabPage999.TabPages.Remove(PageHistory);
                tabPage999.TabPages.Remove(PageLog);
                tabPage999.TabPages.Remove(PageDeleted);
                tabPage999.TabPages.Remove(PageOptions);
                tabPage999.TabPages.Remove(PageAbout);
                tabPage999.TabPages.Add(PageGeneral);
                tabPage999.TabPages.Add(PageDetails);
                tabPage999.TabPages.Add(PageHistory);
                tabPage999.TabPages.Add(PageLog);
                tabPage999.TabPages.Add(PageDeleted);
                tabPage999.TabPages.Add(PageOptions);
                tabPage999.TabPages.Add(PageAbout);
            }
            else
            {
                // Only these four are hidden; PageDetails, PageOptions and PageAbout remain where
                // they are.
                tabPage999.TabPages.Remove(PageHistory);
                tabPage999.TabPages.Remove(PageLog);
                tabPage999.TabPages.Remove(PageGeneral);
                tabPage999.TabPages.Remove(PageDeleted);
            }
        }
        #endregion

        #region "AddDelPart"
        /// <summary>
        /// Deletes each object still held in modelObjects and sets its slot to null rather than
        /// shrinking the list. A second call therefore skips everything, and Count keeps its old
        /// value. The result of Delete is not checked.
        /// </summary>
        private void DeleteModelObjects()
        {
            for (int i = 0; i < modelObjects.Count; i++)
            {
                // Slots cleared by an earlier call, or filled with null elsewhere, are skipped.
                if (modelObjects[i] == null)
                    continue;

                modelObjects[i].Delete();
                modelObjects[i] = null;
            }

            // A single commit after the loop applies all deletions together, and it runs even when
            // nothing was deleted.
            model.CommitChanges();
        }

        private void OnDeleteClicked(object sender, EventArgs e)
        {
            DeleteModelObjects();
        }

        /// <summary>
        /// Inserts a beam between the two points with a fixed profile and class, and returns it
        /// even if Insert fails. It does not commit; callers such as LoadDeletedParts commit once
        /// after inserting many parts.
        /// </summary>
        public Part CreateDeletedPart(Point startPoint, Point endPoint)
        {
            Beam beam = new Beam(startPoint, endPoint);
            beam.Profile.ProfileString = StringTable.Decode(60181);
            beam.Class = StringTable.Decode(60196);
            // MIDDLE for both plane and depth centres the profile on the line between startPoint
            // and endPoint.
            beam.Position.Plane = Position.PlaneEnum.MIDDLE;
            beam.Position.Depth = Position.DepthEnum.MIDDLE;
            beam.Insert();
            return beam;
        }

        /// <summary>
        /// Expects dbConnection to be open already, since it never opens it. Each row must hold an
        /// id in column 0 and start X, Y, Z then end X, Y, Z in columns 1 to 6. Returns the model
        /// IDs of the beams it inserted, without duplicates.
        /// </summary>
        private List<int> LoadDeletedParts(string query, string propertyName)
        {
            List<int> ids = new List<int>();
            SQLiteDataReader reader = new SQLiteCommand { Connection = dbConnection, CommandText = query }.ExecuteReader();
            while (reader.Read())
            {
                // Only the pass with i equal to 0 does any work, so each row yields at most one
                // beam however many fields it has.
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (i != 0)
                        continue;

                    double startX, startY, startZ, endX, endY, endZ;
                    // All six coordinates must parse with double.TryParse, and the && stops at the
                    // first failure, so such a row is skipped with no beam. Example: the row 7,
                    // "0", "0", "0", "6000", "0", "0" gives a beam from the origin to X 6000
                    // tagged "7".
                    if (double.TryParse(reader[1].ToString(), out startX)
                        && double.TryParse(reader[2].ToString(), out startY)
                        && double.TryParse(reader[3].ToString(), out startZ)
                        && double.TryParse(reader[4].ToString(), out endX)
                        && double.TryParse(reader[5].ToString(), out endY)
                        && double.TryParse(reader[6].ToString(), out endZ))
                    {
                        Part part = CreateDeletedPart(new Point(startX, startY, startZ), new Point(endX, endY, endZ));
                        // The first user property is named by the caller's propertyName. The
                        // second takes its name from whatever text reportTextBox currently holds.
                        part.SetUserProperty(propertyName, reader[0].ToString());
                        part.SetUserProperty(reportTextBox.Text, StringTable.Decode(60198));
                        // Adding the beam to modelObjects is what lets DeleteModelObjects remove
                        // it later.
                        modelObjects.Add(part);
                        // The Contains check keeps ids unique at the cost of a linear scan for
                        // each row.
                        if (!ids.Contains(part.Identifier.ID))
                            ids.Add(part.Identifier.ID);
                    }
                }
            }

            // One commit after all rows makes the inserted beams visible together.
            model.CommitChanges();
            return ids;
        }
        #endregion
    }
}
