/*
 * Reads and writes the keyboard state through NativeMethods as a 256-byte buffer indexed by key
 * code, with KeyState packing each key's byte. An instance can save the buffer and put it back
 * later, either by RestoreKeyState or, when AutoRestore is on (the default), on Dispose, so after
 * SaveKeyState any key changes made inside a using block are undone.
 */
namespace ElteLix.Administrator {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class KeyboardState : IDisposable {
        private const int ExpectedSavedKeyBufferLength = 0x100;
        private bool autoRestore;
        private bool disposed;
        private byte[] savedKeyState;

        public KeyboardState() : this(true) {
        }

        public KeyboardState(bool autoRestore) {
            this.autoRestore = autoRestore;
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once, and the restore happens only on an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!this.disposed) {
                this.disposed = true;
                if (disposing && this.autoRestore) {
                    this.RestoreKeyState();
                }
            }
        }

        /// <summary>
        /// Pressed comes from the 0x8000 bit of the async state and Toggled from bit 1 of the key's
        /// byte in the full buffer; if reading the buffer fails, Toggled is false.
        /// </summary>
        public static KeyState GetKeyState(Keys key) {
            int state = NativeMethods.GetAsyncKeyState(VKeyToVKeyCode(key));
            byte[] keyboardState = new byte[ExpectedSavedKeyBufferLength];
            int toggled = NativeMethods.GetKeyboardState(keyboardState) ? (keyboardState[VKeyToVKeyCode(key)] & 1) : 0;
            return new KeyState(key, (byte) ((((state & 0x8000) != 0) ? 0x80 : 0) | toggled));
        }

        public static KeyState[] GetKeyStates(params Keys[] keys) {
            return new List<Keys>(keys).ConvertAll<KeyState>(new Converter<Keys, KeyState>(KeyboardState.GetKeyState)).ToArray();
        }

        /// <summary>
        /// Strips the modifier bits, so Keys.Control | Keys.A gives the code of A.
        /// </summary>
        private static int KeyToKeyCode(Keys key) {
            return (int) (key & ~Keys.Modifiers);
        }

        /// <summary>
        /// Drops the saved buffer only when setting succeeds, so a failed restore can be tried
        /// again; with nothing saved it does nothing.
        /// </summary>
        public void RestoreKeyState() {
            if ((this.savedKeyState != null) && NativeMethods.SetKeyboardState(this.savedKeyState)) {
                this.savedKeyState = null;
            }
        }

        public bool SaveKeyState() {
            this.savedKeyState = new byte[ExpectedSavedKeyBufferLength];
            return NativeMethods.GetKeyboardState(this.savedKeyState);
        }

        /// <summary>
        /// Changes only the listed keys: it reads the current buffer, overwrites their bytes and
        /// writes the buffer back. Null entries are skipped, and a failed read changes nothing.
        /// </summary>
        public static void SetKeyState(params KeyState[] keyStates) {
            if (keyStates == null) {
                return;
            }
            byte[] keyboardState = new byte[ExpectedSavedKeyBufferLength];
            if (!NativeMethods.GetKeyboardState(keyboardState)) {
                return;
            }
            foreach (KeyState keyState in keyStates) {
                if (keyState != null) {
                    keyboardState[VKeyToVKeyCode(keyState.Key)] = keyState.ToByte();
                }
            }
            NativeMethods.SetKeyboardState(keyboardState);
        }

        public bool AutoRestore {
            get {
                return this.autoRestore;
            }
            set {
                this.autoRestore = value;
            }
        }
    }
}
