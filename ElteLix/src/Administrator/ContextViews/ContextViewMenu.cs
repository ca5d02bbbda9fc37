using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.Controls.Spreadsheet;
using ElteLix.Administrator.Security;
using System.Linq;

namespace ElteLix.Administrator.ContextViews {
	/// <summary>
	/// Summary description for ContextViewMenu.
	/// </summary>
	public partial class ContextViewMenuItem {
		public delegate void RecordActionEvent(object sender, string actionName);
		public event RecordActionEvent OnRecordActionEvent;
		public event EventHandler OnMenuEventHandler;

		public enum Categories {
			Task,
			View,
		}
		private bool enabled;
		private string displayName;
		private string description;
		ActionsPaneItem			mmcActionPaneItem;
		MenuItem				gridMenuItem;
		bool					isSeparator = false;
		bool					gridOnlyItem = false;
		string					actionName;
		string					actionNamespace;
		bool					fullAdminOnly = false;
		private EventHandler	delegateEventHandler;
		bool					visible = true;
		bool					isChecked;

		/// <summary>An item that its caller names and fills (Name, DisplayName or Text, Triggered…).</summary>
		public ContextViewMenuItem() : this(null, null, string.Empty, string.Empty, -1, null) {
		}

		/// <summary>Where the item stands: with the tasks or with the views (its Category).</summary>
		public enum ScopeType {
			Task = Categories.Task,
			View = Categories.View,
		}

		public ScopeType Scope {
			get { return (ScopeType)Category; }
			set { Category = (Categories)value; }
		}

		/// <summary>The name of the item's action (ActionName).</summary>
		public string Name {
			get { return ActionName; }
			set { ActionName = value; }
		}

		/// <summary>The text of the item (DisplayName).</summary>
		public string Text {
			get { return DisplayName; }
			set { DisplayName = value; }
		}

		/// <summary>The description of the item (Description).</summary>
		public string LongDescription {
			get { return Description; }
			set { Description = value; }
		}

		/// <summary>Whether the item is offered: enables or disables it in the grid menu and in the actions pane.</summary>
		public bool InsertWhenEnabled {
			get { return Enabled; }
			set {
				Enabled = value;
				if(gridMenuItem != null) gridMenuItem.Enabled = value;
				ActionsPaneExtendedItem paneItem = mmcActionPaneItem as ActionsPaneExtendedItem;
				if(paneItem != null) paneItem.Enabled = value;
			}
		}

		/// <summary>Whether the action applies whatever rows are selected.</summary>
		public bool NonRangeDependent { get; set; }

		/// <summary>Handlers run when the item is triggered (Click).</summary>
		public event EventHandler Triggered {
			add { Click += value; }
			remove { Click -= value; }
		}
		
		public ContextViewMenuItem(string displayName, string description) : this(null, null, displayName, description) {
		}

		/// <summary>
		/// An action whose clicks are handed to the handlers of <see cref="OnMenuEventHandler"/>.
		/// </summary>
		public ContextViewMenuItem(string displayName) : this(null, null, displayName, displayName, -1, null) {
			delegateEventHandler = RaiseMenuEvent;
			((Microsoft.ManagementConsole.Action)mmcActionPaneItem).Tag = delegateEventHandler;
		}

		public ContextViewMenuItem(string displayName, EventHandler actionEvent) : this(null, null, displayName, displayName, -1, actionEvent) {
		}

		public ContextViewMenuItem(string displayName, string description, EventHandler actionEvent) : this(null, null, displayName, description, -1, actionEvent) {
		}

		public ContextViewMenuItem(string displayName, System.Drawing.Image image, EventHandler actionEvent) : this(displayName, actionEvent) {
			Image = image;
		}

		public ContextViewMenuItem(string displayName, EventHandler actionEvent, Shortcut shortcut) : this(displayName, actionEvent) {
			gridMenuItem.Shortcut = shortcut;
		}

		public ContextViewMenuItem(string displayName, string description, Shortcut shortcut, EventHandler actionEvent) : this(null, null, displayName, description, -1, actionEvent) {
			gridMenuItem.Shortcut = shortcut;
		}

