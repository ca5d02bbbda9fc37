using System;
using System.Runtime.InteropServices;
using System.Collections;
using ElteLix.Com;
using Evritro.Library.Shared;
using Evritro.Shared.Library.Utility;

namespace ElteLix.Uniprint.BaseComClient
{

	[ComVisible(true)]
	public class PSLicence
	{
		#region Class constants
		public const string kLSVerbGetAllDetails = "LicenceGetAllDetails";
		public const string kLSVerbRequest = "LicenceOpenRequest";
		public const string kLSVerbConfirm = "LicenceConfirmRequest";
		public const string kLSVerbClose = "LicenceCloseRequest";
		public const string kLSVerbRelease = "LicenceRelease";
		public const string KLSVerbSetWarning = "LicenceSetWarning";
		public const string KLSverbPing = "LicencePing";	
		public const long kROApproved = 0L;
		public const long kRODeclined = 1L;
		public const long kROTryLater = 2L;
		#endregion
		
		#region PSLicence Structures
		
		public enum ELimitIDs
		{
			AnyLimit							= 0,
			kLILicenceNameCRC					= 1, 
			kLIDatabaseType						= 2,
			kLIPrintServerExpiryDate			= 3,
			kLIMaxPrintServers					= 4,
			kLIMaxPagesCanPrint					= 5,
			kLIMaxPrinters						= 6, 
			kLIReservationServerExpiryDate		= 7, 
			kLIMaxReservationServers			= 8,
			kLISignUpServerExpiryDate			= 9,
			kLIMaxIPTrafic						= 10,
			kLIMaxSignUpClients					= 11,
			kLIMaxVirtualCashTerminals			= 12,
			kLIValidateChangeFileCode			= 13,  
			kLIAvailableComponentFlags			= 14,
			kLIMaxCopiers						= 15,  
			kLICopierExpiryDate					= 16,
			kLISMSToken							= 17,	
			kLISMSExpiryDate					= 18,
			kLIBluepriNTLicenseType				= 19,
			kLIBluepriNTMaxClients				= 20,
			kLIBluepriNTExpiryDate				= 21,
			kLIMaxUsers							= 22,
			kLIBlueprintInstallDate				= 23,
			kLIBlueprintDataImportPeriod		= 24,
			kLIBlueprintReportingPeriod			= 25,
			kLIMaxUnmanagedPrinters				= 26,
			kLIMaxUnmanagedCopiers				= 27,
			kLIMaxKiosks						= 28,
			kLIMaxCanonIntegratedDevices		= 29,
			kLIMaxHPIntegratedDevices			= 30,
			kLIMaxLexmarkIntegratedDevices		= 31,
			kLIMaxRicohIntegratedDevices		= 32,
			kLIAddValueService					= 33,
			kLIMaxLexmarkIPR					= 34,
			kLIMaxEvritroPS60					= 35,
			kLIMaxKonicaMinolta					= 36,
			kLIMaxXeroxImfp						= 37,
			kLIMaxSamsungImfp					= 38,
			kLIMaxSharpImfp						= 39,
			kLIMaxEvritroPS150					= 40,
			kLIMaxEvritroPS200					= 41,
			kLIMaxEvritroVirtualTerminal			= 42
		};	

		public enum ELimitType
		{
			eLTFixed		= 0,
			eLTDecreasing	= 1,
			eLTExpiryDate	= 2,
			eLTMagicNumber	= 3,
			eLTUnknown		= 4
		};
		
		public static void DecodeBool(ref bool val,  PSComDecodePacket packet) 
		{
			unchecked {
				packet.DecodeUint8(out val);
			}
		}
		public static void DecodeInteger64(ref long val, PSComDecodePacket packet) 
		{
			unchecked 
			{
				packet.DecodeInteger64(out val);
			}
		}
		public static short[] DecodeTLicenceArray(PSComDecodePacket packet) 
		{
			unchecked 
			{
				int i;
				ushort count;
				short[] list;
						
				packet.DecodeArrayCount(out count);
				list = new short[count];

				for (i = 0; i < count; i++)
					packet.DecodeSignedInt(out list[i]);
		
				return list;
			}
		}
		public static void DecodeTLicenceAmountArray(ref ArrayList licArray, PSComDecodePacket packet) 
		{
			unchecked 
			{
				LicenceAmount tLic;
				ushort count;

				packet.DecodeArrayCount(out count);
				for (int i = 0; i < count; i++)
				{
					tLic = new LicenceAmount();
					tLic.DecodeFromPacket(packet);
					licArray.Add(tLic);
				}
			}
		}
		
		public static void EncodeBool(bool val, ref PSComEncodePacket packet) 
		{
			unchecked 
			{
				packet.EncodeUint8(System.Convert.ToByte(val));
			}
		}
		public static void EncodeInteger64(long val, ref PSComEncodePacket packet)
		{
			unchecked
			{
				packet.EncodeInteger64(val);
			}
		}
		public static void EncodeTLicenceAmountArray(ArrayList list, ref PSComEncodePacket packet) 
		{
			unchecked 
			{
				packet.EncodeArrayCount(System.Convert.ToUInt16(list.Count));
				for (int i = 0; i < list.Count; i++) 
				{
					LicenceAmount a = ((LicenceAmount)list[i]);
					a.EncodeToPacket(ref packet);
				}
			}
		}
		
		#endregion
		#region Error Codes
		public enum EErrorCode 
		{
			kNoError 				= 0,
			kCorrectedMessage		= 1,
			kUnknownError			= 10,
			kReplyTimeout			= 11,
			kInvalidMessage			= 12,
			kCantDo					= 13,
			kDidntSend				= 14,
			kCommsError				= 15,
			kIllegalParams			= 16
		}
		
		#endregion
		#region License Features
		[FlagsAttribute]
		public enum ELicenceFeature
		{
			kNone = 0,
			kBFLPDServerLicensed        = (1 << 0),
			kBFStaticBanks              = (1 << 1),
			kBFStaticLogons             = (1 << 2),
			kBFThirdPartyCharging       = (1 << 3),
			kBFDiscountRateSchedules    = (1 << 4),
			kBFPlugins                  = (1 << 5),
			kBFPopups                   = (1 << 6),
			kBFAttributeJobCost         = (1 << 7),
			kBFPermissions              = (1 << 8),
			kBFLayouts                  = (1 << 9),
			kBFFloppyCash               = (1 << 10),
			kBFNetIt                    = (1 << 11),
			kBFScripts                  = (1 << 12),
			kBFReserveIT                = (1 << 13),
			kBFPrinting                 = (1 << 14),
			kBFCopiers                  = (1 << 16),
			kBFSMS                      = (1 << 17),
			kBFDisableCosting           = (1 << 18),
			kBFPrintOp                  = (1 << 19),
			kBFLinkUP					= (1 << 20),
			kBFEdi						= (1 << 21),
			kBFGateways					= (1 << 22),
			kBFOfficeOutputControl		= (1 << 23),
            kBFCreditCardGateway		= (1 << 25),
		};
		#endregion
	}
}
