/*
 * A hidden shadowed panel that hosts at most one assistant popup and opens and closes it. Open and
 * Close set Visible and State, and the State setter raises Opened or Closed only on a change
 * between Closed and Opened. OnControlOpened runs only when no sibling sheet is open yet, and
 * OnControlClosed only when none is left open. OnBeginAnimation toggles the sheet after a caller's
 * handler; the popup's dialog result triggers it, and Escape closes the sheet. The sheet takes the
 * popup's size when the popup is attached and its minimum size whenever the popup resizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
    public class PropertySheet : PanelWithShadow
    {

        public event OpenedEventHandler Opened;

        public delegate void OpenedEventHandler(object sender, EventArgs e);

        public event OpenedEventHandler Closed;

        public delegate void ClosedEventHandler(object sender, EventArgs e);


        private PropertySheetState state;


        private Action<PropertySheet> onBeginAnimation;


        public PropertySheet()
            : base()
        {
            // The animation lists start empty; nothing in this class runs them.
            OpenAnimation = new List<IAnimation>();
            CloseAnimation = new List<IAnimation>();
            // A new sheet stays hidden until Open.
            Visible = false;
        }

        /// <summary>A sheet showing the popup; the popup's OK and Cancel close it.</summary>
        public PropertySheet(AssistantPopupControl assistantPopupControl)
            : this()
        {
            this.AssistantPopupControl = assistantPopupControl;
            assistantPopupControl.OnDialogResult += (sender, e) => { if (this.AssistantPopupControl == sender) this.OnBeginAnimation(this); }; // a sheet made again for the popup holds it now
        }

        /// <summary>Starts the sheet's opening or closing: runs the handler set here, then opens a closed sheet or closes an open one.</summary>
        public Action<PropertySheet> OnBeginAnimation
        {
            get
            {
                // Each read returns a new wrapper: the stored handler runs first, if there is one,
                // then a closed sheet opens and an open one closes; setting null leaves only the
                // toggle.
                return p =>
                {
                    if (onBeginAnimation != null)
                        onBeginAnimation(p);
                    if (p.IsClosed)
                        p.Open();
                    else
                        p.Close();
                };
            }
            set { onBeginAnimation = value; }
        }

        public Action<PropertySheet> OnControlOpened { get; set; }

        public Action<PropertySheet> OnControlClosed { get; set; }

        public string TaskbarText { get; set; }

        public ConfigurationSetup.BorderStyle AnimationBorder { get; set; }

        public List<IAnimation> OpenAnimation { get; private set; }

        public List<IAnimation> CloseAnimation { get; private set; }

        public bool IsClosed
        {
            // Any state but Opened counts as closed.
            get { return this.State != PropertySheetState.Opened; }
        }

        /// <summary>Whether another sheet beside this one is open: the popups are opened (closed) when the first opens (the last closes).</summary>
        private bool OthersOpen
        {
            // Only sibling PropertySheets in the same parent count, never this one; with no parent
            // there are none.
            get { return Parent != null && Parent.Controls.OfType<PropertySheet>().Any(s => s != this && !s.IsClosed); }
        }


        public AssistantPopupControl AssistantPopupControl
        {
            get
            {
                AssistantPopupControl assistantPopupControl = null;
                // The popup is found only when it is the sheet's sole control; any other content
                // gives null.
                if (this.Controls.Count == 1)
                {
                    assistantPopupControl = this.Controls[0] as AssistantPopupControl;
                }
                return assistantPopupControl;
            }
            set
            {
                Runner.Run(this, () =>
                {
                    bool setValue = true;
                    if (this.AssistantPopupControl != null)
                    {
                        // Setting the same popup again keeps it and only resets its location; a
                        // different one unhooks, hides and removes the old control at index 0,
                        // which the getter shows is the only one.
                        if (this.AssistantPopupControl == value)
                        {
                            setValue = false;
                        }
                        else
                        {
                            this.AssistantPopupControl.SizeChanged -= new EventHandler(value_SizeChanged);
                            this.AssistantPopupControl.Visible = false;
                            this.Controls.RemoveAt(0);
                        }

                    }
                    if (setValue && value != null)
                    {
                        value.SizeChanged += new EventHandler(value_SizeChanged);
                        this.Controls.Add(value);
                        // The sheet takes the popup's full Size here, but its MinimumSize on later
                        // resizes.
                        this.Size = value.Size;
                    }
                    if (value != null)
                    {
                        // Placed one pixel in from the sheet's top-left corner.
                        value.Location = new Point(1, 1);
                    }
                });
            }
        }

        public PropertySheetState State
        {
            get
            {
                return this.state;
            }
            protected set
            {
                // Setting the same state raises nothing; only Opened to Closed raises Closed and
                // only Closed to Opened raises Opened, so other changes of state pass without an
                // event.
                if (this.state != value)
                {
                    PropertySheetState oldValue = this.state;
                    this.state = value;

                    if (oldValue == PropertySheetState.Opened && value == PropertySheetState.Closed)
                    {
                        if (Closed != null)
                        {
                            this.Closed(this, new EventArgs());
                        }

                    }
                    else if (oldValue == PropertySheetState.Closed && value == PropertySheetState.Opened)
                    {
                        if (Opened != null)
                        {
                            this.Opened(this, new EventArgs());
                        }
                    }
                }
            }

        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            {
                // Escape marks the popup as cancelled, closes the sheet and reports the key as
                // handled; other keys go to the base handling.
                if (keyData == Keys.Escape)
                {
                    // as the popup's Cancel: its page closes and the one before it opens
                    if (AssistantPopupControl != null)
                        AssistantPopupControl.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return true;
                }
                else return base.ProcessDialogKey(keyData);
            }
        }

        public void Open()
        {
            Runner.Run(this, () =>
            {
                this.BringToFront();

                this.Visible = true;


                // Read before the state changes, though OthersOpen ignores this sheet anyway;
                // OnControlOpened then runs after Opened has been raised.
                bool firstOpen = !OthersOpen;
                this.State = PropertySheetState.Opened;
                if (firstOpen && OnControlOpened != null)
                    OnControlOpened(this);
            }
            );
        }

        public void Close()
        {
            Runner.Run(this, () =>
            {
                this.Visible = false;
                this.State = PropertySheetState.Closed;
                // Closing a sheet that is already closed hides it again and can run
                // OnControlClosed again, but raises no Closed event, as State does not change.
                if (!OthersOpen && OnControlClosed != null)
                    OnControlClosed(this);
            }
                );
        }


        private void value_SizeChanged(object sender, EventArgs e)
        {
            Runner.Run(this, () =>
                {
                    // Uses the popup's MinimumSize, not its new Size: a popup resized to 600 by
                    // 400 with a minimum of 500 by 350 leaves the sheet at 500 by 350.
                    this.Size = new Size(((AssistantPopupControl)sender).MinimumSize.Width, ((AssistantPopupControl)sender).MinimumSize.Height);
                });
        }
    }
}
