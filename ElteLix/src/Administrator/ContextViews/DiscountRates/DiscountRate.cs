/*
 * Models a discount rate schedule (an id, a name, a row timestamp and a collection of rate breaks)
 * shown in a property grid and list boxes and stored through the database client under the
 * "DiscountRate" key. Refresh, Update and Delete each hand a lambda naming that key to same-named
 * base helpers, and Populate fills the fields from a fetched row. DiscountRateCreate derives from
 * it to add Create under its own permission demand and help topic. A schedule with no rate breaks
 * reports an error condition.
 */
namespace ElteLix.Administrator.ContextViews.DiscountRates
{
  using System;
  using DataObject = ElteLix.Administrator.ContextViews.DataObject;
  using System.Windows.Forms;
  using System.Data;
  using System.Drawing.Design;
  using System.ComponentModel;
  using System.Security.Permissions;

  using Com = ElteLix.Com;
  using ElteLix.Administrator.Security;
  using ElteLix.Administrator.StringResources;
  using ElteLix.Administrator.ContextViews;
  using ElteLix.Administrator.ContextViews.TypeConverters;
  using ElteLix.Administrator.ContextViews.UITypeEditors;
  using ElteLix.Uniprint.BaseComClient;


  [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
  [ResourceDefinition(ReferenceType="Context:Discount Rate Schedules")]
  public partial class DiscountRate : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow
  {
    byte[] _timestamp;
    int _id;
    string _name;
    DiscountRateBreakCollection _rates = new DiscountRateBreakCollection();

    public DiscountRate()
      : this(null)
    {
    }

    public DiscountRate(DataRow dataRow)
      : base(dataRow)
    {
      // Every instance gets this property help topic, including one built with no row.
      PropertyHelpTopicAttribute.Set(this, 24785);      
    }

    public override void Populate(DataRow dataRow)
    {
      base.Populate(dataRow);
      // Id is not browsable and Name is read-only in the grid, so the base fills neither.
      Id = Convert.ToInt32(dataRow["Id"]);
      // The as cast turns DBNull into a null name.
      Name = dataRow["Name"] as string;
      // Tables that lack the RateBreaks column leave the rate breaks as they stood.
      if (dataRow.Table.Columns.Contains("RateBreaks"))
        RateBreaks = dataRow["RateBreaks"] as string;
    }

    [Browsable(false)]
    public byte[] Timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }

    [Browsable(false)]
    public int Id
    {
      get { return _id; }
      set { _id = value; }
    }
    
    [PropertySortOrder(1)]
    [SRCategory("DiscountRate.Category.General")]
    [ReadOnly(true)]
    [DataObjectEntry(Length = 64)]
    [MergableProperty(false)]
    [DataObjectGridColumn]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }


    [SRCategory("DiscountRate.Category.General")]
    public string ListBoxDisplayName
    {
      // Reads the same field as Name, so list boxes show the schedule's name.
      get { return _name; }
    }

    /// <summary>The name it is listed and shown by (the list converter's default text).</summary>
    public override string ToString()
    {
      return _name;
    }

    [SRCategory("DiscountRate.Category.General")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [TypeConverter(typeof(DiscountRateBreakCollectionConverter))]
    [Editor(typeof(NullEditor), typeof(UITypeEditor))]
    public DiscountRateBreakCollection Rates
    {
      get { return _rates; }
      set { _rates = value; }
    }

    public void Refresh(PSComDBClient dbClient)
    {
      Refresh(dbClient, cdb => cdb.Fetch("DiscountRate"));      
    }

    public void Update(PSComDBClient dbClient)
    {
      Update(dbClient, cdb => cdb.Update("DiscountRate", this));      
    }

    public void Delete(PSComDBClient dbClient)
    {
      Delete(dbClient, cdb => cdb.Delete("DiscountRate", this));
    }

    /// <summary>
    /// This static overload fetches the whole DiscountRate table rather than filling one object.
    /// </summary>
    public static DataTable Populate(PSComDBClient dbClient)
    {
      return dbClient.Fetch("DiscountRate");
    }

    #region ICreateDataObject Members

    public Type CreateDataObjectType
    {
      get { return typeof(DiscountRateCreate); }
    }

    #endregion

    #region IFindObjectWithDataRow Members

    public Func<DataRow, bool> GetObjectMatchFunction()
    {
      // Unboxing to int means the id column must hold an Int32; a DBNull or any other type there
      // throws InvalidCastException.
      return dr => { return (int)dr[Com.CostDiscount.CostDiscountID] == this.Id; };     
    }

    #endregion

    public override bool HasErrorCondition()
    {
      // A schedule needs at least one rate break, so an empty Rates collection is the error.
      if (_rates.Count == 0)
        return true;

      return false;
    }
  }

  [StringResources.SRDisplayName("DiscountRate.Insert.DisplayName")]
  [AdministratorHelpTopic(4060)]
  [CreateResourcePermission(SecurityAction.Demand, ReferenceType = "Context:Discount Rate Schedules")]
  public class DiscountRateCreate : DiscountRate, IDatabaseCreateAction 
  {
    public DiscountRateCreate()
    {
      // The create form gets its own control help topic on top of the property help topic set
      // through the base constructor chain.
      ControlHelpTopicAttribute.Set(this, 122187);      
    }

    #region IDatabaseCreateAction Members

    public void Create(PSComDBClient dbClient)
    {
      // Sends this object to the client as a new DiscountRate record.
      DataTable result = dbClient.Create("DiscountRate", this);
    }

    #endregion

    public override string SRRootName
    {
      get { return Resource.DiscountRateInsert; }
    }
  }
}
