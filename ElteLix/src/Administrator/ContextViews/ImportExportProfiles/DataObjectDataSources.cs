/*
 * The statements and column names through which export profiles are read and written
 * (table EXPORTPROFILE); values go in as @p0, @p1, ... in the order the callers pass them.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public static class DataObjectDataSources
    {
        public const string ExportProfilesGetAll =
            "SELECT ID, TIMESTAMP, NAME, CHARGINGMODEL_ID, ACTIVECOSTCENTERONLY, RESETSTATISTICS, TARGET FROM EXPORTPROFILE";

        public const string ExportProfilesInsert =
            "INSERT INTO EXPORTPROFILE (NAME, TIMESTAMP) VALUES ('', randomblob(8)); SELECT MAX(ID) FROM EXPORTPROFILE";

        public const string ExportProfilesUpdate =
            "UPDATE EXPORTPROFILE SET NAME = @p1, CHARGINGMODEL_ID = @p2, ACTIVECOSTCENTERONLY = @p3, RESETSTATISTICS = @p4, TARGET = @p5 WHERE ID = @p0";

        public const string ExportProfilesDelete = "DELETE FROM EXPORTPROFILE WHERE ID = @p0";
    }

    public static class ExportProfilesMetaFields
    {
        public const string Id = "ID";
        public const string Timestamp = "TIMESTAMP";
        public const string Name = "NAME";
        public const string ChargingModelId = "CHARGINGMODEL_ID";
    }
}
