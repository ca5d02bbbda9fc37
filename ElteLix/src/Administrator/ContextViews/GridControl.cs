namespace ElteLix.Administrator.ContextViews
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using DevExpress.Utils;
  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Grid;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  /// <summary>
    /// An extended version of XtraGrid's GridControl class, providing additional features.
    /// <para>
    /// Current notable features are:
    /// <para>
    /// - Ability to temporarily change cursor for mouse-over columns (see SwitchCursorIfMouseInColumns methods)
    /// </para>
    /// <para>
    /// - Ability to handle key presses using generic mechanism
    /// </para>
    /// </para>
    /// </summary>
    [ToolboxBitmap(typeof(DevExpress.XtraGrid.GridControl))]
    public partial class GridControl : DevExpress.XtraGrid.GridControl
    {

        ///<summary>
        ///A delegate which a caller can provide to fire off for a key-press.
        ///</summary>
        public delegate void KeyDownHandler();

        private Dictionary<Keys, KeyDownHandler> keyDownHandlers = null;

        private Cursor defaultGridCursor = null; 
        private bool mouseInColumn; 
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        #region Constructors
        /// <summary>
        /// Creates a new instance of the control.
        /// </summary>
        public GridControl()
            : base()
        {
            this.Initialize();
        }

        /// <summary>
        /// Creates a new instance of the control.
        /// </summary>
        /// <param name="container">An <see cref="System.ComponentModel.IContainer"/> that contains the <see cref="GridControl"/>.</param>
        /// <exception cref="System.ArgumentNullException">If the container argument is null.</exception>
        /// <remarks>
        /// This constructor is supplied for programming flexibility. The Container is a
        /// facility for grouping components and for managing component lifetime.
        /// </remarks>
        public GridControl(IContainer container)
            : this()
        {
            if (container == null)
            {
                // container must be a valid instance
                throw new System.ArgumentNullException("container");
            }
            // add the new GridControl to the Container
            container.Add(this);
        }

        #endregion

        #region Public Methods

        public void Copy()
        {
            this.CopyImpl();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.OnPaintImpl(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            this.OnPaintBackgroundImpl(e);
        }

        /// <summary>
        /// Returns the <see cref="GridViewInfo"/> associated with the view.
        /// </summary>
        /// <param name="view">The <see cref="GridView"/> for which info is to be returned</param>
        /// <returns>The <see cref="GridViewInfo"/> associated with the view.</returns>
        public static GridViewInfo GetGridViewInfo(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            return GridControl.GetGridViewInfoImpl(view);
        }

        /// <summary>
        /// Returns the <see cref="GridViewInfo"/> associated with the view.
        /// </summary>
        /// <param name="view">The <see cref="GridView"/> for which info is to be returned</param>
        /// <returns>The <see cref="GridViewInfo"/> associated with the view.</returns>
        public static GridViewInfo GetGridViewInfo(GridView view)
        {
            return GridControl.GetGridViewInfoImpl(view);
        }

        /// <summary>
        /// Does the initialization of the control. Also resets the control to default state.
        /// </summary>
        private void Initialize()
        {
            this.InitializeImpl();
        }

        /// <summary>
        /// Registers available views that could be used by this control
        /// </summary>
        /// <param name="collection"></param>
        protected override void RegisterAvailableViewsCore(DevExpress.XtraGrid.Registrator.InfoCollection collection)
        {
            this.RegisterAvailableViewsImpl(collection);
        }

        public void SelectAll()
        {
            this.SelectAllImpl();
        }

        public void SwitchCursorIfMouseInColumns(int x, int y, GridColumn columnToCheck, Cursor newCursor)
        {
            this.SwitchCursorIfMouseInColumnsImpl(x, y, columnToCheck, newCursor);
        }

        public void SwitchCursorIfMouseInColumns(int x, int y, GridColumn[] columnsToCheck, Cursor newCursor)
        {
            this.SwitchCursorIfMouseInColumnsImpl(x, y, columnsToCheck, newCursor);
        }
        #endregion

        #region Public properties
        [Browsable(false)]
        public bool CanCopy
        {
            get { return this.CanCopyGet(); }
        }

        /// <summary>
        /// Gets the user look and fell.
        /// </summary>
        /// <value>The user look and fell.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel
        {
            get { return this.LookAndFeelGet(); }
        }
        #endregion

        #region Public Methods

        public void RegisterKeyDownHandler(Keys key, KeyDownHandler keyDownHandler)
        {
            this.RegisterKeyDownHandlerImpl(key, keyDownHandler);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            this.OnKeyDownImpl(e);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.InitializeComponentImpl();
        }
        #endregion
    }
}
