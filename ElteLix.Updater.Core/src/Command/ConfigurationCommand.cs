/*
 * Sets or reads configuration values. A semicolon-separated list of key=value pairs is written,
 * with the three proxy keys going to typed configuration members and other keys to general
 * settings. When no pairs are given, the single named property is read and printed to the console
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NuGet;

namespace ElteLix.Updater.Core.Command
{
    public class ConfigurationCommand : CommandExecutor<Options.IConfigurationCommandOptions>
    {
        /// <summary>
        /// Case-insensitive and kept for the life of the instance, so a key repeated in one list,
        /// even with different casing, makes Add throw, as does the same key on a later run of this
        /// instance.
        /// </summary>
        private readonly IDictionary<string, string> _properties = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );

        protected override void ExecuteCommand( Options.IConfigurationCommandOptions options )
        {
            if ( options == null )
            {
                throw new ArgumentNullException( "options" );
            }

            //  Parse the requested properties strings and cache them
            if ( !string.IsNullOrWhiteSpace( options.Properties ) )
            {
                foreach ( var prop in options.Properties.Split( new[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
                {
                    var splitIndex = prop.IndexOf( "=", StringComparison.OrdinalIgnoreCase );
                    // The split is at the first '='. Example: "http_proxy=host:8080;foo" gives key
                    // http_proxy with value host:8080, and key foo with a null value.
                    var key = splitIndex <= -1 ? prop : prop.Substring( 0, splitIndex );
                    var value = splitIndex <= -1 ? null : prop.Substring( splitIndex + 1 );

                    _properties.Add( key, value );
                }
            }

            //  Store the configuration settings
            if ( _properties.Any() )
            {
                foreach ( var property in _properties )
                {
                    // Lowercasing makes the proxy keys match in any case; continue skips the
                    // general settings store for them.
                    switch ( property.Key.ToLower() )
                    {
                        case "http_proxy":
                            options.Configuration.ProxyHost = property.Value;
                            continue;

                        case "http_proxy.user":
                            options.Configuration.ProxyUser = property.Value;

                            continue;

                        case "http_proxy.password":
                            options.Configuration.SetProxyPassword( property.Value );

                            continue;
                    }

                    // A key with no '=' or an empty value is deleted instead of set.
                    if ( string.IsNullOrEmpty( property.Value ) )
                    {
                        options.Configuration.Settings.DeleteConfigValue( property.Key );
                    }
                    else
                    {
                        var isEncrypted = "http_proxy.password".Equals( property.Key, StringComparison.OrdinalIgnoreCase );
                        options.Configuration.Settings.SetConfigValue( property.Key, property.Value, isEncrypted );
                    }
                }
            }

            //  Load the options settings
            else if ( !string.IsNullOrWhiteSpace( options.Property ) )
            {
                string value;
                // Unlike the write path, names are matched case-sensitively here, so HTTP_PROXY
                // falls through to the general settings lookup.
                switch ( options.Property )
                {
                    case "http_proxy":
                        value = options.Configuration.ProxyHost;
                        break;

                    case "http_proxy.user":
                        value = options.Configuration.ProxyUser;
                        break;

                    case "http_proxy.password":
                        value = options.Configuration.GetProxyPassword();
                        break;

                    default:
                        value = options.Configuration.Settings.GetConfigValue( options.Property );
                        break;
                }

                // An empty value is reported the same way as a missing one.
                if ( string.IsNullOrEmpty( value ) )
                {
                    Console.WriteLine( "Configuration property '{0}' not found.", options.Property );
                }
                else
                {
                    Console.WriteLine( "Configuration property '{0}' = '{1}'", options.Property, value );
                }
            }
        }
    }
}
