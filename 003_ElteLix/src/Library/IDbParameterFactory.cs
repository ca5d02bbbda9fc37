namespace ElteLix.Library
{
    using System.Data.Common;

    public interface IDbParameterFactory
    {
        DbParameter CloneParameter(DbParameter source);
    }    
}
