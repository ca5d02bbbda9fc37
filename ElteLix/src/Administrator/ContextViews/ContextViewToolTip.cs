/*
 * Draws a custom tooltip with an information icon, a title, a divider line and a body below it.
 * The body is either a description or a list of items, each with an image and text. On each popup,
 * the Popup handler first calls the optional ConfigureToolTip callback so it can set Title,
 * Description and PropertyValueUIItems. It then measures that content into CaptionSize, BodySize
 * and ToolTipSize and passes the total size to the event. The Draw handler lays out the same
 * regions from the stored sizes and the same three constants, so each drawn row sits where the
 * measurement reserved room for it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews
{
    public class ContextViewToolTip : ToolTip
    {
        /// <summary>
        /// Largest edge of the icon and item images; it is also the minimum height of the caption
        /// and of each item row.
        /// </summary>
        private const int tooltipImageSize = 24;
        /// <summary>
        /// Inset from the tooltip bounds, applied on every side.
        /// </summary>
        private const int tooltipMargin = 5;
        /// <summary>
        /// Gap used beside the image column and between stacked parts such as caption, line, body
        /// and item rows.
        /// </summary>
        private const int tooltipSpacing = 3;
        private string _title;
        private string _description;
        private PropertyValueUIItem[] _propertyValueUIItems;
        /// <summary>
        /// Backing field for CaptionSize, written by CalculateToolTipSize and read by Draw to place
        /// the divider line.
        /// </summary>
        private Size titleSize;
        private Size popupSize;
        private ConfigureToolTipHandler _configureToolTip;
        /// <summary>
        /// Stays empty until CalculateToolTipSize runs; Draw checks this to choose between custom
        /// and standard drawing.
        /// </summary>
        private Size toolTipSize;

        public ContextViewToolTip()
        {
            Initialize();
        }

        public ContextViewToolTip(IContainer container)
            : base(container)
        {
            Initialize();
        }

        /// <summary>
        /// Both constructors call this, so every instance handles Popup and Draw whichever way it
        /// was built.
        /// </summary>
        private void Initialize()
        {
            Popup += new PopupEventHandler(ToolTip_Popup);
            Draw += new DrawToolTipEventHandler(ToolTip_Draw);
        }

        /// <summary>
        /// Exposes the base ToolTip's protected StopTimer so callers can stop a pending show.
        /// </summary>
        public void CancelPopupTimer()
        {
            StopTimer();
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public PropertyValueUIItem[] PropertyValueUIItems
        {
            get { return _propertyValueUIItems; }
            set { _propertyValueUIItems = value; }
        }

        Size CaptionSize
        {
            get { return titleSize; }
            set { titleSize = value; }
        }

        Size BodySize
        {
            get { return popupSize; }
            set { popupSize = value; }
        }

        /// <summary>
        /// Receives the sender of the Popup event just before measuring, so a handler can fill in
        /// the content for the control being hovered.
        /// </summary>
        public delegate void ConfigureToolTipHandler(object sender);
        public ConfigureToolTipHandler ConfigureToolTip
        {
            get { return _configureToolTip; }
            set { _configureToolTip = value; }
        }

        public void SetToolTipText(Control control, string caption)
        {
            base.SetToolTip(control, caption);
        }

        public Size ToolTipSize
        {
            get { return toolTipSize; }
            private set { toolTipSize = value; }
        }

        /// <summary>
        /// Worked example without items: a title measuring 120x15 and a description measuring
        /// 200x30 give width 200, CaptionSize (200,24) and BodySize (200,30). The height is then
        /// 24+3+3+30+10=70 and the width is 2*(24+6)+200=260.
        /// </summary>
        public void CalculateToolTipSize()
        {
            int width = 0;
            // The Graphics comes from the desktop window handle and is used only to measure text
            // in the same font that Draw uses.
            using (Font font = SystemFonts.StatusFont)
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                // This local shadows the titleSize field; the field gets its value through
                // CaptionSize further down.
                Size titleSize = Size.Ceiling(graphics.MeasureString(_title, font));
                width = Math.Max(width, titleSize.Width);

                Size bodySize = new Size(0, 0);
                // When there are no items, the description is measured instead, and an empty or
                // null description leaves the body height at 0.
                if (PropertyValueUIItems == null)
                {
                    if (!string.IsNullOrEmpty(_description))
                    {
                        bodySize = Size.Ceiling(graphics.MeasureString(_description, font));
                    }
                }
                else
                {
                    foreach (var propertyValueUIItem in PropertyValueUIItems)
                    {
                        Size itemSize = Size.Ceiling(graphics.MeasureString(propertyValueUIItem.ToolTip, font));
                        if (itemSize.Width > bodySize.Width)
                        {
                            bodySize.Width = itemSize.Width;
                        }
                        // Each row counts at least the image height plus one spacing, the same
                        // step by which Draw advances y for each item.
                        bodySize.Height += Math.Max(itemSize.Height, tooltipImageSize) + tooltipSpacing;
                    }
                }

                width = Math.Max(width, bodySize.Width);

                // Raising the caption height to 24 ensures the icon, drawn at the top left, fits
                // inside the caption band.
                CaptionSize = new Size(width, Math.Max(titleSize.Height, tooltipImageSize));
                BodySize = new Size(width, bodySize.Height);
            }

            Size size = new Size();

            // Caption height
            size.Height = CaptionSize.Height;
            // Space between the caption and the divider; the next addition is the space between
            // the divider and the body, matching lineY and y in Draw.
            size.Height += tooltipSpacing;

            // Line
            size.Height += tooltipSpacing;

            // PopupSize
            size.Height += BodySize.Height;

            // Border
            size.Height += 2 * tooltipMargin;

            // Reserves an image column with spacing on both sides twice over (60 px) on top of the
            // widest text.
            size.Width = 2 * (tooltipImageSize + (2 * tooltipSpacing)) + width;

            ToolTipSize = size;
        }

        /// <summary>
        /// The callback runs before measuring so the size reflects the content set for this popup
        /// rather than the previous one.
        /// </summary>
        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
            if (ConfigureToolTip != null)
            {
                ConfigureToolTip(sender);
            }

            CalculateToolTipSize();
            e.ToolTipSize = ToolTipSize;
        }

        private void ToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            // An empty size means no measurement has happened, so the tooltip falls back to the
            // standard background, text and border.
            if (!toolTipSize.IsEmpty)
            {
                Graphics g = e.Graphics;
                e.DrawBackground();

                using (Font font = SystemFonts.StatusFont)
                using (StringFormat stringFormat = new StringFormat())
                {
                    // Text that does not fit its rectangle is cut off with an ellipsis instead of
                    // spilling into the next region.
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;

                    // Caption
                    {
                        Rectangle rectangle = e.Bounds;
                        rectangle.X += tooltipMargin;
                        rectangle.Y += tooltipMargin;
                        rectangle.Width = tooltipImageSize;
                        rectangle.Height = tooltipImageSize;
                        g.DrawIcon(SystemIcons.Information, rectangle);

                        rectangle = e.Bounds;
                        // The title starts to the right of the icon: margin, then icon, then two
                        // spacings.
                        rectangle.X += 2 * tooltipSpacing + tooltipImageSize + tooltipMargin;
                        rectangle.Y += tooltipMargin;
                        rectangle.Width -= tooltipImageSize + (2 * tooltipMargin) + (2 * tooltipSpacing);
                        rectangle.Height = CaptionSize.Height;
                        g.DrawString(_title, font, Brushes.Black, rectangle, stringFormat);
                    }

                    // Line
                    int lineY = e.Bounds.Y + tooltipMargin + CaptionSize.Height + tooltipSpacing;
                    // The divider spans the full width, inset by the margin at both ends.
                    g.DrawLine(Pens.DarkGray, new Point(e.Bounds.X + tooltipMargin, lineY), new Point(e.Bounds.X + e.Bounds.Width - tooltipMargin, lineY));

                    // Popup
                    int y = lineY + tooltipSpacing;
                    if (_propertyValueUIItems == null)
                    {
                        Rectangle rectangle = e.Bounds;
                        rectangle.X += tooltipMargin;
                        rectangle.Y = y;
                        rectangle.Width -= 2 * tooltipMargin;
                        rectangle.Height = BodySize.Height;
                        g.DrawString(_description, font, Brushes.Black, rectangle, stringFormat);
                    }
                    else
                    {
                        foreach (var propertyValueUIItem in _propertyValueUIItems)
                        {
                            // Each item is measured again with the drawing Graphics, and the
                            // result is raised to at least 24, as in CalculateToolTipSize.
                            Size itemSize = Size.Ceiling(g.MeasureString(propertyValueUIItem.ToolTip, font));
                            int height = Math.Max(itemSize.Height, tooltipImageSize);

                            // Draw image
                            Image image = propertyValueUIItem.Image;
                            if (image != null)
                            {
                                // The image is capped at 24 px in each dimension and is never
                                // scaled up, so smaller images keep their own size.
                                Rectangle imageRectangle = new Rectangle(e.Bounds.X + tooltipMargin, y, Math.Min(image.Width, tooltipImageSize), Math.Min(image.Height, tooltipImageSize));
                                g.DrawImage(image, imageRectangle);
                            }

                            // Draw item text
                            Rectangle rectangle = e.Bounds;
                            rectangle.X += tooltipImageSize + (2 * tooltipSpacing) + tooltipMargin;
                            rectangle.Y = y;
                            rectangle.Width -= tooltipImageSize + (2 * tooltipMargin) + (2 * tooltipSpacing);
                            rectangle.Height = height;
                            g.DrawString(propertyValueUIItem.ToolTip, font, Brushes.Black, rectangle, stringFormat);

                            y += height + tooltipSpacing;
                        }
                    }
                }

                // Border
                e.DrawBorder();
            }
            else
            {
                e.DrawBackground();
                e.DrawText();
                e.DrawBorder();
            }
        }
    }
}
