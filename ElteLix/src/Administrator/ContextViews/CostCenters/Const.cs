/*
 * Column names of the cost-centre list and the keys of a data object's Metadata that hold its id and timestamp.
 */
namespace ElteLix.Administrator.ContextViews
{
    public static class Const
    {
        public const string colId = "Id";
        public const string colCategory = "Category";
        public const string colChargingModel = "ChargingModel";
        public const string colParentCost = "ParentCost";
        public const string colChildCost = "ChildCost";

        public const string mdIdKey = "Id";
        public const string mdTimestampKey = "Timestamp";
    }
}
