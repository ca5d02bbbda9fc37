/*
 * Builds NuGet package repositories for the updater and picks the repository type from the shape
 * of the source string. Construction first writes the configured proxy host, user and encrypted
 * password into NuGet's internal proxy settings by reflection, and it logs any failure instead of
 * throwing. CreateRepository maps file URIs that name a packages.config or package task file to
 * repositories backed by a shared repository in the same folder. Other file URIs go to NuGet's
 * default handling, and all remaining sources go to a data-service repository built through
 * HttpClientFactory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using NuGet;
using ElteLix.Updater.Core.Configuration;
using ElteLix.Updater.Core.Packages;
using ElteLix.Updater.Logging;
using SettingsExtensions = NuGet.SettingsExtensions;

namespace ElteLix.Updater.Core.Repositories
{
    public class PackageRepositoryFactory : NuGet.PackageRepositoryFactory
    {
        public PackageRepositoryFactory() : this(Configuration.Configuration.Default)
        {
            // Only this constructor assigns HttpClientFactory, and it does so after the chained
            // constructor has applied the proxy settings.
            this.HttpClientFactory = uri => new HttpClient(uri);
        }

        private static void SetProxy(Configuration.Configuration configuration)
        {
            try
            {
                // Finds NuGet's ProxyCache type by name through the assembly that defines
                // IProxyCache, then reads its non-public static Instance property and its private
                // _settings field; the proxy keys below are written into that settings object.
                var httpClient = typeof (IProxyCache).Assembly.GetType("NuGet.ProxyCache");
                var instanceProperty = httpClient.GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic);
                var instance = instanceProperty.GetValue(null, new object[0]);

                var field = httpClient.GetField("_settings", BindingFlags.Instance | BindingFlags.NonPublic);
                var settings = field.GetValue(instance) as ISettings;

                // A blank value deletes the key instead of writing an empty one, so clearing an
                // entry in the configuration removes any existing proxy value.
                if (string.IsNullOrWhiteSpace(configuration.ProxyHost))
                {
                    settings.DeleteConfigValue("http_proxy");
                }
                else
                {
                    Log.Debug("Proxy host: {0}", configuration.ProxyHost);
                    settings.SetConfigValue("http_proxy", configuration.ProxyHost);
                }

                if (string.IsNullOrWhiteSpace(configuration.ProxyUser))
                {
                    settings.DeleteConfigValue("http_proxy.user");
                }
                else
                {
                    Log.Debug("Proxy user: {0}", configuration.ProxyUser);
                    settings.SetConfigValue("http_proxy.user", configuration.ProxyUser);
                }

                // Password errors are caught here on their own, so a failed decryption leaves the
                // host and user that were already written in place.
                try
                {
                    if (string.IsNullOrWhiteSpace(configuration.GetProxyPassword()))
                    {
                        settings.DeleteConfigValue("http_proxy.password");
                    }
                    else
                    {
                        Log.Debug("Proxy password: {0}", "********");
                        // The third argument asks NuGet to store the value encrypted, and
                        // GetProxyPassword is called again here instead of reusing the earlier
                        // result.
                        settings.SetConfigValue("http_proxy.password", configuration.GetProxyPassword(), true);
                    }
                }
                catch (CryptographicException exception)
                {
                    Log.Error(
                        "[PackageRepositoryFactory.SetNuGetProxy] Decryption of password failed, ensure current user context is the same as the service account; '{0}'",
                        exception.Message);
                }
                catch (NotSupportedException exception)
                {
                    Log.Error(
                        "[PackageRepositoryFactory.SetNuGetProxy] Decryption of password failed, ensure current user context is the same as the service account; '{0}'",
                        exception.Message);
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as a type, property or field lookup returning null and
                // causing a null reference, is logged and swallowed, so proxy setup never makes
                // construction fail.
                Log.Error("[PackageRepositoryFactory.SetNuGetProxy] Failed to set nuget proxy - {0}", e.Message);
            }
        }

        public PackageRepositoryFactory(Configuration.Configuration configuration)
        {
            SetProxy(configuration); // configure proxy
        }

        public override IPackageRepository CreateRepository(string packageSource)
        {
            // A relative path is not a valid absolute Uri and throws UriFormatException here.
            var uri = new Uri(packageSource);

            Log.Debug("Create Repository for source: [{0}] {1}", uri.IsFile ? "LOCAL" : "SERVICE", packageSource);

            if (uri.IsFile)
            {
                if (Path.GetFileName(uri.LocalPath) == NuGet.Constants.PackageReferenceFile)
                    return new PackageReferenceRepository(uri.LocalPath,
                        new SharedPackageRepository(Path.GetDirectoryName(uri.LocalPath)));
                // The package task file named in this project's Constants follows the same pattern
                // and gets a PackageTaskRepository.
                if (Path.GetFileName(uri.LocalPath) == Constants.PackageTaskFile)
                    return new PackageTaskRepository(uri.LocalPath,
                        new SharedPackageRepository(Path.GetDirectoryName(uri.LocalPath)));

                return base.CreateRepository(packageSource);
            }
            // Non-file sources, such as http or https feeds, get a data service repository typed
            // to this project's DataServicePackage, using the client that HttpClientFactory
            // creates for the uri.
            return new DataServicePackageRepository<Packages.DataServicePackage>(HttpClientFactory(uri));
        }
    }
}
