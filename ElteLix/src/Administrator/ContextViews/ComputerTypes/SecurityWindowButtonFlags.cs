/*
 * Bit flags for buttons on the security window, each with a localized description.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ComputerTypes
{
    [Flags]
    public enum SecurityWindowButtonFlags
    {
        [SRDescription("SecurityWindowButtonFlags.LockComputerFlag.Description")]
        LockComputerFlag = 1,
        [SRDescription("SecurityWindowButtonFlags.TaskManagerFlag.Description")]
        TaskManagerFlag = 2,
        /// <summary>
        /// ShutdownFlag is 8, which leaves the value 4 unassigned between TaskManagerFlag and it.
        /// </summary>
        [SRDescription("SecurityWindowButtonFlags.ShutdownFlag.Description")]
        ShutdownFlag = 8
    }
}
