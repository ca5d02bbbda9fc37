using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.Services;
using ElteLix.Administrator.ContextViews.CostCenters;
using ElteLix.Administrator.DAL;
using ElteLix.Administrator.DAL.Constraints;
using ElteLix.Library;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{
    [Flags]
    public enum JoinWithDataObjectCacheReloadOptions
    {
        /// <summary>Do not reload cache</summary>
        None = 0,
        /// <summary>Reload cache if join collection doesn't include all elements</summary>
        JoinCollection = 1,
        /// <summary>Reload cache if after join not all elements from collection are included in the result</summary>
        Join = 2,
        /// <summary>Always reload (every condition)</summary>
        Always = JoinCollection | Join,
        /// <summary>Never reload (None)</summary>
        Never = None
    }

    internal class ListComparer<TList>
        : IEqualityComparer<List<TList>>
    {

        public bool Equals(List<TList> x, List<TList> y)
        {
            if (x == null)
            {
                return (y == null);
            }
            else if (y == null)
            {
                return false;
            }
            return x.Except(y).Count() == 0 && y.Except(x).Count() == 0;
        }

        public int GetHashCode(List<TList> obj)
        {
            return obj == null ? 0 : obj.Distinct().Aggregate(0, (h, e) => h ^ EqualityComparer<TList>.Default.GetHashCode(e));
        }
    }


    /// <summary>
    /// Static helper methods for data object access through bulk cache
    /// </summary>
    internal class DataObjectHelpers
    {
        public static bool EqualsIgnoreCase(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether a database value is set: true, a number other than 0, or the text "true"/"1".</summary>
        public static bool IsTrue(object value)
        {
            if (value == null || value == DBNull.Value)
                return false;
            if (value is bool)
                return (bool)value;
            if (value is string)
                return EqualsIgnoreCase((string)value, "true") || (string)value == "1";
            return Convert.ToDecimal(value) != 0;
        }

        /// <summary>The text of the column's value; empty for a null value.</summary>
        public static string DbGetString(string columnName, object value)
        {
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        public static IEnumerable<T> FromCSV<T>(string csvLine, Func<string, T> converter)
        {
            return 
                (csvLine ?? "").Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => converter(s))
                    .ToList();
        }

        /// <summary>
        /// Joins the collection with the currently cached dataobjects.
        /// </summary>
        /// <param name="collection">The collection to be joined with.  If null, an empty list is returned.</param>
        /// <param name="keySelector">Selects the key from the datatbase object, which will be compared to the row in the collection.</param>
        /// <returns>A new list, containing the rows from the cached collection that match the query.  You should Refresh() the associated
        /// bulk cache object before calling this.</returns>
        public static List<TItem> JoinWithDataObjectCache<TKey, TCacheObject, TItem>(IEnumerable<TKey> collection, Func<TCacheObject, TKey> keySelector)
        {
            return JoinWithDataObjectCache<TKey, TCacheObject, TItem>(collection,
                                                                      keySelector,
                                                                      JoinWithDataObjectCacheReloadOptions.None);
        }

        /// <summary>
        /// Joins the collection with the currently cached dataobjects.
        /// </summary>
        /// <param name="collection">The collection to be joined with.  If null, an empty list is returned.</param>
        /// <param name="keySelector">Selects the key from the datatbase object, which will be compared to the row in the collection.</param>
        /// <param name="reloadOptions">Reload from database if cached reload criteria is met</param>
        /// <returns>A new list, containing the rows from the cached collection that match the query.  You should Refresh() the associated
        /// bulk cache object before calling this.</returns>
        public static List<TItem> JoinWithDataObjectCache<TKey, TCacheObject, TItem>(IEnumerable<TKey> collection, Func<TCacheObject, TKey> keySelector, JoinWithDataObjectCacheReloadOptions reloadOptions)
        {
            if(collection != null && collection.Count() > 0)
            {
                Func<BindingList<TCacheObject>, IEnumerable<TKey>, List<TItem>> join = (cache, joinCollection) =>
                {
                    if (cache != null && cache.Count > 0)
                    {
                        return
                            (from joinKey in joinCollection
                                join dataObject in cache on joinKey equals keySelector(dataObject)
                                select dataObject)
                            .OfType<TItem>()
                            .ToList();
                    }

                    return Enumerable.Empty<TItem>().ToList();
                };

                try
                {
                    BindingList<TCacheObject> cache = CachePackageCacheSingleton.ObjectInstance.Populate<TCacheObject>(false);
                    var result = join(cache, collection);
                    if (reloadOptions.IsSet(JoinWithDataObjectCacheReloadOptions.JoinCollection))
                    {
                        if (result.Count != collection.Count())
                        {
                            cache = CachePackageCacheSingleton.ObjectInstance.Populate<TCacheObject>(true);
                            result = join(cache, collection);
                        }
                    }
                    return result;
                }
                catch (Exception e)
                {
                    e.LogException();
                }
            }
            return Enumerable.Empty<TItem>().ToList();
        }
    }
}
