/*
 * Starts the updater service stand-in (UpdaterService.cs): UpdaterService.exe [updater.config]. Without an argument
 * the settings are updater.config in the current directory. It runs until Enter is pressed or the input ends.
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
            if (args.Length > 0)
            {
                Configuration.DefaultConfigurationFilename = Path.GetFullPath(args[0]);
            }
            using (var service = new UpdaterService(Configuration.Default))
            {
                service.Start();
                Console.WriteLine("Updater service stand-in listening on {0}", service.Prefix);
                Console.ReadLine();
            }
            return 0;
        }
    }
}
