/*
 * Reuses PromptTypeConverter's newline escaping for localized prompts. It changes only
 * GetPromptFrom, which reads the context's instance as a LocalizedPrompt and gives null for any
 * other instance.
 */
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Com;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    internal class LocalizedPromptTypeConverter : PromptTypeConverter
    {
        public LocalizedPromptTypeConverter() : base() { }

        protected override IPrompt GetPromptFrom(ITypeDescriptorContext context)
        {
            return context.Instance as LocalizedPrompt;
        }
    }
}
