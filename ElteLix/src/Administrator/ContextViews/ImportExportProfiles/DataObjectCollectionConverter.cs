/*
 * Lets a property grid expand a Collection<T> of data objects into one editable row per item.
 * GetProperties builds one nested descriptor per index. Each descriptor keeps a reference to the
 * collection and reads and writes its own slot by index, so grid edits land directly in the
 * collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public class DataObjectCollectionConverter<T> : TypeConverter where T : DataObject
    {
        public DataObjectCollectionConverter()
        {
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // The value must be a Collection<T>. Anything else leaves collection null, and reading
            // Count then throws.
            Collection<T> collection = value as Collection<T>;
            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
            for (int i = 0; i < collection.Count; i += 1)
            {
                pdc.Add(new DataObjectCollectionPropertyDescriptor(collection, i));
            }
            // Every name is passed in insertion order, so rows stay in index order. Without the
            // array, the collection would sort them alphabetically by name.
            return pdc.Sort(pdc.OfType<PropertyDescriptor>().Select(t => t.Name).ToArray());
        }

        private class DataObjectCollectionPropertyDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// The name is the item's text plus its index: an item shown as "Color" at index 2 gets
            /// "Color2". Equal texts therefore still get distinct names. The name is fixed at
            /// construction, while DisplayName is read fresh on each call.
            /// </summary>
            public DataObjectCollectionPropertyDescriptor(Collection<T> collection, int index)
                : base(collection[index].ToString() + index, null)
            {
                this.collection = collection;
                this.index = index;
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override System.Type ComponentType
            {
                get { return typeof(Collection<T>); }
            }

            public override string DisplayName
            {
                get
                {
                    // Items that implement IListBoxItem show their Name. All other items show
                    // ToString.
                    var invalidKind = collection[index] as IListBoxItem;
                    if (invalidKind != null)
                    {
                        return invalidKind.Name;
                    }
                    else
                    {
                        T item = collection[index];
                        return item.ToString();
                    }
                }
            }

            public override object GetValue(object component)
            {
                return collection[index];
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override System.Type PropertyType
            {
                get { return typeof(T); }
            }

            public override void ResetValue(object component)
            {
                // default(T) is null here because T is a DataObject class. CanResetValue returns
                // false, so a grid does not offer this reset.
                collection[index] = default(T);
            }

            public override void SetValue(object component, object value)
            {
                // Throws InvalidCastException when value is not a T.
                collection[index] = (T)value;
            }

            public override bool ShouldSerializeValue(object component)
            {
                return true;
            }

            /// <summary>
            /// If the collection shrinks to index or below, every accessor of this descriptor
            /// throws.
            /// </summary>
            private Collection<T> collection;
            private int index;
        }
    }
}
