/*
 * Values for how a queue prints, spooled or direct, followed by hidden values kept apart in the
 * 0x10 and 0x20 ranges.
 */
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
        Direct = 0x2,

        // The print migration assistant's release options and the overview's device highlights.
        [Browsable(false)] SECURERELEASEHERE = 0x10,
        [Browsable(false)] SECURERELEASERELAY = 0x11,
        [Browsable(false)] ASSOCIATEDRELEASE = 0x12,
        /// <summary>
        /// NONE and DIRECT alias None and Direct, so converting 0 or 2 to a string may yield either
        /// name.
        /// </summary>
        [Browsable(false)] NONE = None,
        [Browsable(false)] DIRECT = Direct,
        [Browsable(false)] Quick = 0x20,
        [Browsable(false)] Secure = 0x21,
        [Browsable(false)] OnDemand = 0x22,
        [Browsable(false)] Undetermined = 0x23
    }
}
