using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Computers
{
    /// <summary>
    /// The computer archive as the view's archive action runs it: the archive form names the files and the purge, the
    /// selected computers (or the shown branch) are archived with their transactions, and the helpers write the files.
    /// </summary>
    partial class ComputerDataView
    {
        /// <summary>The computers the view has selected, which the archive dialog takes.</summary>
        [ThreadStatic]
        private static List<Computer> selectedForArchive;

        private Form MainForm
        {
            get { return this.FindForm(); }
        }

        private string Title
        {
            get { return this.Text; }
        }

        internal enum FileType
        {
            TAB,
            CSV
        }

        /// <summary>A record that an archive takes (and purges when asked).</summary>
        internal interface ArchivableData
        {
        }

        /// <summary>The help that the archive dialog offers.</summary>
        private class ArchiveHelp
        {
            public string PopupURL { get; set; }

            public int HelpTopic { get; set; }
        }

        /// <summary>The archive form, with the selection the view preset and the selected computers.</summary>
        private class ArchiveDialog : IDisposable
        {
            private readonly ArchiveForm form = new ArchiveForm();

            public ArchiveDialog()
            {
                this.ArchiveOptions = new ArchiveJobList { ComputersToArchive = selectedForArchive ?? new List<Computer>() };
            }

            public ArchiveJob ArchiveOptions { get; private set; }

            public DialogResult Result { get; private set; }

            public FormStartPosition StartPosition
            {
                get { return this.form.StartPosition; }
                set { this.form.StartPosition = value; }
            }

            public void ShowDialog(string title, string help, string text, Image icon, Action<ArchiveHelp> setHelp)
            {
                ArchiveHelp helpInfo = new ArchiveHelp();
                setHelp(helpInfo);
                this.form.Title = title;
                this.form.SetSelectionLabel(0, text, SystemColors.ControlText);
                this.form.HelpRequested += (s, e) => Help.ShowPopup(this.form, help, Control.MousePosition);
                this.Result = this.form.ShowDialog();
                ArchiveJobList job = (ArchiveJobList)this.ArchiveOptions;
                job.TextFilename = this.form.TextFilename;
                job.CsvFilename = this.form.CSVFilename;
                job.PurgeRecords = this.form.PurgeDatabaseRecords;
                List<Computer> computers = job.ComputersToArchive;
                job.Ids = job.SelectBy == ArchiveJobList.AllInGroup ? computers.Where(c => c.ComputerGroup != null).Select(c => (int?)c.ComputerGroup.Id).Distinct().ToArray()
                    : job.SelectBy == ArchiveJobList.AllInType ? computers.Where(c => c.ComputerType != null).Select(c => (int?)c.ComputerType.Id).Distinct().ToArray()
                    : computers.Select(c => (int?)c.Id).ToArray();
            }

            public void Dispose()
            {
                this.form.Dispose();
            }
        }

        /// <summary>Writes the rows the archive read, in the computer or the transaction columns.</summary>
        private class ArchiveHelper : Library.ArchiveHelper
        {
            private readonly DataTable table;

            public ArchiveHelper(DataTable table, ArchiveJob job, IEnumerable<ArchivableData> items)
                : base(GetComputerColumnInfo())
            {
                this.table = table;
            }

            public ArchiveHelper(DataTable table, ArchiveJob job)
                : base(GetComputerTransactionColumnInfo())
            {
                this.table = table;
            }

            /// <summary>The writer of the rows read for the archive: file name and whether it is CSV.</summary>
            public Action<string, bool> GetArchiveSql(PSComDBClient dbClient)
            {
                return (filename, csv) => this.ArchiveTo(this.table, filename, csv, false);
            }
        }

        /// <summary>Creates the worker that writes the archive files.</summary>
        private static class ArchiveManager
        {
            public static T Login<T>(Action<T> loggedIn, Action<Exception> failed) where T : Library.ArchiveWorker
            {
                try
                {
                    T worker = (T)new Library.ArchiveWorker(Properties.Resources.Uniprint_Administrator_List_Action_Archive, null);
                    loggedIn(worker);
                    return worker;
                }
                catch (Exception e)
                {
                    failed(e);
                    return null;
                }
            }
        }

        /// <summary>The files written, shown when the archive ends.</summary>
        private class ArchiveJobResult
        {
            private readonly List<string> results;

            public ArchiveJobResult(List<string> results, bool purged)
            {
                this.results = results;
            }

            public void ShowDialog()
            {
                MessageBox.Show(string.Join(Environment.NewLine, this.results), Properties.Resources.Uniprint_Administrator_List_Action_Archive);
            }
        }
    }

    /// <summary>A computer is archived by the computer view.</summary>
    public partial class Computer : ComputerDataView.ArchivableData
    {
    }

    /// <summary>The archive steps of the computer view on the worker.</summary>
    static class ComputerArchiveWorker
    {
        /// <summary>An archive writes at least one file.</summary>
        public static void StartArchiveJob(this Library.ArchiveWorker worker, ArchiveJob job, Action<Exception> failed)
        {
            if (string.IsNullOrEmpty(job.TextFilename) && string.IsNullOrEmpty(job.CsvFilename))
                failed(new InvalidOperationException(Properties.Resources.SpecifyValidArchiveFile));
        }

        /// <summary>Writes one archive file, when the dialog named it.</summary>
        public static void WriteFile(this Library.ArchiveWorker worker, string filename, ComputerDataView.FileType fileType, Action<string, bool> write, Action<string> written, Action<Exception> failed)
        {
            if (string.IsNullOrEmpty(filename))
                return;
            try
            {
                write(filename, fileType == ComputerDataView.FileType.CSV);
                worker.Succeeded = true;
                written(filename);
            }
            catch (Exception e)
            {
                failed(e);
            }
        }
    }
}
