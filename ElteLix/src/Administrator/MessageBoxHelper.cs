/*
 * Shows message boxes with a fixed caption from StringResources and with right-to-left options
 * taken from the owner control. The shorter overloads fill in defaults, and all of them end in the
 * six-argument overload, which calls MessageBox.Show.
 */
namespace ElteLix.Administrator {
    using ElteLix.Library.Utility;
    using System;
    using System.Windows.Forms;

    public static class MessageBoxHelper {
        /// <summary>
        /// Throws ArgumentNullException for a null control, so every overload except the
        /// six-argument one needs a non-null owner. A control with RightToLeft.Yes gets
        /// right-to-left reading plus right alignment; any other value gets no options.
        /// </summary>
        private static MessageBoxOptions GetRightToLeftOptions(Control control) {
            if (control == null) {
                throw new ArgumentNullException("control");
            }
            if (control.RightToLeft == RightToLeft.Yes) {
                return (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
            }
            return default(MessageBoxOptions);
        }

        /// <summary>
        /// The defaults are no icon and the first button as the default button.
        /// </summary>
        public static DialogResult ShowMessageBox(Control owner, string text) {
            return ShowMessageBox(owner, text, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, GetRightToLeftOptions(owner));
        }

        public static DialogResult ShowMessageBox(Control owner, string text, MessageBoxButtons buttons) {
            return ShowMessageBox(owner, text, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, GetRightToLeftOptions(owner));
        }

        public static DialogResult ShowMessageBox(Control owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon) {
            return ShowMessageBox(owner, text, buttons, icon, MessageBoxDefaultButton.Button1, GetRightToLeftOptions(owner));
        }

        public static DialogResult ShowMessageBox(Control owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) {
            return ShowMessageBox(owner, text, buttons, icon, defaultButton, GetRightToLeftOptions(owner));
        }

        public static DialogResult ShowMessageBox(Control owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options) {
            // Only the caption is looked up; the text passed in is shown as given.
            return MessageBox.Show(owner, text, StringResources.SR.GetString("ElteLix Remote"), buttons, icon, defaultButton, options);
        }

        /// <summary>
        /// Both helpers below show a single OK button with the exclamation icon, using a looked-up
        /// message.
        /// </summary>
        public static DialogResult ShowUnsavedDataMessageBox(Control owner) {
            return ShowMessageBox(owner, StringResources.SR.GetString("Changes were made on a previous screen that have been discarded.  The changes were not saved"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static DialogResult InvalidDataOnScreen(Control owner) {
            return ShowMessageBox(owner, StringResources.SR.GetString("The screen contains invalid data."), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
