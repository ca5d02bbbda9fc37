using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElteLix.Administrator.Controls;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// UiTypeEditor that overrides the default editor 
    /// for properties marked with the <see cref="ObscureStringAttribute" />.
    /// </summary>
    /// <seealso cref="ObscureStringAttribute" />
    class ObscureStringEditor : UITypeEditor
    {
        public ObscureStringEditor()
        {
        }

        /// <summary>
        /// Easy overriddable method that returns <code>UITypeEditorEditStyle.Modal</code>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Overriden method that displays a modal entry dialog and returns the entered string
        /// when a new value was entered and confirmed (ObscureStringConverter shows it obscured).
        /// </summary>
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (provider != null)
            {
                Object svc = provider.GetService(typeof(IWindowsFormsEditorService));
                if (svc != null)
                {
                    IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)svc;

                    EntryControl entryControl = new EntryControl(edSvc);
                    ObscureStringAttribute attribute = null;

                    entryControl.SetErrorMessage = delegate(string message)
                    {
                        entryControl.errorLabel.Text = message;
                    };

                    if (context != null)
                    {
                        if (context.PropertyDescriptor != null)
                        {
                            attribute = context.PropertyDescriptor.Attributes.OfType<ObscureStringAttribute>().FirstOrDefault();
                        }
                    }

                    if (attribute != null)
                    {
                        entryControl.EntryBox.Title.Text = attribute.Title;
                        entryControl.EntryBox.Entry.Label = attribute.Entry;
                        entryControl.EntryBox.Confirm.Label = attribute.Confirm;
                    }

                    string errorMessage = attribute != null ? attribute.MismatchError : "String confirmations do not match!";

                    // setup the event to handle validation; empty values are never accepted.
                    entryControl.EntryBox.AcceptButton.Click += new EventHandler(delegate(object sender, EventArgs e)
                    {
                        Boolean entryEmpty = entryControl.EntryBox.Entry.String.Length == 0;
                        Boolean confirmEmpty = entryControl.EntryBox.Confirm.String.Length == 0;
                        Boolean fullValues = !entryEmpty && !confirmEmpty;

                        if (fullValues)
                        {
                            if (entryControl.EntryBox.Entry.String.Equals(entryControl.EntryBox.Confirm.String))
                            {
                                entryControl.ValueModified = true;
                                entryControl.EntryBox.Close();
                            }
                            else
                            {
                                entryControl.SetErrorMessage(errorMessage);
                                entryControl.EntryBox.Entry.String = "";
                                entryControl.EntryBox.Confirm.String = "";
                            }
                        }
                        else if (value != null)
                        {
                            entryControl.ValueModified = false;
                            entryControl.EntryBox.Close();
                        }
                    });

                    edSvc.ShowDialog(entryControl);

                    if (entryControl.ValueModified)
                    {
                        return entryControl.EntryBox.Entry.String;
                    }
                }
            }
            return value;
        }
    }
}
