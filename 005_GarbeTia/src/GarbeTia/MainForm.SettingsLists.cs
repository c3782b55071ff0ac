/*
 * Keeps three pairs of list boxes in step with text boxes that hold their contents as
 * comma-separated entries. Each pair has an available list and a chosen list. Every event handler
 * here changes a chosen list and then calls UpdateSettingsText, so the text box mirrors the list's
 * contents and order. LoadSettingsLists and LoadSecondarySettingsLists go the other way: they
 * parse the stored string and rebuild both lists of a pair. BuildReportLines and
 * BuildSecondaryReportLines turn the chosen lists into output lines and run a logged query on the
 * shared dbConnection for each free-text entry. The shared field attributeNames3 decides which
 * names need a unit dialog, and each add handler resets it before moving an item.
 */
#region Packages

using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

using pelnovel;
using Tekla.Structures;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

using TSM = Tekla.Structures.Model;
using TSMUI = Tekla.Structures.Model.UI;

#endregion

namespace GarbeTia
{
	#region MainForm

	public partial class MainForm : ApplicationFormBase
	{
		#region List Functions

		/// <summary>
		/// Moves the selected item of sourceListBox into destinationListBox, or adds a copy of it.
		/// It picks one of three paths by the item's trimmed text. A cancelled dialog returns early
		/// and leaves both lists and the selection unchanged.
		/// </summary>
		private void AddSelectedItems(ListBox sourceListBox, ListBox destinationListBox)
		{
			int sourceItemCount = sourceListBox.Items.Count;
			// Guards against an empty list or no selection, so SelectedItem can be dereferenced
			// below.
			if (sourceItemCount <= 0 || sourceListBox.SelectedItem == null)
				return;

			// The index is kept so that, after removal, the item that slid into this slot becomes
			// selected.
			int si = sourceListBox.SelectedIndex;

			string temporarySelectedItem = sourceListBox.SelectedItem.ToString().Trim();

			// The "Text" and "AssÉmÍîlyMãrk" entries are never removed from the source list, so
			// they can be added any number of times. Each add stores the dialog's text behind a
			// localized prefix.
			if (temporarySelectedItem == csLocalization.GetText("Text"))
			{
				// The second argument is false here and true in the "AssÉmÍîlyMãrk" branch below;
				// otherwise both branches run the same dialog.
				UserDefinedDialog dialogForm = new UserDefinedDialog(this, false);
				if (dialogForm.ShowDialog(this) == DialogResult.OK)
					destinationListBox.Items.Add(csLocalization.GetText("UserDefînëd") + " " + dialogForm.GetText());
				else
					return;
			}
			else if (temporarySelectedItem == csLocalization.GetText("AssÉmÍîlyMãrk"))
			{
				UserDefinedDialog dialogForm = new UserDefinedDialog(this, true);
				if (dialogForm.ShowDialog(this) == DialogResult.OK)
					destinationListBox.Items.Add(csLocalization.GetText("AssëmblyUsêr") + " " + dialogForm.GetText());
				else
					return;
			}
			else if (attributeNames3.Contains(temporarySelectedItem))
			{
				// Names listed in attributeNames3 need a unit and a decimal count. They are stored
				// as "name;units;decimals", for example "name;mm;2". EditSelectedItem and
				// UpdateSettingsText later split this back on ';'.
				string dataType = GetUnitType(temporarySelectedItem);

				UnitDialog dialogForm = new UnitDialog(this, dataType);
				if (dialogForm.ShowDialog(this) == DialogResult.OK)
				{
					string units = dialogForm.GetUnits(dataType);
					int decimals = dialogForm.GetDecimals();

					// Items are removed from the source only after the dialog is accepted, so
					// cancelling keeps the item available.
					sourceListBox.Items.Remove(temporarySelectedItem);
					destinationListBox.Items.Add(temporarySelectedItem + ";" + units + ";" + decimals);
				}
				else
					return;
			}
			else
			{
				// Ordinary attributes are moved unchanged, with no dialog.
				sourceListBox.Items.Remove(temporarySelectedItem);
				destinationListBox.Items.Add(temporarySelectedItem);
			}

			// If the removed item was not the last one, the same index now points at the next
			// item. For example, with 5 items and index 2 removed, index 2 is still valid.
			if (sourceListBox.Items.Count > 0 && si < sourceListBox.Items.Count)
			{
				sourceListBox.SelectedIndex = si;
				return;
			}

			// When the last item was removed, si equals the new count, so the selection steps back
			// one. With 3 items and index 2 removed, index 1 is selected.
			if (sourceListBox.Items.Count > 0)
				sourceListBox.SelectedIndex = si - 1;
		}

