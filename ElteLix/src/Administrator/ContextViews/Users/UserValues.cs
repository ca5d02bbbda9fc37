using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>The purses a user's amounts belong to.</summary>
    public enum CurrencyType
    {
        TechnologyPurse,
        UserPurse,
        TuitionPurse
    }

    /// <summary>What a purse's resources are counted in.</summary>
    public enum CostCenterResourceType
    {
        Currency,
        PagesAndCurrency
    }

    /// <summary>Amounts as the user view shows them, in the current culture's currency.</summary>
    internal static class Money
    {
        /// <summary>The ISO code of the current culture's currency.</summary>
        public static string CURRENCY_CODE
        {
            get { return System.Globalization.RegionInfo.CurrentRegion.ISOCurrencySymbol; }
        }

        /// <summary>The amount as the database takes it (0 for none).</summary>
        public static double ToDouble(double? amount, CurrencyType purse)
        {
            return amount ?? 0d;
        }

        public static string ToString(double amount)
        {
            return amount.ToString("C");
        }

        public static string ToString(double amount, CurrencyType purse)
        {
            return ToString(amount);
        }

        /// <summary>The amount as entered (no currency sign); empty for none.</summary>
        public static string FormatAmount(double? amount, CurrencyType purse)
        {
            return amount.HasValue ? amount.Value.ToString("N2") : string.Empty;
        }
    }

    /// <summary>Value helpers of the user object.</summary>
    internal static class PSLib
    {
        /// <summary>Whether the other object is one of the same type that the comparison finds equal.</summary>
        public static bool StructuralEqualityHashCode<T>(T self, object other, Func<T, T, bool> equal) where T : class
        {
            T that = other as T;
            return that != null && (ReferenceEquals(self, that) || equal(self, that));
        }

        public static int StructuralHashCode<T>(T self, Func<T, object> key)
        {
            object value = key(self);
            return value == null ? 0 : value.GetHashCode();
        }

        public static bool IsValid(object value)
        {
            return value != null;
        }

        /// <summary>Whether nothing ahead is in the way: none of the items matches (the role list of a user shows the
        /// roles unless the user's group resets the privileges from its role).</summary>
        public static bool LookAhead<T>(IEnumerable<T> items, Func<T, bool> match)
        {
            return items == null || !items.Any(match);
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    internal static class DataTypeConverter
    {
        /// <summary>The column's value as T; the default for a null or missing value.</summary>
        public static T ConvertTo<T>(object value, T defaultValue)
        {
            return value == null || value == DBNull.Value ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    internal static class PSConvert
    {
        /// <summary>A card id as the bytes of its text (null for none).</summary>
        public static byte[] ToByteArray(string value)
        {
            return string.IsNullOrEmpty(value) ? null : System.Text.Encoding.UTF8.GetBytes(value);
        }

        public static string ToString(DateTime value)
        {
            return value.ToString("g");
        }
    }

    /// <summary>Whether a user's data object raises alerts (a user without a logon name never does).</summary>
    internal static class PrimaryDataObjectAlerts
    {
        static PrimaryDataObjectAlerts()
        {
            UserEnabled = true;
        }

        public static bool UserEnabled { get; set; }
    }

    /// <summary>Runs a stored procedure on the command, with its parameters given as name, value pairs.</summary>
    internal static class CallUtility
    {
        /// <summary>Turns a database error into the exception the caller reports (the error itself by default).</summary>
        public static Func<System.Data.SqlClient.SqlException, Exception> DatabaseTranslation { get; set; }

        /// <summary>Runs the command; a database error is thrown as DatabaseTranslation turns it.</summary>
        public static T Translate<T>(Func<T> run)
        {
            try
            {
                return run();
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                Exception translated = DatabaseTranslation == null ? e : DatabaseTranslation(e);
                if (translated == e)
                    throw;
                throw translated;
            }
        }

        public static IDataReader ExecuteReader(IDbCommand command, string procedure, params object[] parameters)
        {
            command.CommandText = procedure;
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Clear();
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = (string)parameters[i];
                parameter.Value = parameters[i + 1] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return Translate(command.ExecuteReader);
        }

        /// <summary>The same on a new command of the connection, in the transaction that WithTransaction runs.</summary>
        public static IDataReader ExecuteReader(IDbConnection connection, string procedure, params object[] parameters)
        {
            return ExecuteReader(connection.OpenCommand(WithTransaction.Current), procedure, parameters);
        }
    }

    /// <summary>Runs the work in one transaction on the client's database connection: committed when it returns, else rolled back.</summary>
    internal static class WithTransaction
    {
        public static void Do(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient, Action<IDbConnection, IDbTransaction> work)
        {
            IDbConnection connection = dbClient.Connection;
            if (connection.State != ConnectionState.Open)
                connection.Open();
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                Current = transaction;
                try
                {
                    work(connection, transaction);
                    transaction.Commit();
                }
                finally
                {
                    Current = null;
                }
            }
        }

        /// <summary>The transaction the work of this thread runs in.</summary>
        [ThreadStatic]
        internal static IDbTransaction Current;
    }

    /// <summary>Commands on the user's database connection.</summary>
    internal static class CommandExtensions
    {
        public static IDbCommand OpenCommand(this IDbConnection connection, IDbTransaction transaction)
        {
            IDbCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandType = CommandType.StoredProcedure;
            return command;
        }

        public static IDbCommand OpenCommand(this ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            if (dbClient.Connection.State != ConnectionState.Open)
                dbClient.Connection.Open();
            return dbClient.Connection.OpenCommand(null);
        }

        /// <summary>Runs the command, writing it to the trace first; a database error is thrown as CallUtility translates it.</summary>
        public static int ExecuteNonQueryWithLogging(this IDbCommand command)
        {
            System.Diagnostics.Trace.WriteLine(command.CommandText);
            return CallUtility.Translate(command.ExecuteNonQuery);
        }

        /// <summary>Adds parameters given as pairs: a name (starting with @) and its value, in either order.</summary>
        public static void AddParameters(this IDbCommand command, params object[] pairs)
        {
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                bool nameFirst = pairs[i] is string && ((string)pairs[i]).StartsWith("@");
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = (string)(nameFirst ? pairs[i] : pairs[i + 1]);
                parameter.Value = (nameFirst ? pairs[i + 1] : pairs[i]) ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
        }
    }

    /// <summary>Runs a piece of the user's database work.</summary>
    internal static class Work
    {
        public static void Do(Action work)
        {
            work();
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Users
{
    using System.Collections.Generic;
    using System.Data;
    using ElteLix.Administrator.ContextViews.CostCenters;

    /// <summary>The cost centres a user's computers are constrained to, as the update procedure keeps them.</summary>
    internal static class PrincipalConstraint
    {
        /// <summary>Clears the user's constraints through the procedure (no cost centre).</summary>
        public static void Populate(IDbConnection connection, User user, string procedure)
        {
            using (CallUtility.ExecuteReader(connection, procedure, "@user_id", user.Id, "@cost_center_id", null))
            {
            }
        }

        /// <summary>Adds each checked cost centre to the user's constraints through the same procedure.</summary>
        public static void InsertParameters(IDbConnection connection, int userId, IEnumerable<IEnumerable<CostCenter>> checks)
        {
            foreach (IEnumerable<CostCenter> constraint in checks)
                foreach (CostCenter costCenter in constraint)
                    using (CallUtility.ExecuteReader(connection, "sp_update_user_computer_constraint", "@user_id", userId, "@cost_center_id", costCenter.Id))
                    {
                    }
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Users
{
    using System;
    using System.Collections.Generic;

    /// <summary>A privilege of a user: its id, the group it belongs to, and whether the user overrides the role's value.</summary>
    internal class Privilege
    {
        public int Id { get; set; }
        public int Group { get; set; }
        public bool Override { get; set; }
    }

    /// <summary>The group of a privilege: the privilege ids are numbered by thousands, one thousand a group.</summary>
    internal class PrivilegeGroup
    {
        public int Id { get; private set; }

        public static PrivilegeGroup Get(int privilegeId)
        {
            return privilegeId < 1000 ? null : new PrivilegeGroup { Id = privilegeId / 1000 };
        }
    }

    /// <summary>A user's privileges.</summary>
    internal class PrivilegeList : List<Privilege>
    {
        /// <summary>Removes the entries of the privilege.</summary>
        public int RemoveAll(int privilegeId)
        {
            return RemoveAll(p => p.Id == privilegeId);
        }
    }

    /// <summary>Small steps on any value: run an action on it, or make it when it is missing.</summary>
    internal static class ValueExtensions
    {
        public static void Do<T>(this T value, Action<T> action)
        {
            action(value);
        }

        public static T With<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }

        public static T Acquire<T>(this T value, Func<T> make) where T : class
        {
            return value ?? make();
        }
    }
}
