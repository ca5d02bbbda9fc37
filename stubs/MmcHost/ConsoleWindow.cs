// Stand-in for the MMC host program: the console window with the scope tree, the result pane and the actions pane.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using MmcAction = Microsoft.ManagementConsole.Action;
using View = Microsoft.ManagementConsole.View;

namespace MmcHost
{
    public class ConsoleWindow : Form, IMessageFilter
    {
        private readonly SnapInBase snapIn;
        private readonly TreeView tree = new TreeView();
        private readonly ToolStrip viewStrip = new ToolStrip();
        private readonly Panel resultPane = new Panel();
        private readonly FlowLayoutPanel actionsPane = new FlowLayoutPanel();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel();
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<ScopeNode, TreeNode> treeNodes = new Dictionary<ScopeNode, TreeNode>();
        private ScopeNode shownNode;
        private ViewDescription shownDescription;
        private View shownView;
        private bool actionsStale;
        private static readonly System.Reflection.FieldInfo KeyboardCapture = typeof(Application).GetField("keyboard_capture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

        public ConsoleWindow(SnapInBase snapIn)
        {
            this.snapIn = snapIn;
            Text = snapIn.RootNode == null ? snapIn.GetType().Name : snapIn.RootNode.DisplayName;
            Size = new Size(1200, 760);

            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.BeforeExpand += (sender, e) => Guard(() => ExpandNode(e.Node));
            tree.AfterSelect += (sender, e) => Guard(() => SelectNode((ScopeNode)e.Node.Tag));

            resultPane.Dock = DockStyle.Fill;
            viewStrip.Dock = DockStyle.Top;
            viewStrip.GripStyle = ToolStripGripStyle.Hidden;
            Panel center = new Panel();
            center.Dock = DockStyle.Fill;
            center.Controls.Add(resultPane);
            center.Controls.Add(viewStrip);

            actionsPane.Dock = DockStyle.Fill;
            actionsPane.FlowDirection = FlowDirection.TopDown;
            actionsPane.WrapContents = false;
            actionsPane.AutoScroll = true;
            actionsPane.BackColor = SystemColors.Window;

            SplitContainer right = new SplitContainer();
            right.Dock = DockStyle.Fill;
            right.Panel1.Controls.Add(center);
            right.Panel2.Controls.Add(actionsPane);
            SplitContainer main = new SplitContainer();
            main.Dock = DockStyle.Fill;
            main.Panel1.Controls.Add(tree);
            main.Panel2.Controls.Add(right);
            statusStrip.Items.Add(status);
            Controls.Add(main);
            Controls.Add(statusStrip);
            Load += (sender, e) =>
            {
                main.SplitterDistance = 260;
                right.SplitterDistance = Math.Max(100, right.Width - 230);
            };

            snapIn.Changed += node => OnUi(() => Guard(() => OnChanged(node)));
            snapIn.SelectRequested += node => OnUi(() => Guard(() => SelectRequested(node)));
            Application.AddMessageFilter(this);
            BuildTree();
        }

        internal TreeView Tree { get { return tree; } }

        internal Panel ResultPane { get { return resultPane; } }

        internal FlowLayoutPanel ActionsPane { get { return actionsPane; } }

        internal View ShownView { get { return shownView; } }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Guard(CloseView);
            Guard(snapIn.Shutdown);
            Application.RemoveMessageFilter(this);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Pre-processes a key (ProcessCmdKey, ProcessDialogKey...) and reports what a snap-in throws there, as .NET's
        /// message loop does: Mono's loop pre-processes it outside the window procedure whose exceptions reach
        /// Application.ThreadException, so the exception left the loop (a dialog's, whose end then ended the console).
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            Control target = m.Msg == 0x100 || m.Msg == 0x104 ? Control.FromHandle(m.HWnd) : null; // WM_KEYDOWN, WM_SYSKEYDOWN
            if (target == null || KeyboardCapture == null || KeyboardCapture.GetValue(null) != null) // a menu holding the keyboard takes its keys in the loop
                return false;
            try
            {
                if (target.PreProcessControlMessage(ref m) == PreProcessControlState.MessageProcessed)
                    return true;
            }
            catch (Exception e)
            {
                Program.ShowError(e);
                return true;
            }
            m.Msg = 0; // pre-processed: the loop's own pre-processing then finds no key, and hands the message on as it came
            return false;
        }