		/// <summary>
		/// Returns the .NET type name that UnitDialog receives for an attribute. Only the "Status"
		/// and "StatusTîmé" texts give a DateTime type, and "DëscriptîoÑ" gives a String type. Any
		/// other name, including ones outside attributeNames3, falls back to "System.Double".
		/// </summary>
		private string GetUnitType(string attribute)
		{
			string dataType = string.Empty;

			if (attribute == csLocalization.GetText("Status"))
				dataType = "System.DateTime";
			else if (attribute == csLocalization.GetText("StatusTîmé"))
				dataType = "System.DateTime";
			else if (attribute == csLocalization.GetText("DëscriptîoÑ"))
				dataType = "System.String";
			else
				dataType = "System.Double";

			return dataType;
		}

		/// <summary>
		/// Takes the selected entry out of the chosen list. Ordinary attributes are returned to the
		/// available list by their bare name, without units or decimals, and are appended at its
		/// end. The selection index is then restored the same way as in AddSelectedItems.
		/// </summary>
		private void RemoveSelectedItems(ListBox availableListBox, ListBox selectedListBox)
		{
			int selectedItemCount = selectedListBox.Items.Count;
			if (selectedItemCount <= 0 || selectedListBox.SelectedItem == null)
				return;

			int si = selectedListBox.SelectedIndex;

			string temporarySelectedItem = selectedListBox.SelectedItem.ToString();

			// CleanItemText turns the stored separators into ';', so the piece before the first
			// ';' is the attribute name on its own. For example, "name;mm;2" gives "name".
			string attributeName = CleanItemText(temporarySelectedItem).Split(';')[0].Trim();
			// Free-text and "AssÉmÍîlyMãrk" entries are only deleted, because the available list
			// keeps a permanent copy of those two items.
			if (attributeName.StartsWith(csLocalization.GetText("Text"))
			    || attributeName.StartsWith(csLocalization.GetText("AssÉmÍîlyMãrk")))
			{
				selectedListBox.Items.Remove(temporarySelectedItem);
			}
			else
			{
				availableListBox.Items.Add(attributeName);
				selectedListBox.Items.Remove(temporarySelectedItem);
			}

			if (selectedListBox.Items.Count > 0 && si < selectedListBox.Items.Count)
			{
				selectedListBox.SelectedIndex = si;
				return;
			}

			if (selectedListBox.Items.Count > 0)
				selectedListBox.SelectedIndex = si - 1;
		}

		/// <summary>
		/// Serializes a chosen list into the text box. Each entry becomes an index into
		/// dl.attributes followed by a comma. Entries with units become "index;unit;decimals,".
		/// Anything not found among the attributes is written as its own text. Every entry ends
		/// with a comma, so "3,7;mm;2," holds two entries.
		/// </summary>
		private void UpdateSettingsText(ListBox sourceListBox, TextBox destinationTextBox)
		{
			string temporaryTextBoxValue = string.Empty;

			DictionaryList dl = new DictionaryList(csLocalization);
			foreach (string attribute in sourceListBox.Items)
			{
				string[] attributeSplit = CleanItemText(attribute).Split(';');
				// An entry that contains a separator is expected to carry a name, a unit and a
				// decimal count, so parts 1 and 2 are read directly.
				if (attributeSplit.Length > 1)
				{
					// If the name is not in dl.attributes, IndexOf gives -1 and the string stores
					// "-1;unit;decimals". The loaders skip such entries because they require index
					// >= 0.
					int indexAttribute = dl.attributes.IndexOf(attributeSplit[0].Trim());
					temporaryTextBoxValue = temporaryTextBoxValue + indexAttribute + ";" + attributeSplit[1] + ";" + attributeSplit[2] + ",";

					continue;
				}

				// Entries without a separator are looked up by their full text. This is why
				// free-text entries, which are never in the attribute list, are stored as raw
				// text.
				int index = dl.attributes.IndexOf(attribute);

				if (index >= 0)
					temporaryTextBoxValue = temporaryTextBoxValue + index + ",";
				else
					temporaryTextBoxValue = temporaryTextBoxValue + attribute + ",";
			}

			SetControlAttributeValue(destinationTextBox, temporaryTextBoxValue);
		}

