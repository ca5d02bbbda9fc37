// Stand-in for MMC 3.0's library (Microsoft.ManagementConsole): nodes of the scope tree and their collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Microsoft.ManagementConsole
{
    /// <summary>Called with the node once its children were refreshed.</summary>
    public delegate void ScopeNodeRefreshDelegate(object node);

    [Flags]
    public enum StandardVerbs
    {
        None = 0,
        Refresh = 1,
        Delete = 2
    }

    public abstract class Node : Component
    {
        private string displayName;

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; Changed(); }
        }

        public object Tag { get; set; }

        public SnapInBase SnapIn { get; internal set; }

        /// <summary>Refreshes this node and then calls back with it.</summary>
        public void RefreshChildren(ScopeNodeRefreshDelegate callback, AsyncStatus status)
        {
            ScopeNode scopeNode = this as ScopeNode;
            if (scopeNode != null)
            {
                scopeNode.Refresh(status);
            }
            if (callback != null)
            {
                callback(this);
            }
        }

        internal void Changed()
        {
            if (SnapIn != null)
            {
                SnapIn.NotifyChanged(this as ScopeNode);
            }
        }
    }

    public class ScopeNode : Node
    {
        private readonly ScopeNodeCollection children;
        private readonly ActionsPaneItemCollection actionsPaneItems = new ActionsPaneItemCollection();
        private readonly ViewDescriptionCollection viewDescriptions = new ViewDescriptionCollection();
        private readonly List<string> clipBoardFormats = new List<string>();
        private int imageIndex;
        private int selectedImageIndex;
        private StandardVerbs enabledStandardVerbs;
        private bool expanded;

        public ScopeNode() : this(false)
        {
        }

        public ScopeNode(bool hideExpandIcon)
        {
            children = new ScopeNodeCollection(this);
            HasChildren = !hideExpandIcon;
            actionsPaneItems.Changed += Changed;
            viewDescriptions.Changed += Changed;
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; Changed(); }
        }

        public int SelectedImageIndex
        {
            get { return selectedImageIndex; }
            set { selectedImageIndex = value; Changed(); }
        }

        public StandardVerbs EnabledStandardVerbs
        {
            get { return enabledStandardVerbs; }
            set { enabledStandardVerbs = value; Changed(); }
        }

        public ActionsPaneItemCollection ActionsPaneItems { get { return actionsPaneItems; } }

        public ScopeNodeCollection Children { get { return children; } }

        /// <summary>The children, under the name the console also uses.</summary>
        public ScopeNodeCollection ScopeNodes { get { return children; } }

        public ViewDescriptionCollection ViewDescriptions { get { return viewDescriptions; } }

        /// <summary>The view descriptions, indexed by the numbers a SelectionData carries.</summary>
        public ViewDescriptionCollection DefaultViews { get { return viewDescriptions; } }

        public ScopeNode Parent { get; private set; }

        public ScopeNode ParentNode { get { return Parent; } }

        public bool IsParentKnown { get { return Parent != null; } }

        /// <summary>Whether the tree offers to expand the node before its children are known.</summary>
        public bool HasChildren { get; set; }

        /// <summary>The object the node stands for.</summary>
        public object Node { get; set; }

        /// <summary>
        /// What the node's verbs act on: the node itself and its first view, unless a snap-in sets other targets
        /// (one that sets only a security context keeps these targets).
        /// </summary>
        public SelectionData SelectionData
        {
            get { return selectionData ?? (selectionData = new SelectionData { Targets = { this, 0 } }); }
            set { selectionData = value != null && value.Empty ? new SelectionData(value) { Targets = { this, 0 } } : value; }
        }
        private SelectionData selectionData;

        public List<string> ClipBoardFormats { get { return clipBoardFormats; } }

        /// <summary>The node the console has selected; setting it selects that node.</summary>
        public ScopeNode SelectedScopeNode
        {
            get { return SnapIn == null ? null : SnapIn.Selected; }
            set
            {
                if (SnapIn != null)
                {
                    SnapIn.RequestSelect(value);
                }
            }
        }

        /// <summary>The default action of a scope node: select it, which shows its default view.</summary>
        public void PerformDefaultAction()
        {
            SelectedScopeNode = this;
        }

        /// <summary>Index of the child with this display name (or, for a path, its last part); -1 if none.</summary>
        public int SearchChildrenForNode(string nodePath)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                string name = nodePath;
                if (pass == 1)
                {
                    int cut = nodePath.LastIndexOfAny(new char[] { '/', '\\' });
                    if (cut < 0)
                    {
                        break;
                    }
                    name = nodePath.Substring(cut + 1);
                }
                for (int i = 0; i < children.Count; i++)
                {
                    if (children[i].DisplayName == name)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>Tells the node that the server row it shows has changed: it keeps the row and refreshes.</summary>
        public void MTAServerChanged2(ActionEventArgs args, DataRow row)
        {
            Node = row;
            Refresh(args == null ? null : args.Status);
        }

        /// <summary>Shows a message view as the node's default view and returns its index.</summary>
        public int DisplayMessageView(MessageViewDescription description)
        {
            int index = viewDescriptions.Add(description);
            viewDescriptions.DefaultIndex = index;
            return index;
        }

        protected virtual void OnExpand(AsyncStatus status)
        {
        }

        protected virtual void OnRefresh(AsyncStatus status)
        {
        }

        protected virtual void OnDelete(SyncStatus status)
        {
        }

        internal bool Expanded { get { return expanded; } }

        /// <summary>Runs OnExpand the first time the node is expanded.</summary>
        internal void Expand(AsyncStatus status)
        {
            if (!expanded)
            {
                expanded = true;
                OnExpand(status ?? new AsyncStatus());
            }
        }

        internal void Refresh(AsyncStatus status)
        {
            OnRefresh(status);
            Changed();
        }

        internal void Delete()
        {
            OnDelete(new SyncStatus());
        }

        internal void Attach(SnapInBase snapIn, ScopeNode parent)
        {
            SnapIn = snapIn;
            Parent = parent;
            foreach (ScopeNode child in children)
            {
                child.Attach(snapIn, this);
            }
        }
    }

    public class ScopeNodeCollection : IEnumerable
    {
        private readonly ScopeNode owner;
        private readonly List<ScopeNode> nodes = new List<ScopeNode>();

        internal ScopeNodeCollection(ScopeNode owner)
        {
            this.owner = owner;
        }

        public int Count { get { return nodes.Count; } }

        public ScopeNode this[int index] { get { return nodes[index]; } }

        /// <summary>The child with this display name, or null.</summary>
        public ScopeNode this[string displayName]
        {
            get { return nodes.Find(n => n.DisplayName == displayName); }
        }

        public void Add(ScopeNode node)
        {
            nodes.Add(node);
            node.Attach(owner.SnapIn, owner);
            owner.Changed();
        }

        public void AddRange(ScopeNode[] range)
        {
            foreach (ScopeNode node in range)
            {
                Add(node);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }
    }

    /// <summary>What is selected in a view or stands for a node: a security context, targets and an error code.</summary>
    public class SelectionData
    {
        private readonly List<object> targets = new List<object>();

        public SelectionData()
        {
        }

        public SelectionData(string referenceType) : this(referenceType, null)
        {
        }

        public SelectionData(string referenceType, string privileges)
        {
            ReferenceType = referenceType;
            Privileges = privileges;
        }

        public SelectionData(SelectionData other)
        {
            ReferenceType = other.ReferenceType;
            Privileges = other.Privileges;
            ErrorCode = other.ErrorCode;
            targets.AddRange(other.targets);
        }

        internal string ReferenceType { get; private set; }

        internal string Privileges { get; private set; }

        public List<object> Targets { get { return targets; } }

        public object Target { get { return targets.Count > 0 ? targets[0] : null; } }

        public bool Empty { get { return targets.Count == 0; } }

        public int ErrorCode { get; set; }

        /// <summary>The targets that are view indexes.</summary>
        public static explicit operator int[](SelectionData data)
        {
            List<int> indexes = new List<int>();
            foreach (object target in data.targets)
            {
                if (target is int)
                {
                    indexes.Add((int)target);
                }
            }
            return indexes.ToArray();
        }
    }

    /// <summary>Lets a snap-in report on work the console started.</summary>
    public class AsyncStatus
    {
        /// <summary>A status for work that updates what is shown.</summary>
        public static readonly AsyncStatus Update = new AsyncStatus();

        /// <summary>A status for work that completes before the call returns.</summary>
        public static readonly AsyncStatus Synchronous = new AsyncStatus();
    }

    public class SyncStatus
    {
    }
}