        private void BuildTree()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            treeNodes.Clear();
            tree.ImageList = MakeImageList(snapIn.SmallImages);
            if (snapIn.RootNode != null)
            {
                TreeNode root = MakeTreeNode(snapIn.RootNode);
                tree.Nodes.Add(root);
                root.Expand();
                tree.SelectedNode = root;
            }
            tree.EndUpdate();
        }

        private static ImageList MakeImageList(SnapInImageList images)
        {
            ImageList list = new ImageList();
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.ImageSize = new Size(16, 16);
            for (int i = 0; i < images.Count; i++)
            {
                list.Images.Add(images[i] ?? new Bitmap(16, 16));
            }
            return list;
        }

        private TreeNode MakeTreeNode(ScopeNode node)
        {
            TreeNode treeNode = new TreeNode();
            treeNode.Tag = node;
            treeNodes[node] = treeNode;
            UpdateTreeNode(treeNode);
            return treeNode;
        }

        /// <summary>Shows the node's name, image and children; an unexpanded node that may have children gets a placeholder.</summary>
        private void UpdateTreeNode(TreeNode treeNode)
        {
            ScopeNode node = (ScopeNode)treeNode.Tag;
            treeNode.Text = node.DisplayName ?? string.Empty;
            treeNode.ImageIndex = node.ImageIndex;
            treeNode.SelectedImageIndex = node.SelectedImageIndex;
            List<TreeNode> children = new List<TreeNode>();
            foreach (ScopeNode child in node.Children)
            {
                TreeNode childTreeNode;
                children.Add(treeNodes.TryGetValue(child, out childTreeNode) ? childTreeNode : MakeTreeNode(child));
            }
            if (children.Count == 0 && node.HasChildren && !node.Expanded)
            {
                children.Add(new TreeNode("..."));
            }
            bool same = children.Count == treeNode.Nodes.Count;
            for (int i = 0; same && i < children.Count; i++)
            {
                same = treeNode.Nodes[i] == children[i];
            }
            if (!same)
            {
                treeNode.Nodes.Clear();
                treeNode.Nodes.AddRange(children.ToArray());
            }
        }

        private void ExpandNode(TreeNode treeNode)
        {
            ScopeNode node = (ScopeNode)treeNode.Tag;
            node.Expand(new AsyncStatus());
            UpdateTreeNode(treeNode);
        }

        private void SelectNode(ScopeNode node)
        {
            if (node == shownNode)
            {
                return;
            }
            CloseView();
            shownNode = node;
            snapIn.Selected = node;
            ShowDescription(DefaultDescription(node));
            BuildViewStrip();
        }

        private void SelectRequested(ScopeNode node)
        {
            TreeNode treeNode;
            if (node != null && treeNodes.TryGetValue(node, out treeNode))
            {
                tree.SelectedNode = treeNode;
            }
        }

        /// <summary>A node changed: redraw it, and the views and actions if it is the one shown.</summary>
        private void OnChanged(ScopeNode node)
        {
            if (node == null)
            {
                BuildTree();
                return;
            }
            TreeNode treeNode;
            if (treeNodes.TryGetValue(node, out treeNode))
            {
                tree.ImageList = tree.ImageList != null && tree.ImageList.Images.Count == snapIn.SmallImages.Count ? tree.ImageList : MakeImageList(snapIn.SmallImages);
                UpdateTreeNode(treeNode);
            }
            if (node == shownNode)
            {
                ViewDescription wanted = DefaultDescription(node);
                if (shownView == null && wanted != shownDescription)
                {
                    ShowDescription(wanted);
                }
                else
                {
                    RequestActions();
                }
                BuildViewStrip();
            }
        }

        private static ViewDescription DefaultDescription(ScopeNode node)
        {
            ViewDescriptionCollection views = node.ViewDescriptions;
            if (views.Count == 0)
            {
                return null;
            }
            return views[views.DefaultIndex >= 0 && views.DefaultIndex < views.Count ? views.DefaultIndex : 0];
        }

