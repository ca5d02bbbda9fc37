/*
 * The statements behind the Scripts view: the script table read, written and deleted
 * through the database client.
 */
using System;
using System.Data;
using System.Linq;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Scripts
{
    /// <summary>How the rows of a fetched table are matched against an object's keys.</summary>
    public enum EIDaEnumValue
    {
        CONS_EIDA_AND,
        CONS_EIDA_OR
    }

    /// <summary>Field access on the rows of the script table (DBNull reads as null).</summary>
    internal static class Convert
    {
        public static object GetField(DataRow dataRow, string columnName)
        {
            object value = dataRow[columnName];
            return value == DBNull.Value ? null : value;
        }
    }

    internal static class QueryProcedures
    {
        public static DataTable QScriptFindAll(PSComDBClient dbClient)
        {
            return dbClient.ExecuteDataTable("SELECT TimeStamp, Id, Name, Source, ObjectCode FROM Script ORDER BY Name");
        }

        public static DataTable QScriptFindById(PSComDBClient dbClient, int id)
        {
            return dbClient.ExecuteDataTable("SELECT TimeStamp, Id, Name, Source, ObjectCode FROM Script WHERE Id = @p0", id);
        }
    }

    internal static class UpdateProdecures
    {
        public static PSComDBParameter[] UScript(PSComDBClient dbClient, byte[] timestamp, int id, string name, string source)
        {
            return new[] { dbClient.SPInput("@TimeStamp", timestamp), dbClient.SPInput("@Id", id), dbClient.SPInput("@Name", name), dbClient.SPInput("@Source", source) };
        }

        public static PSComDBParameter[] IScriptIns(PSComDBClient dbClient, string name, string source)
        {
            return new[] { dbClient.SPInput("@Name", name), dbClient.SPInput("@Source", source) };
        }
    }

    internal static class DeleteProcedures
    {
        public static PSComDBParameter[] DScriptDel(PSComDBClient dbClient, int id)
        {
            return new[] { dbClient.SPInput("@Id", id) };
        }
    }

    /// <summary>Edits the source of a script in a multiline text box.</summary>
    internal class ScriptEditor : BaseUITypeEditor
    {
        public ScriptEditor()
            : base(typeof(MultilineEditorControl))
        {
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        public override void SetupEntryControl(System.Windows.Forms.Control control, System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MultilineEditorControl source = (MultilineEditorControl)control;
            source.Value = (value as string ?? string.Empty).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        public override object Value(System.Windows.Forms.Control control, object originalValue)
        {
            return string.Join(Environment.NewLine, ((MultilineEditorControl)control).Value);
        }
    }
}

namespace ElteLix.Administrator.ContextViews.Generic.Extensions
{
    public static class DataTableRowExtensions
    {
        public static void ForEach(this DataTable dataTable, Action<DataRow> action)
        {
            foreach (DataRow dataRow in dataTable.Rows.Cast<DataRow>().ToList())
            {
                action(dataRow);
            }
        }
    }
}
