using System;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using ElteLix.Com;
using ElteLix.Shared.Library.Service;

namespace ElteLix.Uniprint.BaseComClient
{
    /// <summary>
    /// A connection to the PSCom server (packet layout: ElteLix.Com.PSComPacket). It connects on the first request, to the
    /// address, port and timeout it is given or that the registry (Surveyor.Common.Global) holds.
    /// </summary>
    [ComVisible(true)]
    public class PSComClient : IProxyExecute, IDisposable
    {
        public const string ConversationVerbName = "CONVERSATION";
        public const string ReservationVerbName = "RESERVATION";

        protected const int opDefaultTimeout = Constants.ReceiveTimeoutDefault;
        protected const int regDefaultPort = 5010;

        // The reservation requests' type codes and the answers' first character.
        protected const byte PSCOM_PACKET_ON_LINE = 1;
        protected const byte PSCOM_PACKET_CANCEL_QUEUED_RESERVATION = 2;
        protected const byte PSCOM_PACKET_CANCEL_SESSION = 3;
        protected const byte PSCOM_PACKET_CANCEL_SCHEDULED_RESERVATION = 4;
        protected const byte PSCOM_PACKET_CHECK_PERMISSIONS = 5;
        protected const byte PSCOM_PACKET_GET_ACTIVE_SESSIONS = 6;
        protected const byte PSCOM_PACKET_GET_AVAILABLE_START_TIMES = 7;
        protected const byte PSCOM_PACKET_GET_COMPUTER_GROUP_ACCESS_TIMES = 8;
        protected const byte PSCOM_PACKET_GET_FINISHED_SESSIONS = 9;
        protected const byte PSCOM_PACKET_GET_GROUP_PC_TYPES = 10;
        protected const byte PSCOM_PACKET_GET_RESERVATION_DETAIL = 11;
        protected const byte PSCOM_PACKET_LIST_USER_SCHEDULED_RESERVATIONS = 12;
        protected const byte PSCOM_PACKET_MAKE_QUEUED_RESERVATION = 13;
        protected const byte PSCOM_PACKET_MAKE_SCHEDULED_RESERVATION = 14;
        protected const byte PSCOM_PACKET_RESPONSE = (byte)'R';
        protected const char PSCOM_PACKET_TABLE = 'T';

        protected string appName;
        protected string serverAddress;
        protected int portNumber;
        protected int comTimeout;
        protected Encoding encoding = Encoding.UTF8;
        protected PSComAccountsHost hMCserver_;

        private TcpClient tcpClient;
        private NetworkStream stream;
        private readonly object exchangeLock = new object();

        private PSComDBClient dbClient;

        public PSComClient()
            : this(typeof(PSComClient).Name)
        {
        }

        public PSComClient(string appName)
        {
            this.appName = appName;
            this.serverAddress = string.Empty;
            this.portNumber = regDefaultPort;
            this.comTimeout = opDefaultTimeout;
            ReadRegistry(ref this.serverAddress, ref this.portNumber, ref this.comTimeout);
        }

        public PSComClient(string appName, string serverAddress, int portNumber, int receiveTimeout)
        {
            this.appName = appName;
            this.serverAddress = serverAddress;
            this.portNumber = portNumber;
            this.comTimeout = receiveTimeout;
        }

        public PSComClient(IConnectionDetails connectionDetails)
        {
            var details = connectionDetails as PSComClientConnectionDetails;
            this.appName = details != null && details.ApplicationName != null ? details.ApplicationName : connectionDetails.Name;
            this.serverAddress = details != null ? details.Server : string.Empty;
            this.portNumber = details != null && details.Port > 0 ? details.Port : regDefaultPort;
            this.comTimeout = details != null && details.Timeout > 0 ? details.Timeout : opDefaultTimeout;
        }

