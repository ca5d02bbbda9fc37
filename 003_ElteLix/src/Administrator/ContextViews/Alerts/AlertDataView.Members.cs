using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Alerts
{
    /// <summary>What the alert view reads its counts, filters and archive through, and where it tells the results.</summary>
    internal partial class AlertDataView
    {
        private string statusMessage;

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
