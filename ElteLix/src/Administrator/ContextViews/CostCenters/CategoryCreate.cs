/*
 * Drives creation of a new Category from the insert form. The selection constructor pre-fills the
 * charging model, and Create checks that the binding source holds this object. For group creates,
 * Create also picks a database-model cost center with Number 0 from the CostCenterNode child list
 * before handing over to the base create. InsertedChildObjects wraps that cost center in a
 * CostCenterNode, which Category.Update walks when pushing charge rates. While editing, changed
 * flags or a changed model switch which child lists are enabled, and list-box filters narrow
 * question groups and cost centers to this category's settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using ElteLix.Uniprint.BaseComClient;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.QuestionGroups;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// Represents object creation for a Category data structure 
    /// </summary>
    /// <remarks>
    /// A <see cref="CategoryCreate" /> represents object creation for a Category object
    /// </remarks>
    [Security.ResourcePermissions(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Charging Models", Name = null, Privileges = "Update,Read")]
    [AdministratorHelpTopic( 20060 )]
    [SRDisplayName( "Category.Insert.DisplayName" )]
    public class CategoryCreate : Category, IDatabaseCreateGroupAction, IDatabaseCreateAction, IPropertyGridOnPropertyChanged, UITypeEditors.IListBoxItemPredication
    {
        // If we're creating in background as part of a group create, we need to grab a dummy database CC object for the child creates.
        protected CostCenter dummyCostCenter = null;

        public CategoryCreate()
        {
        }

        public CategoryCreate(IEnumerable<DataObject> selectedObjects)
        {
            RootCategory = false;

            // The delegate fills ChargingModel only while it is still null, from the one
            // ChargingModel in the selection. One selected model is assigned, none leaves null,
            // and two make SingleOrDefault throw InvalidOperationException.
            this.ApplyBulkChanges(delegate(CategoryCreate category)
            {
                if (category.ChargingModel == null)
                {
                    ChargingModel model = selectedObjects.OfType<ChargingModel>()
                        .Where(cm => cm != null)
                        .SingleOrDefault();
                    if (model != null)
                    {
                        category.ChargingModel = selectedObjects
                            .OfType<ChargingModel>()
                            .Where(cm => cm != null)
                            .Single();
                    }
                }
            });
        }

        public void Create(PSComDBClient dbClient)
        {
            // Create may run only while this very object is the binding source's current item;
            // anything else throws before any lookup.
            if ( ( AdminBindingSource == null ) || ( AdminBindingSource.Current == null ) ||
                ( ReferenceEquals( AdminBindingSource.Current, this ) == false ) )
                throw new InvalidOperationException( "BindingSource is either not set or not valid" );

            // Current is this object and the class implements IDatabaseCreateGroupAction, so the
            // search runs whenever dummyCostCenter is still null. Once found, the cost center is
            // kept for later calls on the same instance.
            if ( ( dummyCostCenter == null ) && ( AdminBindingSource.Current is IDatabaseCreateGroupAction ) )
            {

                // We need to grab a dummy child database dbo for all the children (costcenter) that we create

                BindingSource bindingSource = AdminFolderObject.Children[ "CostCenterNode" ].FormManager.DataSource;

                if ( bindingSource == null )
                    throw new InvalidOperationException( "bindingSource is null" );

                // Asks for a reload when the child list has not been loaded, so the search below
                // has cost centers to look at.
                if ( bindingSource.CurrencyManager.List == null )
                {
                    bindingSource.ReLoadDataFromServer();
                }

                // The first CostCenter of database-model type with Number 0 wins; when none exists
                // dummyCostCenter stays null.
                foreach ( DataObject dataObject in bindingSource.List )
                {
                    var costCenter = dataObject as CostCenter;
                    if ( costCenter == null )
                    {
                        continue;
                    }
                    if ( costCenter.CostCenterType == CostCenter.CostCenterTypeEnum.CCTypeDatabaseModel )
                    {
                        if ( costCenter.Number == 0 )
                        {
                            dummyCostCenter = costCenter;
                            break;
                        }
                    }                    
                }
            }

            base.Create(dbClient);
        }

        public System.Collections.Generic.IList<DataObject> InsertedChildObjects()
        {
            System.Collections.Generic.IList<DataObject> objects = new System.Collections.Generic.List<DataObject>();
            // Always returns exactly one node, built from dummyCostCenter even if the search found
            // nothing.
            objects.Add( new CostCenterNode( dummyCostCenter, false ) );

            return objects;
        }

        public List<string> PropertyGridOnPropertyChanged( object sender, System.Windows.Forms.PropertyValueChangedEventArgs e )
        {
            // Matches by display-name text, so these four strings must equal the names the grid
            // shows. Any other change leaves the child actions alone, and the returned list is
            // always empty.
            if ( e.ChangedItem.PropertyDescriptor.DisplayName == "Charging Model" ||
                e.ChangedItem.PropertyDescriptor.DisplayName == "Enable User Constraints" ||
                e.ChangedItem.PropertyDescriptor.DisplayName == "Enable User Group Constraints" ||
                e.ChangedItem.PropertyDescriptor.DisplayName == "Enable Parent Cost Center Constraints" )
                this.EnableOrDisableParentCostCenterConstraints();
            return new List<string>();            
        }

        public override string SRRootName
        {
            get
            {
                return "Category";
            }
        }

        public Func<object, bool> ListBoxItemPredication( ITypeDescriptorContext context, Type listType, ref string filterDescription )
        {
            // The filter description is always cleared, whatever the list type.
            filterDescription = "";

            if ( listType == typeof( QuestionGroup ) )
            {
                // A group passes only when its ChargingModel == this category's; a group without a
                // model passes only while this category has none either.
                return source =>
                {
                    var questionGroup = source as QuestionGroup;
                    return ( questionGroup != null ) && ( questionGroup.ChargingModel == this.ChargingModel );
                };
            }

            if ( listType == typeof( CostCenter ) )
            {
                // A cost center with an EndUser passes only while EnableUserConstraints is on, and
                // one with an EndUserGroup only while EnableUserGroupConstraints is on. E.g. with
                // both flags off, only cost centers having neither pass.
                return source =>
                {
                    var costCenter = source as CostCenter;
                    return ( costCenter != null ) &&
                        ( this.EnableUserConstraints || ( costCenter.EndUser == null ) ) &&
                        ( this.EnableUserGroupConstraints || ( costCenter.EndUserGroup == null ) );
                };
            }

            // Any other list type gets null.
            return null;
        }

        private void EnableOrDisableParentCostCenterConstraints()
        {
            // Each child type and its SplitInfo entry get the same toggle. The parent flag drives
            // CostCenterConstraintList, the user group flag the two group lists and the user flag
            // the two user lists, while a charging model with Id 1 turns QuestionGroupCategory
            // off. Only this first lookup is checked for null; the later lookups and ChildrenInfo
            // keys must exist.
            var child = GetChildDataObjectType( "CostCenterConstraintList" );
            if ( child != null )
            {
                // The flags are read once so every toggle below uses the same values.
                var user = this.EnableUserConstraints;
                var userGroup = this.EnableUserGroupConstraints;
                var parent = this.EnableParentCostCenterConstraints;

                child.EnableAction = parent ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;
                this.SplitInfo.ChildrenInfo[ "CostCenterConstraintList" ].EnableAction = parent ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;

                child = GetChildDataObjectType( "QuestionGroupCategory" );
                child.EnableAction = ( this.ChargingModel != null && this.ChargingModel.Id == 1 ) ? DataObject.DataObjectSplitInfo.SplitToggle.No : DataObject.DataObjectSplitInfo.SplitToggle.Yes;
                this.SplitInfo.ChildrenInfo[ "QuestionGroupCategory" ].EnableAction = ( this.ChargingModel != null && this.ChargingModel.Id == 1 ) ? DataObject.DataObjectSplitInfo.SplitToggle.No : DataObject.DataObjectSplitInfo.SplitToggle.Yes;

                child = GetChildDataObjectType( "CategoryUsergroupConstraintList" );
                child.EnableAction = userGroup ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;
                this.SplitInfo.ChildrenInfo[ "CategoryUsergroupConstraintList" ].EnableAction = userGroup ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;

                child = GetChildDataObjectType( "CategoryUserConstraintList" );
                child.EnableAction = user ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;
                this.SplitInfo.ChildrenInfo[ "CategoryUserConstraintList" ].EnableAction = user ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;

                child = GetChildDataObjectType( "CategoryEquitrackUserConstraintList" );
                child.EnableAction = user ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;
                this.SplitInfo.ChildrenInfo[ "CategoryEquitrackUserConstraintList" ].EnableAction = user ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;

                child = GetChildDataObjectType( "CategoryEquitrackGroupConstraintList" );
                child.EnableAction = userGroup ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;
                this.SplitInfo.ChildrenInfo[ "CategoryEquitrackGroupConstraintList" ].EnableAction = userGroup ? DataObject.DataObjectSplitInfo.SplitToggle.Yes : DataObject.DataObjectSplitInfo.SplitToggle.No;
            }
        }
    }
}
