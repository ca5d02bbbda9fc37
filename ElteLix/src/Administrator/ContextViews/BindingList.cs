/*
 * Caches one binding list per data-object type. The list is filled from the type's mapped database
 * table on first request and returned unchanged after that, unless a repopulate is asked for.
 * Populate holds the lock and reserves the shared database client while it works. It reruns the
 * select while loaded objects report changes made during loading, wraps each row in a data object,
 * and pushes the objects into a new list through the synchronization context. The nested
 * BindingList subclass routes insert, set, remove and clear through that context when one is set,
 * so list-change notifications fire on its thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using ElteLix.Administrator.DataObjects;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Lists are keyed by the exact System.Type, so a subclass gets its own entry. Because the
    /// constructor is private, the instance is reached only through Cache.
    /// </summary>
    public class BindingListCache
    {
        // define private constructor so there is no parameterless public constructor
        private BindingListCache()
        {
            bindingListDictionary = new Dictionary<System.Type, System.ComponentModel.IBindingList>();
        }

        /// <summary>
        /// Holds at most one list per type. It is read and written only while indexerLock is held,
        /// including its creation inside the Cache getter.
        /// </summary>
        private Dictionary<System.Type, System.ComponentModel.IBindingList> bindingListDictionary;

        //This is the singleton instance of the cache
        static private BindingListCache cache = null;
        /// <summary>
        /// One static lock guards both the singleton reference and every dictionary access. A long
        /// Populate for one type therefore blocks lookups and loads for all other types.
        /// </summary>
        static object indexerLock = new object();
        public static BindingListCache Cache
        {
            private set
            {
                lock (indexerLock)
                {
                    cache = value;
                }
            }

            // Creates the instance on the first read. The null check and the creation share the
            // lock, so concurrent first reads get the same object.
            get
            {
                lock (indexerLock)
                {
                    if (cache == null)
                    {
                        cache = new BindingListCache();
                    }
                    return cache;
                }
            }
        }

        /// <summary>
        /// Returns the cached list for the type, or builds it. whereFilter only affects the select
        /// while a list is being built; a cached list comes back unchanged whatever filter is
        /// passed. repopulate drops the entry first, so a new list object is built, and callers
        /// still holding the old list keep its old contents.
        /// </summary>
        public IBindingList Populate(System.Type typeOfDataObject, bool repopulate, string whereFilter)
        {
            lock (indexerLock)
            {
                if (repopulate)
                {
                    // Removing a missing key only returns false, so repopulating a type that was
                    // never cached behaves like a first load.
                    bindingListDictionary.Remove(typeOfDataObject);
                }

                System.ComponentModel.IBindingList bindingList;

                if (bindingListDictionary.TryGetValue(typeOfDataObject, out bindingList) == false)
                {
                    // Declared outside the try so that finally calls Leave only when a client was
                    // actually fetched.
                    PSComDBClient dbClient = null;
                    try
                    {
                        dbClient = AdminGlobal.DBClient;

                        // Hold and the Leave in finally bracket all database work of this load,
                        // including reselects and the change notifications further down.
                        dbClient.Hold();

                        DataTable dataTable;
                        // Select fills dataTable and reports in ModifiedDuringLoad the records
                        // that changed while loading.
                        PopulateResult result = DatabaseTableMap.Table(typeOfDataObject).Select(dbClient, whereFilter, out dataTable);

                        // When the load reports modifications, CheckDatabaseUpdate decides whether
                        // to read again. A true result repeats the select once with the same
                        // filter and replaces both result and dataTable.
                        if (result.ModifiedDuringLoad.Count > 0)
                        {
                            bool status = PSComDataMigration.CheckDatabaseUpdate(dbClient, result.ModifiedDuringLoad);

                            if (status)
                            {
                                result = DatabaseTableMap.Table(typeOfDataObject).Select(dbClient, whereFilter, out dataTable);
                            }
                        }

                        #region === Data Model Updates ===================================
                        // Each pass turns every row into a new data object and collects objects
                        // whose IDatabaseUpdateAction.OnSelect returns true. If any were
                        // collected, the table is selected again and the pass repeats with fresh
                        // objects. The loop ends only after a pass in which no OnSelect returned
                        // true, so dataObjects always matches the final dataTable row for row.
                        List<IDatabaseUpdateAction> modifiedDuringLoad;
                        List<object> dataObjects;
                        do
                        {
                            modifiedDuringLoad = null;
                            dataObjects = new List<object>();
                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                object o = dataRow;

                                // CreateDataObject builds an empty instance for the type, and
                                // Populate copies the row's column values into it.
                                DataObject obj = AdminGlobal.CreateDataObject(typeOfDataObject);
                                obj.Populate(dataRow);
                                o = obj;
                                dataObjects.Add(o);

                                if (o is IDatabaseUpdateAction &&
                                    (o as IDatabaseUpdateAction).OnSelect(dbClient))
                                {
                                    if (modifiedDuringLoad == null)
                                    {
                                        modifiedDuringLoad = new List<IDatabaseUpdateAction>();
                                    }

                                    modifiedDuringLoad.Add(o as IDatabaseUpdateAction);
                                }
                            }

                            if (modifiedDuringLoad != null)
                            {
                                result = DatabaseTableMap.Table(typeOfDataObject).Select(dbClient, whereFilter, out dataTable);
                            }
                        } while (modifiedDuringLoad != null);
                        #endregion

                        // The list is created and registered before it is filled. If a later step
                        // throws, the dictionary entry stays in place holding whatever was added
                        // by then.
                        bindingList = BindingListCache.CreateBindingList(typeOfDataObject);
                        bindingListDictionary.Add(typeOfDataObject, bindingList);

                        // Number of leading data objects to skip in the fill below. It becomes 1
                        // when the last select still reported modifications.
                        int first = 0;

                        double[] versionNumber;
                        #region === Data Model Updates ===================================
                        // result here comes from the last select in the loop. Its modifications
                        // are handed to UpdateBindingList as the item source and then recorded by
                        // LogUpdate with a no-op callback and a selector returning each entry's
                        // Name.
                        if (result.ModifiedDuringLoad.Count > 0)
                        {
                            ElteLix.Administrator.ContextViews.BindingListCache.UpdateBindingList(typeOfDataObject, bindingList, result, dataTable);

                            PSComDataMigration.LogUpdate(dbClient, result.ModifiedDuringLoad, new CurrentCallback(), (x) => { }, (x) => x.Name, out versionNumber);

                            first = 1;
                        }
                        #endregion

                        // Worked example: with 3 rows and first = 1, objects 2 and 3 are added.
                        // With 1 row and first = 1, nothing more is added. With 0 rows the list
                        // stays empty.
                        if (dataTable.Rows.Count > first)
                        {
                            UpdateBindingList(typeOfDataObject, bindingList, dataObjects.Skip(first), dataTable, dbClient);
                        }

                        // The interface is matched by its full name. Changed is then called, with
                        // the same client, on each cached record whose type is exactly this type,
                        // not a subclass. The call runs synchronously on the synchronization
                        // context.
                        if (typeOfDataObject.GetInterface("ElteLix.Administrator.DatabaseCache.IDatabaseEvent") != null)
                        {
                            // Send waits for the delegate to finish, so the client is still held
                            // while each Changed call uses this copy.
                            PSComDBClient dbClientRef = dbClient;
                            AdminGlobal.SynchronizationContext.Send(state =>
                                {
                                    DataObjectCache dataObjectCache = null;
                                    dataObjectCache = DataObjectCache.Singleton;
                                    foreach (object obj in dataObjectCache.EnumerableDataRecords<IDataObject>((o) => o.GetType() == typeOfDataObject))
                                    {
                                        (obj as ElteLix.Administrator.DatabaseCache.IDatabaseEvent).Changed(dbClientRef);
                                    }
                                }, null);
                        }
                    }
                    catch
                        (System.Exception ex)
                    {
                        // AdminEvent here resolves to the nested class below, which only writes
                        // the key and the table name to trace output. The exception is then logged
                        // and rethrown, and finally still releases the client.
                        AdminEvent.Instance.ShowErrorMessage("BindingListCache.Select.Part2.2.Failed", DatabaseTableMap.Table(typeOfDataObject).TableName);
                        Log.Error(ex);
                        throw ex;
                    }
                    finally
                    {
                        if (dbClient != null)
                        {
                            // Runs on success and on failure alike, pairing the Hold above.
                            dbClient.Leave();
                        }
                    }
                }

                // On a cache hit this returns the existing list without touching the database.
                return bindingList;
            }
        }

        /// <summary>
        /// Uses reflection because the caller holds only IBindingList and the element type is known
        /// only at run time. An item of the wrong type makes Invoke throw.
        /// </summary>
        public static void AddObject(IBindingList bindingList, object item)
        {
            bindingList.GetType().GetMethod("Add").Invoke(bindingList, new object[] { item });
        }
        public static void UpdateBindingList(System.Type typeOfDataObject, IBindingList bindingList, System.Collections.IEnumerable updateList, DataTable dataTable)
        {
            UpdateBindingList(typeOfDataObject, bindingList, updateList, dataTable, null);
        }
        /// <summary>
        /// If the source has a public Load(Type, list type) method matching the list's runtime
        /// type, Load is invoked once on the context and does the filling itself. Otherwise each
        /// item is added by its own Send call, so 100 items mean 100 synchronous round trips.
        /// </summary>
        public static void UpdateBindingList(System.Type typeOfDataObject, IBindingList bindingList, System.Collections.IEnumerable updateList, DataTable dataTable, PSComDBClient dbClient)
        {
            MethodInfo methodInfo = updateList.GetType().GetMethod("Load", new System.Type[] { typeof(System.Type), bindingList.GetType() }, null);
            if (methodInfo != null)
            {
                object ol = updateList;
                object rt = bindingList;
                AdminGlobal.SynchronizationContext.Send(state => methodInfo.Invoke(ol, new object[] { typeOfDataObject, rt }), null);
            }
            else
            {
                foreach (object o in updateList)
                {
                    // Each lambda captures its own copy, and Send runs it before the loop moves
                    // on.
                    object oi = o;
                    IBindingList rt2 = bindingList;
                    AdminGlobal.SynchronizationContext.Send(state => AddObject(rt2, oi), null);
                }
            }
        }
        /// <summary>
        /// Cached list or first load, with no filter and no repopulate.
        /// </summary>
        public IBindingList Populate(System.Type typeOfDataObject)
        {
            return Populate(typeOfDataObject, false, string.Empty);
        }
        /// <summary>
        /// The as cast yields null when the cached list is not a BindingList&lt;T&gt;. Lists made
        /// by CreateBindingList derive from it, so for those the cast holds.
        /// </summary>
        public System.ComponentModel.BindingList<T> Populate<T>(bool repopulate, string whereClause)
        {
            return Populate(typeof(T), repopulate, whereClause) as System.ComponentModel.BindingList<T>;
        }
        public System.ComponentModel.BindingList<T> Populate<T>(bool repopulate)
        {
            return this.Populate<T>(repopulate, string.Empty);
        }
        public System.ComponentModel.BindingList<T> Populate<T>()
        {
            return this.Populate<T>(false);
        }
        public IBindingList GetList(System.Type typeOfDataObject)
        {
            return Populate(typeOfDataObject);
        }
        /// <summary>
        /// Forces a fresh load with no filter. The result is a new list object, not the one handed
        /// out before.
        /// </summary>
        public IBindingList RepopulateList(System.Type typeOfDataObject)
        {
            return Populate(typeOfDataObject, true, string.Empty);
        }
        public IBindingList RefreshList(System.Type typeOfDataObject, bool repopulate, string whereFilter)
        {
            return Populate(typeOfDataObject, repopulate, whereFilter);
        }
        /// <summary>The listed object of type T whose property (named as its column, in any case) holds the value.</summary>
        public T FindObject<T>(UniquenessConstraint constraint) where T : class
        {
            // constraint.Matches decides each candidate, and the result is null when nothing
            // matches.
            return FindObjects<T>().FirstOrDefault(constraint.Matches);
        }
        public IEnumerable<T> FindObjects<T>()
        {
            // Loads the type if needed, then copies its items at call time, so later list changes
            // do not appear in the result.
            return Populate(typeof(T)).Cast<T>().ToList();
        }
        public List<object> CachedObjects()
        {
            lock (indexerLock)
            {
                // Flattens only the lists already loaded, copying them under the lock. It never
                // triggers a load.
                return bindingListDictionary.Values.SelectMany(list => list.Cast<object>()).ToList();
            }
        }
        public IBindingList ListHolding(object item)
        {
            lock (indexerLock)
            {
                // Returns the first cached list whose Contains finds the item, or null. The order
                // among lists follows dictionary enumeration.
                return bindingListDictionary.Values.FirstOrDefault(list => list.Contains(item));
            }
        }
        public bool CachedDataObjectType(System.Type typeOfDataObject)
        {
            lock (indexerLock)
            {
                // True only for types already loaded; this check never loads.
                return bindingListDictionary.ContainsKey(typeOfDataObject);
            }
        }
        public static IBindingList CreateBindingList(System.Type typeOfDataObject)
        {
            // Inside this class BindingList<> names the nested subclass, so every list created
            // here gets the context-marshalling overrides.
            return (IBindingList)Activator.CreateInstance(typeof(BindingList<>).MakeGenericType(typeOfDataObject));
        }
        /// <summary>
        /// Reading this indexer loads the list if it is not cached yet.
        /// </summary>
        public IBindingList this[System.Type typeOfDataObject]
        {
            get
            {
                return Populate(typeOfDataObject);
            }
        }

        /// <summary>
        /// Writes errors to System.Diagnostics trace output.
        /// </summary>
        private static class Log
        {
            public static void Error(System.Exception exception)
            {
                System.Diagnostics.Trace.TraceError(exception.ToString());
            }

            public static void Error(string format, params object[] args)
            {
                System.Diagnostics.Trace.TraceError(format, args);
            }
        }

        /// <summary>
        /// Inside this class the name Trace refers to this nested class, so calls to the
        /// diagnostics trace need the full name.
        /// </summary>
        private static class Trace
        {
            public static void Exception(System.Exception exception)
            {
                System.Diagnostics.Trace.TraceError(exception.ToString());
            }
        }

        /// <summary>
        /// Shows nothing to the user; it traces the key followed by the arguments joined with ", ".
        /// For example, ("K", "Branch") writes "K Branch".
        /// </summary>
        private class AdminEvent
        {
            public static readonly AdminEvent Instance = new AdminEvent();

            public void ShowErrorMessage(string messageKey, params object[] args)
            {
                System.Diagnostics.Trace.TraceError(messageKey + " " + string.Join(", ", args));
            }
        }

        /// <summary>
        /// When AdminGlobal.SynchronizationContext is set, each change to the list and its
        /// ListChanged handlers runs on that context, and Send blocks the caller until the change
        /// is done. With no context the change runs directly.
        /// </summary>
        private class BindingList<T> : System.ComponentModel.BindingList<T>
        {
            public BindingList()
            {
            }

            protected override void ClearItems()
            {
                // The context is checked on every call, so lists also work before a context has
                // been set.
                if (AdminGlobal.SynchronizationContext == null)
                {
                    base.ClearItems();
                }
                else
                    AdminGlobal.SynchronizationContext.Send(state => this.ClearItemsInternal(), null);
            }

            protected override void InsertItem(int index, T item)
            {
                if (AdminGlobal.SynchronizationContext == null)
                {
                    base.InsertItem(index, item);
                }
                else
                    AdminGlobal.SynchronizationContext.Send(state => InsertItemInternal(index, item), null);
            }

            protected override void RemoveItem(int index)
            {
                if (AdminGlobal.SynchronizationContext == null)
                {
                    base.RemoveItem(index);
                }
                else
                    AdminGlobal.SynchronizationContext.Send(state => RemoveItemInternal(index), null);
            }

            protected override void SetItem(int index, T item)
            {
                if (AdminGlobal.SynchronizationContext == null)
                {
                    base.SetItem(index, item);
                }
                else
                    AdminGlobal.SynchronizationContext.Send(state => SetItemInternal(index, item), null);
            }

            /// <summary>
            /// Each internal method logs the element type, traces the exception and rethrows it
            /// into the Send call.
            /// </summary>
            private void ClearItemsInternal()
            {
                try
                {
                    base.ClearItems();
                }
                catch (System.Exception exception)
                {
                    Log.Error("Exception in BindingList<{0}>.ClearItems: ", typeof(T).FullName);
                    Trace.Exception(exception);
                    throw exception;
                }
            }

            private void InsertItemInternal(int index, T item)
            {
                try
                {
                    base.InsertItem(index, item);
                }
                catch (System.Exception exception)
                {
                    Log.Error("Exception in BindingList<{0}>.InseratItem: ", typeof(T).FullName);
                    Trace.Exception(exception);
                    throw exception;
                }
            }

            private void RemoveItemInternal(int index)
            {
                try
                {
                    base.RemoveItem(index);
                }
                catch (System.Exception exception)
                {
                    Log.Error("Exception in BindingList<{0}>.RemoveItem: ", typeof(T).FullName);
                    Trace.Exception(exception);
                    throw exception;
                }
            }

            private void SetItemInternal(int index, T item)
            {
                try
                {
                    base.SetItem(index, item);
                }
                catch (System.Exception exception)
                {
                    Log.Error("Exception in BindingList<{0}>.SetItem: ", typeof(T).FullName);
                    Trace.Exception(exception);
                    throw exception;
                }
            }
        }
    }
}
