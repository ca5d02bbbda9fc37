/*
 * Builds a database client whose server address, port and timeout come from the caller or from
 * values under a local machine registry key. The registry-reading constructors throw
 * ApplicationException if the key or a needed server value is absent. A missing timeout or port
 * falls back to opDefaultTimeout or regDefaultPort. Each opened key is closed in a finally block,
 * even when a lookup throws.
 */
using System;
using System.EnterpriseServices;
using System.Security.Cryptography;
using ElteLix.Com;

namespace ElteLix.Uniprint.BaseComClient
{
  public partial class PSComDBClient
  {
    /// <summary>
    /// Reads all three settings from the registry, and only the server value is mandatory.
    /// </summary>
    public PSComDBClient(string appName) : base( appName )
    {
      // Set the connection properties
      Microsoft.Win32.RegistryKey regKey =
        Microsoft.Win32.Registry.LocalMachine.OpenSubKey
          ( Surveyor.Common.Global.compRegKey );

      try
      {
        if( regKey == null )
          throw new ApplicationException( Surveyor.Common.Global.regKeyNotFound );

        if( regKey.GetValue( Surveyor.Common.Global.svrRegValue ) == null )
          throw new ApplicationException( Surveyor.Common.Global.svrRegNotFound );

        serverAddress =
          (string)regKey.GetValue( Surveyor.Common.Global.svrRegValue );

        // The timeout is cast straight to int, so it must be stored as a numeric registry value,
        // while the port below is stored as text and parsed with Convert.ToInt32.
        if( regKey.GetValue( Surveyor.Common.Global.svrTimeoutValue ) == null )
          comTimeout = opDefaultTimeout;
        else
          comTimeout =
          (int)regKey.GetValue( Surveyor.Common.Global.svrTimeoutValue );

        if( regKey.GetValue( Surveyor.Common.Global.svrPortValue ) == null )
          portNumber =
            regDefaultPort;
        else
          portNumber =
          Convert.ToInt32
            ( (string)regKey.GetValue( Surveyor.Common.Global.svrPortValue ) );
      }
      finally
      {
        if( regKey != null )
          regKey.Close();
      }
    }

	/// <summary>
	/// Takes every setting from the arguments and never touches the registry.
	/// </summary>
	public PSComDBClient(string appName, string serverAddress, int portNumber, int timeout )
		: base(appName, serverAddress, portNumber, timeout )
	{
	}

    /// <summary>
    /// Fills only the settings the caller left unset, writing each filled value into both the
    /// details object and the client's field. The registry key must exist even when nothing is
    /// missing.
    /// </summary>
    public PSComDBClient(ElteLix.Shared.Library.Service.IConnectionDetails connectionDetails)
        : base(connectionDetails)
    {
        // Set the connection properties
        var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Surveyor.Common.Global.compRegKey);
        try
        {
            if (regKey == null)
                throw new ApplicationException(Surveyor.Common.Global.regKeyNotFound);

            var details = connectionDetails as Com.PSComClientConnectionDetails;
            if (string.IsNullOrEmpty(details.Server))
            {
                if (regKey.GetValue(Surveyor.Common.Global.svrRegValue) == null)
                    throw new ApplicationException(Surveyor.Common.Global.svrRegNotFound);

                details.Server = serverAddress = (string)regKey.GetValue(Surveyor.Common.Global.svrRegValue);
            }

            // A value of zero or below counts as unset, so Timeout 0 takes the registry timeout or
            // opDefaultTimeout.
            if (details.Timeout <= 0)
            {
                if (regKey.GetValue(Surveyor.Common.Global.svrTimeoutValue) == null)
                    details.Timeout = comTimeout = opDefaultTimeout;
                else
                    details.Timeout = comTimeout = (int)regKey.GetValue(Surveyor.Common.Global.svrTimeoutValue);                    
            }

            if (details.Port <= 0)
            {
                if (regKey.GetValue(Surveyor.Common.Global.svrPortValue) == null)
                    details.Port = portNumber = regDefaultPort;
                else
                    details.Port = portNumber = Convert.ToInt32((string)regKey.GetValue(Surveyor.Common.Global.svrPortValue));
            }
        }
        finally
        {
            if (regKey != null)
                regKey.Close();
        }
    }
  }
}
