using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.EvritroStations;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    [DebuggerDisplay("{DiagramObjectInterface == null ? GetType().Name : DiagramObjectInterface.Name}: Location={Location}, Size={Size}, Visible={Visible}")]
    public partial class DiagramElement : Element, IDisposable
    {
        // The presentation interface.
        protected IDiagramObjectInterface diagramObjectInterface;

        // Image.
        Image image;

        // Sizes
        Size _cumulativeSize;
        DiagramElementSize diagramElementSize;

        // This data must be initialised statically because of the large number of DiagramElement objects that can be used.

        // Text lines.
        static int TextLines = 2;

        // Fonts list. Each font is 0.5pt smaller than the last and must fit within the TextLines above..
        static Font[] StockFonts = new Font[] {
            new Font(StockFonts_Head.FontFamily, StockFonts_Head.Size, StockFonts_Head.Style),
            new Font(StockFonts_Head.FontFamily, StockFonts_Head.Size - 0.5f, StockFonts_Head.Style),
            new Font(StockFonts_Head.FontFamily, StockFonts_Head.Size - 1f, StockFonts_Head.Style)
        };

        // Font height, calculated from the StockFonts entry above.
        static int fontHeight = 28;

        // Disposal.
        protected bool disposed = false;

        // Alignment in the diagram.
        DiagramElementAlignment alignment;

        // Column in the diagram.
        int column;

        // Connections.
        bool drawConnectorFrom;
        bool drawConnectorTo;
        bool configurationRequired;

        // Errors and warnings.
        DiagramElementErrors errors;
        DiagramElementWarnings warnings;

        // Filtering.
        bool isFiltered;

        // The handler to draw the element.
        public delegate void DiagramObjectDrawAdornmentsHandler(Graphics graphics, DiagramElement diagramElement);
        DiagramObjectDrawAdornmentsHandler diagramObjectDrawAdornments;

        // The handler to return tooltip text for the element.
        public delegate string DiagramObjectToolTipHandler(DiagramElement diagramObjectInterface);
        DiagramObjectToolTipHandler diagramObjectToolTip;

        /// <summary>
        /// Generic constructor.
        /// </summary>
        public DiagramElement()
            : this(null)
        {
        }

        /// <summary>
        /// Specific contructor.
        /// </summary>
        /// <param name="diagramObjectInterface">The display object.</param>
        public DiagramElement(IDiagramObjectInterface diagramObjectInterface)
        {
            this.diagramObjectInterface = null;
            Connections = new List<DiagramElement>();
            ChildElements = new List<DiagramElement>();

            DiagramObjectInterface = diagramObjectInterface;

            Alignment = DiagramElementAlignment.Left;
            DrawConnectorFrom = true;
            DrawConnectorTo = true;

            // Start with the minimal size.
            diagramElementSize = DiagramElementSize.Minimum;

            if (DiagramObjectInterface != null)
            {
                Size = DiagramObjectInterface.CalculateSize(this);
            }
            else
            {
                Size = CalculateSize(diagramElementSize);
            }
        }

        /// <summary>
        /// The display object.
        /// </summary>
        public IDiagramObjectInterface DiagramObjectInterface
        {
            get { return diagramObjectInterface; }
            set { diagramObjectInterface = value; }
        }

        /// <summary>
        /// The image.
        /// </summary>
        public Image Image
        {
            get { return image ?? (DiagramObjectInterface == null ? null : DiagramObjectInterface.Image); }
            set { image = value; }
        }

        /// <summary>
        /// The size.
        /// </summary>
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// Branch width of the current tree.
        /// </summary>
        public int BranchWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Branch height of the child tree.
        /// </summary>
        public int BranchHeight
        {
            get;
            set;
        }

        /// <summary>
        /// The parent.
        /// </summary>
        public DiagramElement Parent
        {
            get;
            set;
        }

        /// <summary>
        /// The connected children elements.
        /// </summary>
        public List<DiagramElement> Connections
        {
            get;
            private set;
        }

        /// <summary>
        /// The child elements.
        /// </summary>
        public List<DiagramElement> ChildElements
        {
            get;
            private set;
        }

        /// <summary>
        /// The cumulative size of this and all child elements.
        /// </summary>
        public Size CumulativeSize
        {
            get
            {
                return _cumulativeSize;
            }
            set
            {
                _cumulativeSize = value;
            }
        }

        /// <summary>
        /// The cumulative height of this and all child elements.
        /// </summary>
        public int CumulativeHeight
        {
            get
            {
                return CumulativeSize.Height;
            }
            set
            {
                _cumulativeSize.Height = value;
            }
        }

        /// <summary>
        /// The cumulative width of this and all child elements.
        /// </summary>
        public int CumulativeWidth
        {
            get
            {
                return CumulativeSize.Width;
            }
            set
            {
                _cumulativeSize.Width = value;
            }
        }

        /// <summary>
        /// What the separation height should be.
        /// </summary>
        public virtual int SeparationHeight
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// The required size.
        /// </summary>
        public DiagramElementSize DiagramElementSize
        {
            get { return diagramElementSize; }
            set
            {
                if (diagramElementSize != value)
                {
                    diagramElementSize = value;
                    Size = CalculateSize(diagramElementSize);
                    if (diagramElementSize == DiagramElementSize.Minimum)
                    {
                        Image = DiagramImages.Device(diagramElementSize);
                    }
                    else
                    {
                        Image = null;
                    }
                }
            }
        }

        /// <summary>
        /// How diagram elements should be aligned.
        /// </summary>
        public DiagramElementAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        /// <summary>
        /// Column positioning of the diagram element.
        /// </summary>
        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// Whether the element has a connector from it to another element.
        /// </summary>
        public bool DrawConnectorFrom
        {
            get { return drawConnectorFrom; }
            set { drawConnectorFrom = value; }
        }

        /// <summary>
        /// Whether another element has a connector to this element.
        /// </summary>
        public bool DrawConnectorTo
        {
            get { return drawConnectorTo; }
            set { drawConnectorTo = value; }
        }

        /// <summary>
        /// Whether the element requires configuration.
        /// </summary>
        public bool ConfigurationRequired
        {
            get { return configurationRequired; }
            set { configurationRequired = value; }
        }

        /// <summary>
        /// Error flags.
        /// </summary>
        public DiagramElementErrors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        /// <summary>
        /// Warning flags.
        /// </summary>
        public DiagramElementWarnings Warnings
        {
            get { return warnings; }
            set { warnings = value; }
        }

        /// <summary>
        /// Whether this element is filtered or not.
        /// </summary>
        public bool IsFiltered
        {
            get { return isFiltered; }
            set { isFiltered = value; }
        }

        /// <summary>
        /// Whether the object is visible or not.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// For drawing adornments. Override to draw additional elements in the normal state, and so on.
        /// </summary>
        public DiagramObjectDrawAdornmentsHandler DiagramObjectDrawAdornments
        {
            get { return diagramObjectDrawAdornments; }
            set { diagramObjectDrawAdornments = value; }
        }

        /// <summary>
        /// For drawing the foreground of the diagram object.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawForeground(Graphics graphics)
        {
            OnDrawForeground(graphics, diagramElementSize, Image, DiagramObjectInterface == null ? string.Empty : DiagramObjectInterface.Name, DiagramTextColor(this), Enabled);
        }

        /// <summary>
        /// For drawing the normal state of the diagram object.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawNormal(Graphics graphics)
        {
            if (DiagramObjectDrawAdornments != null)
            {
                DiagramObjectDrawAdornments(graphics, this);
            }
        }

        /// <summary>
        /// For drawing the background of the diagram object.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawBackground(Graphics graphics)
        {
            if (IsSelected)
            {
                graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(0, 0, Size.Width, Image == null ? ImageSize(diagramElementSize).Height : Image.Height));
            }
        }

        /// <summary>
        /// The handler to return tooltip text for the element.
        /// </summary>
        public DiagramObjectToolTipHandler DiagramObjectToolTip
        {
            get { return diagramObjectToolTip; }
            set { diagramObjectToolTip = value; }
        }

        /// <summary>
        /// Override for tool tip.
        /// </summary>
        /// <returns>The tooltip text.</returns>
        public override string ToolTip()
        {
            if (DiagramObjectToolTip == null)
            {
                return DiagramObjectInterface == null ? string.Empty : DiagramObjectInterface.Name;
            }
            return DiagramObjectToolTip(this);
        }

        /// <summary>
        /// Respond to property changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void DiagramElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The print server name.
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        public static string GetPrintServerName(DataObject dataObject)
        {
            if (dataObject is Queue)
            {
                return ((Queue)dataObject).PrintServerName;
            }
            if (dataObject is ReleaseStation)
            {
                return ((ReleaseStation)dataObject).ConnectionHost;
            }
            if (dataObject is PrintGroup)
            {
                if (((PrintGroup)dataObject).ConnectionHost.Length > 0)
                {
                    return ((PrintGroup)dataObject).ConnectionHost;
                }
                else
                {
                    return "<UNKNOWN>";
                }
            }
            if (dataObject is Device)
            {
                return ((Device)dataObject).ServerGroupName;
            }
            return "<UNKNOWN>";
        }

        /// <summary>
        /// Get the Print server name.
        /// </summary>
        /// <returns>The print server.</returns>
        public string GetPrintServerName()
        {
            if (DiagramObjectInterface != null)
            {
                return GetPrintServerName((DataObject)DiagramObjectInterface);
            }
            return "<n/a>";
        }

        /// <summary>
        /// Get the error message.
        /// </summary>
        /// <param name="error">The error flag.</param>
        /// <returns>The error message.</returns>
        public virtual string GetErrorMessage(DiagramElementErrors error)
        {
            return string.Empty;
        }

        /// <summary>
        /// Get the warning message.
        /// </summary>
        /// <param name="warning">The warning flag.</param>
        /// <returns>The warning message.</returns>
        public virtual string GetWarningMessage(DiagramElementWarnings warning)
        {
            return string.Empty;
        }

        /// <summary>
        /// Get the diagram text colour.
        /// </summary>
        /// <param name="diagramElement">The diagram element.</param>
        /// <returns>The colour.</returns>
        public static Color DiagramTextColor(DiagramElement diagramElement)
        {
            return diagramElement.ConfigurationRequired ? SystemColors.GrayText : SystemColors.ControlText;
        }

        /// <summary>
        /// Draw the image and text used by various DiagramElements.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        /// <param name="requiredSize">The required size.</param>
        /// <param name="image">The image.</param>
        /// <param name="label">The label.</param>
        /// <param name="labelColor">The text color.</param>
        /// <param name="enabled">Whether the diagram element is enabled.</param>
        public static void OnDrawForeground(Graphics graphics, DiagramElementSize requiredSize, Image image, string label, Color labelColor, bool enabled)
        {
            // Fill the specified rectangle within those bounds with the text.
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoClip);
            stringFormat.Alignment = StringAlignment.Center;

            Size imageSize = ImageSize(requiredSize);
            if (!enabled && image != null)
            {
                Rectangle rectangle = new Rectangle(0, 0, imageSize.Width, imageSize.Height);

                ElteLix.Library.Utility.ResolveDisabledFlags resolveDisabledFlags = 
                    ElteLix.Library.Utility.ResolveDisabledFlags.Default | 
                    ElteLix.Library.Utility.ResolveDisabledFlags.UseDisabledColours;

                resolveDisabledFlags &= ~ElteLix.Library.Utility.ResolveDisabledFlags.FirstLocation;

                using (Image newImage = ElteLix.Library.Utility.ImageUtility.ResolveDisabledImage(image, rectangle, resolveDisabledFlags))
                {
                    graphics.DrawImage(newImage, new Rectangle(0, 0, imageSize.Width, imageSize.Height));
                }
            }
            else if (image != null)
            {
                // Draw the image.
                graphics.DrawImage(image, new Rectangle(0, 0, imageSize.Width, imageSize.Height));
            }

            // Text height.
            int textHeight = CalculateTextHeight(2);

            // Arrange the text accordingly.
            string[] lines = label.Split(new char[] { ' ', ':' });
            int lc = 0;
            for (int i = 0; i < lines.Length;)
            {
                if (lines[i].Length == 0)
                {
                    ++i;
                }
                else
                {
                    lines[lc++] = lines[i++];
                }
            }

            float fonts_h;

            switch (lc)
            {
                case 1:
                    fonts_h = ((float)textHeight) / StockFonts[0].Height;
                    graphics.DrawString(label, ElteLix.Library.Utility.FontUtility.GetFont(StockFonts[0], fonts_h, GraphicsUnit.Pixel), new SolidBrush(labelColor), new RectangleF(0, imageSize.Height - 2, imageSize.Width, textHeight), stringFormat);
                    break;
                case 2:
                    fonts_h = ((float)textHeight) / StockFonts[1].Height;
                    graphics.DrawString(lines[0] + " " + lines[1], ElteLix.Library.Utility.FontUtility.GetFont(StockFonts[1], fonts_h, GraphicsUnit.Pixel), new SolidBrush(labelColor), new RectangleF(0, imageSize.Height - 4, imageSize.Width, textHeight), stringFormat);
                    break;
                default:
                    {
                        fonts_h = 19.0f / StockFonts[1].Height;
                        Font font = ElteLix.Library.Utility.FontUtility.GetFont(StockFonts[1], fonts_h, GraphicsUnit.Pixel);
                        graphics.DrawString(lines[0], font, new SolidBrush(labelColor), new RectangleF(0, imageSize.Height - 8, imageSize.Width, textHeight), stringFormat);

                        for (int i = 1; i < lc; ++i)
                        {
                            graphics.DrawString(lines[i], font, new SolidBrush(labelColor), new RectangleF(0, imageSize.Height - 8 + (font.Height * i), imageSize.Width, textHeight), stringFormat);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The overall image size.
        /// </summary>
        /// <param name="requiredSize"></param>
        /// <returns></returns>
        public static Size ImageSize(DiagramElementSize requiredSize)
        {
            return new Size(64, 64);
        }

        /// <summary>
        /// Calculate text height.
        /// </summary>
        /// <param name="textLines"></param>
        /// <returns></returns>
        public static int CalculateTextHeight(int textLines)
        {
            return fontHeight * textLines;
        }

        /// <summary>
        /// Caculate the size of the diagram element.
        /// </summary>
        /// <param name="requiredSize"></param>
        /// <returns></returns>
        public static Size CalculateSize(DiagramElementSize requiredSize)
        {
            return new Size(ImageSize(requiredSize).Width, ImageSize(requiredSize).Height + 4 + CalculateTextHeight(TextLines) + 3);
        }

        /// <summary>
        /// Tidy up.
        /// </summary>
        /// <param name="disposing">Whether to dispose or not.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (ChildElements != null)
                {
                    ChildElements.ForEach(e => ((IDisposable)e).Dispose());
                    ChildElements = null;
                }
                if (Connections != null)
                {
                    Connections.Clear();
                    Connections = null;
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Tidy up.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
