using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    
    [Flags]
    public enum ManagedDeviceFunctionType
    {
        [Browsable(false), SRDescription("ManagedDeviceFunctionType.Unmanaged.Description")]
        Unmanaged = 0x0,

        [SRDescription("ManagedDeviceFunctionType.Printer.Description")]
        Printer = 0x1,

        [SRDescription("ManagedDeviceFunctionType.Copier.Description")]
        Copier = 0x2
    }
}
