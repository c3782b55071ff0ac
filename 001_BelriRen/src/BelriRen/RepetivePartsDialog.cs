namespace BelriRen
{
    using System.Windows.Forms;

    /// <summary>
    /// Lists the parts that were picked again although the list already holds them.
    /// </summary>
    internal class RepetivePartsDialog : Form
    {
        public RepetivePartsDialog(MainDialog owner)
        {
            this.Owner = owner;
            this.Text = owner.Text;
            this.StartPosition = FormStartPosition.CenterParent;
            ListBox list = new ListBox { Dock = DockStyle.Fill };
            list.Items.AddRange(owner.RepetivePartsGUID.ToArray());
            this.Controls.Add(list);
        }
    }
}
