using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.Branches;

namespace ElteLix.Administrator.ContextViews.Computers
{
    partial class ComputerDataView
    {
        /// <summary>The branches the view shows (the displayed branch, else all).</summary>
        private List<Branch> Branches
        {
            get { return Branch.Branches.Cast<Branch>().Where(b => Branch.DisplayingBranch(b)).ToList(); }
        }

        /// <summary>The table of the computers the view lists.</summary>
        private DataTable TableSource
        {
            get
            {
                DataRow row = ((IEnumerable)this.dataObjectGrid1.DataSource ?? new object[0]).OfType<Computer>().Select(c => c.DataRow).FirstOrDefault(r => r != null);
                return row != null ? row.Table : new DataTable { Columns = { Computer.DB_Table_ComputerName } };
            }
        }
    }
}
