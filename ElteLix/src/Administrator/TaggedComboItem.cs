/*
 * Combo box entry that displays its text and carries an integer alongside it; ToString returns the
 * text, and that is what the combo box shows.
 */
namespace ElteLix.Administrator {
    public class TaggedComboItem {
        public string value;
        public int param;

        public TaggedComboItem(string newValue, int newParam) {
            value = newValue;
            param = newParam;
        }

        public override string ToString() {
            return value;
        }
    }
}
