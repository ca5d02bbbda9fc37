using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using Com = ElteLix.Com;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;

using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
  partial class DiscountRateDataView : DataObjectView
  {
    ContextViewMenuItem _insertRateBreakAction;
    ContextViewMenuItem _deleteRateBreakAction;
    DiscountRateBreakDataGrid dataGrid;
    ContextViewMenuItem actionsMenuItem;
    ContextViewMenuItem createInsertAction;
    ContextViewMenuItem deleteAction;

    public DiscountRateDataView()
      : base(typeof(DiscountRate))
    {
      InitializeComponent();
      propertyGrid1.SelectedGridItemChanged += propertyGrid1_SelectedGridItemChanged;
    }

    /// <summary>The discount rate the view shows: the first selected.</summary>
    DataObject Object
    {
      get { return SelectedDataObject; }
    }

    public ContextViewMenuItem InsertRateBreakAction
    {
      get { return _insertRateBreakAction; }
      private set { _insertRateBreakAction = value; }
    }

    public ContextViewMenuItem DeleteRateBreakAction
    {
      get { return _deleteRateBreakAction; }
      private set { _deleteRateBreakAction = value; }
    }

    public override void AddActions()
    {
      base.AddActions();

      InsertRateBreakAction = new ContextViewMenuItem(SR.DiscountRateBreakInsertDisplayName,
                      new EventHandler(InsertRateBreakRecord));

      DeleteRateBreakAction = new ContextViewMenuItem(SR.DiscountRateBreakDeleteDisplayName,
                      new EventHandler(DeleteRateBreakRecord));

      // The base constructor runs this before InitializeComponent, so the rate-break menu is made here and joined to the view's actions.
      actionsMenuItem = actionsMenuItem ?? new ContextViewMenuItem(SR.DiscountRateBreakListGroupBox);
      actionsMenuItem.DropDownItems.AddRange(new ContextViewMenuItem[] { InsertRateBreakAction, DeleteRateBreakAction});
      this.ContextActions.Add(actionsMenuItem);
    }

    public override void UpdateActions()
    {      
      EnableUpdateActions(Object != null);
      ResetUpdateActions();

      // Our intent here is to make sure the default behaviour of deleting an entire
      // DiscountRate isn't allowed while deleting a DiscountRateBreak is.
      if (DataView != null)
      { 
        actionsMenuItem.DropDownItems.Remove(DeleteAction);
        actionsMenuItem.DropDownItems.Add(DeleteRateBreakAction);
      }
      
      if (dataGrid != null && dataGrid.SelectedItems.Count > 0)
      {
        DiscountRateBreak selectedDiscountRateBreak = (DiscountRateBreak)dataGrid.SelectedItems[0];
        InsertRateBreakAction.Enabled = true;
        DeleteRateBreakAction.Enabled = true;
      }
      else
      {
        if (PhysicalResourceRateView.UpdateActions(this, Object))
        {
          if (createInsertAction != null && Configuration.AutomationInterface)
            createInsertAction.Enabled = false;

          if (deleteAction != null)
            deleteAction.Enabled = (Object != null && GetIsDeleteEnabled());
        }
      }
    }

    public virtual void InsertRateBreakRecord(object item, EventArgs args)
    {
      if (Object != null)
      {
      }
    }

    void propertyGrid1_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
    {
      if (e.NewSelection.Label == SR.DiscountRateBreakFirstUnit)
      {
        // We have to label the cells in my custom dataGrid amd choose when to kick off
        // the editor to get updated values that I populate after I delete the "hole"
        // in the collection (if it exists).
        dataGrid.SelectedRow = 0;
        dataGrid.SelectedColumn = 0;
      }

      if (e.NewSelection.Label == SR.DiscountRateBreakLastUnit)
      {
        dataGrid.SelectedRow = 0;
        dataGrid.SelectedColumn = 1;
      }

      if (e.NewSelection.Label == SR.DiscountRateBreakCostPerUnit)
      {
        dataGrid.SelectedRow = 0;
        dataGrid.SelectedColumn = 2;
      }
    }

    public virtual void DeleteRateBreakRecord(object item, EventArgs args)
    {
      if (Object != null)
      {
        Debug.Assert(Object is DiscountRate);
        DiscountRate discountRate = (DiscountRate)Object;

        // Check for no physical resource, this is disallowed.
        if (propertyGrid1.SelectedGridItem != null &&
            propertyGrid1.SelectedGridItem.GridItemType == GridItemType.Category &&
            propertyGrid1.SelectedGridItem.Label.StartsWith(SR.PhysicalResourceRateCategoryRoot))
        {
          return;
        }

        using (MultiSelectGridDialog dialog = new MultiSelectGridDialog())
        {
          dialog.Text = SR.DiscountRateBreakDeleteDisplayName;
          dialog.uxListGroupBox.Text = SR.DiscountRateBreakListGroupBox;
          dialog.DataMember = SR.DataMember;
          this.dataGrid.SetRowBackColor(discountRate.Rates.Count - 1, System.Drawing.Color.LightGray);
          dialog.DataSource = discountRate.Rates;
          dialog.AcceptButtonEnabled = false;
          dialog.CheckBoxColumnState = CheckBoxProperty.Checked;
          if (dialog.ShowDialog(this).Equals(DialogResult.OK))
          {
            foreach (DiscountRateBreak data in (TypedObjectCollection<DiscountRateBreak>)dialog.DataSource)
            {
              if (data.Checked)
              {
                using (PSComPrincipal principal = GetPSComPrincipal())
                using (PSComCostDiscountClient cdClient = new PSComCostDiscountClient(principal))
                using (PSComCostDiscount comCostDiscount = cdClient.Fetch())
                using (PSComTableQuery query = comCostDiscount.CreateQuery())
                {
                  query.Filter = Com.CostDiscount.CostDiscountID + "=" + PS.FormatPSComValue(discountRate.Id) + " AND " +
                                 Com.CostDiscount.UnitRangeStart + "=" + PS.FormatPSComValue(data.UnitRangeStart);

                  if (query.Count > 0)
                  {
                    ((PSComCostDiscountRecord)query.Records[0]).DeleteRecords();
                  }
                }

              }
            }


            // Store the remaining rates into the property and show them (Rates has no editor that selects the last one).
            TypeDescriptor.GetProperties(discountRate)["Rates"].SetValue(discountRate, discountRate.Rates);
            propertyGrid1.Refresh();

            // Do not reorder, sort, or join because it wipes out the "empty" record at the end.
          }
        }

      }
    }

    void InitializeComponent()
    {
      this.dataGrid = new DiscountRateBreakDataGrid();
      this.dataGrid.Dock = DockStyle.Bottom;
      this.Controls.Add(this.dataGrid);
      this.actionsMenuItem = this.actionsMenuItem ?? new ContextViewMenuItem(SR.DiscountRateBreakListGroupBox);
      this.createInsertAction = this.InsertAction;
      this.deleteAction = this.DeleteAction;
    }
  }
}
