using System.Collections.Generic;
using System.Linq;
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

            /// <summary>Every user the grid lists.</summary>
            public IEnumerable<DataObject> CurrentList
            {
                get { return this.view.Grid.List == null ? Enumerable.Empty<DataObject>() : this.view.Grid.List.Cast<DataObject>(); }
            }
        }
    }
}