        /// <summary>
        /// Reads the server's address, port and timeout that the registry holds; what it lacks stays as given.
        /// </summary>
        public static void ReadRegistry(ref string server, ref int port, ref int timeout)
        {
            using (var regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Surveyor.Common.Global.compRegKey))
            {
                if (regKey == null)
                    return;
                object value = regKey.GetValue(Surveyor.Common.Global.svrRegValue);
                if (value != null)
                    server = (string)value;
                value = regKey.GetValue(Surveyor.Common.Global.svrPortValue);
                if (value != null)
                    port = Convert.ToInt32(value);
                value = regKey.GetValue(Surveyor.Common.Global.svrTimeoutValue);
                if (value != null)
                    timeout = Convert.ToInt32(value);
            }
        }

        #region Connection details

        public string ApplicationName
        {
            get { return appName; }
        }

        public string ServerAddress
        {
            get { return serverAddress; }
        }

        public int PortNumber
        {
            get { return portNumber; }
        }

        public int Timeout
        {
            get { return comTimeout; }
        }

        public bool Connected
        {
            get { return tcpClient != null && tcpClient.Connected; }
        }

        #endregion

        #region Connecting

        /// <summary>
        /// Connects and answers the server's AUTHENTICATE with CONNECT (with a session key when the server sends its key).
        /// </summary>
        public void Connect()
        {
            if (Connected)
                return;
            Disconnect();
            try
            {
                tcpClient = new TcpClient();
                tcpClient.ReceiveTimeout = comTimeout * 1000;
                tcpClient.SendTimeout = comTimeout * 1000;
                tcpClient.Connect(serverAddress, portNumber);
                stream = tcpClient.GetStream();

                PSComDecodePacket auth = PSComDecodePacket.Read(stream);
                int authenticationNumber = auth.NextInteger32();
                byte[] sessionKey = null;
                if (auth.RemainingFields >= 3)
                {
                    auth.NextInteger32();
                    byte[] exponent = auth.NextBinary();
                    byte[] modulus = auth.NextBinary();
                    sessionKey = new byte[16];
                    new CryptRandom().Get(sessionKey);
                    int size = sessionKey.Length;
                    PSCrypt.RsaEncrypt(modulus, modulus.Length, exponent, exponent.Length, ref sessionKey, ref size);
                }
                PSComClientConnectPacket connect = new PSComClientConnectPacket(appName, authenticationNumber, sessionKey);
                connect.WriteTo(stream);
                PSComDecodePacket reply = PSComDecodePacket.Read(stream);
                reply.CheckStatus();
            }
            catch (SocketException ex)
            {
                Disconnect();
                throw new PSComConnectionException(string.Format("Cannot connect to the PSCom server {0}:{1}", serverAddress, portNumber), ex);
            }
            catch (PSComServerException ex)
            {
                Disconnect();
                throw new PSComConnectionException(ex.Message, ex);
            }
            catch
            {
                Disconnect();
                throw;
            }
        }

