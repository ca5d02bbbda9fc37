/*
 * Converts prompt text for the property grid. ConvertTo shows each real newline as the two
 * characters backslash and n, and ConvertFrom turns them back, so "a\nb" displays on one line and
 * edits back into two. Only string sources can be converted from. A non-string value given to
 * ConvertFrom yields null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.ConnectionPool;
using ElteLix.Com;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    internal class PromptTypeConverter : MultilineTypeConverter
    {
        private static MultilineValueFormatter multiLineValueFormatter = new MultilineValueFormatter();

        public PromptTypeConverter() { }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {

            if (destinationType == typeof(String))
            {
                if (value is string)
                {
                    return ((string)value).Replace("\n", "\\n");
                }
            }
            // Non-string values go to MultilineTypeConverter, which escapes their ToString output
            // the same way for a string target.
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(String))
            {
                return true;
            }
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Every typed backslash-n pair becomes a newline, so that two-character text
                // cannot be kept literally.
                return value.ToString().Replace("\\n", "\n");
            }
            return null;
        }

        /// <summary>
        /// LocalizedPromptTypeConverter overrides this to read a LocalizedPrompt instead.
        /// </summary>
        protected virtual IPrompt GetPromptFrom(ITypeDescriptorContext context)
        {
            return context.Instance as Prompt;
        }
    }
}
