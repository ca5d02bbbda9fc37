using System;
using System.Collections.Generic;
using System.Drawing;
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

        private readonly Dictionary<EventHandler, ContextViewMenuItem> subActions = new Dictionary<EventHandler, ContextViewMenuItem>();

        /// <summary>
        /// Offers the batch form of an action (for several selected users) as an item of its own in the task pad,
        /// under the action's name (the offline limit under its own); shown while more than one user is selected.
        /// </summary>
        private void CreateSubActions(ContextViewMenuItem action, EventHandler batchAction)
        {
            ContextViewMenuItem item;
            if (!this.subActions.TryGetValue(batchAction, out item))
            {
                item = new ContextViewMenuItem(batchAction.Equals(new EventHandler(this.BatchSetOfflineLimit)) ? Resources.OfflineLimit : action.DisplayName, batchAction);
                this.subActions[batchAction] = item;
                this.TaskPadMenuItems.Add(item);
            }
            // The action's check mark tells whether the administrator may run it on these users.
            item.Visible = action.Checked;
            item.Enabled = action.Checked;
        }

        /// <summary>Hides the batch items while fewer than two users are selected.</summary>
        private void HideSubActions()
        {
            foreach (ContextViewMenuItem item in this.subActions.Values)
                item.Visible = false;
        }

        /// <summary>The grid, which shows the selected user's data again after the user was read.</summary>
        private GridRefresh currentSchedulerControl
        {
            get { return new GridRefresh(this); }
        }

        private class GridRefresh
        {
            private readonly UserDataView view;

            public GridRefresh(UserDataView view)
            {
                this.view = view;
            }

            public void ResetAgenda()
            {
                this.view.Grid.GridView.RefreshData();
            }

            public void Refresh()
            {
                this.view.Grid.Refresh();
            }
        }

        /// <summary>The product edition the licence grants: with no licence (the service refuses) every edition is above it.</summary>
        private static class SoftwareVerify
        {
            public static bool SpecialEditionLessThan(ProductSpecialEdition edition)
            {
                return AdminGlobal.LicensedFeatures() == 0 || edition > ProductSpecialEdition.Standard;
            }
        }

        private enum ProductSpecialEdition
        {
            Standard,
            Professional
        }

        /// <summary>SQL conditions that may be empty.</summary>
        private static class NullFilter
        {
            public static string And(string filter, string condition)
            {
                return string.IsNullOrEmpty(filter) ? condition : "(" + filter + ") AND (" + condition + ")";
            }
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
                this.BalanceUpdate = new BalanceUpdate(operation, batch, batch ? null : (User)selection[0]) {
                    // a debit goes the credit's way (the view combines negative and positive); its operation subtracts
                    UpdateType = updateType == BalanceUpdateType.DebitBalance ? BalanceUpdateType.CreditBalance : updateType
                };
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

        /// <summary>The view's caption: shown as the view's text while visible.</summary>
        private class CaptionItem
        {
            private readonly UserDataView view;
            private string caption;
            private bool visible;

            public CaptionItem(UserDataView view)
            {
                this.view = view;
            }

            public string Caption
            {
                get { return this.caption; }
                set { this.caption = value; this.Show(); }
            }

            public bool Visible
            {
                get { return this.visible; }
                set { this.visible = value; this.Show(); }
            }

            public Image LargeImage { get; set; }

            private void Show()
            {
                this.view.Text = this.visible ? this.caption : string.Empty;
            }
        }

        private class ArchiveDataConfiguration
        {
            /// <summary>A helper over the transactions' archive columns that the filter keeps.</summary>
            public ArchiveHelper CreateArchiveHelper(Type dataType, Predicate<ArchiveColumnFormat> keep)
            {
                return new ArchiveHelper(ArchiveColumnFormat.TransactionFormats.Where(f => keep(f))) { ReportTitle = dataType.Name };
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

            /// <summary>The users the grid lists, as an SQL condition on their ids (none when the grid lists none).</summary>
            public string FilterSql()
            {
                var ids = this.CurrentList.OfType<User>().Select(u => u.Id.ToString()).ToArray();
                return ids.Length == 0 ? "1=0" : "PRI_ID IN (" + string.Join(",", ids) + ")";
            }

            /// <summary>Makes the archive helpers of the view's kinds of data (the transactions' columns).</summary>
            public ArchiveDataConfiguration ArchiveDataConfig
            {
                get { return new ArchiveDataConfiguration(); }
            }

            private CaptionItem viewCaption;

            /// <summary>The caption over the view that names the selected user and purse.</summary>
            public CaptionItem ViewCaption
            {
                get { return this.viewCaption ?? (this.viewCaption = new CaptionItem(this.view)); }
            }

            /// <summary>The image the caption shows beside a selected user.</summary>
            public Image EnabledImage
            {
                get { return Resources.GetImage("User"); }
            }

            /// <summary>Every user the grid lists.</summary>
            public IEnumerable<DataObject> CurrentList
            {
                get { return this.view.Grid.List == null ? Enumerable.Empty<DataObject>() : this.view.Grid.List.Cast<DataObject>(); }
            }
        }
    }
}
