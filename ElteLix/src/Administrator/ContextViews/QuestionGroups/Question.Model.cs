/*
 * The basic question's columns (Question table: PrinterId, Enabled, AllowMultipleResponses,
 * OrderedAnswers, OrderValue, Language) and the question calls of the create action and the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    /// <summary>The language of a translated question.</summary>
    class QuestionLanguage
    {
        public QuestionLanguage(string language)
        {
            Language = language;
        }

        public string Language { get; private set; }

        public override bool Equals(object obj)
        {
            QuestionLanguage other = obj as QuestionLanguage;
            return other != null && other.Language == Language;
        }

        public override int GetHashCode()
        {
            return Language == null ? 0 : Language.GetHashCode();
        }
    }

    partial class Question
    {
        /// <summary>The names of the system questions: the system question types.</summary>
        public static readonly string[] ValidSystemQuestions = Enum.GetValues(typeof(QuestionType)).Cast<QuestionType>()
            .Where(t => t != QuestionType.SystemQuestion && t != QuestionType.None && (t & QuestionType.SystemQuestion) == t)
            .Select(t => t.ToString()).ToArray();

        public Question(int? id, QuestionGroup questionGroup, string name, PrinterDevice printer, QuestionType questionType, bool enabled,
                        bool allowMultipleResponses, string orderedAnswers, object listItems, object minimumValue, object maximumValue,
                        int orderValue, string language = null)
            : this()
        {
            Id = id ?? 0;
            QuestionGroup = questionGroup;
            Name = name;
            Printer = printer;
            Type = questionType;
            Enabled = enabled;
            AllowMultipleResponses = allowMultipleResponses;
            OrderedAnswers = orderedAnswers;
            ListItems = listItems == null ? string.Empty : listItems.ToString();
            OrderValue = orderValue;
            Language = language == null ? null : new QuestionLanguage(language);
        }

        [Browsable(false)]
        public PrinterDevice Printer { get; set; }

        [Browsable(false)]
        public bool Enabled { get; set; }

        [Browsable(false)]
        public bool AllowMultipleResponses { get; set; }

        [Browsable(false)]
        public string OrderedAnswers { get; set; }

        [Browsable(false)]
        public int OrderValue { get; set; }

        [Browsable(false)]
        public QuestionLanguage Language { get; set; }

        /// <summary>The listed system questions (reloaded from the server when asked).</summary>
        public static List<IListBoxItem> TranslateSystemQuestions(Type createType, PSComDBClient dbClient, bool reload)
        {
            return BindingListCache.Cache.Populate(typeof(Question), reload, string.Empty).OfType<Question>()
                .Where(q => q.IsSystemQuestion()).Cast<IListBoxItem>().ToList();
        }

        /// <summary>Whether another listed question has this one's name, group and language.</summary>
        public bool IsDuplicateDataObject(PSComDBClient dbClient)
        {
            return DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(Question)).OfType<Question>()
                .Any(q => !ReferenceEquals(q, this) && q.Name == Name && Equals(q.QuestionGroup, QuestionGroup) && Equals(q.Language, Language));
        }

        /// <summary>The column's value; the default when the row lacks the column or holds no value.</summary>
        static T DataRowValue<T>(DataRow row, string column)
        {
            if (row == null || !row.Table.Columns.Contains(column) || row.IsNull(column))
                return default(T);
            object value = row[column];
            return value is T ? (T)value : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }

        protected void UpdateDirtyStatus()
        {
            IsDirty = true;
        }
    }
}
