/*
 * Works out where each kind of client connects and remembers the answer. serviceTypes maps a
 * client type to a service name. The GetConnection overloads narrow a type, service or server down
 * to a server and service pair. The last overload does the real lookup: a @GET_CONNECTION request
 * gives a port, then a PSComDBClient run on that connection fills in the service's own details.
 * Answers live in the static connectionList, shared by every instance and keyed by server|service.
 */
namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;

    using ElteLix.Com;
    using ElteLix.Shared.Library.Service;

    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComServiceClient : ServiceExecute
    {
        /// <summary>
        /// A client type not listed here falls back to PSLOCAL in both GetConnection&lt;T&gt;
        /// overloads.
        /// </summary>
        public static readonly Dictionary<Type, string> serviceTypes =

            new Dictionary<Type, string>
                {
                    { typeof(PSComDBClient), PSCUtils.PSLOCAL },
                    { typeof(LicenceCommsClient), PSCUtils.PSLICENCE },
                    { typeof(PSComPClient), PSCUtils.PSCOM },
                    { typeof(PSComSUClient), PSCUtils.PSRESERVE }
                };

        /// <summary>
        /// Because this list is static, one instance's lookups serve all the others, and nothing in
        /// this class removes an entry.
        /// </summary>
        private static readonly Dictionary<string, PSComClientConnectionDetails> connectionList =

            new Dictionary<string, PSComClientConnectionDetails>();

        private string appName;

        private IProxyExecutePool proxyExecutePool;

        public PSComServiceClient()
        {
            // Defaults to the pooling implementation. Assigning a PSComProxyExecuteNonPooling to
            // ProxyExecutePool switches to a new client for each Take.
            this.ProxyExecutePool = new PSComProxyExecutePool();
        }

        public string ApplicationName
        {
            get
            {
                return this.appName;
            }

            set
            {
                this.appName = value;
            }
        }

        public override IProxyExecutePool ProxyExecutePool
        {
            get
            {
                return proxyExecutePool;
            }

            set
            {
                proxyExecutePool = value;
            }
        }

        public override IConnectionDetails DefaultConnection<T>()
        {
            return this.GetConnection<T>();
        }

        public void Clear<T>(IConnectionDetails connectionDetails) where T : class
        {
            this.ProxyExecutePool.Clear<T>(connectionDetails);
        }

        public PSComClientConnectionDetails GetConnection<T>()
        {
            string service = null;

            if (serviceTypes.TryGetValue(typeof(T), out service))
            {
                return this.GetConnection(service);
            }

            return this.GetConnection(PSCUtils.PSLOCAL);
        }

        public PSComClientConnectionDetails GetConnection<T>(string server)
        {
            string service = null;

            if (serviceTypes.TryGetValue(typeof(T), out service))
            {
                return this.GetConnection(server, service);
            }

            return this.GetConnection(server, PSCUtils.PSLOCAL);
        }

        public PSComClientConnectionDetails GetConnection(string service)
        {
            // The local machine name is read from the COMPUTERNAME environment variable and given
            // to PSCUtils.GetServer together with the service.
            string computerName = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
            string server = PSCUtils.GetServer(computerName, service);

            return this.GetConnection(server, service);
        }

        public PSComClientConnectionDetails GetConnection(string server, string serviceType)
        {
            PSComClientConnectionDetails result = null;

            // For server S and service V the key is "S|V". The same server under two services gets
            // two entries.
            string connectionKey = server + "|" + serviceType;

            if (!connectionList.TryGetValue(connectionKey, out result))
            {
                {
                    PSComDBClient.GetConnection(
                        
                        connectionDetails: null,
                        
                        server: server,
                        
                        application: this.ApplicationName ?? "PSComServiceClient",
                        
                        command: "@GET_CONNECTION",
                        
                        responseAction: response =>
                            {
                                // The reply is split on '=' and the second piece is read as the
                                // port, so a reply k=9100 gives port 9100. A reply with no '='
                                // makes arguments[1] throw.
                                string[] arguments = response.Split('=');

                                int portNumber = Convert.ToInt32(arguments[1]);
                                result = new PSComClientConnectionDetails(server, portNumber);
                            });
                }

                {
                    // This step depends on result from the step above, so their order matters. A
                    // PSComClientException is swallowed, which leaves the details holding only
                    // server and port.
                    this.Execute<PSComDBClient>(
                        
                        result, 
                        
                        (dbClient) =>
                            {
                                try
                                {
                                    PSComTable connectionInfo = dbClient.GetServiceConnection(serviceType);
                                    connectionInfo.PopulateConnectionDetails(result);
                                }
                                catch (PSComClientException)
                                {
                                    // Can't connect via Uniprint server.
                                }
                            });
                }

                // ApplicationName is set only when an entry is first created. Later lookups return
                // the shared object without changing its name.
                connectionList.Add(connectionKey, result);
                result.ApplicationName = this.ApplicationName;
            }

            return result;
        }
    }
}
