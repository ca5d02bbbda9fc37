/*
 * A modal property-grid editor for prompt text. SetupEntryControl splits the prompt's text on '\n'
 * into the editor control's lines, and Value joins those lines back with '\n'. GetPromptFrom is
 * the hook subclasses override to find the prompt; here it casts the context's instance to Prompt.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    class PromptEditor : BaseUITypeEditor
    {
        public PromptEditor()
            : base(typeof(PromptEditorControl))
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override void SetupEntryControl(System.Windows.Forms.Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PromptEditorControl pec = control as PromptEditorControl;
            pec.EditorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // "a\nb" becomes the lines "a" and "b", which Value joins back into "a\nb". A null
            // PromptText, or an instance that is not a Prompt, makes this line throw.
            pec.Prompt = GetPromptFrom(context).PromptText.Split(new char[] { '\n' });
        }

        public override Object Value(System.Windows.Forms.Control control, object originalValue)
        {
            PromptEditorControl pec = control as PromptEditorControl;
            return string.Join("\n", pec.Prompt);
        }

        protected virtual IPrompt GetPromptFrom(ITypeDescriptorContext context)
        {
            return context.Instance as Prompt;
        }
    }
}
