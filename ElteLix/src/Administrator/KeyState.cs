/*
 * Holds one key's pressed and toggled flags and converts them to and from the one-byte form used
 * in a keyboard state buffer.
 */
namespace ElteLix.Administrator {
    using System.Windows.Forms;

    public class KeyState {
        private Keys key;
        private bool pressed;
        private bool toggled;

        public KeyState(Keys key) {
            this.key = key;
        }

        /// <summary>
        /// Bit 0x80 of the byte sets Pressed and bit 1 sets Toggled; all other bits are ignored.
        /// </summary>
        internal KeyState(Keys key, byte keyState) {
            this.key = key;
            this.pressed = ((keyState & 0x80) == 0x80);
            this.toggled = ((keyState & 1) == 1);
        }

        /// <summary>
        /// Reverses the byte constructor: pressed and toggled gives 0x81 and toggled alone gives
        /// 0x01, so other bits of the original byte do not survive a round trip.
        /// </summary>
        internal byte ToByte() {
            byte num = 0;
            if (this.pressed) {
                num = (byte) (num | 0x80);
            }
            if (this.toggled) {
                num = (byte) (num | 1);
            }
            return num;
        }

        public Keys Key {
            get {
                return this.key;
            }
        }

        public bool Pressed {
            get {
                return this.pressed;
            }
            set {
                this.pressed = value;
            }
        }

        public bool Toggled {
            get {
                return this.toggled;
            }
            set {
                this.toggled = value;
            }
        }
    }
}
