/*
 * Which action a print job form performs: print, change print group or reprint.
 */
namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public enum PrintJobActionFormType
    {
        PrintJob,
        ChangePrintGroup,
        ReprintJob
    }
}
