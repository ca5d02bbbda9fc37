using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.Dashboard
{
    /// <summary>A bar graph of a series: one bar per row, the first column naming it and the second giving its value.</summary>
    public class Graph : Control
    {
        private string seriesName;
        private DataTable series;

        public Graph()
        {
            Height = 200;
            Dock = DockStyle.Top;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public void UpdateGraph(string name, DataTable data)
        {
            seriesName = name;
            series = data;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            if (series == null || series.Rows.Count == 0 || series.Columns.Count < 2)
                return;
            using (Font font = new Font(Font.FontFamily, 8f)) {
                e.Graphics.DrawString(seriesName, Font, Brushes.Black, 4, 2);
                int top = 20, bottom = Height - 4;
                double max = series.Rows.Cast<DataRow>().Max(r => Value(r));
                float width = (float)(Width - 8) / series.Rows.Count;
                for (int i = 0; i < series.Rows.Count; i++) {
                    double value = Value(series.Rows[i]);
                    float height = (max <= 0) ? 0 : (float)(value / max * (bottom - top));
                    e.Graphics.FillRectangle(Brushes.SteelBlue, 4 + i * width, bottom - height, Math.Max(1, width - 1), height);
                }
            }
        }

        private static double Value(DataRow row)
        {
            double value;
            return double.TryParse(Convert.ToString(row[1]), out value) ? value : 0;
        }
    }

    /// <summary>
    /// Collects report data in the background: calls the fetch for the last 31 days, keeps the result's table and
    /// hands a database client to the callback once done.
    /// </summary>
    public class GraphDataCollector
    {
        private static int collecting;
        private readonly Thread thread;
        private volatile bool cancelled;

        public GraphDataCollector(Func<DateTime, DateTime, object> fetch, Action<PSComDBClient> collected)
        {
            Interlocked.Increment(ref collecting);
            thread = new Thread(() => {
                try {
                    object result = fetch(DateTime.Now.Date.AddDays(-31), DateTime.Now);
                    if (!cancelled) {
                        DataRecords = TableOf(result);
                        using (PSComDBClient client = new PSComDBClient())
                            collected(client);
                    }
                } catch (Exception e) {
                    ErrorLogging.Log("GraphDataCollector => " + e.Message);
                } finally {
                    Interlocked.Decrement(ref collecting);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>True while a collector is running.</summary>
        public static bool IsCollecting
        {
            get { return collecting > 0; }
        }

        /// <summary>The collected rows.</summary>
        public DataTable DataRecords { get; private set; }

        public void Cancel()
        {
            cancelled = true;
        }

        /// <summary>The table of a report result: the result itself, or its "result" member.</summary>
        private static DataTable TableOf(object result)
        {
            DataTable table = result as DataTable;
            if (table != null || result == null)
                return table;
            MemberInfo member = result.GetType().GetMember("result").FirstOrDefault();
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            return (field != null ? field.GetValue(result) : property != null ? property.GetValue(result, null) : null) as DataTable;
        }
    }

    /// <summary>Turns (date, value) rows into daily totals for a graph.</summary>
    public class GraphDataManipulator
    {
        private readonly DataTable table;

        public GraphDataManipulator(DataTable table)
        {
            this.table = table;
        }

        /// <summary>The rows matching the filter from the date on (the first column holds the date).</summary>
        public GraphDataManipulator Trim(string filterExpression, DateTime since)
        {
            DataTable trimmed = table.Clone();
            foreach (DataRow row in table.Select(filterExpression)) {
                if (Convert.ToDateTime(row[0]) >= since.Date)
                    trimmed.ImportRow(row);
            }
            return new GraphDataManipulator(trimmed);
        }

        /// <summary>A table of (Date, Count) with one row per day that has rows.</summary>
        public DataTable GenerateGraphDataFromDateTable()
        {
            DataTable graph = NewGraphTable();
            foreach (IGrouping<DateTime, DataRow> day in table.Rows.Cast<DataRow>().GroupBy(r => Convert.ToDateTime(r[0]).Date).OrderBy(g => g.Key))
                graph.Rows.Add(day.Key, day.Count());
            return graph;
        }

        /// <summary>Adds a zero row for every day between the dates that has none, keeping the days in order.</summary>
        public void FillDataTableForAllDates(DataTable graph, DateTime from, DateTime to)
        {
            HashSet<DateTime> days = new HashSet<DateTime>(graph.Rows.Cast<DataRow>().Select(r => Convert.ToDateTime(r[0]).Date));
            for (DateTime day = from.Date; day <= to.Date; day = day.AddDays(1)) {
                if (!days.Contains(day))
                    graph.Rows.Add(day, 0);
            }
            graph.DefaultView.Sort = "Date";
            DataTable sorted = graph.DefaultView.ToTable();
            graph.Rows.Clear();
            foreach (DataRow row in sorted.Rows)
                graph.ImportRow(row);
        }

        private static DataTable NewGraphTable()
        {
            DataTable graph = new DataTable("Graph");
            graph.Columns.Add("Date", typeof(DateTime));
            graph.Columns.Add("Count", typeof(int));
            return graph;
        }
    }

    /// <summary>Helpers on data tables.</summary>
    public static class DataTableHelpers
    {
        /// <summary>A table of the given columns only.</summary>
        public static DataTable Project(DataTable table, DataColumn[] columns)
        {
            return table.DefaultView.ToTable(false, columns.Select(c => c.ColumnName).ToArray());
        }
    }
}