		/// <summary>
		/// Reopens the unit dialog for an entry that already has a unit and replaces it in place,
		/// so the list order is unchanged. Entries without a ';' part, such as plain attributes and
		/// free text, are ignored.
		/// </summary>
		private void EditSelectedItem(ListBox sourceListBox)
		{
			int sourceItemCount = sourceListBox.Items.Count;
			if (sourceItemCount <= 0 || sourceListBox.SelectedItem == null)
				return;

			int selectedIndex = sourceListBox.SelectedIndex;

			string temporarySelectedItem = sourceListBox.SelectedItem.ToString();

			string[] attributeSplit = CleanItemText(temporarySelectedItem).Split(';');
			// Plain entries have nothing to edit, so the method returns before any dialog is
			// shown.
			if (attributeSplit.Length <= 1)
				return;

			string itemName = attributeSplit[0].Trim();
			string oldUnit = attributeSplit[1].Trim();
			// int.Parse expects the third part to be a number. UnitDialog and the loaders always
			// write it as one.
			int oldDecimals = int.Parse(attributeSplit[2]);

			string unitType = GetUnitType(itemName);

			// This constructor receives the current unit and decimals so the dialog opens with the
			// existing choice.
			UnitDialog dialogForm = new UnitDialog(this, unitType, oldUnit, oldDecimals);
			if (dialogForm.ShowDialog(this) != DialogResult.OK)
				return;

			string units = dialogForm.GetUnits(unitType);
			int decimals = dialogForm.GetDecimals();

			// Removing and then inserting at the same index keeps the entry's position.
			// UpdateSettingsText then writes the order out again.
			sourceListBox.Items.RemoveAt(selectedIndex);
			sourceListBox.Items.Insert(selectedIndex, itemName + ";" + units + ";" + decimals);
		}

