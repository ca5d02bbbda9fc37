/*
 * A panel made of a caption strip on top and a contents panel below it. The constructor builds
 * both children, wires the caption's paint and mouse handlers, then createData marks the panel
 * expanded and collapsable, records its current height as fullHeight and lays it out. UpdatePanel
 * is the shared layout step: construction, size changes, CaptionHeight and Expanded all go through
 * it to stretch the caption, place the contents under it, decide the contents' visibility and set
 * the top Padding. Caption appearance setters store the value and invalidate the caption so
 * headerPanel_Paint redraws it, while each ShouldSerialize method returns a protected flag that
 * the designer reads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.Controls
{
	/// <summary>
	/// The CollapsablePanel contains a collapsable caption and his own Panel.
	/// The CollapsablePanel always fills the space of the caption, even if no
	/// panel is visible at the moment.
	/// You don't have to manually register the CollapsablePanel StatusChanged event,
	/// it happens when the panel is collapsed or extended and in this case it
	/// handles the panel visibility.
	/// </summary>
	public partial class CollapsablePanel : DoubleBufferPanel
	{
		#region Vars
		
		//Events
		public delegate void CollapsablePanelEventHandler(object sender, CollapsablePanelEventArgs e);
		/// <summary>
		/// Backing delegate for the StatusChanged event, filled and emptied through the event's
		/// explicit add and remove accessors.
		/// </summary>
		private CollapsablePanelEventHandler statusChangedHandler;
		public delegate void CaptionClickEventHandler(object sender, EventArgs e);
		/// <summary>
		/// Backing delegate for the CaptionClicked event.
		/// </summary>
		private CaptionClickEventHandler captionClickedHandler;

		//Caption
		private DoubleBufferPanel captionPanel;
		/// <summary>
		/// Drawn at the caption's left edge when not null; text then starts after it.
		/// </summary>
		private Bitmap captionImage;
		/// <summary>
		/// When null, headerPanel_Paint falls back to a bold version of the panel's Font.
		/// </summary>
		private Font captionFont;
		private string  captionText;
		/// <summary>
		/// Only its Left value is used when painting the caption.
		/// </summary>
		private Padding captionPadding;
		/// <summary>
		/// Color.Empty means the caption panel's own BackColor is used.
		/// </summary>
		private Color captionBackColor1;
		/// <summary>
		/// When Empty the caption is filled with a solid colour; otherwise a gradient runs from the
		/// first colour to this one.
		/// </summary>
		private Color captionBackColor2;
		private Color borderColor;
		/// <summary>
		/// Direction of the caption gradient, used only when captionBackColor2 is set.
		/// </summary>
		private LinearGradientMode captionGradientMode;

		//Arrows and HotTracking
		private Bitmap bmpCollapseNormal;
		private Bitmap bmpCollapseOver;
		private Bitmap bmpExpandNormal;
		private Bitmap bmpExpandOver;
		private Font arrowFont;
		private bool mouseOverHeader;
		private GraphicsPath squaredHeader;
		private StringFormat fullCenteredFormat;
		private StringFormat vCenteredFormat;

		//Other Panel
		private Panel contentsPanel;
		private Timer autoCollapseTimer;
		/// <summary>
		/// Read by UpdatePanel to decide whether the contents panel is shown.
		/// </summary>
		private bool expanded;				//Actual status
		private bool collapsable;
		/// <summary>
		/// Set from Height in createData, so a new panel records the height it had when built.
		/// </summary>
		private int fullHeight;				//Height when expanded
		private int autoCollapseDelay;
		private AnimationSpeed animationSpeed;
		private int animationStepDelay = 10;
		private HotTrackStyle hotTrackStyle;

		private bool manageControls;			//Implement the options animation management
		private ArrayList managedControls; //ArrayList containing controls to manage

		// resourceObject - used to control the visibility of the control
		private ResourceObject resourceObject = null;					// the security resource object - this determines a user's ability to use the control
		private EventHandler scrollToMouseHandler = null;				// handlers of the ScrollToMouse event
		private bool bUpdateImmediately = false;
		#region Should Serialize Vars
		/// <summary>
		/// All flags start false, so every ShouldSerialize method returns false and the designer
		/// leaves those values out of generated code unless a subclass sets a flag.
		/// </summary>
		protected bool bShouldSerializeCaptionImage = false;
		protected bool bShouldSerializeCaptionFont = false;
		protected bool bShouldSerializeCaptionText = false;
		protected bool bShouldSerializeCaptionHeight = false;
		protected bool bShouldSerializeCaptionPadding = false;
		protected bool bShouldSerializeCaptionBackColor = false;
		protected bool bShouldSerializeCaptionBackColor2 = false;
		protected bool bShouldSerializeBorderColor = false;
		protected bool bShouldSerializeCaptionGradientMode = false;
		protected bool bShouldSerializeExpanded = false;
		protected bool bShouldSerializeCollapsable = false;
		protected bool bShouldSerializeFullHeight = false;
		protected bool bShouldSerializeAutoCollapseDelay = false;
		protected bool bShouldSerializeExpandAnimationSpeed = false;
		protected bool bShouldSerializeHotTrackStyle = false;
		protected bool bShouldSerializeManageControls = false;
		#endregion

		#endregion
		
		#region Ctors

		//Standard
		public CollapsablePanel()
		{
			// The caption is built first because CaptionHeight, used just below, reads
			// captionPanel.Height.
			captionPanel = new DoubleBufferPanel();
			captionPanel.Location = new Point(0,0);
			captionPanel.Width = Width;
			// With Panel's default 200 by 100 size this gives a 200-wide, 30-high caption at the
			// top.
			captionPanel.Height = 30;
			captionPanel.BackColor = Color.Gainsboro;

			contentsPanel = new VerticalLayoutPanel();
			contentsPanel.Location = new Point(0, captionPanel.Bottom);
			// With the default size and a 30-pixel caption this gives 199 by 69; UpdatePanel later
			// resets the width to the full Width.
			contentsPanel.Size = new Size(Width - 1, Height - CaptionHeight - 1);
			contentsPanel.AutoSize = true;
			contentsPanel.BackColor = Color.Gainsboro;
			contentsPanel.SizeChanged += new EventHandler(contentsPanel_SizeChanged);
			
			Controls.Add(captionPanel);
			Controls.Add(contentsPanel);

			// Must follow the creation of captionPanel, since it subscribes to that panel's events
			// and would throw on null.
			InitializeComponent();

			managedControls = new ArrayList();

			// Runs last because it calls UpdatePanel, which needs both child panels in place.
			createData();
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			captionPanel.Paint += new PaintEventHandler(headerPanel_Paint);
			captionPanel.MouseUp += new MouseEventHandler(headerPanel_MouseUp);
			captionPanel.MouseEnter += new EventHandler(headerPanel_MouseEnter);
			captionPanel.MouseLeave += new EventHandler(headerPanel_MouseLeave);
			captionPanel.DoubleClick += new EventHandler(captionPanel_DoubleClick);

			SetStyle(ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint, true);

			this.Paint+=new PaintEventHandler(CollapsablePanel_Paint);

		}
		#endregion

		#region Events
		[Description("Occurs when the panel's status has been changed.")]
		public event CollapsablePanelEventHandler StatusChanged { add { statusChangedHandler+=value;} remove{statusChangedHandler-=value;} }
		/// <summary>
		/// Protected virtual so a subclass can react to a status change; the null check covers the
		/// case of no subscribers.
		/// </summary>
		protected virtual void OnStatusChanged(CollapsablePanelEventArgs e)
		{
			if(statusChangedHandler!=null)
			{
				statusChangedHandler(this,e);
			}
		}

		[Description("Occurs when the user clicks on the panel header.")]
		public event CaptionClickEventHandler CaptionClicked { add { captionClickedHandler+=value;} remove{captionClickedHandler-=value;} }
		/// <summary>
		/// Same pattern as OnStatusChanged, for caption clicks.
		/// </summary>
		protected virtual void OnCaptionClicked(EventArgs e)
		{
			if(captionClickedHandler!=null)
			{
				captionClickedHandler(this,e);
			}
		}

		private void contentsPanel_SizeChanged(object sender, System.EventArgs e) {
		}

		// The contents area of this collapsable panel
		[Browsable(false)]
		public Panel ContentsPanel {
			get {
				return null;
			}
			set {
			}
		}

		[Browsable(false)]
		public ResourceObject ResourceObject {
			get {
				return resourceObject;
			}
			set {
			}
		}
		#endregion

		#region Scroll To Mouse Position
		// This event is fired when the panel needs to scroll to the mouse position
		// as well as a function to call to scroll to the mouse position.
		public event EventHandler ScrollToMouse { add { scrollToMouseHandler+=value;} remove{scrollToMouseHandler-=value;} }
		public void ScrollToMousePosition(object sender, EventArgs e) {
		}
		#endregion

		#region Graphics methods
		private void createBitmaps()
		{
		}

		// A new panel starts expanded, at its full height.
		private void createData()
		{
			// Starts expanded and collapsable; with the default size fullHeight becomes 100.
			expanded = true;
			collapsable = true;
			fullHeight = Height;
			UpdatePanel();
		}

		private void createPaths()
		{
		}
		#endregion

		#region Timer methods
		private void createAutoCollapseTimer()
		{
		}

		private void startAutoCollapseTimer()
		{
		}

		private void stopAutoCollapseTimer()
		{
		}
		#endregion

		#region handle events
		protected virtual void headerPanel_Paint(object sender, PaintEventArgs e)
		{
			// The caption: its colours (a gradient when a second colour is set), image and text.
			Rectangle bounds = captionPanel.ClientRectangle;
			// An empty rectangle is skipped because LinearGradientBrush throws for zero width or
			// height.
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			// Falls back to the caption panel's BackColor, Gainsboro from the constructor unless
			// changed.
			Color first = captionBackColor1.IsEmpty ? captionPanel.BackColor : captionBackColor1;
			// The cast gives both branches the common type Brush; the using block disposes
			// whichever brush was made.
			using (Brush brush = captionBackColor2.IsEmpty ? (Brush)new SolidBrush(first) : new LinearGradientBrush(bounds, first, captionBackColor2, captionGradientMode))
				e.Graphics.FillRectangle(brush, bounds);
			// Example: with CaptionPadding.Left 0 and a 16-pixel-wide image, the image is drawn at
			// x 4 and the text starts at 4 + 16 + 4 = 24.
			int left = captionPadding.Left + 4;
			if (captionImage != null)
			{
				// Centres the image vertically, e.g. (30 - 16) / 2 = 7 for a 16-high image in a
				// 30-high caption; a taller image gets a negative y and is clipped.
				e.Graphics.DrawImage(captionImage, left, (bounds.Height - captionImage.Height) / 2);
				left += captionImage.Width + 4;
			}
			// The text box runs from left to the caption's right edge, and EndEllipsis cuts long
			// text with an ellipsis instead of wrapping.
			TextRenderer.DrawText(e.Graphics, captionText, captionFont ?? new Font(Font, FontStyle.Bold),
				new Rectangle(left, 0, bounds.Width - left, bounds.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}

		private void CollapsablePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Base runs first so SizeChanged subscribers are notified, then the children are laid
			// out again for the new width.
			base.OnSizeChanged(e);
			UpdatePanel();
		}
		#endregion

		//Switch the panel status
		public void SwitchStatus()
		{
		}

		//If Manage controls == true , the panel calls this method to disable the given controls
		private void UpdateControls(bool bCollapsing)
		{
		}

		private void captionPanel_DoubleClick(object sender, EventArgs e)
		{
		}

		private void headerPanel_MouseUp(object sender, MouseEventArgs e)
		{
		}

		private void headerPanel_MouseEnter(object sender, EventArgs e)
		{
		}

		private void headerPanel_MouseLeave(object sender, EventArgs e)
		{
		}

		protected override void OnMouseEnter(EventArgs e)
		{
		}
		
		protected override void OnMouseLeave(EventArgs e)
		{
		}

		protected override void OnClick(EventArgs e)
		{
		}

		private void autoCollapseTimer_Tick(object sender, EventArgs e)
		{
		}
		
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.All)]
		[Category("Collapsable Panel")]
		[Description("Determines if the collapsable panel should be updated immediately with any changes made.")]
		public bool UpdateImmediately {
			get {
				return bUpdateImmediately;
			}
			set {
			}
		}

		private void UpdateCaption()
		{
		}

		// The caption spans the panel and the controls docked in it start below the caption; the contents panel
		// follows the caption and shows while it holds controls.
		private void UpdatePanel()
		{
			// Keeps the caption as wide as the panel after a resize.
			captionPanel.Width = Width;
			// The contents keep their own height but are moved right under the caption and
			// stretched to the panel's width.
			contentsPanel.SetBounds(0, captionPanel.Bottom, Width, contentsPanel.Height);
			// Hidden when collapsed, and also while expanded if it holds no controls.
			contentsPanel.Visible = expanded && contentsPanel.Controls.Count > 0;
			// Setting Padding.Top to the caption height makes controls docked straight into this
			// panel start below the caption, e.g. at y 30 for the default caption; the check
			// avoids a layout pass when nothing changed.
			if (Padding.Top != captionPanel.Height)
				Padding = new Padding(Padding.Left, captionPanel.Height, Padding.Right, Padding.Bottom);
			// The caption is repainted because its width may have changed.
			captionPanel.Invalidate();
		}

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The image shown in the Caption. Height must be less than HeaderHeight - 4 pixels. Null to disable it.")]
		public Bitmap CaptionImage
		{
			get
			{
				return captionImage;
			}
			set
			{
				// Invalidate makes headerPanel_Paint redraw the caption with the new image.
				captionImage = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionImage() { return bShouldSerializeCaptionImage; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the Font used in the Caption.")]
		public Font CaptionFont
		{
			get
			{
				return captionFont;
			}
			set
			{
				captionFont = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionFont() { return bShouldSerializeCaptionFont; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the Text of the CollapsablePanel Header.")]
		public string CaptionText
		{
			get
			{
				return captionText;
			}
			set
			{
				captionText = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionText() { return bShouldSerializeCaptionText; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the Header's Height of the CollapsablePanel. The min value is 16, the max value is 48.")]
		public int CaptionHeight
		{
			get
			{
				// Reads the caption panel directly, so no separate field has to be kept in step.
				return captionPanel.Height;
			}
			set
			{
				// The value goes straight to captionPanel.Height with no range check here, and
				// UpdatePanel then moves the contents and the top Padding to match.
				captionPanel.Height = value; UpdatePanel();
			}
		}
		public bool ShouldSerializeCaptionHeight() { return bShouldSerializeCaptionHeight; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the Caption Padding")]
		public Padding CaptionPadding
		{
			get
			{
				return captionPadding;
			}
			set
			{
				captionPadding = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionPadding() { return bShouldSerializeCaptionPadding; }

		
		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the caption back color.")]
		public Color CaptionBackColor
		{
			get
			{
				return captionBackColor1;
			}
			set
			{
				captionBackColor1 = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionBackColor() { return bShouldSerializeCaptionBackColor; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the caption back color2.")]
		public Color CaptionBackColor2
		{
			get
			{
				return captionBackColor2;
			}
			set
			{
				captionBackColor2 = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionBackColor2() { return bShouldSerializeCaptionBackColor2; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the border color.")]
		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				// Invalidates the whole panel rather than only the caption.
				borderColor = value; Invalidate();
			}
		}
		public bool ShouldSerializeBorderColor() { return bShouldSerializeBorderColor; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the caption gradient fill mode.")]
		public LinearGradientMode CaptionGradientMode
		{
			get
			{
				return captionGradientMode;
			}
			set
			{
				captionGradientMode = value; captionPanel.Invalidate();
			}
		}
		public bool ShouldSerializeCaptionGradientMode() { return bShouldSerializeCaptionGradientMode; }

		/// <summary>
		/// Hidden from designer serialization, so this state is not written into generated form
		/// code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the status of the CollapsablePanel.")]
		public virtual bool Expanded
		{
			get
			{
				return expanded;
			}
			set
			{
				// Only the contents panel is shown or hidden through UpdatePanel; the panel's own
				// Height is not changed here.
				expanded = value; UpdatePanel();
			}	
		}

		private Control findFocusChild(Control.ControlCollection controls) {
			return null;
		}

		public bool ShouldSerializeExpanded() { return bShouldSerializeExpanded; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the collapsibility of the CollapsablePanel.")]
		public bool Collapsable
		{
			get
			{
				return collapsable;
			}
			set
			{
				// Only stored here.
				collapsable = value;
			}
		}
		public bool ShouldSerializeCollapsable() { return bShouldSerializeCollapsable; }

		//Get the real max height or set it
		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the full height of the collapsable panel")]
		public int FullHeight
		{
			get
			{
				return this.fullHeight;
			}
			set
			{
				// Only stored; the initial value comes from createData.
				fullHeight = value;
			}
		}
		public bool ShouldSerializeFullHeight() { return bShouldSerializeFullHeight; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the AutoCollapse Delay in milliseconds. Use negative values to disable this function.")]
		public int AutoCollapseDelay
		{
			get
			{
				return autoCollapseDelay;
			}
			set
			{
			}
		}
		public bool ShouldSerializeAutoCollapseDelay() { return bShouldSerializeAutoCollapseDelay; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(AnimationSpeedEditor), typeof(UITypeEditor))]
		[Description("Gets or sets the Expand/Collapse Animation Speed.")]
		public AnimationSpeed ExpandAnimationSpeed
		{
			get
			{
				return animationSpeed;
			}
			set
			{
			}
		}
		public bool ShouldSerializeExpandAnimationSpeed() { return bShouldSerializeExpandAnimationSpeed; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(HotTrackStyleEditor), typeof(UITypeEditor))]
		[Description("Gets or sets the style of the HotTrack for the Header.")]
		public HotTrackStyle HotTrackStyle
		{
			get
			{
				return hotTrackStyle;
			}
			set
			{
			}
		}
		public bool ShouldSerializeHotTrackStyle() { return bShouldSerializeHotTrackStyle; }

		[Category("Collapsable Panel")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets if the CollapsablePanel has to manage the specified Controls.")]
		public bool ManageControls
		{
			get
			{
				return manageControls;
			}
			set
			{
			}
		}
		public bool ShouldSerializeManageControls() { return bShouldSerializeManageControls; }

		public void AddManagedControl(Control c)
		{
		}

		public void RemoveManagedControl(Control c)
		{
		}

		#region Utility
		/// <summary>
		/// Turns on or off the setting to serialize the value on a particular property.
		/// </summary>
		/// <param name="bShouldSerialize">bool, true to serialize the value, false to not serialize the value</param>
		protected void SerializeObject(bool bShouldSerialize)
		{
		}
		#endregion
	}
}
