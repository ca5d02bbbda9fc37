using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Microsoft.ManagementConsole.Advanced;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>A filter of a column that offers its unique values, with a filter row of its own.</summary>
    public class UniqueGridColumnFilterPopup : ColumnFilterInfo
    {
        /// <summary>The handle of the popup's filter row.</summary>
        public int FilterRowHandle { get; set; }

        /// <summary>The popup's own column, in which the filter row is edited.</summary>
        public GridColumn FilterColumn { get; set; }
    }

    /// <summary>A filter entry that matches the rows whose field equals the field of one data object.</summary>
    public class DataObjectEqualsFilterItem : GridColumnFilterItem
    {
        public DataObjectEqualsFilterItem(string fieldName, DataObject dataObject)
            : this(fieldName, Convert.ToString(dataObject[fieldName]))
        {
        }

        /// <summary>An item for a value read from the grid's table (no data object holds it).</summary>
        public DataObjectEqualsFilterItem(string fieldName, string fieldValue)
            : base(null, null)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            FieldDescriptors = new List<PropertyDescriptor>();
            Text = FieldValue;
        }

        public string FieldName { get; private set; }

        public string FieldValue { get; private set; }

        /// <summary>The descriptors that lead from the list to the field.</summary>
        public List<PropertyDescriptor> FieldDescriptors { get; private set; }

        public string PrintableDescription
        {
            get { return Text; }
            set { Text = value; }
        }

        public override bool Equals(object obj)
        {
            DataObjectEqualsFilterItem other = obj as DataObjectEqualsFilterItem;
            return other != null && other.FieldName == FieldName && other.FieldValue == FieldValue;
        }

        public override int GetHashCode()
        {
            return (FieldName + "\0" + FieldValue).GetHashCode();
        }
    }

    public static class WaitDialogExtensions
    {
        /// <summary>
        /// Runs the work with a database client while the dialog shows, hands an error to the handler (else it is
        /// thrown), then calls finished.
        /// </summary>
        public static void Show(this WaitDialog dialog, IWin32Window owner, Action<PSComDBClient> work, AsyncCallback finished, Action<Exception> errorHandler, object state)
        {
            dialog.Execute(delegate
            {
                AdminGlobal.dbConnectionManager.Execute(dbClient =>
                {
                    try { work(dbClient); }
                    catch (Exception ex) { if (errorHandler == null) throw; errorHandler(ex); }
                });
            });
            if (finished != null)
                finished(null);
        }
    }
}
