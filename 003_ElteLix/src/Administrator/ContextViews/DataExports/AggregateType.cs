namespace ElteLix.Administrator.ContextViews.DataExports
{
    public enum AggregateType
    {
        DateTime,
        Summable,
        Countable,
    }
}
