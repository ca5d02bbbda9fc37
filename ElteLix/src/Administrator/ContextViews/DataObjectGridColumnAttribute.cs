#region Using directives
using System;
using System.Resources;
using System.Xml.XPath;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using ElteLix.SecureRelease.Contracts;
using ElteLix.Communications.Contracts;
using ElteLix.Uniprint.Data;
using ElteLix.Administrator.ContextViews;
using ElteLix.Library;
using ElteLix.Administrator.Report;
using ElteLix.Administrator.Library.PushButtonPort;
using System.DirectoryServices;
using System.Security.AccessControl;
using System.Windows.Markup;
using System.ServiceModel;
using ElteLix.Administrator.Planner;
using ElteLix.Administrator.Security;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
#endregion
namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// An attribute applied to a field or property determining how it will show in a grid column
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataObjectGridColumnAttribute : Attribute
    {
        /// <summary>
        /// True to create a checked filter element
        /// </summary>
        public bool AllowCheckedFilter { get; set; }

        /// <summary>
        /// The header caption to be displayed in the column
        /// </summary>
        public string Caption { get; private set; }
        /// <summary>
        /// A format string to be used in column rendering
        /// </summary>
        public string FormatString { get; set; }
        /// <summary>
        /// The alignment of the cell content
        /// </summary>
        public DataObjectGridColumnAlignment Alignment { get; set; }
        /// <summary>
        /// The order of group setting of the column, if it can be grouped, -1 if it can't be grouped
        /// </summary>
        public int GroupByOrder { get; set; }
        /// <summary>
        /// The name of the column from the database, if different than the property name
        /// </summary>
        public string DbColumnName { get; set; }
        /// <summary>
        /// True to hide the column by default
        /// </summary>
        public bool HideByDefault { get; set; }
        /// <summary>
        /// True to exclude the column from the data in an export
        /// </summary>
        public bool ExcludedFromData { get; set; }
        /// <summary>
        /// True to exclude the column from the data in an export if it is not browsable
        /// </summary>
        public bool ExcludedIfNotBrowsable { get; set; }
        /// <summary>
        /// The format provider for exported data
        /// </summary>
        public Type FormatProvider { get; set; }
        /// <summary>
        /// The type of the specialized cell
        /// </summary>
        public Type GridColumnType { get; set; }
        /// <summary>
        /// Non-zero to indeicate that the width of the cell cannot be changed
        /// </summary>
        public int FixedWidth { get; set; }
        /// <summary>
        /// True to restrict  width to the size calculated in UpdateLayout
        /// </summary>
        public bool RestrictToCalcSize { get; set; }
        /// <summary>
        /// True to display a caption, false to use a badge
        /// </summary>
        public bool DisplayCaption { get; set; }
        /// <summary>
        /// The filter mode associated to this column
        /// </summary>
        public ColumnFilterMode FilterMode { get; set; }
        /// <summary>
        /// The filter popup mode associated to this column
        /// </summary>
        public FilterPopupMode FilterPopupMode { get; set; }
        /// <summary>
        /// The sorting order associated to this column
        /// </summary>
        public ColumnSortOrder SortOrder { get; set; }
        /// <summary>
        /// Indicates whether the filter elements are displayed the the column's filter popup. Setting this property to false will hide auto filter elements in the column's filter popup menu, making it impossible for a user to filter data.
        /// </summary>
        public bool AllowFilter { get; set; }

        /// <summary>
        /// DataObjectGridColumnAttribute
        /// </summary>
        public DataObjectGridColumnAttribute()
        {
            Alignment = DataObjectGridColumnAlignment.Left;
            GroupByOrder = -1;
            DbColumnName = null;
            HideByDefault = false;
            ExcludedFromData = false;
            ExcludedIfNotBrowsable = false;
            AllowCheckedFilter = false;
            FormatProvider = null;
            GridColumnType = null;
            FixedWidth = 0;
            RestrictToCalcSize = false;
            DisplayCaption = true;
            FilterMode = ColumnFilterMode.Value;
            FilterPopupMode = FilterPopupMode.Default;
            AllowFilter = true;
            SortOrder = ColumnSortOrder.None;
        }

        /// <summary>
        /// DataObjectGridColumnAttribute
        /// </summary>
        /// <param name="caption"></param>
        public DataObjectGridColumnAttribute(string caption) : this()
        {
            Caption = caption;
        }
    }
}
