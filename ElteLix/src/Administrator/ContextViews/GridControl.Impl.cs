/*
 * The working half of GridControl: copying, painting, key handlers and the mouse-over cursor.
 */
namespace ElteLix.Administrator.ContextViews
{
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  public partial class GridControl
  {
    /// <summary>
    /// The columns of the main view.
    /// </summary>
    public GridColumnCollection Columns
    {
      get { return ((DevExpress.XtraGrid.Views.Base.ColumnView)this.MainView).Columns; }
    }

    private void CopyImpl()
    {
      GridView view = this.MainView as GridView;
      if (view != null)
      {
        view.Copy();
      }
    }

    private void OnPaintImpl(PaintEventArgs e)
    {
      base.OnPaint(e);
    }

    private void OnPaintBackgroundImpl(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
    }

    private static GridViewInfo GetGridViewInfoImpl(DevExpress.XtraGrid.Views.Grid.GridView view)
    {
      return view == null ? null : view.GetViewInfo() as GridViewInfo;
    }

    private void InitializeImpl()
    {
      this.keyDownHandlers = new Dictionary<Keys, KeyDownHandler>();
      this.InitializeComponent();
    }

    private void RegisterAvailableViewsImpl(DevExpress.XtraGrid.Registrator.InfoCollection collection)
    {
      base.RegisterAvailableViewsCore(collection);
      collection.Add(new GridViewRegistrator());
    }

    private void SelectAllImpl()
    {
      DevExpress.XtraGrid.Views.Base.ColumnView view = this.MainView as DevExpress.XtraGrid.Views.Base.ColumnView;
      if (view != null)
      {
        view.SelectAll();
      }
    }

    private void SwitchCursorIfMouseInColumnsImpl(int x, int y, GridColumn columnToCheck, Cursor newCursor)
    {
      this.SwitchCursorIfMouseInColumnsImpl(x, y, new GridColumn[] { columnToCheck }, newCursor);
    }

    private void SwitchCursorIfMouseInColumnsImpl(int x, int y, GridColumn[] columnsToCheck, Cursor newCursor)
    {
      DevExpress.XtraGrid.Views.Grid.GridView view = this.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
      if (view == null)
      {
        return;
      }

      GridHitInfo hitInfo = view.CalcHitInfo(new Point(x, y));
      bool inColumn = hitInfo.Column != null && System.Array.IndexOf(columnsToCheck, hitInfo.Column) >= 0;
      if (inColumn && !this.mouseInColumn)
      {
        this.defaultGridCursor = this.Cursor;
        this.Cursor = newCursor;
        this.mouseInColumn = true;
      }
      else if (!inColumn && this.mouseInColumn)
      {
        this.Cursor = this.defaultGridCursor;
        this.mouseInColumn = false;
      }
    }

    private bool CanCopyGet()
    {
      GridView view = this.MainView as GridView;
      return view != null && view.CanCopy;
    }

    private DevExpress.LookAndFeel.UserLookAndFeel LookAndFeelGet()
    {
      return base.LookAndFeel;
    }

    private void RegisterKeyDownHandlerImpl(Keys key, KeyDownHandler keyDownHandler)
    {
      this.keyDownHandlers[key] = keyDownHandler;
    }

    private void OnKeyDownImpl(KeyEventArgs e)
    {
      KeyDownHandler keyDownHandler;
      if (this.keyDownHandlers != null && this.keyDownHandlers.TryGetValue(e.KeyData, out keyDownHandler))
      {
        keyDownHandler();
        e.Handled = true;
        return;
      }
      base.OnKeyDown(e);
    }

    private void InitializeComponentImpl()
    {
      // the control declares no child controls of its own; its views are added by its users
    }
  }
}
