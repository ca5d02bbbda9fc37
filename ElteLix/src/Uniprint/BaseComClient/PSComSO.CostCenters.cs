/*
 * The server-object calls of the cost-centre folders: the OCS master data (which cost centres stand for the
 * main database, the placeholder and the CRS mapping), the charging rates of a folder given by a charging
 * model that may be none, and the renaming of a charging model in the rule sets and print events.
 */
namespace PSComSO.Security.Admin
{
    using System;
    using System.Data;

    public static partial class AdministratorNet
    {
        /// <summary>The master data of the kind: a DesiredImplOfr for EquitrackOcsType.DesiredImpl.</summary>
        public static object DbGetOCSMasterData(int clientId, ElteLix.Uniprint.BaseComClient.EquitrackOcsType type)
        {
            DataTable table = Call(clientId, "DbGetOCSMasterData", (int)type);
            DataRow row = table.Rows.Count == 0 ? null : table.Rows[0];
            return new ElteLix.Uniprint.BaseComClient.DesiredImplOfr(row);
        }

        public static void DbSetCatChargeRates(int clientId, int folderId, int? chargingModelId, string rateName)
        {
            Call(clientId, "DbSetCatChargeRates", folderId, chargingModelId, rateName);
        }

        /// <summary>Renames the charging model in the rule sets that name it.</summary>
        public static void DbUpdateChargingModelRuleSetNames(int clientId, string previousName, string name)
        {
            Call(clientId, "DbUpdateChargingModelRuleSetNames", previousName, name);
        }

        /// <summary>Renames the charging model in the print events that name it.</summary>
        public static void DbUpdateChargingModelNameInPrintEvents(int clientId, string previousName, string name)
        {
            Call(clientId, "DbUpdateChargingModelNameInPrintEvents", previousName, name);
        }
    }
}

namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Data;

    /// <summary>The kinds of OCS master data the server keeps.</summary>
    public enum EquitrackOcsType
    {
        DesiredImpl = 0
    }

    /// <summary>A cost centre the master data names: its id and its folder (category); no id for none.</summary>
    public class OcsCostCenter
    {
        public OcsCostCenter(int? id, int? folderId)
        {
            Id = id;
            FolderId = folderId;
        }

        public int? Id { get; private set; }
        public int? FolderId { get; private set; }
    }

    /// <summary>The cost centres of the desired implementation: the main database's (none in a system that does
    /// not merge), the placeholder's and the one the CRS maps to.</summary>
    public class DesiredImplOfr
    {
        public DesiredImplOfr(DataRow row)
        {
            MainDatabaseId = Value(row, "MainDatabaseId");
            DummyId = Value(row, "DummyId");
            CRSMappedCostCenterId = Value(row, "CRSMappedCostCenterId");
            MainDatabase = MainDatabaseId.HasValue ? new OcsCostCenter(MainDatabaseId, Value(row, "MainDatabaseFolderId")) : null;
            Dummy = new OcsCostCenter(DummyId, Value(row, "DummyFolderId"));
        }

        public int? MainDatabaseId { get; private set; }
        public int? DummyId { get; private set; }
        public int? CRSMappedCostCenterId { get; private set; }
        public OcsCostCenter MainDatabase { get; private set; }
        public OcsCostCenter Dummy { get; private set; }

        private static int? Value(DataRow row, string column)
        {
            return row == null || !row.Table.Columns.Contains(column) || row[column] is DBNull ? (int?)null : Convert.ToInt32(row[column]);
        }
    }
}
