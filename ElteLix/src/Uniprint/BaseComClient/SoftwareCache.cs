namespace ElteLix.Uniprint.BaseComClient
{
    /// <summary>
    /// The server's cache of its users' data.
    /// </summary>
    public static class SoftwareCache
    {
        /// <summary>
        /// Has the server reload its users' cached purse balances from the database (after the console changed them).
        /// </summary>
        public static void UpdateUserCache(PSComDBClient db)
        {
            db.ExecuteNonQuery("UpdateUserCache", System.Data.CommandType.StoredProcedure);
        }
    }
}
