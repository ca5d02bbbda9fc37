/*
 * The context names of the data views, by data object: a scope node tags itself "Context:" + CONTEXT_NAME,
 * the name its ReferenceTypePermission demands (the node's own name where it demands none).
 */
namespace ElteLix.Administrator.ContextViews.DataObjects
{
    public static class DataAccessTimesObject { public const string CONTEXT_NAME = "Access Times"; }
    public static class DataLicenceLimitObject { public const string CONTEXT_NAME = "License Limits"; }
    public static class DataExportProfileObject { public const string CONTEXT_NAME = "Data Export Profiles"; }
    public static class DataScriptObject { public const string CONTEXT_NAME = "Scripts"; }
    public static class DataPromptObject { public const string CONTEXT_NAME = "Prompts"; }
    public static class DataUniprintGlobalSettings { public const string CONTEXT_NAME = "Uniprint Global Settings"; }
    public static class DataPrintGroup { public const string CONTEXT_NAME = "Print Groups"; }
    public static class DataDevice { public const string CONTEXT_NAME = "Devices"; }
    public static class DataQueue { public const string CONTEXT_NAME = "Queues"; }
    public static class DataGroupObject { public const string CONTEXT_NAME = "User Groups"; }
    public static class ExportProfilesObject { public const string CONTEXT_NAME = "Export Profiles"; }
    public static class ImportProfilesObject { public const string CONTEXT_NAME = "Import Profiles"; }
    public static class DataCostCenterObject { public const string CONTEXT_NAME = "Charging Models"; }
    public static class DataThirdPartyContext { public const string CONTEXT_NAME = "Third Party Charges"; }
    public static class DataDiscountRate { public const string CONTEXT_NAME = "Discount Rate Schedules"; }
    public static class DataBank { public const string CONTEXT_NAME = "Banks"; }
    public static class DataPopupQuestion { public const string CONTEXT_NAME = "Popup Questions"; }
    public static class DataReleaseStation { public const string CONTEXT_NAME = "Release Stations"; }
    public static class DataHolidayGroup { public const string CONTEXT_NAME = "Holidays"; }
    public static class DataEnvironment { public const string CONTEXT_NAME = "Environments"; }
    public static class DataStartupNotice { public const string CONTEXT_NAME = "Uniprint Start-Up Notice"; }
    public static class DataSignupGlobal { public const string CONTEXT_NAME = "Self Assign Settings"; }
    public static class DataBranch { public const string CONTEXT_NAME = "Branches"; }
}
