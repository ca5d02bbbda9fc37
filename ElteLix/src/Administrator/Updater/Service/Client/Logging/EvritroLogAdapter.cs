namespace ElteLix.Administrator.Updater.Service.Client.Logging
{
    using ElteLix.Updater.Logging;
    using ElteLix.Updater.Logging.Adapters;

    /// <summary>
    /// A logging provider for the .NET Framework System.Diagnostics tracing framework.
    /// </summary>
    public sealed class EvritroLogAdapter : BaseLogAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EvritroLogAdapter"/> class.
        /// </summary>
        /// <param name="sourceName">The component name to include in log messages.</param>
        public EvritroLogAdapter(string sourceName)
            : base(sourceName)
        {
        }

        /// <summary>
        /// Logs a message with the specified <see cref="LogLevel"/> and a list of <see cref="Object"/>.
        /// </summary>
        /// <param name="logLevel">The level of the message to be log.</param>
        /// <param name="messageFormat">The message to be logged in a formatting string form.</param>
        /// <param name="args">Format arguments.</param>
        protected override void Log(LogLevel logLevel, string messageFormat, params object[] args)
        {
            if (this.ServiceLogger.LogLevel >= logLevel)
            {
            }
        }
    }
}
