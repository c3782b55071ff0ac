/*
 * Restricts a WinForms text box to digits and at most one decimal separator, and keeps a double or
 * int copy of the entry. NumberType picks which stored value is live: OnTextChanged parses Text
 * into it on every change, while the value setters and OnLeave call UpdateText to format it back.
 * UpdateText assigns Text, which raises OnTextChanged, so the stored value is replaced by the
 * parse of its own formatted display.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace BelriRen
{
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Standard numeric format prefix; UpdateText appends DecimaPlaces to it, so 2 places gives
        /// "N2".
        /// </summary>
        private const string NUMBER = "N";
        /// <summary>
        /// Custom integer pattern with group separators and no decimals, e.g. 1234567 shows as
        /// 1,234,567.
        /// </summary>
        private const string NUMBER_FORMAT = "#,##0";

        private double doubleValue;
        private int integerValue;
        private int decimalPlaces;
        private NumberTypes numberType;

        /// <summary>
        /// These assignments do not call UpdateText, so Text keeps the base default until a value
        /// is set or focus leaves.
        /// </summary>
        public NumericTextBox()
        {
            DecimaPlaces = 2;
            doubleValue = 0;
            integerValue = 0;
            NumberType = NumberTypes.Decimal;
        }

        [DefaultValue(2)]
        [Category("Number data")]
        [Description("Used on selected types")]
        public int DecimaPlaces
        {
            get { return decimalPlaces; }
            set { decimalPlaces = value; }
        }

        [DefaultValue(NumberTypes.Decimal)]
        [Category("Number data")]
        [Description("Number type")]
        public NumberTypes NumberType
        {
            get { return numberType; }
            set { numberType = value; }
        }

        [DefaultValue(0.0)]
        [Category("Number data")]
        [Description("Value double")]
        public double ValueDouble
        {
            get { return doubleValue; }
            set
            {
                try { doubleValue = value; }
                catch { doubleValue = 0; }
                UpdateText();
            }
        }

        [DefaultValue(0)]
        [Category("Number data")]
        [Description("Value integer")]
        public int ValueInteger
        {
            get { return integerValue; }
            set
            {
                try { integerValue = value; }
                catch { integerValue = 0; }
                UpdateText();
            }
        }

        /// <summary>
        /// Allows only a decimal point and group separators in the application's current culture,
        /// so any other text, including empty, yields 0 instead of throwing.
        /// </summary>
        public static double ParseDouble(string text)
        {
            bool b = double.TryParse(text, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, Application.CurrentCulture.NumberFormat, out var result);

            return b ? result : 0;
        }

        /// <summary>
        /// Same as ParseDouble but without a decimal point, so "1.5" fails and returns 0.
        /// </summary>
        public static int ParseInteger(string text)
        {
            bool b = int.TryParse(text, NumberStyles.AllowThousands, Application.CurrentCulture.NumberFormat, out var result);

            return b ? result : 0;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !IsAllowedKey(this, e.KeyChar);
        }

        protected override void OnLeave(EventArgs e)
        {
            UpdateText();
            base.OnLeave(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Only the value matching NumberType is refreshed; the other keeps its last value.
            switch (NumberType)
            {
                case NumberTypes.Decimal: doubleValue = ParseDouble(Text); break;
                case NumberTypes.Integer: integerValue = ParseInteger(Text); break;
            }
            base.OnTextChanged(e);
        }

        private bool IsAllowedKey(TextBoxBase textBox, char keyChar)
        {
            char separator = Convert.ToChar(Application.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            if (keyChar == separator)
            {
                if (NumberType == NumberTypes.Integer)
                    return false;
                if (DecimaPlaces < 1)
                    return false;
            }

            // Control characters such as backspace pass, so editing keys still work.
            if (!char.IsControl(keyChar) && !char.IsDigit(keyChar) && keyChar != separator)
                return false;

            // Rejects a second separator when one is already anywhere in the current text.
            if (keyChar == separator)
                if (textBox.Text.IndexOf(separator) > -1)
                    return false;

            return true;
        }

        private void UpdateText()
        {
            switch (NumberType)
            {
                case NumberTypes.Decimal:
                    Text = doubleValue.ToString($"{NUMBER}{DecimaPlaces}");
                    break;
                case NumberTypes.Integer:
                    Text = integerValue.ToString($"{NUMBER_FORMAT}");
                    break;
            }
        }

        public enum NumberTypes
        {
            Decimal = 0,
            Integer = 1
        }
    }
}
