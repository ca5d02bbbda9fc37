using System.ComponentModel;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls
{
    /// <summary>The rule that an input flag of a text box follows.</summary>
    public enum TextBoxInputRuleType
    {
        DefaultType
    }

    /// <summary>The input flag that a text box sets: its name, its default value and its rule.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TextBoxInputFlags
    {
        public object DefaultValue { get; set; }
        public string FlagName { get; set; }
        public TextBoxInputRuleType RuleType { get; set; }
    }

    public partial class TextBox
    {
        private readonly TextBoxInputFlags inputFlags = new TextBoxInputFlags();
        private string mask;
        private bool allowIllegalCharacters = true;

        /// <summary>The characters that a name may not hold: typed into a box that does not allow them, they are refused.</summary>
        public const string IllegalCharacters = "\\/:*?\"<>|";

        [DefaultValue(true)]
        public bool AllowIllegalCharacters
        {
            get { return allowIllegalCharacters; }
            set { allowIllegalCharacters = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextBoxInputFlags InputFlags
        {
            get { return inputFlags; }
        }

        /// <summary>
        /// The input mask, one character a position: 0 or 9 a digit, L or ? a letter, A or a a letter or digit,
        /// any other character itself. The text is no longer than the mask. Null or empty: no mask.
        /// </summary>
        [DefaultValue(null)]
        public string Mask
        {
            get { return mask; }
            set
            {
                mask = value;
                MaxLength = string.IsNullOrEmpty(value) ? 32767 : value.Length;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!allowIllegalCharacters && IllegalCharacters.IndexOf(e.KeyChar) >= 0)
                e.Handled = true;
            else if (!string.IsNullOrEmpty(mask) && !char.IsControl(e.KeyChar))
            {
                int position = SelectionStart;
                e.Handled = position >= mask.Length || !Fits(mask[position], e.KeyChar);
            }
            base.OnKeyPress(e);
        }

        private static bool Fits(char maskChar, char c)
        {
            switch (maskChar)
            {
                case '0':
                case '9':
                    return char.IsDigit(c);
                case 'L':
                case '?':
                    return char.IsLetter(c);
                case 'A':
                case 'a':
                    return char.IsLetterOrDigit(c);
                default:
                    return c == maskChar;
            }
        }
    }
}
