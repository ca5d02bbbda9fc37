/*
 * Wraps clipboard access in retries, because the clipboard may be held by another process, which
 * makes the calls throw ExternalException.
 */
namespace ElteLix.Administrator {
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    public static class ClipboardHelper {
        private const int maxRetries = 10;
        private const int retryDelayMs = 100;

        public static System.Windows.Forms.IDataObject GetDataObject() {
            // Makes up to 10 attempts with a 100 ms sleep after each failure, so a caller can wait
            // about one second; null means every attempt failed.
            for (int i = 0; i < maxRetries; i++) {
                try {
                    return Clipboard.GetDataObject();
                } catch (ExternalException) {
                    Thread.Sleep(retryDelayMs);
                }
            }
            return null;
        }

        public static void SetDataObject(object data) {
            // Passes copy as false, so the data is not kept on the clipboard after the application
            // exits.
            SetDataObject(data, false);
        }

        public static void SetDataObject(object data, bool copy) {
            Clipboard.SetDataObject(data, copy, maxRetries, retryDelayMs);
        }
    }
}
