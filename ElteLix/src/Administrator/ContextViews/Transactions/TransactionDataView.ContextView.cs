using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>
    /// The transaction view's links to the console that its code calls through ContextView: the shared database
    /// client, its queries, the action pane and the folder the archives are written under.
    /// </summary>
    partial class TransactionDataView
    {
        private TransactionContextView contextView;

        /// <summary>What the view is doing, as a status line would show it (set while a count query runs).</summary>
        private string StatusBarText { get; set; }

        private TransactionContextView ContextView
        {
            get { return this.contextView ?? (this.contextView = new TransactionContextView(this)); }
        }

        /// <summary>The database filter of the listed transactions: none, the grid filters the rows it shows.</summary>
        private string BuildWhereFilter()
        {
            return null;
        }

        private class TransactionContextView
        {
            private readonly TransactionDataView view;

            public TransactionContextView(TransactionDataView view)
            {
                this.view = view;
                this.DataViewMenuItems = new List<ContextViewMenuItem>();
                this.AppInstance = new Instance { Path = AppDomain.CurrentDomain.BaseDirectory };
            }

            public PSComDBClient DbClient
            {
                get { return AdminGlobal.DBClient; }
            }

            public PSComDBClient CreateDBClient()
            {
                return new PSComDBClient();
            }

            public Collection<ContextViewMenuItem> ActionsPaneItems
            {
                get { return this.view.TaskPadMenuItems; }
            }

            /// <summary>The items the view also offers in its grid's menu.</summary>
            public List<ContextViewMenuItem> DataViewMenuItems { get; private set; }

            public Instance AppInstance { get; private set; }

            public T ExecuteDBQuery<T>(Func<PSComDBClient, T> query)
            {
                T result = default(T);
                AdminGlobal.dbConnectionManager.RunAction(dbClient => result = query(dbClient));
                return result;
            }

            public void ExecuteDBQuery(Action<PSComDBClient> query)
            {
                AdminGlobal.dbConnectionManager.RunAction(query);
            }

            /// <summary>The running console: its folder.</summary>
            public class Instance
            {
                public string Path { get; set; }
            }
        }
    }
}
