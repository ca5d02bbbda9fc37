namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>The state of the archive task behind the archive action.</summary>
    public enum TaskState
    {
        Hidden,
        Waiting,
        Running,
        Paused
    }
}
