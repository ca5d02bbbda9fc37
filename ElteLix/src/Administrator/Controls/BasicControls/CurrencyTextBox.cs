namespace ElteLix.Administrator.Controls.BasicControls
{
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>A text box for an amount of money: takes digits, the decimal separator and a leading minus sign.</summary>
    public class CurrencyTextBox : System.Windows.Forms.TextBox
    {
        /// <summary>The amount shown (0 while the text is no number).</summary>
        public decimal Value
        {
            get {
                decimal value;
                return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0m;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && separator.IndexOf(e.KeyChar) < 0 && e.KeyChar != '-')
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
