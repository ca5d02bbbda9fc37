// Part of the PSCom server stand-in: the database calls of PSComDBClient (verb DB_EXECUTE, layout in
// PSComDBClient.Data.cs), run on an SQLite file through Mono.Data.Sqlite. Database/schema.sql is its schema,
// Database/procedures.sql the procedures the console names. The few T-SQL forms the console's SQL uses are
// rewritten for SQLite before it runs (schema prefixes, #temporary tables, names with '!', WITH PARAM, EXEC). The
// print service's queued and printed jobs are copied into PrintJob and PrintedJob as they change.
namespace PSComServer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using ElteLix.Com;
    using Mono.Data.Sqlite;

    public class DatabaseService : IDisposable
    {
        public const string ExecuteVerbName = "DB_EXECUTE";

        private static readonly KeyValuePair<Regex, string>[] Rewrites =
        {
            Rule(@"\b\w+\.dbo\.|\[(?:dbo|Security)\]\.|\b(?:dbo|SN|Security)\.", string.Empty),
            Rule(@"\bCREATE\s+TABLE\s+#", "CREATE TEMP TABLE "),
            Rule(@"\bIF\s+OBJECT_ID\('tempdb\.\.#(\w+)'\)\s+IS\s+NOT\s+NULL\s+DROP\s+TABLE\s+#\1\b", "DROP TABLE IF EXISTS $1"),
            Rule(@"(?<=[\s(,])#(?=[A-Za-z_])", string.Empty),
            Rule(@"(?<![\w""])(\w+(?:!\w+)+)", "\"$1\""),
            Rule(@"\bWITH\s+PARAM\s*\((.*?)\)", "SET $1"),
            // The zone privilege insert (three fields): INSERT t SET a = x, b = y, c = ? UNIQUE COMPARE (...) UNIQUE RETURN (...).
            Rule(@"^\s*INSERT\s+(\w+)\s+SET\s+(\w+)\s*=\s*('(?:[^']|'')*'|\?)\s*,\s*(\w+)\s*=\s*('(?:[^']|'')*'|\?)\s*,\s*(\w+)\s*=\s*('(?:[^']|'')*'|\?)\s+UNIQUE\s+COMPARE\b.*$",
                "INSERT OR IGNORE INTO $1 ($2, $4, $6) VALUES ($3, $5, $7)"),
            Rule(@"@@IDENTITY", "last_insert_rowid()"),
            Rule(@"^\s*select\s+(\w+)\s*=\s*(.+)$", "select $2 as $1"),
            Rule(@"^\s*select\s+top\s+(\d+)\s+(.+?)\s*;?\s*$", "select $2 limit $1"),
            Rule(@"^\s*delete\s+(?!from\b)", "delete from "),
            Rule(@"\bgetdate\(\)", "datetime('now','localtime')"),
            Rule(@"\bisnull\(", "ifnull("),
            Rule(@"\blen\(", "length(")
        };

        private readonly SqliteConnection connection;
        private readonly Dictionary<string, string> procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Opens (and, when new, creates) the database file.</summary>
        public DatabaseService(string path)
        {
            bool create = !File.Exists(path);
            SqliteFunction.RegisterFunction(typeof(RemovePrintJob));
            SqliteFunction.RegisterFunction(typeof(RemovePrinter));
            SqliteFunction.RegisterFunction(typeof(UpdateUserCache));
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            if (create)
                using (var command = new SqliteCommand(Resource("schema.sql"), connection))
                    command.ExecuteNonQuery();
            string name = null;
            foreach (string line in Resource("procedures.sql").Split('\n'))
            {
                Match header = Regex.Match(line, @"^--\s*PROCEDURE\s+(.+?)\s*$");
                if (header.Success)
                    procedures[name = header.Groups[1].Value] = string.Empty;
                else if (name != null)
                    procedures[name] += line + "\n";
            }
        }

        /// <summary>
        /// Answers the database calls of the server, which enters itself in the database's servers and its alerts
        /// in the database's alerts.
        /// </summary>
        public void Register(Server server)
        {
            Run("INSERT OR IGNORE INTO Server (Name, Status, Timestamp) VALUES (@p0, 1, randomblob(8))", System.Environment.MachineName);
            lock (connection)
                using (var command = new SqliteCommand("SELECT Id FROM Server WHERE Name = @p0", connection))
                {
                    command.Parameters.Add(new SqliteParameter("@p0", System.Environment.MachineName));
                    server.Print.HostId = Convert.ToInt32(command.ExecuteScalar());
                }
            server.Print.AlertRaised += alert => Run(
                "INSERT INTO Alerts (Server, Severity, error_code, message, username, operation, item, Timestamp) " +
                "SELECT Id, @p1, @p2, @p3, @p4, @p5, @p6, randomblob(8) FROM Server WHERE Name = @p0",
                new object[] { System.Environment.MachineName }.Concat(alert).ToArray());
            server.Print.JobsChanged += jobs => CopyJobs(server.Print, jobs);
            server.Print.PrintersChanged += CopyPrinters;
            RemovePrintJob.Print = RemovePrinter.Print = UpdateUserCache.Print = server.Print;
            server.Register(ExecuteVerbName, Handle);
        }

        /// <summary>
        /// Keeps the print service's queued jobs in PrintJob (with the id of the server that holds them) and adds its printed ones to PrintedJob.
        /// </summary>
        private void CopyJobs(PrintService print, IList<PrintService.Job> jobs)
        {
            lock (connection)
                {
                    Run("DELETE FROM PrintJob WHERE instr(',' || @p0 || ',', ',' || Id || ',') = 0",
                        string.Join(",", jobs.Where(j => j.Status != "Printed").Select(j => j.Id)));
                    foreach (PrintService.Job job in jobs)
                    {
                        object[] values = { (long)job.Id, job.Name, job.User, job.Queue, job.Printer, job.PrintGroup, job.Pages, job.Copies, print.Cost(job), job.Submitted, job.Status, print.HostId };
                        if (job.Status == "Printed")
                            Run("INSERT OR IGNORE INTO PrintedJob (Id, Name, UserName, Queue, Printer, PrintGroup, Pages, Copies, Cost, Submitted, USJ_USRID, device_id) " +
                                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, (SELECT PRI_ID FROM Users WHERE PRI_Username = @p2), " +
                                "(SELECT Id FROM ControlledDevice WHERE Name = @p4))", values);
                        else
                            Run("INSERT OR IGNORE INTO PrintJob (Id) VALUES (@p0); UPDATE PrintJob SET Name = @p1, UserName = @p2, Queue = @p3, Printer = @p4, " +
                                "PrintGroup = @p5, Pages = @p6, Copies = @p7, Cost = @p8, Submitted = @p9, Status = @p10, server_id = @p11, " +
                                "QUE_USRID = (SELECT PRI_ID FROM Users WHERE PRI_Username = @p2) WHERE Id = @p0", values);
                    }
                }
        }

        /// <summary>Keeps the print service's printers in PrinterDevice (a printer's id stays while its name does).</summary>
        private void CopyPrinters(IList<Dictionary<string, string>> printers)
        {
            lock (connection)
            {
                Run("DELETE FROM PrinterDevice WHERE instr(char(10) || @p0 || char(10), char(10) || Name || char(10)) = 0",
                    string.Join("\n", printers.Select(p => p["printer_name"])));
                foreach (Dictionary<string, string> p in printers)
                    Run("INSERT OR IGNORE INTO PrinterDevice (Name) VALUES (@p0); UPDATE PrinterDevice SET Server = @p1, Description = @p2, " +
                        "DriverName = @p3, DeviceType = @p4 WHERE Name = @p0",
                        p["printer_name"], System.Environment.MachineName, p["comment"], p["driver_name"], p["device_type"]);
            }
        }

        /// <summary>remove_printer(name): the procedures delete a printer of the print service.</summary>
        [SqliteFunction(Name = "remove_printer", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class RemovePrinter : SqliteFunction
        {
            public static PrintService Print;

            public override object Invoke(object[] args)
            {
                Print.RemovePrinter(Convert.ToString(args[0]));
                return 1;
            }
        }

        /// <summary>update_user_cache(name, balance): sets the print service's cached balance of the user (1), if it knows the user.</summary>
        [SqliteFunction(Name = "update_user_cache", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class UpdateUserCache : SqliteFunction
        {
            public static PrintService Print;

            public override object Invoke(object[] args)
            {
                return Print.UpdateCachedBalance(Convert.ToString(args[0]), Convert.ToDouble(args[1])) ? 1 : 0;
            }
        }

        /// <summary>remove_print_job(id): the procedures take a job out of the print service's queue.</summary>
        [SqliteFunction(Name = "remove_print_job", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class RemovePrintJob : SqliteFunction
        {
            public static PrintService Print;

            public override object Invoke(object[] args)
            {
                Print.RemoveJob(Convert.ToUInt32(args[0]));
                return 1;
            }
        }

        private void Run(string sql, params object[] values)
        {
            lock (connection)
                using (var command = new SqliteCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
                    command.ExecuteNonQuery();
                }
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        private static KeyValuePair<Regex, string> Rule(string pattern, string replacement)
        {
            return new KeyValuePair<Regex, string>(new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline), replacement);
        }

        private static string Resource(string name)
        {
            using (Stream stream = typeof(DatabaseService).Assembly.GetManifestResourceStream("PSComServer.Database." + name))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>The procedure a call names: "[dbo].[Name]", "Name(@p0,...)" or "Name".</summary>
        private string FindProcedure(string text)
        {
            string name = Regex.Replace(text.Trim(), @"^(\[?dbo\]?\.)", string.Empty, RegexOptions.IgnoreCase);
            name = Regex.Replace(name, @"\(.*\)$", string.Empty, RegexOptions.Singleline).Trim().Trim('[', ']');
            string body;
            return procedures.TryGetValue(name, out body) ? body : null;
        }

        public static string Translate(string sql)
        {
            foreach (var rule in Rewrites)
                sql = rule.Key.Replace(sql, rule.Value);
            return sql;
        }

        private PSComEncodePacket Handle(PSComDecodePacket request)
        {
            request.NextString();
            string text = request.NextString();
            bool procedure = request.NextUInteger8() != 0;
            var parameters = new List<KeyValuePair<string, object>>();
            for (int count = request.NextInteger32(); count > 0; count--)
            {
                string name = request.NextString();
                request.NextUInteger8();
                parameters.Add(new KeyValuePair<string, object>(name, request.NextValue().Value));
            }

            // "EXEC name value, ..." runs the procedure with the values as @p0, @p1, ...
            Match exec = Regex.Match(text, @"^\s*EXEC(?:UTE)?\s+(\S+)\s*(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (exec.Success && FindProcedure(exec.Groups[1].Value) != null)
            {
                text = exec.Groups[1].Value;
                string[] values = exec.Groups[2].Value.Length == 0 ? new string[0] : exec.Groups[2].Value.Split(',');
                for (int i = 0; i < values.Length; i++)
                    parameters.Add(new KeyValuePair<string, object>("@p" + i, values[i].Trim().Trim('\'')));
            }

            string body = FindProcedure(text);
            if (body == null && procedure)
                throw new InvalidOperationException("Could not find stored procedure '" + text + "'.");

            // A procedure that builds its SQL from a clause it is handed ({@name}) gets the clause's text (no clause: 1 = 1).
            if (body != null)
                foreach (var parameter in parameters)
                {
                    string clause = Convert.ToString(parameter.Value);
                    body = body.Replace("{@" + parameter.Key.TrimStart('@') + "}", string.IsNullOrEmpty(clause) ? "1 = 1" : clause);
                }

            var tables = new List<DataTable>();
            int recordsAffected;
            long identity;
            lock (connection)
            {
                // A call runs whole or not at all.
                using (SqliteTransaction transaction = connection.BeginTransaction())
                using (var command = new SqliteCommand(Translate(body ?? text), connection, transaction))
                {
                    bool positional = body == null && text.Contains("?");
                    for (int i = 0; i < parameters.Count; i++)
                    {
                        object value = parameters[i].Value is DBNull ? null : parameters[i].Value;
                        if (positional)
                            command.Parameters.Add(new SqliteParameter { Value = value });
                        else
                        {
                            command.Parameters.Add(new SqliteParameter("@" + Regex.Replace(parameters[i].Key.TrimStart('@'), @"\W", "_"), value));
                            command.Parameters.Add(new SqliteParameter("@p" + i, value));
                        }
                    }
                    // A procedure's parameters that the call leaves out are null.
                    if (body != null)
                        foreach (string name in Regex.Matches(body, @"@\w+").Cast<Match>().Select(m => m.Value).Distinct())
                            if (!command.Parameters.Contains(name))
                                command.Parameters.Add(new SqliteParameter(name, null));
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0)
                                tables.Add(Read(reader));
                        }
                        while (reader.NextResult());
                        recordsAffected = reader.RecordsAffected;
                    }
                    transaction.Commit();
                }
                using (var command = new SqliteCommand("select last_insert_rowid()", connection))
                    identity = Convert.ToInt64(command.ExecuteScalar());
            }

            PSComEncodePacket reply = new PSComServerSuccessPacket(request);
            reply.EncodeInteger32(recordsAffected, false);
            reply.EncodeDouble(identity, false);
            DataTable last = tables.LastOrDefault();
            if (last != null && last.Rows.Count > 0)
            {
                reply.EncodeInteger32(last.Columns.Count, false);
                foreach (DataColumn column in last.Columns)
                {
                    reply.EncodeString(column.ColumnName, false);
                    reply.EncodeValue(last.Rows[0][column]);
                }
            }
            else
                reply.EncodeInteger32(0, false);
            reply.EncodeInteger32(tables.Count, false);
            foreach (DataTable table in tables)
            {
                reply.EncodeInteger32(table.Rows.Count, false);
                Encode(reply, table);
            }
            return reply;
        }

        private static DataTable Read(SqliteDataReader reader)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                    values[i] = ReadValue(reader, i);
                rows.Add(values);
            }
            var table = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object sample = rows.Select(r => r[i]).FirstOrDefault(v => v != null && !(v is DBNull));
                Type type = reader.GetDataTypeName(i) == "UINT16" ? typeof(ushort) : sample != null ? sample.GetType() : reader.GetFieldType(i);
                table.Columns.Add(reader.GetName(i), type == typeof(object) ? typeof(string) : type);
            }
            foreach (object[] values in rows)
                table.Rows.Add(values.Select((v, i) => v == null || v is DBNull || table.Columns[i].DataType.IsInstanceOfType(v)
                                                          ? v : Convert.ChangeType(v, table.Columns[i].DataType)).ToArray());
            return table;
        }

        /// <summary>A DATETIME cell's text that is not ISO 8601 (such as DateTime.Now's text that given SQL writes) is read as invariant-culture text.</summary>
        private static object ReadValue(SqliteDataReader reader, int i)
        {
            try { return reader.GetValue(i); }
            catch (FormatException) { return DateTime.Parse(reader.GetString(i), System.Globalization.CultureInfo.InvariantCulture); }
        }

        private static void Encode(PSComEncodePacket packet, DataTable table)
        {
            var columns = new PSComTable(packet, table.Columns.Count);
            var types = table.Columns.Cast<DataColumn>().Select(c => TypeOf(c.DataType)).ToArray();
            for (int i = 0; i < types.Length; i++)
                columns.AddColumn(table.Columns[i].ColumnName, types[i]);
            columns.Start();
            foreach (DataRow row in table.Rows)
            {
                for (int i = 0; i < types.Length; i++)
                {
                    object value = row[i];
                    if (value is DBNull) packet.EncodeNull(types[i]);
                    else if (types[i] == PSComValue.EType.kInteger32) packet.EncodeInteger32(Convert.ToInt32(value), false);
                    else if (types[i] == PSComValue.EType.kUInteger16) packet.EncodeUInteger16(Convert.ToUInt16(value), false);
                    else if (types[i] == PSComValue.EType.kDouble) packet.EncodeDouble(Convert.ToDouble(value), false);
                    else if (types[i] == PSComValue.EType.kDateTime) packet.EncodeDateTime((DateTime)value, false);
                    else if (types[i] == PSComValue.EType.kBinary) packet.EncodeBinary((byte[])value, false);
                    else if (types[i] == PSComValue.EType.kBoolean) packet.EncodeBoolean(Convert.ToBoolean(value), false);
                    else packet.EncodeString(Convert.ToString(value), false);
                }
                columns.AddRow();
            }
            columns.End();
        }

        private static PSComValue.EType TypeOf(Type type)
        {
            if (type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(byte))
                return PSComValue.EType.kInteger32;
            if (type == typeof(ushort))
                return PSComValue.EType.kUInteger16;
            if (type == typeof(bool))
                return PSComValue.EType.kBoolean;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return PSComValue.EType.kDouble;
            if (type == typeof(DateTime))
                return PSComValue.EType.kDateTime;
            if (type == typeof(byte[]))
                return PSComValue.EType.kBinary;
            return PSComValue.EType.kString;
        }
    }
}
