using System;
using System.Data;
using System.Data.Common;

namespace ElteLix.Library
{
    /// <summary>
    /// Provides a simple IDataCommand object for executing stored procedures.
    /// This class can be used as a base class for any stored procedure that has a 
    /// return value (which is the default for most Oracle procedures) and custom auditing.
    /// </summary>
    public class StoredProc
    {
        private DbCommand command;

        /// <summary>
        /// Initializes a new instance of the StoredProc class.
        /// </summary>
        public StoredProc()
        { }

        /// <summary>
        /// Initializes a new instance of the StoredProc class with the specified value of strongly typed DbCommand
        /// </summary>
        /// <param name="command">The strongly typed DbCommand containing the stored procedure</param>
        public StoredProc(DbCommand command)
        {
            this.command = command;
        }

        /// <summary>
        /// Clones the connection object.
        /// </summary>
        public void CloneConnection()
        {
            if (this.command.Connection != null && BaseDataAccess.DbProviderFactory != null)
            {
                ((IDbConnection)this.command.Connection).Open();
                var newConnection = (IDbConnection)BaseDataAccess.DbProviderFactory.CreateConnection();
                var cmdBuilder = BaseDataAccess.DbProviderFactory.CreateCommandBuilder();

                var connString = (string)((IDbConnection)this.command.Connection).ConnectionString.Clone();
                if (String.Compare(connString.Substring(0, 15).ToUpperInvariant(), "PASSWORD HACK;;") == 0)
                    connString = connString.Substring(15);

                newConnection.ConnectionString = connString;
                this.command.Connection = (DbConnection)newConnection;
                cmdBuilder.RefreshSchema();
            }
        }

        /// <summary>
        /// Attempts to cancel the execution of a command.
        /// </summary>
        public void Cancel()
        {
            if (this.command != null)
                ((IDbCommand)this.command).Cancel();
        }

        /// <summary>
        /// Executes a data command that does not return a result set.
        /// </summary>
        /// <returns></returns>
        public int ExecuteNonQuery()
        {
            return (command.ExecuteNonQuery());
        }

        /// <summary>
        /// Executes a data command that does not return a result set.
        /// </summary>
        /// <param name="commandTimeout">The wait time before terminating the attempt to execute the command and generating an error.</param>
        /// <returns></returns>
        public int ExecuteNonQuery(int commandTimeout)
        {
            this.command.CommandTimeout = commandTimeout;
            return (command.ExecuteNonQuery());
        }

        /// <summary>
        /// Executes a data command that returns a DataReader.
        /// </summary>
        /// <returns></returns>
        public DbDataReader ExecuteReader()
        {
            return (command.ExecuteReader());
        }

        /// <summary>
        /// Executes a data command that returns a DataReader.
        /// </summary>
        /// <param name="commandTimeout">The wait time before terminating the attempt to execute the command and generating an error.</param>
        /// <returns></returns>
        public DbDataReader ExecuteReader(int commandTimeout)
        {
            this.command.CommandTimeout = commandTimeout;
            return (command.ExecuteReader());
        }

        /// <summary>
        /// Executes a data command that returns a DataReader
        /// </summary>
        /// <param name="behavior">The action to take when the command is inprogress.</param>
        /// <returns></returns>
        public DbDataReader ExecuteReader(CommandBehavior behavior)
        {
            return (command.ExecuteReader(behavior));
        }

        /// <summary>
        /// Executes a data command that returns a DataReader
        /// </summary>
        /// <param name="behavior">The action to take when the command is inprogress.</param>
        /// <param name="commandTimeout">The wait time before terminating the attempt to execute the command and generating an error.</param>
        /// <returns></returns>
        public DbDataReader ExecuteReader(CommandBehavior behavior, int commandTimeout)
        {
            this.command.CommandTimeout = commandTimeout;
            return (command.ExecuteReader(behavior));
        }

        /// <summary>
        /// Executes the query and returns the first column of the first row in the
        /// result set returned by the query. Extra columns or rows are ignored.
        /// </summary>
        /// <returns></returns>
        public object ExecuteScalar()
        {
            return (command.ExecuteScalar());
        }

        /// <summary>
        /// Executes the query and returns the first column of the first row in the
        /// result set returned by the query. Extra columns or rows are ignored.
        /// </summary>
        /// <param name="commandTimeout">The wait time before terminating the attempt to execute the command and generating an error.</param>
        /// <returns></returns>
        public object ExecuteScalar(int commandTimeout)
        {
            this.command.CommandTimeout = commandTimeout;
            return (command.ExecuteScalar());
        }

        /// <summary>
        /// Clears all the parameters in the parameter collection
        /// </summary>
        public void ResetParameters()
        {
            this.command.Parameters.Clear();
        }

        /// <summary>
        /// Clones this command instance
        /// </summary>
        /// <returns>A clone of the command</returns>
        protected DbCommand CloneCommand()
        {
            return ((DbCommand)((ICloneable)this.command).Clone());
        }

        /// <summary>
        /// Gets the parameter at the specified index
        /// </summary>
        /// <param name="index">The index of the parameter whos value is being returned</param>
        /// <returns></returns>
        protected DbParameter GetParameter(int index)
        {
            return (this.command.Parameters[index]);
        }

        /// <summary>
        /// Gets or sets IDataCommand object representation of stored procedure.
        /// </summary>
        public DbCommand Command
        {
            get
            {
                return (this.command);
            }
            set
            {
                this.command = value;
            }
        }

        /// <summary>
        /// Gets the connection
        /// </summary>
        public DbConnection Connection
        {
            get
            {
                return (this.command.Connection);
            }
        }

        /// <summary>
        /// Gets the stored procedure name
        /// </summary>
        public string StoredProcName
        {
            get
            {
                return (this.command.CommandText);
            }
        }
    }
}
