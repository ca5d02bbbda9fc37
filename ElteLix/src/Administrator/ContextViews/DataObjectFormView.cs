namespace ElteLix.Administrator.ContextViews
{
  using System;
  using System.Collections.Generic;

  using Microsoft.ManagementConsole;

  /// <summary>
  /// A data-object details form view.
  /// </summary>
  internal partial class DataObjectFormView : ContextFormView
  {
    private static Boolean FirstTimeOnShowCalled = false;
    public static List<System.Type> RefreshContextOnShow = new List<Type>();
    public static List<System.Type> RefreshObjectOnShow = new List<Type>();
    private Microsoft.ManagementConsole.Action filterAction;

    #region Constructor
    /// <summary>
    /// Constructor
    /// </summary>
    public DataObjectFormView()
    {
    }

    #endregion

    #region Properties
    public Microsoft.ManagementConsole.Action FilterAction
    {
      get { return this.FilterActionGet(); }
      private set { this.FilterActionSet(value); }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="status">The asynchronous status object.</param>
    protected override void OnInitialize(AsyncStatus status)
    {
      this.OnInitializeImpl(status);
    }

    public void OnShowFilter(System.Object item, ActionEventArgs args)
    {
      this.OnShowFilterImpl(item, args);
    }

    public void SetFilterActionText(Microsoft.ManagementConsole.Action action)
    {
      this.SetFilterActionTextImpl(action);
    }

    public override void Refresh(object item, ActionEventArgs args)
    {
      this.RefreshImpl(item, args);
    }

    public override bool HasErrorCondition()
    {
      return this.HasErrorConditionImpl();
    }

    #endregion

    #region Protected Methods

    protected override void OnShow()
    {
      this.OnShowImpl();
    }
    #endregion

    #region Data Refresh On Show

    private static Boolean FullRefreshOnObjectRequired(String dataObjectTypeName)
    {
      return DataObjectFormView.FullRefreshOnObjectRequiredImpl(dataObjectTypeName);
    }

    private static Boolean FullRefreshRequired(String dataObjectViewName)
    {
      return DataObjectFormView.FullRefreshRequiredImpl(dataObjectViewName);
    }
    
    public static void RequestRefreshOnShow(String dataObjectViewName)
    {
      DataObjectFormView.RequestRefreshOnShowImpl(dataObjectViewName);
    }

    public static void RequestObjectRefreshOnShow(String dataObjectTypeName)
    {
      DataObjectFormView.RequestObjectRefreshOnShowImpl(dataObjectTypeName);
    }


    #endregion

    #region Compare Management
    private void GruppoChanged()
    {
      this.GruppoChangedImpl();
    }
    #endregion
  }
}
