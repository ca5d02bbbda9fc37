using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.DataObjects;
using ElteLix.Administrator.ContextViews.Users;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Simple UiTypeEditor that will allow the user to view what location a user is printing to.
    /// </summary>
    internal class ResourceUsageEditor : UITypeEditor
    {
        public ResourceUsageEditor()
            : base()
        { }

        /// <summary>
        /// Easy overriddable method that returns <code>UITypeEditorEditStyle.Modal</code>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Overriden method that displays the resource usage of the selected user or client and returns the unchanged value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (AdminGlobal.Permissions.CanView(AdminGlobal.PSAdminModuleId.UsageView))
            {
                if (context != null)
                {
                    if (context.Instance != null)
                    {
                        if (context.Instance.GetType() == typeof(User))
                        {
                            ResourceUsageViewer usageViewer = new ResourceUsageViewer(string.Format("{0}'s {1}", ((User)context.Instance).Name, Properties.Resources.TitleResourceUsage), "Search",((User)context.Instance).Id);
                            usageViewer.ShowDialog();
                        }
                        if (context.Instance.GetType() == typeof(Computers.Computer))
                        {
                            ResourceUsageViewer usageViewer = new ResourceUsageViewer(string.Format("{0}'s {1}", ((Computers.Computer)context.Instance).Name, Properties.Resources.TitleResourceUsage), "Print", ((Computers.Computer)context.Instance).Id);
                            usageViewer.ShowDialog();
                        }
                    }
                }
            }
            return value;
        }
    }
}
