/*
 * The data-object list cache under the names its callers use (ObjectPopulation, CachePackageCacheSingleton,
 * ControlledEntityCollection, DataObjectCache): each is BindingListCache.Cache. DatabaseTableMap finds the
 * static Populate(PSComDBClient[, string]) through which a data object type reads its rows.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using ElteLix.Uniprint.BaseComClient;

    internal static class ObjectPopulation
    {
        public static BindingListCache Instance { get { return BindingListCache.Cache; } }
    }

    internal static class CachePackageCacheSingleton
    {
        public static BindingListCache ObjectInstance { get { return BindingListCache.Cache; } }
    }

    public static class ControlledEntityCollection
    {
        public static BindingListCache Current { get { return BindingListCache.Cache; } }
    }

    public class DataObjectCache
    {
        private static readonly DataObjectCache singleton = new DataObjectCache();

        public static DataObjectCache Singleton { get { return singleton; } }

        public IBindingList GetAllRecords(Type typeOfDataObject)
        {
            return BindingListCache.Cache.Populate(typeOfDataObject);
        }

        public BindingList<T> DataRecords<T>()
        {
            return BindingListCache.Cache.Populate<T>();
        }

        /// <summary>The cached objects of the types already loaded that are T and match the predicate.</summary>
        public IEnumerable<T> EnumerableDataRecords<T>(Func<T, bool> predicate)
        {
            return BindingListCache.Cache.CachedObjects().OfType<T>().Where(predicate).ToList();
        }
    }

    /// <summary>
    /// The outcome of a select: the types whose data model was updated while they were loaded, and the
    /// objects such an update adds to the list (a plain select updates nothing and adds none).
    /// </summary>
    internal class PopulateResult : System.Collections.IEnumerable
    {
        public PopulateResult()
        {
            this.ModifiedDuringLoad = new List<Type>();
        }

        public List<Type> ModifiedDuringLoad { get; private set; }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Enumerable.Empty<object>().GetEnumerator();
        }
    }

    internal class DatabaseTableMap
    {
        private static readonly Dictionary<Type, DatabaseTableMap> tables = new Dictionary<Type, DatabaseTableMap>();

        private readonly MethodInfo populate;

        private DatabaseTableMap(Type typeOfDataObject)
        {
            this.TableName = typeOfDataObject.Name;
            // the Populate declared nearest to the type wins; DataObject's own is the last resort
            for (Type type = typeOfDataObject; type != null && this.populate == null; type = type.BaseType)
            {
                this.populate = PopulateMethod(type, typeof(PSComDBClient), typeof(string)) ?? PopulateMethod(type, typeof(PSComDBClient));
            }
        }

        public string TableName { get; private set; }

        public static DatabaseTableMap Table(Type typeOfDataObject)
        {
            lock (tables)
            {
                DatabaseTableMap table;
                if (!tables.TryGetValue(typeOfDataObject, out table))
                {
                    table = new DatabaseTableMap(typeOfDataObject);
                    tables.Add(typeOfDataObject, table);
                }
                return table;
            }
        }

        public PopulateResult Select(PSComDBClient dbClient, string whereFilter, out DataTable dataTable)
        {
            object[] arguments = this.populate.GetParameters().Length == 2 ? new object[] { dbClient, whereFilter } : new object[] { dbClient };
            try
            {
                dataTable = (DataTable)this.populate.Invoke(null, arguments) ?? new DataTable();
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
            return new PopulateResult();
        }

        private static MethodInfo PopulateMethod(Type type, params Type[] parameterTypes)
        {
            MethodInfo method = type.GetMethod("Populate", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, null, parameterTypes, null);
            return (method != null && typeof(DataTable).IsAssignableFrom(method.ReturnType)) ? method : null;
        }
    }

    internal static class DatabaseUpdateActionExtensions
    {
        /// <summary>Whether the object changed its own record while it was being selected (none does).</summary>
        public static bool OnSelect(this IDatabaseUpdateAction action, PSComDBClient dbClient)
        {
            return false;
        }
    }
}

namespace ElteLix.Administrator.DatabaseCache
{
    using ElteLix.Uniprint.BaseComClient;

    /// <summary>A data object told when its list has been read from the database.</summary>
    public interface IDatabaseEvent
    {
        void Changed(PSComDBClient dbClient);
    }
}
