using ElteLix.Uniprint.BaseCom;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>The types of the values the zone queries bind to their '?' placeholders.</summary>
    internal enum KnownOsqlTypes
    {
        Integer,
        VarChar
    }

    internal static class AdmUtilities
    {
        /// <summary>A typed value for the next '?' placeholder of a query.</summary>
        public static PSComDBParameter CreateOsqlParameter(string name, KnownOsqlTypes type, object value)
        {
            return new PSComDBParameter("@" + name, value, type == KnownOsqlTypes.Integer ? PSComDataType.psAdInteger : PSComDataType.psAdVarWChar, 0);
        }
    }
}
