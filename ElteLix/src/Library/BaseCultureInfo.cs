using System.Globalization;
using System.Security;
using System.Text;

namespace ElteLix.Library
{
  /// <summary>
  /// The culture and encoding the library formats and encodes text with.
  /// </summary>
  public static class BaseCultureInfo
  {
    public static Encoding InvariantEncoding
    {
      get { return Encoding.UTF8; }
    }

    public static CultureInfo CurrentUICulture
    {
      get { return CultureInfo.CurrentUICulture; }
    }

    public static SecureString ToSecureString(this string value)
    {
      var secure = new SecureString();
      foreach (char c in value)
        secure.AppendChar(c);
      secure.MakeReadOnly();
      return secure;
    }
  }
}
