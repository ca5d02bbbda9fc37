using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Users
{
    /// <summary>The user view's selection and database connection, as its actions call them.</summary>
    public partial class UserDataView
    {
        private Selection selection;

        /// <summary>The selection the actions work on: its actions go to the task pad.</summary>
        private Selection selectionData
        {
            get { return this.selection ?? (this.selection = new Selection(this)); }
        }

        /// <summary>The same selection, with the listed users.</summary>
        private Selection SampleData
        {
            get { return this.selectionData; }
        }

        /// <summary>A new connection to the server's database; the caller disposes of it.</summary>
        private PSComDBClient CreateNewDbConnection()
        {
            return Administrator.DB.GetClient();
        }

        /// <summary>
        /// A credit, debit, set-balance or offline-limit action on the selected users: the balance dialog asks for
        /// the amounts, and the update carries them to the database.
        /// </summary>
        /// <summary>What an administrator does to users; each is the privilege of the same name.</summary>
        [Flags]
        private enum Action
        {
            Read = 1,
            Create = 2,
            Update = 4,
            Delete = 8
        }

        /// <summary>Whether the administrator holds the action's privilege on every one of the objects (false for none).</summary>
        private bool AllowAction(Action action, List<DataObject> objects)
        {
            return objects != null && objects.Count > 0 && objects.All(o => o.HasPermission(action.ToString()));
        }

        /// <summary>The view's refresh: clicking it reads the users again.</summary>
        private RefreshButton CurrentVisibleRefreshButton
        {
            get { return new RefreshButton(this); }
        }

        private class RefreshButton
        {
            private readonly UserDataView view;

            public RefreshButton(UserDataView view)
            {
                this.view = view;
            }

            public void PerformClick()
            {
                this.view.RefreshRecordsNoThrow();
            }
        }

        private class BalanceOperation
        {
            public BalanceOperation(Type dataObjectType, List<DataObject> selection, BalanceUpdateType updateType)
            {
                var operation = updateType == BalanceUpdateType.CreditBalance ? Users.BalanceOperation.Credit
                              : updateType == BalanceUpdateType.DebitBalance ? Users.BalanceOperation.Debit
                              : updateType == BalanceUpdateType.SetBalance ? Users.BalanceOperation.Set
                              : Users.BalanceOperation.BatchSetOfflineLimit;
                bool batch = selection.Count != 1;
                this.BalanceUpdate = new BalanceUpdate(operation, batch, batch ? null : (User)selection[0]) { UpdateType = updateType };
            }

            public BalanceUpdate BalanceUpdate { get; private set; }

            /// <summary>Shows the balance dialog; false when it is not confirmed.</summary>
            public bool GetCreditValue(out double? value)
            {
                value = null;
                if (this.BalanceUpdate.ShowDialog() != DialogResult.OK)
                    return false;
                value = this.BalanceUpdate.Value;
                return true;
            }
        }

        private class Selection
        {
            private readonly UserDataView view;

            public Selection(UserDataView view)
            {
                this.view = view;
            }

            public void AddAction(ContextViewMenuItem item)
            {
                this.view.TaskPadMenuItems.Add(item);
            }

            public List<DataObject> GetSelectedObjects()
            {
                return this.view.SelectedObjects;
            }

            public List<DataObject> CurrentSelection
            {
                get { return this.view.SelectedObjects; }
            }

            public int GetSelectionCount()
            {
                return this.view.SelectedObjects.Count;
            }

            /// <summary>Puts the selected objects of the type (every listed one when none is selected) under their ids.</summary>
            public int GetSelectionList<T>(IDictionary<int, DataObject> objects) where T : DataObject
            {
                IEnumerable<DataObject> source = this.CurrentSelection.Count > 0 ? this.CurrentSelection : this.CurrentList;
                foreach (T item in source.OfType<T>())
                    objects[item.Id] = item;
                return objects.Count;
            }

            /// <summary>Every user the grid lists.</summary>
            public IEnumerable<DataObject> CurrentList
            {
                get { return this.view.Grid.List == null ? Enumerable.Empty<DataObject>() : this.view.Grid.List.Cast<DataObject>(); }
            }
        }
    }
}