        private void BuildViewStrip()
        {
            viewStrip.Items.Clear();
            foreach (ViewDescription description in shownNode.ViewDescriptions)
            {
                ViewDescription target = description;
                ToolStripButton button = new ToolStripButton(description.DisplayName ?? description.GetType().Name);
                button.Checked = description == shownDescription;
                button.Click += (sender, e) => Guard(() => { CloseView(); ShowDescription(target); BuildViewStrip(); });
                viewStrip.Items.Add(button);
            }
            viewStrip.Visible = viewStrip.Items.Count > 1;
        }

        /// <summary>Creates what the description describes in the result pane.</summary>
        private void ShowDescription(ViewDescription description)
        {
            shownDescription = description;
            resultPane.Controls.Clear();
            Control content = null;
            try
            {
                content = CreateContent(description);
            }
            catch (Exception e)
            {
                ReportError(e);
                content = Message(MessageViewIcon.Error, "The view could not be shown", e.Message);
            }
            if (content != null)
            {
                content.Dock = DockStyle.Fill;
                resultPane.Controls.Add(content);
            }
            statusStrip.Visible = shownView == null || shownView.ShowStatusBar;
            if (shownView != null)
            {
                shownView.ViewChanged += RequestActions;
                View view = shownView;
                Guard(view.Show);
            }
            RequestActions();
        }

        private Control CreateContent(ViewDescription description)
        {
            FormViewDescription formDescription = description as FormViewDescription;
            HtmlViewDescription htmlDescription = description as HtmlViewDescription;
            MessageViewDescription messageDescription = description as MessageViewDescription;
            if (formDescription != null)
            {
                FormView view = formDescription.CreateView(shownNode);
                shownView = view;
                return view.Control;
            }
            if (htmlDescription != null)
            {
                return HtmlContent(htmlDescription.Url);
            }
            if (messageDescription != null)
            {
                return Message(messageDescription.Icon, messageDescription.Title, messageDescription.Body);
            }
            if (description != null)
            {
                return Message(MessageViewIcon.None, description.DisplayName, null);
            }
            return null;
        }

