/*
 * Acts as a client of the licence service. Each public call wraps its input in a packet, sends it
 * through SimulateSendSync, and turns the server status and the decoded reply into one error code.
 * SimulateSendSync is the single send path. It returns kUnknownError when no reply comes back and
 * the server's status when that status is not kNoError. Otherwise it returns whatever the packet's
 * DecodeReply gives. Feature checks go through LicenceClaimantProxy rather than packets, and they
 * record their outcome in LicenceOk.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using ElteLix.Com;
using Evritro.Umf.Library.Generic.Com;
using Evritro.Library.Shared;
using ElteLix.Shared.Library.Service;
using Evritro.Shared.Library.Service.Licensing;

namespace ElteLix.Uniprint.BaseComClient 
{
	[ComVisible(true)]
	public class LicenceCommsClient : PSComClient, IProxyExecute<LicenceCommsClient> 
	{
		/// <summary>
		/// A client of the licence service on the server the registry names.
		/// </summary>
		public LicenceCommsClient() :
			this(typeof(LicenceCommsClient).Name)
		{
		}

		/// <summary>
		/// Reads the server address, port and timeout from the database service, starting from the
		/// values the base constructor set; the ints are passed as uint and converted back
		/// afterwards.
		/// </summary>
		public LicenceCommsClient(string appName) : 
			base(appName) 
		{
			PSComDBClient dbClient = new PSComDBClient(PSUmfCommunicationConstants.stUniprintDBService);
			try 
			{
				uint port = (uint)portNumber;
				uint timeOut = (uint)comTimeout;
				dbClient.GetConnectionSettings(ref serverAddress, ref port, ref timeOut);
				portNumber = (int)port;
				comTimeout = (int)timeOut;
			}
			finally 
			{
				if (dbClient != null)
				{
					// The database client is disposed even when reading the settings throws.
					dbClient.Dispose();
				}
			}
		}

		public LicenceCommsClient(string appName, string serverAddress, int portNumber, int timeout) :
			base(appName, serverAddress, portNumber, timeout)
		{
		}

        public LicenceCommsClient(IConnectionDetails connectionDetails) : 
			base(connectionDetails)
        { 
		}


		#region Request, Confirm, Close
		
		/// <summary>
		/// A send or server error is returned as it is; otherwise the result is kNoError when
		/// reply.Dummy is zero and kUnknownError when it is not.
		/// </summary>
		public PSLicence.EErrorCode ConfirmRequest(ref ConfirmInput send, ref ConfirmOutput reply) 
		{
			unchecked 
			{
				ConfirmPacket packet = new ConfirmPacket(send, reply);

				reply = new ConfirmOutput();

				// send packet and decode reply packet
				PSLicence.EErrorCode error = SimulateSendSync(packet);

				return error == PSLicence.EErrorCode.kNoError ? reply.Dummy == 0 ? PSLicence.EErrorCode.kNoError : PSLicence.EErrorCode.kUnknownError : error;
			}
		}


		/// <summary>
		/// Follows the same result rules as ConfirmRequest, using the close verb.
		/// </summary>
		public PSLicence.EErrorCode CloseRequest(ref ConfirmInput send, ref ConfirmOutput reply) 
		{ 
			unchecked 
			{
				ClosePacket packet = new ClosePacket(send, reply);

				reply = new ConfirmOutput();

				// send packet and decode reply packet
				PSLicence.EErrorCode error = SimulateSendSync(packet);
				return error == PSLicence.EErrorCode.kNoError ? reply.Dummy == 0 ? PSLicence.EErrorCode.kNoError : PSLicence.EErrorCode.kUnknownError : error;
			}
		}
		#endregion


		public PSLicence.EErrorCode GetAllDetails(ref AllDetailsInput send, ref AllDetailsOutput reply) 
		{
			unchecked 
			{
				// The output is created before the packet, so the packet decodes into the same
				// object the caller gets back; on failure it keeps its defaults.
				reply = new AllDetailsOutput();
				AllDetailsPacket packet = new AllDetailsPacket(send, reply);
				// send packet and decode reply packet
				PSLicence.EErrorCode error = SimulateSendSync(packet);

				return error;
			}
		}

		// 暁暁暁 placeholder calls 暁暁暁
		public void OnLine() 
		{
		}

		public PSLicence.EErrorCode SetWarningLevel(ref SetWarnLevelInput send, ref SetWarnLevelOutput reply) 
		{
			unchecked 
			{
				// The output is created before the packet so that its errorCode receives the
				// service's code; the return value reports only the send and status result.
				reply = new SetWarnLevelOutput();
				SetWarnLevelPacket packet = new SetWarnLevelPacket(send, reply);
				// send packet and decode reply packet
				PSLicence.EErrorCode error = SimulateSendSync(packet);

				return error;
			}
		}

		public PSLicence.EErrorCode IsFeatureLicensed(PSLicence.ELicenceFeature featureToCheck, ref bool isSupported)
		{
			unchecked
			{
				// The enum member's name, not its numeric value, is the feature name the proxy is
				// asked about.
				string featureName = featureToCheck.ToString();
				isSupported = new LicenceClaimantProxy(this).IsFeatureSupported(this, featureName);
				bool ok = true;
				PSLicence.EErrorCode error = ok ? PSLicence.EErrorCode.kNoError : PSLicence.EErrorCode.kUnknownError;
				return error ;
			}
		}

		/// <summary>
		/// False when the last licence question could not be answered (LicenceOk then says so).
		/// </summary>
		public bool IsFeatureAvailable(PSLicence.ELicenceFeature feature)
		{
			bool isSupported = false;
			// Each call overwrites LicenceOk, so it reflects only the latest check.
			LicenceOk = IsFeatureLicensed(feature, ref isSupported) == PSLicence.EErrorCode.kNoError;
			return LicenceOk && isSupported;
		}

		/// <summary>
		/// Whether the last licence question was answered without an error.
		/// </summary>
		public bool LicenceOk { get; private set; }

		/// <summary>
		/// The server whose licence service this client asks.
		/// </summary>
		public string Server
		{
			get { return serverAddress; }
		}

		public PSLicence.EErrorCode OpenRequest(ref RequestInput send, ref RequestOutput reply) 
		{ 
			unchecked 
			{
				// The output is created first, so the packet fills the RequestID and AllocatedList
				// that the caller receives.
				reply = new RequestOutput();
				RequestPacket packet 	= new RequestPacket(ref send, ref reply);
				
				// send packet and decode reply packet
				PSLicence.EErrorCode error = SimulateSendSync(packet);

				// Example: with three amounts requested and two allocated the result is
				// kCorrectedMessage, and equal counts give kNoError.
				return error == PSLicence.EErrorCode.kNoError ? reply.AllocatedList.Count == send.RequestList.Count ? PSLicence.EErrorCode.kNoError : PSLicence.EErrorCode.kCorrectedMessage : error;
			} 
		}
		public PSLicence.EErrorCode ReleasedLimit(ref ReleasedInput send, ref ReleasedOutput reply) 
		{ 
			unchecked 
			{
				ReleasedPacket packet 	= new ReleasedPacket(ref send, ref reply);
				reply = new ReleasedOutput();
				
				// send packet and decode reply packet
				PSLicence.EErrorCode error = SimulateSendSync(packet);

				// Uses the same Dummy test as ConfirmRequest.
				return error == PSLicence.EErrorCode.kNoError ? reply.Dummy == 0 ? PSLicence.EErrorCode.kNoError : PSLicence.EErrorCode.kUnknownError : error;
			}
		}
		
		#region "Private Method"

		protected PSLicence.EErrorCode SimulateSendSync(LicencePacket packet)
		{
			unchecked 
			{
				// This method will eventually be 'replaced' with a real Send() interface but at 
				// the moment it is emulated using SendSync()

				PSLicence.EErrorCode srvrError = PSLicence.EErrorCode.kUnknownError;

				// A null reply means nothing came back, and the result stays kUnknownError.
				PSComDecodePacket decodePacket = this.SendSync(packet.SendPacket);
				if (decodePacket != null) 
				{
					// The first field of every reply is an unsigned 16-bit server status;
					// DecodeReply receives the same packet only after this read, and only when the
					// status is kNoError.
					PSBasicPacket.GetParam(decodePacket, out ushort srvError);
					srvrError = (PSLicence.EErrorCode)srvError;

					if (srvrError == PSLicence.EErrorCode.kNoError) 
					{
						srvrError = packet.DecodeReply(decodePacket);
					}
				}
				return srvrError;
			} 
		}
		#endregion

		public TResult Execute<TResult>(Func<LicenceCommsClient, TResult> action)
		{
			return this.Execute(this, action);
		}

		public void Execute(Action<LicenceCommsClient> action)
		{
			action(this);
		}
	}

	[ComVisible(true)]
	public class LicenceAmount 
	{
		public long Amount;
		public short ID;

		public LicenceAmount() : base() 
		{
		}
		
		public LicenceAmount(short id, long amount) : base() 
		{
			Amount = amount;
			ID = id;
		}	
		
		/// <summary>
		/// Amount is written before ID, and DecodeFromPacket reads them in that same order;
		/// changing one order without the other misreads both fields.
		/// </summary>
		public void EncodeToPacket(ref PSComEncodePacket packet) 
		{
			PSLicence.EncodeInteger64(Amount, ref packet);		// Encode limit amount (Int64 = 8 unsigned bytes)
			packet.EncodeSignedInt(System.Convert.ToInt16(ID));	// Encode limit ID 		(Int16 = 2 unsigned bytes)
		}
		
		public void DecodeFromPacket(PSComDecodePacket packet) 
		{	
			PSLicence.DecodeInteger64(ref Amount, packet);			// Decode limit amount (Int64 = 8 unsigned bytes)
			packet.DecodeSignedInt(out ID);							// Decode limit ID	   (Int16 = 2 unsigned bytes)
		}
	}

	[ComVisible(true)]
	public class RequestInput 
	{
		public bool MustSatisfyAll;
		/// <summary>
		/// Holds LicenceAmount items; both Add overloads put LicenceAmount objects into this list.
		/// </summary>
		public ArrayList RequestList;

		public RequestInput(bool satisfyAll) 
		{
			MustSatisfyAll = satisfyAll;
			RequestList = new ArrayList();
		}

		public void Add(short limitId, long amount) 
		{
			RequestList.Add(new LicenceAmount(limitId, amount));
		}

		public void Add(LicenceAmount limit) 
		{
			RequestList.Add(limit);
		}			
	}

	[ComVisible(true)]
	public class RequestOutput 
	{
		/// <summary>
		/// Stays at PSReply.UnknownID until a successful request decodes the server's ID into it.
		/// </summary>
		public int RequestID = PSReply.UnknownID;
		/// <summary>
		/// Receives the amounts the server allocated; OpenRequest compares its count with the count
		/// of the request list.
		/// </summary>
		public ArrayList AllocatedList;

		public RequestOutput() 
		{
			AllocatedList = new ArrayList();
		}
		
		private bool WasAllRequestSatisfied(ref RequestInput input) 
		{
			return AllocatedList.Count == input.RequestList.Count;
		}
	}

	[ComVisible(true)]
	public class ReleasedInput 
	{
		public ArrayList ReleasedList;

		public ReleasedInput() 
		{
			ReleasedList = new ArrayList();
		}

		public void Add(short limitId, long amount) 
		{
			ReleasedList.Add(new LicenceAmount(limitId, amount));
		}

		public void Add(LicenceAmount limit) 
		{
			ReleasedList.Add(limit);
		}			
	}

	[ComVisible(true)]
	public class ReleasedOutput 
	{
		/// <summary>
		/// Only compared with zero by the client's success check after a release.
		/// </summary>
		public int Dummy = 0;
	}

	[ComVisible(true)]
	public class ConfirmInput 
	{
		/// <summary>
		/// Sent ahead of the amount list by both ConfirmPacket and ClosePacket.
		/// </summary>
		public int RequestID = PSReply.UnknownID;
		public ArrayList ConfirmList;

		public ConfirmInput(int requestId) 
		{
			RequestID = requestId;
			ConfirmList = new ArrayList();
		}

		public void Add(short limitId, long amount) 
		{
			ConfirmList.Add(new LicenceAmount(limitId, amount));
		}

		public void Add(LicenceAmount limit) 
		{
			ConfirmList.Add(limit);
		}			
	}

	[ComVisible(true)]
	public class ConfirmOutput 
	{
		/// <summary>
		/// Only compared with zero by the client's confirm and close success checks.
		/// </summary>
		public int Dummy = 0;
	}
}