        public void Disconnect()
        {
            lock (exchangeLock)
            {
                if (stream != null)
                    stream.Close();
                if (tcpClient != null)
                    tcpClient.Close();
                stream = null;
                tcpClient = null;
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        #endregion

        #region The database client of a client

        /// <summary>
        /// Names the client after its configuration, when it has one.
        /// </summary>
        public void InitClient(string configuration)
        {
            if (!string.IsNullOrEmpty(configuration))
                appName = configuration;
        }

        /// <summary>
        /// Opens a database client on this client's server; it connects now or on its first call.
        /// </summary>
        public void OpenDbClient(bool connectNow)
        {
            CloseDbClient();
            dbClient = new PSComDBClient(appName, serverAddress, portNumber, comTimeout);
            if (connectNow)
                dbClient.Connect();
        }

        public PSComDBClient GetDbClient()
        {
            return dbClient;
        }

        public void CloseDbClient()
        {
            if (dbClient != null)
                dbClient.Dispose();
            dbClient = null;
        }

        #endregion

        #region Sending

        /// <summary>
        /// Sends a packet and waits for the reply that carries its message id.
        /// </summary>
        public PSComDecodePacket SendSync(PSComPacket packet)
        {
            lock (exchangeLock)
                return Exchange(packet);
        }

        private PSComDecodePacket Exchange(PSComPacket packet)
        {
            Connect();
            try
            {
                packet.WriteTo(stream);
            }
            catch (System.IO.IOException ex)
            {
                Disconnect();
                throw new PSComDisconnectException("The PSCom connection was lost", ex);
            }
            PSComDecodePacket reply;
            try
            {
                reply = PSComDecodePacket.Read(stream);
            }
            catch (PSComException)
            {
                Disconnect();
                throw;
            }
            if (reply.MessageId != packet.MessageId)
            {
                Disconnect();
                throw new PSComPacketException("The PSCom reply does not answer the request " + packet.VerbName);
            }
            return reply;
        }

        public string Conversation(string request)
        {
            return Conversation(request, 0);
        }

        /// <summary>
        /// Sends a "@VERB&amp;key=value" request and returns the server's answer; a lost connection is tried again
        /// as many times as retries says.
        /// </summary>
        public string Conversation(string request, int retries)
        {
            while (true)
            {
                try
                {
                    PSComEncodePacket packet = new PSComEncodePacket(ConversationVerbName);
                    packet.EncodeString(request, false);
                    PSComDecodePacket reply = SendSync(packet);
                    reply.CheckStatus();
                    return reply.NextString();
                }
                catch (PSComDisconnectException)
                {
                    if (retries-- <= 0)
                        throw;
                }
            }
        }

        public ArrayList GetEquatedArguments(string response)
        {
            return PSComDecodePacket.GetEquatedArguments(response);
        }

        public static string GetAccountParameterString(ArrayList accounts)
        {
            StringBuilder result = new StringBuilder();
            if (accounts != null)
                for (int i = 0; i < accounts.Count; i++)
                    result.Append("&account").Append(i + 1).Append('=').Append(accounts[i]);
            return result.ToString();
        }

        /// <summary>The mark of a library's object: component, entity and object kind in one number.</summary>
        public static int GetObjMark(CompType component, EntityType entity, ObjectType objectType)
        {
            return ((int)component << 16) | ((int)entity << 8) | (int)objectType;
        }

        public static string RemoveEquals(string value)
        {
            return value == null ? null : value.Replace("=", string.Empty);
        }

        protected void SetupHost()
        {
            hMCserver_ = new PSComAccountsHost(this);
        }

        #endregion

        #region Reservation packets

        protected PSComDecodePacket decodePacket()
        {
            return new PSComDecodePacket();
        }

        protected void encodePacket(PSComDecodePacket packet, byte[] first, byte[] second, byte typeCode,
                                    int value1, int value2, int value3, int value4, int value5, int value6, int value7)
        {
            packet.StartRequest(ReservationVerbName, PSComEncodePacket.GetMessageID());
            packet.EncodeUInteger8(typeCode);
            packet.EncodeBinary(first, false);
            packet.EncodeBinary(second, false);
            foreach (int value in new[] { value1, value2, value3, value4, value5, value6, value7 })
                packet.EncodeInteger32(value, false);
        }

        /// <summary>
        /// Sends the request and copies the whole reply packet into the buffer.
        /// </summary>
        protected void conversation(PSComDecodePacket packet, byte[] buffer)
        {
            byte[] reply = SendSync(packet).RawData;
            if (reply.Length > buffer.Length)
                throw new PSComPacketException("The PSCom reply is larger than its buffer");
            Buffer.BlockCopy(reply, 0, buffer, 0, reply.Length);
        }

        /// <summary>
        /// Reads a reply from the buffer into the packet: its statuses and its answer.
        /// </summary>
        protected void rx(object sender, byte[] buffer, PSComDecodePacket packet)
        {
            packet.Decode(buffer);
            packet.CheckStatus();
            packet.response = packet.NextString();
        }

        #endregion

        #region IProxyExecute

        public TResult Execute<T, TResult>(T proxy, Func<T, TResult> action) where T : class
        {
            return action(proxy);
        }

        public void Execute<T>(T proxy, Action<T> action) where T : class
        {
            action(proxy);
        }

        #endregion
    }
}
