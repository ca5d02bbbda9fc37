/*
 * Builds a command line as a list whose first entry is the program and whose remaining entries are
 * arguments, then starts it. Builder calls skip blank input and return the same instance, so they
 * can be chained. Execute either starts the program and returns at once, or waits up to an hour,
 * optionally logs each output line, and throws on timeout or a nonzero exit code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Command
{
    public class CommandLineBuilder
    {
        /// <summary>
        /// A parameter containing any of these whitespace, quote or semicolon characters is wrapped
        /// in double quotes.
        /// </summary>
        private static readonly char[] RequireQuoting = new [] { ' ', '\t', '\n', '\v', '\f', '\'', '"', ';' };

        private readonly List<string> _arguments;

        public CommandLineBuilder( string command )
        {
            // Entry 0 is always the program; ToString includes it, while Arguments and the process
            // argument string leave it out.
            _arguments = new List<string> { command };
        }

        protected virtual bool IsQuotingRequired( string parameter )
        {
            // A null parameter never needs quoting.
            return ( ( parameter != null ) && ( parameter.IndexOfAny( RequireQuoting ) >= 0 ) );
        }

        public virtual CommandLineBuilder WithArgument( string argument )
        {
            // Same as WithSwitch: the text is added as is, never quoted.
            return WithSwitch( argument );
        }

        public virtual CommandLineBuilder WithSwitch( string switchName )
        {
            if ( string.IsNullOrWhiteSpace( switchName ) )
            {
                return this;
            }

            _arguments.Add( switchName );
            return this;
        }

        public virtual CommandLineBuilder WithParameter( string switchName, string parameter )
        {
            if ( string.IsNullOrWhiteSpace( switchName ) )
            {
                return this;
            }

            // If the value is blank, the switch is dropped too rather than added alone.
            if (string.IsNullOrWhiteSpace( parameter ) )
            {
                return this;
            }

            _arguments.Add( switchName );
            // Example: WithParameter("-p", "C:\My Files") adds -p and "C:\My Files" in quotes,
            // while "abc" is added bare.
            _arguments.Add(IsQuotingRequired(parameter) ? string.Format("\"{0}\"", parameter) : parameter);
            return this;
        }

        public virtual CommandLineBuilder WithParameters(string switchName, params string[] parameters)
        {
            if ( string.IsNullOrWhiteSpace( switchName ) )
            {
                return this;
            }

            // A null or empty array adds nothing, not even the switch; individual entries are
            // quoted only where IsQuotingRequired says so.
            if ( parameters == null || (parameters.Length == 0) )
            {
                return this;
            }

            _arguments.Add( switchName );
            _arguments.AddRange( parameters.Select(parameter => IsQuotingRequired( parameter ) ? string.Format( "\"{0}\"", parameter ) : parameter) );
            return this;
        }

        public override string ToString()
        {
            return string.Join( " ", _arguments.ToArray() );
        }

        public string[] Arguments
        {
            get
            {
                // Everything after the program, with no quoting added beyond what the With methods
                // applied.
                return _arguments.Skip( 1 ).ToArray();
            }
        }

        private void Process_OutputDataReceived( object sender, DataReceivedEventArgs e )
        {
            // Blank lines are dropped from the log; the same filter applies to standard error
            // below.
            if ( !string.IsNullOrWhiteSpace( e.Data ) )
            {
                Log.Info( ">>  {0}", e.Data );
            }
        }

        private void Process_ErrorDataReceived( object sender, DataReceivedEventArgs e )
        {
            if ( !string.IsNullOrWhiteSpace( e.Data ) )
            {
                Log.Error( ">>  {0}", e.Data );
            }
        }

        /// <summary>
        /// With the defaults, the process is started and not waited for, so its exit code is never
        /// checked. Passing true for bWaitForProcess runs it hidden with redirected streams.
        /// </summary>
        public virtual void Execute( bool bWaitForProcess = false, bool bCaptureOutput = true )
        {
            try
            {
                if ( _arguments.Count <= 0 )
                {
                    return;
                }

                // The fallback applies only when GetDirectoryName returns null, for example for a
                // root path. A bare file name yields an empty string instead.
                var workingDirectory = Path.GetDirectoryName( _arguments[0] ) ?? Environment.CurrentDirectory;

                if ( !bWaitForProcess )
                {
                    var arguments = string.Join( " ", _arguments.Skip( 1 ).ToArray() );
                    Log.Info( @"Execute command '{0}' in '{1}' with arugments '{2}'", _arguments.First(), workingDirectory, arguments );
                    // This path uses Process.Start with a file name and arguments, so the working
                    // directory computed above is only logged, not applied.
                    System.Diagnostics.Process.Start( _arguments.First(), arguments );
                    return;
                }

                var startInfo = new ProcessStartInfo( _arguments[0] )
                {
                    Arguments = string.Join( " ", _arguments.Skip( 1 ).ToArray() ),
                    WorkingDirectory = workingDirectory,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    ErrorDialog = false
                };

                Log.Info( @"Execute command '{0}' in '{1}' with arugments '{2}'", startInfo.FileName, startInfo.WorkingDirectory, startInfo.Arguments );

                using (var process = System.Diagnostics.Process.Start(startInfo))
                {
                    try
                    {
                        if ( bCaptureOutput )
                        {
                            process.OutputDataReceived += Process_OutputDataReceived;
                            process.ErrorDataReceived += Process_ErrorDataReceived;
                        }
                    
                        // Both streams are read even when nothing is logged, so the redirected
                        // pipes keep being drained while the child runs.
                        process.BeginErrorReadLine();
                        process.BeginOutputReadLine();

                        var timeout = TimeSpan.FromHours(1);

                        // The one-hour timeout is 3,600,000 milliseconds.
                        if ( process.WaitForExit( ( int ) timeout.TotalMilliseconds ) )
                        {
                            if ( bCaptureOutput )
                            {
                                // Wait until all events are flushed
                                process.WaitForExit();
                            }

                            // Exit code 0 counts as success; any other code throws with that code
                            // in the message.
                            if ( process.ExitCode != 0 )
                            {
                                throw new InvalidOperationException( string.Format( "An error occured during execution of the command: {0}", process.ExitCode ) );
                            }
                        }
                        else
                        {
                            // On timeout the process is killed before the exception is thrown.
                            process.Kill();
                            throw new InvalidOperationException( string.Format( "Command did not complete within specified time '{0}'", timeout ) );
                        }
                    }
                    finally
                    {
                        // Runs even when a throw above occurs, so the handlers are always detached
                        // before the process is disposed.
                        if ( bCaptureOutput )
                        {
                            process.OutputDataReceived -= Process_OutputDataReceived;
                            process.ErrorDataReceived -= Process_ErrorDataReceived;
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                // Every failure, including the timeout and exit code errors, is logged and then
                // rethrown with its original stack.
                Log.Error( ex, @"Error executing command: '{0}'", ex.Message );
                throw;
            }
        }
    }
}
