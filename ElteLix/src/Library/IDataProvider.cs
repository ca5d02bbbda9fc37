/*
 * Supplies a database connection and the prefix used for parameter names.
 */
namespace ElteLix.Library
{
    using System.Data.Common;

    public interface IDataProvider
    {
        string ParameterPrefix { get; }
        DbConnection Connection { get; }
    }

}
