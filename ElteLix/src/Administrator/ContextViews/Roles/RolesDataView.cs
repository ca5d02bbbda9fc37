/*
 * Data view that lists Role objects, which it names as the data type for its DataObjectView base,
 * and that accepts drag-and-drop.
 */
namespace ElteLix.Administrator.ContextViews.Roles {
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using Microsoft.ManagementConsole;
    using Microsoft.ManagementConsole.Advanced;
    using ElteLix.Library.Utility;

    internal partial class RolesDataView : DataObjectView {

        public RolesDataView()
            : base(typeof(Role))
        {
            // Drop support is turned on before InitializeComponent runs.
            this.AllowDrop = true;
            this.InitializeComponent();
        }
    }
}
