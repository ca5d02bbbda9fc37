/*
 * Holds the constants, enums and wire helpers shared by clients of the licence service, plus a
 * static cache of the licence's name, signature, expiry date and product. Decode and Encode
 * helpers read and write values and arrays on a PSComDecodePacket or PSComEncodePacket; each array
 * is a count followed by that many elements, and the encoder and decoder must use the same order.
 * Update builds a LicenceCommsClient through CreateClient and asks for three limits through
 * GetDetails, then overwrites the cached statics. Other code reads those statics only through the
 * read-only properties, so they keep their empty defaults until Update has run.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using ElteLix.Com;
using Evritro.Library.Shared;
using Evritro.Shared.Library.Utility;

namespace ElteLix.Uniprint.BaseComClient
{

	/// <summary>
	/// All members are static or nested types, so every caller in the process shares one cache of
	/// licence details; a later Update overwrites what an earlier one stored.
	/// </summary>
	[ComVisible(true)]
	public class PSLicence
	{
		#region Class constants
		/// <summary>
		/// Verb names for requests to the licence service; kRO values are the outcomes a request
		/// can get.
		/// </summary>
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
			kLIMaxEvritroVirtualTerminal			= 42,

			// The limits the console's licence-limit view lists (the same id where a limit above is meant).
			NoLimitAvailable					= -1,
			/// <summary>
			/// These aliases share the numeric value of the kLI member they name, so converting
			/// such a value back to its name may give either member.
			/// </summary>
			PSLMTDeviceLimit					= kLIMaxPrinters,
			PSLMTUserLimit						= kLIMaxUsers,
			PSLMTCanonDeviceLimit				= kLIMaxCanonIntegratedDevices,
			PSLMTHPDeviceLimit					= kLIMaxHPIntegratedDevices,
			PSLMTRicohDeviceLimit				= kLIMaxRicohIntegratedDevices,
			PSLMTKonicaDeviceLimit				= kLIMaxKonicaMinolta,
			PSLMTXeroxDeviceLimit				= kLIMaxXeroxImfp,
			PSLMTSharpDeviceLimit				= kLIMaxSharpImfp,
			PSLMTAssetLimit						= 43,
			PSLMTAssetUnmappedContainerLimit	= 44,
			PSLMTTemplateWebLimit				= 45,
			PSLMTEventChargingLimit				= 46,
			PSLMTGhostscriptLimit				= 47,
			PSLMTUniversalPrintDriverLimit		= 48,
			PSLMTWebAccessLimit					= 49,
			PSLMTWebGraphicalFrontEnd			= 50,
			PSLMTEpsonDeviceLimit				= 51,
			PSLMTKyoceraDeviceLimit				= 52,
			PSLMTToshibaDeviceLimit				= 53,
			PSLMTXMLPlus						= 54,
			PSLMTEIPPlus						= 55,
			PSLMTSmartSDKPlus					= 56,
			PSLMTOpenXdPlus						= 57,
			PSLMTWebCountOnly					= 58,
			PSLMTKIPPlus						= 59,
			PSLMTJetPlusDevicelimit				= 60,
			PSLMTConvergeDevicelimit			= 61,
			PSLMTUSSDevicelimit					= 62,
			PSLMTCloudEnabled					= 63,
			PSLMTCardReaderDevicelimit			= 64,
			PSLMTSupportExpiryDate				= 65,
			PSLMTAccountingLated				= 66
		};

		/// <summary>The products a licence is for (ProductCode).</summary>
		public enum ELMBProductID
		{
			PSLMBProduct_Unknown				= 0,
			PSLMBProduct_UniFlowOnlineManaged	= 1
		};	

		public enum ELimitType
		{
			eLTFixed		= 0,
			eLTDecreasing	= 1,
			eLTExpiryDate	= 2,
			eLTMagicNumber	= 3,
			eLTUnknown		= 4
		};
		
		/// <summary>
		/// Reads one unsigned byte from the packet into val; it mirrors EncodeBool, which writes
		/// true as 1 and false as 0.
		/// </summary>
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
		/// <summary>
		/// Reads an unsigned 16-bit count and then that many signed values into a new array; a
		/// count of 0 gives an empty array, not null.
		/// </summary>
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
		/// <summary>
		/// Appends decoded LicenceAmount entries to licArray without clearing it first, so a list
		/// that already holds entries keeps them and grows; licArray must not be null.
		/// </summary>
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
				// Convert.ToByte maps true to 1 and false to 0.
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
		/// <summary>
		/// Writes the count and then each entry, matching what DecodeTLicenceAmountArray reads
		/// back. Every element must be a LicenceAmount, or the cast throws InvalidCastException.
		/// </summary>
		public static void EncodeTLicenceAmountArray(ArrayList list, ref PSComEncodePacket packet) 
		{
			unchecked 
			{
				// Convert.ToUInt16 checks its range even inside unchecked, so a list of more than
				// 65535 entries throws OverflowException before anything is encoded.
				packet.EncodeArrayCount(System.Convert.ToUInt16(list.Count));
				for (int i = 0; i < list.Count; i++) 
				{
					LicenceAmount a = ((LicenceAmount)list[i]);
					a.EncodeToPacket(ref packet);
				}
			}
		}
		
		#endregion
		#region The licence's details
		/// <summary>
		/// Backing fields for the cached details; Update is the only code here that writes them.
		/// </summary>
		private static string licenceExpiryDate = string.Empty;
		private static string signature = string.Empty;
		private static string companyName = string.Empty;

		/// <summary>The licence's product (ELMBProductID), from its licence-type limit.</summary>
		public static int ProductCode { get; private set; }

		/// <summary>The print server's expiry date as yyyyMMdd ("99991231": none).</summary>
		public static string LicenceExpiryDate
		{
			get { return licenceExpiryDate; }
		}

		/// <summary>The licence's signature: the CRC of its name, in hexadecimal.</summary>
		public static string Signature
		{
			get { return signature; }
		}

		/// <summary>Whom the licence is for: the description of its name limit.</summary>
		public static string CompanyName
		{
			get { return companyName; }
		}

		/// <summary>
		/// Asks the licence service of the connection string's server (its Data Source; else the server the registry
		/// names) for the licence's details. What it does not answer is left empty.
		/// </summary>
		public static void Update(string connectionString)
		{
			// The client is disposed when the three queries finish, even if one of them throws.
			using (LicenceCommsClient client = CreateClient(connectionString))
			{
				// Each limit is asked for separately, so one that fails leaves only its own detail
				// empty and the others still arrive.
				AllDetailsOutput name = GetDetails(client, ELimitIDs.kLILicenceNameCRC);
				AllDetailsOutput expiry = GetDetails(client, ELimitIDs.kLIPrintServerExpiryDate);
				AllDetailsOutput type = GetDetails(client, ELimitIDs.kLIBluepriNTLicenseType);
				companyName = name != null ? name.Description : string.Empty;
				// X8 gives upper-case hexadecimal padded to at least eight digits; for example, a
				// CurrValue of 255 becomes "000000FF".
				signature = name != null ? name.CurrValue.ToString("X8") : string.Empty;
				licenceExpiryDate = expiry != null ? expiry.CurrValue.ToString() : string.Empty;
				// When the licence-type query fails, ProductCode falls back to
				// PSLMBProduct_Unknown (0).
				ProductCode = type != null ? (int)type.CurrValue : (int)ELMBProductID.PSLMBProduct_Unknown;
			}
		}

		/// <summary>
		/// Builds the client for Update. A non-empty Data Source in the connection string picks the
		/// server; every other setting is copied from a default-constructed client.
		/// </summary>
		internal static LicenceCommsClient CreateClient(string connectionString)
		{
			string server = null;
			try
			{
				// A malformed connection string makes SqlConnectionStringBuilder throw
				// ArgumentException; that is swallowed, server stays null, and the default client
				// is used.
				if (!string.IsNullOrEmpty(connectionString))
					server = new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString).DataSource;
			}
			catch (ArgumentException)
			{
			}
			LicenceCommsClient client = new LicenceCommsClient();
			// For example, "Data Source=SRV1;Initial Catalog=X" gives a client for SRV1 that keeps
			// the default client's application name, port and timeout.
			return string.IsNullOrEmpty(server) ? client : new LicenceCommsClient(client.ApplicationName, server, client.PortNumber, client.Timeout);
		}

		/// <summary>The details of one limit, or null when the licence service does not give them.</summary>
		internal static AllDetailsOutput GetDetails(LicenceCommsClient client, ELimitIDs limit)
		{
			AllDetailsInput input = new AllDetailsInput();
			input.LimitID = (short)limit;
			AllDetailsOutput output = new AllDetailsOutput();
			// Only kNoError counts as success; every other code, kCorrectedMessage included, gives
			// null, and callers treat null as "no details".
			return client.GetAllDetails(ref input, ref output) == EErrorCode.kNoError ? output : null;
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
		/// <summary>
		/// Flags combine with OR. The kBF values are component bits written as int shifts; the
		/// Feature values use long shifts so they can reach bits 32 to 63.
		/// </summary>
		[FlagsAttribute]
		public enum ELicenceFeature : long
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

			// The features the console asks for one by one (AdminGlobal.GetLicensedFeatures) and ORs into a long.
			// Those that are a component above keep its bit; the others take the free bits, then those of
			// components the console never asks for.
			None                        = kNone,
			FeaturePrintRelease         = kBFPrinting,
			FeatureCopyBasic            = kBFCopiers,
			FeatureScripts              = kBFScripts,
			FeatureThirdPartyCharging   = kBFThirdPartyCharging,
			FeatureCreditGateway        = kBFCreditCardGateway,
			/// <summary>
			/// Bits 26 to 63 held no component bit, so the console-only features start here.
			/// </summary>
			FeaturePrintManage          = (1L << 26),
			FeatureCopyManage           = (1L << 27),
			FeaturePublicBillboards     = (1L << 28),
			FeatureFax                  = (1L << 29),
			FeatureISAPIExtension       = (1L << 30),
			FeatureOfflinePrinting      = (1L << 31),
			FeatureAudit                = (1L << 32),
			FeatureEmail                = (1L << 33),
			FeatureWeb                  = (1L << 34),
			FeatureFollowme             = (1L << 35),
			FeatureDecoupled            = (1L << 36),
			FeaturePersistentStorage    = (1L << 37),
			FeatureSendTo               = (1L << 38),
			FeatureRemoteDelete         = (1L << 39),
			FeatureDatabase             = (1L << 40),
			FeatureExportCSV            = (1L << 41),
			FeatureLDAP                 = (1L << 42),
			FeatureSignUp               = (1L << 43),
			FeatureNotClientLite        = (1L << 44),
			FeatureMultiLicence         = (1L << 45),
			FeatureFlatID               = (1L << 46),
			FeatureChargeToDB           = (1L << 47),
			FeatureMFGSDK               = (1L << 48),
			FeatureMultiServer          = (1L << 49),
			FeatureReports              = (1L << 50),
			FeatureExportXML            = (1L << 51),
			FeatureMultiMonitor         = (1L << 52),
			FeatureNotServerCore        = (1L << 53),
			FeatureNotACA               = (1L << 54),
			FeatureSetChargingRefs      = (1L << 55),
			FeatureAdditionalCostCentres= (1L << 56),
			FeatureUPrintConfig         = (1L << 57),
			FeatureVendorSpecific       = (1L << 58),
			FeatureEnterpriseTimerService= (1L << 59),
			FeatureActivities           = (1L << 60),
			FeatureActionAudit          = (1L << 61),
			FeatureSMSReport            = (1L << 62),
			/// <summary>
			/// 1L &lt;&lt; 63 is the sign bit, so a mask with FeatureRollingQuota set is a negative
			/// long.
			/// </summary>
			FeatureRollingQuota         = (1L << 63),
			/// <summary>
			/// Bits 15 and 24 lie between component bits and were unused, so they are taken next.
			/// </summary>
			FeaturePrintLink            = (1L << 15),
			FeatureBanking              = (1L << 24),
			/// <summary>
			/// From here on, features reuse the bits of kBF components, for example bits 0, 1 and
			/// 2. A mask mixing component and console values therefore cannot tell
			/// FeatureNotifyOnLogin from kBFLPDServerLicensed, so the two kinds of mask are kept
			/// apart.
			/// </summary>
			FeatureNotifyOnLogin        = (1L << 0),
			FeatureCreditCardTransactions= (1L << 1),
			FeatureCostCentreAdmin      = (1L << 2),
			FeatureMultiFormat          = (1L << 5),
			FeaturePasscode             = (1L << 6),
			FeatureUIMESupport          = (1L << 7),
			FeatureCombineJobs          = (1L << 8),
			FeatureBilling              = (1L << 9),
			FeatureKeyCardPayment       = (1L << 10),
			FeatureEnterpriseCoreServer = (1L << 11)
		};
		#endregion
	}
}
