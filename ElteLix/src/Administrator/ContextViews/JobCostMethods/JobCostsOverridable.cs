/*
 * Base for cost tables with one row per job cost attribute, a DefaultCost column and one float
 * column per group, named with the group id as text. Derived classes fill dataTable.
 * UpdateGroupOverrides reshapes the group columns to match a group list, and
 * UpdateThirdPartyOverrides adds or removes a thirdparty column. GetCost, SetCost and GetGroupId
 * rely on that naming, with a null group id standing for DefaultCost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public abstract class JobCostsOverridable
    {
        protected DataTable dataTable;
        /// <summary>
        /// Returns a new copy on every read, so changes made to it never reach this object.
        /// </summary>
        public DataTable ClonedDataTable { get { return dataTable.Copy(); } }
        protected string toString;
        protected bool _initialised;
        public bool Initialised { get { return _initialised; } protected set { _initialised = value; } }

        /// <summary>Whether the costs were read or changed since the method was saved.</summary>
        public bool Modified { get; protected set; }

        /// <summary>The costing of the method the costs belong to.</summary>
        protected CostingType CostingType { get; set; }

        protected CostingType CostsType { get; set; }
        
        protected JobCostsOverridable() { }

        public bool IsEqual(JobCostsOverridable that)
        {
            // A null argument gives false; otherwise the comparison is delegated to IsEqual on the
            // DataTable.
            return that != null && this.dataTable.IsEqual(that.dataTable);
        }

        protected float? GetCost(DataRow row, int? groupId)
        {
            if (groupId == null)
                return (float?)row["DefaultCost"];
            // A group's column name is its id as text, such as "12" for id 12. Unboxing throws
            // InvalidCastException when the cell holds DBNull.
            return (float?)row[groupId.ToString()];
        }
        protected void SetCost(DataRow row, int? groupId, float cost)
        {
            // Negative costs are stored as 0, and a group without a column is ignored:
            // SetCost(row, 7, -2.5f) stores 0 in column "7" only if that column exists.
            if (groupId == null)
                row["DefaultCost"] = (cost < 0) ? 0 : cost;
            else if (this.dataTable.Columns.Contains(groupId.ToString()))
                row[groupId.ToString()] = (cost < 0) ? 0 : cost;
        }
        protected int? GetGroupId(DataColumn column)
        {
            // Any other column name must parse as an integer, or Convert.ToInt32 throws
            // FormatException.
            return (column.ColumnName.ToString() == "DefaultCost") ? null : (int?)(Convert.ToInt32(column.ColumnName.ToString()));
        }
        /// <summary>
        /// IMPORTANT: This method must not alter the current default costs on the machine!
        /// </summary>
        /// <param name="groupList"></param>
        public void UpdateGroupOverrides(IList<IListBoxItem> groupList)
        {
            // ToList snapshots the columns so that removing from the collection inside ForEach
            // doesn't break the enumeration.
            this.dataTable.Columns.Cast<DataColumn>().Where(column => column != this.dataTable.Columns["DefaultCost"]).ToList().ForEach(column =>
            {
                if (!groupList.Select(group => group.Id.ToString()).Contains(column.ColumnName))
                {
                    this.dataTable.Columns.Remove(column);
                    this.dataTable.AcceptChanges();
                }
            });

            //also add new groups as additional columns in the datatable under the pcGrid
            var newGroups = groupList.Where(group => !this.dataTable.Columns.Contains(group.Id.ToString())).ToList();
            newGroups.ForEach(group =>
            {
                // New group columns start empty; the caption shows the group's text while the name
                // stays the id.
                DataColumn column = this.dataTable.Columns.Add(group.Id.ToString(), typeof(float));
                column.Caption = group.ToString();
            });

            //and then update the column values to match
            groupList.ToList().ForEach(group =>
            {
                if (newGroups.Contains(group))
                {
                    this.dataTable.Rows.Cast<DataRow>().ToList().ForEach(row =>
                    {
                        SetCost(row, group.Id, Math.Max(0f, (float)GetCost(row, null)));
                    });
                }

                this.toString = string.Empty;
            });
            // Accepting changes makes the reshaped table the new baseline for change tracking.
            dataTable.AcceptChanges();
            _initialised = true;
        }

        /// <summary>
        /// IMPORTANT: This method must not alter the current default costs on the machine
        /// </summary>
        /// <param name="apply">if set to <c>true</c> [apply].</param>
        public void UpdateThirdPartyOverrides(bool apply)
        {
            ///if apply is true we need to add the 3rd party column with default values and insert the losing restriction as a string in the column caption
            if (apply == true)
            {
                // The caption carries the losing restriction setting so the grid header shows it.
                string caption = string.Format("Escrow allows create losing restriction {0}", ElteLix.Shared.Library.ApplicationSettings.GetValue("EscrowLosingRestriction", string.Empty));
                ///If its already here, modify the captionText!
                if (this.dataTable.Columns.Contains("thirdparty"))
                {
                    this.dataTable.Columns["thirdparty"].Caption = caption;
                }
                else
                {
                    ///Add 3rd party column and default values
                    DataColumn tpcol = new DataColumn("thirdparty", typeof(double));
                    tpcol.Caption = caption;
                    this.dataTable.Columns.Add(tpcol);
                    foreach (DataRow row in this.dataTable.Rows)
                    {
                        row["thirdparty"] = row["DefaultCost"];
                    }
                }
            }
            else ///apply == false - Remove Col
            {
                if (this.dataTable.Columns.Contains("thirdparty")) ///Check if there, remove if so
                {
                    // Removing the column discards any third-party costs it held.
                    this.dataTable.Columns.Remove("thirdparty");

                }

            }
        }
    }
}
