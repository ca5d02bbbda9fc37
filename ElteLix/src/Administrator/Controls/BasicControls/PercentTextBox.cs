namespace ElteLix.Administrator.Controls.BasicControls
{
    /// <summary>A box for a percentage: a number from 0 to 100 with two decimals.</summary>
    public class PercentTextBox : System.Windows.Forms.NumericUpDown
    {
        public PercentTextBox()
        {
            DecimalPlaces = 2;
            Maximum = 100;
        }
    }
}
