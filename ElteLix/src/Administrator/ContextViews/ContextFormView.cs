using System;
using System.ServiceProcess;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Deployment;

namespace ElteLix.Administrator.ContextViews
{
    public class ContextFormView : Microsoft.ManagementConsole.FormView
    {
        private ViewState state;
        object refreshLockObj;
        bool refreshOnShow;

        protected static bool SwitchingNode = false;

        public ContextFormView()
        {
            this.state = ViewState.Shutdown;
            this.refreshLockObj = new object();
        }

        /// <summary>
        /// Gets the current state of this form view.
        /// </summary>
        public ViewState State
        {
            get { return this.state; }
            private set { this.state = value; }
        }

        /// <summary>
        /// This object is to be used to synchronize during Refresh operations.
        /// </summary>
        public object RefreshLockObject
        {
            get
            {
                return this.refreshLockObj;
            }
            private set
            {
                this.refreshLockObj = value;
            }
        }

        /// <summary>
        /// Indicates that the View should refresh itself on OnShow.
        /// </summary>
        protected bool RefreshOnShow
        {
            get
            {
                return this.refreshOnShow;
            }
            set
            {
                this.refreshOnShow = value;
            }
        }

        /// <summary>
        /// This virtual method can be overriden by classes wanting to support a simple Refresh action.  
        /// By default this is treated no-op.
        /// </summary>
        public virtual void Refresh()
        {
            //If no handler is defined, then Refresh is effectively a no-op
        }

        /// <summary>
        /// This virtual method can be overriden by classes wanting to support an action Handler with
        /// custom parameters. By default this calls the Refresh method.
        /// </summary>
        public virtual void Refresh(object item, ActionEventArgs args)
        {
            //if no override is defined, then treat this is a simple Refresh
            this.Refresh();
        }

        /// <summary>
        /// This virtual method can be overriden by classes wanting to support a RefreshActionHandler, when
        /// a registered window provider calls this form view's RefreshNodeScope method.  This class overrides
        /// the method and applies its business rules in order to decide whether or not to perform a database
        /// refresh.  By default this method calls the simple Refresh method on this.
        /// </summary>
        public virtual void RefreshActionHandler(ScopeNode scopeNode, AsyncStatus status)
        {
            this.Refresh();
        }

        /// <summary>
        /// Form Views override OnInitialize in order to construct the views UI.  It is 
        /// recommended that this method not include any Net Calls or DataBase activities 
        /// as this can cause the view to hang while a network errors resolve.  
        /// </summary>
        /// <param name="status">The status object of the initialization.</param>
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);

            // Indicate initialization complete. The root scope node still points to
            // the result view, but it will soon be pointing to the correct view.
            this.State = ViewState.Initialized;
        }

        /// <summary>
        /// Form Views override OnShutdown in order to release resources.  
        /// </summary>
        /// <param name="status">The status object of the shutdown.</param>
        protected override void OnShutdown(SyncStatus status)
        {
            // Indicate that this view is being shut down so that any
            // pending notifications are ignored.
            this.State = ViewState.Shutdown;
        }

        /// <summary>
        /// Form Views that display custom UI that is inconsistent with normal result or context views
        /// should override this method.  The framework uses this method to determine whether, or not the 
        /// root scope node be forced to display core result views. 
        /// </summary>
        /// <returns>True if this view is inconsistent with standard result, or context views.</returns>
        public virtual Boolean HasErrorCondition()
        {
            //Default value if there is no error condition
            return false;
        }

        /// <summary>
        /// Form Views override OnShow in order to handle when the infrastructure indicates that 
        /// this view has been displayed or underlined.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            if (this.RefreshOnShow == true)
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Form Views override OnHide in order to handle when the infrastructure indicates that 
        /// this view has been hidden or overlined.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            ContextFormView.SwitchingNode = true;
        }

        /// <summary>
        /// This enum contains indicators used to track the current state of the ContextFormView.
        /// </summary>
        public enum ViewState
        {
            /// <summary>
            /// The view is working normally.
            /// </summary>
            Initialized,
            /// <summary>
            /// The view has been shutdown and is being destroyed.
            /// </summary>
            Shutdown
        }
    }
}
