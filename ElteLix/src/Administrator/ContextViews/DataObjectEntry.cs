namespace ElteLix.Administrator.ContextViews
{
  using System;
  using System.Security;
  using System.Text.RegularExpressions;
  using System.Windows.Forms;

  using ElteLix.Administrator.ScopeOfManagement;
  using ElteLix.Administrator.Security;

  #region DuplicateDataObjectException
  /// <summary>
  /// An exception indicating that a data object to be added actually already exists.
  /// </summary>
  public class DuplicateDataObjectException : Exception
  {
    /// <summary>
    /// DuplicateDataObjectException Constructor
    /// </summary>
    /// <param name="message">message describing the condition</param>
    public DuplicateDataObjectException(string message) : base(message) { }

    /// <summary>
    /// DuplicateDataObjectException Constructor
    /// </summary>
    public DuplicateDataObjectException() : base("Data Object already exists") { }

  }
  #endregion

  #region DataObjectEntryAttribute
  ///<summary>
  /// An attribute to indicate validation criteria for a data object entry
  ///</summary>
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
  internal partial class DataObjectEntryAttribute : Attribute
  {
    private int length;
    private String keySetPattern;
    private String validInputPattern;
    private RegexOptions patternOptions;
    private bool asciiOnly;

    public DataObjectEntryAttribute(int length)
    {
      this.Length = length;
      this.PatternOptions = RegexOptions.None;
    }

    public DataObjectEntryAttribute()
      : this(-1)
    {
    }

    public int Length
    {
      get { return this.LengthGet(); }
      set { this.LengthSet(value); }
    }

    public string KeySetPattern
    {
      get { return this.KeySetPatternGet(); }
      set { this.KeySetPatternSet(value); }
    }

    public string ValidInputPattern
    {
      get { return this.ValidInputPatternGet(); }
      set { this.ValidInputPatternSet(value); }
    }

    public RegexOptions PatternOptions
    {
      get { return this.PatternOptionsGet(); }
      set { this.PatternOptionsSet(value); }
    }

    public bool AsciiOnly
    {
      get { return this.AsciiOnlyGet(); }
      set { this.AsciiOnlySet(value); }
    }

  }
  #endregion

}
