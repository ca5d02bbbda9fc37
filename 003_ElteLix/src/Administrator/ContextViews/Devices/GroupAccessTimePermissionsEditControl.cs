using System.ComponentModel;
using System.Windows.Forms.Design;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.Devices
{
	[ToolboxItem(false)]
	public partial class GroupAccessTimePermissionsEditControl : BaseEditorControl
	{
		private GroupAccessTimePermissions computerPermission;

		public GroupAccessTimePermissionsEditControl() : this(null) {}

		public GroupAccessTimePermissionsEditControl(IWindowsFormsEditorService editorService)
			: base(editorService)
		{
			InitializeComponent();
			gridView1.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(gridView1_FocusedColumnChanged);
		}

		public GroupAccessTimePermissions ComputerPermission
		{
			get { return computerPermission; }
			private set { computerPermission = value; }
		}
	}
}
