namespace ElteLix.Uniprint.BaseComClient
{
    using System.Collections.Generic;
    using System.Linq;
    using ElteLix.Com;

    /// <summary>The columns of the start-up notices the server keeps.</summary>
    public static class StartupNoticeData
    {
        public const string TimestampColumnName = "Timestamp";
        public const string IDColumnName = "Id";
        public const string NameColumnName = "Name";
        public const string DescriptionColumnName = "Description";
        public const string CaptionColumnName = "Caption";
        public const string OkButtonColumnName = "OkButton";
        public const string CancelButtonColumnName = "CancelButton";
    }

    /// <summary>The columns of the service types the server keeps.</summary>
    public static class ServiceTypeData
    {
        public const string TimestampColumnName = "Timestamp";
        public const string IdColumnName = "Id";
        public const string NameColumnName = "Name";
        public const string PortColumnName = "Port";
        public const string TimeoutColumnName = "Timeout";
    }

    /// <summary>The columns of the regular expressions the server keeps.</summary>
    public static class RegularExpressionData
    {
        public const string TimestampColumnName = "Timestamp";
        public const string IdColumnName = "Id";
        public const string OrderByColumnName = "OrderBy";
        public const string MatchColumnName = "Match";
        public const string PreMatchColumnName = "PreMatch";
        public const string PostMatchColumnName = "PostMatch";
    }

    /// <summary>
    /// The system settings' calls: start-up notices, service types and regular expressions. A call that is handed a
    /// data object sends the properties that the procedure names, under their names.
    /// </summary>
    public partial class PSComDBClient
    {
        private PSComTable ObjectProcedure(string procedure, object item, params string[] properties)
        {
            var parameters = new List<PSComDBParameter>();
            foreach (string property in properties)
                parameters.Add(new PSComDBParameter("@" + property, item.GetType().GetProperty(property).GetValue(item, null)));
            return Call(procedure, true, parameters);
        }

        public PSComTable StartupNoticeGetAll()
        {
            return Procedure("StartupNoticeGet", (object)null);
        }

        public PSComTable StartupNoticeGet(int id)
        {
            return Procedure("StartupNoticeGet", id);
        }

        public void StartupNoticeInsert(object notice)
        {
            ObjectProcedure("StartupNoticeInsert", notice, "Name", "Description", "Caption", "OkButton", "CancelButton");
        }

        public void StartupNoticeUpdate(object notice)
        {
            ObjectProcedure("StartupNoticeUpdate", notice, "Id", "Timestamp", "Name", "Description", "Caption", "OkButton", "CancelButton");
        }

        public void StartupNoticeDelete(object notice)
        {
            ObjectProcedure("StartupNoticeDelete", notice, "Id", "Timestamp");
        }

        public PSComTable ServiceTypeGetAll()
        {
            return Procedure("ServiceTypeGetAll");
        }

        public void ServiceTypeUpdate(object serviceType)
        {
            ObjectProcedure("ServiceTypeUpdate", serviceType, "Id", "Timestamp", "Name", "Port", "Timeout");
        }

        public PSComTable RegularExpressionGetAll()
        {
            return Procedure("RegularExpressionGetAll");
        }

        /// <summary>
        /// Makes room at the expression's place in the order.
        /// </summary>
        public void RegularExpressionRenumber(object expression)
        {
            ObjectProcedure("RegularExpressionRenumber", expression, "OrderBy");
        }

        public void RegularExpressionCreate(object expression)
        {
            ObjectProcedure("RegularExpressionCreate", expression, "OrderBy", "Match", "PreMatch", "PostMatch");
        }

        public void RegularExpressionUpdate(object expression)
        {
            ObjectProcedure("RegularExpressionUpdate", expression, "Id", "Timestamp", "OrderBy", "Match", "PreMatch", "PostMatch");
        }

        public void RegularExpressionDelete(object expression)
        {
            ObjectProcedure("RegularExpressionDelete", expression, "Id", "Timestamp");
        }
    }
}
