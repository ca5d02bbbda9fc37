/*
 * Static console-wide helpers. Help requests go through a callback the host sets, and F1 pressed
 * while a message box is open shows the current help page. A cache records which print servers
 * were last seen connected, and the nested helper reads values from the current user's registry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElteLix.Administrator {
    public class Framework {
        private const int VK_F1 = 112;
        private static HookKeyEvent hook;

        private static ShowHelpCallBack adminShowHelpCallback = null;
        /// <summary>
        /// Topic passed to the help callback when F1 is pressed in a message box; the empty string
        /// is the default.
        /// </summary>
        private static string currentHelpPage = string.Empty;
        private static string DefaultCaption = "Administrator";
        private static Dictionary<string, bool> _printServerConnectionStatus = new Dictionary<string, bool>();

        public Framework() {
        }

        public static ShowHelpCallBack AdminShowHelpCallback {
            set { adminShowHelpCallback = value; }
            get { return adminShowHelpCallback; }
        }

        public static string CurrentHelpPage {
            get { return currentHelpPage; }
            set { currentHelpPage = value; }
        }

        /// <summary>
        /// Does nothing until AdminShowHelpCallback is assigned.
        /// </summary>
        public static void ShowHelp(string text) {
            if (adminShowHelpCallback != null) {
                adminShowHelpCallback(text);
            }
        }

        /// <summary>
        /// The low nibble selects the buttons and the next nibble selects the icon. For example,
        /// 0x24 gives buttons 4 (YesNo) and icon 0x20 (Question).
        /// </summary>
        public static DialogResult ShowMessageBox(string text, int messageBoxType) {
            return ShowMessageBox(text, DefaultCaption, (MessageBoxButtons)(messageBoxType & 0x0F), (MessageBoxIcon)(messageBoxType & 0xF0));
        }

        public static DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon) {
            return ShowMessageBox(text, DefaultCaption, buttons, icon);
        }

        /// <summary>
        /// A keyboard hook is installed only for the lifetime of the modal box. The previous hook
        /// is saved and restored in finally, so nested message boxes each get their own hook and
        /// the outer one is back in place after the inner box closes.
        /// </summary>
        public static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
            HookKeyEvent previousHook = hook;
            hook = new HookKeyEvent(HelpHookProc);
            try {
                return MessageBox.Show(text, caption, buttons, icon);
            } finally {
                hook.Dispose();
                hook = previousHook;
            }
        }

        /// <summary>
        /// A negative nCode must be passed on untouched. wParam is the virtual key and bit 31 of
        /// lParam is set on key release, so help fires once, on F1 key-down. Returning 1 consumes
        /// the key so the message box does not see it; other keys go to the next hook.
        /// </summary>
        private static int HelpHookProc(int nCode, IntPtr wParam, IntPtr lParam) {
            if (nCode >= 0 && wParam.ToInt64() == VK_F1 && (lParam.ToInt64() & 0x80000000L) == 0) {
                ShowHelp(currentHelpPage);
                return 1;
            }

            return hook != null ? hook.CallNextHook(nCode, wParam, lParam) : 0;
        }

        public static void ClearPrintServerConnectionStatus() {
            _printServerConnectionStatus.Clear();
        }

        public static void AddPrintServerConnectionStatus(string printServer, bool bConnected) {
            // Setting an existing server again overwrites its status; names are compared
            // case-sensitively.
            _printServerConnectionStatus[printServer] = bConnected;
        }

        /// <summary>
        /// A server that was never recorded counts as not connected.
        /// </summary>
        public static bool IsPrintServerConnected(string printServer) {
            bool connected;
            return _printServerConnectionStatus.TryGetValue(printServer, out connected) && connected;
        }

        public delegate void ShowHelpCallBack(string helpTopic);

        /// <summary>Reads the console's settings under HKEY_CURRENT_USER.</summary>
        public static class RegistryToolkits {
            /// <summary>Returns the subkey of that name under the root when there is one, else the value of that name (null when absent).</summary>
            public static object GetRegistryValue(string root, string name) {
                Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(root, false);
                if (rootKey == null) {
                    return null;
                }
                Microsoft.Win32.RegistryKey subKey = rootKey.OpenSubKey(name, false);
                // The cast to object gives both operands of ?? one type, so either a RegistryKey
                // or the raw value can be returned.
                return (object)subKey ?? rootKey.GetValue(name);
            }
        }
    }
}
