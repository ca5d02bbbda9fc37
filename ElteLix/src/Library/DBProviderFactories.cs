using System.Data.Common;

namespace ElteLix.Library
{
  /// <summary>
  /// Finds the provider factory of a connection.
  /// </summary>
  internal static class DBProviderFactories
  {
    public static DbProviderFactory Factory(DbConnection connection)
    {
      return DbProviderFactories.GetFactory(connection);
    }
  }

  /// <summary>
  /// The provider factory that stored procedures clone their connections with.
  /// </summary>
  public static class BaseDataAccess
  {
    public static DbProviderFactory DbProviderFactory { get; set; }
  }
}
