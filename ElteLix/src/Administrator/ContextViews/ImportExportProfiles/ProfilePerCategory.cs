namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
  using System;
  using System.Data;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using ElteLix.Administrator.ContextViews.TypeConverters;
  using ElteLix.Administrator.ContextViews.UITypeEditors;
  using ElteLix.Administrator.Security;

  /// <summary>
  /// Profile details per category of record
  /// </summary>
  [ResourceDefinition(ReferenceType = "[Import-Export] Profiles")]
  public partial class ProfilePerCategory : DataObject, IListBoxItem
  {
    private ProfileDetail profileDetail;
    private string category;
    private int id;
    private string name;

    #region Constructors

    public ProfilePerCategory(IUnitProfile profile, string category)
    {
      this.Category = category;
      this.ProfileDetail = new ProfileDetail(profile, this.Category);
      this.Description = String.Format("Profile for {0} categories sales", category.ToString());
      this.IsActive = false;
    }
    #endregion

    #region Public Methods

    public override void Populate(DataRow dataRow)
    {
      this.PopulateImpl(dataRow);
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="ProfileDetail"/> is active.
    /// </summary>
    /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
    [PropertySortOrder(1), TypeConverter(typeof(YesNoTypeConverter)), Editor(typeof(EnumListBoxEditor<bool>), typeof(System.Drawing.Design.UITypeEditor))]
    public bool IsActive
    {
      get { return this.IsActiveGet(); }
      set { this.IsActiveSet(value); }
    }

    [PropertySortOrder(2)]
    public ProfileDetail ProfileDetail
    {
      get { return this.ProfileDetailGet(); }
      private set { this.ProfileDetailSet(value); }
    }

    /// <summary>
    /// Gets or sets the category.
    /// </summary>
    /// <value>The category.</value>
    [Browsable(false)]
    public string Category
    {
      get { return this.CategoryGet(); }
      private set { this.CategorySet(value); }
    }

    #endregion

    #region Public Methods

    public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
    {
      return this.GetInformationMessageImpl(propertyName, reason);
    }

    public override string ToString()
    {
      return this.ToStringGet();
    }

    public override bool HasErrorCondition()
    {
      return this.HasErrorConditionImpl();
    }
    #endregion

    #region Compare Methods
    public override bool HasPermission(string privilege)
    {
      return this.HasPermissionImpl(privilege);
    }

    public override ResourceObject GetResourceObject()
    {
      return this.GetResourceObjectImpl();
    }
    #region IListBoxItem Members

    int IListBoxItem.Id
    {
      get
      {
        return this.IdGet();
      }
      set
      {
        this.IdSet(value);
      }
    }

    string IListBoxItem.Name
    {
      get
      {
        return this.NameGet();
      }
      set
      {
        this.NameSet(value);
      }
    }

    string IListBoxItem.ListBoxDisplayName
    {
      get { return this.ListBoxDisplayNameGet(); }
    }

    #endregion
    #endregion
  }

  /// <summary>
  /// A collection of ProfileDetails per category
  /// </summary>
  public partial class PerCategoryDetailCollection : Collection<ProfilePerCategory>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public PerCategoryDetailCollection()
    {
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      return this.ToStringImpl();
    }
  }
}
