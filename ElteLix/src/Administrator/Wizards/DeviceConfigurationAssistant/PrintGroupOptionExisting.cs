/*
 * Shows a combo box of existing print groups and binds the chosen one to printGroupName on the
 * shared DataObjectDCA. DataBinding first loads the list from the program context and then adds
 * the bindings, so the combo already holds its items when the bound value is applied. Picking an
 * item writes the group name straight into the data object.
 */
namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ElteLix.Administrator.ConfigurationAssistant;
    using ElteLix.Administrator.ContextViews.PrintGroups;
    using ElteLix.Administrator.Controls.Wizard;
    using ElteLix.Administrator.Properties;
    using ElteLix.Administrator.Utilities;

    /// <summary>
    /// The print group option page for using an existing print group
    /// </summary>
    public partial class PrintGroupOptionExisting : WizardPage
    {
        private IContainer components;
        private Label printGroupName;
        private ComboBox comboBoxPrintGroup;

        /// <summary>
        /// The index the page has in the wizard's page list.
        /// </summary>
        internal int startingActivePageIndex;

        public PrintGroupOptionExisting()
        {
            this.InitializeComponent();

            this.Title = Resources.PrintGroupExistingTitle;

            this.HelpFile = "default.htm#Section_3_3_3";

            // set up events
            this.comboBoxPrintGroup.SelectedValueChanged += new EventHandler(this.combobox_SelectedValueChanged);
        }

        public override void DataBinding(WizardDataObject wizardDataObject)
        {
            // selection of a print group
            Program program = Program.GetInstance();
            ConfigurationAssistantWiz wizard = this.ParentWizard as ConfigurationAssistantWiz;
            DataObjectDCA dataObjectDCA = (DataObjectDCA)wizardDataObject;

            // load print groups that are valid
            this.comboBoxPrintGroup.DataSource = (from pq in PrintGroupCollection.GetAllPrintGroups(program.Context)
                                                  where pq.EditedType
                                                  let pg = pq
                                                  orderby pg.Description ascending
                                                  select new { Value = pg.Name, Name = pg.Name }).ToList();
            // ValueMember must name the anonymous type's Value property so that the SelectedValue
            // binding below reads and writes the group name.
            this.comboBoxPrintGroup.ValueMember = "Value";
            this.comboBoxPrintGroup.DisplayMember = "Name";

            // data binding
            this.printGroupName.DataBindings.Add(new Binding("Text", dataObjectDCA, "printGroupName"));
            // OnPropertyChanged updates printGroupName on every selection rather than when focus
            // leaves; the label binding above only displays the same value.
            this.comboBoxPrintGroup.DataBindings.Add(new Binding("SelectedValue", dataObjectDCA, "printGroupName", true, DataSourceUpdateMode.OnPropertyChanged) { DataSourceNullValue = null });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
