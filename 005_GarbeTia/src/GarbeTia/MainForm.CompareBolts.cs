/*
 * Compares bolt records stored in a SQLite database between two chosen revisions and sorts their
 * ids into changed, new, deleted and other lists. CompareBolts turns the selected report headers
 * into a column-list fragment for the enabled bolt attributes. It then runs changed, new and
 * deleted queries that keep whole rows, plus a changed-ids query, all built from the two
 * revisions' keys. CompareUdaDates does the same id sorting for revisions chosen in the UDA date
 * combo boxes and the names in selectedNames, keeping only ids. Both methods read revision keys
 * with the same query and index them by a control's selected position, so the control's items must
 * line up with that query's row order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Dialog.UIControls;
using System.Collections;

namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
    {
		#region background worker thread
		
		/// <summary>
		/// Returns false as soon as CheckCancellation reports a cancel, closing dbConnection first
		/// once it has been opened. Otherwise it returns true after the enabled comparisons run,
		/// including when a query throws and the error is shown in a message box. Rows are appended
		/// to changedBolts, newBolts and deletedBolts, and ids to the PartIdRegistry lists; nothing
		/// here clears those lists first.
		/// </summary>
		private bool CompareBolts(DoWorkEventArgs e)
		{
			List<string> _HeaderArray = BuildSelectionStrings(true, false);

			// attributeNames2 is rebuilt and passed by ref to both the BoltHeader constructor and
			// ParseBoltHeader; the loop below reads the names and boltHeader flags as those calls
			// leave them.
			attributeNames2 = new List<string>();
			boltHeader = new BoltHeader(ref attributeNames2);
			RevisionReportParser ch = new RevisionReportParser(this);
			List<string> _HeadersArr = _HeaderArray;
			ch.ParseBoltHeader(ref boltHeader, ref attributeNames2, _HeadersArr);
			// Gets one label for each fragment the loop appends, in loop order. The fragment added
			// when no id header is present gets no label.
			changedAttributes = new List<string>();
			// The connection is not open yet, so a cancel here needs no cleanup.
			if (CheckCancellation(e)) return false;

			// Revision keys in the order the query returns them; the list boxes' selected indexes
			// are used directly as positions in this list.
			List<int> selectedKeys = new List<int>();
			try
			{
				dbConnection.Open();
				SQLiteDataReader sqlr2 = new SQLiteCommand
				{
					Connection = dbConnection,
					CommandText = StringTable.Decode(1084)
				}.ExecuteReader();
				while (sqlr2.Read())
				{
					selectedKeys.Add(sqlr2.GetInt32(0));
				}
				sqlr2.Close();
			}
			catch
			{
				dbConnection.Close();
			}

			string subquery = string.Empty;
			// Result-set column that holds the bolt id. Each reader loop below parses this column
			// into the PartIdRegistry lists.
			int extractedDataColumnStart = -1;
			int totalCount = 0;
			List<string> chosenUDAs = new List<string>();
			// With no id header selected, the id fragment is placed first so the id lands in
			// result column 0 and later headers cannot shift it.
			if (!attributeNames2.Contains(StringTable.Decode(18914)))
			{
				subquery += StringTable.Decode(45647);
				extractedDataColumnStart = 0;
			}
			// Every selected header whose boltHeader flag is set appends its own SQL fragment. The
			// order of attributeNames2 therefore fixes the column order of every result query.
			for (int i = 0; i < attributeNames2.Count; i++)
			{
				string headVal = attributeNames2[i];
				// The id fragment is added only when boltHeader.id is set. If it is not,
				// extractedDataColumnStart stays -1 through the loop.
				if (headVal == StringTable.Decode(18914))
				{
					if (boltHeader.id)
					{
						extractedDataColumnStart = i;
						subquery += StringTable.Decode(45647);
						changedAttributes.Add(StringTable.Decode(45918));
					}
				}
				else if (headVal == StringTable.Decode(18925))
				{
					// This header adds no fragment. Before the id column is found, it lowers the
					// final index by one to offset the header's position in attributeNames2.
					if (extractedDataColumnStart < 0)
						totalCount--;
				}
				else if (headVal == StringTable.Decode(45660))
				{
					if (boltHeader.size)
					{
						subquery += StringTable.Decode(45920);
						changedAttributes.Add(StringTable.Decode(45941));
					}
				}
				else if (headVal == StringTable.Decode(45657))
				{
					if (boltHeader.standard)
					{
						subquery += StringTable.Decode(45946);
						changedAttributes.Add(StringTable.Decode(45657));
					}
				}
				else if (headVal == StringTable.Decode(45666))
				{
					if (boltHeader.type)
					{
						subquery += StringTable.Decode(45835);
						changedAttributes.Add(StringTable.Decode(45666));
					}
				}
				else if (headVal == StringTable.Decode(18847))
				{
					if (boltHeader.length)
					{
						subquery += StringTable.Decode(45848);
						changedAttributes.Add(StringTable.Decode(18847));
					}
				}
				else if (headVal == StringTable.Decode(45679))
				{
					if (boltHeader.number)
					{
						subquery += StringTable.Decode(45859);
						changedAttributes.Add(StringTable.Decode(45679));
					}
				}
				else if (headVal == StringTable.Decode(45686))
				{
					if (boltHeader.shape)
					{
						subquery += StringTable.Decode(45875);
						changedAttributes.Add(StringTable.Decode(45686));
					}
				}
				else if (headVal == StringTable.Decode(45692))
				{
					if (boltHeader.tolerance)
					{
						subquery += StringTable.Decode(46021);
						changedAttributes.Add(StringTable.Decode(45692));
					}
				}
				else if (headVal == StringTable.Decode(45574))
				{
					if (boltHeader.holeType)
					{
						subquery += StringTable.Decode(46027);
						changedAttributes.Add(StringTable.Decode(45574));
					}
				}
				else if (headVal == StringTable.Decode(45583))
				{
					if (boltHeader.slottedHoleX)
					{
						subquery += StringTable.Decode(46040);
						changedAttributes.Add(StringTable.Decode(45583));
					}
				}
				else if (headVal == StringTable.Decode(45598))
				{
					if (boltHeader.slottedHoleY)
					{
						subquery += StringTable.Decode(46057);
						changedAttributes.Add(StringTable.Decode(45598));
					}
				}
				else if (headVal == StringTable.Decode(45613))
				{
					if (boltHeader.rotateSlots)
					{
						subquery += StringTable.Decode(46074);
						changedAttributes.Add(StringTable.Decode(45613));
					}
				}
				else if (headVal == StringTable.Decode(45617))
				{
					if (boltHeader.bolt)
					{
						subquery += StringTable.Decode(45962);
						changedAttributes.Add(StringTable.Decode(45617));
					}
				}
				else if (headVal == StringTable.Decode(45630))
				{
					if (boltHeader.hole1)
					{
						subquery += StringTable.Decode(45971);
						changedAttributes.Add(StringTable.Decode(45630));
					}
				}
				else if (headVal == StringTable.Decode(45765))
				{
					if (boltHeader.hole2)
					{
						subquery += StringTable.Decode(45989);
						changedAttributes.Add(StringTable.Decode(45765));
					}
				}
				else if (headVal == StringTable.Decode(45772))
				{
					if (boltHeader.hole3)
					{
						subquery += StringTable.Decode(45999);
						changedAttributes.Add(StringTable.Decode(45772));
					}
				}
				else if (headVal == StringTable.Decode(45771))
				{
					if (boltHeader.hole4)
					{
						subquery += StringTable.Decode(46001);
						changedAttributes.Add(StringTable.Decode(45771));
					}
				}
				else if (headVal == StringTable.Decode(45778))
				{
					if (boltHeader.hole5)
					{
						subquery += StringTable.Decode(46011);
						changedAttributes.Add(StringTable.Decode(45778));
					}
				}
				else if (headVal == StringTable.Decode(45785))
				{
					if (boltHeader.washer1)
					{
						subquery += StringTable.Decode(46157);
						changedAttributes.Add(StringTable.Decode(45785));
					}
				}
				else if (headVal == StringTable.Decode(45794))
				{
					if (boltHeader.washer2)
					{
						subquery += StringTable.Decode(46161);
						changedAttributes.Add(StringTable.Decode(45794));
					}
				}
				else if (headVal == StringTable.Decode(45803))
				{
					if (boltHeader.washer3)
					{
						subquery += StringTable.Decode(46181);
						changedAttributes.Add(StringTable.Decode(45803));
					}
				}
				else if (headVal == StringTable.Decode(45820))
				{
					if (boltHeader.nut1)
					{
						subquery += StringTable.Decode(46185);
						changedAttributes.Add(StringTable.Decode(45820));
					}
				}
				else if (headVal == StringTable.Decode(45818))
				{
					if (boltHeader.nut2)
					{
						subquery += StringTable.Decode(46194);
						changedAttributes.Add(StringTable.Decode(45818));
					}
				}
				else if (headVal == StringTable.Decode(45696))
				{
					if (boltHeader.partToBoldTo)
					{
						subquery += StringTable.Decode(46203);
						changedAttributes.Add(StringTable.Decode(45696));
					}
				}
				else if (headVal == StringTable.Decode(45712))
				{
					if (boltHeader.part1)
					{
						subquery += StringTable.Decode(46100);
						changedAttributes.Add(StringTable.Decode(45712));
					}
				}
				else if (headVal == StringTable.Decode(45727))
				{
					if (boltHeader.part2)
					{
						subquery += StringTable.Decode(46110);
						changedAttributes.Add(StringTable.Decode(45727));
					}
				}
				else if (headVal == StringTable.Decode(45734))
				{
					if (boltHeader.part3)
					{
						subquery += StringTable.Decode(46112);
						changedAttributes.Add(StringTable.Decode(45734));
					}
				}
				else if (headVal == StringTable.Decode(45741))
				{
					if (boltHeader.part4)
					{
						subquery += StringTable.Decode(46122);
						changedAttributes.Add(StringTable.Decode(45741));
					}
				}
				else if (headVal == StringTable.Decode(45748))
				{
					if (boltHeader.distanceBetweenBolt)
					{
						subquery += StringTable.Decode(46140);
						changedAttributes.Add(StringTable.Decode(45748));
						// Before the id is found, this entry raises the final id index by one on
						// top of its own position in attributeNames2.
						if (extractedDataColumnStart < 0)
							totalCount++;
					}
				}
				else if (headVal == StringTable.Decode(45898))
				{
					if (boltHeader.movedBolts)
					{
						subquery += StringTable.Decode(46287);
						changedAttributes.Add(StringTable.Decode(45898));
						// Before the id is found, this entry raises the final id index by two.
						if (extractedDataColumnStart < 0)
							totalCount += 2;
					}
				}
				else if (attributeNames2[i].ToUpper().StartsWith(StringTable.Decode(19091)) == true)
				{
					if (boltHeader.uda)
					{
						// A name already listed is not added again, but its fragment is still
						// appended for each occurrence.
						if (!changedAttributes.Contains(attributeNames2[i])) changedAttributes.Add(attributeNames2[i]);
						subquery += StringTable.Decode(46318) + attributeNames2[i].Substring(4, attributeNames2[i].Length - 4) + StringTable.Decode(40041);
						chosenUDAs.Add(attributeNames2[i].Substring(4, attributeNames2[i].Length - 4));
					}
				}
				else if (attributeNames2[i].StartsWith(StringTable.Decode(19104)) == true)
				{
					if (boltHeader.template)
					{
						if (!changedAttributes.Contains(attributeNames2[i])) changedAttributes.Add(attributeNames2[i]);
						subquery += StringTable.Decode(46318) + attributeNames2[i].Substring(9, attributeNames2[i].Length - 9) + StringTable.Decode(40041);
						chosenUDAs.Add(attributeNames2[i].Substring(9, attributeNames2[i].Length - 9));
					}
				}
			}
			// Example: headers [a 18925 entry, id, size] with id enabled give -1 at the first
			// entry, then 1 at the id, so the id column is 1 + (-1) = 0.
			extractedDataColumnStart += totalCount;
			if (CheckCancellation(e))
			{
				dbConnection.Close();
				return false;
			}
            var sa = string.Empty;
            var sd = string.Empty;
            // For each chosen attribute name, ExecuteQueryLogged runs with that name, and two
            // per-name fragments are collected: sa for the changed query and sd for the
            // changed-ids query.
            foreach (var sa1 in chosenUDAs)
            {
                ExecuteQueryLogged(StringTable.Decode(8967), sa1);
                sa += string.Format(StringTable.Decode(1243), sa1);
                sd += string.Format(StringTable.Decode(23042), sa1);
            }

            // Changed-rows query. It uses the selected attribute columns and places the right and
            // left keys in both orders, with the per-attribute fragments in sa appended.
            SQLiteCommand sqlChanged = new SQLiteCommand
            {
                Connection = dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(39293), subquery, StringTable.Decode(46314), selectedKeys[GetListBoxSelectedIndex(rightListBox)],
                    StringTable.Decode(1732), selectedKeys[GetListBoxSelectedIndex(leftListBox)],
                    StringTable.Decode(1745), selectedKeys[GetListBoxSelectedIndex(leftListBox)],
                    StringTable.Decode(1732), selectedKeys[GetListBoxSelectedIndex(rightListBox)],
                    StringTable.Decode(46561), sa, StringTable.Decode(9904) })
            };

            // New-rows query: the left key is placed first and the right key second.
            SQLiteCommand sqlNew = new SQLiteCommand
            {
                Connection = dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(39293), subquery, StringTable.Decode(43175), selectedKeys[GetListBoxSelectedIndex(leftListBox)],
                    StringTable.Decode(10046), selectedKeys[GetListBoxSelectedIndex(rightListBox)], StringTable.Decode(14761) })
            };

            // Deleted-rows query: the same shape as sqlNew, with the keys placed in the opposite
            // order.
            SQLiteCommand sqlDelete = new SQLiteCommand
            {
                Connection = dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(39293), subquery, StringTable.Decode(43356), selectedKeys[GetListBoxSelectedIndex(rightListBox)],
                    StringTable.Decode(10046), selectedKeys[GetListBoxSelectedIndex(leftListBox)], StringTable.Decode(14761) })
            };

            // Changed-ids query. It has no attribute column list but takes the same key pattern as
            // sqlChanged, with the sd fragments appended.
            SQLiteCommand sqlChangedIds = new SQLiteCommand
            {
                Connection = dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(43311), selectedKeys[GetListBoxSelectedIndex(rightListBox)],
                    StringTable.Decode(1732), selectedKeys[GetListBoxSelectedIndex(leftListBox)],
                    StringTable.Decode(1745), selectedKeys[GetListBoxSelectedIndex(leftListBox)],
                    StringTable.Decode(1732), selectedKeys[GetListBoxSelectedIndex(rightListBox)],
                    StringTable.Decode(43547), sd, StringTable.Decode(9904) })
            };

            if (CheckCancellation(e))
			{
				dbConnection.Close();
				return false;
			}
			try
			{
				// The changed query runs even when the changed check box is clear. Its rows are
				// read only when the box is checked.
				SQLiteDataReader sqlr1 = sqlChanged.ExecuteReader();
				if (CheckCancellation(e))
				{
					sqlr1.Close();
					dbConnection.Close();
					return false;
				}
				if (changedCheckBox.Checked)
				{
					while (sqlr1.Read())
					{
						ArrayList _attributes1 = new ArrayList();
						// fieldCount is overwritten for each row, so it ends up holding the column
						// count of the last row read.
						fieldCount = sqlr1.FieldCount;
						for (int i = 0; i < sqlr1.FieldCount; i++)
						{
							_attributes1.Add(sqlr1[i]);
						}
						// int.Parse throws if the id column is null or not an integer. The catch
						// below then shows the error, and the method still returns true.
						int newIdent = int.Parse(sqlr1[extractedDataColumnStart].ToString());
						// Contains keeps each id once per list, at the cost of a linear search for
						// every row.
						if (!PartIdRegistry.ChangedBoltIds.Contains(newIdent)) PartIdRegistry.ChangedBoltIds.Add(newIdent);
						changedBolts.Add(_attributes1);
					}
					sqlr1.Close();

					// The same reader variable is reused for each query in turn, so each previous
					// reader is closed before the next ExecuteReader call.
					sqlr1 = sqlChangedIds.ExecuteReader();

					while (sqlr1.Read())
					{
						// Only the id column is read here; the rows themselves are not kept.
						int newIdent = int.Parse(sqlr1[extractedDataColumnStart].ToString());
						if (!PartIdRegistry.OtherBoltIds.Contains(newIdent)) PartIdRegistry.OtherBoltIds.Add(newIdent);
					}
					sqlr1.Close();
				}
				if (CheckCancellation(e))
				{
					dbConnection.Close();
					return false;
				}
				if (newCheckBox.Checked)
				{
					sqlr1 = sqlNew.ExecuteReader();
					while (sqlr1.Read())
					{
						ArrayList _attributes = new ArrayList();
						fieldCount = sqlr1.FieldCount;
						for (int i = 0; i < sqlr1.FieldCount; i++)
						{
							_attributes.Add(sqlr1[i]);
						}
						int newIdent = int.Parse(sqlr1[extractedDataColumnStart].ToString());
						if (!PartIdRegistry.NewBoltIds.Contains(newIdent)) PartIdRegistry.NewBoltIds.Add(newIdent);
						newBolts.Add(_attributes);
					}
					sqlr1.Close();
				}
				if (CheckCancellation(e))
				{
					dbConnection.Close();
					return false;
				}
				// Find Deleted Bolts
				if (deletedCheckBox.Checked)
				{
					// Deleted rows are read in the same way as new rows, with ids going to
					// DeletedBoltIds.
					sqlr1 = sqlDelete.ExecuteReader();
					while (sqlr1.Read())
					{
						ArrayList _attributes1 = new ArrayList();
						fieldCount = sqlr1.FieldCount;
						for (int i = 0; i < sqlr1.FieldCount; i++)
						{
							_attributes1.Add(sqlr1[i]);
						}
						deletedBolts.Add(_attributes1);
						int newIdent1 = int.Parse(sqlr1[extractedDataColumnStart].ToString());
						if (!PartIdRegistry.DeletedBoltIds.Contains(newIdent1)) PartIdRegistry.DeletedBoltIds.Add(newIdent1);
					}
					sqlr1.Close();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			// Reached after a normal run or after a caught exception, so the connection is closed
			// on both paths.
			dbConnection.Close();
			return true;
		}

		/// <summary>
		/// Sorts bolt ids for the revisions chosen in oldUDADatecomboBox and newUDADatecomboBox,
		/// using the attribute names in selectedNames. It keeps only column 0 of each row as the
		/// id, stores no rows and has no cancellation checks.
		/// </summary>
		private void CompareUdaDates()
        {
            // The connection is opened outside any try, so a failure here propagates to the
            // caller.
            dbConnection.Open();
            SQLiteCommand command2 = new SQLiteCommand
            {
                Connection = dbConnection,
                CommandText = StringTable.Decode(1084)
            };
            List<int> intList = new List<int>();
            try
            {
                SQLiteDataReader reader = command2.ExecuteReader();
                while (reader.Read())
                {
                    intList.Add(reader.GetInt32(0));
                }
                reader.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                dbConnection.Close();
                return;
            }
            string str = string.Empty;
            string str2 = string.Empty;
            new RevisionReportParser(this);
            // Same per-name steps as in CompareBolts: str feeds the changed query and str2 feeds
            // the changed-ids query.
            foreach (string str3 in this.selectedNames)
            {
                this.ExecuteQueryLogged(StringTable.Decode(8967), str3);
                str = str + string.Format(StringTable.Decode(1243), str3);
                str2 = str2 + string.Format(StringTable.Decode(23042), str3);
            }

            // The old combo box's key takes the position the right list box key has in
            // CompareBolts, and the new combo box's key takes the left one's.
            SQLiteCommand sqlChanged = new SQLiteCommand
            {
                Connection = this.dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(44504), intList[GetComboBoxSelectedIndex(this.oldUDADatecomboBox)],
                    StringTable.Decode(1732), intList[GetComboBoxSelectedIndex(this.newUDADatecomboBox)],
                    StringTable.Decode(1745), intList[GetComboBoxSelectedIndex(this.newUDADatecomboBox)],
                    StringTable.Decode(1732), intList[GetComboBoxSelectedIndex(this.oldUDADatecomboBox)],
                    StringTable.Decode(46561), str, StringTable.Decode(9904) })
            };

            // New-ids query: the new revision's key is placed first and the old one's second.
            SQLiteCommand sqlNew = new SQLiteCommand
            {
                Connection = this.dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(44770), intList[GetComboBoxSelectedIndex(this.newUDADatecomboBox)],
                    StringTable.Decode(10046), intList[GetComboBoxSelectedIndex(this.oldUDADatecomboBox)], StringTable.Decode(14761) })
            };

            // Deleted-ids query: the old revision's key is placed first and the new one's second.
            SQLiteCommand sqlDelete = new SQLiteCommand
            {
                Connection = this.dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(41081), intList[GetComboBoxSelectedIndex(this.oldUDADatecomboBox)],
                    StringTable.Decode(10046), intList[GetComboBoxSelectedIndex(this.newUDADatecomboBox)], StringTable.Decode(14761) })
            };

            SQLiteCommand sqlChangedIds = new SQLiteCommand
            {
                Connection = this.dbConnection,
                CommandText = string.Concat(new object[] {
                    StringTable.Decode(43311), intList[GetComboBoxSelectedIndex(this.oldUDADatecomboBox)],
                    StringTable.Decode(1732), intList[GetComboBoxSelectedIndex(this.newUDADatecomboBox)],
                    StringTable.Decode(1745), intList[GetComboBoxSelectedIndex(this.newUDADatecomboBox)],
                    StringTable.Decode(1732), intList[GetComboBoxSelectedIndex(this.oldUDADatecomboBox)],
                    StringTable.Decode(43547), str2, StringTable.Decode(9904) })
            };

            try
            {
                SQLiteDataReader reader = sqlChanged.ExecuteReader();
                if (changedCheckBox.Checked)
                {
                    while (reader.Read())
                    {
                        // The id is assumed to be column 0 here, unlike CompareBolts, which
                        // computes the id column from the headers.
                        int newIdent = int.Parse(reader[0].ToString());
                        if (!PartIdRegistry.ChangedBoltIds.Contains(newIdent)) PartIdRegistry.ChangedBoltIds.Add(newIdent);
                    }
                    reader.Close();
                    reader = sqlChangedIds.ExecuteReader();
                    while (reader.Read())
                    {
                        int newIdent = int.Parse(reader[0].ToString());
                        if (!PartIdRegistry.OtherBoltIds.Contains(newIdent)) PartIdRegistry.OtherBoltIds.Add(newIdent);
                    }
                    reader.Close();
                }
                if (newCheckBox.Checked)
                {
                    reader = sqlNew.ExecuteReader();
                    while (reader.Read())
                    {
                        int newIdent = int.Parse(reader[0].ToString());
                        if (!PartIdRegistry.NewBoltIds.Contains(newIdent)) PartIdRegistry.NewBoltIds.Add(newIdent);
                    }
                    reader.Close();
                }
                // Each check box enables its query on its own, so any mix of the three comparisons
                // can run.
                if (deletedCheckBox.Checked)
                {
                    reader = sqlDelete.ExecuteReader();
                    while (reader.Read())
                    {
                        int newIdent = int.Parse(reader[0].ToString());
                        if (!PartIdRegistry.DeletedBoltIds.Contains(newIdent)) PartIdRegistry.DeletedBoltIds.Add(newIdent);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            // Closes the connection after both success and a caught query error.
            dbConnection.Close();
        }
		#endregion
	}
}
