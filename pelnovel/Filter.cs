using System;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;

namespace pelnovel
{
    /// <summary>
    /// A label and a combo box of the model's selection filters (the *.SObjGrp files of its
    /// attributes folder). ObjectPassFilter tells whether an object passes the chosen filter; with
    /// none chosen every object passes. ButtonVar is the chosen filter's name, kept with the
    /// dialog's attributes.
    /// </summary>
    public class Filter : UserControl
    {
        private readonly Label filterLabel = new Label();
        private readonly ComboBox filtersCombo = new ComboBox();

        public Filter()
        {
            filterLabel.AutoSize = true;
            filterLabel.Text = "Filter";
            filtersCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            filtersCombo.Width = 180;
            Controls.Add(filterLabel);
            Controls.Add(filtersCombo);
            LoadFilterNames();
        }

        public int FilterLabelPositionX
        {
            get { return filterLabel.Left; }
            set { filterLabel.Left = value; }
        }

        public int FiltersComboPosX
        {
            get { return filtersCombo.Left; }
            set { filtersCombo.Left = value; }
        }

        public int FiltersComboPosY
        {
            get { return filtersCombo.Top; }
            set { filtersCombo.Top = value; }
        }

        public string ButtonVar
        {
            get { return filtersCombo.SelectedItem as string ?? string.Empty; }
            set
            {
                int index = filtersCombo.Items.IndexOf(value ?? string.Empty);
                filtersCombo.SelectedIndex = index < 0 ? 0 : index;
            }
        }

        public bool ObjectPassFilter(ModelObject modelObject)
        {
            string filterName = ButtonVar;
            return filterName == string.Empty || Operation.ObjectMatchesToFilter(modelObject, filterName);
        }

        private void LoadFilterNames()
        {
            filtersCombo.Items.Add(string.Empty);
            string folder = Path.Combine(new Model().GetInfo().ModelPath, "attributes");
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.SObjGrp"))
                {
                    filtersCombo.Items.Add(Path.GetFileNameWithoutExtension(file));
                }
            }
            filtersCombo.SelectedIndex = 0;
        }
    }
}
