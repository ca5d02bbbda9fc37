/*
 * The import profiles' view, its designer part: the controls and fields the view uses (the charging-model selector,
 * the custom action toolbar, the test run's dumped-data and result panes, the database client), the hand-over of a
 * pane edit of one of its display properties to its change handler, and the import/export tool's unit as the view
 * names it. Also the selector and toolbar classes, and the printers' view and load privilege the view's parent names.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using ElteLix.Administrator.ContextViews.CostCenters;
    using ElteLix.Uniprint.BaseComClient;

    internal partial class ImportProfileDataView
    {
        private ChargingModelSelector ChargingModels;
        private CustomActionToolbar customActionToolbar1;
        private TextBox DumpedData;
        private TextBox ProfileResult;

        private PSComDBClient dbClient
        {
            get { return AdminGlobal.DBClient; }
        }

        /// <summary>Puts the selector and the toolbar above the two panes of a run, below the property pane.</summary>
        private void InitializeControls()
        {
            this.ChargingModels = new ChargingModelSelector();
            this.customActionToolbar1 = new CustomActionToolbar();
            this.DumpedData = NewPane("DumpedData");
            this.ProfileResult = NewPane("ProfileResult");

            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
            bar.Controls.Add(this.ChargingModels);
            bar.Controls.Add(this.customActionToolbar1);
            TableLayoutPanel panes = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            panes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panes.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            panes.Controls.Add(this.DumpedData, 0, 0);
            panes.Controls.Add(this.ProfileResult, 1, 0);
            Panel runPanel = new Panel { Dock = DockStyle.Bottom, Height = 140 };
            runPanel.Controls.Add(panes);
            runPanel.Controls.Add(bar);
            this.panel1.Controls.Add(runPanel);

            this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(this.HandOnDisplayPropertyChange);
        }

        private static TextBox NewPane(string name)
        {
            return new TextBox { Name = name, Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
        }

        /// <summary>
        /// A pane edit of one of the view's display properties reaches the view's change handler with the edited row's
        /// Tag holding a custom property whose value is that display property.
        /// </summary>
        private void HandOnDisplayPropertyChange(object s, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem == null || e.ChangedItem.PropertyDescriptor == null)
                return;
            string name = e.ChangedItem.PropertyDescriptor.Name;
            DataObjectCustomProperty displayProperty = (base.DisplayProperties ?? new DataObjectCustomProperty[0]).FirstOrDefault(p => p.PropertyName == name);
            e.ChangedItem.Tag = displayProperty == null ? null : new DataObjectCustomProperty(name, displayProperty);
            this.propertyGrid1_PropertyValueChanged(s, e);
        }

        /// <summary>Shows the last lines of the run's panes.</summary>
        private void ScrollToBottom()
        {
            foreach (TextBox pane in new[] { this.DumpedData, this.ProfileResult })
            {
                pane.SelectionStart = pane.TextLength;
                pane.ScrollToCaret();
            }
        }

        /// <summary>
        /// The import/export tool's unit as the view names it (in this namespace Unit is the enum of the profiles' units):
        /// the units a profile of a kind holds, the default unit, and the folder the tool dumps its data in.
        /// </summary>
        private sealed class Unit
        {
            public static readonly ImportExportProfiles.Unit Default = ImportExportProfiles.Unit.Default;

            private readonly ImportExportProfiles.Unit unit;

            private Unit(ImportExportProfiles.Unit unit)
            {
                this.unit = unit;
            }

            public static string DumpDirectory
            {
                get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dump"); }
            }

            /// <summary>An import profile holds the default unit and the four import units; an export profile its one unit.</summary>
            public static IEnumerable<Unit> GetUnits(PSComDBClient dbClient, BaseProfile.BaseProfileType profileType)
            {
                ImportExportProfiles.Unit[] units = profileType == BaseProfile.BaseProfileType.Import
                    ? new[] { ImportExportProfiles.Unit.Default, ImportExportProfiles.Unit.CostCenter, ImportExportProfiles.Unit.CC_Constraints, ImportExportProfiles.Unit.Group_Constraints, ImportExportProfiles.Unit.User_Constraints }
                    : new[] { ImportExportProfiles.Unit.ExportProfile };
                return units.Select(u => new Unit(u));
            }

            public static implicit operator ImportExportProfiles.Unit(Unit unit)
            {
                return unit.unit;
            }
        }
    }

    /// <summary>A list of the charging models to choose from, the first chosen until another is; read again when it opens.</summary>
    public class ChargingModelSelector : ComboBox, IEnumerable
    {
        public ChargingModelSelector()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DisplayMember = "Name";
            this.Width = 200;
            this.DropDown += (sender, e) => this.Reload();
            this.Reload();
        }

        /// <summary>The privilege under which the list is loaded, and the one under which an item is chosen.</summary>
        public ElteLix.Uniprint.Database.LoadPrivilegeID LoadPrivilegeID { get; set; }

        public ElteLix.Uniprint.Database.LoadPrivilegeID SelectPrivilegeID { get; set; }

        public new ChargingModel SelectedItem
        {
            get { return base.SelectedItem as ChargingModel; }
            set { base.SelectedItem = value; }
        }

        private void Reload()
        {
            if (AdminGlobal.DBClient == null)
                return;
            ChargingModel selected = this.SelectedItem;
            this.Items.Clear();
            foreach (ChargingModel model in BindingListCache.Cache.Populate<ChargingModel>(true).OrderBy(m => m.Name))
                this.Items.Add(model);
            this.SelectedItem = this.Items.Cast<ChargingModel>().FirstOrDefault(m => selected != null && m.Id == selected.Id)
                ?? this.Items.Cast<ChargingModel>().FirstOrDefault();
        }

        public IEnumerator GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }
    }

    /// <summary>A toolbar whose buttons click menu items.</summary>
    public class CustomActionToolbar : ToolStrip
    {
        public CustomActionToolbar()
        {
            this.Dock = DockStyle.None;
            this.GripStyle = ToolStripGripStyle.Hidden;
        }

        public void AddItems(MenuItem[] items)
        {
            foreach (MenuItem item in items)
            {
                MenuItem menuItem = item;
                this.Items.Add(new ToolStripButton(menuItem.Text, null, (sender, e) => menuItem.PerformClick()));
            }
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Printers
{
    using ElteLix.Administrator.ContextViews.ImportExportProfiles;

    /// <summary>The printers' form view, whose charging-model selector the views opened from it share (no node here opens it).</summary>
    public class PrintersDataView : Microsoft.ManagementConsole.FormView
    {
        public ChargingModelSelector ChargingModels { get; set; }
    }
}

namespace ElteLix.Uniprint.Database
{
    /// <summary>The privilege a list is loaded under: the context and the privilege's name.</summary>
    public class LoadPrivilegeID
    {
        public LoadPrivilegeID(string context, string privilege)
        {
            this.Context = context;
            this.Privilege = privilege;
        }

        public string Context { get; private set; }

        public string Privilege { get; private set; }
    }
}
