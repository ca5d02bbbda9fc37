/*
 * Runs a batch of commands from a text file by relaunching the entry executable once per line,
 * waiting for each run to finish before starting the next.
 */
using System;
using System.IO;
using System.Reflection;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Command
{
    public class CommandFileCommand : CommandExecutor<Options.ICommandFileOptions>
    {
        protected override void ExecuteCommand( Options.ICommandFileOptions options )
        {
            if ( options == null )
            {
                throw new ArgumentNullException( "options" );
            }

            if ( string.IsNullOrWhiteSpace( options.CommandFile ) )
            {
                throw new ArgumentNullException( "options.CommandFile" );
            }

            var entryAssemblyLocation = Assembly.GetEntryAssembly().Location;

            // Execute each of the command entries in the file
            foreach ( var commandLine in File.ReadAllLines( options.CommandFile ) )
            {
                Log.Info( "*****************" );

                // The whole line becomes one raw, unquoted argument string. A blank line adds
                // nothing, so that run starts the executable with no arguments.
                var builder = new CommandLineBuilder( entryAssemblyLocation ).WithArgument( commandLine );
                // Waits for the child without logging its output. A nonzero exit code or a timeout
                // throws, and the remaining lines are not run.
                builder.Execute( true, false );
            }
        }
    }
}
