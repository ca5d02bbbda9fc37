/*
 * Holds a parent's rate breaks in ascending RateBreak order and presents them to a property grid
 * as one descriptor per break. The collection is its own type descriptor: GetProperties builds a
 * DiscountRateBreakCollectionPropertyDescriptor for each index. Each descriptor reads and writes
 * the DiscountPerUnit of the break at its index and is labelled with that break's RateBreak.
 * Descriptors look their break up by index on every access, so after inserts and removals they
 * follow the position, not the original object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    public class DiscountRateBreakCollection : TypedObjectCollection<DiscountRateBreak>, System.ComponentModel.ICustomTypeDescriptor, IDataObjectFromInstance
    {
        public DiscountRateBreakCollection()
            : base()
        {
            
        }

        /// <summary>
        /// Skips an instance that is already in the list; a different instance with the same
        /// RateBreak is still added.
        /// </summary>
        public void Add(DiscountRateBreak discountRateBreak)
        {
            if (!this.InnerList.Contains(discountRateBreak))
            {
                List<int?> list = this.InnerList.Cast<DiscountRateBreak>().Select(o => o.RateBreak).ToList();

                // keep the rate breaks in ascending order
                int position = list.Count;

                // Walks back from the end past every larger break, so equal values keep their
                // insertion order. Example: breaks 5, 10, 20 and a new 12 give position 3, then 2,
                // stopping at 10, so the list becomes 5, 10, 12, 20. A null RateBreak compares as
                // not less than anything and goes to the end.
                while (position > 0 && discountRateBreak.RateBreak < list[position - 1])
                    position--;

                this.InnerList.Insert(position, discountRateBreak);
            }
        }

        public void Remove(DiscountRateBreak discountRateBreak)
        {
            this.InnerList.Remove(discountRateBreak);
        }

        public DiscountRateBreak this[int index]
        {
            get
            {
                return (DiscountRateBreak)this.InnerList[index];
            }
        }

        public string GetClassName()
        {
            return this.ToString();
        }

        /// <summary>
        /// These ICustomTypeDescriptor members hand off to TypeDescriptor with noCustomTypeDesc set
        /// to true. That reads the class's own metadata instead of calling back into this
        /// descriptor, which would recurse.
        /// </summary>
        public System.ComponentModel.AttributeCollection GetAttributes()
        {
            return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return this.ToString();
        }

        public System.ComponentModel.TypeConverter GetConverter()
        {
            return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
        }

        public System.ComponentModel.EventDescriptor GetDefaultEvent()
        {
            return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
        }

        public System.ComponentModel.PropertyDescriptor GetDefaultProperty()
        {
            return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public System.ComponentModel.EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
        }

        public System.ComponentModel.EventDescriptorCollection GetEvents()
        {
            return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The descriptors are built with this collection, so it is also the owner that the grid
        /// passes to GetValue and SetValue.
        /// </summary>
        public object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// An empty collection still yields one descriptor at index 0 with no attributes; its break
        /// lookup returns null, so its value shows as an empty string. Otherwise one descriptor is
        /// created per break, and all of them receive the same attribute filter.
        /// </summary>
        public System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            System.ComponentModel.PropertyDescriptorCollection pdc = new System.ComponentModel.PropertyDescriptorCollection(null);

            if (this.Count == 0)
            {
                pdc.Add(new DiscountRateBreakCollectionPropertyDescriptor(this, 0, null));
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    pdc.Add(new DiscountRateBreakCollectionPropertyDescriptor(this, i, attributes));
                }
            }

            return pdc;
        }

        public System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            return this.GetProperties(null);
        }

        public DataObject dataObject(object instance, System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            return null;
        }
    }

    /// <summary>
    /// Stands for the break at one position in the collection. Each property is recomputed from the
    /// collection every time it is read.
    /// </summary>
    public class DiscountRateBreakCollectionPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private DiscountRateBreakCollection collection;

        /// <summary>
        /// Uses the same value for both index and list index.
        /// </summary>
        public DiscountRateBreakCollectionPropertyDescriptor(DiscountRateBreakCollection coll, int index, Attribute[] attributes)
            : this(coll, index, index, attributes)
        {
        }
        
        private int index = 0, listIndex = 0;

        /// <summary>
        /// The base name is a placeholder such as #Rate-Break-2; the Name override below returns
        /// the current value instead.
        /// </summary>
        public DiscountRateBreakCollectionPropertyDescriptor(DiscountRateBreakCollection coll, int index, int listIndex, Attribute[] attributes) :
            base("#Rate-Break-" + index.ToString(), attributes)
        {
            this.collection = coll;
            this.index = index;
            this.listIndex = listIndex;
        }

        public int Index
        {
            get
            {
                return this.index;
            }
        }

        public int ListIndex
        {
            get
            {
                return this.listIndex;
            }
        }

        public override AttributeCollection Attributes
        {
            get
            {
                return base.Attributes;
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
        /// When browsable, the row label is the break's RateBreak, for example 10. If the
        /// descriptor is not browsable, or its index is past the end, the base name is used.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (this.IsBrowsable)
                {
                    DiscountRateBreak db = this.DiscountRateBreak;

                    if (db != null)
                    {
                        return db.RateBreak.ToString();
                    }
                }

                return base.DisplayName;
            }
        }

        public override string Description
        {
            get
            {
                if (this.IsBrowsable)
                {
                    DiscountRateBreak db = this.DiscountRateBreak;

                    if (db != null)
                    {
                        return db.RateBreak.ToString();
                    }
                }

                return base.Description;
            }
        }

        /// <summary>
        /// Returns the boxed DiscountPerUnit, or an empty string when no break sits at this index.
        /// </summary>
        public override object GetValue(object component)
        {
            DiscountRateBreak discountRateBreak = this.DiscountRateBreak;

            if (discountRateBreak != null)
            {
                return discountRateBreak.DiscountPerUnit;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The bounds check uses the live count. GetProperties only creates indexes from 0 upward.
        /// </summary>
        public DiscountRateBreak DiscountRateBreak
        {
            get
            {
                if (index < this.collection.Count)
                    return this.collection[index];
                return null;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override string Name
        {
            get
            {
                return this.GetValue(this.collection).ToString();
            }
        }

        /// <summary>
        /// Follows the current value, so it is Single for a break that has a discount and String
        /// for the empty placeholder.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                return this.GetValue(this.collection).GetType();
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Casts the incoming object to float?, so the grid has to hand back a float or null. A
        /// value for an index past the end is ignored.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            DiscountRateBreak discountRateBreak = this.DiscountRateBreak;

            if (discountRateBreak != null)
            {
                discountRateBreak.DiscountPerUnit = (float?)value;
            }
        }
    }
}
