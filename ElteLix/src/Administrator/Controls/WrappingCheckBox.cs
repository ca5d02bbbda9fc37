namespace ElteLix.Administrator.Controls
{
    /// <summary>A check box whose text wraps onto further lines within its width.</summary>
    public class WrappingCheckBox : System.Windows.Forms.CheckBox
    {
        public WrappingCheckBox()
        {
            AutoSize = false;
            TextAlign = System.Drawing.ContentAlignment.TopLeft;
            CheckAlign = System.Drawing.ContentAlignment.TopLeft;
        }
    }
}
