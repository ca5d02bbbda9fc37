/*
 * The texts and helpers the list editors share: resource strings (none ship, so a key is its own
 * text), the texts of an item in use, and the logging of a failed list.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;

    public static class Utility
    {
        public static string ResourceString(string name)
        {
            return name;
        }

        /// <summary>The text of an enum value: its description, else its name.</summary>
        public static string EnumResourceString(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description != null ? description.Description : value.ToString();
        }
    }

    public static class UIStringsDeclarations
    {
        public const string strInUse = "ContextViews.UITypeEditors.InUse";

        public static string GetUsedBy(string[] usedBy)
        {
            return " (" + string.Join(", ", usedBy) + ")";
        }
    }

    public static class ExceptionLogger
    {
        public static void LogException(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }
    }

    public static class StringComparisonExtensions
    {
        public static bool EquateTo(this string value, string other, StringComparison comparison)
        {
            return string.Equals(value, other, comparison);
        }

        /// <summary>The text with its words wrapped into lines of at most <paramref name="lineLength"/> characters (a longer word keeps its own line).</summary>
        public static string WithLineBreaks(this string value, int lineLength)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            int column = 0;
            foreach (string word in value.Split(' '))
            {
                if (column > 0 && column + 1 + word.Length > lineLength)
                {
                    result.Append(Environment.NewLine);
                    column = 0;
                }
                else if (column > 0)
                {
                    result.Append(' ');
                    column++;
                }
                result.Append(word);
                column += word.Length;
            }
            return result.ToString();
        }
    }
}

namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections;

    /// <summary>
    /// The texts of the editors in the user's language (none ship: a text is its own translation)
    /// and the items of a list type.
    /// </summary>
    public static class I18N
    {
        public static string GetText(string text)
        {
            return text;
        }

        public static IEnumerable GetInstance(Type listType)
        {
            return ObjectPopulation.Instance.GetList(listType);
        }
    }
}

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    public enum ApplicationModels
    {
        Administrator,
    }

    /// <summary>
    /// The features of the application the editors run in: this console is the administrator.
    /// </summary>
    public static class FeatureConfig
    {
        public static ApplicationModels C4ApplicationModel
        {
            get { return ApplicationModels.Administrator; }
        }
    }
}

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// The texts of the multiline editor's hint (none ship: a text is its own key).
    /// </summary>
    public static class CommonStrings
    {
        public const string _WATERMARK = "_WATERMARK";
        public const string NEWLINE = "NEWLINE";
        public const string SHIFT_ENTER = "SHIFT_ENTER";
    }

    public static class EditUtility
    {
        /// <summary>The text the converter of a property gives for the object's value.</summary>
        public static string GetDisplayValue(object dataObject, string propertyName, Type propertyType, TypeConverter converter)
        {
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(dataObject)[propertyName];
            object value = propertyDescriptor == null ? null : propertyDescriptor.GetValue(dataObject);
            return converter != null ? converter.ConvertToString(value) : Convert.ToString(value);
        }

        /// <summary>An empty text stands for no value.</summary>
        public static string ApplyToNull(string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }
    }
}
