/*
 * The accessor half of DataObjectEntryAttribute (its properties stand in DataObjectEntry.cs).
 */
namespace ElteLix.Administrator.ContextViews
{
  using System.Text.RegularExpressions;

  internal partial class DataObjectEntryAttribute
  {
    private int LengthGet() { return this.length; }
    private void LengthSet(int value) { this.length = value; }

    private string KeySetPatternGet() { return this.keySetPattern; }
    private void KeySetPatternSet(string value) { this.keySetPattern = value; }

    private string ValidInputPatternGet() { return this.validInputPattern; }
    private void ValidInputPatternSet(string value) { this.validInputPattern = value; }

    private RegexOptions PatternOptionsGet() { return this.patternOptions; }
    private void PatternOptionsSet(RegexOptions value) { this.patternOptions = value; }

    /// <summary>Whether the user may change the entry; null leaves it to the data object's rights.</summary>
    public bool? IsSecurable { get; set; }

    private bool AsciiOnlyGet() { return this.asciiOnly; }
    private void AsciiOnlySet(bool value) { this.asciiOnly = value; }
  }
}