		/// <summary>Makes the handler the one the item runs when it is clicked (in the grid menu and in the actions pane).</summary>
		public void AddAction(EventHandler actionEvent) {
			DelegateEventHandler = actionEvent;
		}

		public ContextViewMenuItem(string displayName, string description, string imageName, EventHandler actionEvent) : this(null, null, displayName, description, -1, actionEvent) {
			ImageName = imageName;
		}

		public ContextViewMenuItem(string displayName, string description, string imageName, EventHandler actionEvent, Categories category) : this(displayName, description, imageName, actionEvent) {
			Category = category;
		}

		public string ImageName { get; private set; }

		public Categories Category { get; private set; }

		public System.Drawing.Image Image { get; private set; }

		/// <summary>Handlers run when the item is clicked, in the grid menu or in the actions pane.</summary>
		public event EventHandler Click {
			add { DelegateEventHandler += value; }
			remove { DelegateEventHandler -= value; }
		}

		public bool Visible {
			get { return visible; }
			set {
				visible = value;
				if(gridMenuItem != null) gridMenuItem.Visible = value;
			}
		}

		public bool Checked {
			get { return isChecked; }
			set {
				isChecked = value;
				if(gridMenuItem != null) gridMenuItem.Checked = value;
			}
		}

		/// <summary>The text of the item (its DisplayName).</summary>
		public string Caption {
			get { return DisplayName; }
			set { DisplayName = value; }
		}

		public static ContextViewMenuItem Separator {
			get { return ItemSeparator(); }
		}

		private void RaiseMenuEvent(object sender, EventArgs e) {
			if(OnMenuEventHandler != null) {
				OnMenuEventHandler(sender, e);
			}
		}

		public ContextViewMenuItem(string actionNamespace, string actionName, string displayName, string description) {
			ActionName = actionName;
			ActionNamespace = actionNamespace;
			
			this.displayName = displayName;
			this.description = description;

			fullAdminOnly = LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin;
			gridOnlyItem = false;

			gridMenuItem = new MenuItem(displayName, new EventHandler(gridMenuItem_OnClick));
		}
		
		public ContextViewMenuItem(string displayName, string description, int imageIndex, EventHandler actionEvent) : this(null, null, displayName, description, imageIndex, actionEvent) {
		}
		
		/// <summary>
		/// Method:			Constructor
		/// Description:	Generate a menu option for the current ContextView based upon the supplied arguments
		/// </summary>
		/// <param name="displayName">Text to be shown within the Menu Option</param>
		/// <param name="description">Description showing when the mouse is hovered over the Menu Option</param>
		/// <param name="imageIndex">The index of the image (from the imagelist of the section root item) to display with the Menu Option</param>
		/// <param name="actionEvent">Event handle containing the code to execute as an action for the Menu Option</param>
		public ContextViewMenuItem(string actionNamespace, string actionName, string displayName, string description, int imageIndex, EventHandler actionEvent) {
			ActionName = actionName;
			ActionNamespace = actionNamespace;

			this.displayName = displayName;
			this.description = description;
			fullAdminOnly = LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin;
			delegateEventHandler = actionEvent;

			mmcActionPaneItem = new Microsoft.ManagementConsole.Action(displayName, description);
			Microsoft.ManagementConsole.Action mmcAction = mmcActionPaneItem as Microsoft.ManagementConsole.Action;
			if(mmcAction != null) {
				mmcAction.ImageIndex = imageIndex;
				mmcAction.Triggered += new ActionEventHandler(mmcAction_Triggered);
				mmcAction.Tag = delegateEventHandler;
			}
			
			gridMenuItem = new MenuItem(displayName, new EventHandler(gridMenuItem_OnClick));
		}

		private void mmcAction_Triggered(object sender, ActionEventArgs e) {
			if(e.Action.Tag is EventHandler) {
				((EventHandler)e.Action.Tag)(sender, e);
			}
		}

		private void gridMenuItem_OnClick(object sender, EventArgs e) {
			OnMenuItemClick(sender, e);
		}

