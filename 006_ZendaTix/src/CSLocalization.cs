/*
 * Translates the visible texts of Windows Forms controls, menus, tool strips, list and tree items
 * and grid columns, using a label table read from a stream. The nested Ail class parses that
 * stream line by line into a map from "albl_" label names to per-language texts, and GetText looks
 * texts up in it for the fixed language. Initialize fills the translators map from control type to
 * callback. Localize walks a control tree and hands each object to LocalizeObject, which runs the
 * callback of the nearest registered type in the object's base-type chain. The Util callbacks read
 * strings through properties or item lists and send them through GetString, so only values
 * starting with "albl_" are replaced and all others keep their text.
 */
namespace ZendaTix
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Class CSLocalization.
    /// </summary>
    public class CSLocalization
    {
        /// <summary>
        /// The albl
        /// </summary>
        private const string Albl = "albl_"; // labels

        /// <summary>
        /// The translators
        /// </summary>
        private readonly Dictionary<Type, LocalizationCallback> translators; // storage class for functions to implement for different controls
        
        /// <summary>
        /// The language
        /// </summary>
        private string language;

        /// <summary>
        /// The local ail
        /// </summary>
        private Ail localAil;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CSLocalization" /> class.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <param name="stream">The stream.</param>
        public CSLocalization(Constants.ELanguage language, Stream stream)
        {
            // Created outside the try blocks, so it exists even if a later step fails and Localize
            // then finds an empty or partly filled map.
            this.translators = new Dictionary<Type, LocalizationCallback>();
            try
            {
                // The enum name is the three-letter code used as the key inside each label's
                // section, e.g. ELanguage.deu gives "deu".
                this.language = language.ToString();
                // ZendaTix.ail holds only "enu" entries, so the texts are always taken in English.
                this.language = "enu";
            }
            catch (Exception)
            {
                // "NONE" makes GetString return every string unchanged, since GetString compares
                // the language against this value ignoring case.
                this.language = "NONE";
            }

            // Finds labels and language translations, saves them in ail
            try
            {
                // Ail catches its own read errors, so a malformed stream still ends here with the
                // labels parsed before the failure. Reading disposes the reader, which also closes
                // the caller's stream.
                this.localAil = new Ail(stream);
            }
            catch (Exception)
            {
                // An empty table: every lookup then misses and GetText returns its input.
                this.localAil = new Ail();
            }
            try
            {
                // Exceptions are swallowed. A failure partway leaves only the callbacks registered
                // up to that point, and objects of the other types are then not changed by
                // Localize.
                this.Initialize();
            }
            catch (Exception)
            {
            }
        }
       
        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>System.String.</returns>
        public string GetText(string text)
        {
            string retvalue = text;
            // Empty input skips the lookup and comes back as it is.
            if (text != string.Empty)
            {
                // Both levels must hit: the label must exist and must have an entry for the
                // current language. Otherwise the key itself is returned, e.g. "albl_Save" with no
                // "enu" entry comes back as "albl_Save".
                if (this.localAil.ContainsKey(text) && this.localAil[text].ContainsKey(this.language))
                {
                    retvalue = this.localAil[text][this.language];
                }
                else
                {
                    retvalue = text;
                }
            }
            
            return retvalue;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="textEnglish">The text english.</param>
        /// <returns>System.String.</returns>
        public string GetText(string text, string textEnglish)
        {
            string retvalue = this.GetText(text);
            // The "albl_" prefix surviving means the lookup missed, so the caller's English text
            // is used. GetText("albl_Ok", "OK") with no entry returns "OK". A translation that was
            // found is returned even if it differs from textEnglish, and a text without the prefix
            // that was not found is returned unchanged.
            if (retvalue.StartsWith(Albl))
            {
                retvalue = textEnglish;
            }

            return retvalue;
        }

        /// <summary>
        /// Localizes the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        public void Localize(Control control)
        {
            // Menu
            if (control is Form)
            {
                Form f = (Form)control;
                // Only the classic main menu is handled here, and each top-level MenuItem is
                // recursed into. A MenuStrip is a child control and is reached through the
                // Controls loop below.
                if (f.Menu != null)
                {
                    foreach (MenuItem menuItem in f.Menu.MenuItems)
                    {
                        this.Localize(menuItem);
                    }
                }
            }

            // Children are localized before the control itself, depth-first, so one call on a form
            // covers every nested control.
            foreach (Control item in control.Controls)
            {
                this.Localize(item);
            }

            if (control.ContextMenu != null)
            {
                // Goes through LocalizeObject to the ContextMenu registration, whose callback
                // localizes each MenuItem.
                this.LocalizeObject(control.ContextMenu);
            }

            if (control.ContextMenuStrip != null)
            {
                // ContextMenuStrip derives from ToolStrip, so the base-type walk in LocalizeObject
                // reaches the ToolStrip callback.
                this.LocalizeObject(control.ContextMenuStrip);
            }

            // The control's own callback runs last. For example, a form class derived from Form
            // reaches the Form entry and has its Text, the title, translated.
            this.LocalizeObject(control);
        }

        /// <summary>
        /// Localizes the specified menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        public void Localize(MenuItem menuItem)
        {
            // Sub-items are done first, then the item's own Text through the MenuItem
            // registration.
            foreach (MenuItem item in menuItem.MenuItems)
            {
                this.Localize(item);
            }
            
            this.LocalizeObject(menuItem);
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="stringForLocalization">The string for localization.</param>
        /// <returns>System.String.</returns>
        private string GetString(string stringForLocalization)
        {
            string text = stringForLocalization;
            // Only label keys are translated: "albl_Save" goes to GetText, while "Save", null, or
            // any text while the language is "NONE" comes back unchanged. Null passes through, and
            // callers treat a null result as "do not write back".
            if (stringForLocalization != null && stringForLocalization.StartsWith(Albl)
                && this.language != null && !StringComparer.OrdinalIgnoreCase.Equals(this.language, "NONE"))
            {
                text = this.GetText(stringForLocalization);
            }

            return text;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Each registration maps exact types only. LocalizeObject then gives a subclass the
            // callback of its nearest registered ancestor.
            Type[] types =
            {
                typeof( Form ),
                typeof( Label ),
                typeof( MenuItem ),
                typeof( RadioButton ),
                typeof( Button ),
                typeof( CheckBox ),
                typeof( TextBox ),
                typeof( GroupBox ),
                typeof( TabPage )
            };

            #region Translating FormText
            // One PropertyLocalizer reads and writes the public "Text" property by reflection for
            // all of these types.
            this.RegisterLocalizationCallback(new Util.PropertyLocalizer("Text").Localize, types);
            #endregion

            #region Translating ToolStrip (MenuStrip, StatusStrip)
            types = new Type[]
                    {
                        typeof( ToolStrip ),
                        typeof( MenuStrip ),
                        typeof( ContextMenu )
                    };

            // StatusStrip and ContextMenuStrip are not listed but derive from ToolStrip, so the
            // base-type walk sends them here.
            this.RegisterLocalizationCallback(Util.LocalizeToolStrip, types);
            #endregion

            #region Translating ListControl
            types = new Type[]
                    {
                        typeof( CheckedListBox ),
                        typeof( ComboBox ),
                        typeof( ListBox ),
                        typeof( ListControl ),
                        typeof( ListView ),
                        typeof( TreeView )
                    };

            // CheckedListBox is listed, but it derives from ListBox and is handled by the ListBox
            // branch of LocalizeListControl.
            this.RegisterLocalizationCallback(Util.LocalizeListControl, types);
            #endregion

            #region Translating DataGridView
            types = new Type[]
                {
                    typeof( DataGridView )
                };

            this.RegisterLocalizationCallback(Util.LocalizeDataGridView, types);
            #endregion

            #region Translating ImageList Combo Box
            types = new Type[0];
                
            this.RegisterLocalizationCallback(Util.LocalizeImageListComboBox, types);
            #endregion

            #region Do not translate
            types = new Type[]
                {
                    typeof( FlowLayoutPanel ),
                    typeof( TableLayoutPanel ),
                    typeof( HScrollBar ),
                    typeof( VScrollBar )
                };

            // The null callback is still stored, so the walk in LocalizeObject stops at these
            // types and does nothing. Without it, the walk would go on up the base-type chain and
            // could reach a registered base type.
            this.RegisterLocalizationCallback(null, types);
            #endregion
        }

        /// <summary>
        /// Localizes the object.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void LocalizeObject(object obj)
        {
            // Walks from the object's runtime type up to, but not including, System.Object,
            // because the loop ends at a type with no base. The first registered type wins; for
            // example, a class derived from TableLayoutPanel stops at TableLayoutPanel's null
            // entry.
            for (Type type = obj.GetType(); type.BaseType != null; type = type.BaseType)
            {
                LocalizationCallback action;
                if (this.translators.TryGetValue(type, out action))
                {
                    if (action != null)
                    {
                        action(this, obj);
                    }

                    // Stops at the first match, including a null entry, so callbacks of types
                    // further up the chain never also run.
                    break;
                }
            }
        }

        /// <summary>
        /// Registers the localization callback.
        /// </summary>
        /// <param name="cb">The cb.</param>
        /// <param name="types">The types.</param>
        private void RegisterLocalizationCallback(LocalizationCallback cb, params Type[] types)
        {
            foreach (Type type in types)
            {
                if (type != null)
                {
                    // Indexer assignment: a type registered twice keeps the last callback, with no
                    // error.
                    this.translators[type] = cb;
                }
            }
        }

        /// <summary>
        /// Class Ail.
        /// </summary>
        private class Ail : Dictionary<string, Dictionary<string, string>>
        {
            /// <summary>
            /// The parse label
            /// </summary>
            private readonly Regex parseLabel;

            /// <summary>
            /// The parse language code
            /// </summary>
            private readonly Regex parseLanguageCode;

            /// <summary>
            /// The parse translate text
            /// </summary>
            private readonly Regex parseTranslateText;

            /// <summary>
            /// Initializes a new instance of the <see cref="Ail" /> class.
            /// </summary>
            /// <param name="stream">The stream.</param>
            public Ail(Stream stream) : this()
            {
                // Chained to this() so the regexes exist before parsing starts.
                this.ReadAil(stream);
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Ail" /> class.
            /// </summary>
            public Ail()
            {
                // Matches the first quoted three-letter token on an entry line, e.g. "enu".
                this.parseLanguageCode = new Regex("\"[a-zA-Z]{3}\"");
                // Captures the quoted text after ", " and before ");". Backslash-escaped
                // characters, including \", stay inside the capture instead of ending it.
                this.parseTranslateText = new Regex(@"\, ""((?:[^""\\]|\\.)*)""\);");
                // A label name is "albl_" followed by any word characters.
                this.parseLabel = new Regex(@"albl_\w*");
            }

            /// <summary>
            /// Escapes the like a literal.
            /// </summary>
            /// <param name="src">The source.</param>
            /// <returns>System.String.</returns>
            private string EscapeLikeALiteral(string src)
            {
                // Turns C-style escapes in the captured text into real characters. For example,
                // the two characters \n become a newline and \" becomes a plain quote.
                return Regex.Replace(
                    src,
                    @"\\(?<simple>['""\\0abfnrtv])",
                    match =>
                    {
                        string escaped = match.Groups["simple"].Value;
                        switch (escaped)
                        {
                            case @"'": return "'";
                            case @"""": return @"""";
                            case @"0": return "\0";
                            case @"a": return "\a";
                            case @"b": return "\b";
                            case @"f": return "\f";
                            case @"n": return "\n";
                            case @"r": return "\r";
                            case @"t": return "\t";
                            case @"v": return "\v";
                        }

                        throw new InvalidOperationException();
                    });
            }

            /// <summary>
            /// Gets the name of the label.
            /// </summary>
            /// <param name="currentLine">The current line.</param>
            /// <returns>System.String.</returns>
            private string GetLabelName(string currentLine)
            {
                // Takes the first "albl_" token on the line. If there is none, the failed match
                // yields an empty string, which is then used as the key.
                return this.parseLabel.Match(currentLine).Groups[0].Value;
            }

            /// <summary>
            /// Gets the label section.
            /// </summary>
            /// <param name="streamReader">The stream reader.</param>
            /// <param name="section">The section.</param>
            private void GetLabelSection(TextReader streamReader, ref Dictionary<string, string> section)
            {
                string currentLine = string.Empty;
                // currentLine starts empty, so the first line is always read. The loop ends after
                // the line containing "};" has been processed, so an entry on that same line is
                // still taken.
                while (!currentLine.Contains("};"))
                {
                    // At the end of the stream ReadLine returns null and the Contains call below
                    // throws. ReadAil's catch then ends loading, and the current label is not
                    // added.
                    currentLine = streamReader.ReadLine();
                    if (currentLine.Contains("entry = (\""))
                    {
                        string currentLanguageCode = string.Empty;
                        string labelTranslatedText = string.Empty;
                        try
                        {
                            // Worked trace: the line entry = ("enu", "Save \"all\""); gives the
                            // code "enu" and the raw text Save \"all\", which EscapeLikeALiteral
                            // turns into Save "all".
                            Match matchLanguageCode = this.parseLanguageCode.Match(currentLine);
                            Match matchTranslatedText = this.parseTranslateText.Match(currentLine);
                            // The quotes are stripped, so "\"enu\"" becomes "enu".
                            currentLanguageCode = matchLanguageCode.Groups[0].Value.Replace("\"", string.Empty);
                            // Group 1 is the text without its surrounding quotes, still escaped at
                            // this point.
                            labelTranslatedText = matchTranslatedText.Groups[1].Value;
                        }
                        catch (Exception)
                        {
                            currentLanguageCode = string.Empty;
                            labelTranslatedText = string.Empty;
                        }

                        // Entry lines without a three-letter code are skipped.
                        if (currentLanguageCode != string.Empty)
                        {
                            // Dictionary.Add throws on a second entry for the same language within
                            // one label. That also ends loading through ReadAil's catch.
                            section.Add(currentLanguageCode, this.EscapeLikeALiteral(labelTranslatedText));
                        }
                    }
                }
            }

            /// <summary>
            /// Reads the ail.
            /// </summary>
            /// <param name="stream">The stream.</param>
            private void ReadAil(Stream stream)
            {
                try
                {
                    // Disposing the reader closes the stream that was passed in, so the caller
                    // cannot reuse it afterwards.
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // Any exception stops parsing silently; labels added before it stay in the
                        // table.
                        this.ReadLabelDataFromFile(reader);
                    }
                }
                catch (Exception)
                {
                    // If error in ail file, just continue.
                }
            }
            
            /// <summary>
            /// Reads the label data from file.
            /// </summary>
            /// <param name="streamReader">The stream reader.</param>
            private void ReadLabelDataFromFile(StreamReader streamReader)
            {
                while (!streamReader.EndOfStream)
                {
                    string currentLine;
                    
                    currentLine = streamReader.ReadLine();
                    // A line containing "string_utf8" opens a label block. Lines between blocks
                    // are ignored.
                    if (currentLine != null && currentLine.Contains("string_utf8"))
                    {
                        string currentLabelName = this.GetLabelName(currentLine);

                        Dictionary<string, string> currentLabelSection = new Dictionary<string, string>();
                        // The block's lines are consumed even when the label is a duplicate, so
                        // reading continues after its "};".
                        this.GetLabelSection(streamReader, ref currentLabelSection);
                        // The first occurrence of a label wins; later blocks with the same name
                        // are dropped.
                        if (!this.ContainsKey(currentLabelName))
                        {
                            this.Add(currentLabelName, currentLabelSection);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Class Util.
        /// </summary>
        private class Util
        {
            /// <summary>
            /// Localizes the data grid view.
            /// </summary>
            /// <param name="localization">The localization.</param>
            /// <param name="obj">The object.</param>
            public static void LocalizeDataGridView(CSLocalization localization, object obj)
            {
                Control c = obj as Control;
                if (c == null)
                {
                    return;
                }

                // This callback is registered only for DataGridView, so the base-type walk reaches
                // it with a DataGridView or a subclass.
                DataGridView localizingDataGridView = (DataGridView)c;
                // HeaderText and ToolTipText of every column go through PropertyLocalizer, so only
                // values starting with "albl_" change.
                PropertyLocalizer textPropLocalizer = new PropertyLocalizer("HeaderText");
                PropertyLocalizer toolTipPropLocalizer = new PropertyLocalizer("ToolTipText");
                for (int i = 0; i < localizingDataGridView.Columns.Count; i++)
                {
                    textPropLocalizer.Localize(localization, localizingDataGridView.Columns[i]);
                    toolTipPropLocalizer.Localize(localization, localizingDataGridView.Columns[i]);
                }

                // A second pass handles the column kinds that also hold their own item or button
                // texts.
                foreach (DataGridViewColumn column in localizingDataGridView.Columns)
                {
                    if (column is DataGridViewComboBoxColumn)
                    {
                        DataGridViewComboBoxColumn comboColumn = (DataGridViewComboBoxColumn)column;
                        for (int i = 0; i < comboColumn.Items.Count; i++)
                        {
                            // The "as string" cast turns non-string items into null. GetString
                            // passes null through, and such an item is left as it is.
                            string text = localization.GetString(comboColumn.Items[i] as string);
                            if (text != null)
                            {
                                comboColumn.Items[i] = text;
                            }
                        }
                    }
                    else if (column is DataGridViewButtonColumn)
                    {
                        DataGridViewButtonColumn buttonColumn = (DataGridViewButtonColumn)column;
                        // The button column's Text goes through the same prefix check.
                        string text = localization.GetString(buttonColumn.Text);
                        if (text != null)
                        {
                            buttonColumn.Text = text;
                        }
                    }
                }
            }

            /// <summary>
            /// Localizes the image list combo box.
            /// </summary>
            /// <param name="localization">The localization.</param>
            /// <param name="obj">The object.</param>
            public static void LocalizeImageListComboBox(CSLocalization localization, object obj)
            {
                Control c = obj as Control;
                if (c == null)
                {
                }
            }

            /// <summary>
            /// Localizes the list control.
            /// </summary>
            /// <param name="localization">The localization.</param>
            /// <param name="obj">The object.</param>
            public static void LocalizeListControl(CSLocalization localization, object obj)
            {
                // ListControl and TreeView are registered too. A control that matches none of the
                // branches below is left unchanged.
                Control c = obj as Control;
                if (c == null)
                {
                    return;
                }
                else if (c is ComboBox)
                {
                    ComboBox comboBox = (ComboBox)c;
                    for (int i = 0; i < comboBox.Items.Count; i++)
                    {
                        // Each item has its own try block, so a failure on one item does not stop
                        // the rest.
                        try
                        {
                            // Only string items are translated. Objects shown through their
                            // ToString are left untouched.
                            if (comboBox.Items[i] is string)
                            {
                                string text = localization.GetString(comboBox.Items[i].ToString());
                                if (text != null)
                                {
                                    // Assigning back replaces the item in place at the same index,
                                    // so the order and the selection index are kept.
                                    comboBox.Items[i] = text;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if (c is ListBox)
                {
                    // CheckedListBox, as a ListBox subclass, is handled in this branch.
                    ListBox listBox = (ListBox)c;
                    for (int i = 0; i < listBox.Items.Count; i++)
                    {
                        try
                        {
                            if (listBox.Items[i] is string)
                            {
                                string text = localization.GetString(listBox.Items[i].ToString());
                                if (text != null)
                                {
                                    listBox.Items[i] = text;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if (c is ListView)
                {
                    ListView listView = (ListView)c;
                    // Only the column headers are translated; item and subitem texts are not
                    // changed.
                    foreach (ColumnHeader ch in listView.Columns)
                    {
                        try
                        {
                            string text = localization.GetString(ch.Text);
                            if (text != null)
                            {
                                ch.Text = text;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if (c is TreeView)
                {
                    TreeView treeView = (TreeView)c;
                    // One try block covers the whole tree, so an exception ends translation of the
                    // rest of the tree.
                    try
                    {
                        LocalizeTreeNodes(localization, obj, treeView.Nodes);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            
            /// <summary>
            /// Localizes the tool strip.
            /// </summary>
            /// <param name="localization">The localization.</param>
            /// <param name="obj">The object.</param>
            public static void LocalizeToolStrip(CSLocalization localization, object obj)
            {
                // A ContextMenu is not a ToolStrip but is registered with this callback. It is
                // handled here by localizing each top-level MenuItem, which in turn recurses into
                // its sub-items.
                ToolStrip strip = obj as ToolStrip;
                if (strip == null)
                {
                    ContextMenu menu = obj as ContextMenu;
                    if (menu != null)
                    {
                        foreach (MenuItem menuItem in menu.MenuItems)
                        {
                            localization.Localize(menuItem);
                        }
                    }

                    return;
                }

                // A breadth-first queue over the items and their drop-down items covers menus
                // nested to any depth without recursion. For example, File, then Open, then Recent
                // are processed level by level.
                Queue<ToolStripItem> items = new Queue<ToolStripItem>();
                foreach (ToolStripItem item in strip.Items)
                {
                    items.Enqueue(item);
                }

                PropertyLocalizer textPropLocalizer = new PropertyLocalizer("Text");
                PropertyLocalizer toolTipPropLocalizer = new PropertyLocalizer("ToolTipText");
                while (items.Count > 0)
                {
                    ToolStripItem item = items.Dequeue();
                    // Tooltip first, then text, both through reflection. An item lacking one of
                    // these properties is skipped for that property by PropertyLocalizer.
                    toolTipPropLocalizer.Localize(localization, item);
                    textPropLocalizer.Localize(localization, item);

                    if (item is ToolStripDropDownItem)
                    {
                        foreach (ToolStripItem subItem in ((ToolStripDropDownItem)item).DropDownItems)
                        {
                            items.Enqueue(subItem);
                        }
                    }
                    else if (item is ToolStripComboBox)
                    {
                        ToolStripComboBox combo = (ToolStripComboBox)item;
                        for (int i = 0; i < combo.Items.Count; i++)
                        {
                            try
                            {
                                // The (string) cast throws for a non-string item, and the catch
                                // then skips that item. A null item casts to null and is left as
                                // it is.
                                string text = localization.GetString((string)combo.Items[i]);
                                if (text != null)
                                {
                                    combo.Items[i] = text;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        
            /// <summary>
            /// Localizes the tree nodes.
            /// </summary>
            /// <param name="localization">The localization.</param>
            /// <param name="obj">The object.</param>
            /// <param name="treeNodes">The tree nodes.</param>
            private static void LocalizeTreeNodes(CSLocalization localization, object obj, TreeNodeCollection treeNodes)
            {
                foreach (TreeNode treeNode in treeNodes)
                {
                    // Child nodes are translated before their parent, depth-first through the
                    // whole hierarchy.
                    LocalizeTreeNodes(localization, obj, treeNode.Nodes);

                    string text = localization.GetString(treeNode.Text);
                    if (text != null)
                    {
                        treeNode.Text = text;
                    }

                    // The tooltip is handled the same way; a tooltip without the prefix stays as
                    // it is.
                    text = localization.GetString(treeNode.ToolTipText);
                    if (text != null)
                    {
                        treeNode.ToolTipText = text;
                    }
                }
            }
       
            /// <summary>
            /// Class PropertyLocalizer.
            /// </summary>
            public class PropertyLocalizer
            {
                /// <summary>
                /// The property name
                /// </summary>
                private readonly string propertyName;

                /// <summary>
                /// Initializes a new instance of the <see cref="PropertyLocalizer" /> class.
                /// </summary>
                /// <param name="property">The property.</param>
                /// <exception cref="System.ArgumentNullException">propertyName</exception>
                public PropertyLocalizer(string property)
                {
                    if (property == null)
                    {
                        throw new ArgumentNullException("propertyName");
                    }

                    // The property is looked up by name against the runtime type at each Localize
                    // call, so one instance serves objects of many types.
                    this.propertyName = property;
                }

                /// <summary>
                /// Localizes the specified localization.
                /// </summary>
                /// <param name="localization">The localization.</param>
                /// <param name="obj">The object.</param>
                public void Localize(CSLocalization localization, object obj)
                {
                    Type objType = obj.GetType();
                    // Finds a public instance property by name. Types without it are skipped by
                    // the check below.
                    PropertyInfo pi = objType.GetProperty(this.propertyName);
                    if (pi == null)
                    {
                        return;
                    }

                    // A non-string or null value becomes null through "as", and GetString passes
                    // null through, so nothing is written.
                    string text = localization.GetString(pi.GetValue(obj, null) as string);
                    if (text != null)
                    {
                        // The value is written back for every non-null result, even one that
                        // GetString returned unchanged.
                        pi.SetValue(obj, text, null);
                    }
                }
            }
        }

        /// <summary>
        /// Delegate LocalizationCallback
        /// </summary>
        /// <param name="localization">The localization.</param>
        /// <param name="obj">The object.</param>
        private delegate void LocalizationCallback(CSLocalization localization, object obj);
    }
}
