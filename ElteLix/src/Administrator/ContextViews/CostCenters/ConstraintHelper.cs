/*
 * The cost-centre constraint engine that the constraint classes and CostCenter call: the server's
 * constraint procedures (create, delete, the temporary table and its selections), the constraint
 * objects registered per ConstraintId while a cost centre is edited, and the ids handed to the
 * cost-centre procedures. The temporary table of a ConstraintId is the one ConstraintId.GetTempTableId
 * asks the server for.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public class ConstraintHelper
    {
        private readonly Dictionary<ConstraintId, List<object>> registered = new Dictionary<ConstraintId, List<object>>();

        public static PSComTable CreateConstraintStoredProcedure(PSComDBClient dbClient, int? tempTableId, int relationshipType, int contextObjectId, int id)
        {
            return dbClient.Execute("ConstraintCreate", tempTableId, relationshipType, contextObjectId, id);
        }

        public static PSComTable DeleteConstraintStoredProcedure(PSComDBClient dbClient, int? tempTableId, int id)
        {
            return dbClient.Execute("ConstraintDelete", tempTableId, id);
        }

        public static int CreateConstraintsTemporaryTableStoredProcedure(ConstraintId key, PSComDBClient dbClient)
        {
            return key.GetTempTableId(dbClient);
        }

        /// <summary>Fills the temporary table with the ids constrained to the parent today.</summary>
        public static PSComTable PopulateConstraintTemporaryTableStoredProcedure(PSComDBClient dbClient, int? tempTableId, int relationshipType, int parentId)
        {
            return dbClient.Execute("ConstraintPopulateTemp", tempTableId, relationshipType, parentId);
        }

        /// <summary>The groups of the temporary table: the selected ones (available 0) or the others (available 1).</summary>
        public static PSComTable SelectGroupNESConstraintsStoredProcedure(PSComDBClient dbClient, int? tempTableId, int available)
        {
            return dbClient.Execute("ConstraintSelectGroups", tempTableId, available);
        }

        /// <summary>The ids selected in the temporary table of the key (read from the server on first use).</summary>
        internal static List<int> SelectedIds(PSComDBClient dbClient, ConstraintId key)
        {
            if (!key.TempTableId.HasValue)
                PopulateConstraintTemporaryTableStoredProcedure(dbClient, key.GetTempTableId(dbClient), 0, key.ContextObjectId);
            return dbClient.Execute("ConstraintSelected", key.TempTableId).Rows.Cast<PSComRow>().Select(r => r.GetInt32(0)).ToList();
        }

        /// <summary>The constraint object of the key's available type, made and registered on first use.</summary>
        public IConstraint Register(ConstraintId key)
        {
            List<object> objects;
            if (!registered.TryGetValue(key, out objects))
            {
                var constraint = Activator.CreateInstance(key.AvailableObjectType);
                var keyed = constraint as IConstraint;
                if (keyed != null) keyed.Key = key;
                registered.Add(key, objects = new List<object> { constraint });
            }
            return (IConstraint)objects[0];
        }

        public IEnumerable<object> Objects(ConstraintId key)
        {
            if (key == null)
                return Enumerable.Empty<object>();   // a property the insert form reset: no constraint
            Register(key);
            return registered[key];
        }

        /// <summary>Sends the selections of every registered constraint that changed to its temporary table.</summary>
        public void UpdateObjects(PSComDBClient dbClient)
        {
            foreach (var pair in registered.Where(p => p.Key.Modified))
            {
                foreach (IConstraint constraint in pair.Value.OfType<IConstraint>())
                {
                    int tempTableId = pair.Key.GetTempTableId(dbClient);
                    dbClient.Execute("ConstraintClearSelected", tempTableId);
                    foreach (IConstraint selected in constraint.SelectedObjects)
                        dbClient.Execute("ConstraintCreate", tempTableId, (int)ConstraintsRelationshipType.Child_To_Parent, pair.Key.ContextObjectId, selected.Id);
                }
            }
        }
    }

    /// <summary>The cost-centre constraints of a temporary table.</summary>
    public static class CostCenterConstraintsHelper
    {
        public static PSComTable SelectCostCenterConstraints(PSComDBClient dbClient, int? tempTableId, int available, int relationshipType, int parentId, int includeCategories, string whereFilter)
        {
            return dbClient.Execute("ConstraintSelectCostCenters", tempTableId, available, relationshipType, parentId, includeCategories, whereFilter);
        }
    }

    public interface IConstraint
    {
        int Id { get; }
        ConstraintId Key { get; set; }
        IEnumerable<IConstraint> SelectedObjects { get; }
        void UpdateDataObjectProperties();
    }

    /// <summary>A selected id of a constraint.</summary>
    public class ConstraintSelection : IConstraint
    {
        public ConstraintSelection(int id) { Id = id; }
        public int Id { get; private set; }
        public ConstraintId Key { get; set; }
        public IEnumerable<IConstraint> SelectedObjects { get { return Enumerable.Empty<IConstraint>(); } }
        public void UpdateDataObjectProperties() { }
    }

    public class ConstraintEditCollection : Collection<IConstraint>
    {
        public ConstraintEditCollection() { }
        public ConstraintEditCollection(IList<IConstraint> list) : base(list) { }
        public ConstraintEditCollection ReadOnlyVersion { get { return new ConstraintEditCollection(this.ToList()); } }
    }

    public abstract partial class Constraint<T> : IConstraint
    {
        private ConstraintEditCollection _selected;
        private List<int> _original;

        [System.ComponentModel.Browsable(false)]
        public ConstraintId Key { get; set; }

        /// <summary>The selections of the key's temporary table, as edited here.</summary>
        [System.ComponentModel.Browsable(false)]
        public ConstraintEditCollection SelectedConstraints
        {
            get
            {
                if (_selected == null)
                {
                    using (var dbClient = new PSComDBClient())
                        _original = Key == null ? new List<int>() : ConstraintHelper.SelectedIds(dbClient, Key);
                    _selected = new ConstraintEditCollection(_original.Select(id => (IConstraint)new ConstraintSelection(id)).ToList());
                }
                return _selected;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public IEnumerable<IConstraint> SelectedObjects { get { return SelectedConstraints; } }

        /// <summary>Drops the selections that the server no longer lists as selectable for the key.</summary>
        public void RemoveInvalidSelections()
        {
            if (Key == null) return;
            List<int> valid;
            using (var dbClient = new PSComDBClient())
                valid = ConstraintHelper.SelectedIds(dbClient, new ConstraintId(Key.SelectedObjectType, Key.AvailableObjectType, Key.ContextObjectId, Key.HasConstraints))
                    .Concat(_original ?? new List<int>()).ToList();
            foreach (IConstraint invalid in SelectedConstraints.Where(c => !valid.Contains(c.Id)).ToList())
            {
                SelectedConstraints.Remove(invalid);
                Key.Modified = true;
            }
        }

        /// <summary>Reads the selections again from the server (after the cost centre was saved).</summary>
        public void UpdateDataObjectProperties()
        {
            UndoAllChanges();
        }

        public void UndoAllChanges()
        {
            _selected = null;
            if (Key != null) Key.Modified = false;
        }
    }

    public static class ConstraintIdExtensions
    {
        public static DataTable AsDataTable(this PSComTable table)
        {
            return table.ToDataTable();
        }

        /// <summary>
        /// The constraint types of a ConstraintIdOf are its type arguments, so the known types need no upgrade here.
        /// </summary>
        public static void ResolveKnownConstraintType(this ConstraintId key, Type availableConstraintType, Type selectedConstraintType)
        {
        }

        public static IConstraint RegisteredObject<TContext>(this ConstraintId key, ConstraintHelper constraintHelper)
        {
            return constraintHelper.Register(key);
        }

        public static IEnumerable<TConstraint> GetConstraintsOfType<TConstraint>(this ConstraintId key, ConstraintHelper constraintHelper)
        {
            return constraintHelper.Objects(key).OfType<TConstraint>();
        }

        /// <summary>The id the cost-centre procedures take for the constraint: its temporary table, when one was made,
        /// else the constraint it was read with (none for a new object).</summary>
        public static int? GetId(this ConstraintId key, ConstraintHelper constraintHelper)
        {
            if (key == null)
                return null;
            constraintHelper.Register(key);
            return key.TempTableId ?? (key.ContextObjectId == 0 ? (int?)null : key.ContextObjectId);
        }

        public static ConstraintIdOf<TAvailable, TSelected> Of<TAvailable, TSelected>(DataRow dataRow, string idColumn, string typeColumn)
        {
            if (dataRow == null || !dataRow.Table.Columns.Contains(idColumn) || dataRow[idColumn] is DBNull)
                return new ConstraintIdOf<TAvailable, TSelected>(0, false);
            return new ConstraintIdOf<TAvailable, TSelected>(Convert.ToInt32(dataRow[idColumn]),
                dataRow.Table.Columns.Contains(typeColumn) && !(dataRow[typeColumn] is DBNull));
        }
    }

    /// <summary>A constraint property whose selections are read again after the server changed them.</summary>
    public interface IConstraintRegistry
    {
        void UpdateConstraintSelections();
        DataObject RegisteredObject<TContext>();
    }

    public partial class CostCenter
    {
        /// <summary>Runs a change of this cost centre on the server, through a client of the console's connection.</summary>
        protected void Change(Action<PSComDBClient> change)
        {
            using (var dbClient = new PSComDBClient())
                change(dbClient);
        }

        /// <summary>The cost centre's place in its unique column, the id, which orders and identifies it last.</summary>
        [System.ComponentModel.Browsable(false)]
        public int UniqueColumnIndex
        {
            get { return this.Id; }
        }
    }

    /// <summary>The constraint types of the user and group constraints.</summary>
    public static class ConstraintUserEx
    {
        public static class AvailableUserTraits { public static readonly Type ConstraintType = typeof(ConstraintUser<CostCenters.AvailableUserTraits>); }
        public static class SelectedUserTraits { public static readonly Type ConstraintType = typeof(ConstraintUser<CostCenters.SelectedUserTraits>); }
    }

    public static class ConstraintGroupEx
    {
        public static class AvailableUserGroupTraits { public static readonly Type ConstraintType = typeof(ConstraintGroup<CostCenters.AvailableUserGroupTraits>); }
        public static class SelectedUserGroupTraits { public static readonly Type ConstraintType = typeof(ConstraintGroup<CostCenters.SelectedUserGroupTraits>); }
    }

    public partial class ConstraintUserGrantSelected
    {
        public static readonly Type ConstraintType = typeof(ConstraintUserGrantSelected);
    }

    public partial class ConstraintCostCenter<T>
    {
        public static Type RegisteredConstraintType { get { return typeof(ConstraintCostCenter<T>); } }
    }
}
