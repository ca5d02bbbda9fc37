using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    /// <summary>Runs a piece of the assistant's work on the thread that owns the control.</summary>
    internal static class Runner
    {
        public static void Run(Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        public static T Run<T>(Control control, Func<T> function)
        {
            return control.InvokeRequired ? (T)control.Invoke(function) : function();
        }
    }

    /// <summary>The assistant's readable texts: a key the console's strings do not hold stands for itself.</summary>
    internal static class Localizer
    {
        public static string GetString(string key)
        {
            return ResourceLookup.Get(Strings.ResourceManager, key);
        }
    }

    /// <summary>The keys of the assistant's texts.</summary>
    internal static class TranslationStringsAssistants
    {
        public const string PrintGroupSelectInformationSentence = "PrintGroupSelectInformationSentence";
        public const string PrintGroupSelectPrintDriverFieldColumn = "PrintGroupSelectPrintDriverFieldColumn";
        public const string PrintGroupSelectPrintGroupLabel = "PrintGroupSelectPrintGroupLabel";
        public const string PrintGroupSelectPrintIsSecureReleaseColumn = "PrintGroupSelectPrintIsSecureReleaseColumn";
        public const string PrintGroupSelectPrintQueueNameFieldColumn = "PrintGroupSelectPrintQueueNameFieldColumn";
        public const string PrintGroupSelectPrintQueuesRequired = "PrintGroupSelectPrintQueuesRequired";
        public const string PropertySheetConfigurationInfoErrorMessage = "PropertySheetConfigurationInfoErrorMessage";
        public const string PropertySheetConfigurationInfoWarningMessage = "PropertySheetConfigurationInfoWarningMessage";
    }

    /// <summary>Objects the assistant made or found, by lower-case name, so that new names stay unique.</summary>
    internal class NameCache : Dictionary<string, object>
    {
        public void Set(string name, object value)
        {
            this[name.ToLower()] = value;
        }

        /// <summary>Forgets every object; the reason says who asked.</summary>
        public void Clear(string reason)
        {
            Clear();
        }
    }

    public partial class MigrationAssistant
    {
        private static readonly NameCache cacheByPrintGroup = new NameCache();
        private static readonly NameCache cacheByQueueName = new NameCache();
        private static readonly NameCache cacheByPrinterDevice = new NameCache();
        private static readonly NameCache cacheControlledDeviceByName = new NameCache();
        private static readonly NameCache cacheReleaseStationByName = new NameCache();
        private static readonly List<object> printGroupsFound = new List<object>();
    }
}
