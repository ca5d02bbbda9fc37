/*
 * Sequentially laid out record, for unmanaged code, holding an object identifier, a critical flag
 * and ANSI-marshalled data.
 */
using System.Runtime.InteropServices;

namespace ElteLix.Communications.Extensions
{
    internal struct CertExtension
    {
        [MarshalAs(UnmanagedType.LPStr)]
        internal string pszObjId;
        internal bool fCritical;
        /// <summary>
        /// Marshalling does not set this from Data, so it must be filled in separately.
        /// </summary>
        internal int DataLength;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string Data;
    }
}
