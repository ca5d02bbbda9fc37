/*
 * Bit flags for sorting a job list by date and time, document name or owner, each a distinct power
 * of two.
 */
using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [Flags]
    public enum SortTitleType
    {
        [SRDescription("SortTitleType.Datetime.Description")]
        Datetime = 1,

        [SRDescription("SortTitleType.Docname.Description")]
        Docname = 2,

        [SRDescription("SortTitleType.Owner.Description")]
        Owner = 4
    }
}
