/*
 * The members the question group calls that DataObject does not hold: property attributes, dirty
 * state, its child questions and their order, the order values of its questions and the named
 * groups the question view keeps apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    public partial class QuestionGroup
    {
        /// <summary>The name of the general question set, which new questions join by default.</summary>
        public const string DefaultQuestionGroupName = "GENERAL";

        /// <summary>The group of the questions asked of an unauthenticated account.</summary>
        public static QuestionGroup ForUnauthenticatedAccount
        {
            get { return Named("UNAUTHENTICATED ACCOUNT"); }
        }

        /// <summary>The group of the payment questions asked of unauthenticated users.</summary>
        public static QuestionGroup PaymentsForUnauthenticatedUsers
        {
            get { return Named("UNAUTHENTICATED PAYMENTS"); }
        }

        static QuestionGroup Named(string name)
        {
            return DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(QuestionGroup)).OfType<QuestionGroup>().FirstOrDefault(g => g.Name == name);
        }

        /// <summary>Shows or hides the property and makes it read-only; a disabled property is read-only.</summary>
        protected void SetAttributes(MemberInfo property, bool browsable, bool readOnly, bool enabled)
        {
            if (property != null)
                SetAttributes(property.Name, browsable, readOnly || !enabled);
        }

        void SetAttributes(PropertyDescriptor property, bool browsable, bool readOnly)
        {
            SetAttributes(property.Name, browsable, readOnly);
        }

        void SetAttributes(string propertyName, bool browsable, bool readOnly)
        {
            DataObjectPropertyBehaviour behaviour = GetBehaviour(propertyName);
            behaviour.Availability = browsable;
            behaviour.ReadOnly = readOnly;
        }

        /// <summary>Whether the class's own property can be set (read from the class, not through the descriptor).</summary>
        bool IsNonRecursivePropertyEditable(string propertyName)
        {
            PropertyInfo property = GetType().GetProperty(propertyName);
            return property != null && property.CanWrite;
        }

        protected void UpdateDirtyStatus()
        {
            IsDirty = true;
        }

        void NamePropertyChanging(string value)
        {
            ChangingProperty("Name", value);
        }

        DataObjectViewRoot GetDataObjectViewRoot()
        {
            return DataObjectViewRoot.Instance;
        }

        DataObjectViewRoot GetDataObjectView()
        {
            return DataObjectViewRoot.Instance;
        }

        /// <summary>
        /// The questions the console has loaded: none while they are not loaded yet, since a question
        /// loads its group and the group would load the questions again.
        /// </summary>
        static IEnumerable<Question> LoadedQuestions()
        {
            return BindingListCache.Cache.CachedDataObjectType(typeof(Question))
                ? DataObjectViewRoot.ServerDataObjectCache.FetchAll(typeof(Question)).OfType<Question>()
                : Enumerable.Empty<Question>();
        }

        /// <summary>The loaded questions of this group.</summary>
        IEnumerable<T> FetchInternalCollection<T>() where T : Question
        {
            return LoadedQuestions().OfType<T>().Where(q => ReferenceEquals(q.QuestionGroup, this) || (q.QuestionGroup != null && q.QuestionGroup.Id == Id));
        }

        IListBoxItem GetListBoxItemsForEditor(int id)
        {
            return LoadedQuestions().FirstOrDefault(q => q.Id == id);
        }

        /// <summary>Gives the ordered questions their order values: their places in the list.</summary>
        void RefreshOrderedQuestions()
        {
            int order = 1;
            foreach (Question question in _orderedQuestions.OfType<Question>())
                question.OrderValue = order++;
        }

        /// <summary>The lowest and highest order values of the group's questions (0, 0 when it has none).</summary>
        public Tuple<int, int> FetchMinMaxOrderValues(PSComDBClient dbClient)
        {
            List<int> orders = FetchInternalCollection<Question>().Select(q => q.OrderValue).ToList();
            return orders.Count == 0 ? Tuple.Create(0, 0) : Tuple.Create(orders.Min(), orders.Max());
        }
    }
}
