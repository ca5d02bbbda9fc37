/*
 * Grid columns that build filter criteria: each column has a format template, and DateTime columns
 * also add relative time presets to the header filter dropdown. Each preset's cutoff is computed
 * from the current clock when the dropdown is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews
{
    // Feature #120 added to allow certain fields to be automatically filtered
    // (named apart from the XtraGrid column that the views of this namespace mean by GridColumn)
    public class AutoFilterGridColumn : DevExpress.XtraGrid.Columns.GridColumn
    {
        public AutoFilterGridColumn()
        {
        }

        /// <summary>
        /// A visible column of a property of the component type.
        /// </summary>
        public AutoFilterGridColumn(Type componentType, string fieldName, DataObjectGridColumnAlignment alignment)
        {
            // The field name doubles as the caption; componentType and alignment are not stored.
            this.FieldName = fieldName;
            this.Caption = fieldName;
            this.Visible = true;
        }

        /// <summary>
        /// These suffixes are appended to the column caption to form each preset's display text,
        /// for example Printed - Last Hour.
        /// </summary>
        public static readonly string LAST_HOUR = " - Last Hour";
        public static readonly string LAST_24_HOURS = " - Last 24 Hours";
        public static readonly string LAST_7_DAYS = " - Last 7 Days";
        public static readonly string LAST_28_DAYS = " - Last 28 Days";

        /// <summary>
        /// A template whose {0} the caller fills in: for the field Status it is [Status] = '{0}'.
        /// </summary>
        public string BaseFilterString
        {
            get
            {
                return "[" + this.FieldName + "] = '{0}'";
            }
        }

        public virtual string FilterString
        {
            get
            {
                return this.BaseFilterString;
            }
        }

        public virtual string NullColumnText
        {
            get;
            set;
        }

        /// <summary>
        /// The presets are inserted one at a time at the top, in the order 28 days, 7 days, 24
        /// hours, 1 hour. They end up listed with Last Hour first, above the existing values.
        /// </summary>
        public virtual void OnShowFilterPopupListBox(object sender, FilterPopupListBoxEventArgs e)
        {
            if (e.Column.ColumnType != typeof(DateTime))
                return;

            // offer the recent period filters ahead of the column values
            new List<string> { LAST_28_DAYS, LAST_7_DAYS, LAST_24_HOURS, LAST_HOUR }.ForEach(item =>
            {
                TimeSpan period = item == LAST_HOUR ? TimeSpan.FromHours(1)
                    : item == LAST_24_HOURS ? TimeSpan.FromHours(24)
                    : item == LAST_7_DAYS ? TimeSpan.FromDays(7)
                    : TimeSpan.FromDays(28);

                // Invariant culture keeps the date literal in the fixed yyyy-MM-dd HH:mm:ss form
                // whatever the user's locale. For example, at 10:00 the Last Hour cutoff is 09:00
                // on the same day.
                ColumnFilterInfo columnFilterInfo = new ColumnFilterInfo(
                    string.Format(CultureInfo.InvariantCulture, "[{0}] >= #{1:yyyy-MM-dd HH:mm:ss}#", e.Column.FieldName, DateTime.Now - period),
                    e.Column.GetCaption() + item);

                // An item that already carries the same display text is left in place, and no
                // second copy is added.
                if (!e.ComboBox.Properties.Items.OfType<FilterItem>().Any(fi => fi.Value is ColumnFilterInfo && ((ColumnFilterInfo)fi.Value).DisplayText == columnFilterInfo.DisplayText))
                    e.ComboBox.Properties.Items.Insert(0, new FilterItem(columnFilterInfo.DisplayText, columnFilterInfo));
            });
        }

        public virtual void OnCustomFilterDialog(object sender, CustomFilterDialogEventArgs e)
        {
        }
    }

    public class EnumAsIntegerGridColumn : AutoFilterGridColumn
    {
        public override string FilterString
        {
            get
            {
                // Targets the Window field converted to text, whatever this column's own field
                // name is.
                return "CONVERT([Window], 'System.String') = '{0}'";
            }
        }
    }
}
