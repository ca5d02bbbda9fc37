using System.Resources;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// The texts of the print-job and question views: typed accessors over a ResourceManager; a name
    /// the resources do not hold stands for itself.
    /// </summary>
    public static class I18nStrings
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.ContextViews.I18nStrings", typeof(I18nStrings).Assembly);

        public static string btnFindUnprocessedPrintJobs { get { return ResourceLookup.Get(resourceManager, "btnFindUnprocessedPrintJobs"); } }
        public static string btnOK { get { return ResourceLookup.Get(resourceManager, "btnOK"); } }
        public static string couldNotAllMoveJobs { get { return ResourceLookup.Get(resourceManager, "couldNotAllMoveJobs"); } }
        public static string couldNotPrintSelectedJobs { get { return ResourceLookup.Get(resourceManager, "couldNotPrintSelectedJobs"); } }
        public static string errDeleteqQueuedpJobsWhenPrinterIsUnknownOrOffline { get { return ResourceLookup.Get(resourceManager, "errDeleteqQueuedpJobsWhenPrinterIsUnknownOrOffline"); } }
        public static string errQueuedPrintJobContentNotFound { get { return ResourceLookup.Get(resourceManager, "errQueuedPrintJobContentNotFound"); } }
        public static string errServerGroupPermissionDenied { get { return ResourceLookup.Get(resourceManager, "errServerGroupPermissionDenied"); } }
        public static string grpDeviceHistorySelectPrintServers { get { return ResourceLookup.Get(resourceManager, "grpDeviceHistorySelectPrintServers"); } }
        public static string jobMoveToPrintGroup { get { return ResourceLookup.Get(resourceManager, "jobMoveToPrintGroup"); } }
        public static string jobMoveToPrinter { get { return ResourceLookup.Get(resourceManager, "jobMoveToPrinter"); } }
        public static string lblLanguageSelectionWarning { get { return ResourceLookup.Get(resourceManager, "lblLanguageSelectionWarning"); } }
        public static string lblSaveSpoolFileSaveSuccessful { get { return ResourceLookup.Get(resourceManager, "lblSaveSpoolFileSaveSuccessful"); } }
        public static string lblSaveSpoolFileSpoolFileLocation { get { return ResourceLookup.Get(resourceManager, "lblSaveSpoolFileSpoolFileLocation"); } }
        public static string numPrintJobsFound { get { return ResourceLookup.Get(resourceManager, "numPrintJobsFound"); } }
        public static string onePrintJobFound { get { return ResourceLookup.Get(resourceManager, "onePrintJobFound"); } }
        public static string pageLanguageSelection { get { return ResourceLookup.Get(resourceManager, "pageLanguageSelection"); } }
        public static string pageLanguageSelectionTitle { get { return ResourceLookup.Get(resourceManager, "pageLanguageSelectionTitle"); } }
        public static string pageSaveSpoolFile { get { return ResourceLookup.Get(resourceManager, "pageSaveSpoolFile"); } }
        public static string printJob { get { return ResourceLookup.Get(resourceManager, "printJob"); } }
        public static string printingPrintJobs { get { return ResourceLookup.Get(resourceManager, "printingPrintJobs"); } }
        public static string someActionsCouldNotBePerformedNoBillingOrPrint { get { return ResourceLookup.Get(resourceManager, "someActionsCouldNotBePerformedNoBillingOrPrint"); } }
        public static string warning { get { return ResourceLookup.Get(resourceManager, "warning"); } }
    }
}
