/*
 * The working half of DataObjectFormView: it loads the records of its data view when it is
 * initialized, shown after a refresh request, or refreshed, and toggles the view's filter row.
 */
namespace ElteLix.Administrator.ContextViews
{
  using System;
  using System.Linq;

  using Microsoft.ManagementConsole;

  internal partial class DataObjectFormView
  {
    private const string ShowFilterText = "DataObjectFormView.ShowFilter";
    private const string HideFilterText = "DataObjectFormView.HideFilter";

    private DataObjectViewBase DataView
    {
      get { return this.Control as DataObjectViewBase; }
    }

    private Microsoft.ManagementConsole.Action FilterActionGet()
    {
      return this.filterAction;
    }

    private void FilterActionSet(Microsoft.ManagementConsole.Action value)
    {
      this.filterAction = value;
    }

    private void OnInitializeImpl(AsyncStatus status)
    {
      base.OnInitialize(status);

      this.FilterAction = new Microsoft.ManagementConsole.Action(ShowFilterText, ShowFilterText);
      this.FilterAction.Triggered += this.OnShowFilter;
      this.SetFilterActionText(this.FilterAction);
      this.ActionsPaneItems.Add(this.FilterAction);

      if (this.DataView != null && this.DataView.CanRefreshRecords())
      {
        this.DataView.RefreshRecords(null);
      }
      ContextViewRefresh.Refresh += this.RefreshActionHandler;
    }

    protected override void OnShutdown(SyncStatus status)
    {
      ContextViewRefresh.Refresh -= this.RefreshActionHandler;
      base.OnShutdown(status);
    }

    /// <summary>A node's Refresh verb that hands the refresh to its views (ContextViewRefresh) reloads the records of the node's view.</summary>
    public override void RefreshActionHandler(ScopeNode scopeNode, AsyncStatus status)
    {
      if (scopeNode == this.ScopeNode)
      {
        this.Refresh(null, null);
      }
    }

    private void OnShowFilterImpl(object item, ActionEventArgs args)
    {
      if (this.DataView != null)
      {
        this.DataView.ShowFilterRow = !this.DataView.ShowFilterRow;
        this.SetFilterActionText(this.FilterAction);
      }
    }

    private void SetFilterActionTextImpl(Microsoft.ManagementConsole.Action action)
    {
      if (action != null)
      {
        action.DisplayName = (this.DataView != null && this.DataView.ShowFilterRow) ? HideFilterText : ShowFilterText;
      }
    }

    private void RefreshImpl(object item, ActionEventArgs args)
    {
      if (this.DataView != null && this.DataView.CanRefreshRecords())
      {
        this.DataView.RefreshRecords(null);
      }
    }

    private bool HasErrorConditionImpl()
    {
      return this.DataView != null && this.DataView.HasErrorCondition();
    }

    private void OnShowImpl()
    {
      base.OnShow();

      if (this.DataView == null)
      {
        return;
      }

      // the records were loaded when the view was initialized; later shows reload them on request
      bool refresh = DataObjectFormView.FullRefreshRequired(this.DataView.GetType().Name)
        || (this.DataView.DataObjectType != null && DataObjectFormView.FullRefreshOnObjectRequired(this.DataView.DataObjectType.Name));
      DataObjectFormView.FirstTimeOnShowCalled = true;

      if (refresh)
      {
        this.Refresh(null, null);
      }
    }

    private static bool FullRefreshOnObjectRequiredImpl(string dataObjectTypeName)
    {
      return DataObjectFormView.RefreshObjectOnShow.RemoveAll(type => type.Name == dataObjectTypeName) > 0;
    }

    private static bool FullRefreshRequiredImpl(string dataObjectViewName)
    {
      return DataObjectFormView.RefreshContextOnShow.RemoveAll(type => type.Name == dataObjectViewName) > 0;
    }

    private static void RequestRefreshOnShowImpl(string dataObjectViewName)
    {
      DataObjectFormView.AddTypeNamed(DataObjectFormView.RefreshContextOnShow, dataObjectViewName);
    }

    private static void RequestObjectRefreshOnShowImpl(string dataObjectTypeName)
    {
      DataObjectFormView.AddTypeNamed(DataObjectFormView.RefreshObjectOnShow, dataObjectTypeName);
    }

    private static void AddTypeNamed(System.Collections.Generic.List<Type> types, string typeName)
    {
      Type type = typeof(DataObjectFormView).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
      if (type != null && !types.Contains(type))
      {
        types.Add(type);
      }
    }

    private void GruppoChangedImpl()
    {
      this.Refresh(null, null);
    }
  }
}
