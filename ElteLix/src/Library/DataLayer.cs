/*
 * Wraps ADO.NET work against the connection of an IDataProvider and a DataSet. The static helpers
 * run single commands: they open the connection only when it was closed and restore that state
 * afterwards through the QuietOpen/QuietClose pair. A shared static timeout applies unless a call
 * passes its own. The instance methods fill DataSet tables from data adapters and push changes
 * back, optionally inside one transaction. They also keep lists of SelectCommand and StoredProc
 * objects that can be looked up by index or name.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

namespace ElteLix.Library
{
  /// <summary>
  /// The DataLayer class provides the ability to perform all necessary actions on a database.
  /// It can invoke <see cref="M:System.Data.Common.DataAdapter.Fill(System.Data.DataTable)" /> statements,
  /// execute stored procedures and perform updates to a 
  /// <see cref="T:System.Data.DataSet" />.
  /// </summary>
  public class DataLayer
  {
    private DataSet dataSet;
    /// <summary>
    /// Supplies Connection. The parameterless constructor leaves it null, so it must be assigned
    /// before any instance method that uses the connection.
    /// </summary>
    private IDataProvider dataProvider;
    private ArrayList selectCommands;
    private ArrayList storedProcs;

    public DataLayer() : this(null, null)
    { }

    public DataLayer(DataSet dataSet, IDataProvider dataProvider)
    {
      this.dataSet = dataSet;
      this.dataProvider = dataProvider;
      this.selectCommands = new ArrayList();
      this.storedProcs = new ArrayList();
    }

    #region Static Members

    /// <summary>
    /// This is static, so a change made through CommandTimeout applies to every DataLayer call that
    /// does not pass its own timeout.
    /// </summary>
    private static int commandTimeout = 30; /* Default */

    public static int CommandTimeout
    {
      get { return commandTimeout; }
      set { commandTimeout = value; }
    }

    public static DbCommand CloneCommand(DbCommand command)
    {
      // The copy is created through DBProviderFactories.Factory for the source connection. It gets
      // its own connection from CloneConnection, which copies only the connection string and
      // leaves the new connection unopened.
      DbCommand clonedCommand = DBProviderFactories.Factory(command.Connection).CreateCommand();
      clonedCommand.CommandText = command.CommandText;
      clonedCommand.CommandTimeout = command.CommandTimeout;
      clonedCommand.CommandType = command.CommandType;
      clonedCommand.Connection = CloneConnection(command.Connection);
      clonedCommand.UpdatedRowSource = command.UpdatedRowSource;
      foreach (DbParameter parameter in command.Parameters)
      {
        DbParameter clonedParameter = clonedCommand.CreateParameter();
        clonedParameter.DbType = parameter.DbType;
        clonedParameter.Direction = parameter.Direction;
        clonedParameter.ParameterName = parameter.ParameterName;
        clonedParameter.Precision = parameter.Precision;
        clonedParameter.Scale = parameter.Scale;
        clonedParameter.Size = parameter.Size;
        clonedParameter.SourceColumn = parameter.SourceColumn;
        clonedParameter.SourceColumnNullMapping = parameter.SourceColumnNullMapping;
        clonedParameter.SourceVersion = parameter.SourceVersion;
        clonedParameter.Value = parameter.Value;
        clonedCommand.Parameters.Add(clonedParameter);
      }

      return clonedCommand;
    }

    public static DbConnection CloneConnection(DbConnection connection)
    {
      DbConnection cloned = DBProviderFactories.Factory(connection).CreateConnection();
      cloned.ConnectionString = connection.ConnectionString;
      return cloned;
    }

    public static int ExecuteNonQuery(DbCommand command)
    {
      // int.MinValue is the sentinel for no explicit timeout, and the overload below replaces it
      // with the static CommandTimeout.
      return ExecuteNonQuery(command, int.MinValue);
    }

    public static int ExecuteNonQuery(DbCommand command, int commandTimeout)
    {
      ConnectionState oldState = QuietOpen(command.Connection);
      if (commandTimeout != int.MinValue)
      {
        command.CommandTimeout = commandTimeout;
      }
      else
      {
        command.CommandTimeout = DataLayer.commandTimeout;
      }

      int ret;
      try
      {
        ret = command.ExecuteNonQuery();
      }
      finally
      {
        // QuietClose runs in finally, so the connection is closed even when the command throws,
        // but only if QuietOpen opened it.
        QuietClose(command.Connection, oldState);
      }
      return ret;
    }

    public static DbDataReader ExecuteReader(DbCommand command)
    {
      return ExecuteReader(command, CommandBehavior.Default, int.MinValue);
    }

    public static DbDataReader ExecuteReader(DbCommand command, int commandTimeout)
    {
      return ExecuteReader(command, CommandBehavior.Default, commandTimeout);
    }

    public static DbDataReader ExecuteReader(DbCommand command, CommandBehavior behavior)
    {
      return ExecuteReader(command, behavior, int.MinValue);
    }

    public static DbDataReader ExecuteReader(DbCommand command, CommandBehavior behavior, int commandTimeout)
    {
      ConnectionState oldState = QuietOpen(command.Connection);
      if (commandTimeout != int.MinValue)
      {
        command.CommandTimeout = commandTimeout;
      }
      else
      {
        command.CommandTimeout = DataLayer.commandTimeout;
      }
      DbDataReader reader;
      try
      {
        // When this call opened the connection, CloseConnection is added so that disposing the
        // reader closes it. The connection can't be closed here because the reader still needs it,
        // so it is closed only on the error path.
        reader = command.ExecuteReader(oldState == ConnectionState.Closed ? behavior | CommandBehavior.CloseConnection : behavior);
      }
      catch
      {
        QuietClose(command.Connection, oldState);
        throw;
      }
      return reader;
    }

    public static object ExecuteScalar(DbCommand command)
    {
      return ExecuteScalar(command, int.MinValue);
    }

    public static object ExecuteScalar(DbCommand command, int commandTimeout)
    {
      ConnectionState oldState = QuietOpen(command.Connection);
      if (commandTimeout != int.MinValue)
      {
        command.CommandTimeout = commandTimeout;
      }
      else
      {
        command.CommandTimeout = DataLayer.commandTimeout;
      }
      object ret;
      try
      {
        ret = command.ExecuteScalar();
      }
      finally
      {
        QuietClose(command.Connection, oldState);
      }
      return ret;
    }

    public static void QuietClose(DbConnection connection, ConnectionState originalState)
    {
      // A connection the caller already had open stays open. For example, QuietOpen on an open
      // connection returns Open, and this call then does nothing.
      if (originalState == ConnectionState.Closed)
      {
        connection.Close();
      }
    }

    public static ConnectionState QuietOpen(DbConnection connection)
    {
      ConnectionState oldState = connection.State;
      // Only the Closed state triggers Open. Any other state is returned unchanged for the caller
      // to pass to QuietClose.
      if (oldState == ConnectionState.Closed)
      {
        connection.Open();
      }

      return oldState;
    }
    #endregion

    #region Instance Members

    public DataSet DataSet
    {
      get { return this.dataSet; }
      set { this.dataSet = value; }
    }

    public IDataProvider DataProvider
    {
      get { return this.dataProvider; }
      set { this.dataProvider = value; }
    }

    public DbConnection Connection
    {
      get { return this.dataProvider.Connection; }
    }

    public ArrayList SelectCommands
    {
      get { return this.selectCommands; }
    }

    public ArrayList StoredProcs
    {
      get { return this.storedProcs; }
    }

    public SelectCommand GetSelectCommand(int index)
    {
      // The as cast returns null for an entry that is not a SelectCommand, and an out-of-range
      // index throws.
      return this.selectCommands[index] as SelectCommand;
    }

    public SelectCommand GetSelectCommand(string tableName)
    {
      // Matches TableName with an ordinal, case-insensitive comparison. The first match wins and
      // null means none was found. Every entry must be a SelectCommand, or the cast throws.
      for (int i = 0; i < this.selectCommands.Count; i++)
      {
        if (String.Compare(((SelectCommand)selectCommands[i]).TableName, tableName, StringComparison.OrdinalIgnoreCase) == 0)
        {
          return ((SelectCommand)selectCommands[i]);
        }
      }

      return null;
    }

    public StoredProc GetStoredProc(int index)
    {
      return this.storedProcs[index] as StoredProc;
    }

    public StoredProc GetStoredProc(string storedProcName)
    {
      // Same lookup as GetSelectCommand by name, but on StoredProcName.
      for (int i = 0; i < this.storedProcs.Count; i++)
      {
        if (String.Compare(((StoredProc)storedProcs[i]).StoredProcName, storedProcName, StringComparison.OrdinalIgnoreCase) == 0)
        {
          return ((StoredProc)storedProcs[i]);
        }
      }

      return null;
    }

    public void QuietClose(ConnectionState originalState)
    {
      DataLayer.QuietClose(this.Connection, originalState);
    }

    public ConnectionState QuietOpen()
    {
      return DataLayer.QuietOpen(this.Connection);
    }

    public int Select(DbDataAdapter dataAdapter, bool clearTables)
    {
      ConnectionState oldState = QuietOpen();

      if (clearTables == true)
      {
        // Each adapter targets the DataSet table named by its first table mapping. With
        // clearTables set, that table must already exist, because it is cleared before Fill runs.
        this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].Clear();
      }

      int i = dataAdapter.Fill(this.DataSet, dataAdapter.TableMappings[0].DataSetTable);
      // AcceptChanges marks the fetched rows Unchanged, so a later Update does not send them back
      // as inserts.
      this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].AcceptChanges();
      QuietClose(oldState);
      return i;
    }

    public int Select(DbDataAdapter[] dataAdapters, bool clearTables)
    {
      ConnectionState oldState = QuietOpen();

      int recordCount = 0;

      foreach (DbDataAdapter dataAdapter in dataAdapters)
      {
        if (clearTables == true)
        {
          this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].Clear();
        }

        // The return value is the sum of the row counts that each Fill reported.
        recordCount = recordCount + dataAdapter.Fill(this.DataSet, dataAdapter.TableMappings[0].DataSetTable);
        this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].AcceptChanges();
      }

      QuietClose(oldState);
      return recordCount;
    }

    public int Select(DbDataAdapterCollection dataAdapters, bool clearTables)
    {
      ConnectionState oldState = QuietOpen();

      int recordCount = 0;

      foreach (DbDataAdapter dataAdapter in dataAdapters)
      {
        if (clearTables == true)
        {
          this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].Clear();
        }

        recordCount = recordCount + dataAdapter.Fill(this.DataSet, dataAdapter.TableMappings[0].DataSetTable);
        this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].AcceptChanges();
      }

      QuietClose(oldState);
      return recordCount;
    }

    public int Update(DbDataAdapter dataAdapter, DataRow dataRow) 
    {
      // Sends a single row through the adapter with no transaction attached.
      return Update(dataAdapter, dataRow, null);
    }

    public int Update(DbDataAdapter dataAdapter, bool beginTransaction) 
    {
      return Update(new DbDataAdapter[] { dataAdapter }, beginTransaction);
    }

    public int Update(DbDataAdapter[] dataAdapters, bool beginTransaction) 
    {
      return Update(new DbDataAdapterCollection(dataAdapters), beginTransaction);
    }

    public int Update(DbDataAdapterCollection dataAdapters, bool beginTransaction) 
    {
      ConnectionState oldState = QuietOpen();

      DbTransaction transaction = null;

      if (beginTransaction == true)
      {
        // One transaction covers all adapters, so a failure in any of them also rolls back the
        // changes of the adapters already updated.
        transaction = this.Connection.BeginTransaction();
      }

      int recordCount;
      try
      {
        // The count is the total row count of the target tables after updating, not the number of
        // rows the database changed.
        recordCount = Update(dataAdapters, transaction);

        if (beginTransaction == true)
        {
          if (recordCount < 0)
          {
            transaction.Rollback();
          }
          else
          {
            transaction.Commit();
          }
        }
      }
      catch
      {
        // On any exception the transaction is rolled back and the exception is rethrown. The
        // finally block then disposes the transaction and restores the connection state.
        if (transaction != null)
        {
          transaction.Rollback();
        }
        throw;
      }
      finally
      {
        if (transaction != null)
        {
          transaction.Dispose();
        }
        QuietClose(oldState);
      }

      return recordCount;
    }

    private static int Update(DbDataAdapter dataAdapter, DataRow dataRow, DbTransaction transaction) 
    {
      if (transaction != null)
      {
        // When a transaction is given, the adapter's insert, update and delete commands must all
        // be set, because each one is assigned here.
        dataAdapter.InsertCommand.Transaction = transaction;
        dataAdapter.UpdateCommand.Transaction = transaction;
        dataAdapter.DeleteCommand.Transaction = transaction;
      }

      return dataAdapter.Update(new DataRow[] { dataRow });
    }

    private int Update(DbDataAdapterCollection dataAdapters, DbTransaction transaction) 
    {
      int recordCount = 0;
      foreach(DbDataAdapter dataAdapter in dataAdapters)
      {
        if (transaction != null)
        {
          dataAdapter.InsertCommand.Transaction = transaction;
          dataAdapter.UpdateCommand.Transaction = transaction;
          dataAdapter.DeleteCommand.Transaction = transaction;
        }

        dataAdapter.Update(this.DataSet, dataAdapter.TableMappings[0].DataSetTable);
        recordCount = recordCount + this.DataSet.Tables[dataAdapter.TableMappings[0].DataSetTable].Rows.Count;
      }

      return recordCount;
    }

    public virtual object SyncRoot
    {
      // Returns the instance itself as the lock object for callers that synchronise access.
      get { return this; }
    }

    #endregion
  }
}
