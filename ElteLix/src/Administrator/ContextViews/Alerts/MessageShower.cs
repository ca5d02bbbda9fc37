using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.Alerts
{
    /// <summary>Implements a UI Type Editor for multiline text.</summary>
    internal class MessageShower : BaseUITypeEditor
    {
        /// <summary>Initializes a new instance of the ElteLix.Administrator.ContextViews.Alerts.MessageShower class.</summary>
        public MessageShower()
            : base(typeof(MultilineEditorControl))
        {
        }
        /// <summary>Gets the style for the Value type editor.</summary>
        /// <param name="context">Should only be set with "(DropDown, Modal)".</param>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        /// <summary>Creates and initializes a read-only multiline text control for the Value type editor.</summary>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            MultilineEditorControl message = (MultilineEditorControl)control;
            message.ReadOnly = true;
            message.BackColor = Color.White;
            message.BorderStyle = BorderStyle.None;
            message.ScrollBars = ScrollBars.Both;
            message.Text = value.ToString();
            base.SetupEntryControl(control, context, provider, value);
        }
        /// <summary>Returns the Result of the UITypeEditor.</summary>
        public override object Value(Control control, object originalValue)
        {
            MultilineEditorControl message = (MultilineEditorControl)control;
            return message.Text;
        }
    }
}
