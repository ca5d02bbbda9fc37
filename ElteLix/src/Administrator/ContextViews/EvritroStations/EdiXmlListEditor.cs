namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	#region Namespaces

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Linq;
	using ElteLix.Administrator.ContextViews.UITypeEditors;

	#endregion Namespaces
    internal class EdiXmlListEditor : SortListBoxEditor<SelectionOption>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EdiXmlListEditor"/> class.
        /// </summary>
        public EdiXmlListEditor() { }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Gets the selection list.
        /// </summary>
        /// <param name="listItems">The list items.</param>
        /// <returns>
        /// The selection list.
        /// </returns>
        protected virtual List<IListBoxItem> GetSelectionList(IListEdiXmlListItems listItems)
        {
            return listItems.SelectionList().OfType<IListBoxItem>().ToList();
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// The values.
        /// </returns>
        /// <exception cref="System.Exception">EdiXmlListEditor requires an IListEdiXmlListItems instance.</exception>
        public override List<IListBoxItem> Values(ITypeDescriptorContext context)
        {
            IListEdiXmlListItems listProvider = context.Instance as IListEdiXmlListItems;
            if (listProvider != null)
            {
                return this.GetSelectionList(listProvider);
            }

            throw new Exception(this.GetType().Name + " requires an IListEdiXmlListItems instance.");
        }

        #endregion Public Methods
    }
}
