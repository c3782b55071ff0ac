using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tekla.Structures.Dialog;

namespace GarbeTia
{
    public partial class MainForm
    {
        #region Methods
        /// <summary>
        /// Builds the revision list from the selected items.
        /// </summary>
        /// <param name="onlyIncludeAttributeDefinitionFileAttributes">Set to true to add the leading entry to the list.</param>
        /// <param name="Disconnected">Set to true when the database connection is opened and closed by the caller.</param>
        private List<string> BuildRevisionList(bool onlyIncludeAttributeDefinitionFileAttributes, bool Disconnected)
        {
            // The list containing the report properties
            List<string> reportProperties = new List<string>();

            // Clear the data save
            selectedNames = new List<string>();

            // Add the leading entry when requested
            if (onlyIncludeAttributeDefinitionFileAttributes == true)
            {
                reportProperties.Add(StringTable.Decode(18925));
            }

            // Check if all selected properties
            foreach (string item in secondSelectedList.Items)
            {
                string attribute = CleanItemText(item);

                if (attribute == csLocalization.GetText(StringTable.Decode(2217)))
                {
                    reportProperties.Add(StringTable.Decode(45918));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2232)))
                {
                    reportProperties.Add(StringTable.Decode(41724));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2381)))
                {
                    reportProperties.Add(StringTable.Decode(41615));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2396)))
                {
                    reportProperties.Add(StringTable.Decode(41617));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2413)))
                {
                    reportProperties.Add(StringTable.Decode(41637));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2430)))
                {
                    reportProperties.Add(StringTable.Decode(41641));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2319)))
                {
                    reportProperties.Add(StringTable.Decode(41661));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2343)))
                {
                    reportProperties.Add(StringTable.Decode(41800));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2354)))
                {
                    reportProperties.Add(StringTable.Decode(41822));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2509)))
                {
                    reportProperties.Add(StringTable.Decode(41836));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2529)))
                {
                    reportProperties.Add(StringTable.Decode(41851));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2437)))
                {
                    reportProperties.Add(StringTable.Decode(41746));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2458)))
                {
                    reportProperties.Add(StringTable.Decode(41771));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2492)))
                {
                    reportProperties.Add(StringTable.Decode(41921));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2644)))
                {
                    reportProperties.Add(StringTable.Decode(41948));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2662)))
                {
                    reportProperties.Add(StringTable.Decode(41953));
                }
                else if (attribute.StartsWith(csLocalization.GetText(StringTable.Decode(2672))))
                {
                    string[] parts = attribute.Split(';');
                    reportProperties.Add(StringTable.Decode(59989) + parts[1] + StringTable.Decode(5256) + parts[2]);
                }
                else if (attribute.StartsWith(csLocalization.GetText(StringTable.Decode(2562))))
                {
                    string[] parts = attribute.Split(';');
                    reportProperties.Add(StringTable.Decode(59995) + parts[1] + StringTable.Decode(5256) + parts[2]);
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2588)))
                {
                    reportProperties.Add(StringTable.Decode(41864));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2600)))
                {
                    reportProperties.Add(StringTable.Decode(41887));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2753)))
                {
                    reportProperties.Add(StringTable.Decode(41899));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2781)))
                {
                    reportProperties.Add(StringTable.Decode(41914));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2798)))
                {
                    reportProperties.Add(StringTable.Decode(42062));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2815)))
                {
                    reportProperties.Add(StringTable.Decode(42066));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2698)))
                {
                    reportProperties.Add(StringTable.Decode(42080));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2721)))
                {
                    reportProperties.Add(StringTable.Decode(42098));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2744)))
                {
                    reportProperties.Add(StringTable.Decode(41996));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2890)))
                {
                    reportProperties.Add(StringTable.Decode(42000));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2918)))
                {
                    reportProperties.Add(StringTable.Decode(42023));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2931)))
                {
                    reportProperties.Add(StringTable.Decode(42039));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2824)))
                {
                    reportProperties.Add(StringTable.Decode(42183));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2848)))
                {
                    reportProperties.Add(StringTable.Decode(42194));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2872)))
                {
                    reportProperties.Add(StringTable.Decode(42221));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(3023)))
                {
                    reportProperties.Add(StringTable.Decode(42231));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(3039)))
                {
                    reportProperties.Add(StringTable.Decode(42234));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(5950)))
                {
                    reportProperties.Add(StringTable.Decode(45657));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(3055)))
                {
                    reportProperties.Add(StringTable.Decode(42125));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(3071)))
                {
                    reportProperties.Add(StringTable.Decode(42128));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2959)))
                {
                    reportProperties.Add(StringTable.Decode(42139));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2968)))
                {
                    reportProperties.Add(StringTable.Decode(42159));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(2992)))
                {
                    reportProperties.Add(StringTable.Decode(42170));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(3145)))
                {
                    reportProperties.Add(StringTable.Decode(42326));
                }
                else if (attribute == csLocalization.GetText(StringTable.Decode(3169)))
                {
                    reportProperties.Add(StringTable.Decode(45941));
                }
                else if (attribute.StartsWith(csLocalization.GetText(StringTable.Decode(19103))))
                {
                    string[] parts = attribute.Split(' ');
                    reportProperties.Add(StringTable.Decode(59810) + parts[1]);
                    selectedNames.Add(parts[1]);

                    if (Disconnected == false) { dbConnection.Open(); }
                    ExecuteQueryLogged(StringTable.Decode(1233), parts[1]);
                    if (Disconnected == false) { dbConnection.Close(); }
                }
                else if (attribute.StartsWith(csLocalization.GetText(StringTable.Decode(19113))))
                {
                    string[] parts = attribute.Split(' ');
                    reportProperties.Add(StringTable.Decode(59832) + parts[1]);
                    selectedNames.Add(parts[1]);

                    if (Disconnected == false) { dbConnection.Open(); }
                    ExecuteQueryLogged(StringTable.Decode(1233), parts[1]);
                    if (Disconnected == false) { dbConnection.Close(); }
                }
            }
            return reportProperties;
        }

        /// <summary>
        /// Fills both listboxes from the saved attribute value.
        /// </summary>
        private void LoadAttributesFromValue()
        {
            // Define workerobject
            DictionaryList dictionaryList = new DictionaryList(csLocalization);

            // Read the saved content
            string attributeValue = GetAttributeValue<string>(inputTextBox);

            // Clear the listboxes
            revisionListBox.Items.Clear();
            availableListBox.Items.Clear();

            // The attributes already shown in the selected list
            List<string> usedAttributes = new List<string>();

            int[] revisionKeys = { 5762, 3109, 3303, 3234, 3454, 3528, 3553, 3457, 3610, 3644, 3805, 3750, 3962, 3864, 5940, 3901 };

            string[] entries = attributeValue.Split(',');
            for (int i = 0; i < entries.Length; i++)
            {
                string[] parts = entries[i].Split(';');
                int index;

                if (parts.Length <= 1)
                {
                    if (int.TryParse(entries[i], out index))
                    {
                        revisionListBox.Items.Add(dictionaryList.attributes[index]);
                        usedAttributes.Add(dictionaryList.attributes[index]);
                    }
                    else
                    {
                        if (entries[i].StartsWith(csLocalization.GetText(StringTable.Decode(19091))))
                        {
                            string[] words = entries[i].Split(' ');
                            revisionListBox.Items.Add(csLocalization.GetText(StringTable.Decode(19103)) + StringTable.Decode(7748) + words[1]);
                        }
                        if (entries[i].StartsWith(csLocalization.GetText(StringTable.Decode(19104))))
                        {
                            string[] words = entries[i].Split(' ');
                            revisionListBox.Items.Add(csLocalization.GetText(StringTable.Decode(19113)) + StringTable.Decode(7748) + words[1]);
                        }
                    }
                }
                else if (int.TryParse(parts[0], out index))
                {
                    foreach (int key in revisionKeys)
                    {
                        string name = csLocalization.GetText(StringTable.Decode(key));
                        if (dictionaryList.attributes[index].StartsWith(name))
                        {
                            revisionListBox.Items.Add(name + StringTable.Decode(41521) + parts[1] + StringTable.Decode(59777) + parts[2]);
                            usedAttributes.Add(name);
                        }
                    }
                }
            }

            int[] availableKeys =
            {
                5691, 3187, 5958, 3085, 3109, 3122, 3266, 3303, 3322, 3222, 3234, 3263, 3412, 3419, 3454,
                3346, 3374, 3525, 3528, 3553, 5762, 3457, 3493, 3516, 3677, 5700, 3692, 3706, 3599, 3610,
                3644, 3805, 3826, 3720, 3750, 3773, 3924, 3941, 3962, 3864, 3875, 5940, 3901, 4035, 4061
            };

            // Add the items that are not selected yet
            foreach (int key in availableKeys)
            {
                string name = csLocalization.GetText(StringTable.Decode(key));
                if (!usedAttributes.Contains(name))
                {
                    availableListBox.Items.Add(name);
                }
            }

            availableListBox.Items.Add(csLocalization.GetText(StringTable.Decode(19103)));
            availableListBox.Items.Add(csLocalization.GetText(StringTable.Decode(19113)));

            if (availableListBox.Items.Count > 0)
            {
                availableListBox.SelectedIndex = 0;
            }
        }
        #endregion

        #region Eventhandlers

        /// <summary>
        /// Event handler method for listbox
        /// </summary>
        private void OnListItemUpClick(object sender, EventArgs e)
        {
            MoveItemUp(secondSelectedList);
            UpdateSettingsText(secondSelectedList, searchTextBox);
        }

        /// <summary>
        /// Event handler method for listbox
        /// </summary>
        private void OnListItemDownClick(object sender, EventArgs e)
        {
            MoveItemDown(secondSelectedList);
            UpdateSettingsText(secondSelectedList, searchTextBox);
        }

        /// <summary>
        /// Event handler method for listbox
        /// </summary>
        private void OnSelectedListMouseClick(object sender, MouseEventArgs e)
        {
            // Edit the object
            EditSelectedItem(revisionListBox);

            // Save the content
            UpdateSettingsText(revisionListBox, inputTextBox);
        }

        /// <summary>
        /// Event handler method for listbox
        /// </summary>
        private void OnLoadAttributeNames(object sender, EventArgs e)
        {
            // Define list
            attributeNames3 = new List<string>();

            // Add items to the list
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(5762)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3109)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3303)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3234)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3454)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3528)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3553)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3457)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3610)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3644)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3805)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3750)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3962)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3864)));
            attributeNames3.Add(csLocalization.GetText(StringTable.Decode(3901)));

            // Move the objects
            AddSelectedItems(availableListBox, revisionListBox);

            // Save the content
            UpdateSettingsText(revisionListBox, inputTextBox);
        }

        /// <summary>
        /// Event handler method for listbox
        /// </summary>
        private void OnAddAttributeClick(object sender, EventArgs e)
        {
            RemoveSelectedItems(availableListBox, revisionListBox);
            UpdateSettingsText(revisionListBox, inputTextBox);
        }

        #endregion
    }
}
