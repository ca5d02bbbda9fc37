/*
 * Resolves a source name or address through the provider and requires the result to parse as an
 * absolute URI, throwing otherwise. A null or empty source returns null without any check.
 */
using System;
using NuGet;

namespace ElteLix.Updater.Core.Command
{
    public static class PackageSourceProviderExtensions
    {
        public static string ResolveAndValidateSource( this IPackageSourceProvider sourceProvider, string source )
        {
            if ( string.IsNullOrEmpty( source ) )
            {
                return null;
            }

            source = sourceProvider.ResolveSource( source );

            ValidateSource( source );

            return source;
        }

        public static void ValidateSource( string source )
        {
            Uri uri;
            if ( !Uri.TryCreate( source, UriKind.Absolute, out uri ) )
            {
                throw new Exception( string.Format( "The specified source '{0}' is invalid. Please provide a valid source.", source ) );
            }
        }
    }
}
