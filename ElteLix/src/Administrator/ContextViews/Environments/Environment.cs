/*
 * Holds one environment record for the property grid and writes it to the "Environment" table
 * through a PSComDBClient. Refresh, Update and Delete each hand the base class a delegate that
 * calls the client with that table name, and the static Populate fetches the same table with no
 * instance. EnvironmentCreate is the type named by CreateDataObjectType and adds the insert call.
 * DeletePlatformStartupFile compares the startup files stored for this environment with the
 * current collection.
 */
namespace ElteLix.Administrator.ContextViews.Environments
{
  using System;
  using DataObject = ElteLix.Administrator.ContextViews.DataObject;
  using System.Windows.Forms;
  using System.Data;
  using System.Drawing.Design;
  using System.ComponentModel;
  using System.Security.Permissions;
  using System.Collections.Generic;
  
  using Com = ElteLix.Com;
  using ElteLix.Administrator.Security;
  using ElteLix.Administrator.StringResources;
  using ElteLix.Administrator.ContextViews;
  using ElteLix.Administrator.ContextViews.TypeConverters;
  using ElteLix.Administrator.ContextViews.UITypeEditors;
  using ElteLix.Uniprint.BaseComClient;

  [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
  public class Environment : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow
  {
    byte[] _timestamp;
    int _id;
    string _name;
    string _description;
    string _networkLogon;
    string _networkPassword;
    EnvironmentPlatformStartupFileCollection _platformStartupFiles;

    public const string DB_Table_EnvironmentID = Com.Environment.EnvironmentID;

    /// <summary>The environment that stands for any environment (no particular one).</summary>
    public static readonly Environment AnyEnvironment = new Environment();

    /// <summary>The environments, from the data object cache.</summary>
    public static IBindingList Environments
    {
      get { return BindingListCache.Cache.Populate(typeof(Environment)); }
    }

    /// <summary>
    /// Chains to the row constructor with null, so the instance starts without a data row;
    /// AnyEnvironment and every EnvironmentCreate are built this way.
    /// </summary>
    public Environment()
      : this(null)
    {
    }

    public Environment(DataRow dataRow)
      : base(dataRow)
    {
      // Runs for both constructors, so every instance, row-backed or not, carries the property
      // help topic.
      PropertyHelpTopicAttribute.Set(this, 24785);      
    }

    public override void Populate(DataRow dataRow)
    {
      base.Populate(dataRow);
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
    [SRCategory("Environment.Category.General")]
    [DataObjectEntry(Length=32)]
    [MergableProperty(false)]
    [DataObjectGridColumn]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>The branch the environment belongs to (computer types keep their environment within their branch).</summary>
    [Browsable(false)]
    public Branches.Branch Branch { get; set; }

    /// <summary>
    /// Reads the same field as Name, so a list box shows the name, including null when none is set.
    /// </summary>
    public string ListBoxDisplayName
    {
      get { return _name; }
    }

    [PropertySortOrder(2)]
    [SRCategory("Environment.Category.General")]
    [DataObjectGridColumn]
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }
    
    [PropertySortOrder(3)]
    [SRCategory("Environment.Category.General")]
    [DataObjectEntry(Length=32)]
    public string NetworkLogon
    {
      get { return _networkLogon; }
      set { _networkLogon = value; }
    }

    [PropertySortOrder(4)]
    [SRCategory("Environment.Category.General")]
    [ObscureString("Password Entry...", "Enter Password", "Confirm Password", MismatchError="Passwords do not match", AllowEmptyValue=true)]        
    [TypeConverter(typeof(ObscureStringConverter))]
    [Editor(typeof(ObscureStringEditor), typeof(UITypeEditor))]
    public string NetworkPassword
    {
      get { return _networkPassword; }
      set { _networkPassword = value; }
    }

    [SRCategory("Environment.Category.General")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [TypeConverter(typeof(EnvironmentPlatformStartupFileCollectionConverter))]
    [Editor(typeof(NullEditor), typeof(UITypeEditor))]
    public EnvironmentPlatformStartupFileCollection PlatformStartupFiles
    {
      get { return _platformStartupFiles; }
      set { _platformStartupFiles = value; }
    }

    /// <summary>
    /// The "Environment" literal is repeated in Refresh, Update, Delete, the static Populate and
    /// EnvironmentCreate.Create, so renaming the table means changing each of them.
    /// </summary>
    public void Refresh(PSComDBClient dbClient)
    {
      Refresh(dbClient, cdb => cdb.Fetch("Environment"));      
    }

    public void Update(PSComDBClient dbClient)
    {
      Update(dbClient, cdb => cdb.Update("Environment", this));      
    }

    public void Delete(PSComDBClient dbClient)
    {
      Delete(dbClient, cdb => cdb.Delete("Environment", this));
    }

    /// <summary>
    /// Overloads the instance Populate(DataRow) by parameter type, and needs no instance: it
    /// returns the whole table straight from the client.
    /// </summary>
    public static DataTable Populate(PSComDBClient dbClient)
    {
      return dbClient.Fetch("Environment");
    }

    #region ICreateDataObject Members

    public Type CreateDataObjectType
    {
      get { return typeof(EnvironmentCreate); }
    }

    #endregion

    #region IFindObjectWithDataRow Members

    public Func<DataRow, bool> GetObjectMatchFunction()
    {
      // The cell is unboxed straight to int, so a DBNull or non-int value in the ID column throws
      // InvalidCastException instead of returning false.
      return dr => { return (int)dr[Com.Environment.EnvironmentID] == this.Id; };
    }

    #endregion

    /// <summary>
    /// Deletes each stored startup file whose platform is no longer a key in _platformStartupFiles.
    /// Example: stored platforms 1, 2 and 3 with collection keys 1 and 3 delete only the platform 2
    /// row. _platformStartupFiles must be set, since foreach over null throws.
    /// </summary>
    private void DeletePlatformStartupFile(PSComDBClient dbClient)
    {
      DataTable previousPlatformStartupFiles = dbClient.FetchPlatformStartupFiles(this._id);
      foreach (DataRow platformStartupFile in previousPlatformStartupFiles.Rows)
      {
        bool found = false;
        foreach (KeyValuePair<byte, string> keyvalue in _platformStartupFiles)
        {
          // The PlatformID cell is unboxed as byte, so that column must hold byte values to match
          // the collection's keys.
          if (keyvalue.Key == (byte)platformStartupFile[Com.Platform.PlatformID])
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          // Deletes by the row's PlatformStartupFileID, not by platform, so only that stored file
          // row goes.
          dbClient.DeleteStartupFile(this._id, (int)platformStartupFile[Com.Environment.PlatformStartupFileID]);
        }
      }
    }
  }
  
  [StringResources.SRDisplayName("Environment.Insert.DisplayName")]
  [AdministratorHelpTopic(89010)]
  public class EnvironmentCreate : Environment, IDatabaseCreateAction
  {
    public EnvironmentCreate()
    {
      ControlHelpTopicAttribute.Set(this, 122652);      
    }
 
    #region IDatabaseCreateAction Members

    /// <summary>
    /// Inserts the values of this object's properties into the "Environment" table.
    /// </summary>
    public void Create(PSComDBClient dbClient)
    {
      DataTable result = dbClient.Create("Environment", this);
    }

    #endregion

    public override string SRRootName
    {
      get { return Resource.EnvironmentInsert; }
    }
  }
}
