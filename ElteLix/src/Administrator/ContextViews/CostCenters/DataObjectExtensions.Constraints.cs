/*
 * The constraint properties of a data object (a cost centre's constraint lists): registered with the object,
 * and put back to unchanged with it; the object's modified state as the cost-centre actions set and reset it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ElteLix.Administrator.ContextViews.CostCenters;

namespace ElteLix.Administrator.ContextViews
{
    internal static partial class DataObjectExtensions
    {
        /// <summary>What a data object was told about its constraint properties.</summary>
        private class ConstraintState
        {
            public bool DynamicConstraintsUpdate;
            public bool AccessRightConstraintsUpdate;
            public bool CheckForModified;
            public readonly List<Func<ConstraintId>> Constraints = new List<Func<ConstraintId>>();
            public readonly List<ConstraintSQLGenerator.SQLTransformDelegate> Transforms = new List<ConstraintSQLGenerator.SQLTransformDelegate>();
        }

        private static readonly ConditionalWeakTable<DataObject, ConstraintState> constraintStates = new ConditionalWeakTable<DataObject, ConstraintState>();

        private static ConstraintState State(DataObject dataObject)
        {
            return constraintStates.GetOrCreateValue(dataObject);
        }

        /// <summary>Whether the object's constraint lists follow changes of the object (its category, charging model).</summary>
        public static void EnableDynamicConstraintsUpdate(DataObject dataObject, bool enable)
        {
            State(dataObject).DynamicConstraintsUpdate = enable;
        }

        /// <summary>Whether the object's constraint lists follow the administrator's access rights.</summary>
        public static void EnableAccessRightConstraintsUpdate(DataObject dataObject, bool enable)
        {
            State(dataObject).AccessRightConstraintsUpdate = enable;
        }

        /// <summary>Registers a constraint property of the object, with the change its lists' SQL gets (none for null).</summary>
        public static void AddPropertyConstraint<T>(DataObject dataObject, Func<T> property, ConstraintSQLGenerator.SQLTransformDelegate transform) where T : ConstraintId
        {
            ConstraintState state = State(dataObject);
            state.Constraints.Add(() => property());
            state.Transforms.Add(transform);
        }

        /// <summary>Whether a change of the object marks it modified.</summary>
        public static void SetCheckForModified(DataObject dataObject, bool check)
        {
            State(dataObject).CheckForModified = check;
        }

        /// <summary>Marks the object and its registered constraint lists unchanged.</summary>
        public static void ResetModified(this DataObject dataObject)
        {
            dataObject.IsDirty = false;
            foreach (Func<ConstraintId> constraint in State(dataObject).Constraints)
            {
                ConstraintId key = constraint();
                if (key != null)
                    key.Modified = false;
            }
        }

        /// <summary>Marks the object modified (or not) in the property and tells of the change.</summary>
        public static void SetModified(this DataObject dataObject, bool modified, string propertyName)
        {
            dataObject.IsDirty = modified;
            dataObject.OnPropertyChanged(propertyName);
        }

        /// <summary>The value of the property the getter reads.</summary>
        public static T GetPropertyValue<T>(this DataObject dataObject, Func<T> getter)
        {
            return getter();
        }
    }
}

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>The SQL of a constraint list.</summary>
    public static class ConstraintSQLGenerator
    {
        /// <summary>A change of a constraint list's SQL (its where filter).</summary>
        public delegate string SQLTransformDelegate(string sql);
    }
}
