/*
 * Defines the abstract node of an MMC admin console tree. Each node owns its child nodes, a list
 * of editable properties and their tabs, and leaves the database work to subclasses.
 * LoadActionsPane fills the actions pane with standard buttons, each tagged with a StandardAction.
 * SetActionsEnabling then enables Delete and Undo from the node's current state. OnAction
 * dispatches a clicked button by its tag, either to a subclass hook or to a standard step. After a
 * successful delete, ContextUpdated notifies subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator {
    [CLSCompliant(true)]
    public abstract class BaseContext : DataObjects.IDataObject, IDisposable {
        /// <summary>
        /// Child contexts owned by this node; Dispose and ReloadChildren dispose every one of them
        /// before clearing the list.
        /// </summary>
        public List<BaseContext> Children;
        public List<BaseProperty> Properties;
        public List<PropertyTab> PropertyTabs;
        public GetImageIndexHandler GetImageIndex;
        private bool isDisposed;
        protected bool InTree;
        protected IAdminDisplay TreeItemAdminDisplay;
        protected IAdminDisplay ListItemAdminDisplay;
        public RecordActionEvent OnRecordActionEvent;
        public TreeListNodeIconState NodeState { get; set; }
        /// <summary>The database row the context was read from.</summary>
        public System.Data.DataRow TableData { get; set; }
        /// <summary>
        /// Backing delegate for the OnContextUpdated event; it is only invoked through
        /// ContextUpdated.
        /// </summary>
        private ContextUpdatedEvent contextUpdated;

        public static System.Windows.Forms.ImageList Images = new System.Windows.Forms.ImageList();
        private static Hashtable ImageManager = new Hashtable();

        public abstract bool Modified { get; set; }
        public abstract void RefreshProperties();
        public abstract bool UpdateProperties(bool ReportError);
        public abstract BaseContext InsertChild();
        public abstract bool DeleteFromDb();
        public abstract void DeleteChild(BaseContext child);
        public abstract string GetName();
        public abstract int GetId();
        public abstract BaseReportViewInfo GetReportViewInfo();
        public abstract bool ShowImageColumn();
        public abstract string GetImageName();

        /// <summary>
        /// All three lists start empty rather than null, so the loops and lookups below need no
        /// null checks.
        /// </summary>
        protected BaseContext() {
            PropertyTabs = new List<PropertyTab>();
            Properties = new List<BaseProperty>();
            Children = new List<BaseContext>();
        }

        public virtual void CreateChildren() {
        }

        public virtual void OnPropertySelChanged(BaseProperty property, string value) {
        }

        /// <summary>
        /// Depth first: this node's properties are reloaded before any child's. With Recursive
        /// false, children keep their current values.
        /// </summary>
        public virtual void Refresh(bool Recursive) {
            RefreshProperties();
            if (Recursive) {
                foreach (BaseContext child in Children) {
                    child.Refresh(true);
                }
            }
        }

        /// <summary>
        /// Buttons go in as New, Delete, Undo, Toggle Filter, Set Filter. Enabling is then applied
        /// to the whole collection, so items that were already there are updated too.
        /// </summary>
        public virtual void LoadActionsPane(ActionsPaneItemCollection items) {
            items.Add(ButtonInsert);
            items.Add(ButtonDelete);
            items.Add(ButtonUndo);
            items.Add(ButtonToggleFilter);
            items.Add(ButtonSetFilter);
            SetActionsEnabling(items);
        }

        /// <summary>
        /// Only items that are Actions with a StandardAction tag are looked at. Only Delete and
        /// Undo are changed; every other item keeps the Enabled state it already had.
        /// </summary>
        public virtual void SetActionsEnabling(ActionsPaneItemCollection items) {
            foreach (ActionsPaneItem item in items) {
                Microsoft.ManagementConsole.Action action = item as Microsoft.ManagementConsole.Action;
                if (action == null || !(action.Tag is StandardAction)) {
                    continue;
                }

                switch ((StandardAction)action.Tag) {
                    case StandardAction.saDelete:
                        action.Enabled = AllowDelete();
                        break;
                    case StandardAction.saCancelEdit:
                        action.Enabled = Modified;
                        break;
                }
            }
        }

        public virtual void ToggleFilter() {
        }

        public virtual bool SetFilter() {
            return false;
        }

        public virtual void SaveFilter() {
        }

        public virtual bool ConfigReportView() {
            return false;
        }

        /// <summary>
        /// The base always allows deletion. The answer is used twice: to enable the Delete button
        /// and again in OnAction just before deleting.
        /// </summary>
        public virtual bool AllowDelete() {
            return true;
        }

        public virtual bool RetainSelectionOnRefresh() {
            return false;
        }

        /// <summary>
        /// isDisposed makes repeat calls do nothing. Children are disposed only on the disposing
        /// path, and the list is then cleared so no disposed child stays reachable.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (isDisposed) {
                return;
            }

            if (disposing) {
                foreach (BaseContext child in Children) {
                    child.Dispose();
                }
                Children.Clear();
            }
            isDisposed = true;
        }

        /// <summary>
        /// No finalizer is declared here; suppressing finalization covers derived classes that add
        /// one.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The old children are disposed before CreateChildren runs. The base CreateChildren adds
        /// nothing, so without an override the list ends up empty.
        /// </summary>
        public void ReloadChildren() {
            foreach (BaseContext child in Children) {
                child.Dispose();
            }
            Children.Clear();
            CreateChildren();
        }

        public bool IsInTree() {
            return InTree;
        }

        /// <summary>
        /// Returns the first property whose name equals Name under case-sensitive ordinal
        /// comparison, or null when none does. With duplicate names, the earliest one in the list
        /// wins.
        /// </summary>
        public BaseProperty PropertyByName(string Name) {
            return Properties.Find(property => property.GetName() == Name);
        }

        /// <summary>
        /// First property with that id, or null; ids are not required to be unique.
        /// </summary>
        public BaseProperty PropertyById(int ID) {
            return Properties.Find(property => property.GetId() == ID);
        }

        /// <summary>
        /// Image index -1 gives the button no image; the tag is what OnAction and
        /// SetActionsEnabling switch on.
        /// </summary>
        protected ActionsPaneItem ActionButton(string text, string description, object tag) {
            return new Microsoft.ManagementConsole.Action(text, description, -1, tag);
        }

        /// <summary>
        /// Each read builds a new Action object, so enabling must be applied to the instance that
        /// was actually added to the pane.
        /// </summary>
        protected ActionsPaneItem ButtonSetFilter {
            get { return ActionButton("Set Filter", "Set the filter for this list", StandardAction.saSetFilter); }
        }

        protected ActionsPaneItem ButtonToggleFilter {
            get { return ActionButton("Toggle Filter", "Turn the filter for this list on or off", StandardAction.saToggleFilter); }
        }

        protected ActionsPaneItem ButtonDelete {
            get { return ActionButton("Delete", "Delete the selected item", StandardAction.saDelete); }
        }

        protected ActionsPaneItem ButtonInsert {
            get { return ActionButton("New", "Add a new item", StandardAction.saInsert); }
        }

        protected ActionsPaneItem ButtonUndo {
            get { return ActionButton("Undo", "Cancel the current changes", StandardAction.saCancelEdit); }
        }

        public virtual IAdminDisplay TreeItemInterface {
            get { return TreeItemAdminDisplay; }
            set { TreeItemAdminDisplay = value; }
        }

        public virtual IAdminDisplay ListItemInterface {
            get { return ListItemAdminDisplay; }
            set { ListItemAdminDisplay = value; }
        }

        /// <summary>
        /// Items that are not Actions are ignored. A CustomAction tag is checked first and handed
        /// to RunCustomAction. A tag of any other type, or a StandardAction with no case below, has
        /// no effect.
        /// </summary>
        public virtual void OnAction(object item, ActionEventArgs args) {
            Microsoft.ManagementConsole.Action action = item as Microsoft.ManagementConsole.Action;
            if (action == null) {
                return;
            }

            if (action.Tag is CustomAction) {
                RunCustomAction(action, ((CustomAction)action.Tag).ActionID);
                return;
            }

            if (!(action.Tag is StandardAction)) {
                return;
            }

            switch ((StandardAction)action.Tag) {
                case StandardAction.saInsert:
                    InsertChild();
                    break;
                case StandardAction.saDelete:
                    // AllowDelete is checked again because the action can arrive even though the
                    // button's state was set earlier. Subscribers are notified only when
                    // DeleteFromDb reports success.
                    if (AllowDelete() && DeleteFromDb()) {
                        ContextUpdated();
                    }
                    break;
                case StandardAction.saToggleFilter:
                    ToggleFilter();
                    break;
                case StandardAction.saSetFilter:
                    // A full recursive refresh runs only when SetFilter returns true; the base
                    // returns false, so nothing refreshes by default.
                    if (SetFilter()) {
                        Refresh(true);
                    }
                    break;
                case StandardAction.saConfigReport:
                    ConfigReportView();
                    break;
                case StandardAction.saCancelEdit:
                    // Undo reloads the properties from their source first and only then clears
                    // Modified, so a subclass that sets Modified while refreshing still ends up
                    // unmodified.
                    RefreshProperties();
                    Modified = false;
                    break;
            }
        }

        protected virtual void RunCustomAction(Microsoft.ManagementConsole.Action action, int ActionID) {
        }

        protected Image ArchiveIcon {
            get { return ElteLix_Administrator_Framework.Archive; }
        }

        public event ContextUpdatedEvent OnContextUpdated {
            add { contextUpdated += value; }
            remove { contextUpdated -= value; }
        }

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed between the null test and
        /// the call cannot cause a null call. The sender is this node and the args are
        /// EventArgs.Empty.
        /// </summary>
        public void ContextUpdated() {
            ContextUpdatedEvent handler = contextUpdated;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tag for subclass-defined buttons; its ActionID is passed to RunCustomAction, which does
        /// nothing in the base.
        /// </summary>
        public class CustomAction {
            public int ActionID;

            public CustomAction(int ActionID) {
                this.ActionID = ActionID;
            }
        }

        public delegate void ContextUpdatedEvent(object sender, EventArgs e);

        public delegate int GetImageIndexHandler(string name);

        public delegate void RecordActionEvent(object Type, string SubType);

        /// <summary>
        /// LoadActionsPane adds only Insert, Delete, CancelEdit, ToggleFilter and SetFilter;
        /// OnAction also handles saConfigReport. saUp through saReportView match no case in
        /// OnAction and do nothing there.
        /// </summary>
        public enum StandardAction {
            saUp = 0,
            saLargeIcons = 1,
            saSmallIcons = 2,
            saListView = 3,
            saReportView = 4,
            saConfigReport = 5,
            saInsert = 6,
            saDelete = 7,
            saToggleFilter = 8,
            saSetFilter = 9,
            saCancelEdit = 10,
        }
    }
}
