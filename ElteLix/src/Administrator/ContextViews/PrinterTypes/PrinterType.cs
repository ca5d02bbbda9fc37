/*
 * Wraps one row of the PrinterTypes table as a data object whose Id and Name read and write that
 * row's columns directly. The static Populate returns the first table of the query result, and the
 * refresh policy marks the type as static. GetObjectMatchFunction hands the base's MatchesDataRow
 * to callers that locate an object by its row.
 */
using System;
using System.Data;
using System.ComponentModel;
using ElteLix.Uniprint;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.PrinterTypes
{
    // This object is static because there are frequent subdatasources based on it
    // and we want these to be refreshed too
    [RefreshDataObjectPolicy(RefreshType = RefreshDataObjectType.Static)]
    public partial class PrinterType : DataObject, IFindObjectWithDataRow, IListBoxItem
    {
        int _id = 0;
        string _name;     

        public PrinterType()
            : this(null)
        {
        }

        public PrinterType(DataRow dataRow) : base(dataRow)
        {
            // Only Id is registered as read-only in the access map here, while Name relies on its
            // ReadOnly attribute.
            GetSet[nameof(Id)] = PSAccessType.Read;
        }

        public override void Populate(DataRow dataRow)
        {
            // DataRow is set before base.Populate, so the base already sees the new row.
            DataRow = dataRow;
            base.Populate(dataRow);
        }

        [Browsable(false)]
        public int Id
        {
            get { return DataRow.Fetch<int>(nameof(Id)); }
            set { DataRow[nameof(Id)] = value; }
        }

        [ReadOnly(true)]
        public string Name
        {
            get { return DataRow.Fetch<string>(nameof(Name)); }
            set { DataRow[nameof(Name)] = value; }
        }

        public string ListBoxDisplayName
        {
            get
            {
                return Name;
            }
        }


        #region Static Methods
        public static DataTable Populate(PSComDBClient dbClient)
        {
            dbClient.SQLBuilderSelect(PSComDBClient.Table.PrinterTypes);
            // Indexing Tables[0] needs the query to return at least one table. Unlike
            // PrinterDriver.Populate, no exception is caught here, so a database failure reaches
            // the caller.
            return GetData( dbClient ).Tables[0];
        }
        #endregion

        public Func<DataRow, bool> GetObjectMatchFunction()
        {
            return MatchesDataRow;
        }
    }
}
