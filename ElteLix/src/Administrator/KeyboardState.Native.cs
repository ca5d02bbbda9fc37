namespace ElteLix.Administrator {
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>The keyboard calls of user32 that KeyboardState makes.</summary>
    public partial class KeyboardState {
        /// <summary>The virtual-key code of a key (without its modifier flags).</summary>
        private static int VKeyToVKeyCode(Keys key) {
            return KeyToKeyCode(key);
        }

        private static class NativeMethods {
            [DllImport("user32.dll")]
            public static extern short GetAsyncKeyState(int vKey);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool GetKeyboardState(byte[] keyState);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetKeyboardState(byte[] keyState);
        }
    }
}
