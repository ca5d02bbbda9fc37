/*
 * What DataExport.cs calls and the console lacked: the stored form of a profile (ExportProfileRecord,
 * kept by the server as the profile's bytes), the field order of a profile row, the result codes
 * of the queue library, the print-log universe that lists the exportable columns, and the report
 * functions (export views) over it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.DataExports
{
    public partial class DataExport
    {
        /// <summary>
        /// Applies a stored profile: its view, formats, separators and the columns of its view.
        /// </summary>
        public void Populate(IExportProfile exportProfile)
        {
            if (exportProfile == null) return;
            if (!string.IsNullOrEmpty(exportProfile.ViewName))
                this.ViewName = new ExportViewName { Name = exportProfile.ViewName };
            this.DateFormat = exportProfile.DateFormat;
            this.TimeFormat = exportProfile.TimeFormat;
            this.TextSeparator = exportProfile.TextSeparator;
            this.TextQualifier = exportProfile.TextQualifier;
            this.DateColumn = exportProfile.DateColumn;
            this.ColumnCollection = new Collection<Column>(exportProfile.Columns.ToList());
        }

        internal IList<Column> StoredColumns
        {
            get
            {
                Collection<Column> columns;
                return this.ViewName != null && columnGroups.TryGetValue(Column_position_mapping + '.' + this.ViewName.Name, out columns)
                    ? (IList<Column>)columns : new List<Column>();
            }
        }

        internal string StoredDateColumn { get { return _dateColumn; } }
    }

    public interface IExportProfile
    {
        string ViewName { get; }
        DateFormat DateFormat { get; }
        TimeFormat TimeFormat { get; }
        Delimiter TextSeparator { get; }
        TextQualifier TextQualifier { get; }
        string DateColumn { get; }
        IList<Column> Columns { get; }
    }

    /// <summary>
    /// A profile as the server keeps it: lines of key=value, one Column line per column of the view.
    /// </summary>
    public class ExportProfileRecord : IExportProfile
    {
        private ExportProfileRecord() { Columns = new List<Column>(); }

        public ExportProfileRecord(DataExport dataExport)
        {
            ViewName = dataExport.ViewName != null ? dataExport.ViewName.Name : null;
            DateFormat = dataExport.DateFormat;
            TimeFormat = dataExport.TimeFormat;
            TextSeparator = dataExport.TextSeparator;
            TextQualifier = dataExport.TextQualifier;
            DateColumn = dataExport.StoredDateColumn;
            Columns = dataExport.StoredColumns;
        }

        public string ViewName { get; private set; }
        public DateFormat DateFormat { get; private set; }
        public TimeFormat TimeFormat { get; private set; }
        public Delimiter TextSeparator { get; private set; }
        public TextQualifier TextQualifier { get; private set; }
        public string DateColumn { get; private set; }
        public IList<Column> Columns { get; private set; }

        public static implicit operator byte[](ExportProfileRecord record)
        {
            var sb = new StringBuilder();
            sb.Append("ViewName=").Append(record.ViewName).Append('\n');
            sb.Append("DateFormat=").Append(record.DateFormat).Append('\n');
            sb.Append("TimeFormat=").Append(record.TimeFormat).Append('\n');
            sb.Append("TextSeparator=").Append(record.TextSeparator).Append('\n');
            sb.Append("TextQualifier=").Append(record.TextQualifier).Append('\n');
            sb.Append("DateColumn=").Append(record.DateColumn).Append('\n');
            foreach (Column c in record.Columns)
                sb.Append("Column=").Append(c.Selected ? 1 : 0).Append('|').Append(c.GroupBy).Append('|').Append(c.Aggregate).Append('|').Append(c.Name).Append('\n');
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        public static IExportProfile Unmarshal(byte[] bytes)
        {
            var record = new ExportProfileRecord();
            if (bytes == null) return record;
            foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string value = line.Substring(eq + 1);
                switch (line.Substring(0, eq))
                {
                    case "ViewName": record.ViewName = value; break;
                    case "DateFormat": record.DateFormat = (DateFormat)Enum.Parse(typeof(DateFormat), value); break;
                    case "TimeFormat": record.TimeFormat = (TimeFormat)Enum.Parse(typeof(TimeFormat), value); break;
                    case "TextSeparator": record.TextSeparator = (Delimiter)Enum.Parse(typeof(Delimiter), value); break;
                    case "TextQualifier": record.TextQualifier = (TextQualifier)Enum.Parse(typeof(TextQualifier), value); break;
                    case "DateColumn": record.DateColumn = value.Length == 0 ? null : value; break;
                    case "Column":
                        string[] f = value.Split(new[] { '|' }, 4);
                        record.Columns.Add(new Column { Selected = f[0] == "1", GroupBy = int.Parse(f[1]), Aggregate = (Aggregate)Enum.Parse(typeof(Aggregate), f[2]), Name = f[3] });
                        break;
                }
            }
            return record;
        }
    }

    public static class PQueueComDBManager
    {
        /// <summary>The fields of a data export profile row.</summary>
        public static class DataExportProfileIndexes
        {
            public const int ID = 0;
            public const int NAME = 1;
            public const int EXPORT_PROFILE = 2;
            public const int TIMESTAMP = 3;
        }
    }

    /// <summary>Result codes of the queue library (0 is success).</summary>
    public enum PQueueNativeTraceMessages
    {
        RC_OK = 0,
        ERR_Frontend_SecurityProblem = 5,
        RC_DataExport_License_Unavailable = 2001,
    }

    /// <summary>
    /// Message texts of the queue library, looked up by name; what the (absent) resources hold,
    /// else the name.
    /// </summary>
    public class MessageResourceManager
    {
        public static MessageResourceManager GetInstance(int objectMark) { return new MessageResourceManager(); }
        public static string GetString(string name) { return ElteLix.Administrator.Resources.GetString(name); }
        public string GetString(PQueueNativeTraceMessages message) { return ElteLix.Administrator.Resources.GetString(message.ToString()); }
    }

    public class jobController
    {
        public string TranslateErrorToText(PQueueNativeTraceMessages message, string argument)
        {
            return new MessageResourceManager().GetString(message) + argument;
        }
    }

    /// <summary>
    /// The exportable data: the print log (the server's printed jobs); its columns are those the
    /// server returns for that table.
    /// </summary>
    public static class Reporting
    {
        public static class RemoteQueuePrintLog
        {
            public static readonly PrintLogUniverse Universe = new PrintLogUniverse();
        }

        public class PrintLogUniverse
        {
            public PrintLogUniverse GenerateNativeInfo() { return this; }

            public DataTable GetDataAccessor()
            {
                using (var dbClient = new PSComDBClient())
                    return dbClient.GetPrintedJobs("1 = 0");
            }
        }
    }

    public static class Database
    {
        public const string IntType = "int";
        public const string VarcharType = "varchar";
        public const string DateTimeType = "datetime";

        /// <summary>The table the column and grouping editors fill: name, group order, aggregate, selection.</summary>
        public static DataTable GetSimpleTable()
        {
            var dt = new DataTable();
            dt.Columns.Add("ColumnName", typeof(string));
            dt.Columns.Add("GroupBy", typeof(int)).DefaultValue = 0;
            dt.Columns.Add("Aggregate", typeof(string)).DefaultValue = Aggregate.None.ToString();
            dt.Columns.Add("Selected", typeof(bool)).DefaultValue = false;
            return dt;
        }

        public static IEnumerable<string> GetNativeColumnList(DataTable dataAccessor)
        {
            return dataAccessor.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        }
    }

    /// <summary>One section of the profile configuration text: [names.tag] followed by its values.</summary>
    public class ExportConfigSection
    {
        private readonly List<string> names = new List<string>();
        public string Tag;
        public List<string> Values = new List<string>();
        public DataExport DataExport;
        public void Append(string name) { names.Add(name); }
        public void Unappend(string name) { names.Remove(name); }

        public override string ToString()
        {
            var sb = new StringBuilder("[" + string.Join(".", names.Concat(new[] { Tag })) + "]\r\n");
            foreach (string value in Values) sb.Append("value=").Append(value).Append("\r\n");
            return sb.ToString();
        }
    }

    /// <summary>The file and field sections of the profile configuration.</summary>
    public static class ExportOutputConfig
    {
        public static readonly ExportConfigSection[] Sections = { new ExportConfigSection(), new ExportConfigSection() };
    }

    /// <summary>The group and group field sections of the profile configuration.</summary>
    public static class ExportGroupConfig
    {
        public static readonly ExportConfigSection[] Sections = { new ExportConfigSection(), new ExportConfigSection() };
    }

    /// <summary>
    /// The report functions an export can be built on (the export views): the print log.
    /// </summary>
    public class ReportFunctionProvider
    {
        private readonly Dictionary<string, ReportFunction> functions = new Dictionary<string, ReportFunction>();

        public ReportFunctionProvider()
        {
            var printLog = new ReportFunction { Id = 1, Name = "RemoteQueuePrintLog", Type = "Function" };
            printLog.Description = printLog.Name;
            functions.Add(printLog.Name, printLog);
        }

        public void Populate(DataRow dataRow)
        {
            var function = new ReportFunction { Id = Convert.ToInt32(dataRow["Id"]), Name = (string)dataRow["Name"], Description = dataRow["Description"] as string, Type = (string)dataRow["Type"] };
            functions[function.Name] = function;
        }

        public DataTable Populate(PSComDBClient dbClient)
        {
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("DisplayName", typeof(string));
            dt.Columns.Add("Description", typeof(string));
            dt.Columns.Add("Type", typeof(string));
            foreach (ReportFunction f in functions.Values)
                dt.Rows.Add(f.Id, f.Name, f.Name, f.Description, f.Type);
            return dt;
        }

        public ReportFunction GetFunction(string name)
        {
            ReportFunction function;
            return name != null && functions.TryGetValue(name, out function) ? function : null;
        }
    }

    public class ReportFunction
    {
        public int Id;
        public string Name;
        public string Type;
        public string Description { get; set; }

        public virtual void Populate(string name)
        {
            Name = name;
            Description = name;
        }
    }

    public class ReportFunctionView : ReportFunction
    {
        public override void Populate(string name)
        {
            base.Populate(name);
            Type = "View";
        }
    }

    public partial class ExportViewName
    {
        private static readonly ReportFunctionProvider reportFunctionProvider = new ReportFunctionProvider();
    }
}

namespace ElteLix.Administrator.ContextViews.DataExports
{
    /// <summary>The rules a string property applies on assignment.</summary>
    public enum StringRules { None, All }

    public partial class DataExport
    {
        /// <summary>Sets a string property; with rules, the value is trimmed first.</summary>
        protected void SetProperty(ref string propertyField, string value, StringRules rules, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.SetProperty(ref propertyField, rules == StringRules.None || value == null ? value : value.Trim(), propertyName);
        }
    }
}
