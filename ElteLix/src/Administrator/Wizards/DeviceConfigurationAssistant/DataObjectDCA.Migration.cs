namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.Servers;

    public partial class DataObjectDCA
    {
        /// <summary>The device configuration assistant sets up no release option of its own.</summary>
        ElteLix.Administrator.ContextViews.Queues.PrintOptionType ElteLix.Administrator.ConfigurationAssistant.IConfigurationRequirement.PrintOption
        {
            get { return ElteLix.Administrator.ContextViews.Queues.PrintOptionType.None; }
        }

        Server ElteLix.Administrator.ConfigurationAssistant.IConfigurationRequirement.ResourceServer
        {
            get { return ReleaseStationServer; }
        }

        PrinterDriver ElteLix.Administrator.ConfigurationAssistant.IConfigurationRequirement.QueueDriver
        {
            get { return null; }
        }

        bool ElteLix.Administrator.ConfigurationAssistant.IConfigurationRequirement.CreateWindowsPrinters
        {
            get { return false; }
        }
    }
}
