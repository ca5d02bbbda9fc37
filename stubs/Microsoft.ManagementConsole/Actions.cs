// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole): the items of the actions pane and their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Microsoft.ManagementConsole
{
    /// <summary>The role the console gives an item when it rearranges its actions.</summary>
    public enum ActionItemType
    {
        Group,
        Request,
        Navigation
    }

    /// <summary>Where an action is offered.</summary>
    [Flags]
    public enum ActionFlags
    {
        None = 0,
        ShowOnMenu = 1,
        ShowOnTaskPad = 2
    }

    /// <summary>An entry of the actions pane.</summary>
    public class ActionsPaneItem
    {
        public object Tag { get; set; }

        public string Identifier { get; set; }

        public string ItemText { get; set; }

        public ActionItemType? ItemType { get; set; }

        public string Description { get; set; }

        /// <summary>What the console runs when the item is chosen as a request.</summary>
        public object ExecuteVerb { get; set; }

        /// <summary>Whether the console made the item itself rather than the user.</summary>
        public bool SystemIdentifier { get; set; }

        /// <summary>The text the actions pane shows.</summary>
        internal virtual string Text { get { return ItemText ?? Identifier; } }
    }

    /// <summary>An entry with a name, image and enabled state.</summary>
    public abstract class ActionsPaneExtendedItem : ActionsPaneItem
    {
        private string displayName;

        protected ActionsPaneExtendedItem(string displayName, string description)
        {
            this.displayName = displayName;
            Description = description;
            ImageIndex = -1;
            Enabled = true;
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public int ImageIndex { get; set; }

        public bool Enabled { get; set; }

        internal override string Text { get { return displayName ?? base.Text; } }
    }

    public class Action : ActionsPaneExtendedItem
    {
        public delegate void ActionEventHandler(object sender, ActionEventArgs e);

        public Action(string displayName, string description) : base(displayName, description)
        {
        }

        public Action(string displayName, string description, int imageIndex, object tag) : base(displayName, description)
        {
            ImageIndex = imageIndex;
            Tag = tag;
        }

        public Action(string displayName, string description, int imageIndex, ActionFlags flags) : base(displayName, description)
        {
            ImageIndex = imageIndex;
            Flags = flags;
        }

        internal ActionFlags Flags { get; private set; }

        public event ActionEventHandler Triggered;

        public event EventHandler<ActionEventArgs> Activated;

        /// <summary>Raised by the host when the user chooses the action.</summary>
        internal void Trigger(AsyncStatus status)
        {
            ActionEventArgs args = new ActionEventArgs(this, status);
            ActionEventHandler triggered = Triggered;
            if (triggered != null)
            {
                triggered(this, args);
            }
            EventHandler<ActionEventArgs> activated = Activated;
            if (activated != null)
            {
                activated(this, args);
            }
        }
    }

    /// <summary>The handler type under its namespace-level name: wraps an Action.ActionEventHandler.</summary>
    public sealed class ActionEventHandler
    {
        private readonly Action.ActionEventHandler handler;

        public ActionEventHandler(Action.ActionEventHandler handler)
        {
            this.handler = handler;
        }

        public static implicit operator Action.ActionEventHandler(ActionEventHandler wrapper)
        {
            return wrapper.handler;
        }
    }

    /// <summary>An action that only reports a notification.</summary>
    public class NotificationAction : Action
    {
        public NotificationAction(string displayName, string description) : base(displayName, description)
        {
        }
    }

    public class ActionGroup : ActionsPaneExtendedItem
    {
        private readonly ActionsPaneItemCollection items = new ActionsPaneItemCollection();

        public ActionGroup(string displayName, string description) : base(displayName, description)
        {
        }

        internal ActionGroup(string displayName, ActionsPaneItemCollection items) : base(displayName, null)
        {
            this.items = items;
        }

        public ActionsPaneItemCollection Items { get { return items; } }
    }

    public class ActionSeparator : ActionsPaneItem
    {
    }

    /// <summary>A taskpad entry that runs no MMC verb; shown only when visible.</summary>
    public class TaskpadMMCNoVerb : ActionsPaneItem
    {
        public TaskpadMMCNoVerb(string itemText, string identifier, bool visible)
        {
            ItemText = itemText;
            Identifier = identifier;
            Visible = visible;
        }

        internal bool Visible { get; private set; }
    }

    public class ActionsPaneItemCollection : IEnumerable
    {
        private readonly List<ActionsPaneItem> items = new List<ActionsPaneItem>();
        private readonly OrderedDictionary userDefinedData = new OrderedDictionary();

        internal event System.Action Changed;

        public int Count { get { return items.Count; } }

        public ActionsPaneItem this[int index] { get { return items[index]; } }

        /// <summary>Data the console keeps with the collection (such as its category).</summary>
        public OrderedDictionary UserDefinedData { get { return userDefinedData; } }

        public void Add(ActionsPaneItem item)
        {
            items.Add(item);
            OnChanged();
        }

        public bool Contains(ActionsPaneItem item)
        {
            return items.Contains(item);
        }

        public void Remove(ActionsPaneItem item)
        {
            if (items.Remove(item))
            {
                OnChanged();
            }
        }

        public void Clear()
        {
            items.Clear();
            OnChanged();
        }

        /// <summary>Finds the group whose name or identifier is the key and gives its items.</summary>
        public bool TryGetValue(string key, out ActionsPaneItemCollection value)
        {
            foreach (ActionsPaneItem item in items)
            {
                ActionGroup group = item as ActionGroup;
                if (group != null && (group.DisplayName == key || group.Identifier == key))
                {
                    value = group.Items;
                    return true;
                }
            }
            value = new ActionsPaneItemCollection();
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>The collection as one group item, named after its "Category" data.</summary>
        public static explicit operator ActionsPaneItem(ActionsPaneItemCollection collection)
        {
            return new ActionGroup(collection.userDefinedData["Category"] as string, collection);
        }

        private void OnChanged()
        {
            System.Action handler = Changed;
            if (handler != null)
            {
                handler();
            }
        }
    }

    public class ActionEventArgs : EventArgs
    {
        internal ActionEventArgs(Action action, AsyncStatus status)
        {
            Action = action;
            Status = status;
        }

        /// <summary>Arguments for a refresh the console starts itself on a node.</summary>
        public ActionEventArgs(ScopeNode scopeNode, object callbackArg)
        {
            ScopeNode = scopeNode;
            CallbackArg = callbackArg;
        }

        public Action Action { get; private set; }

        public AsyncStatus Status { get; private set; }

        internal ScopeNode ScopeNode { get; private set; }

        public object CallbackArg { get; private set; }

        /// <summary>The control the action was chosen on.</summary>
        public object TargetControl { get; internal set; }

        /// <summary>The console's server objects the action applies to; their type is the snap-in's own, so late-bound.</summary>
        public dynamic[] Server { get; internal set; }
    }
}
