/*
 * An attribute holding one usage example text for a command class; AllowMultiple lets one class
 * carry several examples.
 */
using System;

namespace ElteLix.Updater.Core.Command
{
  /// <summary>
  /// Example usage for command (Can have multiple per command)
  /// E.g. [UsageExample("updater.exe foo -Bar Baz")]
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class UsageExampleAttribute : Attribute
  {
    public UsageExampleAttribute(string example)
    {
      Example = example;
    }

    public string Example { get; private set; }
  }
}
