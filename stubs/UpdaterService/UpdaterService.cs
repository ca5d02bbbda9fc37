/*
 * Stand-in for the ElteLix updater service, which is not in this repository (a Windows service). It serves on
 * the host address of the updater settings (updater.config: config/hostAddress, by default
 * https://localhost:2350/ElteLix/Updater/) the paths under packages/installed/ that the clients call, by calling
 * the project's own InstalledPackageRepository over the settings' repository path:
 *   GET  ManagedPackages                    the installed packages (JSON array of DataServices.Package)
 *   GET  UpdatablePackages                  their updates from the package sources, the local folder and the task file
 *   POST UpdatablePackages                  a PackageStateChange or BatchPackageStateChange: download or install
 *   GET  ManagedPackages/ServiceVersion     the API version, in the X-ElteLix-Updater-API header (on every answer to a
 *                                           call the service serves; an error answer has none, and the clients take it
 *                                           for a failure)
 *   GET  {ManagedPackages|UpdatablePackages}/{id}/{version}/Package   the package file from the local folder
 * The answers the clients read only the header of have no body.
 * Errors answer with a JSON object holding ExceptionMessage. An https address needs a certificate for its port
 * (under Mono: ~/.config/.mono/httplistener/<port>.cer and .pvk); an http address needs none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NuGet;
using ElteLix.Updater.Core.Packages;
using ElteLix.Updater.Core.Repositories;
using Configuration = ElteLix.Updater.Core.Configuration.Configuration;

namespace ElteLix.Updater.Service
{
    public class UpdaterService : IDisposable
    {
        /// <summary>The API level the clients need for batch requests (they refuse 1.1.0.0 and older).</summary>
        public static readonly Version ApiVersion = new Version(1, 2, 0, 0);

        private readonly HttpListener _listener = new HttpListener();
        private readonly InstalledPackageRepository _repository;
        private readonly DefaultPackagePathResolver _pathResolver;

        public UpdaterService(Configuration configuration)
        {
            var repositoryPath = Environment.ExpandEnvironmentVariables(configuration.RepositoryPath);
            Directory.CreateDirectory(repositoryPath);
            _repository = new InstalledPackageRepository(repositoryPath, configuration);
            _pathResolver = new DefaultPackagePathResolver(repositoryPath);
            Prefix = new Uri(new Uri(configuration.HostAddress), "packages/installed/").ToString();
            _listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; private set; }

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return; // closed
            }

            var response = context.Response;
            response.AddHeader("X-ElteLix-Updater-API", ApiVersion.ToString());
            try
            {
                Handle(context.Request, response);
            }
            catch (Exception exception)
            {
                Write(response, exception is ArgumentException || exception is JsonException ? HttpStatusCode.BadRequest : HttpStatusCode.InternalServerError,
                      new { ExceptionMessage = exception.Message });
            }
            response.Close();
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            var path = request.Url.AbsolutePath.Substring(new Uri(Prefix).AbsolutePath.Length).Trim('/');
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var collection = segments.Length > 0 ? segments[0] : "";
            var isCollection = collection.Equals("ManagedPackages", StringComparison.OrdinalIgnoreCase) || collection.Equals("UpdatablePackages", StringComparison.OrdinalIgnoreCase);

            if (isCollection && segments.Length == 4 && segments[3].Equals("Package", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "GET")
            {
                var package = new PackageName(segments[1], new SemanticVersion(segments[2]));
                var file = Path.Combine(_repository.Source, _pathResolver.GetPackageDirectory(package.Id, package.Version), _pathResolver.GetPackageFileName(package.Id, package.Version));
                if (!File.Exists(file))
                {
                    Write(response, HttpStatusCode.NotFound, new { ExceptionMessage = string.Format("Package '{0}' is not in the local repository.", package) });
                    return;
                }
                response.ContentType = "application/zip";
                using (var stream = File.OpenRead(file))
                {
                    stream.CopyTo(response.OutputStream);
                }
                return;
            }

            if (segments.Length == 2 && collection.Equals("ManagedPackages", StringComparison.OrdinalIgnoreCase) && segments[1].Equals("ServiceVersion", StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = (int)HttpStatusCode.OK; // the clients read the header alone
                return;
            }

            if (segments.Length == 1 && collection.Equals("ManagedPackages", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "GET")
            {
                Write(response, HttpStatusCode.OK, _repository.GetPackages().ToList().Select(_repository.GetMetadataPackage).ToArray());
                return;
            }

            if (segments.Length == 1 && collection.Equals("UpdatablePackages", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "GET")
            {
                var updates = _repository.GetUpdates(Enumerable.Empty<IPackageName>(), false, false, null, null);
                Write(response, HttpStatusCode.OK, updates.Select(_repository.GetMetadataPackage).ToArray());
                return;
            }

            if (segments.Length == 1 && collection.Equals("UpdatablePackages", StringComparison.OrdinalIgnoreCase) && request.HttpMethod == "POST")
            {
                BatchPackageStateChange change;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    change = JsonConvert.DeserializeObject<BatchPackageStateChange>(reader.ReadToEnd(), new StringEnumConverter());
                }
                if (change == null)
                {
                    throw new ArgumentException("The request holds no package state change.");
                }
                var packages = (change.Packages ?? new List<PackageIdVersion> { change })
                    .Select(package => (IPackageName)new PackageName(package.Id, new SemanticVersion(package.Version)))
                    .ToList();
                switch (change.State)
                {
                    case PackageStateChangeAction.Download:
                        _repository.DownloadPackages(packages);
                        break;
                    case PackageStateChangeAction.Install:
                        _repository.InstallPackages(packages);
                        break;
                    default:
                        throw new ArgumentException(string.Format("The state change '{0}' is not supported.", change.State));
                }
                response.StatusCode = (int)HttpStatusCode.Accepted; // the clients read the header alone
                return;
            }

            Write(response, HttpStatusCode.NotFound, new { ExceptionMessage = string.Format("No resource at '{0}'.", request.Url.AbsolutePath) });
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode statusCode, object value)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            if ((int)statusCode >= 400)
            {
                response.Headers.Remove("X-ElteLix-Updater-API");
            }
            response.StatusCode = (int)statusCode;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
