/*
 * Extends the prompt editor for localized prompts. The overridden GetPromptFrom stores the edited
 * LocalizedPrompt in a field that SetupEntryControl and Value then read, so it must run first, and
 * the base SetupEntryControl calls it. For a prompt whose Id is not -1, setup adds the read-only
 * description and the revert button, and Value copies the edited text into the prompt. An empty
 * result resets the prompt to Id -1 with a null description and value. Otherwise Value returns
 * null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    class LocalizedPromptEditor : PromptEditor
    {
        /// <summary>
        /// Null when the context's instance is not a LocalizedPrompt; setup then only fills
        /// placeholders, and Value returns null.
        /// </summary>
        LocalizedPrompt baseLocalizedPrompt;
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            base.SetupEntryControl(control, context, provider, value);
            PromptEditorControl pec = control as PromptEditorControl;
            // Id -1 marks a prompt with no localization. Only other prompts get the description
            // view and the revert button.
            if (this.baseLocalizedPrompt != null && this.baseLocalizedPrompt.Id != -1)
            {
                pec.PromptDescription(base.GetPromptFrom(context).PromptText);
                pec.ShowRevertButton();
                // Only a prompt whose row was localized becomes writable, and that cleared
                // IsReadOnly is what IsOverriding reports.
                if (true == this.baseLocalizedPrompt.PromptIsEditable)
                {
                    this.baseLocalizedPrompt.IsReadOnly = false;
                }
            }
            pec.PlaceHolders(base.GetPromptFrom(context).Id);
        }

        public override object Value(Control control, object originalValue)
        {
            string result = null; 
            if (this.baseLocalizedPrompt != null && this.baseLocalizedPrompt.Id != -1)
            {
                result = base.Value(control, originalValue) as string;
                // Clearing the text drops the localization: Id -1 makes later setup and Value
                // calls skip this prompt.
                if (null == result || true == string.IsNullOrEmpty(result))
                {
                    this.baseLocalizedPrompt.Description = null;
                    this.baseLocalizedPrompt.Value = null;
                    this.baseLocalizedPrompt.Id = -1;
                }
                else
                {
                    // A non-empty result becomes both the description and the value.
                    this.baseLocalizedPrompt.Description = result;
                    this.baseLocalizedPrompt.Value = result;
                }
            }
            return result;
        }

        protected override IPrompt GetPromptFrom(ITypeDescriptorContext context)
        {
            this.baseLocalizedPrompt = context.Instance as LocalizedPrompt;
            return this.baseLocalizedPrompt;
        }

        bool PromptHasBeenLocalized(Prompt p)
        {
            if (p == null) return false;
            if (string.IsNullOrEmpty(p.PromptText)) return false;
            if (true == Translators.PromptUtilities.HasLocalizedPlaceholder(p.PromptText))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Not the negation of PromptHasBeenLocalized. A null prompt gives false from both methods,
        /// while empty text counts here as not localized.
        /// </summary>
        bool PromptNotHasBeenLocalized(Prompt p)
        {
            if (p == null) return false;
            if (string.IsNullOrEmpty(p.PromptText)) return true;
            if (false == Translators.PromptUtilities.HasLocalizedPlaceholder(p.PromptText))
            {
                return true;
            }
            return false;
        }
    }
}
