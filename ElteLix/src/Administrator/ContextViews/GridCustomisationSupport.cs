/*
 * What the grid customisation needs beside the grid: the colours of the striped rows, the resource
 * keys of the column menu items, and the localisation of the filter popups.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Localization;

    public static class Theme
    {
        public static readonly Color BackColorEvenRow = Color.FromArgb(255, 255, 255);

        public static readonly Color BackColorOddRow = Color.FromArgb(246, 246, 246);

        public static readonly Color ForeColor = SystemColors.ControlText;
    }

    public static class ColumnsHelper
    {
        /// <summary>The resource key of a column menu item: the column's field and the item's id.</summary>
        public static string GetMenuId(object id, GridColumn column)
        {
            return column.FieldName + "." + id;
        }

        /// <summary>The id of the menu item a resource key names.</summary>
        public static GridStringId GetId(string menuId)
        {
            GridStringId id;
            Enum.TryParse(menuId.Substring(menuId.LastIndexOf('.') + 1), out id);
            return id;
        }

        /// <summary>Whether the column refuses sorting.</summary>
        public static bool PassesSortNotAllow(GridColumn column)
        {
            return !column.OptionsColumn.AllowSort;
        }
    }

    public static class ColumnLocalizer
    {
        /// <summary>Gives the texts of a popup and its controls in the user's language.</summary>
        public static void Localize(Control control, string context)
        {
            control.Text = I18N.GetText(control.Text);
            foreach (Control child in control.Controls)
            {
                Localize(child, context);
            }
        }
    }
}
