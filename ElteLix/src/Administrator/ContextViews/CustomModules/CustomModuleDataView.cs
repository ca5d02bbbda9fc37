/*
 * Shows CustomModule data objects in the shared DataObjectView by passing that type to the base
 * constructor; it adds no behaviour of its own.
 */
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;

namespace ElteLix.Administrator.ContextViews.CustomModules
{
    class CustomModuleDataView : DataObjectView
    {
        public CustomModuleDataView() : base(typeof(CustomModule))
        {
        }

        private void InitializeComponent()
        {
        }
    }

}
