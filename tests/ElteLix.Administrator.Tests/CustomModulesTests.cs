using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.CustomModules;
using Xunit;
using static ElteLix.Administrator.Tests.ConsoleTestFixture;

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// The data objects of the custom module view, created, listed, updated and deleted
    /// through the grid's actions as the views run them.
    /// </summary>
    public class CustomModulesTests
    {
        private static CustomModule ListedModule(string name)
        {
            DataRow row = CustomModule.Populate(AdminGlobal.DBClient).Rows.Cast<DataRow>().SingleOrDefault(r => r["name"] as string == name);
            return row == null ? null : new CustomModule(row);
        }

        [Fact]
        public void CustomModule_IsCreatedThroughItsCreateTypeListedUpdatedAndDeleted()
        {
            var list = LogOn();
            var create = (DataObject)System.Activator.CreateInstance(new CustomModule().CreateDataObjectType);
            ((CustomModule)create).Name = "Clean up";
            Act(list, DatabaseAction.Create, create);
            Assert.NotNull(ListedModule("Clean up"));

            // the created module is the one the list holds: its edit reaches its row
            var module = (CustomModule)create;
            module.Name = "Data usage";
            module.InstallOrder = 100;
            Act(list, DatabaseAction.Update, module);
            Assert.Null(ListedModule("Clean up"));
            Assert.Equal(100, ListedModule("Data usage").InstallOrder);

            list.Add(module);
            Act(list, DatabaseAction.Delete, module);
            Assert.Null(ListedModule("Data usage"));
        }
    }
}
