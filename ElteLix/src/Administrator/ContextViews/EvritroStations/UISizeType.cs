/*
 * Station UI sizes numbered from Huge at 1 to Regular at 3, so a zero value matches no member.
 */
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.PrintGroups;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public enum UISizeType
    {
        [SRDescription("UISizeType.Huge.Description")]
        Huge = 1,

        [SRDescription("UISizeType.Large.Description")]
        Large = 2,

        [SRDescription("UISizeType.Regular.Description")]
        Regular = 3
    }
}
