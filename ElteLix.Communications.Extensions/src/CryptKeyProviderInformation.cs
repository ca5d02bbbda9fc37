/*
 * Describes a key container and its provider in a sequential layout for passing to unmanaged code.
 */
using System;
using System.Runtime.InteropServices;

namespace ElteLix.Communications.Extensions
{
    internal struct CryptKeyProviderInformation
    {
        /// <summary>
        /// These names marshal as UTF-16 strings, unlike CertExtension's ANSI strings.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        internal string ContainerName;
        [MarshalAs(UnmanagedType.LPWStr)]
        internal string ProviderName;
        internal int ProviderType;
        internal int Flags;
        internal int ProviderParameterCount;
        internal IntPtr ProviderParameters;
        internal int KeySpec;
    }
}