		public void OnMenuItemClick(object sender, EventArgs e) {
			if(OnRecordActionEvent != null && ActionName != null) {
				OnRecordActionEvent(this, ActionName);
			}
			
			if(delegateEventHandler != null) {
				delegateEventHandler(sender, e);
			}
		}

		public void OnRecordAction(object sender, string actionName) {
			if(actionName == this.ActionName) {
				OnMenuItemClick(sender, new EventArgs());
			}
		}

		/// <summary>
		/// Property:		MmcActionPaneItem
		/// Description:		Access to the dynamic variable that is used for local pane
		///					Menu options
		/// </summary>
		public ActionsPaneItem MmcActionPaneItem {
			get { return mmcActionPaneItem; }
			protected set { mmcActionPaneItem = value; }
		}

		/// <summary>
		/// Property:		GridMenuItem
		/// Description:		Access to the dynamic variable that is used for SpreadSheet menu options
		/// </summary>
		public MenuItem GridMenuItem {
			get { return gridMenuItem; }
			set { gridMenuItem = value; }
		}
		
		public static ContextViewMenuItem ItemSeparator() {
			ContextViewMenuItem item = new ContextViewMenuItem();
			item.isSeparator = true;
			return item;
		}

		public bool IsSeparator {
			get {
				return isSeparator;
			}
			set {
				isSeparator = value;
			}
		}

		public bool GridOnlyItem {
			get {
				return gridOnlyItem;
			}
			set {
				gridOnlyItem = value;
			}
		}
		
		public bool Enabled {
			get {
				return enabled;
			}
			set {
				enabled = value;
			}
		}
		
		public string DisplayName {
			get { return displayName; }
			set {
				displayName = value;
				ActionsPaneExtendedItem paneItem = mmcActionPaneItem as ActionsPaneExtendedItem;
				if(paneItem != null) paneItem.DisplayName = value;
				if(gridMenuItem != null) gridMenuItem.Text = value;
			}
		}

		public string Description {
			get { return description; }
			set {
				description = value;
				if(mmcActionPaneItem != null) mmcActionPaneItem.Description = value;
			}
		}

		public ResourceObject ResourceObject {
			get {
				return ResourceTypeMappings.GetMenuItemResourceObject(ActionName);
			}
		}

		public string ActionName {
			get { return actionName; }
			set { actionName = value; }
		}

		public string ActionNamespace {
			get { return actionNamespace; }
			set { actionNamespace = value; }
		}

		public bool FullAdminOnly {
			get { return fullAdminOnly; }
			set { fullAdminOnly = value; }
		}

		protected EventHandler DelegateEventHandler {
			get { return delegateEventHandler; }
			set {
				delegateEventHandler = value;
				Microsoft.ManagementConsole.Action mmcAction = mmcActionPaneItem as Microsoft.ManagementConsole.Action;
				if(mmcAction != null) mmcAction.Tag = value;
			}
		}
	}

	public class ContextViewMenuItemGroup : ContextViewMenuItem {
		List<ContextViewMenuItem> items;
		bool lastSeparator;

		protected ContextViewMenuItemGroup() {
		}

		public ContextViewMenuItemGroup(string displayName, string description) : base(null, null, displayName, description) {
			items = new List<ContextViewMenuItem>();
			lastSeparator = false;
			this.MmcActionPaneItem = new Microsoft.ManagementConsole.ActionGroup(displayName, description);
			
			this.GridMenuItem = new MenuItem(displayName);
		}

		public void AddItem(ContextViewMenuItem item) {
			this.GridMenuItem.MenuItems.Add(item.GridMenuItem);
			if(this.MmcActionPaneItem is ActionGroup && item.MmcActionPaneItem != null) {
				((ActionGroup)this.MmcActionPaneItem).Items.Add(item.MmcActionPaneItem);
				items.Add(item);
				lastSeparator = false;
			}
		}

        public void AddItems(ContextViewMenuItem[] addItems)
        {
            foreach (var item in addItems)
            {
                this.GridMenuItem.MenuItems.Add(item.GridMenuItem);
                if (this.MmcActionPaneItem is ActionGroup && item.MmcActionPaneItem != null)
                {
                    ((ActionGroup)this.MmcActionPaneItem).Items.Add(item.MmcActionPaneItem);
                    this.items.Add(item);
                    this.lastSeparator = false;
                }
            }
        }

    }

