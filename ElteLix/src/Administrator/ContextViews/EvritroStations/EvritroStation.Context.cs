/*
 * What a station reads of its context beside the lists: whether the PPMT operation is offered, and the PS station's
 * order of a PC gateway's menus.
 */
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    public partial class EvritroStation
    {
        /// <summary>Whether the PPMT operation may be chosen (off unless the context turns it on).</summary>
        [Browsable(false)]
        public bool PPMTSupport { get; set; }

        /// <summary>The PC gateway as the PS station reads it: ps.ini's settings typed as such, its primary menu first.</summary>
        protected XmlTerminalMenuItem ReorderTerminalMenuForPS(PCGateway gateway)
        {
            if (!string.Equals(gateway.Name, PSStationSettings.ClassId))
                return gateway;

            PSStationSettings settings = gateway as PSStationSettings ?? new PSStationSettings(gateway);
            if (settings.PrimaryMenu != null && settings.SectionMenus.Remove(settings.PrimaryMenu))
                settings.SectionMenus.Insert(0, settings.PrimaryMenu);
            return settings;
        }
    }
}
