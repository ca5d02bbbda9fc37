namespace ElteLix.Shared.Controls
{
    /// <summary>
    /// Names of SQL servers as connection strings and reports take them.
    /// </summary>
    public static class SqlUtils
    {
        /// <summary>The server's name, or its named-pipe address when it is reached over named pipes.</summary>
        public static string BuildSqlServerName(string server, bool useNamedPipes, string namedPipe)
        {
            if (!useNamedPipes || string.IsNullOrEmpty(namedPipe))
                return server;
            return @"np:\\" + server + @"\pipe\" + namedPipe;
        }
    }
}