	/// <summary>
	/// Attaches a context menu with actions based on the specified action name to the same <see cref="FormView"/>.  Context menu items and separators
	/// should be added using the respective methods.
	/// </summary>
	public class ContextViewMenu {
		bool								lastSeparator;
		ActionsPaneItemCollection			mmcActionPaneItems;
		System.Windows.Forms.ContextMenu	contextMenu;
		FormView							contextMenuOwner;

        List<ContextViewMenuItem> items { get; set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="ContextViewMenu"/> class.
		/// </summary>
		/// <param name="formView">Specifies to which <see cref="FormView"/> this context menu is to be attached.</param>
		public event EventHandler OnMenuEventHandler;

		/// <summary>
		/// A context menu for a grid that belongs to no <see cref="FormView"/>.
		/// </summary>
		public ContextViewMenu() {
			this.mmcActionPaneItems = new ActionsPaneItemCollection();
			this.contextMenu = new ContextMenu();
			items = new List<ContextViewMenuItem>();
			lastSeparator = false;
		}

		public ContextViewMenuItem AddMenuItem(string displayName, EventHandler actionEvent) {
			ContextViewMenuItem item = new ContextViewMenuItem(displayName, actionEvent);
			AddItem(item);
			return item;
		}

		private void item_OnMenuEventHandler(object sender, EventArgs e) {
			if (OnMenuEventHandler != null) {
				OnMenuEventHandler(sender, e);
			}
		}

		public ContextViewMenu(FormView formView) {
			this.mmcActionPaneItems = formView.ActionsPaneItems;
			this.contextMenu = new ContextMenu();
            items = new List<ContextViewMenuItem>();
			lastSeparator = false;
			this.contextMenuOwner = formView;
		}

		/// <summary>
		/// Registers the <see cref="ContextViewMenuItem"/> with the action pane of the attached <see cref="FormView"/> and with the grid context menu.
		/// </summary>
		/// <param name="item"><see cref="ContextViewMenuItem"/> to be added to the MMC selection dependent action pane and the scroll-panel dependent action menu.</param>
		public void AddItem(ContextViewMenuItem item) {
			this.mmcActionPaneItems.Add(item.MmcActionPaneItem);
			this.contextMenu.MenuItems.Add(item.GridMenuItem);
			lastSeparator = false;

            items.Add(item);

			item.OnRecordActionEvent += new ContextViewMenuItem.RecordActionEvent(item_OnRecordActionEvent);
			item.OnMenuEventHandler += item_OnMenuEventHandler;
		}

		private void item_OnRecordActionEvent(object sender, string actionName) {
            foreach (var item in items)
            {
                item.OnRecordAction(sender, actionName);
            }
		}

		/// <summary>
		/// Adds a separator to both the action pane and context menus.
		/// Consecutive calls without an item added in between add only one separator.
		/// </summary>
		public void AddItemSeparator() {
			if (lastSeparator)
				return;

			mmcActionPaneItems.Add(new ActionSeparator());
			contextMenu.MenuItems.Add(new MenuItem("-"));

			lastSeparator = true;
		}

		public void RemoveItem(ContextViewMenuItem item) {
			if(this.mmcActionPaneItems.Contains(item.MmcActionPaneItem)) {
				this.mmcActionPaneItems.Remove(item.MmcActionPaneItem);				
            }
            if (this.contextMenu.MenuItems.Contains(item.GridMenuItem)) {
				this.contextMenu.MenuItems.Remove(item.GridMenuItem);
				lastSeparator = false;
            }

            if (items.Contains(item))
            {
                items.Remove(item);
            }
		}

		/// <summary>
		/// Method:			GetGridMenu
		/// Description:	Returns the generated context menu for the owning ContextView
		/// </summary>
		/// <returns>The fully populated Context Menu for the current ContextView</returns>
		public ContextMenu GetGridMenu() {
			return contextMenu;
		}
	}
}
