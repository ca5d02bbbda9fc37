/*
 * Bit flags for the functions a device offers, each a distinct power of two with a localized
 * description; for example, Print|Scan is 1|8 = 9.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    [Flags]
    public enum DeviceFunctionType
    {
        [SRDescription("DeviceFunctionType.Print.Description")]
        Print = 1,
        
        [SRDescription("DeviceFunctionType.Copy.Description")]
        Copy = 2,

        [SRDescription("DeviceFunctionType.Fax.Description")]
        Fax = 4,

        [SRDescription("DeviceFunctionType.Scan.Description")]
        Scan = 8,
    }
}
