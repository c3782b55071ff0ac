// Stand-in for the Tekla Structures dialog API (not the real product): WinForms forms whose controls
// carry attribute names; the forms read, write, apply, save and load their values by those names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;

namespace Tekla.Structures.Dialog
{
    /// <summary>
    /// Keeps, per control, the attribute name its value is stored under, the
    /// property that holds the value, and whether it is a filter check box of that attribute.
    /// </summary>
    public class StructuresExtender : System.ComponentModel.Component
    {
        private readonly Dictionary<object, string> attributeNames = new Dictionary<object, string>();

        private readonly Dictionary<object, string> bindPropertyNames = new Dictionary<object, string>();

        private readonly HashSet<object> filters = new HashSet<object>();

        public void SetAttributeName(object obj, string name)
        {
            Set(attributeNames, obj, name);
        }

        public string GetAttributeName(object obj)
        {
            string name;
            return attributeNames.TryGetValue(obj, out name) ? name : null;
        }

        // Nothing reads the attribute type back, so it is not kept.
        public void SetAttributeTypeName(object obj, string name)
        {
        }

        public void SetBindPropertyName(object obj, string name)
        {
            Set(bindPropertyNames, obj, name);
        }

        public string GetBindPropertyName(object obj)
        {
            string name;
            return bindPropertyNames.TryGetValue(obj, out name) ? name : null;
        }

        public void SetIsFilter(object obj, bool isFilter)
        {
            if (isFilter)
            {
                filters.Add(obj);
            }
            else
            {
                filters.Remove(obj);
            }
        }

        /// <summary>The controls that hold a value under an attribute name (filter boxes left out).</summary>
        internal IEnumerable<Control> ValueControls
        {
            get { return attributeNames.Keys.OfType<Control>().Where(c => !filters.Contains(c)).ToList(); }
        }

        /// <summary>The filter check boxes.</summary>
        internal IEnumerable<CheckBox> FilterCheckBoxes
        {
            get { return filters.OfType<CheckBox>().ToList(); }
        }

        /// <summary>False when a filter box of the control's attribute is there and not checked.</summary>
        internal bool IsEnabledByFilter(Control control)
        {
            string name = GetAttributeName(control);
            return FilterCheckBoxes.Where(c => GetAttributeName(c) == name).All(c => c.Checked);
        }

        private static void Set(Dictionary<object, string> names, object obj, string name)
        {
            if (name == null)
            {
                names.Remove(obj);
            }
            else
            {
                names[obj] = name;
            }
        }
    }

    /// <summary>
    /// A form whose named controls keep attribute values. Values are kept as text, one per
    /// attribute name; a file of them is a line "name=value" per attribute, under the model's
    /// attributes folder, with the form's type name as its extension.
    /// </summary>
    public class FormBase : Form
    {
        protected StructuresExtender structuresExtender = new StructuresExtender();

        /// <summary>Values applied last, per form type, for the process.</summary>
        private static readonly Dictionary<string, Dictionary<string, string>> AppliedValues =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>The extension of this form's attribute files.</summary>
        internal string FileExtension
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Fills the named controls with the values applied last, else with the "standard"
        /// attribute file when there is one.
        /// </summary>
        public void InitializeForm()
        {
            Dictionary<string, string> values;
            if (AppliedValues.TryGetValue(GetType().FullName, out values))
            {
                SetValues(values);
            }
            else if (File.Exists(AttributeFilePath("standard")))
            {
                LoadValues("standard");
            }
        }

        public T GetAttributeValue<T>(Control control)
        {
            object value = ValueProperty(control).GetValue(control, null);
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // An empty or unreadable value counts as unset.
                return default(T);
            }
        }

        public void SetAttributeValue(Control control, object value)
        {
            PropertyInfo property = ValueProperty(control);
            object converted;
            try
            {
                converted = Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // A text value for a list: it goes to the control's text.
                property = control.GetType().GetProperty("Text");
                converted = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            // An index the list does not hold is skipped.
            ListBox list = control as ListBox;
            if (list != null && converted is int && (int)converted >= list.Items.Count)
            {
                return;
            }

            property.SetValue(control, converted, null);
        }

        /// <summary>Stores the current values as the applied ones.</summary>
        protected void ApplyValues()
        {
            AppliedValues[GetType().FullName] = GetValues();
        }

        /// <summary>The value of each named control as text, by attribute name.</summary>
        internal Dictionary<string, string> GetValues()
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (Control control in structuresExtender.ValueControls)
            {
                values[structuresExtender.GetAttributeName(control)] = GetAttributeValue<string>(control);
            }

            return values;
        }

