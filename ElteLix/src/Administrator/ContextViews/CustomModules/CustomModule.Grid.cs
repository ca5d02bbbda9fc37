using System.ComponentModel;
using System.Data;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    /// <summary>Where a module's file is looked for: the workstation's program folder or the spool queue's folder.</summary>
    public enum PropertyFilePath
    {
        WorkstationProgramPath,
        SpoolqDendPath
    }

    internal static class CustomModuleContext
    {
        /// <summary>The install order a module gets when none is given (InstallOrder's default value).</summary>
        public const int InstallOrderDefault = 2000;
    }

    /// <summary>When a module is loaded: with every package, or on demand, when a package names it.</summary>
    [System.Flags]
    public enum CustomModuleLoading
    {
        Always = 0x01,
        OnDemand = 0x02
    }

    /// <summary>How custom modules set up their properties in the property grid.</summary>
    public partial class CustomModule
    {
        /// <summary>On demand unless the module's flags include it in all packages.</summary>
        [Browsable(false)]
        public CustomModuleLoading Loading
        {
            get { return (ModuleFlags & CustomModuleFlags.IncludeInAllPackages) != 0 ? CustomModuleLoading.Always : CustomModuleLoading.OnDemand; }
        }

        /// <summary>
        /// The resource type the server files custom modules under (the listing procedure's resource type); inside
        /// custom modules the name stands for this, not for the inherited resource type name.
        /// </summary>
        public new enum ResourceType
        {
            CustomModule = 1
        }

        /// <summary>The folder the module's file names are relative to.</summary>
        [Browsable(false)]
        public PropertyFilePath PropertyFilePath { get; set; }

        /// <summary>How many resource levels lie above the module (0: directly under the root).</summary>
        [Browsable(false)]
        public int ResourceDepth { get; set; }

        /// <summary>The resource object the module is filed under (its row's ccontextobjectresource_id until one is set).</summary>
        [Browsable(false)]
        public int? ResourceObjectId
        {
            get { return resourceObjectId ?? (DataRow != null && DataRow.Table.Columns.Contains("ccontextobjectresource_id") ? DataRow["ccontextobjectresource_id"] as int? : null); }
            set { resourceObjectId = value; }
        }

        private int? resourceObjectId;

        /// <summary>The context (parent resource) the module is listed in; none: all contexts.</summary>
        [Browsable(false)]
        public int? ContextObjectId { get; set; }

        public void PropertyGridSetReadOnly(string propertyName, bool readOnly)
        {
            this.GetPropertyBehaviour(propertyName).ReadOnly = readOnly;
        }

        public void PropertyGridSetIntRange(string propertyName, Int32Range range)
        {
            this.GetPropertyBehaviour(propertyName).Range = range;
        }
    }

    /// <summary>The custom modules attached to a spool queue (spoolq_id set), as the listing procedure reads them.</summary>
    internal static class Spoolq
    {
        public static DataTable Populate(PSComDBClient dbClient)
        {
            var rt = new int?[1] { (int)CustomModule.ResourceType.CustomModule };
            return PopulateStoredProc.Populate(dbClient, null, FilterTypes.List, 696764899, 0, 0,
                (int)CustomModule.ResourceType.CustomModule, 0, 0, null, rt, -1, "t.spoolq_id > 0");
        }
    }
}
