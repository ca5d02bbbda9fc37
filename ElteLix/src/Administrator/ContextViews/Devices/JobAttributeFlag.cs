/*
 * Bit flags for the job attributes a device handles, with None as zero so that a default value
 * sets no attribute; Loading|PaperSize is 3.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Devices
{
    [Flags]
    public enum JobAttributeFlag
    {
        [SRDescription("JobAttributes.None.Description")] None = 0,
        [SRDescription("JobAttributes.Loading.Description")] Loading = 1,
        [SRDescription("JobAttributes.PaperSize.Description")] PaperSize = 2
    }
}
