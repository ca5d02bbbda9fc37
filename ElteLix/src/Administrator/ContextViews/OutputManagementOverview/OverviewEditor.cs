using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Uniprint.BaseComClient;
using Queue = ElteLix.Administrator.ContextViews.Queues.Queue;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// The editor behind the overview: the print system's objects (servers, print groups, queues, release
    /// stations, devices) read from the console's cache, the rows of the diagram, and the objects added,
    /// changed and deleted through the overview until they are committed to the database.
    /// </summary>
    public class OutputManagementMiscellaneousControlBase
    {
        readonly BindingList<DiagramObject> rows = new BindingList<DiagramObject>();
        readonly List<DataObject> added = new List<DataObject>();
        readonly DataComponentAggregate aggregate = new DataComponentAggregate();
        EditorItems items;

        /// <summary>The rows of the overview (print group - queue - release station - device).</summary>
        public object EditorOwner
        {
            get { return rows; }
        }

        public EditorItems CachedEditorItems
        {
            get
            {
                if (items == null)
                {
                    items = new EditorItems();
                    items.AddRange(DataCache<Server>.Instance);
                    items.AddRange(DataCache<PrintGroup>.Instance);
                    items.AddRange(DataCache<Queue>.Instance);
                    items.AddRange(DataCache<ReleaseStation>.Instance);
                    items.AddRange(DataCache<ControlledDevice>.Instance);
                    items.AddRange(added);
                }
                return items;
            }
        }

        /// <summary>The plug-in objects among the editor's objects (plug-ins and print server access points).</summary>
        public IEnumerable<object> LoadedPluginObjects
        {
            get { return CachedEditorItems.Where(o => o is Plugin || o is PrintServerAccessPoint).Cast<object>().ToList(); }
        }

        public Func<int, DataObject> CachedFindObject
        {
            get { return id => CachedEditorItems.FirstOrDefault(o => o.Id == id); }
        }

        public FilterReferenceFactory FilterReferenceFactory { get; } = new FilterReferenceFactory();

        public DataComponentAggregate Aggregate
        {
            get { return aggregate; }
        }

        public void AddRecord(DataObject dataObject)
        {
            Add(dataObject);
        }

        public void Add(object dataObject)
        {
            var item = dataObject as DataObject;
            if (item != null && !added.Contains(item))
            {
                added.Add(item);
                items = null;
            }
        }

        /// <summary>Deletes the objects from the database; gives the number deleted.</summary>
        public int DeleteRecords(List<DataObject> dataObjects)
        {
            int deleted = 0;
            foreach (var dataObject in dataObjects)
            {
                if (added.Remove(dataObject))
                {
                    deleted++;
                    continue;
                }
                var deleteAction = dataObject as IDatabaseDeleteAction;
                if (deleteAction == null)
                    continue;
                deleteAction.Delete(AdminGlobal.DBClient);
                deleted++;
            }
            items = null;
            return deleted;
        }

        /// <summary>Creates the added objects and updates the changed ones in the database.</summary>
        public void CommitChanges()
        {
            PSComDBClient dbClient = AdminGlobal.DBClient;
            foreach (var dataObject in added.ToList())
            {
                var createAction = dataObject as IDatabaseCreateAction;
                if (createAction != null)
                    createAction.Create(dbClient);
                added.Remove(dataObject);
            }
            foreach (var dataObject in aggregate.ChangesHolder.ToList())
            {
                var updateAction = dataObject as IDatabaseUpdateAction;
                if (updateAction != null)
                    updateAction.Update(dbClient);
            }
            aggregate.ChangesHolder.Clear();
            items = null;
        }

        public void CommitChangesHolder(ChangesHolder changesHolder)
        {
            CommitChanges();
        }

        public void SaveObjectSets()
        {
            CommitChanges();
        }

        /// <summary>Drops the changes not yet committed.</summary>
        public void Abort()
        {
            added.Clear();
            aggregate.ChangesHolder.Clear();
            items = null;
        }

        /// <summary>Reads the objects again (from the database when repopulating).</summary>
        public void OnRefresh(bool repopulate, Microsoft.ManagementConsole.Advanced.WaitDialog waitDialog)
        {
            if (repopulate)
            {
                DataCache<Server>.Instance.RemoveAll();
                DataCache<PrintGroup>.Instance.RemoveAll();
                DataCache<Queue>.Instance.RemoveAll();
                DataCache<ReleaseStation>.Instance.RemoveAll();
                DataCache<ControlledDevice>.Instance.RemoveAll();
            }
            items = null;
        }

        public void OnRefreshSourceExecuted(bool repopulate)
        {
            items = null;
        }

        /// <summary>The objects whose print server is the given one.</summary>
        public IEnumerable<object> GetQueuesBySource(string printServer)
        {
            return CachedEditorItems.Where(o => string.Equals(DiagramElement.GetPrintServerName(o), printServer, StringComparison.OrdinalIgnoreCase)).Cast<object>().ToList();
        }
    }

    /// <summary>The editor's objects.</summary>
    public class EditorItems : List<DataObject>
    {
        /// <summary>The objects that the overview's filter does not leave out.</summary>
        public IEnumerable<DataObject> Filter()
        {
            return this.Where(o => !o.IgnoreFilter);
        }
    }

    /// <summary>The objects changed in the property grid, waiting to be saved.</summary>
    public class ChangesHolder : List<DataObject>
    {
    }

    public class DataComponentAggregate
    {
        public ChangesHolder ChangesHolder { get; } = new ChangesHolder();
    }

    /// <summary>What the overview may do with an object.</summary>
    public interface IDataObjectActions
    {
        bool CanInsert(DataObject dataObject);
        bool CanUpdate(DataObject dataObject);
        bool CanDelete(DataObject dataObject);
    }

    /// <summary>A queue the print system controls: its source filters and operational state.</summary>
    public class ControlledQueue : Queue
    {
        [Browsable(false)]
        public List<QueueSourceFilter> SourceFilter { get; } = new List<QueueSourceFilter>();

        [Browsable(false)]
        public int OperationalQueueId { get; private set; }

        /// <summary>Makes the queue with the id the one that takes the jobs.</summary>
        public void ChangeOperationalState(int queueId)
        {
            OperationalQueueId = queueId;
        }

        public bool hasErrorCondition()
        {
            return !string.IsNullOrEmpty(((IDataErrorInfo)this).Error);
        }
    }

    /// <summary>A plug-in shown on the overview, with the objects it refers to.</summary>
    public class Plugin : DataObject
    {
        [Browsable(false)]
        public object SelectedElement { get; set; }

        [Browsable(false)]
        public List<int> ReferencedIds { get; } = new List<int>();

        public IEnumerable<int> GetReferencedIds()
        {
            return ReferencedIds;
        }
    }

    /// <summary>Where a plug-in reaches a print server: by its id or its address.</summary>
    public class PrintServerAccessPoint : DataObject
    {
        public string PrintServerID { get; set; }
        public string InetIPAddress { get; set; }
    }

    /// <summary>A Windows printer object on a print server.</summary>
    public class WindowsPrinter : DataObject
    {
        public string Name { get; set; }
        public string DriverName { get; set; }
        public string HostName { get; set; }
        public string Location { get; set; }
        public string Comment { get; set; }

        [Browsable(false)]
        public PSComDBClient DbClient
        {
            get { return AdminGlobal.DBClient; }
        }
    }

    public enum PSComDataSource
    {
        None,
        UserClients
    }

    public static class PSComDataSources
    {
        /// <summary>The source the object was read from (the overview deletes the objects of one source together):
        /// every data object of the console is read from the print server's database; none is a user client.</summary>
        public static PSComDataSource Group(this DataObject dataObject)
        {
            return PSComDataSource.None;
        }
    }

    /// <summary>Puts back the objects that could not be saved.</summary>
    public class Aborter
    {
        readonly Func<int, DataObject> findObject;
        readonly PSComDBClient dbClient;

        public Aborter(Func<int, DataObject> findObject, PSComDBClient dbClient)
        {
            this.findObject = findObject;
            this.dbClient = dbClient;
        }

        /// <summary>Reads the failed objects again from the database.</summary>
        public void RevertObjects(IEnumerable<DataObject> errors)
        {
            foreach (var failed in errors)
            {
                var refresh = (findObject(failed.Id) ?? failed) as IDatabaseRefreshAction;
                if (refresh != null)
                    refresh.Refresh(dbClient);
            }
        }
    }

    /// <summary>Saving a set of objects failed for the objects it names.</summary>
    public class ObjectSetException : Exception
    {
        public ObjectSetException(string message, IEnumerable<DataObject> errors) : base(message)
        {
            Errors = errors.ToList();
        }

        public List<DataObject> Errors { get; private set; }
    }

    public delegate void LogWritingDelegate(string message);

    /// <summary>Runs an action on each object of a set; gives the objects it failed on.</summary>
    public static class ExportProcessor
    {
        public static List<DataObject> ProcessObjectSet(IEnumerable<DataObject> dataObjects, Func<int, DataObject> findObject,
            Action<DataObject> process, Action<Exception> onError, LogWritingDelegate log)
        {
            var failures = new List<DataObject>();
            foreach (var dataObject in dataObjects.ToList())
            {
                try
                {
                    process(findObject(dataObject.Id) ?? dataObject);
                }
                catch (Exception x)
                {
                    failures.Add(dataObject);
                    onError(x);
                    if (log != null)
                        log(x.Message);
                }
            }
            return failures;
        }
    }

    /// <summary>An object that refers to another object of the database (a queue's source filter).</summary>
    public abstract class ReferenceObjectBase : DataObject
    {
        [Browsable(false)]
        public int ReferencedId { get; private set; }

        /// <summary>Reads the referenced object.</summary>
        public virtual void Get(int objectId, PSComDBClient dbClient)
        {
            ReferencedId = objectId;
        }
    }

    /// <summary>A queue's filter for the jobs of one source (a print server).</summary>
    public class QueueSourceFilter : ReferenceObjectBase
    {
        public string Source { get; set; }
    }

    public class FilterReferenceFactory
    {
        /// <summary>The reference objects of the tables whose rows refer to other rows.</summary>
        public static readonly Dictionary<Type, ReferenceObjectBase> INHERITED_TABLES = new Dictionary<Type, ReferenceObjectBase>
        {
            { typeof(QueueSourceFilter), new QueueSourceFilter() }
        };

        public object Create(string source)
        {
            return new QueueSourceFilter { Source = source };
        }
    }

    /// <summary>An object that is told when the sources it refers to were read again.</summary>
    public interface IRefreshPluginObject
    {
        void OnRefreshSource(ReferenceObjectBase source);
        void OnRefreshSourceExecuted();
    }

    /// <summary>A device with the refresh its online check asks for.</summary>
    public class ControlledDeviceSnmpRefresh
    {
        public ControlledDevice Device { get; set; }

        public int Id
        {
            get { return Device.Id; }
        }
    }
}