        private static Control HtmlContent(Uri url)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                WebBrowser browser = new WebBrowser();
                browser.Url = url;
                return browser;
            }
            // Mono's WebBrowser has no engine: offer the address, opened by the system's browser.
            LinkLabel link = new LinkLabel();
            link.AutoSize = true;
            link.Location = new Point(16, 16);
            link.Text = url == null ? string.Empty : url.ToString();
            link.LinkClicked += (sender, e) => System.Diagnostics.Process.Start(link.Text);
            Panel panel = new Panel();
            panel.Controls.Add(link);
            return panel;
        }

        private static Control Message(MessageViewIcon icon, string title, string body)
        {
            TableLayoutPanel panel = new TableLayoutPanel();
            panel.ColumnCount = 2;
            panel.Padding = new Padding(16);
            PictureBox picture = new PictureBox();
            picture.Size = new Size(32, 32);
            Icon systemIcon = icon == MessageViewIcon.Warning ? SystemIcons.Warning
                : icon == MessageViewIcon.Error ? SystemIcons.Error
                : icon == MessageViewIcon.Question ? SystemIcons.Question
                : icon == MessageViewIcon.Information ? SystemIcons.Information : null;
            if (systemIcon != null)
            {
                picture.Image = systemIcon.ToBitmap();
            }
            Label titleLabel = new Label();
            titleLabel.AutoSize = true;
            titleLabel.Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 12, FontStyle.Bold);
            titleLabel.Text = title ?? string.Empty;
            Label bodyLabel = new Label();
            bodyLabel.AutoSize = true;
            bodyLabel.MaximumSize = new Size(700, 0);
            bodyLabel.Text = body ?? string.Empty;
            panel.Controls.Add(picture, 0, 0);
            panel.Controls.Add(titleLabel, 1, 0);
            panel.Controls.Add(bodyLabel, 1, 1);
            return panel;
        }

        private void CloseView()
        {
            View view = shownView;
            shownView = null;
            shownDescription = null;
            if (view != null)
            {
                view.ViewChanged -= RequestActions;
                Guard(view.Hide);
                Guard(view.Shutdown);
            }
            foreach (Control control in resultPane.Controls)
            {
                control.Dispose();
            }
            resultPane.Controls.Clear();
        }

        /// <summary>Rebuilds the actions pane once the current event is done (actions change in bursts).</summary>
        private void RequestActions()
        {
            if (!actionsStale)
            {
                actionsStale = true;
                OnUi(() => { actionsStale = false; Guard(BuildActions); }, true);
            }
        }

        private void BuildActions()
        {
            actionsPane.SuspendLayout();
            foreach (Control control in actionsPane.Controls)
            {
                control.Dispose();
            }
            actionsPane.Controls.Clear();
            if (shownNode != null)
            {
                AddHeading(shownNode.DisplayName);
                AddItems(shownNode.ActionsPaneItems, 0);
                if ((shownNode.EnabledStandardVerbs & StandardVerbs.Refresh) != 0)
                {
                    ScopeNode node = shownNode;
                    AddLink("Refresh", null, true, 0, () => node.Refresh(new AsyncStatus()));
                }
                if ((shownNode.EnabledStandardVerbs & StandardVerbs.Delete) != 0)
                {
                    ScopeNode node = shownNode;
                    AddLink("Delete", null, true, 0, node.Delete);
                }
            }
            if (shownView != null && shownView.ActionsPaneItems.Count > 0)
            {
                AddHeading(shownDescription.DisplayName);
                AddItems(shownView.ActionsPaneItems, 0);
            }
            actionsPane.ResumeLayout();
        }

        private void AddItems(ActionsPaneItemCollection items, int indent)
        {
            foreach (ActionsPaneItem item in items)
            {
                MmcAction action = item as MmcAction;
                ActionGroup group = item as ActionGroup;
                TaskpadMMCNoVerb taskpad = item as TaskpadMMCNoVerb;
                if (action != null)
                {
                    AddLink(action.DisplayName, action.Description, action.Enabled, indent, () => action.Trigger(new AsyncStatus()));
                }
                else if (group != null)
                {
                    Label label = AddLabel(group.DisplayName, FontStyle.Italic, indent);
                    toolTip.SetToolTip(label, group.Description);
                    AddItems(group.Items, indent + 1);
                }
                else if (item is ActionSeparator)
                {
                    Label line = new Label();
                    line.BorderStyle = BorderStyle.Fixed3D;
                    line.Size = new Size(190, 2);
                    actionsPane.Controls.Add(line);
                }
                else if (taskpad == null || taskpad.Visible)
                {
                    AddLabel(item.Text, FontStyle.Regular, indent);
                }
            }
        }

        private void AddHeading(string text)
        {
            Label heading = AddLabel(text, FontStyle.Bold, 0);
            heading.BackColor = SystemColors.ControlLight;
            heading.AutoSize = false;
            heading.Size = new Size(200, 20);
        }

        private Label AddLabel(string text, FontStyle style, int indent)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = text ?? string.Empty;
            label.Font = new Font(actionsPane.Font, style);
            label.Margin = new Padding(4 + 12 * indent, 3, 3, 3);
            actionsPane.Controls.Add(label);
            return label;
        }

        private void AddLink(string text, string description, bool enabled, int indent, MethodInvoker run)
        {
            LinkLabel link = new LinkLabel();
            link.AutoSize = true;
            link.Text = text ?? string.Empty;
            link.Enabled = enabled;
            link.Margin = new Padding(10 + 12 * indent, 3, 3, 3);
            link.LinkClicked += (sender, e) => Guard(run);
            toolTip.SetToolTip(link, description);
            actionsPane.Controls.Add(link);
        }

        /// <summary>Runs snap-in code; what it throws is reported rather than ending the console.</summary>
        private void Guard(MethodInvoker run)
        {
            try
            {
                run();
            }
            catch (Exception e)
            {
                ReportError(e);
            }
        }

        private void ReportError(Exception e)
        {
            Console.Error.WriteLine(e);
            status.Text = "Snap-in error: " + e.Message;
        }

        private void OnUi(MethodInvoker run, bool later = false)
        {
            if (IsHandleCreated && (later || InvokeRequired))
            {
                BeginInvoke(run);
            }
            else
            {
                run();
            }
        }
    }
}
