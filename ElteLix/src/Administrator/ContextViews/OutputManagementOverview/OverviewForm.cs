/*
 * Hosts an OverviewControl in a management-console form view with the status bar hidden. The
 * control exists only while the view is shown. The refresh, initialize and data-cache handler
 * methods have empty bodies, and HasErrorCondition reports no error.
 */
using System;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Administrator.ContextViews.EvritroStations;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.ContextViews.Servers;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
	internal class OverviewForm : ContextFormView
	{
		protected OverviewControl overviewNodeControl;

		#region Public methods

		public OverviewForm()
		{
			base.ShowStatusBar = false; 
		}

    
		protected override void OnInitialize(AsyncStatus status)
		{
		}

		public override void Refresh(object item, ActionEventArgs args)
		{
		}

		public void Refresh(bool fullRefresh)
		{
		}

    #endregion

    #region DataObject Selection

    /// <summary>
    /// Static, so one selected object is shared by every OverviewForm and outlives any single form
    /// being hidden or rebuilt.
    /// </summary>
    private static DataObject selectDataObject;

		public static DataObject SelectDataObject
		{
			get { return selectDataObject; }
			set { selectDataObject = value; }
		}

		#endregion

		#region Data cache HandleListChanged 

		private void AddDataCacheChangeEventHandler( Type typeOfDataObject )
		{
		}

		private void RemoveDataCacheChangeEventHandler( Type typeOfDataObject )
		{
		}

		private void DataCacheListChanged( object sender, ListChangedEventArgs e )
		{
		}
		#endregion

		public override bool HasErrorCondition()
		{
			return false;
		}

		protected override void OnShow()
		{
			// Reusing an existing control stops a repeated OnShow from replacing the one already
			// assigned to Control.
			if (overviewNodeControl == null)
			{
				overviewNodeControl = new OverviewControl();
				Control = this.overviewNodeControl;
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			// Dropping the reference makes the next OnShow build and assign a fresh control.
			overviewNodeControl = null;
		}
	}
}
