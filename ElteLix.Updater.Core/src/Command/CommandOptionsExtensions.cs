/*
 * Runs a command by reading the `CommandExecutorAttribute` on the options' runtime type, creating
 * the executor type it names, registering loggers and handing the options to that executor. If the
 * options are null, the attribute is missing or the type is not a `CommandExecutor`, it returns
 * without doing anything.
 */
using System;
using System.Linq;

using ElteLix.Updater.Core.Command.Options;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Command
{
    public static class CommandOptionsExtensions
    {
        #region Static Public Methods
        public static void Execute(this ICommandOptions commandOptions)
        {
            if (commandOptions == null) return;

            // `inherit: true` also picks up the attribute from base classes; only the first match
            // is used.
            var executorTypeAttribute = commandOptions.GetType().GetCustomAttributes(typeof(CommandExecutorAttribute), true)
                .OfType<CommandExecutorAttribute>().FirstOrDefault();

            if (executorTypeAttribute == null) return;

            // The executor type needs a parameterless constructor. If the type is not a
            // `CommandExecutor`, the `as` cast yields null.
            var commandExecutor = Activator.CreateInstance(executorTypeAttribute.Type) as CommandExecutor;

            if (commandExecutor == null) return;

            // Environment variables in the configured log path are expanded here. "PackageUpdater"
            // is the source name used when `LogManager.SourceName` is null.
            LogManager.Instance.RegisterLogger("FileLog", new Logging.Adapters.FileLogAdapater(LogManager.SourceName ?? "PackageUpdater", Environment.ExpandEnvironmentVariables(commandOptions.Configuration.LogPath), 134217728L));

            // The console logger is added only when the process is not running interactively.
            if (!Environment.UserInteractive)
            {
                LogManager.Instance.RegisterLogger("Console", new Logging.Adapters.ConsoleLogAdapter(LogManager.SourceName ?? "PackageUpdater"));
            }

            try
            {
                commandExecutor.Execute(commandOptions);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the bare `throw` rethrows with the original stack
                // trace.
                Log.Error("Error occured trying to execute command: {0}", ex.Message);
                throw;
            }
        }
        #endregion
    }
}