		/// <summary>
		/// Rebuilds reportItemsList and availableItemsList from the string stored in
		/// sessionNameTextBox. This is the reverse of UpdateSettingsText for that pair. Names that
		/// are already chosen are collected so they are left out of the available list.
		/// </summary>
		private void LoadSettingsLists()
		{
			DictionaryList dl = new DictionaryList(csLocalization);

			// Both lists are cleared before parsing, so calling this again does not duplicate
			// entries.
			string temporaryAttributesTextBoxValue = GetAttributeValue<string>(sessionNameTextBox);
			reportItemsList.Items.Clear();
			availableItemsList.Items.Clear();
			List<string> selectedItemsAttributeinListString = new List<string>();

			// The trailing comma written by UpdateSettingsText leaves an empty last piece.
			// int.TryParse rejects it.
			string[] allAtrributeList = temporaryAttributesTextBoxValue.Split(',');
			for (int i = 0; i < allAtrributeList.Length; i++)
			{
				int index = 0;
				string[] extraSplit = allAtrributeList[i].Split(';');

				// A piece without ';' is either a plain attribute index or a prefixed free-text
				// entry.
				if (extraSplit.Length <= 1)
				{
					// A numeric piece is used directly as a position in dl.attributes, so stored
					// indices must be valid for the current DictionaryList.
					if (int.TryParse(allAtrributeList[i], out index))
					{
						reportItemsList.Items.Add(dl.attributes[index]);
						selectedItemsAttributeinListString.Add(dl.attributes[index]);
					}
					else
					{
						// Stored "UserDefînëd" and "AssëmblyUsêr" entries are shown again under
						// the "Text" and "AssÉmÍîlyMãrk" labels. Free-text entries are not added
						// to the selected-names list, because their available items are always
						// offered.
						if (allAtrributeList[i].StartsWith(csLocalization.GetText("UserDefînëd")))
						{
							// Only the piece between the first and the second space is kept as the
							// entry's text.
							string[] attributeSplit = allAtrributeList[i].Split(' ');
							reportItemsList.Items.Add(csLocalization.GetText("Text") + " "
							                          + attributeSplit[1]);
						}

						if (allAtrributeList[i].StartsWith(csLocalization.GetText("AssëmblyUsêr")))
						{
							string[] asemblyMarkSplit = allAtrributeList[i].Split(' ');
							reportItemsList.Items.Add(csLocalization.GetText("AssÉmÍîlyMãrk") + " "
							                          + asemblyMarkSplit[1]);
						}
					}
				}
				else
				{
					// Pieces with units are restored only when their leading index parses and is
					// not negative. This drops the -1 written for names that were not found.
					if (int.TryParse(extraSplit[0], out index)
					    && index >= 0)
					{
						// Each of the four unit-bearing names is rebuilt as "name;unit;decimals"
						// from the stored parts and marked as chosen. The checks are separate ifs,
						// not else-ifs.
						if (dl.attributes[index].StartsWith(csLocalization.GetText("IntegerVàlùé")))
						{
							reportItemsList.Items.Add(csLocalization.GetText("IntegerVàlùé")
							                          + ";" + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText("IntegerVàlùé"));
						}

						if (dl.attributes[index].StartsWith(csLocalization.GetText("DëscriptîoÑ")))
						{
							reportItemsList.Items.Add(csLocalization.GetText("DëscriptîoÑ")
							                          + ";" + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText("DëscriptîoÑ"));
						}

						if (dl.attributes[index].StartsWith(csLocalization.GetText("Status")))
						{
							reportItemsList.Items.Add(csLocalization.GetText("Status")
							                          + ";" + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText("Status"));
						}

						if (dl.attributes[index].StartsWith(csLocalization.GetText("StatusTîmé")))
						{
							reportItemsList.Items.Add(csLocalization.GetText("StatusTîmé") + ";"
							                          + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText("StatusTîmé"));
						}
					}
				}
			}

			// The available list is filled from a fixed candidate set in a fixed order. A
			// candidate is skipped only if it was restored into the chosen list above.
			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5691)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5691)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5840)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5840)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5860)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5860)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5871)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5871)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5884)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5884)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText("IntegerVàlùé"))))
				availableItemsList.Items.Add(csLocalization.GetText("IntegerVàlùé"));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText("DëscriptîoÑ"))))
				availableItemsList.Items.Add(csLocalization.GetText("DëscriptîoÑ"));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText("Status"))))
				availableItemsList.Items.Add(csLocalization.GetText("Status"));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText("StatusTîmé"))))
				availableItemsList.Items.Add(csLocalization.GetText("StatusTîmé"));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5700)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5700)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5808)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5808)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5958)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5958)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5961)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5961)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5996)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5996)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5895)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5895)));

			if (!(selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5672)))))
				availableItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(5672)));


			// These two are appended unconditionally after the candidates, because they can be
			// chosen repeatedly.
			availableItemsList.Items.Add(csLocalization.GetText("Text"));
			availableItemsList.Items.Add(csLocalization.GetText("AssÉmÍîlyMãrk"));

			// Selecting the first item lets the add button work right away, since AddSelectedItems
			// needs a selection.
			if (availableItemsList.Items.Count > 0)
				availableItemsList.SelectedIndex = 0;
		}

		/// <summary>
		/// Converts reportItemsList into the lines the caller consumes and resets the selectedNames
		/// field to the free-text names found. connectionIsOpen tells it whether the caller already
		/// holds dbConnection open. If not, the connection is opened and closed around each query.
		/// </summary>
		private List<string> BuildReportLines(bool connectionIsOpen)
		{
			List<string> filterString = new List<string>();
			// A new list on every call, so names from an earlier run do not carry over.
			selectedNames = new List<string>();

			// When the checkbox is ticked, three fixed lines are placed before all attribute
			// lines.
			if (includePartsCheckBox.Checked)
			{
				filterString.Add(StringTable.Decode(39783));
				filterString.Add(StringTable.Decode(18925));
				filterString.Add(StringTable.Decode(40053));
			}

			// Lines follow the list's order. An entry that matches none of the branches adds no
			// line.
			foreach (string selectedAttribute in reportItemsList.Items)
			{
				string shortenAttribute = CleanItemText(selectedAttribute);

				// Exact matches are tested before the StartsWith branches, and "Text" and
				// "AssÉmÍîlyMãrk" come last. The first branch that matches wins.
				if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5691)))
					filterString.Add(StringTable.Decode(18914));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5840)))
					filterString.Add(StringTable.Decode(18928));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5860)))
					filterString.Add(StringTable.Decode(18816));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5871)))
					filterString.Add(StringTable.Decode(18830));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5884)))
					filterString.Add(StringTable.Decode(18838));

				else if (shortenAttribute.StartsWith(csLocalization.GetText("IntegerVàlùé")))
				{
					// The unit and decimals copied from the entry end the line, for example a
					// fixed prefix followed by "mm;2".
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59788) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("DëscriptîoÑ")))
				{
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59796) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("Status")))
				{
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59804) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("StatusTîmé")))
				{
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59812) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5700)))
					filterString.Add(StringTable.Decode(18865));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5808)))
					filterString.Add(StringTable.Decode(18878));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5958)))
					filterString.Add(StringTable.Decode(19013));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5961)))
					filterString.Add(StringTable.Decode(19011));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5996)))
					filterString.Add(StringTable.Decode(19034));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5895)))
					filterString.Add(StringTable.Decode(19057));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5672)))
					filterString.Add(StringTable.Decode(18953));

				else if (shortenAttribute.StartsWith(csLocalization.GetText("Text")))
				{
					// Splitting into at most two pieces keeps everything after the first space, so
					// free text with spaces stays whole.
					string[] attributeSplit = shortenAttribute.Split(new[] { ' ' }, 2);
					filterString.Add(StringTable.Decode(59810) + attributeSplit[1]);
					selectedNames.Add(attributeSplit[1]);

					// The connection is opened only when the caller has not done so. This keeps
					// the caller's open connection untouched.
					if (!connectionIsOpen)
						dbConnection.Open();

					// Every free-text name is also passed to a logged query under the same fixed
					// command text.
					ExecuteQueryLogged(StringTable.Decode(59823), attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Close();
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("AssÉmÍîlyMãrk")))
				{
					// Unlike the branch above, a plain split keeps only the word after the first
					// space. A fixed suffix is then appended to the line.
					string[] attributeSplit = shortenAttribute.Split(' ');
					filterString.Add(StringTable.Decode(59829) + attributeSplit[1] + StringTable.Decode(1172));
					selectedNames.Add(attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Open();

					ExecuteQueryLogged(StringTable.Decode(59823), attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Close();
				}
			}

			return filterString;
		}

		/// <summary>
		/// Normalizes an entry so it can be split on ';'. Two fixed separator strings become ';'
		/// and commas are removed, because commas delimit entries in the serialized string.
		/// Free-text and "AssÉmÍîlyMãrk" entries are returned unchanged so their typed text is
		/// preserved.
		/// </summary>
		private string CleanItemText(string attribute)
		{
			if (!attribute.Trim().StartsWith(csLocalization.GetText("Text"))
			    && !attribute.Trim().StartsWith(csLocalization.GetText("AssÉmÍîlyMãrk")))
			{
				// The two replacements run in this order before commas are dropped.
				attribute = attribute.Replace(StringTable.Decode(29527), ";");
				attribute = attribute.Replace(StringTable.Decode(29521), ";");
				attribute = attribute.Replace(",", string.Empty);
			}

			return attribute;
		}

		/// <summary>
		/// The same rebuild as LoadSettingsLists, for secondaryItemsList and secondaryAvailableList
		/// from secondarySettingsBox. It uses a different candidate set and only three unit-bearing
		/// names.
		/// </summary>
		private void LoadSecondarySettingsLists()
		{
			DictionaryList dl = new DictionaryList(csLocalization);

			string temporaryAttributesTextBoxValue = GetAttributeValue<string>(secondarySettingsBox);
			secondaryItemsList.Items.Clear();
			secondaryAvailableList.Items.Clear();
			List<string> selectedItemsAttributeinListString = new List<string>();

			string[] allAtrributeList = temporaryAttributesTextBoxValue.Split(',');
			for (int i = 0; i < allAtrributeList.Length; i++)
			{
				int index = 0;
				string[] extraSplit = allAtrributeList[i].Split(';');

				// Here the numeric and prefix checks are independent ifs, not an else-branch.
				// Entries are recognized by the "Text" prefix, where LoadSettingsLists uses
				// "UserDefînëd".
				if (extraSplit.Length <= 1)
				{
					if (int.TryParse(allAtrributeList[i], out index))
					{
						secondaryItemsList.Items.Add(dl.attributes[index]);
						selectedItemsAttributeinListString.Add(dl.attributes[index]);
					}

					// The entry text is again taken only up to the next space after the first one.
					if (allAtrributeList[i].StartsWith(csLocalization.GetText("Text")))
					{
						string[] attributeSplit = allAtrributeList[i].Split(' ');
						secondaryItemsList.Items.Add(csLocalization.GetText("Text") + " " + attributeSplit[1]);
					}

					if (allAtrributeList[i].StartsWith(csLocalization.GetText("AssëmblyUsêr")))
					{
						string[] asemblyMarkSplit = allAtrributeList[i].Split(' ');
						secondaryItemsList.Items.Add(csLocalization.GetText("AssÉmÍîlyMãrk") + " " + asemblyMarkSplit[1]);
					}
				}
				else
				{
					// As in the primary loader, negative or unparsable indices are skipped.
					if (int.TryParse(extraSplit[0], out index)
					    && index >= 0)
					{
						if (dl.attributes[index].StartsWith(csLocalization.GetText(StringTable.Decode(4079))))
						{
							secondaryItemsList.Items.Add(csLocalization.GetText(StringTable.Decode(4079)) + ";" + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText(StringTable.Decode(4079)));
						}

						if (dl.attributes[index].StartsWith(csLocalization.GetText("DëscriptîoÑ")))
						{
							secondaryItemsList.Items.Add(csLocalization.GetText("DëscriptîoÑ") + ";" + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText("DëscriptîoÑ"));
						}

						if (dl.attributes[index].StartsWith(csLocalization.GetText("Status")))
						{
							secondaryItemsList.Items.Add(csLocalization.GetText("Status") + ";" + extraSplit[1] + ";" + extraSplit[2]);
							selectedItemsAttributeinListString.Add(csLocalization.GetText("Status"));
						}
					}
				}
			}

			// These are the candidate names for the secondary list. Each is skipped if it was
			// restored as chosen.
			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5691))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5691)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5700))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5700)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5714))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5714)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(3973))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3973)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(4079))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(4079)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText("Status")))
				secondaryAvailableList.Items.Add(csLocalization.GetText("Status"));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText("DëscriptîoÑ")))
				secondaryAvailableList.Items.Add(csLocalization.GetText("DëscriptîoÑ"));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5734))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5734)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5744))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5744)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5644))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5644)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5662))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5662)));

			if (!selectedItemsAttributeinListString.Contains(csLocalization.GetText(StringTable.Decode(5672))))
				secondaryAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(5672)));


			// The free-text and "AssÉmÍîlyMãrk" items are always offered at the end.
			secondaryAvailableList.Items.Add(csLocalization.GetText("Text"));
			secondaryAvailableList.Items.Add(csLocalization.GetText("AssÉmÍîlyMãrk"));

			if (secondaryAvailableList.Items.Count > 0)
				secondaryAvailableList.SelectedIndex = 0;
		}

		/// <summary>
		/// Builds lines from secondaryItemsList in the same way as BuildReportLines, with its own
		/// mapping and prefix lines, and resets selectedNames. After the loop it also runs a probe
		/// command on dbConnection.
		/// </summary>
		private List<string> BuildSecondaryReportLines(bool connectionIsOpen)
		{
			List<string> filterString = new List<string>();
			selectedNames = new List<string>();

			// When boltsCheckBox is ticked, three fixed lines are added first. The middle line is
			// the same one used by the primary builder.
			if (boltsCheckBox.Checked)
			{
				filterString.Add(StringTable.Decode(45212));
				filterString.Add(StringTable.Decode(18925));
				filterString.Add(StringTable.Decode(45223));
			}

			// The branch order matters here as well: exact matches come first, then the
			// unit-bearing prefixes, then free text.
			foreach (string selectedAttribute in secondaryItemsList.Items)
			{
				string shortenAttribute = CleanItemText(selectedAttribute);

				if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5691)))
					filterString.Add(StringTable.Decode(18914));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5700)))
					filterString.Add(StringTable.Decode(19465));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5714)))
					filterString.Add(StringTable.Decode(19487));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5734)))
					filterString.Add(StringTable.Decode(19494));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5744)))
					filterString.Add(StringTable.Decode(19499));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5644)))
					filterString.Add(StringTable.Decode(19514));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5662)))
					filterString.Add(StringTable.Decode(19663));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(5672)))
					filterString.Add(StringTable.Decode(19676));

				else if (shortenAttribute == csLocalization.GetText(StringTable.Decode(3973)))
					filterString.Add(StringTable.Decode(18838));

				else if (shortenAttribute.StartsWith(csLocalization.GetText(StringTable.Decode(4079))))
				{
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59788) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("DëscriptîoÑ")))
				{
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59796) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("Status")))
				{
					string[] attributeSplit = shortenAttribute.Split(';');
					filterString.Add(StringTable.Decode(59804) + attributeSplit[1] + ";" + attributeSplit[2]);
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("Text")))
				{
					// A plain split keeps only the word after the first space, unlike the
					// two-piece split in BuildReportLines.
					string[] attributeSplit = shortenAttribute.Split(' ');
					filterString.Add(StringTable.Decode(59810) + attributeSplit[1]);
					selectedNames.Add(attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Open();

					ExecuteQueryLogged(StringTable.Decode(1266), attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Close();
				}

				else if (shortenAttribute.StartsWith(csLocalization.GetText("AssÉmÍîlyMãrk")))
				{
					string[] attributeSplit = shortenAttribute.Split(' ');
					filterString.Add(StringTable.Decode(59832) + attributeSplit[1]);
					selectedNames.Add(attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Open();

					ExecuteQueryLogged(StringTable.Decode(1266), attributeSplit[1]);

					if (!connectionIsOpen)
						dbConnection.Close();
				}
			}

			// The probe below needs an open connection, so the method opens one here if the caller
			// has not.
			if (!connectionIsOpen)
				dbConnection.Open();

			// The probe reader is never read. Its only use is to find out whether the command
			// throws.
			SQLiteCommand command = new SQLiteCommand();
			command.Connection = dbConnection;
			command.CommandText = StringTable.Decode(26365);

			// Any exception from the probe runs the four statements in the catch, in their fixed
			// order.
			try
			{
				command.ExecuteReader();
			}
			catch
			{
				// These run on the same connection, which is still open at this point.
				ExecuteSql(StringTable.Decode(26270));
				ExecuteSql(StringTable.Decode(26443));
				ExecuteSql(StringTable.Decode(26368));
				ExecuteSql(StringTable.Decode(26567));
			}

			// The connection is closed only if this method opened it, so the caller's state is
			// restored.
			if (!connectionIsOpen)
				dbConnection.Close();

			return filterString;
		}

		#endregion List Functions

		#region Events

		/// <summary>
		/// A double-click edits the unit of the selected entry and then re-serializes the list, so
		/// the text box reflects the change.
		/// </summary>
		private void OnReportListDoubleClick(object sender, MouseEventArgs e)
		{
			EditSelectedItem(reportItemsList);

			UpdateSettingsText(reportItemsList, sessionNameTextBox);
		}

		/// <summary>
		/// Despite its name, this handler adds the selected available item to the report list. It
		/// first sets attributeNames3 to the four names that need a unit dialog for this pair.
		/// </summary>
		private void OnLoadDefaultsClick(object sender, EventArgs e)
		{
			// attributeNames3 is shared by all three pairs, so each add handler rebuilds it for
			// its own list before calling AddSelectedItems.
			attributeNames3 = new List<string>();
			attributeNames3.Add(csLocalization.GetText("IntegerVàlùé"));
			attributeNames3.Add(csLocalization.GetText("DëscriptîoÑ"));
			attributeNames3.Add(csLocalization.GetText("Status"));
			attributeNames3.Add(csLocalization.GetText("StatusTîmé"));

			AddSelectedItems(availableItemsList, reportItemsList);
			UpdateSettingsText(reportItemsList, sessionNameTextBox);
		}

		/// <summary>
		/// After removal the text box is rewritten from the chosen list, so the removed entry
		/// disappears from the stored string.
		/// </summary>
		private void OnRemoveItemClick(object sender, EventArgs e)
		{
			RemoveSelectedItems(availableItemsList, reportItemsList);
			UpdateSettingsText(reportItemsList, sessionNameTextBox);
		}

		/// <summary>
		/// Reordering changes only the order of entries, and the order written by
		/// UpdateSettingsText is the order the loader restores.
		/// </summary>
		private void OnMoveUpClick(object sender, EventArgs e)
		{
			MoveItemUp(reportItemsList);
			UpdateSettingsText(reportItemsList, sessionNameTextBox);
		}

		private void OnMoveDownClick(object sender, EventArgs e)
		{
			MoveItemDown(reportItemsList);
			UpdateSettingsText(reportItemsList, sessionNameTextBox);
		}

		/// <summary>
		/// This is the secondary pair's version of the double-click edit, written back to
		/// secondarySettingsBox.
		/// </summary>
		private void OnSecondaryListDoubleClick(object sender, MouseEventArgs e)
		{
			EditSelectedItem(secondaryItemsList);
			UpdateSettingsText(secondaryItemsList, secondarySettingsBox);
		}

		/// <summary>
		/// The secondary pair uses three unit-bearing names, which match the unit-bearing set that
		/// LoadSecondarySettingsLists recognizes.
		/// </summary>
		private void OnSecondaryLoadDefaultsClick(object sender, EventArgs e)
		{
			attributeNames3 = new List<string>();
			attributeNames3.Add(csLocalization.GetText(StringTable.Decode(4079)));
			attributeNames3.Add(csLocalization.GetText("DëscriptîoÑ"));
			attributeNames3.Add(csLocalization.GetText("Status"));

			AddSelectedItems(secondaryAvailableList, secondaryItemsList);
			UpdateSettingsText(secondaryItemsList, secondarySettingsBox);
		}

		private void OnSecondaryRemoveItemClick(object sender, EventArgs e)
		{
			RemoveSelectedItems(secondaryAvailableList, secondaryItemsList);
			UpdateSettingsText(secondaryItemsList, secondarySettingsBox);
		}

		private void OnSecondaryMoveUpClick(object sender, EventArgs e)
		{
			MoveItemUp(secondaryItemsList);
			UpdateSettingsText(secondaryItemsList, secondarySettingsBox);
		}

		private void OnSecondaryMoveDownClick(object sender, EventArgs e)
		{
			MoveItemDown(secondaryItemsList);
			UpdateSettingsText(secondaryItemsList, secondarySettingsBox);
		}

		/// <summary>
		/// The third pair edits selectedList and stores it in attributesText. GetUnitType still
		/// chooses the dialog's data type from the entry's name.
		/// </summary>
		private void OnThirdListDoubleClick(object sender, MouseEventArgs e)
		{
			EditSelectedItem(selectedList);
			UpdateSettingsText(selectedList, attributesText);
		}

		/// <summary>
		/// The third pair asks for units on two names: "IntegerVàlùé" and one decoded text. Every
		/// other item in availableList is moved without a dialog.
		/// </summary>
		private void OnThirdLoadDefaultsClick(object sender, EventArgs e)
		{
			attributeNames3 = new List<string>();
			attributeNames3.Add(csLocalization.GetText("IntegerVàlùé"));
			attributeNames3.Add(csLocalization.GetText(StringTable.Decode(6125)));

			AddSelectedItems(availableList, selectedList);
			UpdateSettingsText(selectedList, attributesText);
		}

		private void OnThirdRemoveItemClick(object sender, EventArgs e)
		{
			RemoveSelectedItems(availableList, selectedList);
			UpdateSettingsText(selectedList, attributesText);
		}

		#endregion Events
	}

	#endregion
}
