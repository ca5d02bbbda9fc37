namespace ElteLix.Administrator
{
    using System;
    using System.Data;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>
    /// Runs commands with a database client.
    /// </summary>
    public interface IDBClientManager
    {
        void DoCommand(Action<PSComDBClient> command);
    }

    /// <summary>
    /// Database clients for the console's views: each command gets a client of its own, closed after it.
    /// </summary>
    public static class BaseClientFactory
    {
        public static IDBClientManager NewClient()
        {
            return new ClientManager();
        }

        private class ClientManager : IDBClientManager
        {
            public void DoCommand(Action<PSComDBClient> command)
            {
                using (PSComDBClient client = DB.GetClient())
                    command(client);
            }
        }
    }

    /// <summary>
    /// The database client of the server the console is set up for, and new rows of the tables the console keeps.
    /// </summary>
    public static class DB
    {
        public static PSComDBClient GetClient()
        {
            return new PSComDBClient();
        }

        public static DataRow NewDataRow<T>() where T : DataTable, new()
        {
            return new T().NewRow();
        }
    }
}
