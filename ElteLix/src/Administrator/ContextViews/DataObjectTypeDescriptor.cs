using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.Security;
using ElteLix.Shared.Library;

namespace ElteLix.Administrator.ContextViews {
    public abstract class DataObjectTypeDescriptor : PropertyNotifications, ICustomTypeDescriptor {
        Hashtable m_PropertyBehaviours = new Hashtable();
        bool hasUpdatePermission;
        protected List<DataObjectCustomProperty> customProperties;

        protected const string UpdatePermission = "Update";

        protected DataObjectTypeDescriptor() {
        }

        [Browsable(false)]
        public Hashtable PropertyBehaviours {
            get { return m_PropertyBehaviours; }
        }

        [Browsable(false)]
        public bool HasUpdatePermission {
            get { return hasUpdatePermission; }
            private set { hasUpdatePermission = value; }
        }

        #region ICustomTypeDescriptor Members

        public string GetClassName() {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes() {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName() {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter() {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent() {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty() {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType) {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents() {
            return TypeDescriptor.GetEvents(this, true);
        }

        public List<Attribute> ReplaceAtrribute(List<Attribute> attributeList, Type typeOfAttribute, Attribute replacement) {
            var oldAttribute = attributeList.FirstOrDefault(x => x.GetType() == typeOfAttribute);

            if (oldAttribute != null) {
                attributeList.Remove(oldAttribute);
                attributeList.Add(replacement);
            }

            return attributeList;
        }

        public virtual PropertyDescriptorCollection GetAllProperties(Attribute[] attributes) {
	        // first get the normal properties and see what the user has access to
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null); 
            PropertyDescriptorCollection userAccessablePdc = new PropertyDescriptorCollection(null); 

            HasUpdatePermission = SetUpdatePermission(this as DataObject);

            if (!PropertyBehaviours.Contains("*"))
                PropertyBehaviours.Add("*", new DataObjectPropertyBehaviour());
            var objectEditor = PropertyBehaviours["*"] as DataObjectPropertyBehaviour;

            if (!IsInDesignMode() && HasUpdatePermission == false) {
                objectEditor.IsReadOnly = true;
                objectEditor.IsHidden = false;
                userAccessablePdc.Add(new DataObjectPropertyDescriptor(this, "", objectEditor));

                return userAccessablePdc;
            }

            // Get the collection of properties
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(this, attributes, true)) {
                // Iterate through the list, check the property behaviour and
                // - ignore the property if IsHidden == true
                // - add the property to the result otherwise
                var propBehaviour = (DataObjectPropertyBehaviour)TypeDescriptor.GetEditor(this.GetType(), typeof(DataObjectPropertyBehaviour)) ?? GetPropertyBehaviour(p.Name);

                var newProps = ReplaceAtrribute(p.Attributes.OfType<Attribute>().ToList(), typeof(ReadOnlyAttribute), new ReadOnlyAttribute(propBehaviour.IsReadOnly));

                if (propBehaviour == null || propBehaviour.IsHidden == false) {
                    // Add the property, making it readonly if necessary
                    pdc.Add(
                            new DataObjectPropertyDescriptor(this,p.Name,propBehaviour,newProps.ToArray())
                    );
                }
            }

            // now get the custom properties and see what the user has access to
            if (this.HasCustomProperties()) {
                foreach (DataObjectCustomProperty customProperty in GetCustomProperties()) {
                    customProperty.PropertyChanged -= customProperty_PropertyChanged;
                    customProperty.PropertyChanging -= customProperty_PropertyChanging;
                    customProperty.PropertyChanged += customProperty_PropertyChanged;
                    customProperty.PropertyChanging += customProperty_PropertyChanging;


                    var propBehaviour = (DataObjectPropertyBehaviour)TypeDescriptor.GetEditor(this.GetType(), typeof(DataObjectPropertyBehaviour)) ?? GetPropertyBehaviour(customProperty.Name);

                    var attribs = ReplaceAtrribute(customProperty.GetAttributes().OfType<Attribute>().ToList(), typeof(ReadOnlyAttribute), 
                            new ReadOnlyAttribute(
                                propBehaviour == null || propBehaviour.IsReadOnly || customProperty.Type.NotIn(new [] {PropertyDataType.Text, PropertyDataType.Integer, PropertyDataType.List,PropertyDataType.Memo} ) ));

                    userAccessablePdc.Add(new DataObjectCustomPropertyDescriptor(
                            customProperty,
                            propBehaviour != null && propBehaviour.IsDefaultProperty(),
                            propBehaviour != null && propBehaviour.IsDisplayCondition(),
                            attribs.ToArray()));

                    if (propBehaviour != null) {
                        propBehaviour.IsReadOnly = propBehaviour.IsReadOnly || (!HasUpdatePermission && !IsInDesignMode()) || customProperty.Calculated;
                    }
                   
                }
            }

            var result = new List<PropertyDescriptor>(pdc.Cast<PropertyDescriptor>().Where(p=> !p.IsBrowsable).Select(p=> new DataObjectPropertyDescriptor (this,p.Name,new DataObjectPropertyBehaviour() {IsHidden = true})));


            result.AddRange(
                pdc.Cast<PropertyDescriptor>().Where(p => p.IsBrowsable).Select(
                    p => new DataObjectPropertyDescriptor(this, p.Name, new DataObjectPropertyBehaviour(), p.Attributes.OfType<Attribute>().ToArray())).
                        ToList());

            result.AddRange(userAccessablePdc.Cast<PropertyDescriptor>());
            
            return new PropertyDescriptorCollection(result.ToArray());
        }

        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            var pdCollection = GetAllProperties(attributes);

            var visibleDescriptors =
                pdCollection.Cast<PropertyDescriptor>().Where(
                    p => (p.GetType() != typeof(DataObjectCustomPropertyDescriptor) || !((DataObjectCustomPropertyDescriptor)p).IsHidden)
                        && (attributes == null || !(p is DataObjectPropertyDescriptor && ((DataObjectPropertyDescriptor)p).PropertyBehaviour.IsHidden)));

            return new PropertyDescriptorCollection(visibleDescriptors.ToArray());
        }

		public PropertyDescriptorCollection GetAllProperties() {
			return GetAllProperties(null);
		}

		public virtual PropertyDescriptorCollection GetProperties() {
			return GetProperties(null);
		}

		public object GetPropertyOwner(PropertyDescriptor propertyDescriptor) {
			return this;
		}

        bool SetUpdatePermission(DataObject dataObject) {
            bool hasPermission;
            if (typeof(ResourceObject) == UnderlyingClass) {
                hasPermission = LoggedInAdminInfo.AdminGroup == AdminGroup.UserType_FullAdmin;
            } else {
                hasPermission = SecurityManager.hasPermission(UpdatePermission, ((ResourceObject)UnderlyingClass).GetValue<int>(), dataObject);
            }

            return hasPermission;

        }

        #endregion

        /// <summary>
        /// What the update permission is checked on: the object's resource, or, for an object whose
        /// class defines no resource, the ResourceObject type (only a full administrator may update it).
        /// </summary>
        protected virtual object UnderlyingClass {
            get {
                return Attribute.IsDefined(GetType(), typeof(ResourceDefinitionAttribute), true) ? (object)GetResourceObject() : typeof(ResourceObject);
            }
        }

        public ResourceObject GetResourceObject() {
            return new ResourceObject(GetType());
        }

		/// <summary>
		/// Returns the property behaviour object for a property. <see cref="DataObjectPropertyBehaviour"/> is the base class of the behaviour object.
		/// When no behaviour is registered for the property, a <see cref="NullPropertyBehaviour"/> is registered and returned.
		/// </summary>
		/// <param name="propertyName">The name of the property for which to get the behaviour editor object</param>
		/// <returns>A property behaviour object</returns>
		public virtual DataObjectPropertyBehaviour GetPropertyBehaviour(string propertyName) {
			DataObjectPropertyBehaviour propertyBehaviour = PropertyBehaviours[propertyName] as DataObjectPropertyBehaviour;
			if(propertyBehaviour == null) {
				NullPropertyBehaviour null_propertyBehaviour = new NullPropertyBehaviour();
				PropertyBehaviours.Add(propertyName, null_propertyBehaviour);
				propertyBehaviour = null_propertyBehaviour;
			}
			// The object that hands the behaviour out is the one whose value EditedValue reads (a clone shares the table).
			propertyBehaviour.Owner = this;
			if(string.IsNullOrEmpty(propertyBehaviour.PropertyName))
				propertyBehaviour.PropertyName = propertyName;

			return propertyBehaviour;
		}

		[Browsable(false)]
		public virtual string SRRootName {
			get { return "Admin"; }
		}

        public static bool IsInDesignMode() {
            return TypeDescriptor.GetAttributes(typeof(DataObjectTypeDescriptor))
                    .OfType<Attribute>().Any(
			            a => a is DesignTimeVisibleAttribute &&
                            ((DesignTimeVisibleAttribute)a).Visible != true );
        }

        /// <summary>
        ///     Container for custom properties
        /// </summary>
        protected List<DataObjectCustomProperty> CustomProperties {
            get {
                if (customProperties == null) {
                    customProperties = new List<DataObjectCustomProperty>();
                }
                return customProperties;
            }
            set { customProperties = value; }
        }

        #region property methods & handers

        public ReadOnlyCollection<DataObjectCustomProperty> GetCustomProperties() {
            if (customProperties == null || customProperties.Any()==false) {
                return new ReadOnlyCollection<DataObjectCustomProperty>(new List<DataObjectCustomProperty>());
            }
            return new ReadOnlyCollection<DataObjectCustomProperty>(customProperties);
        }

        public bool HasCustomProperties() {
            return CustomProperties != null && CustomProperties.Any();
        }

        public void AddCustomProperty(DataObjectCustomProperty customProperty) {
            if (customProperty == null || customProperty.Name.IsEmpty()) {
                return;
            }
            DataObjectCustomProperty existing = CustomProperties.SingleOrDefault(x => x.Name == customProperty.Name);
            if (existing == null) {
                // add a new one
                CustomProperties.Add(customProperty);
            } else {
                CustomProperties[CustomProperties.IndexOf(existing)] = customProperty;
            }
        }

        public void RemoveAllCustomProperties() {
            if (customProperties != null) {
                while (customProperties.Count > 0) {
                    customProperties[0].PropertyChanged -= customProperty_PropertyChanged;
                    customProperties[0].PropertyChanging -= customProperty_PropertyChanging;
                    customProperties.Remove(customProperties[0]);
                    // while loop as the collection may restructure every time you remove.  
                }
            }
        }

        public void RemoveCustomProperty(DataObjectCustomProperty customProperty) {
            if (customProperty == null || customProperty.Name.IsEmpty()) {
                return;
            }
            DataObjectCustomProperty existing = CustomProperties.SingleOrDefault(x => x.Name == customProperty.Name);
            if (existing != null) {
                existing.PropertyChanged -= customProperty_PropertyChanged;
                existing.PropertyChanging -= customProperty_PropertyChanging;

                CustomProperties.Remove(existing);
            }
        }

        public void RemoveCustomProperty(string propertyName) {
            if (string.IsNullOrEmpty(propertyName)) {
                return;
            }
            if (!HasCustomProperties()) {
                return;
            }
            DataObjectCustomProperty existing = FindCustomProperty(propertyName);
            if (existing != null) {
                existing.PropertyChanged -= customProperty_PropertyChanged;
                existing.PropertyChanging -= customProperty_PropertyChanging;

                CustomProperties.Remove(existing);
            }
        }
        public abstract void customProperty_PropertyChanged(object sender, PropertyChangedEventArgs e);
        public abstract void customProperty_PropertyChanging(object sender, CancelPropertyNotificationEventArgs e);

        public DataObjectCustomProperty FindCustomProperty(string propertyName) {
            if (string.IsNullOrEmpty(propertyName)) {
                return null;
            }
            if (!HasCustomProperties()) {
                return null;
            }

            return CustomProperties.SingleOrDefault(cp => cp.Name == propertyName);
        }
        #endregion

    }
}
