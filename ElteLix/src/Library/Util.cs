using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace ElteLix.Library
{
  /// <summary>
  /// Small helpers the library's classes share.
  /// </summary>
  internal static class Util
  {
    /// <summary>
    /// The DescriptionAttribute text of an enum value, else its name.
    /// </summary>
    public static string GetDescription(Enum value)
    {
      var field = value.GetType().GetField(value.ToString());
      var description = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
      return description != null ? description.Description : value.ToString();
    }

    public static List<string> SplitString(this string value, char separator, bool removeEmpty)
    {
      if (value == null)
        return new List<string>();
      return new List<string>(value.Split(new[] { separator }, removeEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None));
    }
  }

  /// <summary>
  /// Writes the library's caught exceptions to the trace listeners.
  /// </summary>
  internal static class Log
  {
    public static void Write(Exception exception)
    {
      Trace.TraceError(exception.ToString());
    }
  }
}
