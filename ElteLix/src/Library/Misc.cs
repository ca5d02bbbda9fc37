using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ElteLix.Library
{
  /// <summary>
  /// Usefull static members that do not deserve a home of their own (Or are they not important enough to belong in any other class).
  /// </summary>
  public static class Misc
  {
    private const int MaxSystemMessageLength = 1024;

    /// <summary>
    /// Turns the given collection in an Array.
    /// </summary>
    public static TArray[] CollectionToArray<TArray>(ICollection<TArray> collection) 
    {
      if(collection == null) 
      {
        return new TArray[0];
      }
      
      TArray[] array = new TArray[collection.Count];
      collection.CopyTo(array, 0);
      return array;
    }

    /// <summary>
    /// Method to compare byte arrays as there are no internal methods to do so.
    /// Typically used to compare fonts.
    /// </summary>
    public static bool CompareByteArrays(byte[] lhs, byte[] rhs) 
    {
      if(lhs == null && rhs == null) 
      {
        return true;
      } 
      
      if(lhs == null || rhs == null) 
      {
        return false;
      } 
      
      if(lhs.Length != rhs.Length) 
      { 
        return false;
      }
      
      for(int i = 0; i < rhs.Length; i ++) 
      {
        if (lhs[i] != rhs[i])
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Retrieves the message text for the last error code that occurred on the current thread.
    /// </summary>
    public static string GetLastWin32ErrorMessage()
    {
      return GetWin32SystemMessage(Marshal.GetLastWin32Error());
    }

    /// <summary>
    /// Retrieves the message text for the last error code that occurred on the current thread,
    /// the message also includes the error code.
    /// </summary>
    public static string GetLastWin32ErrorMessageWithCode()
    {
      return GetWin32SystemMessageWithId(Marshal.GetLastWin32Error());
    }

    /// <summary>
    /// Returns a message for the specified system error code.
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode=true)]
    public static string GetWin32SystemMessage(int messageId)
    {
      return new Win32Exception(messageId).Message;
    }

    /// <summary>
    /// Returns a message for the specified system error code plus the message error code.
    /// </summary>
    public static string GetWin32SystemMessageWithId(int messageId)
    {
      return GetWin32SystemMessage(messageId) + " (Error Code: " + messageId + ")";
    }

    /// <summary>
    /// Given a Url replace the host/server and port.
    /// </summary>
    public static Uri ReplaceUrlServerDetails(string url, string newServerName, int newServerPort) 
    {
      return ReplaceUrlServerDetails(new Uri(url), newServerName, newServerPort);
    }

    /// <summary>
    /// Given a Url replace the host/server and port.
    /// </summary>
    public static Uri ReplaceUrlServerDetails(Uri url, string newServerName, int newServerPort) 
    {
      UriBuilder uriBuilder = new UriBuilder(url);
      uriBuilder.Host = newServerName;
      uriBuilder.Port = newServerPort;
      return uriBuilder.Uri;
    }
    
    /// <summary>
    /// Given a Url replace the host/server and port, and switch  the scheme to https
    /// </summary>
    public static Uri ReplaceUrlServerDetails(string url, string newServerName, int newServerPort, bool forceSsl) 
    {
      return ReplaceUrlServerDetails(new Uri(url), newServerName, newServerPort, forceSsl);
    }

    /// <summary>
    /// Given a Url replace the host/server and port, and switch  the scheme to https
    /// </summary>
    public static Uri ReplaceUrlServerDetails(Uri url, string newServerName, int newServerPort, bool forceSsl) 
    {
      UriBuilder uriBuilder = new UriBuilder(url);
      uriBuilder.Host = newServerName;
      uriBuilder.Port = newServerPort;

      if (forceSsl)
      {
        uriBuilder.Scheme = "https";
      }

      return uriBuilder.Uri;
    }

    /// <summary>
    /// Copy the input stream to the output stream, requires that output stream already be instantiated.
    /// To ensure both input and output streams are closed, it is recommend to wrap the input and output
    /// stream instantiations inside a using >> end-using block.
    /// </summary>
    /// <returns>Bytes written.</returns>
    public static long StreamCopy(Stream inStream, Stream outStream) 
    {
      return StreamCopy(inStream, outStream, long.MaxValue);
    }

    /// <summary>
    /// Copy the input stream to the output stream, requires that output stream already be instantiated.
    /// To ensure both input and output streams are closed, it is recommend to wrap the input and output
    /// stream instantiations inside a using >> end-using block.
    /// </summary>
    /// <returns>Bytes written.</returns>
    public static long StreamCopy(Stream inStream, Stream outStream, long count) 
    {
      long bytesWritten=0;

      const int BufferSize=16384;
      byte[] inputBuffer=new byte[BufferSize];

      while(bytesWritten < count) 
      {
        int read = inStream.Read(inputBuffer, 0, (int)Math.Min(BufferSize, count - bytesWritten));
        if(read == 0) 
        { 
          break; 
        }
        outStream.Write(inputBuffer, 0, read);
        bytesWritten=bytesWritten + read;
      }

      return bytesWritten;
    }

    /// <summary>
    /// Conovert a string to a proper format.
    /// </summary>
    public static string StringToProper(string str)
    {
      return StringToProper(str, BaseCultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// Convert a string to a proper format using the defined <see langword="CurrentUICulture" />.
    /// </summary>
    public static string StringToProper(string str, CultureInfo cultureInfo)
    {
      return cultureInfo.TextInfo.ToTitleCase(str.ToLower(cultureInfo));
    }
    
    public static bool XsdBooleanStringToBool(string value, IFormatProvider formatProvider) 
    { 
      if(value == "0" || value == "false")
      {
        return false;
      }

      if(value == "1" || value == "true") 
      {
        return true; 
      }
      
      throw new FormatException();
    }
  }
}
