/*
 * Holds one read-only row of resource usage (a resource, its display name, job and unit counts and
 * a currency amount) for a property grid and a list grid. RetrieveFromDatabase runs the
 * ResourceUsageSelect query with a resource type and reference id. It wraps each returned row
 * through the DataRow constructor, which hands the row to the base DataObject. Only Resource and
 * NumUnits are marked as grid columns.
 */
namespace ElteLix.Administrator.ContextViews.DataObjects
{
  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Diagnostics;
  using Com = ElteLix.Com;
  using ElteLix.Administrator.ContextViews.Helpers;
  using ElteLix.Administrator.StringResources;
  using ElteLix.Administrator.ContextViews.TypeConverters;
  using ElteLix.Uniprint.BaseComClient;

  [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
  class ResourceUsage : DataObject
  {
    int _id;
    string _resource;
    string _displayName;
    int _numJobs;
    int _numUnits;
    double _amount;

    public ResourceUsage()
    {
      
    }

    public ResourceUsage(DataRow dataRow)
      : base(dataRow)
    {
    }

    /// <summary>The usage of one user ("Search") or computer ("Print"), a row per resource, from the server.</summary>
    public static System.Collections.Generic.IEnumerable<ResourceUsage> RetrieveFromDatabase(PSComDBClient dbClient, string resourceType, int refId)
    {
      // Because this is an iterator, the query runs only when enumeration starts, and again on
      // each new enumeration; every row yields a new object.
      foreach (DataRow row in dbClient.ExecuteDataTable("ResourceUsageSelect", resourceType, refId).Rows)
        yield return new ResourceUsage(row);
    }

    public override void Populate(DataRow dataRow)
    {
      base.Populate(dataRow);      

      // These checks run in debug builds only; indexing a column name that the row's table lacks
      // throws ArgumentException even in release builds.
      Debug.Assert(dataRow[SR.ResourceUsageReportDataView.JobID] != DBNull.Value);
      Debug.Assert(dataRow[SR.ResourceUsageReportDataView.DateTime] != DBNull.Value);
      Debug.Assert(dataRow[SR.ResourceUsageReportDataView.Value] != DBNull.Value);
      Debug.Assert(dataRow[SR.ResourceUsageReportDataView.Units] != DBNull.Value);
      Debug.Assert(dataRow[SR.ResourceUsageReportDataView.Multiplier] != DBNull.Value);      
    }

    /// <summary>
    /// Hidden from the property grid, and with no grid-column attribute GridBinding makes no column
    /// for it.
    /// </summary>
    [Browsable(false)]
    public int Id
    {
      get { return _id; }
      set { _id = value; }
    }

    [SRCategory("ResourceUsage.Category.General")]
    [ReadOnly(true)]
    [DataObjectGridColumn()]
    public string Resource
    {
      get { return _resource; }
      set { _resource = value; }
    }

    [SRCategory("ResourceUsage.Category.General")]
    [ReadOnly(true)]
    public string DisplayName
    {
      get { return _displayName; }
      set { _displayName = value; }
    }

    [SRCategory("ResourceUsage.Category.General")]
    [ReadOnly(true)]
    public int NumJobs
    {
      get { return _numJobs; }
      set { _numJobs = value; }
    }

    [SRCategory("ResourceUsage.Category.General")]
    [ReadOnly(true)]
    [DataObjectGridColumn(Alignment=DataObjectGridColumnAlignment.Far)]
    public int NumUnits
    {
      get { return _numUnits; }
      set { _numUnits = value; }
    }

    [SRCategory("ResourceUsage.Category.General")]
    [ReadOnly(true)]
    [TypeConverter(typeof(CurrencyConverter))]
    public double Amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
  }
}
