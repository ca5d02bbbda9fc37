using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    /// <summary>A collection whose items are all of one type.</summary>
    public class TypedObjectCollection<T> : CollectionBase
    {
    }

    /// <summary>Whether the dialog's rows start checked.</summary>
    public enum CheckBoxProperty
    {
        Unchecked,
        Checked
    }

    /// <summary>The rows of a list, each with a check box; OK is enabled once one is checked.</summary>
    internal class MultiSelectGridDialog : Form
    {
        public GroupBox uxListGroupBox = new GroupBox { Dock = DockStyle.Fill };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        private readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };

        public MultiSelectGridDialog()
        {
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { this.okButton, this.cancelButton });
            this.uxListGroupBox.Controls.Add(this.grid);
            this.Controls.AddRange(new Control[] { this.uxListGroupBox, buttons });
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.Size = new Size(420, 320);
            this.grid.CurrentCellDirtyStateChanged += (s, e) => this.grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            this.grid.CellValueChanged += (s, e) => this.AcceptButtonEnabled = this.Items.Cast<object>().Any(IsChecked);
        }

        public string DataMember { get; set; }

        public object DataSource
        {
            get { return this.grid.DataSource; }
            set { this.grid.DataSource = value; }
        }

        public bool AcceptButtonEnabled
        {
            get { return this.okButton.Enabled; }
            set { this.okButton.Enabled = value; }
        }

        /// <summary>Sets the check box of every row.</summary>
        public CheckBoxProperty CheckBoxColumnState
        {
            set
            {
                foreach (DiscountRateBreak item in this.Items.OfType<DiscountRateBreak>())
                    item.Checked = value == CheckBoxProperty.Checked;
            }
        }

        private IEnumerable Items
        {
            get { return this.grid.DataSource as IEnumerable ?? new object[0]; }
        }

        private static bool IsChecked(object item)
        {
            DiscountRateBreak rateBreak = item as DiscountRateBreak;
            return rateBreak != null && rateBreak.Checked;
        }
    }

    public partial class DiscountRateBreak
    {
        /// <summary>Whether the break is checked in a selection dialog.</summary>
        public bool Checked { get; set; }

        /// <summary>The first unit of the break's range.</summary>
        [System.ComponentModel.Browsable(false)]
        public int? UnitRangeStart
        {
            get { return this.RateBreak; }
        }
    }

    partial class DiscountRateDataView
    {
        /// <summary>The rate-break grid, when the view shows one.</summary>
        private DiscountRateBreakDataGrid DataView
        {
            get { return this.dataGrid; }
        }

        /// <summary>The administrator the cost-discount client works for.</summary>
        private static PSComPrincipal GetPSComPrincipal()
        {
            return new PSComPrincipal(Environment.UserName);
        }

        /// <summary>The rate's own actions follow whether a rate is selected.</summary>
        private void EnableUpdateActions(bool enabled)
        {
            if (this.deleteAction != null)
                this.deleteAction.Enabled = enabled;
        }

        /// <summary>The rate-break actions wait for a selected break.</summary>
        private void ResetUpdateActions()
        {
            this.InsertRateBreakAction.Enabled = this.Object != null;
            this.DeleteRateBreakAction.Enabled = false;
        }

        /// <summary>The rate's physical-resource categories: the rate's own actions apply when a rate is shown.</summary>
        private static class PhysicalResourceRateView
        {
            public static bool UpdateActions(DiscountRateDataView view, DataObject shown)
            {
                return shown is DiscountRate;
            }
        }

        /// <summary>The console runs without an automation interface, which would create the rates itself.</summary>
        private static class Configuration
        {
            public static bool AutomationInterface
            {
                get { return false; }
            }
        }

        /// <summary>A rate is deleted only when the administrator may delete it and it is not in use by the grid's edit.</summary>
        private bool GetIsDeleteEnabled()
        {
            return this.CanEnableDeleteAction(this.SelectedObjects);
        }
    }
}
