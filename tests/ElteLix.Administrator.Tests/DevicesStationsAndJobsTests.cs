using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.PrintJobs;
using ElteLix.Uniprint.BaseComClient;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>Devices and release stations in their views, a job cost typed in the pane, a queued job as listed.</summary>
    public class DevicesStationsAndJobsTests
    {
        /// <summary>The property grid's context of the value being typed.</summary>
        private class GridContext : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
        }

        /// <summary>A cost typed in the pane (the converter's masked text, or an ordinary amount) is taken by the method's float? cost.</summary>
        [Fact]
        public void JobCostMethod_TakesACostTypedInThePane()
        {
            LogOn();
            var method = new JobCostMethod();
            PropertyDescriptor cost = TypeDescriptor.GetProperties(method)["BaseJobCost"];
            var context = new GridContext { Instance = method, PropertyDescriptor = cost };

            cost.SetValue(method, cost.Converter.ConvertFromString(context, CultureInfo.InvariantCulture, "00000002.2500"));
            Assert.Equal(2.25f, method.BaseJobCost);
            Assert.Equal("2.25", cost.Converter.ConvertToString(context, CultureInfo.InvariantCulture, method.BaseJobCost));

            cost.SetValue(method, cost.Converter.ConvertFromString(context, CultureInfo.InvariantCulture, "2.25"));
            Assert.Equal(2.25f, method.BaseJobCost);
        }
    
        private static void LogOnWithWindowlessSnapIn()
        {
            LogOn();
            // the snap-in without its window (a controlled device asks it about its licence) and the lists' context
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            var snapIn = (AdminSnapIn)FormatterServices.GetUninitializedObject(typeof(AdminSnapIn));
            typeof(AdminSnapIn).GetField("serverList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(snapIn, new BindingList<ContextViews.Servers.Server> { AdminGlobal.PServer });
            AdminGlobal.adminSnapIn = snapIn;
        }

        private static DevExpress.XtraGrid.Views.Grid.GridView ListedIn(DataObjectView view)
        {
            view.Grid.RefreshRecords(null);
            return view.Grid.GridView;
        }

        /// <summary>The devices view shows a device's stored Active and kind (the pane, as the licence has no managed printing, offers
        /// neither), and a cell edit keeps them and the device's release station, which the listed device has not read.</summary>
        [Fact]
        public void DevicesView_ShowsTheStoredActiveAndKind_AndACellEditKeepsThemAndTheReleaseStation()
        {
            LogOnWithWindowlessSnapIn();
            object device = AdminGlobal.DBClient.ExecuteScalar("INSERT INTO ControlledDevice (Name, Active, ManagedDeviceFunctions) VALUES ('Stored printer', 1, 1); SELECT last_insert_rowid();");
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Term_to_station (Station_id, Term_id) VALUES (@p0, 901)", device);
            try
            {
                using (var view = (DataObjectView)Activator.CreateInstance(typeof(ControlledDevice).Assembly.GetType("ElteLix.Administrator.ContextViews.Devices.DevicesDataView"), true))
                {
                    var grid = ListedIn(view);
                    int row = Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Stored printer");
                    Assert.Equal(new object[] { true, ManagedDeviceFunctionType.Printer }, new[] { grid.GetRowCellValue(row, "Active"), grid.GetRowCellValue(row, "ManagedDeviceFunctions") });
                    Assert.DoesNotContain(TypeDescriptor.GetProperties(grid.GetRow(row), new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>(), p => p.Name == "Active");

                    grid.SetRowCellValue(row, "Description", "edited");
                    Assert.Equal("edited 1 1 901", Convert.ToString(AdminGlobal.DBClient.ExecuteScalar("SELECT d.Description || ' ' || d.Active || ' ' || d.ManagedDeviceFunctions || ' ' || t.Term_id FROM ControlledDevice d JOIN Term_to_station t ON t.Station_id = d.Id WHERE d.Id = @p0", device)));
                }
            }
            finally
            {
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM Term_to_station WHERE Station_id = @p0; DELETE FROM ControlledDevice WHERE Id = @p0", device);
                BindingListCache.Cache.Populate<ControlledDevice>(true);
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>A device's online check that fails (the server does not answer) throws, and leaves its wait dialog's
        /// progress listener off the SNMP refreshes.</summary>
        [Fact]
        public void DevicesView_FailedOnlineCheck_LeavesNoRefreshListener()
        {
            LogOnWithWindowlessSnapIn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO ControlledDevice (Name, NetworkAddress, SNMPStateCheck) VALUES ('Checked printer', '10.9.9.9', 1)");
            Assembly console = typeof(ControlledDevice).Assembly;
            Type refresh = console.GetType("ElteLix.Administrator.ContextViews.Devices.ControlledDeviceSnmpRefresh");
            Array collection = Array.CreateInstance(refresh, 1);
            collection.SetValue(Activator.CreateInstance(refresh, BindingListCache.Cache.Populate<ControlledDevice>(true).Single(d => d.Name == "Checked printer"), SnmpDataRefreshType.OnlineState), 0);
            // a port listened on that accepts no connection: the check waits out the timeout, as its dialog has shown
            var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();
            ElteLix.Uniprint.BaseComClient.Tests.ServerTestFixture.PointRegistryAt(((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
            try
            {
                Assert.Throws<TargetInvocationException>(() => console.GetType("ElteLix.Administrator.ContextViews.Devices.DevicesDataView")
                    .GetMethod("SNMPQueryExecute").Invoke(null, new object[] { collection, "Check", "Checking" }));
            }
            finally
            {
                silent.Stop();
                Start();
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM ControlledDevice WHERE Name = 'Checked printer'");
                BindingListCache.Cache.Populate<ControlledDevice>(true);
                AdminGlobal.adminSnapIn = null;
            }
            Assert.Null(console.GetType("ElteLix.Administrator.ContextViews.Devices.SnmpDataRefresh").GetField("snmpDataRefreshed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        /// <summary>The release stations view shows a station's stored terminal type.</summary>
        [Fact]
        public void ReleaseStationsView_ShowsTheStoredTerminalType()
        {
            LogOn();
            object station = AdminGlobal.DBClient.ExecuteScalar("INSERT INTO EvritroStation (Name) VALUES ('Copy station'); SELECT last_insert_rowid();");
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO ReleaseStation (StationId) VALUES (@p0); INSERT INTO StationTerminalType (StationId, StationIdentifier) VALUES (@p0, 'Copy')", station);
            BindingListCache.Cache.Populate<ContextViews.EvritroStations.PCEvritroStation>(true);
            using (var view = (DataObjectView)Activator.CreateInstance(typeof(ControlledDevice).Assembly.GetType("ElteLix.Administrator.ContextViews.EvritroStations.ReleaseStationDataView"), true))
            {
                var grid = ListedIn(view);
                Assert.Equal("Copy", grid.GetRowCellValue(Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Copy station"), "TerminalType"));
            }
        }

        /// <summary>The grid item of a station's device kind, as the pane hands it to the station when the kind is changed.</summary>
        private class DeviceKindItem : System.Windows.Forms.GridItem
        {
            public override System.Windows.Forms.GridItemCollection GridItems { get { return null; } }
            public override System.Windows.Forms.GridItemType GridItemType { get { return System.Windows.Forms.GridItemType.Property; } }
            public override string Label { get { return "EvritroStationDevice"; } }
            public override System.Windows.Forms.GridItem Parent { get { return this; } }
            public override PropertyDescriptor PropertyDescriptor { get { return null; } }
            public override object Value { get { return null; } }
            public override bool Select() { return true; }
        }

        /// <summary>A station switched to PC (which clears its terminal type) and back to EDI gets an EDI terminal type again.</summary>
        [Fact]
        public void Station_SwitchedToPcAndBackToEdi_HasAnEdiTerminalType()
        {
            LogOn();
            var station = new ContextViews.EvritroStations.EDIEvritroStation { TerminalType = ContextViews.EvritroStations.XmlTerminalType.Payment };
            var changed = new System.Windows.Forms.PropertyValueChangedEventArgs(new DeviceKindItem(), null);
            station.EvritroStationDevice = ContextViews.EvritroStations.EvritroStationDeviceType.PC;
            station.PropertyGridOnPropertyChanged(null, changed);
            station.EvritroStationDevice = ContextViews.EvritroStations.EvritroStationDeviceType.EDI;
            station.PropertyGridOnPropertyChanged(null, changed);
            Assert.IsType<ContextViews.EvritroStations.EDIGateway>(station.TerminalType);
        }

        /// <summary>The grid item of a device's functions, as the pane hands it to the device when they are changed.</summary>
        private class FunctionsItem : System.Windows.Forms.GridItem
        {
            public ManagedDeviceFunctionType Functions { get; set; }
            public override System.Windows.Forms.GridItemCollection GridItems { get { return null; } }
            public override System.Windows.Forms.GridItemType GridItemType { get { return System.Windows.Forms.GridItemType.Property; } }
            public override string Label { get { return "ManagedDeviceFunctions"; } }
            public override System.Windows.Forms.GridItem Parent { get { return this; } }
            public override PropertyDescriptor PropertyDescriptor { get { return TypeDescriptor.GetProperties(typeof(ControlledDevice))["ManagedDeviceFunctions"]; } }
            public override object Value { get { return Functions; } }
            public override bool Select() { return true; }
        }

        /// <summary>A personal printer given the print function in the pane (copy not added) stays a personal printer: it is not made a copier.</summary>
        [Fact]
        public void Device_PrintFunctionAddedInThePane_KeepsItsKind()
        {
            LogOnWithWindowlessSnapIn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrinterTypes (Id, Name) VALUES (16, 'Personal printer')");
            try
            {
                var personal = BindingListCache.Cache.Populate<ContextViews.PrinterTypes.PrinterType>(true).Single(t => t.Id == 16);
                var device = new ControlledDevice { Name = "Personal device", PrinterType = personal, ManagedDeviceFunctions = ManagedDeviceFunctionType.Print };
                var changed = new System.Windows.Forms.PropertyValueChangedEventArgs(new FunctionsItem { Functions = ManagedDeviceFunctionType.Print }, ManagedDeviceFunctionType.Unmanaged);

                Assert.Empty(device.PropertyGridOnPropertyChanged(null, changed));
                Assert.Same(personal, device.PrinterType);
            }
            finally
            {
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM PrinterTypes WHERE Id = 16");
                BindingListCache.Cache.Populate<ContextViews.PrinterTypes.PrinterType>(true);
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>
        /// A release station's pane edit is saved once its zone is picked from the pane's ManagementZone drop-down, which
        /// lists the zones the roles view granted the administrator's role View and Modify (Read and Update) on; with no
        /// zone the save stops on the station's message and stores nothing.
        /// </summary>
        [Fact]
        public void ReleaseStationsView_PaneEditWithAZonePickedFromTheDropDown_IsSaved()
        {
            LogOn();
            var zone = new ContextViews.Roles.ManagementZoneCreate { Name = "Station zone" };
            zone.Create(AdminGlobal.DBClient);
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO [Security].[ResourceGrantedPrivilege]([Role],[ObjectName],[Read],[Alter]) VALUES ('Evritro Administrator','Station zone',1,1)");
            // the console started again: the zones read again, the administrator logged on again
            ContextViews.Roles.ManagementZone.LoadAllOfObjects();
            LogOn();
            object station = AdminGlobal.DBClient.ExecuteScalar("INSERT INTO EvritroStation (Name) VALUES ('Zoned station'); SELECT last_insert_rowid();");
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO ReleaseStation (StationId) VALUES (@p0)", station);
            BindingListCache.Cache.Populate<ContextViews.EvritroStations.PCEvritroStation>(true);
            using (var form = new System.Windows.Forms.Form())
            using (var view = (DataObjectView)Activator.CreateInstance(typeof(ControlledDevice).Assembly.GetType("ElteLix.Administrator.ContextViews.EvritroStations.ReleaseStationDataView"), true))
            {
                form.Controls.Add(view);
                form.Show();
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                var grid = ListedIn(view);
                grid.ClearSelection();
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(h => (string)grid.GetRowCellValue(h, "Name") == "Zoned station"));
                System.Windows.Forms.Application.DoEvents();
                Func<System.Windows.Forms.Control, System.Windows.Forms.PropertyGrid> find = null;
                find = c => c as System.Windows.Forms.PropertyGrid ?? c.Controls.Cast<System.Windows.Forms.Control>().Select(find).FirstOrDefault(p => p != null);
                var pane = find(view);
                var listed = (ContextViews.EvritroStations.ReleaseStation)pane.SelectedObject;
                Action<string, Action> editInPane = (name, edit) =>
                {
                    System.Windows.Forms.GridItem item = pane.SelectedGridItem;
                    while (item.Parent != null)
                        item = item.Parent;
                    item = item.GridItems.Cast<System.Windows.Forms.GridItem>().SelectMany(c => c.GridItems.Cast<System.Windows.Forms.GridItem>().Concat(new[] { c })).First(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == name);
                    object before = item.Value;
                    edit();
                    typeof(System.Windows.Forms.PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pane, new object[] { new System.Windows.Forms.PropertyValueChangedEventArgs(item, before) });
                };

                using (var answer = new DialogAnswer(System.Windows.Forms.DialogResult.OK))
                {
                    editInPane("Name", () => listed.Name = "Unzoned rename");
                    Assert.Single(answer.Answered);
                }
                Assert.Equal("Zoned station", AdminGlobal.DBClient.ExecuteScalar("SELECT Name FROM EvritroStation WHERE Id = @p0", station));

                editInPane("ManagementZone", () => JobCostEditorsTests.PropertyGridSide.Edit(listed, "ManagementZone", control => JobCostEditorsTests.PropertyGridSide.Click(control, "Station zone")));
                editInPane("Name", () => listed.Name = "Zoned renamed");
                Assert.Equal(zone.Id + " Zoned renamed", Convert.ToString(AdminGlobal.DBClient.ExecuteScalar(
                    "SELECT r.ManagementZoneId || ' ' || s.Name FROM ReleaseStation r JOIN EvritroStation s ON s.Id = r.StationId WHERE s.Id = @p0", station)));
                BindingListCache.Cache.Populate<ContextViews.EvritroStations.PCEvritroStation>(true);
                Assert.Contains(BindingListCache.Cache.Populate<ContextViews.EvritroStations.ReleaseStation>(true), r => r.Name == "Zoned renamed" && r.ManagementZone.Name == "Station zone");
            }
        }

        /// <summary>Each device row starts from the null device (the null id, the first print server, the null printer type), so the list reads once a device exists.</summary>
        [Fact]
        public void DeviceList_IsReadOnceADeviceExists()
        {
            LogOnWithWindowlessSnapIn();
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO ControlledDevice (Name) VALUES ('Listed device')");
            try
            {
                Assert.NotEmpty(BindingListCache.Cache.Populate<ControlledDevice>(true));
                var devices = BindingListCache.Cache.Populate<Device>(true);
                Assert.NotEmpty(devices);
                // the printed jobs' view looks a job's device up by its id
                Assert.All(devices, d => Assert.Equal(new object[] { 0, true, 0 }, new object[] { d.Id, d.PrintServer != null, d.PrinterType.Id }));
            }
            finally
            {
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM ControlledDevice WHERE Name = 'Listed device'");
                BindingListCache.Cache.Populate<ControlledDevice>(true);
                AdminGlobal.adminSnapIn = null;
            }
        }

        private static void SyncDevices(Type deviceType, IBindingList devices)
        {
            typeof(Device).GetMethod("SyncDevices", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { deviceType, devices });
        }

        /// <summary>The device list, synchronised with the printer devices, keeps its controlled devices.</summary>
        [Fact]
        public void DeviceList_SyncedWithThePrinterDevices_KeepsItsControlledDevices()
        {
            LogOnWithWindowlessSnapIn();
            Device controlled = Device.Of(new ControlledDevice { Name = "Synced device" });
            BindingListCache.Cache.Populate<Device>(true).Add(controlled);
            try
            {
                SyncDevices(typeof(ContextViews.PrinterDevices.PrinterDevice), new BindingList<ContextViews.PrinterDevices.PrinterDevice>());
                Assert.Contains(controlled, BindingListCache.Cache.Populate<Device>());
            }
            finally
            {
                // the lists set and listened to by the synchronisation
                ContextViews.PrinterDevices.PrinterDevice.DevicesList = null;
                BindingListCache.Cache.Populate<ControlledDevice>(true);
                BindingListCache.Cache.Populate<Device>(true);
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>The device list, synchronised with the printer devices, leaves their list whole.</summary>
        [Fact]
        public void DeviceList_SyncedWithThePrinterDevices_LeavesTheirListWhole()
        {
            LogOnWithWindowlessSnapIn();
            var printer = new ContextViews.PrinterDevices.PrinterDevice { Name = "Synced printer", DeviceType = "(none)" };
            var printers = new BindingList<ContextViews.PrinterDevices.PrinterDevice> { printer };
            // a listed device (its row), of the printer
            Device device = Device.Of(new ControlledDevice { Name = "Synced printer" });
            device.DeviceObject = printer;
            BindingListCache.Cache.Populate<Device>(true).Add(device);
            try
            {
                SyncDevices(typeof(ContextViews.PrinterDevices.PrinterDevice), printers);
                Assert.Equal(new[] { printer }, printers);
            }
            finally
            {
                ContextViews.PrinterDevices.PrinterDevice.DevicesList = null;
                BindingListCache.Cache.Populate<ControlledDevice>(true);
                BindingListCache.Cache.Populate<Device>(true);
                AdminGlobal.adminSnapIn = null;
            }
        }
    
        /// <summary>A device's access time permissions, saved, rewrite their own kind and keep the device's permissions of another kind.</summary>
        [Fact]
        public void DevicePermissions_SavedKeepTheDevicesPermissionsOfAnotherKind()
        {
            LogOn();
            const int device = 4711;
            AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO DeviceAccessTimePerm (DeviceId, PermissionType, PermissionData) VALUES (@p0, 1, X'0300000004000000'), (@p0, 2, X'0100000002000000')", device);
            try
            {
                var permissions = new GroupAccessTimePermissions(device);
                permissions.Refresh(AdminGlobal.DBClient);
                Assert.Equal(new[] { new System.Collections.Generic.KeyValuePair<int, int>(1, 2) }, permissions.Permissions);
                permissions.Modified = true;
                permissions.Update(AdminGlobal.DBClient);
                Assert.Equal(1L, Convert.ToInt64(AdminGlobal.DBClient.ExecuteScalar("SELECT COUNT(*) FROM DeviceAccessTimePerm WHERE DeviceId = @p0 AND PermissionType = 1", device)));
                Assert.Equal(1L, Convert.ToInt64(AdminGlobal.DBClient.ExecuteScalar("SELECT COUNT(*) FROM DeviceAccessTimePerm WHERE DeviceId = @p0 AND PermissionType = 2", device)));
            }
            finally
            {
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM DeviceAccessTimePerm WHERE DeviceId = @p0", device);
            }
        }
    
        /// <summary>A queued job as its view lists it names the server that holds it, where Move to print group and Print send it.</summary>
        [Fact]
        public void QueuedJob_AsListed_NamesTheServerThatHoldsIt()
        {
            LogOn();
            ElteLix.Uniprint.BaseComClient.Tests.ServerTestFixture.Server.Print.AddJob("Held queue", "holder", "Held", "P1", "Group1", 1);
            Type queued = typeof(PrintJob).Assembly.GetType("ElteLix.Administrator.ContextViews.PrintJobs.QueuedPrintJob");
            var rows = (DataTable)queued.GetMethod("Populate", new[] { typeof(PSComDBClient), typeof(string) }).Invoke(null, new object[] { AdminGlobal.DBClient, "Queue = 'Held queue'" });

            var listed = (PrintJob)AdminGlobal.CreateDataObject(queued);
            listed.Populate(rows.Rows.Cast<DataRow>().Single());
            Assert.Equal(new PSComPClient("tests").ApplicationFactory.HostId, listed.PrintRequest.HostServer.HostId);
        }

        /// <summary>The move to a print group, with no group in the list focused, keeps OK and asks for the job's password, as a print group does.</summary>
        [Fact]
        public void PrintJobActionForm_ChangePrintGroupWithNoRowFocused_RequiresThePassword()
        {
            LogOnWithWindowlessSnapIn();
            using (var form = new PrintJobActionForm(new string[0], false))
            {
                form.Show();
                Assert.True(((System.Windows.Forms.Button)form.Controls.Find("okButton", true).Single()).Enabled);
                Assert.True(form.RequirePassword);
            }
        }
    }
}
