using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.Devices
{
    /// <summary>The data objects of a type, from the data object cache (as a list that can be searched).</summary>
    internal class DataObjectManager<T> where T : DataObject
    {
        public static readonly DataObjectManager<T> Instance = new DataObjectManager<T>();

        public List<T> DataObjects
        {
            get { return BindingListCache.Cache.Populate(typeof(T)).Cast<T>().ToList(); }
        }
    }
}
