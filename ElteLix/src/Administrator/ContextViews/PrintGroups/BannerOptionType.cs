/*
 * Banner page option for a print group: none, a program or a template, numbered 0 to 2.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    public enum BannerOptionType
    {
        [SRDescription("BannerOptionType.None.Description")]
        None,

        [SRDescription("BannerOptionType.Program.Description")]
        Program,

        [SRDescription("BannerOptionType.Template.Description")]
        Template
    };
}