        /// <summary>Sets each named control that has a value in the list.</summary>
        internal void SetValues(Dictionary<string, string> values)
        {
            foreach (Control control in structuresExtender.ValueControls)
            {
                string value;
                if (values.TryGetValue(structuresExtender.GetAttributeName(control), out value))
                {
                    SetAttributeValue(control, value);
                }
            }
        }

        internal string AttributeFilePath(string name)
        {
            return Path.Combine(EnvironmentFiles.AttributesFolder, name + "." + FileExtension);
        }

        internal void SaveValues(string name)
        {
            Directory.CreateDirectory(EnvironmentFiles.AttributesFolder);
            File.WriteAllLines(AttributeFilePath(name), GetValues().Select(v => v.Key + "=" + v.Value));
        }

        internal void LoadValues(string name)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(AttributeFilePath(name)))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }

            SetValues(values);
        }

        /// <summary>
        /// The property holding the control's value: its bind property when the control has one by
        /// that name, else the usual one of its kind.
        /// </summary>
        internal PropertyInfo ValueProperty(Control control)
        {
            string bind = structuresExtender.GetBindPropertyName(control);
            PropertyInfo property = bind == null ? null : control.GetType().GetProperty(bind);
            if (property != null)
            {
                return property;
            }

            string name = "Text";
            if (control is CheckBox || control is RadioButton)
            {
                name = "Checked";
            }
            else if (control is ListControl || control is ImageListComboBox)
            {
                name = "SelectedIndex";
            }
            else if (control is NumericUpDown || control is DateTimePicker)
            {
                name = "Value";
            }

            return control.GetType().GetProperty(name);
        }
    }

    /// <summary>The dialog of an application: values are set, read, saved and loaded.</summary>
    public class ApplicationFormBase : FormBase
    {
    }

    /// <summary>
    /// The dialog of a plug-in: it opens with the values applied last; Apply keeps the values for
    /// the next plug-in the user creates, Modify writes them to the selected plug-ins, Get reads
    /// them from the first selected one, ToggleSelection turns all filter boxes on or off.
    /// </summary>
    public class PluginFormBase : FormBase
    {
        public void Apply()
        {
            ApplyValues();
        }

        public void Modify()
        {
            foreach (BaseComponent component in SelectedComponents())
            {
                foreach (Control control in structuresExtender.ValueControls.Where(structuresExtender.IsEnabledByFilter))
                {
                    string name = structuresExtender.GetAttributeName(control);
                    object value = ValueProperty(control).GetValue(control, null);
                    double number;
                    if (value is int || value is bool)
                    {
                        component.SetAttribute(name, Convert.ToInt32(value));
                    }
                    else if (double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float,
                                             CultureInfo.InvariantCulture, out number))
                    {
                        component.SetAttribute(name, number);
                    }
                    else
                    {
                        component.SetAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
                    }
                }

                component.Modify();
            }
        }

        public void Get()
        {
            BaseComponent component = SelectedComponents().FirstOrDefault();
            if (component == null)
            {
                return;
            }

            foreach (Control control in structuresExtender.ValueControls)
            {
                object value;
                if (component.Attributes.TryGetValue(structuresExtender.GetAttributeName(control), out value))
                {
                    SetAttributeValue(control, value);
                }
            }
        }

        public void ToggleSelection()
        {
            List<CheckBox> boxes = structuresExtender.FilterCheckBoxes.ToList();
            bool check = boxes.Any(c => !c.Checked);
            foreach (CheckBox box in boxes)
            {
                box.Checked = check;
            }
        }

        private static List<BaseComponent> SelectedComponents()
        {
            return new Model.UI.ModelObjectSelector().GetSelectedObjects().Cast<object>().OfType<BaseComponent>().ToList();
        }

        protected override void OnLoad(EventArgs e)
        {
            InitializeForm();
            base.OnLoad(e);
        }
    }
}
