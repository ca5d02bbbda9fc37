/*
 * Counted reference to native extension records, ExtensionCount entries starting at certExtension.
 */
using System;

namespace ElteLix.Communications.Extensions
{
    internal struct CertExtensions
    {
        internal int ExtensionCount;
        internal IntPtr certExtension;
    }
}
