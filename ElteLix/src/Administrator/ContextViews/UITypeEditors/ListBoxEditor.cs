using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Library.Asset_Management_Assistance.Queries.Data_Context.VMs;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// A type editor for rendering a list of items and their values
    /// </summary>
    public class ListBoxEditor<T> : ListEditor, IListEditorNavigation
        where T : IListBoxItem
    {
        #region Fields

        /// <summary>A further filter on the items, set by the objects being edited; it lets every item through until set.</summary>
        public class SatisfiedBy
        {
            private readonly Func<object, bool> predicate;

            public SatisfiedBy(Func<object, bool> predicate)
            {
                this.predicate = predicate;
            }

            public string Description { get; set; }

            public string GetDescription()
            {
                return this.Description;
            }

            public bool IsSatisfiedBy(object item)
            {
                return this.predicate(item);
            }
        }

        public SatisfiedBy NewFilter { get; set; } = new SatisfiedBy(item => true);

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ListBoxEditor()
            : base(typeof(ListBoxEditorControl))
        {
        }

        /// <summary>
        /// Constructor for an editor that shows its items in another entry control (protected: the property grid
        /// hands a public one taking a Type the property's type)
        /// </summary>
        protected ListBoxEditor(Type controlType)
            : base(controlType)
        {
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Get a list of strings that represent all button options at design time
        /// </summary>
        /// <returns>A list of string values</returns>
        public override List<IListBoxItem> Values(ITypeDescriptorContext context)
        {
            try
            {
                var l = CustomValues().Cast<IListBoxItem>();

                if (l == null || l.Count() < (int)EditorValueStates.NoValues)
                    return Enumerable.Empty<IListBoxItem>().ToList();

                object[] objs = null;
                if (context != null && context.Instance != null)
                {
                    if (context.Instance is object[])
                        objs = (context.Instance as object[]);
                    else
                        objs = new[] { context.Instance };
                }

                var found = false;
                foreach (var o in objs ?? new object[0])
                {
                    Func<object, bool> f = null;//Default
                    var s = string.Empty;
                    if (o is IListBoxItemPredication)
                        f = ListBoxFilterSourceHelper.FilterSourcePredicate(o as IListBoxItemPredication, context, typeof(T), out s);
                    if (!found)
                    {
                        HelpDescription = s;
                        found = true;
                    }
                    if (f == null)
                        f = source => source != null;
                    l = l.Cast<object>().Where(f).Where(NewFilter.IsSatisfiedBy).Cast<IListBoxItem>();

                    var selectedValues = FilterSelectedValues(context);
                    l = OnFilteringLValue(l, selectedValues);
                }

                return OnFilteredLValue(
                        Convert(
                            OnConverting(
                                l.Distinct()))
                            );
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e);
                return Enumerable.Empty<IListBoxItem>().ToList();
            }
        }

        /// <summary>
        /// Setup the UI Control
        /// </summary>
        /// <param name="control">The UI Control in use.</param>
        /// <param name="context">A formatter context.  See <see cref="ITypeDescriptorContext"/>.</param>
        /// <param name="provider">A service provider. See <see cref="IServiceProvider"/>.</param>
        /// <param name="value">The value to render in the UI Control.</param>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            SetCurrentValue(context, control as ListBoxEditorControl);
            var helpDescription = EditorHelpDescription;
            var item = value as IListBoxItem;

            var listBoxEditorControl = control as ListBoxEditorControl;
            if (item != null)
            {
                var i = FindIndex(Values(context), item);
                if (listBoxEditorControl.Index != i)
                    listBoxEditorControl.Index = i;

                var localValues = FilterSelectedValues(context);

                if (item is DataObject
                    && localValues.Length != localValues.Count(p => p.EquateTo((item as DataObject).DisplayValue, StringComparison.Ordinal)))
                {
                    listBoxEditorControl.EditorEnabled = false;
                    helpDescription = string.Concat(UIStringsDeclarations.strInUse, UIStringsDeclarations.GetUsedBy(localValues));
                }
            }

            listBoxEditorControl.HelpDescription = helpDescription;
            listBoxEditorControl.Read(OnEntryControlSetup(listBoxEditorControl));

            listBoxEditorControl.DropDowning += (sender, e) =>
                                                    {
                                                        //Mark in cache (as now being set up) 
                                                        IsResetUp = (true || string.IsNullOrEmpty(EditorHelpDescription));

                                                        //Mark in context (as editor presenting as requiring setup)
                                                        listBoxEditorControl.RequiresEditorSetup = true;
                                                    };
        }

        /// <summary>
        /// Reset the editor control
        /// </summary>
        public override void ResetEntryControl(Control control)
                    {
                            ListBoxEditorControl listBoxEditorControl = control as ListBoxEditorControl;
            SetCurrentValue(EditorReset(listBoxEditorControl));
        }

        /// <summary>
        /// Get the value controlled by the UI Control
        /// </summary>
        /// <param name="control">The UI Control in use.</param>
        /// <param name="originalValue">The original value.</param>
        /// <returns>The value as controlled by the UI Control.</returns>
        public override object Value(Control control, object originalValue)
        {
            if (IsResetUp)
            {
                var editor = control as ListBoxEditorControl;
                if (editor.Value != originalValue)
                    return editor.Value;
            }
            return originalValue;
        }

        #endregion

        #region Methods
        /// <summary>
        /// The ordered items as the list the control shows
        /// </summary>
        protected List<IListBoxItem> Convert(IEnumerable<IListBoxItem> items)
        {
            return Sort(items.ToList());
        }

        /// <summary>
        /// Find the index of a value in a list of items
        /// </summary>
        /// <param name="items">The items to search</param>
        /// <param name="value">The value to find</param>
        /// <returns>The index of the value, or -1 if it is not in the list</returns>
        public virtual int FindIndex(List<IListBoxItem> items, object value)
        {
            return items.FindIndex(i => i == (value as IListBoxItem));
        }

        /// <summary>
        /// Get the first value of this editor (for the given context)
        /// </summary>
        /// <param name="typeDescriptorContext">A formatter context.  See <see cref="ITypeDescriptorContext"/>.</param>
        /// <returns>The first value in the list</returns>
        public virtual object First(ITypeDescriptorContext typeDescriptorContext)
        {
            var list = Values(typeDescriptorContext);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// Get the previous value of this editor (for the given context and value)
        /// </summary>
        /// <param name="typeDescriptorContext">A formatter context.  See <see cref="ITypeDescriptorContext"/>.</param>
        /// <param name="value">The current value of the editor</param>
        /// <returns>The previous value in the list</returns>
        public virtual object Previous(ITypeDescriptorContext typeDescriptorContext, object value)
        {
            var list = Values(typeDescriptorContext);
            var indx = FindIndex(list, value);
            if ((indx - 1) >= 0)
                return list[indx - 1];
            return value;
        }
        public virtual object Next(ITypeDescriptorContext typeDescriptorContext, object value)
        {
            var list = Values(typeDescriptorContext);
            var indx = FindIndex(list, value);
            if ((indx + 1) < list.Count)
                return list[indx + 1];
            return value;
        }

        /// <summary>
        /// Get the last value of this editor (for the given context)
        /// </summary>
        /// <param name="typeDescriptorContext">A formatter context.  See <see cref="ITypeDescriptorContext"/>.</param>
        /// <returns>The last value in the list</returns>
        public virtual object Last(ITypeDescriptorContext typeDescriptorContext)
        {
            var list = Values(typeDescriptorContext);
            return list.LastOrDefault();
        }

        /// <summary>
        /// Get the next value that begins with the text provided from the current value
        /// </summary>
        /// <param name="typeDescriptorContext">A formatter context.  See <see cref="ITypeDescriptorContext"/>.</param>
        /// <param name="value">The current value of the editor</param>
        /// <param name="text">The text to find</param>
        /// <returns>The next value in the list</returns>
        public virtual object NextValueStartingWith(ITypeDescriptorContext typeDescriptorContext, object value, string text)
        {
            var list = Values(typeDescriptorContext);
            var indx = FindIndex(list, value);

            var oValue = value;
            try
            {
                Predicate<IListBoxItem> comparison;
                var i = -1;
                if (indx < list.Count() - 1)
                {
                    comparison = (item => item.ListBoxDisplayName.StartsWith(text, StringComparison.CurrentCulture));
                    i = list.FindIndex(indx + 1, comparison);
                }
                if (i == -1 && indx > 0)
                {
                    comparison = (item => item.ListBoxDisplayName.StartsWith(text, StringComparison.CurrentCulture));
                    i = list.FindIndex(0, indx, comparison);
                }
                if (i != -1)
                    oValue = list[i];
            }
            catch (Exception)
            {
               
            }
            return oValue;
        }

        public virtual bool Nullable
        {
            get { return false; }
        }
        #endregion
    }
}
