namespace BelriRen
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Grid column whose cells hold a DateTime, shown and edited as a short date.
    /// </summary>
    public class CustomGridColumn : DataGridViewColumn
    {
        public CustomGridColumn() : base(new DateCell())
        {
        }

        private class DateCell : DataGridViewTextBoxCell
        {
            public DateCell()
            {
                this.Style.Format = "d";
            }

            public override Type ValueType
            {
                get { return typeof(DateTime); }
            }
        }
    }
}
