using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Queues
{
    public enum PrintOptionType
    {
        [Browsable(false)]
        None = 0x0,

        [SRDescription("PrintOptionType.Spooled.Description")]
        Spooled = 0x1,

        [SRDescription("PrintOptionType.Direct.Description")]
        Direct = 0x2
    }
}
