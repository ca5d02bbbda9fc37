/*
 * Subclass used for new profiles; it adds the insert action to ImportProfile. Create fetches a
 * template row for a timestamp, sends the insert, takes the new Id from the result, and then
 * writes the units.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using ElteLix.Administrator;
    using ElteLix.Administrator.Security;
    using ElteLix.Administrator.StringResources;
    using ElteLix.Com;
    using ElteLix.Uniprint.BaseComClient;
    using System;
    using System.Security.Permissions;

    [CreateResourcePermission(SecurityAction.Demand, ReferenceType="Context:Import Profiles"), SRDisplayName("ImportProfile.Insert.DisplayName")]
    public class ImportProfileCreate : ImportProfile, IDatabaseCreateAction
    {
        /// <summary>
        /// Id and Timestamp are set before WriteUnits runs. The stored Timestamp comes from the
        /// template fetched before the insert, not from the insert result; a null charging model
        /// adds nothing to the concatenated argument.
        /// </summary>
        void IDatabaseCreateAction.Create(PSComDBClient dbClient)
        {
            PSComTable table = null;
            table = dbClient.FetchTableResource("import profile insert", 0, 0);
            PSComTable result = dbClient.PerformAction("import profile insert", "", 0, 0, 0, table.Rows[0]["Timestamp"].Value, this.Name, null, string.Concat(new object[] { "", base.ChargingModel == null ? (int?)null : base.ChargingModel.Id, "", base.Incremental, "", base.OverwriteRates, "", 1, 1, "", 0, true }), "");
            base.Id = Convert.ToInt32(result.Rows[0]["Id"].Value);
            base.Timestamp = (byte[]) table.Rows[0]["Timestamp"].Value;
            base.WriteUnits(dbClient);
        }

        public override string SRRootName
        {
            get
            {
                // Uses the same "ImportProfile" resource root as the base profile.
                return "ImportProfile";
            }
        }
    }
}
