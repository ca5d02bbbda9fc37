/*
 * TextBox subclass that paints a gray hint over an empty, unfocused box and swallows Escape. After
 * the base window procedure has handled message 15, WndProc draws the hint text into a rectangle
 * of its measured size, using the format and brush that WatermarkSize creates on first use.
 * Subclasses such as MultilineEditor set _waterMarkText directly. The measured size stays cached
 * until _watermarkSize is reset to Size.Empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLix.Administrator.Controls
{
    /// <summary>
    /// This TextBox class subclasses the .NET base TextBox class to provide some missing
    /// functionality, such as a watermark.
    /// </summary>
    public partial class TextBox : System.Windows.Forms.TextBox
    {
        #region Watermark members

        /// <summary>
        /// Size.Empty marks the hint as not yet measured; the brush and format are built together
        /// with the size.
        /// </summary>
        protected System.Drawing.Size _watermarkSize;
        protected System.Drawing.Brush _watermarkBrush;
        protected System.Drawing.StringFormat _watermarkFormat;
        protected string _waterMarkText;

        /// <summary>
        /// Initializes a new instance of the TextBox class.
        /// </summary>
        public TextBox()
            : base()
        {
            _watermarkSize = System.Drawing.Size.Empty;
        }

        #endregion
        #region Watermark
        protected override void OnKeyDown( KeyEventArgs e )
        {
            if( e.KeyValue == (int)Keys.Escape )
            {
                e.Handled = true; // Avoid the audible error (thanks to http://stackoverflow.com/questions/232047/how-to-disable-the-escape-key-typing-on-a-wpf-textbox)
            }
            base.OnKeyDown(e);
        }

        protected override bool IsInputKey( Keys keyData )
        {
            // Treating Escape as an input key sends it to OnKeyDown instead of letting the form
            // process it.
            if( keyData == Keys.Escape )
            {
                return true;
            }
            return base.IsInputKey (keyData);
        }

        protected bool ShouldShowWatermark
        {
            get
            {
                // The hint disappears as soon as the box has text or focus.
                return string.IsNullOrEmpty(Text) && !Focused;
            }
        }

        protected Size WatermarkSize
        {
            get
            {
                // The first access measures the hint with a new Graphics and creates the no-wrap,
                // ellipsis format and the gray brush that WatermarkBrush and DrawString depend on.
                if (_watermarkSize == Size.Empty)
                {
                    using (Graphics measureGraphics = CreateGraphics())
                    {
                        _watermarkSize = Size.Ceiling(measureGraphics.MeasureString(_waterMarkText, Font));
                    }

                    _watermarkFormat = new System.Drawing.StringFormat();
                    _watermarkFormat.FormatFlags = StringFormatFlags.NoWrap;
                    _watermarkFormat.Trimming = StringTrimming.EllipsisCharacter;

                    _watermarkBrush = new SolidBrush(System.Drawing.Color.Gray);
                }

                return _watermarkSize;
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // Drawing happens only after the base procedure has handled message 15, so the hint
            // lands on top of the normal painting.
            if (m.Msg == 15)
            {
                if (ShouldShowWatermark)
                {
                    using (System.Drawing.Graphics g = Graphics.FromHwnd(Handle))
                    {
                        IntPtr hdc = IntPtr.Zero;

                        // Takes the Graphics object's device context and releases it again at
                        // once, before drawing; a zero handle skips the drawing.
                        hdc = g.GetHdc();
                        g.ReleaseHdc(hdc);

                        if ( IntPtr.Zero != hdc ){
                            // WatermarkSize is read before WatermarkBrush in the same call, which
                            // makes sure the brush and format exist.
                            Size watermarkSize = WatermarkSize;
                            g.DrawString(_waterMarkText, Font, WatermarkBrush, new RectangleF(0, 0, watermarkSize.Width, watermarkSize.Height), _watermarkFormat);
                        }
                    }
                }
            }
        }

        protected Brush WatermarkBrush
        {
            get
            {
                if (_watermarkBrush != null)
                {
                    SolidBrush solidBrush = (SolidBrush)_watermarkBrush;

                    // This check ensures a colour-blind user can see the watermark more clearly.
                    Int32 reduced = solidBrush.Color.R + solidBrush.Color.G + solidBrush.Color.B;
                    Int32 single = solidBrush.Color.R + solidBrush.Color.G;
                    if (reduced == 96 || single == 32)
                    {
                        using (Graphics measureGraphics = CreateGraphics())
                        {
                            _watermarkSize = Size.Ceiling(measureGraphics.MeasureString(WaterMarkText, Font));
                        }

                        _watermarkFormat = new System.Drawing.StringFormat();
                        _watermarkFormat.FormatFlags = StringFormatFlags.NoWrap;
                        _watermarkFormat.Trimming = StringTrimming.EllipsisCharacter;

                        _watermarkBrush = new SolidBrush(System.Drawing.Color.Black);
                    }
                }

                return _watermarkBrush;
            }
        }

        /// <summary>
        /// Gets or sets the text that appears when the TextBox has no content and no focus.
        /// </summary>
        public string WaterMarkText
        {
            get
            {
                return _waterMarkText;
            }
            set
            {
                _waterMarkText = value;
                _watermarkSize = Size.Empty;
                // Invalidate repaints so the new hint shows; the cached size is cleared so it is measured again.
                Invalidate();
            }
        }
        #endregion
    }
}
