using ElteLix;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Uniprint.Logging;
using ElteLix.Administrator.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Generic (CheckPriority)Editor class that serves as the mechanism with which the CheckListEditControl class
    /// can query for the underlying datastore - in this case the Priority(IListBoxItem) class.
    /// </summary>    
    /// <typeparam name="T">the Priority(IListBoxItem) class</typeparam>
    /// <seealso cref="CheckListEditor"/>
    class CheckPriorityEditor<T> : PriorityEditor where T : IListBoxItem
    {
        /// <summary>
        /// Required Empty Constructor
        /// </summary>
        public CheckPriorityEditor() : base()
        { }
      
        /// <summary>
        /// Virtual method that sorts the given collection by the IListBoxItem Name, so that
        /// subclasses may change the ordering.
        /// </summary>
        /// <param name="items">a collection of source items</param>
        /// <returns>an ordered collection of source items</returns>
        public virtual IEnumerable<IListBoxItem> OrderBy(IEnumerable<IListBoxItem> items)
        {
            return items.OrderBy(source => source.Name);
        }

        /// <summary>
        /// Virtual method that serves as the mechanism by which the underlying storage mechanism is queried for
        /// all entities in type T
        /// </summary>
        /// <param name="context"></param>
        /// <param name="selectedItems"></param>
        /// <returns></returns>
        /// <seealso cref="PriorityEditor.SetupEntryControl(System.Windows.Forms.Control, System.ComponentModel.ITypeDescriptorContext, System.IServiceProvider, object)"/>
        public virtual IList<IListBoxItem> Values(ITypeDescriptorContext context, IList<IListBoxItem> selectedItems)
        {
            IList<IListBoxItem> result;
            try
            {
                IEnumerable<IListBoxItem> items = ObjectPopulation.Instance.GetList(typeof(T)).Cast<IListBoxItem>();

                if ((items != null) && (items.Count() >= 1))
                {
                    object[] instances = null;
                    if ((context != null) && (context.Instance != null))
                    {
                        if (context.Instance.GetType().IsArray)
                            instances = (object[])context.Instance;
                        else
                            instances = new object[] { context.Instance };
                    }

                    if (instances != null)
                    {
                        foreach (object a in instances)
                        {
                            Func<Object, Boolean> filter = null;
                            if (a is IListBoxItemPredication)
                            {
                                string function = string.Empty;
                                filter = (a as IListBoxItemPredication).ListBoxItemPredication(context, typeof(T), ref function);
                            }
                            // only filter if the given instance has a filter already manifested.
                            filter = filter ?? (source => source != null);
                            items = items.Cast<Object>().Where(filter).Cast<IListBoxItem>();
                        }
                    }

                    items = OrderBy(items);
                    //If we are rebinding then ensure the ordering is maintained...
                    if (selectedItems != null)
                    {

                        List<IListBoxItem> subSet = new List<IListBoxItem>();
                        foreach (IListBoxItem i in selectedItems)
                        {
                            if (items.Contains<IListBoxItem>(i))
                            {
                                subSet.Add(i);
                            }
                        }

                        // Any items not selected are appended in sorted order.
                        foreach (IListBoxItem i in items)
                        {
                            if (!subSet.Contains(i))
                                subSet.Add(i);
                        }

                        result = subSet;
                    }
                    else
                    {
                        result = items.ToList();
                    }
                }
                else
                {
                    result = null;
                }
            }
            catch (Exception exception)
            {
                PSLog.ExceptionHandler(exception);
                result = null;
            }
            return result;
        }
    }
}
