namespace ElteLix.Administrator.ContextViews
{
    /// <summary>How a property of a row-backed data object may be accessed.</summary>
    public enum PSAccessType
    {
        ReadWrite,
        Read,
        ReadOnly
    }
}
