/*
 * Creates database parameters from a name and type, or by cloning an existing parameter.
 */
namespace ElteLix.Library
{
    using System.Data;
    using System.Data.Common;

    public interface IDbParameterFactory
    {
        DbParameter CloneParameter(DbParameter source);

        DbParameter CreateParameter(string name, DbType dbType);
    }    
}
