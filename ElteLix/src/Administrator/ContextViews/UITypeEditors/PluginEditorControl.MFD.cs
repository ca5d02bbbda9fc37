using System;
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>The editor as a device's MFD plug-ins (a comma-separated list of names) use it.</summary>
    public partial class PluginEditorControl
    {
        /// <summary>Shows the device's plug-ins, one row each, with the scripts they can be bound to.</summary>
        public void LoadPlugins(string csv)
        {
            DataTable eventList = new DataTable();
            eventList.Columns.Add("Event");
            eventList.Columns.Add("PluginName");
            eventList.Columns.Add("Icon", typeof(object));
            eventList.Columns.Add("ScriptAttribute", typeof(object));
            foreach (string name in (csv ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()))
                eventList.Rows.Add(name, name, null, null);
            Initialize(eventList);
            Initialize();
        }

        /// <summary>The plug-ins shown, comma-separated.</summary>
        public string PluginsCSV
        {
            get
            {
                return pluginEventsDataTable == null ? string.Empty
                    : string.Join(",", pluginEventsDataTable.Rows.Cast<DataRow>().Select(row => row["PluginName"] as string).Where(name => !string.IsNullOrEmpty(name)));
            }
        }

        /// <summary>The value of a device without a plug-in (as ControlledDevice.SetupPlugin reads it).</summary>
        public string DefaultPlugin
        {
            get { return "<None>"; }
        }

        /// <summary>Saves the events grid, as SavePluginConfiguration.</summary>
        public void SaveCurrentMFDConfiguration()
        {
            SavePluginConfiguration();
        }
    }
}
