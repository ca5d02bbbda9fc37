/*
 * Dispatches commands: the non-generic Execute accepts any options, and the generic base casts
 * them to its own options type before calling ExecuteCommand.
 */
namespace ElteLix.Updater.Core.Command
{
    public abstract class CommandExecutor
    {
        public abstract void Execute( Options.ICommandOptions commandOptions );
    }

    public abstract class CommandExecutor<TCommandOptions> : CommandExecutor where TCommandOptions : class, Options.ICommandOptions
    {
        protected abstract void ExecuteCommand( TCommandOptions options );
        public override void Execute( Options.ICommandOptions options )
        {
            // The as cast passes null when the options are of another type.
            ExecuteCommand( options as TCommandOptions );
        }
    }
}
