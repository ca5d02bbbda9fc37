using System;
using System.Linq;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.PrintMigrationAssistant;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class Mig2PopupTests
    {
        static void Try(string what, Func<object> f)
        {
            try { Console.WriteLine(what + " -> " + f()); } catch (Exception e) { Console.WriteLine("FAIL " + what + " " + e); }
        }

        [Fact]
        public void Pieces()
        {
            ConsoleTestFixture.Start();
            Try("spoolers", () => string.Join(",", DBConn.Conectro.Enumerate("ListSpoolerNames")));
            Try("printgroups", () => string.Join(",", DBConn.Conectro.GetAll(typeof(ElteLix.Administrator.ContextViews.PrintGroups.PrintGroup)).Cast<ElteLix.Administrator.ContextViews.PrintGroups.PrintGroup>().Select(p => p.Asset + ":" + p.State)));
            Try("drivers", () => string.Join(",", DBConn.Conectro.GetAll(typeof(Driver)).Cast<Driver>().Select(d => d.DriverName + ":" + d.State)));
            Try("system", () => { var s = (ElteLix.Administrator.ContextViews.Systems.System)DBConn.Conectro.GetById(typeof(ElteLix.Administrator.ContextViews.Systems.System), DBConn.Conectro.SystemAdministration); return s.LegacyVersion + "/" + s.NewVersion; });
            Try("map", () => new DriversMigrationMaping(new System.Version(1, 0), new System.Version(2, 0)).OldDriverList.Count);
            Try("prefs", () => AppPreferencesCache.Settings.UserInterfaceEnableFiltering + " " + AppPreferencesCache.Settings.UiBackgroundColor);
            Try("devices", () => DeviceCache.GetDeviceList(ElteLix.Administrator.ContextViews.Devices.DeviceControlType.EvritroControlled, true).Count());
            Try("servers", () => string.Join(",", ServerCache.GetServerList(ElteLix.Administrator.ContextViews.Devices.DeviceControlType.EvritroControlled, true).Select(s => s.Name)));
            Try("terminaltypes", () => string.Join(",", ServerHost.Current.Populate<ElteLix.Administrator.ContextViews.EvritroStations.XmlTerminalType>().Select(t => t.Name)));
            Try("xmltt", () => ((ElteLix.Administrator.ContextViews.EvritroStations.XmlTerminalType)"Copy").Name);
            Try("envcontrol", () => { var c = new PrintEnvironmentControl(); var o = new PrintServerOverviewControl(); PrintEnvironmentControl.CreateOverview(o, PrintingEnvironment.SecureReleaseHere, true); return o.Diagram.Elements.Count; });
            Try("ddelement", () => { var e = new DeviceDiagramElement(); e.Highlight(PrintingEnvironment.TrackPrinting); e.Setup(null, null); return e.Highlighted; });
            Try("filtered", () => { var f = new FilteredPrintServerOverviewControl(); f.Render(); f.Diagram.ScrollToShowAllElements(); f.Diagram.AddPrintQueue("q", 0, "p"); f.Diagram.LayoutDiagram(); return f.Source.Size; });
        }
    }
}
