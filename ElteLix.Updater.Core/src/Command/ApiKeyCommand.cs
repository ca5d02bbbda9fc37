/*
 * Stores an API key for a package source. The source is first resolved through the provider and
 * must be an absolute URI, or an exception is thrown. The key is then saved encrypted in the
 * apiKeys section, keyed by the resolved source.
 */
using System;
using NuGet;

namespace ElteLix.Updater.Core.Command
{
    public class ApiKeyCommand : CommandExecutor<Options.IApiKeyCommandOptions>
    {
        protected override void ExecuteCommand( Options.IApiKeyCommandOptions options )
        {
            if ( options == null )
            {
                throw new ArgumentNullException( "options" );
            }

            if ( string.IsNullOrWhiteSpace( options.Source ) )
            {
                throw new Exception( "Source not specified" );
            }

            var sourceProvider = options.Configuration.SourceProvider;
            var source = sourceProvider.ResolveAndValidateSource( options.Source );

            options.Configuration.Settings.SetEncryptedValue( "apiKeys", source, options.ApiKey );
        }
    }
}
