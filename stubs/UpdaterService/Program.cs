/*
 * Starts the updater service stand-in (UpdaterService.cs): UpdaterService.exe. As installed, the service and updater.exe
 * share one folder and one updater.config: the stand-in runs in its own folder (beside updater.exe, which its build
 * copies there) and reads updater.config there, as do the updater.exe runs it starts (commandfile's runs start in
 * updater.exe's folder). It runs until Enter is pressed or the input ends.
 */
using System;
using System.IO;
using ElteLix.Updater.Logging;
using ElteLix.Updater.Core.Logging.Adapters;
using Configuration = ElteLix.Updater.Core.Configuration.Configuration;

namespace ElteLix.Updater.Service
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            LogManager.SourceName = "UpdaterService";
            LogManager.Instance.RegisterLogger("console", new ConsoleLogAdapter("UpdaterService"));
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            using (var service = new UpdaterService(Configuration.Default))
            {
                service.Start();
                Console.WriteLine("Updater service stand-in listening on {0}, settings in {1}", service.Prefix, Path.Combine(Environment.CurrentDirectory, Configuration.ConfigurationFileName));
                Console.ReadLine();
            }
            return 0;
        }
    }
}
