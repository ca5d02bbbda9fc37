/*
 * Helpers the question views and objects call: the create dialog's title, the view's message box,
 * the cache of the server's objects shared by the question views, the ordered-question list of a
 * group, duplicate checks and the configured languages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    /// <summary>The dialog that creates a data object: its title is the object's display name.</summary>
    class ContextDialogBoxControl
    {
        public ContextDialogBoxControl(DataObject dataObject)
        {
            DataObject = dataObject;
        }

        public DataObject DataObject { get; private set; }

        public string SRTitle
        {
            get { return GetDisplayName(DataObject.GetType()); }
        }

        static string GetDisplayName(Type type)
        {
            DisplayNameAttribute name = (DisplayNameAttribute)Attribute.GetCustomAttribute(type, typeof(DisplayNameAttribute));
            return name != null ? name.DisplayName : type.Name;
        }
    }

    // The values are those of MessageBoxButtons, MessageBoxIcon and DialogResult.
    enum ContextViewStdMsgBoxButtons { OK = 0, YesNo = 4 }

    enum ContextViewStdMsgBoxIcons { Error = 16, Question = 32 }

    enum ContextViewStdMsgBoxResults { Yes = 6, No = 7 }

    static class WindowsForm
    {
        public static ContextViewStdMsgBoxResults SetContextViewMessageBox(string text, string caption, ContextViewStdMsgBoxButtons buttons, ContextViewStdMsgBoxIcons icon)
        {
            return (ContextViewStdMsgBoxResults)MessageBox.Show(text, caption, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
        }
    }

    /// <summary>The server's objects as the console has loaded them (the binding list cache).</summary>
    class ServerDataObjectCache
    {
        public IBindingList FetchAll(Type typeOfDataObject)
        {
            return BindingListCache.Cache.Populate(typeOfDataObject);
        }

        public int Count<T>(Func<T, bool> predicate)
        {
            return FetchAll(typeof(T)).OfType<T>().Count(predicate);
        }
    }

    /// <summary>The root of the question views: the cache and the groups it holds.</summary>
    class DataObjectViewRoot
    {
        public static readonly ServerDataObjectCache ServerDataObjectCache = new ServerDataObjectCache();

        public static readonly DataObjectViewRoot Instance = new DataObjectViewRoot();

        /// <summary>The group that stands for the charging model.</summary>
        public QuestionGroup ChargingModelQuestionGroup
        {
            get { return ServerDataObjectCache.FetchAll(typeof(QuestionGroup)).OfType<QuestionGroup>().FirstOrDefault(g => g.IsChargingModelGroup); }
        }

        /// <summary>Whether another listed object of the same type has the object's duplicate property value.</summary>
        public bool HasMatchingDuplicateProperty(DataObject dataObject)
        {
            return ServerDataObjectCache.FetchAll(dataObject.GetType()).OfType<DataObject>()
                .Any(o => !ReferenceEquals(o, dataObject) && o.DuplicatePropertyValue != null && o.DuplicatePropertyValue == dataObject.DuplicatePropertyValue);
        }
    }

    /// <summary>A list of list-box items kept as the comma-separated ids of its items.</summary>
    static class MixedListBoxEditor<T>
    {
        public static IEnumerable<T> Fetch(string ids, Func<int, T> item)
        {
            return (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => item(int.Parse(id))).Where(i => i != null);
        }
    }

    static class DuplicatePropertyKeyName
    {
        public static string GetString(DataObject dataObject)
        {
            return dataObject.GetType().Name + ".Duplicate";
        }
    }

    static class DuplicateErrorDialog
    {
        public static string DecodeProhibitionAddMessage(string propertyKey, string propertyName)
        {
            return SR.GetString(propertyKey, propertyName);
        }

        /// <summary>Deletes the other questions of the same name, group and language.</summary>
        public static void DeleteDuplicate(Question question, PSComDBClient dbClient)
        {
            foreach (Question duplicate in DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(Question)).OfType<Question>()
                .Where(q => !ReferenceEquals(q, question) && q.Name == question.Name && Equals(q.QuestionGroup, question.QuestionGroup)
                    && Equals(q.Language, question.Language)).ToList())
            {
                duplicate.Delete(dbClient);
            }
        }
    }

    /// <summary>The forms whose layout names a question.</summary>
    enum FormLayouts { QuestionOrder }

    /// <summary>The user-defined questions: their languages and the question that a form's field stands for.</summary>
    static class UserDefineableQuestionGroup
    {
        public static IEnumerable<string> FetchConfiguredLanguages()
        {
            return DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(Question)).OfType<Question>()
                .Select(q => q.Language).Where(l => l != null).Select(l => l.Language).Distinct().ToList();
        }

        /// <summary>The question that names the form's field (a question named as the layout).</summary>
        public static Question FetchQuestionForForm(FormLayouts layout)
        {
            return new Question { Name = layout.ToString() };
        }
    }

    static class QuestionEnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }
    }
}
