namespace ElteLix.Administrator.ContextViews.Servers
{
    public partial class Server
    {
        /// <summary>The columns of a server row that other rows refer to, by their database names.</summary>
        public static class ColumnName
        {
            public const string id = "id";
            public const string management_zone = "management_zone";
        }
    }
}
