/*
 * Lets a user edit group access-time permissions in a grid where only the access time cell
 * changes. The view starts read-only, and focusing the access time column turns editing on while
 * any other column turns it off. When that cell opens, its drop-down is rebuilt from the access
 * time names of the GroupAccessTimePermissions held in Value.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.Devices
{
	[ToolboxItem(false)]
	public partial class GroupAccessTimePermissionsEditControl : BaseEditorControl
	{
		private GroupAccessTimePermissions computerPermission;

		/// <summary>
		/// Passes a null editor service to the base.
		/// </summary>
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

		/// <summary>Only the access time column is edited, with a list of the access times' names.</summary>
		private void gridView1_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			GroupAccessTimePermissions permissions = this.Value as GroupAccessTimePermissions;
			if (e.Column == ColumnAccessTime && permissions != null)
			{
				// Cleared first so names from an earlier edit or another Value don't pile up;
				// typing is disabled in this combo, so only these names can be picked.
				repositoryItemComboBox1.Items.Clear();
				foreach (string name in permissions.AccessTimeNames)
					repositoryItemComboBox1.Items.Add(name);
				e.RepositoryItem = repositoryItemComboBox1;
			}
		}

		private void gridView1_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
		{
			gridView1.OptionsBehavior.Editable = e.FocusedColumn == ColumnAccessTime;
		}
	}
}
