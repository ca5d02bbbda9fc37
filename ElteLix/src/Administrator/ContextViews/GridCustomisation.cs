namespace ElteLix.Administrator.ContextViews
{
    using DevExpress.Data;
    using DevExpress.Data.Filtering;
    using DevExpress.Utils;
    using DevExpress.Utils.Controls;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Localization;
    using DevExpress.XtraGrid.Menu;
    using DevExpress.XtraGrid.Registrator;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Base.Handler;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.Handler;
    using ElteLix.Administrator.StringResources;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    internal class CheckedColumnFilterPopup : DevExpress.XtraGrid.Views.Base.CheckedColumnFilterPopup
    {
        private object _filterValue;
        private List<object> _filterValueItems;

        public CheckedColumnFilterPopup(DevExpress.XtraGrid.Views.Base.ColumnView view, GridColumn column, Control owner, object creator) : base(view, column, owner, creator)
        {
        }

        public override void AddItems(object[] values)
        {
            if (values.Length >= 20000)
            {
                this.repositoryItemPopupBase1.Popup += new EventHandler(this.repositoryItemPopupBase_Popup);
            }
            (this.FindControl(this, "OK") as SimpleButton).Click += new EventHandler(this.okButton_Click);
            base.AddItems(values);
        }

        protected override void OnActivator_CloseUp(object sender, CloseUpEventArgs e)
        {
            this.repositoryItemPopupBase1.Popup -= new EventHandler(this.repositoryItemPopupBase_Popup);
            base.OnActivator_CloseUp(sender, e);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.FilterValue = base.GetFilter(this.Operator);
            }
            catch
            {
                this.FilterValue = null;
            }
            this.FilterValueItems = (from CheckedListBoxItem item in this.repositoryItemCheckedComboBoxEdit1.Items
                where item.CheckState == CheckState.Checked
                select item.Value).ToList<object>();
        }

        private Control FindControl(Control control, string text)
        {
            if (control.Text == text)
            {
                return control;
            }
            if ((control.Controls != null) && (control.Controls.Count > 0))
            {
                foreach (Control subControl in control.Controls)
                {
                    Control resultControl = this.FindControl(subControl, text);
                    if (resultControl != null)
                    {
                        return resultControl;
                    }
                }
            }
            return null;
        }

        private static string GetStringByValue(IEnumerable items, CriteriaOperator op)
        {
            string str = string.Empty;
            string searchText = string.Empty;
            if ((op != null) && op is FunctionOperator)
            {
                FunctionOperator fo = op as FunctionOperator;
                SearchOperator so = (SearchOperator) ((fo != null) ? fo.Operands[0] : null);
                searchText = (so != null) ? so.SearchText : null;
                return searchText;
            }
            string[] strArray = GetStringsByCriteria(items, op);
            if ((strArray != null) && (strArray.Length == 1))
            {
                searchText = strArray[0];
            }
            return searchText;
        }

        private static string[] GetStringsByCriteria(IEnumerable items, CriteriaOperator op)
        {
            BinaryOperator binOp = op as BinaryOperator;
            if (binOp != null)
            {
                if (binOp.OperatorType != BinaryOperatorType.Equal)
                {
                    return null;
                }
                CriteriaOperator value = ReferenceEquals(binOp.LeftOperand, CriteriaOperator.ThisItemOperator) ? binOp.RightOperand : binOp.LeftOperand;
                if (ReferenceEquals(binOp.LeftOperand, CriteriaOperator.ThisItemOperator) && (binOp.RightOperand is OperandProperty) && StringResourceManager.Instance.KeyExists(((OperandProperty) binOp.RightOperand).PropertyName))
                {
                    return new string[] { ((OperandProperty) binOp.RightOperand).PropertyName };
                }
                if (!(value is OperandValue))
                {
                    return null;
                }
                DataProcessor source = items as DataProcessor;
                if (source == null)
                {
                    if (items is IList)
                    {
                        return new string[] { (((OperandValue) value).Value == null) ? "" : ((OperandValue) value).Value.ToString() };
                    }
                    return null;
                }
                IDataController dataController = source.DataController;
                PropertyDescriptor memberByName = null;
                if (binOp.LeftOperand is OperandProperty)
                {
                    memberByName = ((ITypedList) dataController).GetItemProperties(PropertyDescriptorHelper.EmptyArray).GetMemberByName(((OperandProperty) binOp.LeftOperand).PropertyName);
                }
                if (memberByName == null)
                {
                    return null;
                }
                return new string[] { dataController.GetDisplayValue(((OperandValue) value).Value, memberByName) };
            }
            if (op == null)
            {
                return null;
            }
            List<string> parts = new List<string>();
            foreach (CriteriaOperator subOp in op.Operands)
            {
                string[] strings = GetStringsByCriteria(items, subOp);
                if (strings != null)
                {
                    foreach (var str in strings)
                    {
                        parts.Add(str);
                    }
                    continue;
                }
                return null;
            }
            return parts.ToArray();
        }

        private void repositoryItemPopupBase_Popup(object sender, EventArgs e)
        {
            string str = StringResourceManager.Instance["GridCustomisation.TooManyValues"];
            PopupSearchControlControlForm repositoryItem = (PopupSearchControlControlForm) sender;
            repositoryItem.Ruler = str;
            repositoryItem.Search(this.repositoryItemCheckedComboBoxEdit1.DataSource as IList, str);
        }

        private object FilterValue
        {
            get
            {
                return this._filterValue;
            }
            set
            {
                this._filterValue = value;
            }
        }

        private List<object> FilterValueItems
        {
            get
            {
                return this._filterValueItems;
            }
            set
            {
                this._filterValueItems = value;
            }
        }
    }

    internal class ColumnFilterPopup : DevExpress.XtraGrid.Views.Base.ColumnFilterPopup
    {
        public ColumnFilterPopup(DevExpress.XtraGrid.Views.Base.ColumnView view, GridColumn column, Control owner, object creator) : base(view, column, owner, creator)
        {
        }

        public override void InitData(object[] values)
        {
            ColumnLocalizer.Localize(this, "Filter");
            base.InitData((from value in values orderby value select value).ToArray<object>());
        }
    }

    public class GridHandler : DevExpress.XtraGrid.Views.Grid.Handler.GridHandler
    {
        public GridHandler(DevExpress.XtraGrid.Views.Grid.GridView gridView) : base(gridView)
        {
        }

        public override bool NeedKey(NeedKeyType keyType)
        {
            bool val = base.NeedKey(keyType);
            bool nofocus = (bool) ((MethodInfo) base.GetType().GetMember("get_NoFocus", BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic).SingleOrDefault<MemberInfo>()).Invoke(this, null);
            if ((this.GridControl.CanFocus && !nofocus) && ((keyType == null) && this.GridControl.Parent.Visible))
            {
                return true;
            }
            return val;
        }

        [System.Diagnostics.DebuggerStepThrough]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool nofocus = (bool) ((MethodInfo) base.GetType().GetMember("get_NoFocus", BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic).SingleOrDefault<MemberInfo>()).Invoke(this, null);
            if (!this.GridControl.CanFocus || nofocus)
            {
                e.Handled = false;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
    }

    public class GridViewColumnMenu : DevExpress.XtraGrid.Menu.GridViewColumnMenu
    {
        private System.Drawing.Point customisationFormPosition = new System.Drawing.Point(100, 100);
        private DXMenuItem selectColumnsMenuItem;

        public GridViewColumnMenu(GridView view, GridColumn column) : base(view)
        {
            base.Column = column;
        }

        protected override void CreateItems()
        {
            if (!base.View.OptionsView.ShowColumnHeaders)
            {
                this.AddMenuItem(GridStringId.MenuColumnShowColumnHeader, new EventHandler(this.OnMenuItemClick));
            }
            else if (base.View.OptionsMenu.ShowAutoFilterRowItem)
            {
                this.AddMenuItem(GridStringId.MenuColumnShowAutoFilterRow, new EventHandler(this.OnMenuItemClick));
            }
            else
            {
                if (base.View.OptionsCustomization.AllowFilter)
                {
                    this.AddMenuItem(GridStringId.MenuColumnFilterEditor, new EventHandler(this.OnMenuItemClick));
                }
                if (base.View.OptionsCustomization.AllowShowHiddenItems)
                {
                    if (Environment.GetEnvironmentVariable("EVRITRO_SHOW_DEVELOPER_OPTION") == Boolean.TrueString)
                    {
                        this.AddMenuItem(GridStringId.MenuColumnColumnCustomization, new EventHandler(this.OnMenuItemClick));
                    }
                    else
                    {
                        this.selectColumnsMenuItem = this.AddMenuItem(StringResourceManager.Instance["GridStringId.SelectColumnsCustomisationText"], new EventHandler(this.OnMenuItemClick), null, this.GetColumnCustomisationImage());
                    }
                }
                if (Environment.GetEnvironmentVariable("EVRITRO_SHOW_DEVELOPER_OPTION") == Boolean.TrueString)
                {
                    if (((!base.Column.OptionsColumn.AllowSort || !base.Column.SortedByAnotherColumn) && ((base.Column.ColumnEdit == null) || base.Column.ColumnEdit.AllowSort)) && (base.View.OptionsMenu.ShowSortedByColumnsItem && (base.Column.ColumnEdit != null)))
                    {
                        this.AddMenuItem(StringResourceManager.Instance[base.Column.FieldName + ".SortBy"], new EventHandler(this.OnMenuItemClick), null, base.Column.ColumnEdit.SortProperties.DefaultImageOptions.Image, GridStringId.MenuColumnClearSorting);
                    }
                    if (base.View.OptionsMenu.ShowGroupSortSummaryItems)
                    {
                        this.AddSortMenuItems();
                    }
                }
                else if ((!base.Column.GroupInterval.Equals(ColumnGroupInterval.DateWeek) || (base.Column.ColumnEdit == null)) && !ColumnsHelper.PassesSortNotAllow(base.Column))
                {
                    this.AddMenuItem(StringResourceManager.Instance[base.Column.FieldName + ".SortBy"], new EventHandler(this.OnMenuItemClick), null, base.Column.ColumnEdit.SortProperties.DefaultImageOptions.Image);
                }
                this.SetFont(this.Items);
            }
            if (((this.Items.Count == 1) && (this.selectColumnsMenuItem != null)) && !this.selectColumnsMenuItem.Enabled)
            {
                this.selectColumnsMenuItem.Enabled = true;
            }
        }

        public DXMenuItem GetMenuItemByStringId(GridStringId id)
        {
            string menuItemText = StringResourceManager.Instance[ColumnsHelper.GetMenuId(id, base.Column)];
            Predicate<DXMenuItem> match = item => !item.IsSeparator && (item.Caption == menuItemText);
            return this.Items.Find(match);
        }

        public int GetMenuItemIndex(DXMenuItem menuItem)
        {
            int result = 0;
            foreach (DXMenuItem item in this.Items)
            {
                if ((item.Visible && !item.IsSeparator) && (item != menuItem))
                {
                    result++;
                }
                else if (item == menuItem)
                {
                    return result;
                }
            }
            return result;
        }

        protected override void OnMenuItemClick(object sender, EventArgs e)
        {
            GridStringId id;
            DXMenuItem item = (DXMenuItem) sender;
            string menuId = "";
            string customId = StringResourceManager.Instance["GridStringId.SelectColumnsCustomisationText"];
            if (!item.Id.Equals(-8))
            {
                if (item.Caption == customId)
                {
                    id = GridStringId.MenuColumnSelectColumnsCustomisation;
                }
                else
                {
                    menuId = ColumnsHelper.GetMenuId(item.Id, base.Column);
                    id = ColumnsHelper.GetId(menuId);
                }
            }
            else
            {
                id = GridStringId.MenuColumnSortDescending;
                menuId = StringResourceManager.Instance["GridStringId.MenuColumnSortDescending"];
            }
            bool haveCustomisation = true;
            switch (id)
            {
                case GridStringId.MenuColumnColumnCustomization:
                    this.View.ColumnsCustomization(this.customisationFormPosition);
                    haveCustomisation = false;
                    break;

                case GridStringId.MenuColumnSelectColumnsCustomisation:
                    base.Column.CustomizationCaption = StringResourceManager.Instance["GridStringId.SelectColumnsCustomisationTitle"];
                    this.View.ColumnsCustomization(this.customisationFormPosition, customId);
                    haveCustomisation = false;
                    break;

                case GridStringId.MenuColumnShowAutoFilterRow:
                    if (!(sender is CheckMenuItem))
                    {
                        this.View.OptionsView.ShowAutoFilterRow = !this.View.OptionsView.ShowAutoFilterRow;
                        break;
                    }
                    this.View.OptionsView.ShowAutoFilterRow = (sender as CheckMenuItem).Checked;
                    break;

                case GridStringId.MenuColumnAutoFilterCondition:
                    if (!(sender is DXMenuItem))
                    {
                        break;
                    }
                    (sender as DXMenuItem).Checked = true;
                    break;

                case GridStringId.MenuColumnSortDescending:
                    this.View.SortInfo.ClearAndAddRange(new GridColumnSortInfo[] { new GridColumnSortInfo(base.Column, DevExpress.Data.ColumnSortOrder.Descending) });
                    break;
            }
            if (haveCustomisation)
            {
                if (sender is CheckMenuItem)
                {
                    base.OnMenuItemClick(this.GetMenuItemByStringId(id), e);
                }
                else
                {
                    base.OnMenuItemClick(item, e);
                }
            }
        }

        protected void RemoveMenuItem(DXMenuItem menuItem)
        {
            this.Items.Remove(menuItem);
            this.Items.Add(menuItem);
        }
    }

    public class GridViewRegistrator : GridInfoRegistrator
    {
        public override BaseViewHandler CreateHandler(BaseView view)
        {
            return new ElteLix.Administrator.ContextViews.GridHandler((GridView) view);
        }

        public override string ViewName
        {
            get
            {
                return StringResourceManager.Instance["GridView"];
            }
        }
    }

    public class NotCustomizableGridView : GridView
    {
        public NotCustomizableGridView()
        {
            base.OptionsView.EnableAppearanceEvenRow = false;
            base.OptionsView.EnableAppearanceOddRow = false;
            base.OptionsBehavior.AutoPopulateColumns = false;
            base.OptionsBehavior.Editable = false;
            base.OptionsBehavior.ReadOnly = true;
            base.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            base.OptionsCustomization.AllowGroup = false;
            this.AlternativeRowColoring = false;
            base.PopupMenuShowing += new GridMenuEventHandler(this.OnShowGridMenu);
        }

        protected virtual void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            GridViewColumnMenu menu = new GridViewColumnMenu(e.View as GridView, e.HitInfo.Column);
            if (menu.Items.Count > 1)
            {
                menu.GetMenuItemByStringId(GridStringId.MenuColumnShowAutoFilterRow).Visible = false;
                menu.GetMenuItemByStringId(GridStringId.MenuColumnFilterEditor).Visible = false;
                if (menu.GetMenuItemByStringId(GridStringId.MenuColumnColumnCustomization) != null)
                {
                    menu.GetMenuItemByStringId(GridStringId.MenuColumnColumnCustomization).Visible = false;
                }
                if (((((GridView) e.View).OptionsView.ShowAutoFilterRow == false) && (((GridView) e.View).FilterPanelMode == FilterPanelMode.AlwaysShow)) && (menu.GetMenuItemByStringId(GridStringId.MenuColumnSortDescending) != null))
                {
                    menu.GetMenuItemByStringId(GridStringId.MenuColumnSortDescending).Visible = false;
                }
            }
            e.Menu = menu;
        }

        public void SetAlternativeRowColoring(bool allow)
        {
            if (allow)
            {
                this.PaintStyleName = "Office2003";
                base.Appearance.EvenRow.BackColor = Theme.BackColorEvenRow;
                base.Appearance.EvenRow.ForeColor = Theme.ForeColor;
                base.Appearance.EvenRow.Options.UseBackColor = true;
                base.Appearance.EvenRow.Options.UseForeColor = true;
                base.Appearance.EvenRow.Options.UseTextOptions = true;
                base.Appearance.OddRow.BackColor = Theme.BackColorOddRow;
                base.Appearance.OddRow.ForeColor = Theme.ForeColor;
                base.Appearance.OddRow.Options.UseBackColor = true;
                base.Appearance.OddRow.Options.UseForeColor = true;
                base.Appearance.OddRow.Options.UseTextOptions = true;
                base.OptionsView.EnableAppearanceEvenRow = true;
                base.OptionsView.EnableAppearanceOddRow = true;
            }
        }
    }

    public class NotCustomizableStyledGridView : StyledGridView
    {
        public NotCustomizableStyledGridView()
        {
            base.OptionsView.EnableAppearanceEvenRow = false;
            base.OptionsView.EnableAppearanceOddRow = false;
            base.OptionsBehavior.AutoPopulateColumns = false;
            base.OptionsBehavior.Editable = false;
            base.OptionsBehavior.ReadOnly = true;
            base.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
            base.OptionsCustomization.AllowGroup = false;
            this.AlternativeRowColoring = false;
            base.PopupMenuShowing += new GridMenuEventHandler(this.OnShowGridMenu);
        }

        public NotCustomizableStyledGridView(System.ComponentModel.IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        protected virtual void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            GridViewColumnMenu menu = new GridViewColumnMenu(e.View as GridView, e.HitInfo.Column);
            if (menu.Items.Count > 1)
            {
                menu.GetMenuItemByStringId(GridStringId.MenuColumnShowAutoFilterRow).Visible = false;
                menu.GetMenuItemByStringId(GridStringId.MenuColumnFilterEditor).Visible = false;
            }
            if (Environment.GetEnvironmentVariable("EVRITRO_SHOW_DEVELOPER_OPTION") != Boolean.TrueString)
            {
                if (menu.GetMenuItemByStringId(GridStringId.MenuColumnColumnCustomization) != null)
                {
                    menu.GetMenuItemByStringId(GridStringId.MenuColumnColumnCustomization).Visible = false;
                }
                if (((((GridView) e.View).OptionsView.ShowAutoFilterRow == false) && (((GridView) e.View).FilterPanelMode == FilterPanelMode.AlwaysShow)) && (menu.GetMenuItemByStringId(GridStringId.MenuColumnSortDescending) != null))
                {
                    menu.GetMenuItemByStringId(GridStringId.MenuColumnSortDescending).Visible = false;
                }
            }
            e.Menu = menu;
        }

        public void SetAlternativeRowColoring(bool allow)
        {
            if (allow)
            {
                this.PaintStyleName = "Office2003";
                base.Appearance.EvenRow.BackColor = Theme.BackColorEvenRow;
                base.Appearance.EvenRow.ForeColor = Theme.ForeColor;
                base.Appearance.EvenRow.Options.UseBackColor = true;
                base.Appearance.EvenRow.Options.UseForeColor = true;
                base.Appearance.EvenRow.Options.UseTextOptions = true;
                base.Appearance.OddRow.BackColor = Theme.BackColorOddRow;
                base.Appearance.OddRow.ForeColor = Theme.ForeColor;
                base.Appearance.OddRow.Options.UseBackColor = true;
                base.Appearance.OddRow.Options.UseForeColor = true;
                base.Appearance.OddRow.Options.UseTextOptions = true;
                base.OptionsView.EnableAppearanceEvenRow = true;
                base.OptionsView.EnableAppearanceOddRow = true;
            }
        }
    }
}
