using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.PrintMigrationAssistant;
using Xunit;

namespace ElteLix.Administrator.Tests
{
    public class MigrationAssistantTests
    {
        // Logs on, and puts in place the snap-in without its window (its start asks questions in message boxes): it
        // lists the server logged on to, and has read no licence, so a device it is asked about gets no licensed feature.
        internal static void LogOnWithWindowlessSnapIn()
        {
            ConsoleTestFixture.Start();
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
            var snapIn = (AdminSnapIn)FormatterServices.GetUninitializedObject(typeof(AdminSnapIn));
            typeof(AdminSnapIn).GetField("serverList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(snapIn, new BindingList<ContextViews.Servers.Server> { AdminGlobal.PServer });
            AdminGlobal.adminSnapIn = snapIn;
        }
        [Fact]
        public void MigrationAssistant_BuildsTheSelectedDeviceAndItsPrintGroup_WhichThePrintGroupListReads()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // A device of the system migrated from, which this one does not hold yet, chosen on the devices page;
                // the printing environment left as the assistant starts it.
                var legacy = new ControlledDevice(AdminGlobal.DBClient) { Name = "Migrated printer" };
                var configuration = new ConfigurationAssistantDataObject { PrintingEnvironmentType = PrintingEnvironment.IntegratedMultiFunctionPeripheral };
                configuration.SelectedDevices = new List<DeviceObject> { new DeviceObject { Device = Device.Of(legacy) } };

                // What the preview page's OK runs; its completion message and log answered.
                Build(configuration);

                DataRow row = PrintGroup.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().Single(r => (string)r["Name"] == "Migrated printer NONE");
                Assert.Equal(PrintOptionType.NONE, new PrintGroup(row).PrintOption);
                PrintGroup listed = BindingListCache.Cache.Populate<PrintGroup>(true).Single(g => g.Name == "Migrated printer NONE");
                object deviceId = AdminGlobal.DBClient.ExecuteScalar("SELECT Id FROM ControlledDevice WHERE Name = @p0", "Migrated printer");
                Assert.Equal(listed.Id, System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("SELECT Group_id FROM Group_to_station WHERE Station_id = @p0", deviceId)));
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>
        /// A device's direct queue made with its Windows printer, as the assistant's CreateQueue makes it, has its printer
        /// on the print server: a test page on the device is listed among the queued jobs.
        /// </summary>
        [Fact]
        public void MigrationAssistant_DirectQueueWithItsWindowsPrinter_TakesTheDevicesTestPage()
        {
            LogOnWithWindowlessSnapIn();
            Queue queue = AdminGlobal.PServer.CreateQueue("Test page printer", string.Empty, null, null);
            queue.MakeWindowsPrinter = true;
            queue.Save();
            try
            {
                new ControlledDevice(AdminGlobal.DBClient) { Name = "Test page printer" }.SendTestPage();

                var queued = typeof(DataObjectView).Assembly.GetType("ElteLix.Administrator.ContextViews.PrintJobs.QueuedPrintJob").GetMethod("Populate", new[] { typeof(Uniprint.BaseComClient.PSComDBClient), typeof(string) });
                var jobs = ((DataTable)queued.Invoke(null, new object[] { AdminGlobal.DBClient, "Queue = 'Test page printer'" })).Rows.Cast<DataRow>();
                Assert.Equal(new[] { "Test page" }, jobs.Select(r => new ContextViews.PrintJobs.PrintJob(r).JobName));
            }
            finally
            {
                using (var print = new Uniprint.BaseComClient.PSComPClient("tests"))
                    print.DeletePrinter("Test page printer");
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM Queue WHERE name = 'Test page printer'");
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_SecureReleaseHere_StoresAPrintGroupADeviceAndAReleaseStationJoined()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // A device the console holds, ticked on the devices page, and Secure Release Here on the environment page.
                var db = AdminGlobal.DBClient;
                db.ExecuteNonQuery("INSERT INTO ControlledDevice (Name, NetworkAddress) VALUES (@p0, @p1)", "Held printer", "10.0.0.9");
                ControlledDevice held = BindingListCache.Cache.Populate<ControlledDevice>(true).Single(d => d.Name == "Held printer");
                var configuration = new ConfigurationAssistantDataObject { PrintingEnvironmentType = PrintingEnvironment.SecureReleaseHere };
                configuration.SelectedDevices = new List<DeviceObject> { new DeviceObject { Device = Device.Of(held) } };

                Assert.Contains("The remote systems were updated with the new information.", string.Join("|", Build(configuration)));

                // The device is made again under a name of its own, joined to its new print group and release station.
                object device = db.ExecuteScalar("SELECT Id FROM ControlledDevice WHERE Name = @p0 AND NetworkAddress = @p1", "Held printer 001", "10.0.0.9");
                object group = db.ExecuteScalar("SELECT PrintGroupID FROM PrintGroup WHERE Name = @p0", "Held printer_SECURERELEASEHERE");
                Assert.Equal(1, System.Convert.ToInt32(db.ExecuteScalar("SELECT count(*) FROM Group_to_station WHERE Station_id = @p0 AND Group_id = @p1", device, group)));
                Assert.Equal(1, System.Convert.ToInt32(db.ExecuteScalar("SELECT count(*) FROM Term_to_station t JOIN ReleaseStation r ON r.Id = t.Term_id "
                    + "JOIN EvritroStation s ON s.Id = r.StationId WHERE t.Station_id = @p0 AND s.Name = @p1 AND s.PrintServerId = @p2", device, "Held printer", configuration.ResourceServer.Id)));
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_TheEnvironmentPagesChoiceIsThePrintOptionBuilt()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // The environment page opened from its step, Secure Release Here chosen, and its OK.
                var setup = new ConfigurationSetup();
                var page = (PrintEnvironmentControl)Field(setup, "printingEnvironmentControl");
                ((PropertySheetSelector)Field(setup, "propertySheetSelectorPrintEnvironment")).PropertySheet.Open();
                ((System.Windows.Forms.RadioButton)Field(page, "secureReleaseHere")).Checked = true;
                typeof(AssistantPopupControl).GetMethod("okButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });

                // The build reads the choice as its print option, and the OK goes on to the next step, the devices page.
                Assert.Equal(PrintOptionType.SECURERELEASEHERE, ((IConfigurationRequirement)setup.DataObject).PrintOption);
                Assert.False(((PropertySheetSelector)Field(setup, "propertySheetSelectorDevices")).PropertySheet.IsClosed);
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_CancelOnTheEnvironmentPage_GoesBackToThePreviewPage_NotOnToTheDevicesPage()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // The environment page opened from its step, and its Cancel.
                var setup = new ConfigurationSetup();
                ((PropertySheetSelector)Field(setup, "propertySheetSelectorPrintEnvironment")).PropertySheet.Open();
                Press(Field(setup, "printingEnvironmentControl"), "cancelButton_Click");

                // The preview page, which its own Cancel leaves for the environment page, opens again; the devices page stays closed.
                Assert.False(((PropertySheetSelector)Field(setup, "propertySheetSelectorBuildConfigurationPreview")).PropertySheet.IsClosed);
                Assert.True(((PropertySheetSelector)Field(setup, "propertySheetSelectorDevices")).PropertySheet.IsClosed);
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_CancelOnTheReleaseStationsPage_GoesBackToTheDevicesPage()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // A console device without a release station, ticked on the devices page, whose OK opens the release stations page.
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO ControlledDevice (Name, NetworkAddress) VALUES (@p0, @p1)", "Plain printer", "10.0.0.8");
                BindingListCache.Cache.Populate<ControlledDevice>(true);
                var setup = new ConfigurationSetup();
                ((PropertySheetSelector)Field(setup, "propertySheetSelectorDevices")).PropertySheet.Open();
                Press(Field(setup, "deviceSelectionControl"), "okButton_Click");

                // Its Cancel draws the chosen devices in the diagram again and reopens the devices page.
                Press(Field(setup, "terminalTypeSelectionControl"), "cancelButton_Click");
                Assert.False(((PropertySheetSelector)Field(setup, "propertySheetSelectorDevices")).PropertySheet.IsClosed);
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_AFailedBuildInTheConsole_ShowsItsErrorMessageAndLog()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // The default environment on a device without a release station: its copy under the same name fails.
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO ControlledDevice (Name, NetworkAddress) VALUES (@p0, @p1)", "Lone printer", "10.0.0.7");
                ControlledDevice lone = BindingListCache.Cache.Populate<ControlledDevice>(true).Single(d => d.Name == "Lone printer");
                var configuration = new ConfigurationAssistantDataObject { PrintingEnvironmentType = PrintingEnvironment.IntegratedMultiFunctionPeripheral };
                configuration.SelectedDevices = new List<DeviceObject> { new DeviceObject { Device = Device.Of(lone) } };

                // Its error message and the log with the error are shown.
                Assert.Contains("PSComServerException", string.Join("|", Build(configuration)));
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_AddOnTheDevicesPage_StoresTheDeviceAndListsIt()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // The devices page's Add (the assistant opened from the devices view): its insert form filled in and OK.
                new DataObjectView(typeof(ControlledDevice));
                var setup = new ConfigurationSetup();
                ((PropertySheetSelector)Field(setup, "propertySheetSelectorDevices")).PropertySheet.Open();
                var page = (DeviceSelectionControl)Field(setup, "deviceSelectionControl");
                using (var fill = new System.Windows.Forms.Timer { Interval = 20 })
                {
                    fill.Tick += (sender, e) =>
                    {
                        foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<InsertPropertyGrid>().Where(f => f.Visible).ToList())
                        {
                            var device = (ControlledDevice)form.CreateDataObject;
                            device.Name = "Added printer";
                            device.NetworkAddress = "10.0.0.6";
                            form.DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                    };
                    fill.Start();
                    typeof(DeviceSelectionControl).GetMethod("addDeviceButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });
                }

                Assert.Equal(1, System.Convert.ToInt32(AdminGlobal.DBClient.ExecuteScalar("SELECT count(*) FROM ControlledDevice WHERE Name = @p0 AND NetworkAddress = @p1", "Added printer", "10.0.0.6")));
                Assert.Contains(page.DataObject.Devices, d => d.Device.Name == "Added printer");
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_APrintGroupPickedFromTheList_TakesAQueue()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // A print group the console holds, picked from the print group page's list, then Add Queue.
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrintGroup (Name, Description, PurgeTime, JobCostMethodId, LastChange) VALUES (@p0, @p1, 0, 1, @p2)", "Picked group", "", new byte[8]);
                BindingListCache.Cache.Populate<PrintGroup>(true);
                var page = new PrintGoupSelectionControl { DataObject = new ConfigurationAssistantDataObject() };
                var list = (System.Windows.Forms.ComboBox)Field(page, "printGroupName");
                list.SelectedItem = ((IEnumerable<PrintGroup>)list.DataSource).Single(g => g.Name == "Picked group");
                typeof(PrintGoupSelectionControl).GetMethod("addQueueButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });

                Assert.Equal("Picked group", page.DataObject.PrintGroup.Name);
                Assert.Single(page.SelectedQueues);
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_AQueueAddedOnThePrintGroupPage_IsKeptWhenAnotherGroupIsPicked()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // Two print groups the console holds: the first picked from the list, Add Queue, then the second picked.
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrintGroup (Name, Description, PurgeTime, JobCostMethodId, LastChange) VALUES (@p0, @p1, 0, 1, @p2)", "First picked group", "", new byte[8]);
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrintGroup (Name, Description, PurgeTime, JobCostMethodId, LastChange) VALUES (@p0, @p1, 0, 1, @p2)", "Second picked group", "", new byte[8]);
                BindingListCache.Cache.Populate<PrintGroup>(true);
                var page = new PrintGoupSelectionControl { DataObject = new ConfigurationAssistantDataObject() };
                var list = (System.Windows.Forms.ComboBox)Field(page, "printGroupName");
                list.SelectedItem = ((IEnumerable<PrintGroup>)list.DataSource).Single(g => g.Name == "First picked group");
                typeof(PrintGoupSelectionControl).GetMethod("addQueueButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });
                list.SelectedItem = ((IEnumerable<PrintGroup>)list.DataSource).Single(g => g.Name == "Second picked group");

                // The queue stays on the page and in the assistant's answers.
                Assert.Equal("Second picked group", page.DataObject.PrintGroup.Name);
                Assert.Single(page.SelectedQueues);
                Assert.Single(page.DataObject.SelectedQueues);
            }
            finally
            {
                AdminGlobal.adminSnapIn = null;
            }
        }

        [Fact]
        public void MigrationAssistant_AQueueNamedOnThePrintGroupPageWithItsDriver_IsBuiltInThePrintGroup()
        {
            LogOnWithWindowlessSnapIn();
            try
            {
                // A print group and a driver the console holds; the print group page picks the group, Add Queue, and the
                // cells of its row, in the order the grid shows them, are clicked and typed in: name, driver, server.
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO PrintGroup (Name, Description, PurgeTime, JobCostMethodId, LastChange) VALUES (@p0, @p1, 0, 1, @p2)", "Queue group", "", new byte[8]);
                AdminGlobal.DBClient.ExecuteNonQuery("INSERT INTO Drivers (Name, DriverPath) VALUES (@p0, @p1)", "Walk driver", @"\\print01\walk.dll");
                BindingListCache.Cache.Populate<PrintGroup>(true);
                BindingListCache.Cache.Populate<ContextViews.PrinterDrivers.PrinterDriver>(true);
                var configuration = new ConfigurationAssistantDataObject { PrintingEnvironmentType = PrintingEnvironment.IntegratedMultiFunctionPeripheral, SelectedDevices = new List<DeviceObject>() };
                var page = new PrintGoupSelectionControl { DataObject = configuration };
                using (var form = new System.Windows.Forms.Form())
                {
                    form.Controls.Add(page);
                    form.Show();
                    var list = (System.Windows.Forms.ComboBox)Field(page, "printGroupName");
                    list.SelectedItem = ((IEnumerable<PrintGroup>)list.DataSource).Single(g => g.Name == "Queue group");
                    typeof(PrintGoupSelectionControl).GetMethod("addQueueButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });
                    var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Field(page, "gridView1");
                    var cells = ((System.Windows.Forms.Control)Field(page, "gridControl1")).Controls.OfType<System.Windows.Forms.DataGridView>().Single();
                    string[] typed = { "Queue X", "Walk driver", AdminGlobal.ServerName };
                    for (int cell = 0; cell < typed.Length; cell++)
                    {
                        System.Drawing.Rectangle bounds = cells.GetCellDisplayRectangle(cell, 0, false);
                        typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cells,
                            new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, bounds.X + 5, bounds.Y + 5, 0) });
                        grid.ShowEditor();
                        grid.ActiveEditor.Text = typed[cell];
                        Assert.True(grid.PostEditor());
                        grid.HideEditor();
                    }
                    form.Controls.Remove(page);
                }

                // The preview's OK builds the queue in the print group, with its driver.
                Build(configuration);
                ContextViews.Queues.Queue queue = BindingListCache.Cache.Populate<ContextViews.Queues.Queue>(true).Single(q => q.Name == "Queue X");
                Assert.Equal("Queue group", AdminGlobal.DBClient.ExecuteScalar("SELECT g.Name FROM Queue q JOIN PrintGroup g ON g.PrintGroupID = q.print_group_id WHERE q.id = @p0", queue.Id));
                Assert.Equal("Walk driver", queue.Driver.Name);
            }
            finally
            {
                using (var print = new Uniprint.BaseComClient.PSComPClient("tests"))
                    print.DeletePrinter("Queue X");
                AdminGlobal.DBClient.ExecuteNonQuery("DELETE FROM Queue WHERE name = 'Queue X'");
                AdminGlobal.adminSnapIn = null;
            }
        }

        /// <summary>Elements without an image are drawn: a queue still to be created in the assistant's diagram, also selected, and a faded queues' group.</summary>
        [Fact]
        public void DiagramElementsWithoutAnImage_AreDrawn()
        {
            using (var diagram = new ContextViews.OutputManagementOverview.OutputManagementDiagram { Size = new System.Drawing.Size(800, 400) })
            using (var bitmap = new System.Drawing.Bitmap(800, 400))
            {
                diagram.AddPrintQueue("Queue Y", 1, @"\\print01\Queue Y");
                diagram.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 800, 400));
                diagram.Elements.Last().IsSelected = true;
                diagram.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 800, 400));
                // the queues' group, which has no image either, drawn faded (its configuration required)
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                    new ContextViews.OutputManagementOverview.QueueVirtualGroupDiagramElement { ConfigurationRequired = true }.Draw(graphics, new System.Drawing.Rectangle(0, 0, 800, 400));
            }
        }

        /// <summary>Elements made without a display object are drawn and give a tool tip: a diagram section, and a release station/device pair.</summary>
        [Fact]
        public void DiagramElementsWithoutADisplayObject_AreDrawnAndGiveATooltip()
        {
            using (var bitmap = new System.Drawing.Bitmap(800, 400))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                new ContextViews.OutputManagementOverview.SecureReleaseSectionDiagramElement().Draw(graphics, new System.Drawing.Rectangle(0, 0, 800, 400));
                Assert.Equal(string.Empty, new ContextViews.OutputManagementOverview.TerminalDeviceDiagramElement().ToolTip());
            }
        }

        /// <summary>A label of three words is drawn a line under another, within the element.</summary>
        [Fact]
        public void DiagramElementLabelOfThreeWords_IsDrawnWithinTheElement()
        {
            var size = ContextViews.OutputManagementOverview.DiagramElement.CalculateSize(ContextViews.OutputManagementOverview.DiagramElementSize.Normal);
            using (var bitmap = new System.Drawing.Bitmap(size.Width, size.Height * 2))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.Clear(System.Drawing.Color.White);
                ContextViews.OutputManagementOverview.DiagramElement.OnDrawForeground(graphics, ContextViews.OutputManagementOverview.DiagramElementSize.Normal,
                    null, "Main print room", System.Drawing.Color.Black, true);
                for (int y = size.Height; y < bitmap.Height; y++)
                    for (int x = 0; x < bitmap.Width; x++)
                        Assert.Equal(System.Drawing.Color.White.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
            }
        }

        /// <summary>A canvas larger than the size it is fitted into is shrunk into the middle of it.</summary>
        [Fact]
        public void CanvasFittedIntoASmallerSize_LiesInTheMiddleOfIt()
        {
            Assert.Equal(new System.Drawing.Rectangle(0, 50, 200, 100),
                Controls.Diagram.Canvas.AdjustToFitInside(new System.Drawing.Rectangle(0, 0, 800, 400), new System.Drawing.Rectangle(0, 0, 200, 200)));
        }

        private static void Press(object page, string button)
        {
            typeof(AssistantPopupControl).GetMethod(button, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { null, System.EventArgs.Empty });
        }

        // Runs what the preview page's OK runs, from a window whose UI thread waits in the wait dialog's loop meanwhile,
        // as the console's does, answering OK to the messages and log it shows; returns their titles and texts.
        private static List<string> Build(ConfigurationAssistantDataObject configuration)
        {
            System.Threading.SynchronizationContext before = AdminGlobal.SynchronizationContext;
            var answered = new List<string>();
            var seen = new HashSet<System.Windows.Forms.Form>(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>());
            System.Threading.TimerCallback answer = state =>
            {
                foreach (System.Windows.Forms.Form dialog in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                    if (dialog.Modal && dialog.Visible && dialog.IsHandleCreated && !(dialog is Microsoft.ManagementConsole.Advanced.WaitDialog) && seen.Add(dialog))
                        // its texts are read on its own thread, where they are made
                        dialog.BeginInvoke((System.Action)(() =>
                        {
                            lock (answered) answered.Add(dialog.Text + ": " + Texts(dialog));
                            dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
                        }));
            };
            var console = new System.Windows.Forms.Form();
            console.Shown += (sender, e) => console.BeginInvoke((System.Action)(() =>
            {
                AdminGlobal.SynchronizationContext = System.Threading.SynchronizationContext.Current;
                try
                {
                    using (new System.Threading.Timer(answer, null, 100, 100))
                        MigrationAssistant.BuildConfiguration(configuration, null);
                }
                finally
                {
                    AdminGlobal.SynchronizationContext = before;
                    console.Close();
                }
            }));
            System.Windows.Forms.Application.Run(console);
            return answered;
        }

        private static string Texts(System.Windows.Forms.Control control)
        {
            return string.Join(" ", control.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.Text + " " + Texts(c)));
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
