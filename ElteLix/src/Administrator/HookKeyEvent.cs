/*
 * Wraps a Win32 keyboard hook on the calling thread. The constructor installs the hook with the
 * given callback. CallNextHook passes events on along the hook chain, and Dispose removes the
 * hook.
 */
using System;
using System.Runtime.InteropServices;

namespace ElteLix.Administrator {
    public class HookKeyEvent : IDisposable {
        private const int WH_KEYBOARD = 2;
        /// <summary>
        /// Handle returned by SetWindowsHookEx; 0 means the install failed or the hook has already
        /// been removed.
        /// </summary>
        private int hHook;
        private bool disposed;
        /// <summary>
        /// Holds a reference to the delegate so the garbage collector cannot collect it while
        /// native code still calls it.
        /// </summary>
        private HookProc hookProcedure;

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        public HookKeyEvent(HookProc hookProcedure) {
            HookEvents(hookProcedure);
        }

        public int CallNextHook(int nCode, IntPtr wParam, IntPtr lParam) {
            return CallNextHookEx(hHook, nCode, wParam, lParam);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks whether or not disposing is true; the flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposed) {
                return;
            }

            UnhookEvents();
            disposed = true;
        }

        protected void HookEvents(HookProc hookProcedure) {
            this.hookProcedure = hookProcedure;
#pragma warning disable 618
            hHook = SetWindowsHookEx(WH_KEYBOARD, this.hookProcedure, IntPtr.Zero, AppDomain.GetCurrentThreadId());
#pragma warning restore 618
        }

        /// <summary>
        /// Resetting hHook to 0 keeps a second call from unhooking again; dropping the delegate
        /// lets it be collected afterwards.
        /// </summary>
        protected void UnhookEvents() {
            if (hHook != 0) {
                UnhookWindowsHookEx(hHook);
                hHook = 0;
            }
            hookProcedure = null;
        }

        public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);
    }
}
