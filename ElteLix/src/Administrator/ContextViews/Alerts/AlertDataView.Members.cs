using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;
using Microsoft.ManagementConsole.Advanced;

namespace ElteLix.Administrator.ContextViews.Alerts
{
    /// <summary>What the alert view reads its counts, filters and archive through, and where it tells the results.</summary>
    internal partial class AlertDataView
    {
        /// <summary>The rows of the progress bar's one step.</summary>
        private const int WRITE_BATCHSIZE = 500;

        private string statusMessage;

        /// <summary>The archive form of the running archive.</summary>
        private RangeArchiveForm archiveForm;

        /// <summary>What the archive does to the table: "Clear" when it purges the archived alerts.</summary>
        private string TableOperating
        {
            get { return this.archiveForm != null && this.archiveForm.PurgeDatabaseRecords ? "Clear" : "Copying"; }
        }

        /// <summary>Runs the view's reads on a client of the database, closed afterwards.</summary>
        private AlertDataHelper DataHelper
        {
            get { return new AlertDataHelper(); }
        }

        /// <summary>The view with its selected rows.</summary>
        private AlertDataView DataView
        {
            get { return this; }
        }

        private List<DataObject> SelectedRows
        {
            get { return this.SelectedObjects; }
        }

        /// <summary>The console window that owns the view's dialogs.</summary>
        private ConsoleWindow MMCForm
        {
            get { return new ConsoleWindow(this.FindForm()); }
        }

        /// <summary>A result the administrator is told of, on the view's thread.</summary>
        private string StatusMessage
        {
            get
            {
                return this.statusMessage;
            }

            set
            {
                this.statusMessage = value;
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(() => MessageBox.Show(this, value, this.Text)));
                else
                    MessageBox.Show(value);
            }
        }

        /// <summary>
        /// Writes the alerts of the dates, header first, to the form's CSV or text file, and purges them when the
        /// form asks; false when the administrator cancelled.
        /// </summary>
        private bool Archive(PSComDBClient dbClient, WaitDialog waitDialog, string[] dbFields, List<KeyValuePair<string, string>> columns,
                             Func<bool, string> header, Func<PSComTable, bool, string> row, DateTime? start, DateTime? end, bool outputCSV)
        {
            string where = dbClient.SQLFragmentInDateRange("Created", start, end);
            // the fields, then the columns the rows are written from
            PSComTable table = dbClient.Execute("SELECT " + string.Join(", ", dbFields.Concat(columns.Select(c => c.Key)).Distinct().Select(f => "\"" + f + "\"")) +
                                                " FROM \"Alerts\" WHERE " + where);
            if (waitDialog.CancellationPending)
                return false;
            File.WriteAllText(outputCSV ? this.archiveForm.CSVFilename : this.archiveForm.TextFilename, header(outputCSV) + row(table, outputCSV));
            waitDialog.ProgressBar.Value = waitDialog.ProgressBar.Maximum;
            if (this.TableOperating == "Clear")
                dbClient.Execute("DELETE FROM \"Alerts\" WHERE " + where);
            return true;
        }

        /// <summary>The knowledge base the alerts link to: its address is the console's.</summary>
        private static class AlertHelper
        {
            public static class KnowledgeBaseHelper
            {
                /// <summary>The knowledge base's address, empty when none is set; opened when asked.</summary>
                public static string KnowledgeBaseWebAddress(PSComDBClient client, bool open)
                {
                    string address = Framework.RegistryToolkits.GetRegistryValue(AdminGlobal.RegistryRoot, PsMdi.KnowledgeBaseUrlValue) as string ?? string.Empty;
                    if (open && address.Length > 0)
                        PsMdi.ShowAllSolutions();
                    return address;
                }
            }
        }

        /// <summary>The database client as the knowledge base reads it.</summary>
        private static class DataHandler
        {
            public class PSComDBClient
            {
                private PSComDBClient(Uniprint.BaseComClient.PSComDBClient client)
                {
                    this.Client = client;
                }

                public Uniprint.BaseComClient.PSComDBClient Client { get; private set; }

                public static explicit operator PSComDBClient(Uniprint.BaseComClient.PSComDBClient client)
                {
                    return new PSComDBClient(client);
                }
            }
        }

        private class AlertDataHelper
        {
            public T ReadData<T>(Func<PSComDBClient, T> read)
            {
                T result = default(T);
                PSComDBClient.Execute(dbClient => result = read(dbClient));
                return result;
            }

            public void ReadData(Action<PSComDBClient> read)
            {
                PSComDBClient.Execute(read);
            }
        }

        private class ConsoleWindow
        {
            public ConsoleWindow(IWin32Window window)
            {
                this.SmartConsole = window;
            }

            public ConsoleWindow View
            {
                get { return this; }
            }

            public IWin32Window SmartConsole { get; private set; }
        }
    }
}

namespace ElteLix.AssetManagement.Alerts
{
    using System;
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>The id of an alert service (a row of AlertServices).</summary>
    public enum AlertServiceType
    {
    }

    public static class AlertService
    {
        /// <summary>The name of the alert service with the id.</summary>
        public static string ServiceTypeName(AlertServiceType serviceType)
        {
            string name = null;
            PSComDBClient.Execute(dbClient => name = Convert.ToString(dbClient.ExecuteScalar("SELECT name FROM AlertServices WHERE Id = @p0", (int)serviceType)));
            return name;
        }
    }
}
