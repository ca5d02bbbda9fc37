using System;
using System.Linq;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{    
    /// <summary>
    /// A helper class which holds the temporary table id for a constrained list editor.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(CollectionConverter))]
    // When adding a new constraint, you also need to add an alias for them with the [TypeConverter] attribute above
    public class ConstraintId
    {
        private Type _availableObjectType;
        private Type _selectedObjectType;
        private int _contextObjectId;
        private bool _modified;
        private int? _tempTableId;
        private bool _hasConstraints;
        private string _availablePropertyName;
        private string _selectedPropertyName;

        public ConstraintId( Type availableObjectType, Type selectedObjectType, int contextObjectId, bool hasConstraints )
        {
            this.AvailableObjectType = availableObjectType;
            this.SelectedObjectType = selectedObjectType;
            this.ContextObjectId = contextObjectId;
            this.HasConstraints = hasConstraints;
        }

        /// <summary>
        /// Copy a ConstraintId.
        /// </summary>
        /// <remarks>
        /// Useful when temporarly setting a property of a constraint to another ConstraintId and
        /// later reverting to it.
        /// </remarks>
        /// <param name="rhs">The ConstraintId being copied.</param>
        public ConstraintId( ConstraintId rhs )
        {
            this.AvailableObjectType = rhs.AvailableObjectType;
            this.SelectedObjectType = rhs.SelectedObjectType;
            this.ContextObjectId = rhs.ContextObjectId;
            this.TempTableId = rhs.TempTableId;
            this.Modified = rhs.Modified;
            this.HasConstraints = rhs.HasConstraints;
            this.AvailablePropertyName = rhs.AvailablePropertyName;
            this.SelectedPropertyName = rhs.SelectedPropertyName;
        }

        /// <summary>
        /// Resets the table id to null and resets modified flag.
        /// </summary>
        public void Reset()
        {
            this.TempTableId = null;
            this.Modified = false;
        }

        /// <value>
        /// The type of object that will be listed in the available list.
        /// </value> 
        public Type AvailableObjectType
        {
            get { return _availableObjectType; }
            private set { _availableObjectType = value; }
        }

        /// <value>
        /// The type of the object that will be listed in the selected list.
        /// </value>
        public Type SelectedObjectType
        {
            get { return _selectedObjectType; }
            private set { _selectedObjectType = value; }
        }

        public int ContextObjectId
        {
            get { return _contextObjectId; }
            private set { _contextObjectId = value; }
        }

        public bool Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        public int? TempTableId
        {
            get { return _tempTableId; }
            private set { _tempTableId = value; }
        }

        public bool HasConstraints
        {
            get { return _hasConstraints; }
            private set { _hasConstraints = value; }
        }

        /// <summary>
        /// Gets the temporary constraint table id, requesting it from the database on first use.
        /// <returns>the temp table id.</returns>
        /// </summary>
        public int GetTempTableId( PSComDBClient dbClient )
        {
            if ( !TempTableId.HasValue )
            {
                TempTableId = PSComSO.Security.Admin.AdministratorNet.DbGetMultiConstraintTempTable(
                    dbClient.ClientID,
                    ContextObjectId,
                    PSComSO.Constants.ClassType[ AvailableObjectType ],
                    PSComSO.Constants.ClassType[ SelectedObjectType ] );
            }

            return TempTableId.Value;
        }

        /// <value>
        /// The name of the property used as a foreign key for the available type.
        /// </value>
        public string AvailablePropertyName
        {
            get { return _availablePropertyName; }
            set { _availablePropertyName = value; }
        }

        public string SelectedPropertyName
        {
            get { return _selectedPropertyName; }
            set { _selectedPropertyName = value; }
        }

        /// <value>
        /// The resource objects the lists are narrowed to, as XML; null for all.
        /// </value>
        public string ResourceObjectXml { get; set; }

        /// <value>
        /// The server's name for the type of the objects listed as available.
        /// </value>
        public string ResourceType
        {
            get { return PSComSO.Constants.ClassType[ AvailableObjectType ]; }
        }
    }

    public class ConstraintIdOf<AvailableType, SelectedType> : ConstraintId, System.Collections.Generic.IEnumerable<AvailableType>, CostCenters.IConstraintRegistry
    {
        private System.Collections.Generic.List<AvailableType> _constraints;

        public ConstraintIdOf( int contextObjectId, bool hasConstraints )
            : base( typeof(AvailableType), typeof(SelectedType), contextObjectId, hasConstraints )
        {
        }
        
        /// <summary>
        /// Copy a ConstraintId.
        /// </summary>
        /// <remarks>
        /// Useful when temporarly setting a property of a constraint to another ConstraintId and
        /// later reverting to it.
        /// </remarks>
        /// <param name="rhs">The ConstraintId being copied.</param>
        public ConstraintIdOf( ConstraintIdOf<AvailableType, SelectedType> rhs )
            : base( rhs )
        {
        }

        /// <summary>
        /// The constraint of the available type that edits this key's selections (made on first use).
        /// </summary>
        public System.Collections.Generic.IEnumerator<AvailableType> GetEnumerator()
        {
            if ( _constraints == null )
            {
                AvailableType constraint = Activator.CreateInstance<AvailableType>();
                var keyed = constraint as CostCenters.IConstraint;
                if ( keyed != null )
                    keyed.Key = this;
                _constraints = new System.Collections.Generic.List<AvailableType> { constraint };
            }
            return _constraints.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Reads the selections of the key's constraints again (the server changed them).
        /// </summary>
        public void UpdateConstraintSelections()
        {
            foreach ( CostCenters.IConstraint constraint in this.OfType<CostCenters.IConstraint>() )
                constraint.UpdateDataObjectProperties();
        }

        /// <summary>
        /// The constraint of the available type, as the data object it is.
        /// </summary>
        public DataObject RegisteredObject<TContext>()
        {
            return this.OfType<DataObject>().FirstOrDefault();
        }
    }
}
