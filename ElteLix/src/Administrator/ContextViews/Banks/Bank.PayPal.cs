using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Banks
{
    /// <summary>The bank's PayPal party settings, read from its row where the server's table holds them.</summary>
    public partial class Bank
    {
        [Browsable(false)]
        public bool PayPalEnabled
        {
            get { return !string.IsNullOrEmpty(PayPalBusinessAccount); }
        }

        [Browsable(false)]
        public string PayPalPrimaryCurrency { get { return RowText("PayPalPrimaryCurrency"); } }

        [Browsable(false)]
        public string PayPalBusinessAccount { get { return RowText("PayPalBusinessAccount"); } }

        [Browsable(false)]
        public string PayPalCurrencyConverter { get { return RowText("PayPalCurrencyConverter"); } }

        [Browsable(false)]
        public string CreditControlCurrencyName { get { return RowText("CreditControlCurrencyName"); } }

        private string RowText(string column)
        {
            return DataRow != null && DataRow.Table.Columns.Contains(column) ? DataRow[column] as string : null;
        }
    }
}
