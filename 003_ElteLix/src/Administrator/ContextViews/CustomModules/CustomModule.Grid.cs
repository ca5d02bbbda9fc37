using System.ComponentModel;
using ElteLix.Administrator.ContextViews.Helpers;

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

    /// <summary>How custom modules set up their properties in the property grid.</summary>
    public partial class CustomModule
    {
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

        public void PropertyGridSetReadOnly(string propertyName, bool readOnly)
        {
            this.GetPropertyBehaviour(propertyName).ReadOnly = readOnly;
        }

        public void PropertyGridSetIntRange(string propertyName, Int32Range range)
        {
            this.GetPropertyBehaviour(propertyName).Range = range;
        }
    }
}
