using System;
using System.EnterpriseServices;
using System.Security.Cryptography;
using ElteLix.Com;

namespace ElteLix.Uniprint.BaseComClient
{
  public partial class PSComDBClient
  {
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

	public PSComDBClient(string appName, string serverAddress, int portNumber, int timeout )
		: base(appName, serverAddress, portNumber, timeout )
	{
	}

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
            if (string.IsNullOrEmpty(details.ServerAddress))
            {
                if (regKey.GetValue(Surveyor.Common.Global.svrRegValue) == null)
                    throw new ApplicationException(Surveyor.Common.Global.svrRegNotFound);

                details.ServerAddress = serverAddress = (string)regKey.GetValue(Surveyor.Common.Global.svrRegValue);
            }

            if (details.seckTimeout <= 0)
            {
                if (regKey.GetValue(Surveyor.Common.Global.svrTimeoutValue) == null)
                    details.seckTimeout = comTimeout = opDefaultTimeout;
                else
                    details.seckTimeout = comTimeout = (int)regKey.GetValue(Surveyor.Common.Global.svrTimeoutValue);                    
            }

            if (details.nPort <= 0)
            {
                if (regKey.GetValue(Surveyor.Common.Global.svrPortValue) == null)
                    details.nPort = portNumber = regDefaultPort;
                else
                    details.nPort = portNumber = Convert.ToInt32((string)regKey.GetValue(Surveyor.Common.Global.svrPortValue));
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
