namespace ElteLix.Administrator.ConfigurationAssistant
{
    using ElteLix.Administrator.ContextViews.PrinterDrivers;
    using ElteLix.Administrator.ContextViews.Queues;
    using ElteLix.Administrator.ContextViews.Servers;

    /// <summary>What the print migration assistant builds from the answers.</summary>
    public partial interface IConfigurationRequirement
    {
        PrintOptionType PrintOption { get; }

        /// <summary>The server the queues and release stations are made on.</summary>
        Server ResourceServer { get; }

        PrinterDriver QueueDriver { get; }

        bool CreateWindowsPrinters { get; }
    }
}
