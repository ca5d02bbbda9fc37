/*
 * Extends CostCenter with the state and behaviour of the insert form. The constructor picks a
 * charging model from the selected objects or the unique objects and assigns it to
 * CostCenterChargingModel, whose setter runs UpdateCategories to drop category constraint
 * selections that are no longer valid. Create sends the fields to CostCenter::Insert, applies the
 * constraint changes through the shared ConstraintHelper and reloads from the returned row. The
 * remaining members shape the property grid: a category list limited to root categories, and the
 * properties to refresh when the charging model changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
  [AdministratorHelpTopic(41060)]
  [SRDisplayName("CostCenter.Insert.DisplayName")]
  [ResourcePermissions(System.Security.Permissions.SecurityAction.Demand, Name = null, ReferenceType = "Context:Charging Models", Privileges = "Update,Read")]
  public class CostCenterCreate : CostCenter, IDatabaseCreateAction, UITypeEditors.IListBoxItemPredication, IPropertyGridOnPropertyChanged
  {
    /// <summary>
    /// The charging model chosen in the insert form; it is separate from the inherited
    /// ChargingModel and is the value Create sends. DummyItem is stored as null.
    /// </summary>
    private ChargingModel _costCenterChargingModel;

    [PropertySortOrder(2)]
    [System.ComponentModel.MergableProperty(false)]
    [SRCategory("CostCenter.Category.General")]
    [System.ComponentModel.TypeConverter(typeof(TypeConverters.ListBoxItemTypeConverter<ChargingModel>))]
    [System.ComponentModel.Editor(typeof(UITypeEditors.ListBoxEditor<ChargingModel>), typeof(UITypeEditor))]
    public ChargingModel CostCenterChargingModel
    {
      get {
        return this._costCenterChargingModel ?? ChargingModel.DummyItem;
      }
      set
      {
        if (this._costCenterChargingModel != value)
        {
          if (value == ChargingModel.DummyItem)
            value = null;
          this._costCenterChargingModel = value;
          this.OnPropertyChanged();
        }

        // Runs on every assignment, even when the value is unchanged.
        this.UpdateCategories();
      }
    }

    #region Construction
    public CostCenterCreate()
      : this(null)
    {}

    public CostCenterCreate(IEnumerable<DataObject> selectedObjects):base() {
      this.ApplyBulkChanges((costCenter) => {
        // Explicit selections must all be ChargingModel instances, since Cast throws otherwise;
        // without them, the ChargingModel entries among UniqueObjects are used. Dummy items are
        // dropped and the first remaining model wins; if none remains, DummyItem is assigned,
        // which the setter stores as null.
        IEnumerable<ChargingModel> chargingModels = selectedObjects != null ? selectedObjects.Cast<ChargingModel>() : costCenter.UniqueObjects.OfType<ChargingModel>();
        chargingModels = chargingModels.Where(cm => cm.IsDummyItem == false);

        if (chargingModels.Any()) {
          costCenter.CostCenterChargingModel = chargingModels.First();
        } else {
          costCenter.CostCenterChargingModel = ChargingModel.DummyItem;
        }
      }

      );
    }

    #endregion
    #region ExtendedDatabaseOperations - Create

    public virtual void Create(PSComDBClient dbClient)
    {
      ConstraintHelper constraintHelper = new ConstraintHelper();
      // Insert takes the grant as a flag, true only for cost_center_grant, whereas Update sends
      // the raw grant type.
      bool isGrant = (this._grantApplied == (short)GrantTypeEnum.cost_center_grant);
      // The scope goes in as the last parameter and is read back by PopulateGroupFromResultCode
      // after the insert.
      ResultCode.Scope scope = ResultCode.NewScope();
      DataTable result = dbClient.Execute("CostCenter::Insert(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)", 
                                        (this._costCenterChargingModel == null) ? DbValue.NULL : this._costCenterChargingModel.Id.DbValue(),
                                        this.DBCategoryID.DbValue(),
                                        this._name.DbValue(),
                                        this._description.DbValue(),
                                        ((int)this._active).DbValue(),
                                        this._userConstraintId.GetId(constraintHelper).DbValue(),
                                        this._childCategoryConstraintId.GetId(constraintHelper).DbValue(),
                                        this._userGrantConstraintId.GetId(constraintHelper).DbValue(),
                                        this._userGroupConstraintId.GetId(constraintHelper).DbValue(),
                                        isGrant.DbValue(),
                                        this._grantAmount.DbValue(),
                                        (this._rate != null) ? this._rate.Id.DbValue() : DbValue.NULL,
                                        scope.DbValue()
                                        ).FirstOrDefault();
      constraintHelper.UpdateObjects(dbClient);

      this.PopulateGroupFromResultCode(scope);
      if (result != null) {
        // Loads the id, timestamp and other fields from the first returned row.
        this.Populate(result.Rows[0]);
      }
    }
    #endregion
    /// <summary>
    /// DataObject Overrides
    /// </summary>
    public override string SRRootName
    {
      get { return "CostCenter"; }
    }


    /// <summary>
    /// ListBoxEditor predication method
    /// This combox selection only permitted for root categories.
    /// </summary>
    public Func<object,bool> ListBoxItemPredication(System.ComponentModel.ITypeDescriptorContext context, Type listType, ref string filterDescription)
    {
      // Root categories are those with no ParentId or whose ParentCategory does not resolve.
      IEnumerable<Category> categories = Cache.FindObjects<Category>().Where(category => category.ParentId == null || category.ParentCategory == null);
      BindingList<Category> categoryBindingList = new BindingList<Category>(categories.ToList());

      UITypeEditors.ListBoxEditor<Category> listBoxEditor = (UITypeEditors.ListBoxEditor<Category>)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
      String oldFilter = listBoxEditor.NewFilter.GetDescription();
      if ( oldFilter != null)
        oldFilter = " (filter: " + oldFilter + ")";

      // The filter is set on the editor itself, and the method returns null rather than a per-item
      // predicate. A previous filter's description is appended in parentheses; with no previous
      // filter only the new description is used.
      listBoxEditor.NewFilter = new UITypeEditors.ListBoxEditor<Category>.SatisfiedBy(delegate(Object obj) { return categoryBindingList.Contains(obj as Category) == true; });

      filterDescription = SR.GetString("Context.Category.ListBoxFilterDescription") + oldFilter;
      return null;
    }

    /// <summary>
    /// private helper method used to guarantee that the category property will always be set to a selected charging model's category
    /// </summary>
    private void UpdateCategories()
    {
      ConstraintHelper constraintHelper = new ConstraintHelper();
      // Child selections are simply pruned. For each parent constraint, if pruning leaves nothing
      // selected while the collection read beforehand was non-empty, every change is undone so the
      // parent selection is not left empty.
      foreach (ConstraintCostCenter<AvailableChildTraits> constraintChild in this._childCategoryConstraintId.GetConstraintsOfType<ConstraintCostCenter<AvailableChildTraits>>(constraintHelper))
      {
        constraintChild.RemoveInvalidSelections();
      }
      foreach (ConstraintCostCenter<AvailableParentTraits> constraintParent in this._parentCategoryConstraintId.GetConstraintsOfType<ConstraintCostCenter<AvailableParentTraits>>(constraintHelper))
      {
        ConstraintEditCollection remainingConstraints = constraintParent.SelectedConstraints.ReadOnlyVersion;
        constraintParent.RemoveInvalidSelections();
        if ((constraintParent.SelectedObjects.Count() == 0) && (remainingConstraints.Count != 0)) {
          constraintParent.UndoAllChanges();
        }
      }

    }

    /// <summary>
    /// The rather un-dynamic property grid event handler method
    /// specifically required and for future expansion of charging model behavior
    /// </summary>
    public List<String> PropertyGridOnPropertyChanged(Object sender, PropertyValueChangedEventArgs e)
    {
      List<string> propslist = new List<string>();
      // Only a change to CostCenterChargingModel asks the grid to refresh UserConstraintId and
      // UserGrantConstraintId and resets the grant property's mergable state; any other change
      // returns an empty list.
      if (e.ChangedItem.PropertyDescriptor.Name == "CostCenterChargingModel")
      {
        propslist.Add(TypeDescriptor.GetProperties(this)["UserConstraintId"].Name);
        propslist.Add(TypeDescriptor.GetProperties(this)["UserGrantConstraintId"].Name);
        this.ResetMergableProperty(TypeDescriptor.GetProperties(this)["UserGrantConstraintId"]);
      }

      return propslist;
    }
  }
}
