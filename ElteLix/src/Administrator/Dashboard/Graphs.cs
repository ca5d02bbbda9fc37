/*
 * A dashboard panel that hosts a single bar Graph and feeds it transaction data. A request for the
 * "Documents" series collects the transaction report once through a GraphDataCollector, polling
 * the collector's IsCollecting flag every 100 ms for up to about 30 seconds. It then caches the
 * resulting table and pushes it to the graph. The collector's callback, RefreshGraphData, is moved
 * onto the UI thread with BeginInvoke and sends the print-filtered view of the cache. The private
 * table builders reduce the cache to two columns, keep one job type over the last NumberOfDays
 * days, and fill in the days that have no data.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;

using DevExpress.XtraCharts;

using ElteLix.Administrator.Controls;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Dashboard.Charts;

namespace ElteLix.Administrator.Dashboard
{
	class Graphs : VerticalLayoutPanel
	{
		private Graph barGraph;
		/// <summary>
		/// Sets the look-back window: with 31, TransactionTypeDataTable keeps rows from now minus
		/// 31 days up to now.
		/// </summary>
		private static int NumberOfDays = 31;
        // used to set a graph to visible, if created
        public delegate void GraphAdded(string graphName);
        public GraphAdded graphAdded;

        public delegate void UpdateGraphCallback(string seriesName, DataTable dataTable);

        private DataTable transactionSummaryData;

        public Graphs()
        {             
            barGraph = new Graph();
            this.Controls.Add(barGraph);
            this.AutoSize = true;            
        }

        public void UpdateGraphSeries(string seriesName, DataTable seriesData)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, then this call returns.
                Invoke(new UpdateGraphCallback(UpdateGraphSeries), seriesName, seriesData);
                return;
            }

            // Select and display a graph based on the series name
            switch (seriesName)
            {
                // Only "Documents" is handled; any other series name does nothing.
                case("Documents"):
                    this.CollectTransactionSummaryData();
                    break;
            }
        }

        public void graphSelected(string seriesName)
        {
            if (InvokeRequired)
            {
                Invoke(new GraphSelectionPanel.GraphSelected(graphSelected), seriesName);
                return;
            }

            // Select and display a graph based on the series name
            switch (seriesName)
            {
                case("Documents"):
                    CollectTransactionSummaryData();
                    break;
            }
        }

        private void CollectTransactionSummaryData()
        {
            // If fresh transaction data has already been collected, use this
            if (transactionSummaryData == null)
            {
                // Kept outside the loop so the collector can be cancelled on timeout and read
                // after it.
                GraphDataCollector transactionSummaryCollector = null;

                // Collect and trim transaction data
                using (PSComDBClient dbClient = new PSComDBClient())
                {
                    // The collector receives the client's report method and the refresh callback,
                    // so the data fetch and the later graph update both go through it.
                    transactionSummaryCollector = new GraphDataCollector(dbClient.GetTransactionReportData, RefreshGraphData);

                // Wait for the transaction data to be collected
                int waitCounter = 0;
                // IsCollecting is read on the type, not on this collector instance.
                while (GraphDataCollector.IsCollecting)
                {
                    Thread.Sleep(100);

                    // If this exceeds 30 seconds, close down the collector and stop waiting
                    if (waitCounter >= 300)
                    {
                        // Reached after 300 sleeps of 100 ms, about 30 seconds; nothing is cached,
                        // so the next request tries to collect again.
                        transactionSummaryCollector.Cancel();
                        return;
                    }

                    ++waitCounter;
                }

                if (GraphDataCollector.IsCollecting)
                {
                    return;
                }

                // Cached here, so later requests skip collection and reuse this table.
                transactionSummaryData = transactionSummaryCollector.DataRecords;
                }
            }

            // Pass this data to the graph
            if (transactionSummaryData != null)
            {
                // Null when nothing has been collected yet, in which case the graph is left as it
                // is.
                this.UpdateGraph("Documents", transactionSummaryData);
            }
        }

        private void UpdateGraph(string seriesName, DataTable seriesData)
        {
            this.barGraph.UpdateGraph(seriesName, seriesData);
        }

        private DataTable TransactionTypeDataTable(string filterExpression)
        {
            // Builds the graph table in three steps: trim to the window and the filter, turn the
            // date rows into graph data, and add entries for dates that have none.
            GraphDataManipulator graphData = new GraphDataManipulator(this.TransactionDataTable());

            // Create a table containing only the relevant days
            GraphDataManipulator selectedData = graphData.Trim(filterExpression, DateTime.Now.AddDays(-NumberOfDays));

            // Generate a table containing the actual online graph data
            DataTable graphDataTable = selectedData.GenerateGraphDataFromDateTable();

            // Add zero date data
            selectedData.FillDataTableForAllDates(graphDataTable, DateTime.Now.AddDays(-NumberOfDays), DateTime.Now);
            return graphDataTable;
        }

        private DataTable TransactionDataTable()
        {
            // Keeps the columns at positions 1 and 17 of the cached table, so the cache must be
            // non-null and have at least 18 columns.
            return DataTableHelpers.Project(this.transactionSummaryData, new DataColumn[] { this.transactionSummaryData.Columns[1], this.transactionSummaryData.Columns[17] });
        }

        private DataTable PrintDataTable()
        {
            return this.TransactionTypeDataTable("jobtype = 'PRINT'");
        }

        private DataTable CopyDataTable()
        {
            return this.TransactionTypeDataTable("jobtype = 'COPY'");
        }

        private DataTable FaxDataTable()
        {
            return this.TransactionTypeDataTable("jobtype = 'FAX'");
        }

        private DataTable ScanDataTable()
        {
            return this.TransactionTypeDataTable("jobtype = 'SCAN'");
        }

        private DataTable WasteReductionDataTable()
        {
            return this.TransactionTypeDataTable("jobtype = 'AUDIT'");            
        }

        public void GraphDataCollection()
        {
            CollectTransactionSummaryData();
        }

        private void RefreshGraphData(PSComDBClient dbClient)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so the caller does not wait for
                // the UI thread.
                BeginInvoke(new Action<PSComDBClient>(RefreshGraphData), dbClient);
                return;
            }

            // Refresh the data in the graph
            if (this.transactionSummaryData != null)
            {
                // Sends only PRINT rows, yet still under the "Documents" series name.
                UpdateGraph("Documents", this.PrintDataTable());
            }
        }
    }
}
