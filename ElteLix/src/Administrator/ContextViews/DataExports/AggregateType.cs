namespace ElteLix.Administrator.ContextViews.DataExports
{
    public enum AggregateType
    {
        DateTime,
        Summable,
        Countable,
        // The indexes of DataExportColumnGrouping's aggregate lists: count only, the summable set, the date/time set.
        Other = 0,
        Numeric = 1,
        Datetime = 2,
    }
}
