/*
 * Bit flags for a computer group's configuration, each with a localized description key read
 * through SRDescription; the values are single bits, so they combine with OR.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ComputerGroups
{
    [Flags]
    public enum ComputerGroupConfigurationFlags
    {
        [SRDescription("ComputerGroupConfigurationFlags.IsExpress.Description")]
        IsExpress = 0x1,

        [SRDescription("ComputerGroupConfigurationFlags.ShowExpressInfo.Description")]
        ShowExpressInfo = 0x2,

        [SRDescription("ComputerGroupConfigurationFlags.ShowLibrarianLogon.Description")]
        ShowLibrarianLogon = 0x4
    }


}
