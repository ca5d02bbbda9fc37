using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls
{
	/// <summary>
	/// The caption, button and layout settings the panels derived from CollapsablePanel set.
	/// </summary>
	public partial class CollapsablePanel
	{
		/// <summary>Height of a caption bar without its text.</summary>
		protected const int RSSCollapablePaddingTopButtomHieght = 6;

		private readonly List<RibbonButton> buttons = new List<RibbonButton>();

		/// <summary>The caption's text.</summary>
		public string Caption
		{
			get { return CaptionText; }
			set { CaptionText = value; }
		}

		/// <summary>Adds a control to the panel's contents.</summary>
		public void AddContentControl(Control control)
		{
			ContentsPanel.Controls.Add(control);
		}

		/// <summary>The caption bar.</summary>
		public Panel TopBar
		{
			get { return captionPanel; }
		}

		/// <summary>The contents below the caption bar.</summary>
		public Panel BottomBar
		{
			get { return contentsPanel; }
		}

		/// <summary>The layout panel that holds the contents.</summary>
		public new Panel Layout
		{
			get { return contentsPanel; }
			set {
				Controls.Remove(contentsPanel);
				value.Location = contentsPanel.Location;
				value.Size = contentsPanel.Size;
				contentsPanel = value;
				Controls.Add(contentsPanel);
			}
		}

		public bool ArrowVisible { get; set; } = true;

		public string ButtonText
		{
			get { return CaptionText; }
			set { CaptionText = value; }
		}

		public Color ButtonColor { get; set; }

		public Color ButtonForeColor { get; set; }

		public Color GradientEndColor
		{
			get { return CaptionBackColor2; }
			set { CaptionBackColor2 = value; }
		}

		public LinearGradientMode GradientMode
		{
			get { return CaptionGradientMode; }
			set { CaptionGradientMode = value; }
		}

		public LinearGradientMode LinearGradientMode
		{
			get { return CaptionGradientMode; }
			set { CaptionGradientMode = value; }
		}

		/// <summary>Whether the caption's buttons sit on the right.</summary>
		public bool RightJustified { get; set; }

		/// <summary>Whether the panel fits its height to its contents.</summary>
		public bool AutoFit
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		public Image ExpandImage { get; set; }

		public Image CollapseImage { get; set; }

		public Icon Icon { get; set; } = SystemIcons.Application;

		public Color BackgroundShape_C1 { get; set; }

		public Color BackgroundShape_C2 { get; set; }

		public Color SelectableItemBackground_C1 { get; set; }

		public Color SelectableItemBackground_C2 { get; set; }

		public Color BaseColor { get; set; }

		public Color ItemColor { get; set; }

		public int TabHeight
		{
			get { return CaptionHeight; }
			set { CaptionHeight = value; }
		}

		public bool ActivityTransition { get; set; }

		public AnimationSpeed AnimationSpeed
		{
			get { return ExpandAnimationSpeed; }
			set { ExpandAnimationSpeed = value; }
		}

		public bool BackImage { get; set; }

		public bool Rounded { get; set; }

		/// <summary>The buttons shown on the caption bar.</summary>
		public List<RibbonButton> Buttons
		{
			get { return buttons; }
		}
	}

	/// <summary>Measures the contents of lists.</summary>
	public static class Metrics
	{
		/// <summary>The width of the widest item's text in the font, with room for a scroll bar.</summary>
		public static int GetContentWidth(System.Collections.IEnumerable items, Font font)
		{
			int width = 0;
			foreach (object item in items)
				width = System.Math.Max(width, TextRenderer.MeasureText(System.Convert.ToString(item), font).Width);
			return width + SystemInformation.VerticalScrollBarWidth;
		}
	}
}
