/*
 * Supports property-grid value icons: an icon plus tooltip text shown beside a property.
 * PropertyGridUIInformationService builds PropertyValueUIItems from the information messages a
 * DataObject holds. Its InformationService matches the PropertyValueUIHandler signature, so it can
 * be subscribed to PropertyValueUIService. PropertyValueUIService collects items by calling its
 * subscribed handlers with a shared list. PropertyGridServiceProvider is an ISite that hands out
 * services registered by type, such as a PropertyValueUIService instance.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
    using System.Collections.Generic;
using System.Drawing;

namespace ElteLix.Administrator.ContextViews.UIServiceProviders
{
    /// <summary>
    /// A ServiceProvider that supplies Context.PropertyDescriptor object, a Property Value UIHandler for the PropertyGrid.
    /// </summary>
    public sealed class PropertyGridUIInformationService
    {
        #region Image Declarations
        /// <summary>
        /// One shared invoke handler serves every item. Its function does nothing, so clicking an
        /// icon has no effect.
        /// </summary>
        private static readonly PropertyValueUIItemInvokeHandler propertyValueUIItemInvokeHandler = new PropertyValueUIItemInvokeHandler(PropertyValueUIItemInvokeHandlerFunction);
        private static readonly Image propertyValueUIErrorImage;
        private static readonly Image propertyValueUIWarningImage;
        private static readonly Image propertyValueUIInformationImage;
        private static readonly Image propertyValueUIQuestionImage;
        #endregion

        /// <summary>
        /// The system icons are converted to bitmaps once, and every item created afterwards reuses
        /// them.
        /// </summary>
        static PropertyGridUIInformationService()
        {
            propertyValueUIErrorImage = System.Drawing.SystemIcons.Error.ToBitmap();
            propertyValueUIWarningImage = System.Drawing.SystemIcons.Warning.ToBitmap();
            propertyValueUIInformationImage = System.Drawing.SystemIcons.Information.ToBitmap();
            propertyValueUIQuestionImage = System.Drawing.SystemIcons.Question.ToBitmap();
        }

        /// <summary>
        /// Adds the images of the information messages the data object holds for the property.
        /// </summary>
        public static void InformationService(ITypeDescriptorContext context, PropertyDescriptor propertyDescriptor, System.Collections.ArrayList valueUIItemList)
        {
            // If the grid's instance is not a DataObject, nothing is added.
            DataObject dataObject = context == null ? null : context.Instance as DataObject;
            if (dataObject == null || propertyDescriptor == null)
                return;

            // The fixed order (error, warning, information, question) sets the icon order. Each
            // reason with a non-null message adds one item, so a property gets at most four.
            foreach (InformationReason reason in new[] { InformationReason.EditRequired, InformationReason.DataCorrection, InformationReason.InformationalOnly, InformationReason.QuestionRequired })
            {
                if (dataObject.GetInformationMessage(propertyDescriptor.Name, reason) != null)
                {
                    PropertyValueUIItem item = CreatePropertyValueUIItem(propertyDescriptor.Name, reason, dataObject);
                    if (item != null)
                        valueUIItemList.Add(item);
                }
            }
        }

        #region PropertyValueUIItem methods
        public static PropertyValueUIItem CreatePropertyValueUIItem(InformationReason reason, string message)
        {
            // The message is passed in as the property name with no data object. The tooltip is
            // therefore PropertyControl.Text of the message, followed by the message itself.
            return CreatePropertyValueUIItem(message, reason, null);
        }

        public static PropertyValueUIItem CreatePropertyValueUIItem(Image image, string message)
        {
            // A line break is appended after the message to match the tooltips built from reasons.
            return new PropertyValueUIItem(image, propertyValueUIItemInvokeHandler, message + Common.CRLF);
        }

        static void PropertyValueUIItemInvokeHandlerFunction(ITypeDescriptorContext param0, PropertyDescriptor param1, PropertyValueUIItem param2)
        { }

        private static PropertyValueUIItem CreatePropertyValueUIItem(string propertyName, InformationReason reason, DataObject dataObject)
        {
            Image image;
            // A reason outside the four handled ones gets no image, and the method then returns
            // null, which callers skip.
            switch (reason)
            {
                case InformationReason.QuestionRequired: image = propertyValueUIQuestionImage; break;
                case InformationReason.InformationalOnly: image = propertyValueUIInformationImage; break;
                case InformationReason.EditRequired: image = propertyValueUIErrorImage; break;
                case InformationReason.DataCorrection: image = propertyValueUIWarningImage; break;
                default: image = null; break;
            }
            if (image != null)
            {
                // The tooltip has two lines: PropertyControl.Text for the property, then the data
                // object's UI handler text for that reason. With no data object, the property name
                // is used instead of the handler text.
                return new PropertyValueUIItem(image, propertyValueUIItemInvokeHandler,
                    PropertyControl.Text(propertyName, dataObject) + Common.CRLF
                    + (dataObject == null ? propertyName : dataObject.GetUIHandler().PropertyInformation(reason, propertyName))
                    + Common.CRLF);
            }
            return null;
        }

        #endregion
    }

    /// <summary>
	/// A class that implements the IPropertyValueUIService to provide the ability to add
	/// ValueUIItems that contains warning/information details about a property.
	/// </summary>
    public sealed class PropertyValueUIService : IPropertyValueUIService
    {
        #region Events
        /// <summary>
        /// These delegates hold the subscribers added through the two events and the Add/Remove
        /// methods.
        /// </summary>
        private EventHandler hndlr_NotifyPropertyValueUIItemsChanged;
        private PropertyValueUIHandler hndlr_PropertyValueUIHandler;
        #endregion

        #region IPropertyValueUIService implementation
        /// <summary>this event is fired whenever the UI Values change.</summary>
        public event EventHandler PropertyUIValueItemsChanged
        {
            add { hndlr_NotifyPropertyValueUIItemsChanged += value; }
            remove { hndlr_NotifyPropertyValueUIItemsChanged -= value; }
        }

        /// <summary>this event is raised to query the UI Values of a property.</summary>
        public event PropertyValueUIHandler QueryPropertyUIValueItems
        {
            add { hndlr_PropertyValueUIHandler += value; }
            remove { hndlr_PropertyValueUIHandler -= value; }
        }

        /// <summary>
        /// given a context and Property, returns the value ui icon and description pairings.
        /// </summary>
        /// <param name="context">the type descriptor context</param>
        /// <param name="propDesc">the property descriptor</param>
        /// <returns>the value ui items</returns>
        public PropertyValueUIItem[] GetPropertyUIValueItems(ITypeDescriptorContext context, PropertyDescriptor propDesc)
        {
            // With no subscribers, an empty array is returned rather than null.
            if (hndlr_PropertyValueUIHandler == null)
                return new PropertyValueUIItem[] { };
            System.Collections.ArrayList valueUIItemList = new System.Collections.ArrayList();
            // Every subscribed handler appends to the same list in subscription order, so one call
            // gathers items from all of them.
            hndlr_PropertyValueUIHandler(context, propDesc, valueUIItemList);
            // Each element added must be a PropertyValueUIItem; anything else makes ToArray throw
            // InvalidCastException.
            return (PropertyValueUIItem[])valueUIItemList.ToArray(typeof(PropertyValueUIItem));
        }

        /// <summary>
        /// notify the designer hosting your designer that your UIValueItems have changed.
        /// </summary>
        public void NotifyPropertyValueUIItemsChanged()
        {
            // Tells subscribers that the items have changed so they can query them again. With
            // none subscribed, nothing happens.
            if (hndlr_NotifyPropertyValueUIItemsChanged != null)
                hndlr_NotifyPropertyValueUIItemsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// remove a handler that retrieves these Value/Icon combos
        /// </summary>
        /// <param name="newHandler">PropertyValueUIHandler</param>
        public void RemovePropertyValueUIHandler(PropertyValueUIHandler newHandler)
        {
            // Goes through the event accessor, so removing a handler that was never added has no
            // effect.
            QueryPropertyUIValueItems -= newHandler;
        }

        /// <summary>
        /// add a handler to retrieve these Value/Icon combos
        /// </summary>
        /// <param name="newHandler">PropertyValueUIHandler</param>
        public void AddPropertyValueUIHandler(PropertyValueUIHandler newHandler)
        {
            QueryPropertyUIValueItems += newHandler;
        }
        #endregion
    }

    /// <summary>
    /// A ServiceProvider that is used with the PropertyGrid
    /// 
    ///</summary>
    public sealed class PropertyGridServiceProvider : ISite, IServiceProvider
    {
        #region Private Data Members
        Dictionary<Type, object> services;

        /// <summary>
        /// Each site starts with its own empty container, so Container never returns null.
        /// </summary>
        IContainer container = new Container();

        IComponent component;
        bool designMode;
        string name;
        #endregion

        #region ISite Members
        public IComponent Component
        {
            get { return component; }
            set { component = value; }
        }

        IContainer ISite.Container
        {
            get { return container; }
        }

        /// <summary>
        /// The container of the site; none given keeps the site's own.
        /// </summary>
        public IContainer Container
        {
            get { return container; }
            // Assigning null keeps the current container.
            set { container = value ?? container; }
        }

        public bool DesignMode
        {
            get { return designMode; }
            set { designMode = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The key is the type argument, not the service's runtime type. For example,
        /// AddService&lt;IUIService&gt;(x) makes a request for IUIService return x. Calling it
        /// again with the same type argument replaces the earlier service.
        /// </summary>
        public void AddService<T>(T service) where T : class
        {
            if (services == null)
            {
                services = new Dictionary<Type, object>();
            }

            services[typeof(T)] = service;
        }

        /// <summary>
        /// Removal goes only by the type argument; the service passed in is not compared.
        /// </summary>
        public void RemoveService<T>(T service) where T : class
        {
            if (services != null)
            {
                services.Remove(typeof(T));
            }
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// The lookup needs an exact type match. A null type, no registrations, or an unregistered
        /// type all return null. Being an explicit implementation, it is reached only through an
        /// IServiceProvider reference.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            object service;
            return services != null && serviceType != null && services.TryGetValue(serviceType, out service) ? service : null;
        }

        #endregion
    }
}
