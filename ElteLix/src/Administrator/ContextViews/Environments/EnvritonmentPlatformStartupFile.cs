/*
 * A data object for one platform's startup file within an environment, plus the pieces that show a
 * set of them in a property grid. Each object is read from a data row with the columns PlatformID,
 * PlatformName, EnvironmentID and StartupFile. Its StartupFile setter writes through the
 * DataObject helpers and rolls back when the update fails.
 * EnvironmentPlatformStartupFileCollection acts as its own type descriptor and exposes each item
 * as a property through one EnvironmentPlatformStartupFileCollectionPropertyDescriptor per index.
 * The converter builds an array of property descriptors and their attributes when a collection is
 * converted to a string.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using ElteLix.Administrator.ContextViews.TypeConverters;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Environments
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public class EnvironmentPlatformStartupFile : DataObject
    {
        /// <summary>
        /// The backing field is written directly by Populate and by the rollback in the setter, so
        /// neither goes through the setter's update path.
        /// </summary>
        private string _startupFile;
        
        #region Constructor
        public EnvironmentPlatformStartupFile() : this(null) {}
        public EnvironmentPlatformStartupFile(DataRow dataRow) : base(dataRow) {}
        #endregion

        /// <summary>
        /// The base populate runs first, then the typed columns are read. PlatformID uses
        /// Field&lt;int&gt;, so a DBNull there throws. EnvironmentID is nullable, so DBNull gives
        /// null.
        /// </summary>
        public override void Populate(System.Data.DataRow dataRow)
        {
            base.Populate(dataRow);
			PlatformId = dataRow.Field<int>("PlatformID");
			PlatformName = dataRow.Field<string>("PlatformName");
			EnvironmentId = dataRow.Field<int?>("EnvironmentID");
			// Assigned to the field, not the property, so loading a row does not start an update.
			_startupFile = dataRow.Field<string>("StartupFile");
        }

        public int PlatformId { get; private set; }
        public string PlatformName { get; private set; }
        public int? EnvironmentId { get; private set; }

        public string StartupFile
        {
            get { return _startupFile; }
            // The old value is kept, then the new one is stored through SetPropertyValue. When
            // UpdateIfConnected reports false, the old value is restored and a change notification
            // is raised so views show it again. On success the data object's text box is updated
            // with the new value.
            set
            {
                var previousValue = _startupFile;
                SetPropertyValue(ref _startupFile, value);
                if (UpdateIfConnected(RequiresPropertyUpdate(previousValue, _startupFile)) == false)
                {
                    _startupFile = previousValue;
                    OnPropertyValueChanged();
                }
                else
                {
                    UpdateDataObjectTextBox(this, _startupFile);
                }
            }
        }

        /// <summary>
        /// Only the status bar gets a message: for platform "Laser" it reads "Startup file for
        /// platform Laser". Every other reason gets InformationMessage.Empty, and propertyName is
        /// not used.
        /// </summary>
        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            string message;
            switch (reason)
            {
                case InformationReason.StatusBar:
                    message = "Startup file for platform " + PlatformName;
                    return new InformationMessage(message);
            }
            return InformationMessage.Empty;
        }
    }

    #region Converters

    /// <summary>
    /// Converts only to string, and only for values enumerable as EnvironmentPlatformStartupFile.
    /// Anything else goes to ExpandableObjectConverter.
    /// </summary>
    class EnvironmentPlatformStartupFileCollectionConverter :
    ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value, Type destType)
        {
            System.Collections.Generic.IEnumerable<PropertyDescriptor> pdc;
            object[] properties = null;
            int i;
            // Only properties marked with XmlAttributeAttribute are collected.
            Attribute[] attributes =
                new Attribute[1] { new XmlAttributeAttribute() };

            if (destType == typeof(string) &&
                value is System.Collections.Generic.IEnumerable<EnvironmentPlatformStartupFile>)
            {

                // Create an array with the correct size.
                pdc = TypeDescriptor.GetProperties(value, attributes).Cast<PropertyDescriptor>();
                // One slot holds the collection's type, then one slot per descriptor and one per
                // attribute. For two properties with 3 and 1 attributes that is 1 + 2 + 4 = 7
                // slots.
                properties = new object[1 + pdc.Count() +
                    pdc.Sum(x => x.Attributes.Count)];
                properties[0] = TypeDescriptor.GetProperties(value, attributes)
                    .GetType();
                // Each descriptor is followed directly by its own attributes, starting after the
                // type slot.
                i = 1;

                // Place all the prop descriptors in the array.
				foreach (PropertyDescriptor prop in pdc)
				{
                    properties[i] = prop;
                    i++;

                    // Place all the attributes in the array.
                    foreach (Attribute attr in prop.Attributes)
                    {
                        properties[i] = attr;
                        i++;
                    }
                }
            }
            // The filled array is returned when the string case applied; otherwise the base
            // conversion result is returned.
            return properties ?? base.ConvertTo(context, culture, value, destType);
        }
    }

    #endregion

    #region Collections

    /// <summary>
    /// A typed list over CollectionBase. The ICustomTypeDescriptor members pass true to
    /// TypeDescriptor so that it ignores this custom descriptor and does not call back into it.
    /// </summary>
    public class EnvironmentPlatformStartupFileCollection :
        CollectionBase, ICustomTypeDescriptor, IDataObjectFromInstance
    {
        public EnvironmentPlatformStartupFileCollection() { }

        public void Add(EnvironmentPlatformStartupFile emp)
        {
            base.List.Add(emp);
        }
        public void Remove(EnvironmentPlatformStartupFile emp)
        {
            base.List.Remove(emp);
        }
        public EnvironmentPlatformStartupFile this[int index]
        {
            get { return (EnvironmentPlatformStartupFile)base.List[index]; }
        }

        #region ICustomTypeDescriptor
        public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        /// <summary>
        /// Replaces the real properties with one descriptor per item, for indexes 0 to Count - 1,
        /// so an empty collection shows no properties. The attributes are handed to each
        /// descriptor.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection pds =
                new PropertyDescriptorCollection(null);

            for (int i = 0; i < this.Count; i++)
            {
                EnvironmentPlatformStartupFileCollectionPropertyDescriptor pd = new EnvironmentPlatformStartupFileCollectionPropertyDescriptor(this, i, attributes);
                pds.Add(pd);
            }
            return pds;
        }

        /// <summary>
        /// Without an attribute filter the class's own properties are returned, not the per-item
        /// ones.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }
        #endregion
        /// <summary>
        /// Returns the instance itself when it is a DataObject and null otherwise; the property
        /// descriptor is not used.
        /// </summary>
        public DataObject dataObject(object instance, PropertyDescriptor propertyDescriptor)
        {
            return instance as DataObject;
        }
    }

    /// <summary>
    /// Exposes the item at a fixed index as a property. The index is captured at creation, so each
    /// call reads whatever item sits at that position at that moment.
    /// </summary>
    public class EnvironmentPlatformStartupFileCollectionPropertyDescriptor : PropertyDescriptor
    {
        private EnvironmentPlatformStartupFileCollection collection = null;
        private int index = -1;

        public EnvironmentPlatformStartupFileCollectionPropertyDescriptor(EnvironmentPlatformStartupFileCollection coll,
            int idx, Attribute[] attributes) : base("Start FIle " +
                idx.ToString(), attributes)
        {
            this.collection = coll;
            this.index = idx;
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        /// <summary>
        /// Always an empty collection; the attributes passed to the constructor are not returned
        /// here.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get
            {
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return this.collection.GetType();
            }
        }

        /// <summary>
        /// Both the label and the description show the item's PlatformName.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                EnvironmentPlatformStartupFile mi = this.collection[index];
                return mi.PlatformName;
            }
        }

        public override string Description
        {
            get
            {
                EnvironmentPlatformStartupFile mi = this.collection[index];
                return mi.PlatformName;
            }
        }

        /// <summary>
        /// The component argument is ignored; the value is always this collection's item at the
        /// index.
        /// </summary>
        public override Object GetValue(Object component)
        {
            return this.collection[index];
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Overrides the "Start FIle n" name given to the base, so code that uses Name sees "#0",
        /// "#1" and so on.
        /// </summary>
        public override string Name
        {
            get { return "#" + index.ToString(); }
        }

        /// <summary>
        /// The item's runtime type, so the grid picks the editor and converter of that type.
        /// </summary>
        public override Type PropertyType
        {
            get { return this.collection[index].GetType(); }
        }

        public override void ResetValue(Object component)
        {
        }

        /// <summary>
        /// SetValue and ResetValue do nothing, and no value is marked for serialization, so the
        /// item object itself is never replaced through this descriptor.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override void SetValue(Object component, Object value)
        {
        }
    }
    #endregion
}
