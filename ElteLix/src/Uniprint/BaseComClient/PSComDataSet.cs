namespace ElteLix.Uniprint.BaseComClient
{
    using System.Data;
    using System.Linq;

    /// <summary>
    /// A data set of the tables it is given.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class PSComDataSet : DataSet
    {
        public PSComDataSet(params DataTable[] tables)
        {
            foreach (DataTable table in tables)
                Tables.Add(table);
        }
    }

    /// <summary>
    /// The answer of a stored procedure that a connection's client calls with the parameters' names and values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class PSComDataTable : DataTable
    {
        public PSComDataTable(string procedure, PSComDBConnection connection, params object[] namesAndValues)
        {
            Merge(connection.Client.ExecuteDataTable(procedure, new object[] { CommandType.StoredProcedure }.Concat(namesAndValues).ToArray()));
        }
    }

    public static class PSComDBConnectionExtensions
    {
        /// <summary>
        /// Runs SQL or a stored procedure with the parameters' names and values; returns the count of rows changed.
        /// </summary>
        public static int ExecuteNonQuery(this PSComDBConnection connection, string text, CommandType type, params object[] namesAndValues)
        {
            return connection.Client.ExecuteNonQuery(text, new object[] { type }.Concat(namesAndValues).ToArray());
        }
    }
}
