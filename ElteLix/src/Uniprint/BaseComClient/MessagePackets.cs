/*
 * Builds and reads the messages that a licence service client exchanges. Each packet class picks a
 * verb and, in its constructor, appends its input fields as parameters. When the server reports
 * success, the packet decodes the reply into the output object it was given. The client sends
 * SendPacket, reads the server status, and calls DecodeReply only on success, so outputs keep
 * their defaults on failure. The decode methods read fields one after another, so their order must
 * match the order in which the reply carries them.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using System.Security;
using System.Security.Cryptography;
using ElteLix.Com;
using Evritro.Library.Shared;
using Evritro.Shared.Library.Utility;
using Evritro.Umf.Library.Generic.Com;

namespace ElteLix.Uniprint.BaseComClient
{
	/// <summary>
	/// Input for the all-details verb; LimitID is sent as its only parameter.
	/// </summary>
	[ComVisible(true)]
	public class AllDetailsInput
	{
		public short LimitID;
	}

	[ComVisible(true)]
	public class VisDetailsOutput
	{
		public string Description = String.Empty;
		public short ID;
		public PSLicence.ELimitType LimitType;
		public long CurrValue;
		public bool EarlyWarningSet;
		public bool CriticalWarningSet;
		public long EarlyWarningLevel;
		public long CriticalWarningLevel;

		/// <summary>
		/// Reads the visible part of a limit's details in a fixed order: description, ID, limit
		/// type, current value, both warning flags, then both warning levels.
		/// </summary>
		public virtual void DecodeFromPacket(PSComDecodePacket packet)
		{
			unchecked 
			{
				packet.DecodeCharArray(out Description);
				packet.DecodeSignedInt(out ID);
				ushort tmp;
				// The limit type arrives as an unsigned 16-bit value; the enum cast does not check
				// it, so an unknown number is kept as it is.
				packet.DecodeUnsignedInt(out tmp);
				LimitType = (PSLicence.ELimitType)tmp;
				// The current value and both warning levels are read as 64-bit integers, and each
				// flag is read as a bool.
				PSLicence.DecodeInteger64(ref CurrValue, packet);
				PSLicence.DecodeBool(ref EarlyWarningSet, packet);
				PSLicence.DecodeBool(ref CriticalWarningSet, packet);
				PSLicence.DecodeInteger64(ref EarlyWarningLevel, packet);
				PSLicence.DecodeInteger64(ref CriticalWarningLevel, packet);
			}
		}
	}

	[ComVisible(true)]
	public class AllDetailsOutput : VisDetailsOutput
	{
		public bool UserVisible;
		public short ExpiryID;
		public short ValueLength;	
		public long Booked;			
		public long InUse;			
		
		/// <summary>
		/// Reads all base fields first and then UserVisible, ExpiryID, Booked and InUse, because
		/// the reply carries them in that order after the shared part.
		/// </summary>
		public override void DecodeFromPacket(PSComDecodePacket packet) 
		{
			base.DecodeFromPacket(packet);
			// ValueLength is not read from the reply; it is reset to zero here.
			this.ValueLength = 0;
			PSLicence.DecodeBool(ref UserVisible, packet);
			unchecked 
			{
				packet.DecodeSignedInt(out ExpiryID);
				PSLicence.DecodeInteger64(ref Booked, packet);
				PSLicence.DecodeInteger64(ref InUse, packet);
			}
		}
	}

	[ComVisible(true)]
	public class SetWarnLevelInput
	{
		public short ID;
		public bool IsCriticalLevel;
		public bool TurnOnWarning;
		/// <summary>
		/// Sent as two 32-bit halves, low half first; see SetWarnLevelPacket.
		/// </summary>
		public long WarnLevel;
	}

	[ComVisible(true)]
	public class SetWarnLevelOutput
	{
		/// <summary>
		/// The service's own result code for the set operation, decoded from the reply payload
		/// separately from the packet status.
		/// </summary>
		public PSLicence.EErrorCode errorCode;
	}
	
	[ComVisible(true)]
	public class LicencePacket 
	{
		/// <summary>
		/// Starts at kNoError and is what the base DecodeReply returns, so a packet that does not
		/// override DecodeReply reports success once the server status was good.
		/// </summary>
		protected PSLicence.EErrorCode errorCode = PSLicence.EErrorCode.kNoError;
		protected PSComEncodePacket sendPacket;
		
		public PSComEncodePacket SendPacket 
		{
			get 
			{
				return sendPacket;
			}
		}
		/// <summary>
		/// The verb is fixed here, and each subclass appends its parameters straight after in its
		/// own constructor, so the message is complete before it is sent.
		/// </summary>
		public LicencePacket(string verbName) 
		{
			sendPacket = new PSComEncodePacket(verbName);
		}
		virtual
		public PSLicence.EErrorCode DecodeReply(PSComDecodePacket replyPacket) 
		{
			return errorCode;
		}
	}

	// 암암암 All Details 암암암
	[ComVisible(true)]
	public class AllDetailsPacket : LicencePacket 
	{
		protected AllDetailsInput allInput;
		protected AllDetailsOutput allOutput;
		
		public AllDetailsPacket(AllDetailsInput input, AllDetailsOutput output) : base(PSLicence.kLSVerbGetAllDetails) 
		{
			allInput = input;
			allOutput = output;

			PSBasicPacket.SetParam(sendPacket, input.LimitID);
		}
		
		override
		public PSLicence.EErrorCode DecodeReply(PSComDecodePacket replyPacket) 
		{
			unchecked 
			{
				// The base call returns the stored errorCode; the reply payload is decoded only
				// when that code is kNoError.
				base.DecodeReply(replyPacket);

				if (errorCode == PSLicence.EErrorCode.kNoError)
				{
					allOutput.DecodeFromPacket(replyPacket);
				}
				return errorCode;
			}
		}
	}
	// 암암암 Set Warn Level 암암암
	[ComVisible(true)]
	public class SetWarnLevelPacket: LicencePacket
	{
		protected SetWarnLevelInput allInput;
		protected SetWarnLevelOutput allOutput;
		
		public SetWarnLevelPacket(SetWarnLevelInput input, SetWarnLevelOutput output) : base(PSLicence.KLSVerbSetWarning) 
		{
			allInput = input;
			allOutput = output;
			PSBasicPacket.SetParam(sendPacket, input.ID);				// arg1: id
			PSBasicPacket.SetParam(sendPacket, input.IsCriticalLevel);	// arg2
			PSBasicPacket.SetParam(sendPacket, input.TurnOnWarning);	// arg3
			//入WARN LEVEL IS SENT AS A 64BIT INTEGER BUT
			//暁OUR COMM METHODS DON'T SUPPORT THIS SO WE'LL NEED TO PROCESS IT INTO
			//暁TWO 32BIT UINTS (HI AND LO)
			uint param;
			// For WarnLevel 0x100000005 the low half is 5 and the high half is 1; for -1 both
			// halves are 0xFFFFFFFF, because the shift keeps the sign and the mask keeps only 32
			// bits.
			param = (uint) (input.WarnLevel & 0xFFFFFFFF);				// arg5: Param Lo (packCount del)
			PSBasicPacket.SetParam(sendPacket, param);					// 暁 (a uint)
			param = (uint) ((input.WarnLevel >> 32) & 0xFFFFFFFF);		// arg6: Param Hi
			PSBasicPacket.SetParam(sendPacket, param);
		}
		
		override
		public PSLicence.EErrorCode DecodeReply(PSComDecodePacket replyPacket) 
		{
			unchecked 
			{
				base.DecodeReply(replyPacket);

				if (errorCode == PSLicence.EErrorCode.kNoError)
				{
					// Decode Response Packet
					replyPacket.DecodeUnsignedInt(out ushort t);
					allOutput.errorCode = (PSLicence.EErrorCode)t;
				}
				return errorCode;
			}
		}
	}
	// 암암암 Request 암암암
	[ComVisible(true)]
	public class RequestPacket : LicencePacket
	{
		protected RequestInput reqInput;
		protected RequestOutput reqOutput;

		public RequestPacket(ref RequestInput input, ref RequestOutput output) : base(PSLicence.kLSVerbRequest) 
		{
			reqInput = input;
			reqOutput = output;

			// MustSatisfyAll is written first, then the list of requested limit amounts.
			PSLicence.EncodeBool(input.MustSatisfyAll, ref sendPacket);
			PSLicence.EncodeTLicenceAmountArray(input.RequestList, ref sendPacket);
		}
		
		override
		public PSLicence.EErrorCode DecodeReply(PSComDecodePacket replyPacket) 
		{
			unchecked 
			{
				base.DecodeReply(replyPacket);

				if (errorCode == PSLicence.EErrorCode.kNoError)
				{
					// Decode out params
					replyPacket.DecodeSignedInt(out reqOutput.RequestID);
					PSLicence.DecodeTLicenceAmountArray(ref reqOutput.AllocatedList, replyPacket);
				}
				return errorCode;
			}
		}
	}
	// 암암암 Released 암암암
	[ComVisible(true)]
	public class ReleasedPacket : LicencePacket
	{
		protected ReleasedInput relInput;
		protected ReleasedOutput relOutput;
		
		public ReleasedPacket(ref ReleasedInput input, ref ReleasedOutput output) : base(PSLicence.kLSVerbRelease) 
		{
			relInput = input;
			relOutput = output;

			// Only the list of released amounts is sent, and nothing beyond the status is decoded
			// from the reply.
			PSLicence.EncodeTLicenceAmountArray(input.ReleasedList, ref sendPacket);
		}
	}

	// 暁暁暁 Confirm 暁暁暁
	[ComVisible(true)]
	public class ConfirmPacket : LicencePacket
	{
		protected ConfirmInput confirmInput;
		protected ConfirmOutput confirmOutput;

		public ConfirmPacket(ConfirmInput input, ConfirmOutput output) : base(PSLicence.kLSVerbConfirm)
		{
			confirmInput = input;
			confirmOutput = output;

			// The request ID goes ahead of the list of amounts to confirm.
			PSBasicPacket.SetParam(sendPacket, input.RequestID);
			PSLicence.EncodeTLicenceAmountArray(input.ConfirmList, ref sendPacket);
		}
	}

	// 暁暁暁 Close 暁暁暁
	[ComVisible(true)]
	public class ClosePacket : LicencePacket
	{
		protected ConfirmInput closeInput;
		protected ConfirmOutput closeOutput;

		/// <summary>
		/// Same layout as ConfirmPacket; only the verb differs.
		/// </summary>
		public ClosePacket(ConfirmInput input, ConfirmOutput output) : base(PSLicence.kLSVerbClose)
		{
			closeInput = input;
			closeOutput = output;
	
			PSBasicPacket.SetParam(sendPacket, input.RequestID);
			PSLicence.EncodeTLicenceAmountArray(input.ConfirmList, ref sendPacket);
		}
	}
}
