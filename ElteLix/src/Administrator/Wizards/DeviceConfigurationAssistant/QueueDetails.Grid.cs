namespace ElteLix.Administrator.Wizards.DeviceConfigurationAssistant
{
    using System;
    using System.Drawing;
    using DevExpress.Utils;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using ElteLix.Administrator.ContextViews;

    public partial class QueueDetails
    {
        /// <summary>Focuses the cell of the row and field and opens its editor.</summary>
        private void EditCell(int rowHandle, string fieldName)
        {
            this.gridView1.FocusedRowHandle = rowHandle;
            this.gridView1.FocusedColumn = this.gridView1.Columns[fieldName];
            this.gridView1.ShowEditor();
        }

        /// <summary>The combo box that edits the field's cells, if the field is edited by one.</summary>
        private RepositoryItemComboBox GetRepositoryItemComboBox(int rowHandle, string fieldName)
        {
            GridColumn column = this.gridView1.Columns[fieldName];
            return column == null ? null : column.ColumnEdit as RepositoryItemComboBox;
        }
    }

    /// <summary>
    /// The queue grid's view: greys out rows that cannot be edited yet, marks rows that need the user's
    /// attention and offers a row's commands on a right click.
    /// </summary>
    public class CustomizedGridView : NotCustomizableGridView
    {
        public static readonly AppearanceObject StyleGhosted = new AppearanceObject { ForeColor = SystemColors.GrayText };

        public static readonly AppearanceObject StyleNeedAttention = new AppearanceObject { BackColor = Color.LightYellow };

        /// <summary>Adds a command for the clicked row to the grid's menu.</summary>
        public void CreateRightClickRowMenu(DXPopupMenu menu, EventHandler removeRow)
        {
            menu.Items.Add(new DXMenuItem(StringResources.Is("Remove"), removeRow));
        }
    }
}
