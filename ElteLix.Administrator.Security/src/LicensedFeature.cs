using System;

namespace ElteLix.Administrator.Security
{
    [Flags]
    public enum LicensedFeature : long
    {
        LicenseNotLoaded = 0
    }
}
