/*
 * Holds the service's settings, read from one file through NuGet's Settings, and offers typed
 * properties that use defaults when a key is missing. Settings load lazily into a LazyCache. A
 * file watcher started in the constructor resets that cache and reloads the file whenever it is
 * created or changed, and each load also applies the configured log level. Default is one shared
 * instance built from DefaultConfigurationFilename, or from updater.config in the current
 * directory when that is null. The proxy password is stored as base-64 text of data encrypted with
 * machine-scope data protection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using NuGet;
using ElteLix.Updater.Logging;

namespace ElteLix.Updater.Core.Configuration
{
  /// <remarks>
  /// Updater NuGetConfiguration is intented to be ran with machine wide scope.
  /// So, currently, global vs user settings in not a concept.
  /// </remarks>
  public sealed class Configuration
  {
    public const string ConfigurationFileName = "updater.config";
    public const string ConfigSection = "config";
    public const string ProxyConfigSection = "proxy";
    public const string ApiKeyConfigSection = "apiKeys";

    public const string HostAddressKey = "hostAddress";
    public const string RepositoryPathKey = "repositoryPath";
    public const string RepositoryCachePathKey = "repositoryCachePath"; 
    public const string LogPathKey = "logPath";
    public const string CachePackagesKey = "cachePackages";

    public const string ProxyHostKey = "http_proxy";
    public const string ProxyUserKey = "http_proxy.user";
    public const string ProxyPasswordKey = "http_proxy.password";

    private static readonly LazyCache<Configuration> DefaultConfiguration = new LazyCache<Configuration>(() =>
      new Configuration(DefaultConfigurationFilename ?? Path.Combine(Environment.CurrentDirectory, ConfigurationFileName)));

    /// <summary>
    /// Extra entropy passed to both Protect and Unprotect; a value encrypted with it can be
    /// decrypted only with the same bytes.
    /// </summary>
    private static readonly byte[] EntropyBytes = Encoding.UTF8.GetBytes("ElteLix");

    private readonly LazyCache<ISettings> _settings;
    private readonly IDisposable _filewatcher;

    /// <summary>
    /// While this is null, PackageSources returns the built-in default sources.
    /// </summary>
    private IEnumerable<PackageSource> _packageSources;

    public static Configuration Default
    {
      get
      {
        return DefaultConfiguration.Value;
      }
    }

    public static string DefaultConfigurationFilename { get; set; }

    /// <summary>
    /// The path is split into a directory, which becomes the root of a physical file system, and a
    /// file name.
    /// </summary>
    public Configuration(string path) : this(new PhysicalFileSystem(Path.GetDirectoryName(path)), Path.GetFileName(path))
    {
    }

    public Configuration(IFileSystem fileSystem, string fileName)
    {
      FileSystem = fileSystem;
      FileName = fileName;
      _settings = new LazyCache<ISettings>(LoadSettings);

      // The watcher filters the root folder by FileName, so only this file triggers a reload.
      // Reading Value right after Reset reloads at once, so a changed log level takes effect
      // without waiting for the next settings read.
      _filewatcher = GetObservable(FileSystem.Root, FileName)
        .Subscribe(_ =>
        {
          _settings.Reset();
          try
          {
            var settings = _settings.Value;
          }
          catch (IOException ex)
          {
            _settings.Reset();
            Log.Info("Configuration reload deferred for {0}: {1}", FileName, ex.Message);
          }
        },
        ex => Log.Info("Configuration file watcher stopped for {0}: {1}", FileName, ex.Message));
    }

    /// <summary>
    /// Wraps a FileSystemWatcher as an observable. Each subscription creates its own watcher, and
    /// created and changed events become OnNext while a watcher error becomes OnError. Disposing
    /// the subscription detaches the handlers and disposes the watcher.
    /// </summary>
    private static IObservable<FileChangedEvent> GetObservable(string path, string filter)
    {
      return Observable.Create<FileChangedEvent>(observer =>
      {
        var fileSystemWatcher = new FileSystemWatcher(path, filter) { EnableRaisingEvents = true };

        FileSystemEventHandler created = (_, __) => observer.OnNext(new FileChangedEvent());
        FileSystemEventHandler changed = (_, __) => observer.OnNext(new FileChangedEvent());

        ErrorEventHandler error = (_, errorArg) => observer.OnError(errorArg.GetException());

        fileSystemWatcher.Created += created;
        fileSystemWatcher.Changed += changed;

        fileSystemWatcher.Error += error;

        return () =>
        {
          fileSystemWatcher.Created -= created;
          fileSystemWatcher.Changed -= changed;

          fileSystemWatcher.Error -= error;

          fileSystemWatcher.Dispose();
        };
      });
    }

    public IFileSystem FileSystem { get; private set; }

    public string FileName { get; private set; }

    #region General

    public ISettings Settings
    {
      get
      {
        return _settings.Value;
      }
    }

    public string HostAddress
    {
      get
      {
        // A missing key gives null, so the default from Constants applies; the setter writes
        // through to the settings.
        return Settings.GetValue(ConfigSection, HostAddressKey, false) ?? Constants.DefaultHostAddress;
      }
      set
      {
        Settings.SetValue(ConfigSection, HostAddressKey, value);
      }
    }

    public string RepositoryPath
    {
      get
      {
        return Settings.GetValue(ConfigSection, RepositoryPathKey, false) ?? Constants.DefaultLocalRepositoryPath;
      }
      set
      {
        Settings.SetValue(ConfigSection, RepositoryPathKey, value);
      }
    }

    public string RepositoryCachePath
    {
      get
      {
        return Settings.GetValue(ConfigSection, RepositoryCachePathKey, false) ?? Constants.DefaultLocalRepositoryCachePath;
      }
      set
      {
        Settings.SetValue(ConfigSection, RepositoryCachePathKey, value);
      }
    }

    public string LogPath
    {
      get
      {
        return Settings.GetValue(ConfigSection, LogPathKey, false) ?? Constants.DefaultLogPath;
      }
      set 
      {
        Settings.SetValue(ConfigSection, LogPathKey, value);
      }
    }
    public bool CachePackages
    {
      get
      {
        try
        {
          // A missing key counts as "true". A value that Convert.ToBoolean cannot parse, such as
          // "yes", throws and is caught, which also gives true.
          var value = Settings.GetValue(ConfigSection, CachePackagesKey, false) ?? "true";
          return Convert.ToBoolean(value);
        }
        catch (Exception)
        {
          return true;
        }
      }
      set
      {
        // The value is written as "True" or "False".
        Settings.SetValue(ConfigSection, CachePackagesKey, value.ToString(CultureInfo.InvariantCulture));
      }
    }

    public IEnumerable<PackageSource> PackageSources
    {
      get
      {
        return _packageSources ?? Constants.DefaultSourceRepositories;
      }
      set
      {
        _packageSources = value;
      }
    }

    /// <summary>
    /// A new provider is built on every read from the current Settings and PackageSources, so after
    /// a reload it sees the new file.
    /// </summary>
    public IPackageSourceProvider SourceProvider
    {
      get
      {
        return new PackageSourceProvider(Settings, PackageSources);
      }
    }

    #endregion

    #region Proxy

    public string ProxyHost
    {
      get
      {
        return Settings.GetValue(ProxyConfigSection, ProxyHostKey, false);
      }
      set
      {
        // A blank or whitespace value deletes the key instead of storing empty text.
        if (string.IsNullOrWhiteSpace(value))
        {
          Settings.DeleteValue(ProxyConfigSection, ProxyHostKey);
        }
        else
        {
          Settings.SetValue(ProxyConfigSection, ProxyHostKey, value);
        }
      }
    }

    public string ProxyUser
    {
      get
      {
        return Settings.GetValue(ProxyConfigSection, ProxyUserKey, false);
      }
      set
      {
        if (string.IsNullOrWhiteSpace(value))
        {
          Settings.DeleteValue(ProxyConfigSection, ProxyUserKey);
        }
        else
        {
          Settings.SetValue(ProxyConfigSection, ProxyUserKey, value);
        }
      }
    }

    public string GetProxyPassword()
    {
      // Gives null when no password is stored.
      return DecryptSetting(Settings.GetValue(ProxyConfigSection, ProxyPasswordKey, false));
    }

    public void SetProxyPassword(string password)
    {
      if (string.IsNullOrWhiteSpace(password))
      {
        Settings.DeleteValue(ProxyConfigSection, ProxyPasswordKey);
      }
      else
      {
        Settings.SetValue(ProxyConfigSection, ProxyPasswordKey, EncryptSetting(password));
      }
    }

    /// <summary>
    /// Encodes the text as UTF-8 and encrypts it with LocalMachine scope, so it can be decrypted on
    /// this machine but not elsewhere. Returns base-64 so the result fits in the text settings
    /// file.
    /// </summary>
    private static string EncryptSetting(string value)
    {
      var bytes = Encoding.UTF8.GetBytes(value);
      var encryptedBytes = ProtectedData.Protect(bytes, EntropyBytes, DataProtectionScope.LocalMachine);
      return Convert.ToBase64String(encryptedBytes);
    }

    private static string DecryptSetting(string encryptedString)
    {
      if (string.IsNullOrWhiteSpace(encryptedString))
      {
        return null;
      }

      // Reverses EncryptSetting step by step; text that is not valid base-64, or was not encrypted
      // on this machine, throws here.
      var encryptedBytes = Convert.FromBase64String(encryptedString);
      var rawBytes = ProtectedData.Unprotect(encryptedBytes, EntropyBytes, DataProtectionScope.LocalMachine);
      return Encoding.UTF8.GetString(rawBytes);
    }

    /// <summary>
    /// Runs on first use of Settings and again after each Reset from the file watcher.
    /// </summary>
    private ISettings LoadSettings()
    {
      Log.Info("Configuration reloaded from: {0}", FileName);
      var settings = new Settings(FileSystem, FileName, false);
      LogLevel logLevel;
      // The logLevel key is parsed ignoring case and defaults to Debug; a name that does not parse
      // leaves the current log level unchanged.
      if (Enum.TryParse(settings.GetValue(ConfigSection, "logLevel", false) ?? "Debug", true, out logLevel))
      {
        LogManager.Instance.LogLevel = logLevel;
      }

      return settings;
    }
    #endregion

    /// <summary>
    /// An empty marker object that signals one change to the settings file.
    /// </summary>
    private class FileChangedEvent
    {

    }
  }
}
