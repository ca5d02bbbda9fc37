// Stand-in for the PSCom print server: it listens on loopback, speaks the packets of ElteLix.Com.PSComPacket and
// answers the project's clients from a store of its own. Its licence service always refuses.
namespace PSComServer
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Threading;
    using ElteLix.Com;

    public class Server : IDisposable
    {
        /// <summary>The licence service's answer to every request: PSLicence.EErrorCode.kCantDo.</summary>
        public const ushort LicenceRefused = 13;

        private readonly Dictionary<string, Func<PSComDecodePacket, PSComEncodePacket>> verbs =
            new Dictionary<string, Func<PSComDecodePacket, PSComEncodePacket>>();
        private readonly RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(1024);
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;
        private int authenticationNumber;

        public Server()
        {
            Print = new PrintService(this);
            Reservations = new ReservationService();
            verbs[PSComClientVerbs.Conversation] = request => Answer(request, Print.Handle(request.NextString()));
            verbs[PSComClientVerbs.Reservation] = request => Answer(request, Reservations.Handle(request));
        }

        public PrintService Print { get; private set; }

        public ReservationService Reservations { get; private set; }

        public int Port { get; private set; }

        /// <summary>Adds the handler of a verb (the database service adds its own).</summary>
        public void Register(string verb, Func<PSComDecodePacket, PSComEncodePacket> handler)
        {
            verbs[verb] = handler;
        }

        /// <summary>Listens on loopback; port 0 takes a free one. Returns the port.</summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "PSCom accept" }.Start();
            return Port;
        }

        public void Dispose()
        {
            if (listener != null)
                listener.Stop();
            lock (clients)
                foreach (TcpClient client in clients)
                    client.Close();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true, Name = "PSCom session" }.Start();
                }
            }
            catch (SocketException)
            {
                // stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    RSAParameters key = rsa.ExportParameters(false);
                    int number = Interlocked.Increment(ref authenticationNumber);
                    new PSComServerAuthPacket(number, key.Exponent, key.Modulus).WriteTo(stream);
                    PSComDecodePacket connect = PSComDecodePacket.Read(stream);
                    if (connect.VerbName != Constants.ConnectVerbName || connect.NextString() != "NEW")
                        return;
                    connect.NextString();
                    if (connect.NextInteger32() != number)
                    {
                        new PSComServerErrorPacket(connect.VerbName, connect.MessageId, "Wrong authentication number").WriteTo(stream);
                        return;
                    }
                    if (connect.RemainingFields >= 2 && connect.NextInteger32() == 1)
                        rsa.Decrypt(connect.NextBinary(), false);
                    new PSComServerSuccessPacket(connect).WriteTo(stream);

                    while (true)
                        Dispatch(PSComDecodePacket.Read(stream)).WriteTo(stream);
                }
            }
            catch (PSComException)
            {
                // the client went away
            }
            catch (System.IO.IOException)
            {
            }
            finally
            {
                lock (clients)
                    clients.Remove(client);
            }
        }

        private PSComEncodePacket Dispatch(PSComDecodePacket request)
        {
            if (request.VerbName.StartsWith("Licence", StringComparison.Ordinal))
            {
                PSComEncodePacket refusal = new PSComEncodePacket(request.VerbName, request.MessageId);
                refusal.EncodeUInteger16(LicenceRefused, false);
                return refusal;
            }
            Func<PSComDecodePacket, PSComEncodePacket> handler;
            if (!verbs.TryGetValue(request.VerbName, out handler))
                return new PSComServerErrorPacket(request.VerbName, request.MessageId, "Unknown verb " + request.VerbName);
            try
            {
                return handler(request);
            }
            catch (Exception ex)
            {
                return new PSComServerErrorPacket(request.VerbName, request.MessageId, ex.Message);
            }
        }

        /// <summary>A success reply that carries one string answer.</summary>
        public static PSComEncodePacket Answer(PSComDecodePacket request, string answer)
        {
            PSComEncodePacket reply = new PSComServerSuccessPacket(request);
            reply.EncodeString(answer, false);
            return reply;
        }
    }

    /// <summary>The verbs of the clients' packets (ElteLix.Uniprint.BaseComClient.PSComClient).</summary>
    public static class PSComClientVerbs
    {
        public const string Conversation = "CONVERSATION";
        public const string Reservation = "RESERVATION";
    }
}
