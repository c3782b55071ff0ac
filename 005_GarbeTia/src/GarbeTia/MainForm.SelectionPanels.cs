/*
 * Keeps two pairs of list boxes in step with comma-separated settings strings held in two form
 * controls, and turns the first selected list into property-name strings. RefreshFirstPanel and
 * RefreshSecondPanel parse the stored string into a selected list. They then offer every fixed
 * label not yet selected in the matching available list. The event handlers add, remove, reorder
 * or edit items and then call UpdateSettingsText, so the stored string follows the lists and the
 * next refresh rebuilds the same state. BuildSelectionStrings reads selectedList after a refresh
 * and fills the shared selectedNames field, opening dbConnection itself unless told one is already
 * open.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
namespace GarbeTia
{
public partial class MainForm : ApplicationFormBase
{
    /// <summary>
    /// Rebuilds selectedList and availableList from the text of attributesText. Entries are
    /// separated by commas, and each takes one of three forms: an integer index into
    /// DictionaryList.attributes, a localized bolt or part properties prefix followed by a space
    /// and a name, or "index;a;b". For example, "3,5;X;Y" adds the text of attributes[3]. If
    /// attributes[5] starts with the localized part label, it also adds "&lt;part label&gt;: X, Y".
    /// </summary>
    private void RefreshFirstPanel()
    {
        // A new DictionaryList is built on each refresh from the current localization, so the
        // integer indexes stored in the settings resolve to display texts in the active language.
        DictionaryList attrNamesFromAttrValues = new DictionaryList(csLocalization);
        string mainProperties = GetAttributeValue<string>(attributesText);
        selectedList.Items.Clear();
        availableList.Items.Clear();
        List<string> includedAttributes = new List<string>();
        // The settings string is split only on commas, so a name that contains a comma would be
        // cut into separate entries.
        string[] array = mainProperties.Split(',');
        foreach (string attr in array)
        {
            string[] array2 = attr.Split(';');
            // Handles entries with no semicolon: plain indexes and the named custom-property
            // forms.
            if (array2.Length <= 1)
            {
                int index4;
                // A plain index is both shown and recorded in includedAttributes, which keeps the
                // same label out of availableList below.
                if (int.TryParse(attr, out index4))
                {
                    selectedList.Items.Add(attrNamesFromAttrValues.attributes[index4]);
                    includedAttributes.Add(attrNamesFromAttrValues.attributes[index4]);
                    continue;
                }
                // For a custom bolt property, only the word after the first space is kept and
                // placed after the capitalized bolt label. Any further words are dropped. These
                // entries are not recorded in includedAttributes, because the capitalized labels
                // are offered again at the end in any case.
                if (attr.StartsWith(csLocalization.GetText("txtBoltProperties")))
                {
                    string[] arg17 = attr.Split(' ');
                    selectedList.Items.Add(csLocalization.GetText("txtBoltCapitalized") + " " + arg17[1]);
                }
                // No continue separates this from the bolt check, so both prefix tests run on
                // every non-numeric entry.
                if (attr.StartsWith(csLocalization.GetText("txtPartProperties")))
                {
                    string[] array3 = attr.Split(' ');
                    selectedList.Items.Add(csLocalization.GetText("txtPartCapitalized") + " " + array3[1]);
                }
                continue;
            }
            // Handles semicolon entries. The first field must parse as an integer. Fields 1 and 2
            // are shown after a label, so the entry needs at least three fields.
            int index5;
            if (int.TryParse(array2[0], out index5))
            {
                // The entry is kept only if the indexed attribute text starts with the part or
                // bolt label. Any other index is dropped without a message. The plain label goes
                // into includedAttributes so it is not offered again.
                if (attrNamesFromAttrValues.attributes[index5].StartsWith(csLocalization.GetText("txtPart")))
                {
                    selectedList.Items.Add(csLocalization.GetText("txtPart") + ": " + array2[1] + ", " + array2[2]);
                    includedAttributes.Add(csLocalization.GetText("txtPart"));
                }
                if (attrNamesFromAttrValues.attributes[index5].StartsWith(csLocalization.GetText("txtBolt")))
                {
                    selectedList.Items.Add(csLocalization.GetText("txtBolt") + ": " + array2[1] + ", " + array2[2]);
                    includedAttributes.Add(csLocalization.GetText("txtBolt"));
                }
            }
        }
        // Each fixed label below is offered only when it is not already selected. The order of
        // these checks sets the order of availableList.
        if (!includedAttributes.Contains(csLocalization.GetText("txtApprovalPhase")))
        {
            availableList.Items.Add(csLocalization.GetText("txtApprovalPhase"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtClassOrParts")))
        {
            availableList.Items.Add(csLocalization.GetText("txtClassOrParts"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtAssembly")))
        {
            availableList.Items.Add(csLocalization.GetText("txtAssembly"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtSinglePart")))
        {
            availableList.Items.Add(csLocalization.GetText("txtSinglePart"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtPhase")))
        {
            availableList.Items.Add(csLocalization.GetText("txtPhase"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtPart")))
        {
            availableList.Items.Add(csLocalization.GetText("txtPart"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtPosition")))
        {
            availableList.Items.Add(csLocalization.GetText("txtPosition"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtProject")))
        {
            availableList.Items.Add(csLocalization.GetText("txtProject"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtBolt")))
        {
            availableList.Items.Add(csLocalization.GetText("txtBolt"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtPurchased")))
        {
            availableList.Items.Add(csLocalization.GetText("txtPurchased"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtShrinkage")))
        {
            availableList.Items.Add(csLocalization.GetText("txtShrinkage"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtStockNumber")))
        {
            availableList.Items.Add(csLocalization.GetText("txtStockNumber"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtStatus")))
        {
            availableList.Items.Add(csLocalization.GetText("txtStatus"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtUserDefinedAttributes")))
        {
            availableList.Items.Add(csLocalization.GetText("txtUserDefinedAttributes"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtPrefix")))
        {
            availableList.Items.Add(csLocalization.GetText("txtPrefix"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtPrefixSinglePart")))
        {
            availableList.Items.Add(csLocalization.GetText("txtPrefixSinglePart"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtSuffix")))
        {
            availableList.Items.Add(csLocalization.GetText("txtSuffix"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtSuffixSinglePart")))
        {
            availableList.Items.Add(csLocalization.GetText("txtSuffixSinglePart"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtBoltStandard")))
        {
            availableList.Items.Add(csLocalization.GetText("txtBoltStandard"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtHoleMax")))
        {
            availableList.Items.Add(csLocalization.GetText("txtHoleMax"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtTightHole")))
        {
            availableList.Items.Add(csLocalization.GetText("txtTightHole"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtWasher")))
        {
            availableList.Items.Add(csLocalization.GetText("txtWasher"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtBoltCount")))
        {
            availableList.Items.Add(csLocalization.GetText("txtBoltCount"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtBoltName")))
        {
            availableList.Items.Add(csLocalization.GetText("txtBoltName"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtBoltSize")))
        {
            availableList.Items.Add(csLocalization.GetText("txtBoltSize"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtBoltType")))
        {
            availableList.Items.Add(csLocalization.GetText("txtBoltType"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtClassOrFastener")))
        {
            availableList.Items.Add(csLocalization.GetText("txtClassOrFastener"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtHardness")))
        {
            availableList.Items.Add(csLocalization.GetText("txtHardness"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtLength")))
        {
            availableList.Items.Add(csLocalization.GetText("txtLength"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText("txtMaterial")))
        {
            availableList.Items.Add(csLocalization.GetText("txtMaterial"));
        }
        // The capitalized bolt and part labels are always appended whatever is selected, so any
        // number of custom bolt or part properties can be added.
        availableList.Items.Add(csLocalization.GetText("txtBoltCapitalized"));
        availableList.Items.Add(csLocalization.GetText("txtPartCapitalized"));
        // The two Add calls just above make Count at least 2, so this always selects the first
        // available item and gives an add action a target.
        if (availableList.Items.Count > 0)
        {
            availableList.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Maps each selectedList item, in list order, to a property-name string and returns the list.
    /// selectedNames is reset and then filled with the custom property names found. When
    /// isForSubAssemblies is true, one extra decoded string is placed first. When existingDb is
    /// false, dbConnection is opened and closed around each custom-property query. When it is true,
    /// the caller must already hold the connection open.
    /// </summary>
    private List<string> BuildSelectionStrings(bool isForSubAssemblies, bool existingDb)
    {
        List<string> propertiesStrings = new List<string>();
        selectedNames = new List<string>();
        if (isForSubAssemblies)
        {
            propertiesStrings.Add(StringTable.Decode(18925));
        }
        foreach (string item3 in selectedList.Items)
        {
            // Items are compared only after passing through CleanItemText, so the branches below
            // test the cleaned text and not the raw list text.
            string property2 = CleanItemText(item3);
            // The chain stops at the first match. Any label that begins with the txtPart or
            // txtBolt text is therefore taken by those StartsWith branches where they stand,
            // before any later exact comparisons are tried.
            if (property2 == csLocalization.GetText("txtApprovalPhase"))
            {
                propertiesStrings.Add("ASSEMBLY_APPROVAL_PHASE");
            }
            else if (property2 == csLocalization.GetText("txtClassOrParts"))
            {
                propertiesStrings.Add("PART_PREFIX");
            }
            else if (property2 == csLocalization.GetText("txtAssembly"))
            {
                propertiesStrings.Add("ASSEMBLY_POS");
            }
            else if (property2 == csLocalization.GetText("txtSinglePart"))
            {
                propertiesStrings.Add("ASSEMBLY_PREFIX");
            }
            else if (property2 == csLocalization.GetText("txtPhase"))
            {
                propertiesStrings.Add("PHASE");
            }
            else if (property2.StartsWith(csLocalization.GetText("txtPart")))
            {
                // The cleaned part text is split on semicolons and must have at least three
                // fields. With "Part;A;B", fields 1 and 2 are joined between decoded StringTable
                // texts. Fewer fields make the indexing throw IndexOutOfRangeException.
                string[] partValues = property2.Split(';');
                propertiesStrings.Add(StringTable.Decode(59788) + partValues[1] + StringTable.Decode(5256) + partValues[2]);
            }
            else if (property2 == csLocalization.GetText("txtPosition"))
            {
                propertiesStrings.Add("PART_POS");
            }
            else if (property2 == csLocalization.GetText("txtProject"))
            {
                propertiesStrings.Add("PROJECT.NAME");
            }
            else if (property2.StartsWith(csLocalization.GetText("txtBolt")))
            {
                // Same layout as the part branch: fields 1 and 2 of the semicolon-split text are
                // joined around the same decoded separator, after a different decoded prefix.
                string[] boltValues = property2.Split(';');
                propertiesStrings.Add(StringTable.Decode(59970) + boltValues[1] + StringTable.Decode(5256) + boltValues[2]);
            }
            else if (property2 == csLocalization.GetText("txtPurchased"))
            {
                propertiesStrings.Add("PURCHASED");
            }
            else if (property2 == csLocalization.GetText("txtShrinkage"))
            {
                propertiesStrings.Add("SHRINKAGE");
            }
            else if (property2 == csLocalization.GetText("txtStockNumber"))
            {
                propertiesStrings.Add("PROFILE.PROFILE_ID");
            }
            else if (property2 == csLocalization.GetText("txtStatus"))
            {
                propertiesStrings.Add("STATUS");
            }
            else if (property2 == csLocalization.GetText("txtUserDefinedAttributes"))
            {
                propertiesStrings.Add("USER_FIELD_1");
            }
            else if (property2 == csLocalization.GetText("txtPrefix"))
            {
                propertiesStrings.Add("NUMBERING_SERIES.PLACE_PREFIX");
            }
            else if (property2 == csLocalization.GetText("txtPrefixSinglePart"))
            {
                propertiesStrings.Add("NUMBERING_SERIES.PRELIM_SP");
            }
            else if (property2 == csLocalization.GetText("txtSuffix"))
            {
                propertiesStrings.Add("NUMBERING_SERIES.SUFFIX");
            }
            else if (property2 == csLocalization.GetText("txtSuffixSinglePart"))
            {
                propertiesStrings.Add("NUMBERING_SERIES.SUFFIX_SP");
            }
            else if (property2 == csLocalization.GetText("txtBoltStandard"))
            {
                propertiesStrings.Add("BOLT_STANDARD");
            }
            else if (property2 == csLocalization.GetText("txtHoleMax"))
            {
                propertiesStrings.Add("HOLE_MAX");
            }
            else if (property2 == csLocalization.GetText("txtTightHole"))
            {
                propertiesStrings.Add("CONDUCT_TIGHT_HOLE");
            }
            else if (property2 == csLocalization.GetText("txtWasher"))
            {
                propertiesStrings.Add("COLOR");
            }
            else if (property2 == csLocalization.GetText("txtBoltCount"))
            {
                propertiesStrings.Add("BOLT_COUNT");
            }
            else if (property2 == csLocalization.GetText("txtBoltName"))
            {
                propertiesStrings.Add("NAME");
            }
            else if (property2 == csLocalization.GetText("txtBoltSize"))
            {
                propertiesStrings.Add("BOLT_SIZE");
            }
            else if (property2 == csLocalization.GetText("txtBoltType"))
            {
                propertiesStrings.Add("BOLT_TYPE");
            }
            else if (property2 == csLocalization.GetText("txtClassOrFastener"))
            {
                propertiesStrings.Add("BOLT_PREFIX");
            }
            else if (property2 == csLocalization.GetText("txtHardness"))
            {
                propertiesStrings.Add("HARDNESS");
            }
            else if (property2 == csLocalization.GetText("txtLength"))
            {
                propertiesStrings.Add("X_LENGTH");
            }
            else if (property2 == csLocalization.GetText("txtMaterial"))
            {
                propertiesStrings.Add("MATERIAL.MATERIAL");
            }
            else if (property2.StartsWith(csLocalization.GetText("txtBoltCapitalized")))
            {
                string[] array15 = property2.Split(' ');
                propertiesStrings.Add(StringTable.Decode(59810) + array15[1]);
                selectedNames.Add(array15[1]);
                // The connection is opened here only when the caller has not opened it, and closed
                // right after the single query. Each custom item therefore opens its own short
                // connection.
                if (!existingDb)
                {
                    dbConnection.Open();
                }
                ExecuteQueryLogged("selectedProperty", array15[1]);
                if (!existingDb)
                {
                    dbConnection.Close();
                }
            }
            else if (property2.StartsWith(csLocalization.GetText("txtPartCapitalized")))
            {
                string[] array16 = property2.Split(' ');
                propertiesStrings.Add(StringTable.Decode(59832) + array16[1]);
                selectedNames.Add(array16[1]);
                if (!existingDb)
                {
                    dbConnection.Open();
                }
                ExecuteQueryLogged("selectedProperty", array16[1]);
                if (!existingDb)
                {
                    dbConnection.Close();
                }
            }
        }
        // Items that match no branch add nothing, so the returned list can be shorter than
        // selectedList and can be empty.
        return propertiesStrings;
    }

    /// <summary>
    /// Rewrites attributesText after each move so the stored string follows the new list order and
    /// RefreshFirstPanel restores it.
    /// </summary>
    private void OnFirstPanelMoveUp(object sender, EventArgs e)
    {
        MoveItemUp(selectedList);
        UpdateSettingsText(selectedList, attributesText);
    }

    /// <summary>
    /// The mirror of the move-up handler. The settings text is rewritten at once so order changes
    /// are never lost.
    /// </summary>
    private void OnFirstPanelMoveDown(object sender, EventArgs e)
    {
        MoveItemDown(selectedList);
        UpdateSettingsText(selectedList, attributesText);
    }

    /// <summary>
    /// A mouse click on the second selected list goes to EditSelectedItem. searchTextBox is then
    /// updated from the list, so any edit is stored straight away.
    /// </summary>
    private void OnSecondListMouseClick(object sender, MouseEventArgs e)
    {
        EditSelectedItem(secondSelectedList);
        UpdateSettingsText(secondSelectedList, searchTextBox);
    }

    /// <summary>
    /// attributeNames3 is rebuilt on every click, holding the custom-property label and one other
    /// localized label, before AddSelectedItems moves items across. searchTextBox is then
    /// rewritten.
    /// </summary>
    private void OnSecondAddClick(object sender, EventArgs e)
    {
        attributeNames3 = new List<string>();
        List<string> arg19 = attributeNames3;
        string text = csLocalization.GetText("txtEnterCustomProperty");
        arg19.Add(text);
        attributeNames3.Add(csLocalization.GetText(StringTable.Decode(2562)));
        AddSelectedItems(secondAvailableList, secondSelectedList);
        UpdateSettingsText(secondSelectedList, searchTextBox);
    }

    /// <summary>
    /// Removes the chosen items from the second selected list, then rewrites searchTextBox so the
    /// removal is kept.
    /// </summary>
    private void OnSecondRemoveClick(object sender, EventArgs e)
    {
        RemoveSelectedItems(secondAvailableList, secondSelectedList);
        UpdateSettingsText(secondSelectedList, searchTextBox);
    }

    /// <summary>
    /// Rebuilds the second pair of lists from searchTextBox using the same entry forms as
    /// RefreshFirstPanel. Here else-if links the prefix checks, so each non-numeric entry is tested
    /// against at most one matching prefix.
    /// </summary>
    private void RefreshSecondPanel()
    {
        DictionaryList attrNamesFromAttrValues = new DictionaryList(csLocalization);
        string TotalColumns = GetAttributeValue<string>(searchTextBox);
        secondSelectedList.Items.Clear();
        secondAvailableList.Items.Clear();
        List<string> includedAttributes = new List<string>();
        // A comma-split of the stored string, giving one entry per selected item. The order of the
        // entries becomes the order of secondSelectedList.
        string[] array = TotalColumns.Split(',');
        foreach (string attr in array)
        {
            string[] array2 = attr.Split(';');
            if (array2.Length <= 1)
            {
                // The initial 0 is replaced by TryParse, which sets index to 0 on failure. That
                // value is never used, because the failed branch goes to the prefix checks
                // instead.
                int index = 0;
                if (int.TryParse(attr, out index))
                {
                    secondSelectedList.Items.Add(attrNamesFromAttrValues.attributes[index]);
                    includedAttributes.Add(attrNamesFromAttrValues.attributes[index]);
                }
                else if (attr.StartsWith(csLocalization.GetText("txtBoltProperties")))
                {
                    string[] array4 = attr.Split(' ');
                    secondSelectedList.Items.Add(csLocalization.GetText("txtBoltCapitalized") + " " + array4[1]);
                }
                else if (attr.StartsWith(csLocalization.GetText("txtPartProperties")))
                {
                    string[] array5 = attr.Split(' ');
                    secondSelectedList.Items.Add(csLocalization.GetText("txtPartCapitalized") + " " + array5[1]);
                }
                continue;
            }
            // Semicolon entries are kept only when their index points at an attribute whose text
            // starts with the custom-property label or the second label named in attributeNames3.
            // Other indexes are dropped.
            int index2 = 0;
            if (int.TryParse(array2[0], out index2))
            {
                // The two checks are independent. If both labels matched the same attribute text,
                // two items would be added.
                if (attrNamesFromAttrValues.attributes[index2].StartsWith(csLocalization.GetText("txtEnterCustomProperty")))
                {
                    secondSelectedList.Items.Add(csLocalization.GetText("txtEnterCustomProperty") + ": " + array2[1] + ", " + array2[2]);
                    includedAttributes.Add(csLocalization.GetText("txtEnterCustomProperty"));
                }
                if (attrNamesFromAttrValues.attributes[index2].StartsWith(csLocalization.GetText(StringTable.Decode(2562))))
                {
                    secondSelectedList.Items.Add(csLocalization.GetText(StringTable.Decode(2562)) + ": " + array2[1] + ", " + array2[2]);
                    includedAttributes.Add(csLocalization.GetText(StringTable.Decode(2562)));
                }
            }
        }
        // Each fixed label is fetched through a StringTable key and then localized. It is offered
        // only if it was not restored into the selected list. The order of these checks sets the
        // order of secondAvailableList.
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2217))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2217)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2232))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2232)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2381))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2381)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2396))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2396)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2413))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2413)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2430))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2430)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2319))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2319)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2343))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2343)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2354))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2354)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2509))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2509)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2529))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2529)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2437))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2437)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2458))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2458)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2492))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2492)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2644))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2644)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2662))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2662)));
        }
        // The custom-property label and its companion label are offered until a semicolon entry
        // for them is loaded, which puts them in includedAttributes.
        if (!includedAttributes.Contains(csLocalization.GetText("txtEnterCustomProperty")))
        {
            secondAvailableList.Items.Add(csLocalization.GetText("txtEnterCustomProperty"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2562))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2562)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2588))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2588)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2600))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2600)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2753))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2753)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2781))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2781)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2798))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2798)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2815))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2815)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2698))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2698)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2721))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2721)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2744))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2744)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2890))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2890)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2918))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2918)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2931))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2931)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2824))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2824)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2848))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2848)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2872))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2872)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(3023))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3023)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(3039))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3039)));
        }
        // txtSinglePart is also used by the first panel. Here it is looked up by name rather than
        // through StringTable.
        if (!includedAttributes.Contains(csLocalization.GetText("txtSinglePart")))
        {
            secondAvailableList.Items.Add(csLocalization.GetText("txtSinglePart"));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(3055))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3055)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(3071))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3071)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2959))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2959)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2968))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2968)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(2992))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(2992)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(3145))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3145)));
        }
        if (!includedAttributes.Contains(csLocalization.GetText(StringTable.Decode(3169))))
        {
            secondAvailableList.Items.Add(csLocalization.GetText(StringTable.Decode(3169)));
        }
        // As in the first panel, the capitalized bolt and part labels are always appended so more
        // custom properties can be added.
        secondAvailableList.Items.Add(csLocalization.GetText("txtBoltCapitalized"));
        secondAvailableList.Items.Add(csLocalization.GetText("txtPartCapitalized"));
        // Always true after the two appends above, so the first available item is selected for the
        // next add.
        if (secondAvailableList.Items.Count > 0)
        {
            secondAvailableList.SelectedIndex = 0;
        }
    }
}
}
