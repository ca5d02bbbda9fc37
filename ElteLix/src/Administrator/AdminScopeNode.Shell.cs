using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator
{
    /// <summary>
    /// The helpers the node classes call: their snap-in, view descriptions, images and pane texts.
    /// </summary>
    public partial class AdminScopeNode
    {
        protected string clipBoardFormat = AdminGlobal.ApplicationName;
        private readonly ImageList smallImages = new ImageList();

        /// <summary>The snap-in the node belongs to (available before the node is attached).</summary>
        public SnapIn Scope
        {
            get { return AdminGlobal.adminSnapIn; }
        }

        public AdminSnapIn ScopeSnapIn
        {
            get { return AdminGlobal.adminSnapIn; }
        }

        /// <summary>The node's own small images.</summary>
        public ImageList SmallImages
        {
            get { return smallImages; }
        }

        /// <summary>The address of the node's help page.</summary>
        public string NodeHelpUrl { get; set; }

        /// <summary>The image shown in the navigation bar's title.</summary>
        public Image NavigationbarTitle { get; set; }

        /// <summary>The node's text: its display name.</summary>
        public string Text
        {
            get { return DisplayName; }
        }

        /// <summary>The text the actions pane shows for the node.</summary>
        public string ActionsPaneDescriptionText { get; set; }

        public FormViewDescription AddFormViewDescription(string displayName, Type viewType, Type controlType, bool replacesDefaultView)
        {
            return AddFormView(displayName, viewType, controlType, replacesDefaultView);
        }

        public FormViewDescription AddFormViewDescription(AdminScopeNode node, Type viewType, Type controlType, bool replacesDefaultView)
        {
            return node.AddFormView(node.DisplayName, viewType, controlType, replacesDefaultView);
        }

        public FormViewDescription AddTaskpadViewDescription(AdminScopeNode node, Type viewType, Type controlType)
        {
            return node.AddFormView(node.DisplayName, viewType, controlType, false);
        }

        public FormViewDescription CreateFormViewDescription(string displayName, Type viewType, Type controlType, bool replacesDefaultView)
        {
            return AddFormView(displayName, viewType, controlType, replacesDefaultView);
        }

        /// <summary>
        /// The children as a node adds them: a node whose permission attributes are not granted is left out (the .NET
        /// runtime demanded them when such a node was made; under Mono the console checks them).
        /// </summary>
        protected new PermittedChildren Children
        {
            get { return new PermittedChildren(base.Children); }
        }

        protected sealed class PermittedChildren : System.Collections.IEnumerable
        {
            private readonly ScopeNodeCollection children;

            public PermittedChildren(ScopeNodeCollection children)
            {
                this.children = children;
            }

            public int Count { get { return children.Count; } }

            public ScopeNode this[int index] { get { return children[index]; } }

            public void Add(ScopeNode node)
            {
                if (Security.ApplicationSecurity.HasNodePermission(node))
                    children.Add(node);
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return children.GetEnumerator();
            }
        }
    }

    /// <summary>A view description of a content page defined by an XML configuration file.</summary>
    public class AddCustomViewDescription : CustomViewDescription
    {
        public AddCustomViewDescription(string displayName, string xmlConfigurationFileName)
        {
            this.DisplayName = displayName;
            this.Tag = xmlConfigurationFileName;
        }
    }

    /// <summary>A placeholder child node that stands for the node's selection until it is expanded.</summary>
    public class SelectionNode : ScopeNode
    {
        public SelectionNode(SelectionData selectionState, string displayName) : base(true)
        {
            this.DisplayName = displayName;
            this.SelectionData = selectionState;
        }
    }

    /// <summary>Images of the navigation bar.</summary>
    public static class AdminIcons
    {
        /// <summary>The snap-in's small image of that name, else a blank placeholder.</summary>
        public static Image ToNavigationbarIcon(string name)
        {
            Image image = (AdminGlobal.adminSnapIn != null) ? AdminGlobal.adminSnapIn.GetImage(name, false) : null;
            return image ?? new Bitmap(16, 16);
        }
    }

    /// <summary>Prefixes of node tags.</summary>
    public static class ContextTagPrefix
    {
        public const string CONTEXT_TAG = "Context:";
        public const string GETOBJECTBYTYPEREQUEST_TAG = "GetObjectByType:";
    }

    /// <summary>States of a node's icon.</summary>
    public enum TreeListNodeIconState
    {
        Available,
        Busy,
        Unavailable,
        Offline
    }

    /// <summary>Indexes of the state icons in the snap-in's image list.</summary>
    public enum IconIndexes
    {
        Default,
        Busy,
        ScopeWarning,
        ErrorLink
    }
}

namespace ElteLix.Administrator
{
    /// <summary>Builds the path of a node from the display names above it.</summary>
    public class AdminNodePath
    {
        public string nodePath(string delimiter, ScopeNode node)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            for (ScopeNode current = node; current != null; current = current.ParentNode)
                names.Insert(0, current.DisplayName);
            return string.Join(delimiter, names.ToArray());
        }
    }

    public partial class AdminScopeNode
    {
        private static readonly AdminNodePath adminNodePath = new AdminNodePath();
    }

    /// <summary>A selection panel finished updating.</summary>
    public class SelectionPanelUpdateCompletedEventArgs : ActionCompletedEventArgs
    {
        public SelectionPanelUpdateCompletedEventArgs(bool contextChanging) : base(contextChanging)
        {
        }
    }

    /// <summary>A selection panel could not update.</summary>
    public class SelectionPanelUpdateFailedEventArgs : ActionCompletedEventArgs
    {
        public SelectionPanelUpdateFailedEventArgs(bool contextChanging, Exception error) : base(contextChanging)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    /// <summary>The fonts of the console's titles and lists.</summary>
    public static class Fonts
    {
        public static System.Drawing.Font GetSubHeadingFont()
        {
            return new System.Drawing.Font(System.Drawing.SystemFonts.MessageBoxFont.FontFamily, 11f, System.Drawing.FontStyle.Bold);
        }

        public static System.Drawing.Font GetListFont()
        {
            return System.Drawing.SystemFonts.MessageBoxFont;
        }
    }
}
