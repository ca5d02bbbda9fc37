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
    /// <summary>Jobs of views that failed in the console until their last gaps were filled.</summary>
    public class RemainingViewsTests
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

        /// <summary>A cost typed in the pane (the converter's masked text) is taken by the method's float? cost; other text clears it.</summary>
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
            Assert.Null(method.BaseJobCost);
        }
    
        /// <summary>Each device row starts from the null device (the null id, the first print server, the null printer type), so the list reads once a device exists.</summary>
        [Fact]
        public void DeviceList_IsReadOnceADeviceExists()
        {
            LogOn();
            // the snap-in without its window (a controlled device asks it about its licence) and the lists' context
            AdminGlobal.SynchronizationContext = AdminGlobal.SynchronizationContext ?? new System.Threading.SynchronizationContext();
            var snapIn = (AdminSnapIn)FormatterServices.GetUninitializedObject(typeof(AdminSnapIn));
            typeof(AdminSnapIn).GetField("serverList", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(snapIn, new BindingList<ContextViews.Servers.Server> { AdminGlobal.PServer });
            AdminGlobal.adminSnapIn = snapIn;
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
    }
}
