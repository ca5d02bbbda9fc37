/*
 * Base for constraint rows that link a context object to another object by Id. The traits type T
 * sets the relationship direction and availability for every Constraint<T> of that T. The static
 * Populate methods of derived classes call EnsureTempTableIsPopulated before they query. Create
 * and Delete send the row's TempTableId and Id to ConstraintHelper.
 */
using System.ComponentModel;
using System.Data;
using ElteLix.Com;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public abstract partial class Constraint<T>
        : DataObject, IDatabaseCreateAction, IDatabaseDeleteAction
    #region Where
        where T
            : IConstraintTraits, new()
    #endregion Where
    {
        /// <summary>
        /// Static, so each closed type such as Constraint&lt;AvailableUserTraits&gt; has its own
        /// traits instance, built once from new T() and shared by all its objects.
        /// </summary>
        private static IConstraintTraits _traits = _traits = new T();
        public Constraint()
        {
        }
        /// <summary>
        /// The int temp table id is stored in the nullable TempTableId; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public Constraint(DataRow dataRow, int contextObjectId, int tempTableId)
            : base(dataRow)
        {
            ContextObjectId = contextObjectId;
            TempTableId = tempTableId;
        }

        [Browsable(false)]
        public int Id { get; protected set; }

        [Browsable(false)]
        public int ContextObjectId { get; private set; }

        [Browsable(false)]
        public int? TempTableId { get; private set; }

        /// <summary>
        /// The relationship type comes from the shared traits, so the same Id is written as
        /// Parent_To_Child or Child_To_Parent depending on T.
        /// </summary>
        public void Create(PSComDBClient dbClient)
        {
            #region Database
            PSComTable results = ConstraintHelper.CreateConstraintStoredProcedure(
                dbClient,
                TempTableId,
                (int)Constraint<T>.Traits.RelationshipType(),
                ContextObjectId,
                Id);
            #endregion Database
        }

        public void Delete(PSComDBClient dbClient)
        {
            #region Database
            PSComTable results = ConstraintHelper.DeleteConstraintStoredProcedure(
                dbClient,
                TempTableId,
                Id);
            #endregion Database
        }

        /// <summary>
        /// Acts only when the key has no TempTableId; when one is set, no procedure is called.
        /// </summary>
        protected static void EnsureTempTableIsPopulated(PSComDBClient dbClient, ConstraintId key)
        {
            ///////////////////////////////////
            // If TempTableId previously null, need to create the temp table
            ///////////////////////////////////
            if (!key.TempTableId.HasValue)
            {
                int tempTableId = ConstraintHelper.CreateConstraintsTemporaryTableStoredProcedure(key, dbClient);

                ///////////////////////////////////
                // Populate temp table with "Child" ids
                ///////////////////////////////////
                #region Database
                #region Where
                PSComTable results = ConstraintHelper.PopulateConstraintTemporaryTableStoredProcedure(
                    dbClient,
                    key.TempTableId,
                    (int)Constraint<T>.Traits.RelationshipType(),
                    key.ContextObjectId);
                #endregion Where
                #endregion Database
            }
        }

        protected static IConstraintTraits Traits
        {
            // Since the field is static, replacing the traits changes them for every Constraint<T>
            // object of the same T.
            set { Constraint<T>._traits = value; }
            get { return Constraint<T>._traits; }
        }
    }
}
