/*
 * Declares the abstract contract for one editable property of a context: its name, id, display
 * value, validation of typed characters and value setting, and an editing control placed in a
 * given rectangle. Contexts look properties up by name or id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator {
    [CLSCompliant(true)]
    public abstract class BaseProperty : IComparable {
        public abstract bool GetFlag(PropertyFlag flag);
        public abstract void SetFlag(PropertyFlag flag, bool value);
        public abstract string GetName();
        public abstract string GetToolTip();
        public abstract int GetId();
        public abstract string GetDisplayValue();
        public abstract bool SetValue(string value, bool reportErrors);
        public abstract bool SetValue(string value, bool reportErrors, int param);
        public abstract string GetHelpTopic();
        public abstract bool EditCustomProperty();
        public abstract int GetMaxLength();
        public abstract Control GetWindow(Rectangle Rect);
        public abstract bool AllowChar(int keyChar, int selStart, int selEnd, string initialText);
        public abstract int CompareTo(object obj);

        protected BaseProperty() {
        }

        /// <summary>
        /// Showing the name lets a property be placed directly in lists and combo boxes.
        /// </summary>
        public override string ToString() {
            return GetName();
        }
    }
}
