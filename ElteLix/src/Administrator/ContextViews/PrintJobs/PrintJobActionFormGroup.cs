/*
 * Sections of a print job action form: destination, charged user and job password.
 */
namespace ElteLix.Administrator.ContextViews.PrintJobs
{
    public enum PrintJobActionFormGroup
    {
        Destination,
        ChargeUser,
        JobPassword
    }
}
