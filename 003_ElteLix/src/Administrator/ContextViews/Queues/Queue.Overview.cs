namespace ElteLix.Administrator.ContextViews.Queues
{
    /// <summary>The queue as the output-management overview reads it: its row's fields by their column names.</summary>
    public partial class Queue
    {
        public string PrintServerName { get { return DBPrintServerName; } }
        public string QueueKey { get { return Key; } }
        public int id { get { return Id; } }
        public int printer { get { return RowValue("printer", 0); } }
        public int printing_style { get { return RowValue("printing_style", 0); } }
        public string job_control_jdf { get { return RowValue<string>("job_control_jdf", null); } }
        public bool other_pdl { get { return RowValue("other_pdl", false); } }
        public bool Hidden { get; set; }

        T RowValue<T>(string column, T defaultValue)
        {
            return DataRow == null ? defaultValue : PrintJobs.DataRowUtility.GetValue(DataRow, column, defaultValue);
        }
    }
}
