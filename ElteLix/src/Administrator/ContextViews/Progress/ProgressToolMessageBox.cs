/*
 * The run of the import/export tool on a profile's settings (the progress-tool launcher): background work that a
 * wait dialog shows while it runs, and what the tool answers. The tool itself is another program; its stand-in is
 * ImportExportProfiles.ImportExportTool.
 */
namespace ElteLix.Administrator.ContextViews.Progress
{
    using System.ComponentModel;
    using System.Management.Instrumentation;
    using ElteLix.Administrator.ContextViews.ImportExportProfiles;
    using ElteLix.Administrator.ToolLauncher;

    /// <summary>
    /// Runs the tool on the settings, for the profile kind, run mode and charging model given (handed to the tool
    /// with the settings); its text is the tool's messages so far, its exit code what the tool answered.
    /// </summary>
    public class ProgressToolMessageBox : BackgroundWorker
    {
        private readonly PropertyCollection settings;

        public ProgressToolMessageBox(PropertyCollection settings, string profileKind, int runMode, string chargingModelName)
        {
            this.settings = settings;
            this.settings["ProfileKind"] = profileKind;
            this.settings["RunMode"] = runMode.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.settings["ChargingModel"] = chargingModelName;
            this.WorkerReportsProgress = true;
            this.DisplayText = profileKind + ": " + chargingModelName;
        }

        public string DisplayText { get; private set; }

        public ToolExitCode ExitCode { get; private set; }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            this.ReportProgress(0, this.DisplayText);
            string dumpedData;
            string resultMessage;
            int exitCode = ImportExportTool.Instance.RunUnitProfile(this.settings, out dumpedData, out resultMessage);
            this.ExitCode = new ToolExitCode(exitCode, null, resultMessage, dumpedData);
            this.DisplayText += System.Environment.NewLine + resultMessage;
            this.ReportProgress(100, resultMessage);
        }
    }
}

namespace ElteLix.Administrator.ToolLauncher
{
    /// <summary>What a tool run answered.</summary>
    public class ToolExitCode : ToolRunResult
    {
        public ToolExitCode(int exitCode, string dumpedDataFilename, string resultMessage, string dumpedData)
            : base(exitCode, dumpedDataFilename, resultMessage, dumpedData)
        {
        }
    }

    /// <summary>The parts of a tool's answer (held by ToolExitCode, which cannot declare a member of its own name):
    /// the exit code, the file the tool dumped its data to, its result message and the data dumped for the console.</summary>
    public class ToolRunResult
    {
        public ToolRunResult(int exitCode, string dumpedDataFilename, string resultMessage, string dumpedData)
        {
            this.ToolExitCode = exitCode;
            this.DumpedDataFilename = dumpedDataFilename;
            this.ResultMessage = resultMessage;
            this.GUIDumpedData = dumpedData;
        }

        public int ToolExitCode { get; private set; }

        public string DumpedDataFilename { get; private set; }

        public string ResultMessage { get; private set; }

        public string GUIDumpedData { get; private set; }
    }
}

namespace System.Management.Instrumentation
{
    using System.Collections.Generic;

    /// <summary>Settings handed to a tool: names and their values.</summary>
    public class PropertyCollection : Dictionary<string, string>
    {
        public PropertyCollection(IDictionary<string, string> settings)
            : base(settings)
        {
        }
    }
}
