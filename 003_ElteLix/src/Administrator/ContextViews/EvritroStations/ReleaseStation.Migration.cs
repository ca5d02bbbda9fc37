namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    /// <summary>A station as the print migration assistant reads it: the terminal type it runs.</summary>
    public interface BaseStation
    {
        XmlTerminalType TerminalType { get; }
    }

    public partial class ReleaseStation : BaseStation
    {
        XmlTerminalType BaseStation.TerminalType
        {
            get { return TerminalType; }
        }
    }
}
