namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>What an archive column shows: a field of the row, or a value worked out from the row (an algorithm's).</summary>
    public static class ArchiveTableFormatFactory
    {
        public enum FieldDisplayItemType
        {
            Field,
            Algorithm
        }
    }
}
