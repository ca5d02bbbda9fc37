/*
 * Message filter that swallows two ranges of window messages, one of key messages and one of mouse
 * messages, chosen by message id.
 */
namespace ElteLix.Administrator {
    using System;
    using System.Security.Permissions;
    using System.Windows.Forms;

    [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
    public sealed class InputMessageFilter : IMessageFilter {
        private const int IgnoreFirstKeyMessageId = 0x100;
        private const int IgnoreFirstMouseMessageId = 0x201;
        private const int IgnoreLastKeyMessageId = 0x108;
        private const int IgnoreLastMouseMessageId = 0x209;

        /// <summary>
        /// Returning true stops the message from being dispatched; both ranges include their end
        /// values, and any other message passes through.
        /// </summary>
        public bool PreFilterMessage(ref Message m) {
            return (((m.Msg >= IgnoreFirstKeyMessageId) && (m.Msg <= IgnoreLastKeyMessageId)) || ((m.Msg >= IgnoreFirstMouseMessageId) && (m.Msg <= IgnoreLastMouseMessageId)));
        }
    }
}
