using System;
using System.ComponentModel;
using System.Globalization;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using Xunit;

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

        private static void LogOn()
        {
            ConsoleTestFixture.Start();
            Assert.Equal(Services.LogonResult.OK, AdminGlobal.LogonServices.Logon("admin", "admin", true, false));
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
    }
}
