/*
 * The members the print-job views call that DataObjectView does not hold: the job search panel
 * above the list, the list and its selection, the identity filter, the refresh button and actions,
 * the search text kept in the registry and the selected jobs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    partial class PrintJobDataView
    {
        /// <summary>The jobs the grid lists, with the selected ones.</summary>
        protected class JobList : IEnumerable
        {
            readonly PrintJobDataView view;

            public JobList(PrintJobDataView view)
            {
                this.view = view;
            }

            IList Items
            {
                get { return (IList)view.Grid.List ?? new ArrayList(); }
            }

            public int Count
            {
                get { return Items.Count; }
            }

            public IEnumerable<DataObject> SelectedItems
            {
                get { return view.SelectedObjects; }
            }

            public string[] PrimaryKey { get; set; }

            public void Clear()
            {
                Items.Clear();
            }

            public IEnumerator GetEnumerator()
            {
                return Items.GetEnumerator();
            }
        }

        /// <summary>Lists of values that the listed rows must match, by column; null where none is set.</summary>
        protected class DataFilter
        {
            readonly Dictionary<string, IEnumerable<int>> integerValues = new Dictionary<string, IEnumerable<int>>();

            public DataFilter()
            {
                IntegerValues = new Values(integerValues);
            }

            public Values IntegerValues { get; private set; }

            public class Values
            {
                readonly Dictionary<string, IEnumerable<int>> values;

                public Values(Dictionary<string, IEnumerable<int>> values)
                {
                    this.values = values;
                }

                public IEnumerable<int> this[string column]
                {
                    get { IEnumerable<int> value; return values.TryGetValue(column, out value) ? value : null; }
                    set { values[column] = value; }
                }
            }
        }

        /// <summary>A registry key under the console's key, whose values are strings.</summary>
        protected class RegistryManager
        {
            readonly string path;
            Microsoft.Win32.RegistryKey key;

            public RegistryManager(string path)
            {
                this.path = path;
            }

            public void Open()
            {
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\ElteLix\Administrator\" + path);
            }

            public string ReadSetting(string name)
            {
                return key == null ? string.Empty : Convert.ToString(key.GetValue(name, string.Empty));
            }

            public void WriteSetting(string name, string value)
            {
                if (key != null)
                    key.SetValue(name, value ?? string.Empty);
            }

            public void Close()
            {
                if (key != null)
                    key.Close();
                key = null;
            }
        }

        /// <summary>This machine: its name, the console's session and its settings.</summary>
        protected static class Registry
        {
            public static readonly Machine CurrentMachine = new Machine();

            public static string LocalMachineName
            {
                get { return Environment.MachineName; }
            }

            public class Machine
            {
                public int TerminalServicesSession
                {
                    get { return System.Diagnostics.Process.GetCurrentProcess().SessionId; }
                }

                /// <summary>A switch of the console's settings (false when it is not set).</summary>
                public object ReadSetting(string name)
                {
                    RegistryManager settings = new RegistryManager("Settings");
                    settings.Open();
                    string value = settings.ReadSetting(name);
                    settings.Close();
                    bool on;
                    return bool.TryParse(value, out on) && on;
                }
            }
        }

        protected static class AdminUtils
        {
            public static RegistryManager CreateRegistryManager(string path)
            {
                return new RegistryManager(path);
            }

            public static string GetNetworkUserName()
            {
                return Environment.UserDomainName + "\\" + Environment.UserName;
            }
        }

        PrintJobInputPanel contextControlPanel;
        Button pageRefreshButton;
        int currentPage = 1;
        protected readonly DataFilter dataFilter = new DataFilter();
        protected readonly List<ListSortDescription> dataSortDescriptionColle = new List<ListSortDescription>();

        protected bool RefreshEnabled { get; set; }

        protected bool ShowPagingToolbar { get; set; }

        protected int RecordsPerPage { get; set; } = 100;

        /// <summary>The search the user entered, as the input panel writes it.</summary>
        protected string FilterExpression { get; set; } = string.Empty;

        /// <summary>The job search panel, docked above the list.</summary>
        protected Control ContextControlPanel
        {
            get
            {
                if (contextControlPanel == null)
                {
                    contextControlPanel = new PrintJobInputPanel { Dock = DockStyle.Top };
                    Controls.Add(contextControlPanel);
                }
                return contextControlPanel;
            }
        }

        protected JobList DataList
        {
            get { return new JobList(this); }
        }

        protected JobList DataObjectCollection
        {
            get { return DataList; }
        }

        protected object DataSource
        {
            get { return Grid.DataSource; }
        }

        protected Type DataSourceType
        {
            get { return TypeOfDataObject; }
        }

        /// <summary>The refresh button of the list: it reads the jobs again.</summary>
        protected Button pageRefreshButton1
        {
            get
            {
                if (pageRefreshButton == null)
                {
                    pageRefreshButton = new Button { Text = "Refresh", Dock = DockStyle.Bottom, Visible = ShowPagingToolbar };
                    pageRefreshButton.Click += pageRefreshButton1_Click;
                    Controls.Add(pageRefreshButton);
                }
                return pageRefreshButton;
            }
        }

        protected void pageRefreshButton1_Click(object sender, EventArgs e)
        {
            RefreshRecord_Populate(null);
            UpdateRecordCount();
            RefreshDataList();
        }

        ContextViewMenuItem moveUpAction, moveDownAction, clearSelectionAction, refreshAction;

        /// <summary>Moving jobs up or down the list is not offered here: the items stay out of the pane.</summary>
        protected ContextViewMenuItem MoveUpAction
        {
            get { return moveUpAction ?? (moveUpAction = new ContextViewMenuItem("MoveUp")); }
        }

        protected ContextViewMenuItem MoveDownAction
        {
            get { return moveDownAction ?? (moveDownAction = new ContextViewMenuItem("MoveDown")); }
        }

        protected ContextViewMenuItem ClearSelectionAction
        {
            get { return clearSelectionAction ?? (clearSelectionAction = AddMenuItem("ClearSelection", (sender, e) => Grid.ClearSelection())); }
        }

        protected ContextViewMenuItem RefreshAction
        {
            get { return refreshAction ?? (refreshAction = AddMenuItem("Refresh", pageRefreshButton1_Click)); }
        }

        protected IEnumerable<PrintJob> SelectedPrintJobs
        {
            get { return SelectedObjects.OfType<PrintJob>(); }
        }

        protected void RefreshDataList()
        {
            Grid.GridView.RefreshData();
        }

        protected void UpdateStatus()
        {
            UpdateRecordCount();
        }

        /// <summary>Shows the current page: its first row at the top of the list.</summary>
        protected void UpdateCurrentPage()
        {
            Grid.GridView.TopRowIndex = Math.Max(0, (currentPage - 1) * RecordsPerPage);
        }

        /// <summary>Adds an action to the action pane.</summary>
        protected ContextViewMenuItem AddMenuItem(string text, EventHandler handler)
        {
            ContextViewMenuItem item = new ContextViewMenuItem(text, handler);
            AddTaskPadAction(item);
            return item;
        }
    }
}
