using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContentPages
{
    /// <summary>
    /// This FormView displays the control that displays a page of dynamic intutitive content and actions.
    /// </summary>
    internal partial class ContentPageFormView : ContextFormView
    {
        protected ContentPageControl contentPageControl;
        
        /// <summary>
        /// This method is called by the MMC infrastructure upon initialization of the FormView. 
        /// </summary>
        /// <param name="status">Use this object to indicate the status of the OnInitialize process.</param>
        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);

            // Keep the hosted control that displays the content page.
            this.contentPageControl = this.Control as ContentPageControl;
        }

        /// <summary>
        /// Update the data pieces that will populate the UI
        /// </summary>
        public void PopulateContentPage()
        {
            this.contentPageControl.PopulateContent(Controller.Current.SupportContentDataFile);
        }
    }
}
