namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    public partial class PrintGroup
    {
        /// <summary>The stored procedures of the print groups; the database client reads, creates, updates and deletes through them.</summary>
        public enum ProcedureEnum
        {
            proc_PrintGroup,
            proc_PrintGroupGetQueues,
            proc_PrintGroupGetPrinterByPrintGroup,
            proc_PrintGroupUpdatePrinterInsert
        }

        /// <summary>Whether the group's queues take its package settings (a queue reads it as its CopySettings).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool CopySettings { get; set; }
    }
}
