using System;
using System.Configuration;
using System.Linq.Expressions;
using System.Net;

namespace ElteLix.Administrator.ContextViews.Servers
{
    /// <summary>The console's settings that pace the server status checks (milliseconds).</summary>
    internal enum NoyApplicationSetting
    {
        StatusCheckingDelay,
        ServerCheckingDelay
    }

    /// <summary>Reads a status-check setting from the console's application settings; 500 ms when unset.</summary>
    internal static class Utility
    {
        private const int DefaultDelay = 500;

        public static int GetNoyClientApplicationSettingInt(NoyApplicationSetting setting)
        {
            int value;
            return int.TryParse(ConfigurationManager.AppSettings[setting.ToString()], out value) ? value : DefaultDelay;
        }
    }

    /// <summary>The service type names of a server's services.</summary>
    internal static class ServiceType
    {
        public const string Components = "Components";
    }

    internal static class PropertyUtility
    {
        /// <summary>The name of the property the expression reads.</summary>
        public static string NameOf<T>(Expression<Func<T, object>> property)
        {
            Expression body = property.Body;
            if (body is UnaryExpression)
                body = ((UnaryExpression)body).Operand;
            return ((MemberExpression)body).Member.Name;
        }
    }

    internal static class NetUtility
    {
        /// <summary>Whether two machine names (host names, fully qualified names or addresses) name the same machine.</summary>
        public static bool AreMachinesTheSame(string first, string second)
        {
            if (string.Equals(first, second, StringComparison.OrdinalIgnoreCase))
                return true;
            if (IsLocal(first) && IsLocal(second))
                return true;
            return string.Equals(first.Split('.')[0], second.Split('.')[0], StringComparison.OrdinalIgnoreCase)
                && (first.IndexOf('.') < 0 || second.IndexOf('.') < 0);
        }

        private static bool IsLocal(string name)
        {
            IPAddress address;
            return string.Equals(name, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(name.Split('.')[0], Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(name, out address) && IPAddress.IsLoopback(address));
        }
    }
}
