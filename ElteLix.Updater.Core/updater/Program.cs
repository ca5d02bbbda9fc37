/*
 * updater.exe: parses the verb and its switches into the verb's options class and runs its
 * executor. Exit code 0 when the command ran to its end (a refusal it logs, such as an install
 * without its checksum manifest, included), 1 when it stopped with an error, 2 for a command line
 * it cannot read.
 */
using System;
using CommandLine;
using ElteLix.Updater.Core.Command;
using ElteLix.Updater.Core.Command.Options;

namespace ElteLix.Updater
{
    public static class Program
    {
        public static readonly Type[] Verbs =
        {
            typeof(DownloadOptions), typeof(InstallOptions), typeof(TaskOptions), typeof(ListOptions),
            typeof(SourcesOptions), typeof(ConfigOptions), typeof(ApiKeyOptions), typeof(CommandFileOptions)
        };

        public static int Main(string[] args)
        {
            ICommandOptions options = Parse(args);
            if (options == null)
            {
                return 2;
            }
            try
            {
                options.Execute();
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>The options of the verb, or null (after the parser's help text) when the line does not parse.</summary>
        public static ICommandOptions Parse(params string[] args)
        {
            using (var parser = new Parser(settings =>
            {
                settings.CaseSensitive = false;
                settings.CaseInsensitiveEnumValues = true;
                settings.AllowMultiInstance = true;
                settings.AutoVersion = false;
                settings.HelpWriter = Console.Error;
            }))
            {
                ICommandOptions options = null;
                parser.ParseArguments(args, Verbs).WithParsed(parsed => options = parsed as ICommandOptions);
                return options;
            }
        }
    }
}
