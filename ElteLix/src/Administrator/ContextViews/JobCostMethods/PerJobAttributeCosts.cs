/*
 * Builds the per-job attribute cost table for one job cost method. The first constructor makes a
 * row for each PerJob attribute at cost 1.0 and replaces the default costs with those stored for
 * the method. It then applies the stored per-group costs through SetCost before accepting changes.
 * The second constructor wraps an existing table as already initialised.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Com;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;


namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    [System.ComponentModel.TypeConverter(typeof(ElteLix.Administrator.ContextViews.TypeConverters.ToStringOnlyTypeConverter))]
    public partial class PerJobAttributeCosts : JobCostsOverridable
    {
        public PerJobAttributeCosts(PSComDBClient dbClient, JobCostMethod ownerJcm)
        {
            try
            {
                // The ArgumentException raised here is caught below like any other failure, so a
                // bad owner doesn't escape the constructor from this point.
                if (ownerJcm == null || ownerJcm.Id == 0 || ownerJcm.Name == null)
                {
                    throw new ArgumentException("Owner JobCostMethod must have non-null Id and Name strings.");
                }
                dataTable = new DataTable(typeof(PerJobAttributeCosts).Name);
                DataColumn jobAttributeCol = dataTable.Columns.Add(Constants.JobCostAttributeColumn, typeof(JobCostAttribute));
                DataColumn defaultCostCol = dataTable.Columns.Add(Constants.DefaultCostColumn, typeof(float));
                defaultCostCol.Caption = Constants.DefaultCostCaption;
                // Making the attribute column the primary key lets Rows.Find look rows up by
                // attribute.
                dataTable.PrimaryKey = new[] { jobAttributeCol };

                this.jcmId = ownerJcm.Id;
                this.jcmName = ownerJcm.Name;

                //this creates default rows.
                foreach (JobCostAttribute attribute in
                    JobCostAttribute.GetJobCostAttributes(JobCostAttribute.Flag.PerJob))
                {
                    // Every PerJob attribute starts at a default cost of 1.0 so that each has a
                    // row before database values arrive.
                    dataTable.Rows.Add(attribute, 1.0f);
                }

                //after initialisation we can download data from the database and populate it in the grid, overriding
                //the defaults.
                using (PSComTable jobGroups = dbClient.GetGroupsForJobCostMethod(ownerJcm.Id))
                {
                    while (jobGroups.MoveNext())
                    {
                        string attributeName = (string)jobGroups.Fields("attrName").Value;
                        float defaultCost = Convert.ToSingle(jobGroups.Fields("cost").Value);

                        // Find returns null for an attribute without a row, and indexing that null
                        // throws, which stops loading and goes to the catch blocks below.
                        dataTable.Rows.Find(JobCostAttribute.GetAttribute(attributeName))[defaultCostCol] = defaultCost;
                    }
                }

                using (DataTable data = dbClient.GetPerAttributeCosts(ownerJcm.Id).Data)
                {
                    int[] distinct = data.AsEnumerable().Select(row => (int)row["attrLookupId"]).Distinct().OrderBy(id => id).ToArray();
                    foreach (DataRow dbRow in data.Rows)
                    {
                        JobCostAttribute attribute = JobCostAttribute.GetAttribute(dbRow.Field<string>("attrName"));
                        float cost = dbRow.Field<float>("cost");
                        int groupId = dbRow.Field<int>("groupId");

                        // SetCost skips any group whose column isn't in the table.
                        this.SetCost(dataTable.Rows.Find(attribute), groupId, cost);
                    }
                }

                dataTable.AcceptChanges();
                // Initialised is set only when every step above succeeded.
                Initialised = true;
            }
            catch (PSComException ex1)
            {
                Debug.WriteLineUnique("Failed to create PerJobAttributeCosts: PSComException - getting another one?");
                ExceptionManager.HandleException(ex1);
                // On failure the table keeps its columns but loses all rows, and Initialised stays
                // false.
                if (dataTable != null) dataTable.Rows.Clear();
            }
            catch (Exception ex2)
            {
                Debug.WriteLineUnique("Failed to create PerJobAttributeCosts: ");
                ExceptionManager.HandleException(ex2);
                if (dataTable != null) dataTable.Rows.Clear();
            }
        }

        public PerJobAttributeCosts(DataTable table)
        {
            // The caller's table is held by reference, not copied, so later edits through either
            // are shared.
            dataTable = table;
            _initialised = true;
        }

        public void TempInsert(PSComDBClient dbClient, int jcmId, out int? perJobTempId)
        {
            perJobAttributeCostsId = this.tempAttrCostsId;

            perJobTempId = perJobAttributeCostsId;

            // ClonedDataTable copies the whole table on each read; the Assert runs only in debug
            // builds.
            System.Diagnostics.Debug.Assert(ClonedDataTable != null);
        }
    }
}
