using System.Net;

namespace ElteLix.Library
{
  /// <summary>
  /// NetworkOperations provides static methods for working with IP addresses.
  /// </summary>
  public sealed class NetworkOperations
  {
    private NetworkOperations()
    { }

    /// <summary>
    /// Converts the given IP address string to its dotted notation.
    /// </summary>
    public static string DottedIPAddressFromString(string ipAddress)
    {
      return IPAddress.Parse(ipAddress).ToString();
    }

    /// <summary>
    /// Determines whether the given string is a valid IP address.
    /// </summary>
    public static bool IsValidIPAddress(string ipAddress)
    {
      IPAddress address;
      return IPAddress.TryParse(ipAddress, out address);
    }
  }
}
