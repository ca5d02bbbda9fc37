/*
 * Bit flags for where a job attribute is used: printing, copying or job matching; all three
 * together make 1|2|4 = 7.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    [Flags]
    public enum JobAttributeUse
    {
        [SRDescription("JobAttributeUses.Printing.Description")] Printing = 1,
        [SRDescription("JobAttributeUses.Copying.Description")] Copying = 2,
        [SRDescription("JobAttributeUses.JobMatching.Description")] JobMatching =
            4
    }
}
