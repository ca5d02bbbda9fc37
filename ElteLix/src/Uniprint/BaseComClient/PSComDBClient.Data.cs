namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using ElteLix.Com;
    using ElteLix.Uniprint.BaseCom;

    /// <summary>
    /// The database calls: each is one DB_EXECUTE packet to the server, which runs the SQL text or the procedure it
    /// names and answers with the tables, the count of rows changed, the last identity and the output values.
    ///   request: String database, String text, UInteger8 kind (0 SQL or procedure, 1 procedure), Int32 count,
    ///            per parameter String name, UInteger8 output, the value.
    ///   answer:  status, Int32 rows changed, Double last identity, Int32 count, per output String name and value,
    ///            Int32 count, per table Int32 rows and the table.
    /// </summary>
    public partial class PSComDBClient
    {
        public const string ExecuteVerbName = "DB_EXECUTE";

        private string describedProcedure;
        private readonly List<PSComDBParameter> describedParameters = new List<PSComDBParameter>();
        private PSComTable lastResult;

        public string LastError { get; private set; }

        public long LastIdentity { get; private set; }

        private static readonly Dictionary<int, WeakReference> clientsById = new Dictionary<int, WeakReference>();

        /// <summary>
        /// The client's id, by which the server-object calls (PSComSO.Security.Admin) find it again.
        /// </summary>
        public int ClientID
        {
            get
            {
                lock (clientsById)
                    clientsById[GetHashCode()] = new WeakReference(this);
                return GetHashCode();
            }
        }

        public static PSComDBClient FromClientID(int clientId)
        {
            WeakReference client;
            lock (clientsById)
                if (clientsById.TryGetValue(clientId, out client) && client.IsAlive)
                    return (PSComDBClient)client.Target;
            throw new InvalidOperationException("No database client " + clientId);
        }

        public string DatabaseName
        {
            get { return appName; }
        }

        public string ServerName
        {
            get { return serverAddress; }
        }

        public PSComDataType IntType
        {
            get { return PSComDataType.psAdInteger; }
        }

        /// <summary>
        /// The last call's first table.
        /// </summary>
        public PSComTable CurrentTable
        {
            get { return lastResult; }
        }

        #region The call

        /// <summary>
        /// Sends one database call and reads its answer; an error is kept in LastError and thrown.
        /// </summary>
        public PSComTable Call(string text, bool procedure, IList<PSComDBParameter> parameters)
        {
            PSComEncodePacket packet = new PSComEncodePacket(ExecuteVerbName);
            packet.EncodeString(DatabaseName, false);
            packet.EncodeString(text, false);
            packet.EncodeUInteger8(procedure ? (byte)1 : (byte)0);
            packet.EncodeInteger32(parameters.Count, false);
            foreach (PSComDBParameter parameter in parameters)
            {
                packet.EncodeString(parameter.Name, false);
                packet.EncodeUInteger8(parameter.IsOutput ? (byte)1 : (byte)0);
                packet.EncodeValue(parameter.TypedValue);
            }

            PSComDecodePacket reply = SendSync(packet);
            try
            {
                reply.CheckStatus();
            }
            catch (PSComServerException ex)
            {
                LastError = ex.Message;
                throw;
            }
            LastError = string.Empty;

            int recordsAffected = reply.NextInteger32();
            LastIdentity = (long)reply.NextDouble();
            var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int count = reply.NextInteger32(); count > 0; count--)
                outputs[reply.NextString()] = reply.NextValue().Value;
            var tables = new List<DataTable>();
            PSComTable first = null;
            for (int count = reply.NextInteger32(); count > 0; count--)
            {
                PSComTable table = reply.NextTable(reply.NextInteger32());
                first = first ?? table;
                tables.Add(table);
            }

            PSComTable result = first ?? new PSComTable();
            result.Tables = tables;
            result.RecordsAffected = recordsAffected;
            result.LastIdentity = LastIdentity;
            result.Outputs = outputs;
            foreach (PSComDBParameter parameter in parameters.Where(p => p.IsOutput))
            {
                object value;
                if (outputs.TryGetValue(parameter.Name.TrimStart('@'), out value))
                    parameter.Value = value;
            }
            lastResult = result;
            return result;
        }

        /// <summary>
        /// The parameters of a call: none given sends the client's named Parameters; else PSComDBParameters and ADO
        /// parameters by their names (unnamed ones and plain values as @p0, @p1, ... by position), or a CommandType
        /// followed by name and value pairs.
        /// </summary>
        private List<PSComDBParameter> CallParameters(object[] args, out bool procedure)
        {
            procedure = false;
            var result = new List<PSComDBParameter>();
            if (args == null || args.Length == 0)
            {
                result.AddRange(Parameters);
                return result;
            }
            if (args.Length > 0 && args[0] is CommandType)
            {
                procedure = (CommandType)args[0] == CommandType.StoredProcedure;
                for (int i = 1; i + 1 < args.Length; i += 2)
                    result.Add(new PSComDBParameter((string)args[i], args[i + 1]));
                return result;
            }
            for (int i = 0; i < args.Length; i++)
            {
                var parameter = args[i] as PSComDBParameter;
                var adoParameter = args[i] as DbParameter;
                if (parameter != null)
                    // A value without a name is positional.
                    result.Add(string.IsNullOrEmpty(parameter.Name) ? new PSComDBParameter("@p" + i, parameter.Value, parameter.Type, parameter.Size) : parameter);
                else if (adoParameter != null)
                    result.Add(new PSComDBParameter(adoParameter.ParameterName, adoParameter.Value) { Direction = adoParameter.Direction });
                else
                    result.Add(new PSComDBParameter("@p" + i, args[i]));
            }
            return result;
        }

        private PSComTable Call(string text, object[] args)
        {
            bool procedure;
            List<PSComDBParameter> parameters = CallParameters(args, out procedure);
            return Call(text, procedure, parameters);
        }

        #endregion

        #region SQL

        /// <summary>
        /// Runs SQL (or the procedure it names) with its parameters; the answer reads as its first table, its
        /// tables, or the count of rows it changed.
        /// </summary>
        public PSComTable Execute(string text, params object[] args)
        {
            return Call(text, args);
        }

        /// <summary>
        /// Runs the SQL that the parts make when joined; returns the count of rows changed.
        /// </summary>
        public int Execute(object[] parts)
        {
            return Call(string.Concat(parts), false, new List<PSComDBParameter>()).RecordsAffected;
        }

        public int ExecuteNonQuery(string text, params object[] args)
        {
            return Call(text, args).RecordsAffected;
        }

        public DataTable ExecuteDataTable(string text, params object[] args)
        {
            return Call(text, args);
        }

        public DataTable ExecuteDtQuery(string text)
        {
            return Call(text, null);
        }

        public DataTable GetDataTable(string text, params object[] args)
        {
            return Call(text, args);
        }

        public DataTable GetTable(string table)
        {
            return Call("select * from " + table, null);
        }

        public DataTable GetTable(string table, string columns, string where)
        {
            return Call("select " + columns + " from " + table + (string.IsNullOrEmpty(where) ? string.Empty : " where " + where), null);
        }

        public object ExecuteScalar(string text, params object[] args)
        {
            return Scalar(Call(text, args));
        }

        public object GetData(string text)
        {
            return Scalar(Call(text, null));
        }

        public object ExecuteSQL(string text)
        {
            return Scalar(Call(text, null));
        }

        /// <summary>
        /// Runs the call; a failure returns -1 and leaves its message in LastError.
        /// </summary>
        public int ExecuteNonQueryWErrData(string text, params object[] args)
        {
            try
            {
                return Call(text, args).RecordsAffected;
            }
            catch (PSComServerException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Runs a procedure that creates a row: the client id and the id go first, the id comes back as the output p1.
        /// </summary>
        public int ExecuteNonQueryWErrData(string procedure, short clientId, ref int id, params object[] args)
        {
            int result = ExecuteNonQueryWErrData(procedure, new object[] { clientId, id }.Concat(args).ToArray());
            object output;
            if (result >= 0 && lastResult.Outputs.TryGetValue("p1", out output))
                id = Convert.ToInt32(output);
            return result;
        }

        public IEnumerable<T> ExecuteSingleColumnQuery<T>(string text)
        {
            DataTable table = Call(text, null);
            return table.Rows.Cast<DataRow>().Select(row => ConvertTo<T>(row[0])).ToList();
        }

        public T ExecuteScalarQuery<T>(string text)
        {
            return ConvertTo<T>(Scalar(Call(text, null)));
        }

        public int GetLastRowCount()
        {
            return lastResult == null ? 0 : ((DataTable)lastResult).Rows.Count;
        }

        private static object Scalar(PSComTable result)
        {
            DataTable table = result.Tables.Count > 0 ? result.Tables[0] : null;
            return table != null && table.Rows.Count > 0 && table.Columns.Count > 0 ? table.Rows[0][0] : null;
        }

        private static T ConvertTo<T>(object value)
        {
            if (value == null || value is DBNull)
                return default(T);
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type);
        }

        #endregion

        #region Procedures

        /// <summary>
        /// Starts describing a call of a procedure: SetSpParam sets its parameters by position, ExecuteProc runs it
        /// and GetSpParam reads its outputs.
        /// </summary>
        public IDisposable DescribeCall(string procedure)
        {
            describedProcedure = procedure;
            describedParameters.Clear();
            return new DescribedCall(this);
        }

        public void SetSpParam(int index, object value)
        {
            while (describedParameters.Count <= index)
                describedParameters.Add(new PSComDBParameter("@p" + describedParameters.Count, null));
            describedParameters[index].Value = value;
        }

        public PSComTable ExecuteProc()
        {
            return ExecuteProc(describedProcedure);
        }

        public PSComTable ExecuteProc(string procedure)
        {
            return Call(procedure, true, describedParameters);
        }

        public void GetSpParam<T>(int index, out T value)
        {
            object output;
            value = lastResult != null && lastResult.Outputs.TryGetValue("p" + index, out output) ? ConvertTo<T>(output) : default(T);
        }

        /// <summary>
        /// Puts an output of the last call into the metadata under the key.
        /// </summary>
        public void GetSpParam<T>(int index, IDictionary metadata, string key)
        {
            T value;
            GetSpParam(index, out value);
            metadata[key] = value;
        }

        public PSComDBParameter SPInput(string name, object value)
        {
            return new PSComDBParameter(name, value);
        }

        public PSComDBParameter SPInput(string name, object value, PSComDataType type)
        {
            return new PSComDBParameter(name, value, type, 0);
        }

        public PSComDBParameter SPOutput(string name)
        {
            return new PSComDBParameter(name, null) { Direction = ParameterDirection.Output };
        }

        /// <summary>
        /// Runs a procedure with its input and output parameters; the outputs get their values. Returns the count of
        /// rows it changed.
        /// </summary>
        public int ExecuteNonQuery(string procedure, List<PSComDBParameter> inputs, List<PSComDBParameter> outputs)
        {
            return Call(procedure, true, inputs.Concat(outputs).ToList()).RecordsAffected;
        }

        /// <summary>
        /// Runs a procedure with SPInput and SPOutput parameters; returns its outputs by name.
        /// </summary>
        public Dictionary<string, object> CallStoredProcedure(string procedure, object[] parameters)
        {
            return Call(procedure, true, parameters.Cast<PSComDBParameter>().ToList()).Outputs;
        }

        /// <summary>
        /// Runs the procedure with the parameters set by SetSpParam.
        /// </summary>
        public DataTable ExecuteProcForDataTable(string procedure)
        {
            return Call(procedure, true, describedParameters);
        }

        public void ExecuteStoredProcedure(string procedure, IEnumerable<DbParameter> parameters)
        {
            int? returnValue;
            ExecuteStoredProcedure(procedure, parameters, out returnValue);
        }

        /// <summary>
        /// Runs a procedure with ADO parameters; its outputs go back into them, the count of rows changed is returned.
        /// </summary>
        public void ExecuteStoredProcedure(string procedure, IEnumerable<DbParameter> parameters, out int? returnValue)
        {
            List<DbParameter> adoParameters = parameters.ToList();
            List<PSComDBParameter> list = adoParameters.Select(p => new PSComDBParameter(p.ParameterName, p.Value) { Direction = p.Direction }).ToList();
            returnValue = Call(procedure, true, list).RecordsAffected;
            for (int i = 0; i < list.Count; i++)
                if (list[i].IsOutput)
                    adoParameters[i].Value = list[i].Value ?? DBNull.Value;
        }

        public T GetOutPutParameterValue<T>(string name)
        {
            object value;
            return lastResult != null && lastResult.Outputs.TryGetValue(name.TrimStart('@'), out value) ? ConvertTo<T>(value) : default(T);
        }

        private sealed class DescribedCall : IDisposable
        {
            private readonly PSComDBClient client;

            public DescribedCall(PSComDBClient client)
            {
                this.client = client;
            }

            public void Dispose()
            {
                client.describedProcedure = null;
                client.describedParameters.Clear();
            }
        }

        #endregion
    }
}
