using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.ContextViews;


namespace ElteLix.Administrator.ContextViews.UpdaterService
{
	internal class UpdaterServiceFormView : ContextFormView
	{
        private UpdaterServiceControl _updaterServiceControl;        

        /// <summary>
		/// Constructor
        /// </summary>
		public UpdaterServiceFormView()
        {
		}

        /// <summary>
        /// Intialises the form
		/// </summary>
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            _updaterServiceControl = (UpdaterServiceControl)this.Control;
            _updaterServiceControl.OnRefresh(null, null);
            ContextViewRefresh.Refresh += this.RefreshActionHandler;
        }

        protected override void OnShutdown(SyncStatus status)
        {
            ContextViewRefresh.Refresh -= this.RefreshActionHandler;
            base.OnShutdown(status);
        }

        /// <summary>
        /// The console hands a refresh to its views through ContextViewRefresh (the node's Refresh verb raises it for
        /// the node): the view reloads when the refresh is for its node, or for every node.
        /// </summary>
        public override void RefreshActionHandler(ScopeNode scopeNode, AsyncStatus status)
        {
            if (scopeNode == null || scopeNode == this.ScopeNode)
            {
                this.Refresh(null, null);
            }
        }

        /// <summary>
        /// Adds action pane items that are displayed vertically on the right side of the form
        /// </summary>
        private void AddActions()
        {
        }

        /// <summary>
        /// Saves the state of the view's actions when it is hidden; AddActions adds none, so there is none to keep.
        /// </summary>
        private void SaveActionsViewState()
        {
        }

        protected override void OnHide()
        {
            SaveActionsViewState();
            base.OnHide();
        }
       
        public override void Refresh(object item, ActionEventArgs args)
        {
            _updaterServiceControl.OnRefresh(item, args);
        }
	}
}
