using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace ElteLix.Library.Properties
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class SR
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal SR()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("ElteLix.Library.Properties.SR", typeof(SR).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ArgumentMustBeGreaterThanOrEqualToZero
        {
            get { return ResourceManager.GetString("ArgumentMustBeGreaterThanOrEqualToZero", resourceCulture); }
        }

        internal static string CommandLineHelpSwitch
        {
            get { return ResourceManager.GetString("CommandLineHelpSwitch", resourceCulture); }
        }

        internal static string CommandLineParameterCompulsory
        {
            get { return ResourceManager.GetString("CommandLineParameterCompulsory", resourceCulture); }
        }

        internal static string CommandLineParameterValueUsageColumn
        {
            get { return ResourceManager.GetString("CommandLineParameterValueUsageColumn", resourceCulture); }
        }

        internal static string CommandLineSwitchTypeNotBoolean
        {
            get { return ResourceManager.GetString("CommandLineSwitchTypeNotBoolean", resourceCulture); }
        }

        internal static string CompulsoryParameterNotSupplied
        {
            get { return ResourceManager.GetString("CompulsoryParameterNotSupplied", resourceCulture); }
        }

        internal static string ContextParameterNotSpecified
        {
            get { return ResourceManager.GetString("ContextParameterNotSpecified", resourceCulture); }
        }

        internal static string CouldNotAccessDriverInformationBuffer
        {
            get { return ResourceManager.GetString("CouldNotAccessDriverInformationBuffer", resourceCulture); }
        }

        internal static string CouldNotAccessPrinterDataBuffer
        {
            get { return ResourceManager.GetString("CouldNotAccessPrinterDataBuffer", resourceCulture); }
        }

        internal static string CouldNotAccessPrinterInformationBuffer
        {
            get { return ResourceManager.GetString("CouldNotAccessPrinterInformationBuffer", resourceCulture); }
        }

        internal static string CouldNotAccessReparseDataBuffer
        {
            get { return ResourceManager.GetString("CouldNotAccessReparseDataBuffer", resourceCulture); }
        }

        internal static string CreateJunctionPointFailed
        {
            get { return ResourceManager.GetString("CreateJunctionPointFailed", resourceCulture); }
        }

        internal static string DefaultPsExceptionMessage
        {
            get { return ResourceManager.GetString("DefaultPsExceptionMessage", resourceCulture); }
        }

        internal static string DeleteJunctionPointFailed
        {
            get { return ResourceManager.GetString("DeleteJunctionPointFailed", resourceCulture); }
        }

        internal static string DirectListInsertionNotSupported
        {
            get { return ResourceManager.GetString("DirectListInsertionNotSupported", resourceCulture); }
        }

        internal static string DirectoryAlreadyExists
        {
            get { return ResourceManager.GetString("DirectoryAlreadyExists", resourceCulture); }
        }

        internal static string DirectoryIsNotAJunctionPoint
        {
            get { return ResourceManager.GetString("DirectoryIsNotAJunctionPoint", resourceCulture); }
        }

        internal static string DirectoryNotADirectory
        {
            get { return ResourceManager.GetString("DirectoryNotADirectory", resourceCulture); }
        }

        internal static string DirectoryNotFound
        {
            get { return ResourceManager.GetString("DirectoryNotFound", resourceCulture); }
        }

        internal static string ErrorUnableToGetDriverInformation
        {
            get { return ResourceManager.GetString("ErrorUnableToGetDriverInformation", resourceCulture); }
        }

        internal static string ErrorUnableToGetPrinterInformation
        {
            get { return ResourceManager.GetString("ErrorUnableToGetPrinterInformation", resourceCulture); }
        }

        internal static string ErrorUnableToListLocalPrinters
        {
            get { return ResourceManager.GetString("ErrorUnableToListLocalPrinters", resourceCulture); }
        }

        internal static string ErrorUnableToReadPrinterData
        {
            get { return ResourceManager.GetString("ErrorUnableToReadPrinterData", resourceCulture); }
        }

        internal static string ErrorUnableToSetPrinterInformation
        {
            get { return ResourceManager.GetString("ErrorUnableToSetPrinterInformation", resourceCulture); }
        }

        internal static string ErrorUnableToWritePrinterData
        {
            get { return ResourceManager.GetString("ErrorUnableToWritePrinterData", resourceCulture); }
        }

        internal static string ExpectedFileInfoInstance
        {
            get { return ResourceManager.GetString("ExpectedFileInfoInstance", resourceCulture); }
        }

        internal static string FileNotFound
        {
            get { return ResourceManager.GetString("FileNotFound", resourceCulture); }
        }

        internal static string GetJunctionPointFailed
        {
            get { return ResourceManager.GetString("GetJunctionPointFailed", resourceCulture); }
        }

        internal static string NoPublicKeyInAssembly
        {
            get { return ResourceManager.GetString("NoPublicKeyInAssembly", resourceCulture); }
        }

        internal static string ParameterFormatInvalid
        {
            get { return ResourceManager.GetString("ParameterFormatInvalid", resourceCulture); }
        }

        internal static string PathNotFound
        {
            get { return ResourceManager.GetString("PathNotFound", resourceCulture); }
        }

        internal static string PlatformBuild
        {
            get { return ResourceManager.GetString("PlatformBuild", resourceCulture); }
        }

        internal static string PlatformSuiteAdvancedServer
        {
            get { return ResourceManager.GetString("PlatformSuiteAdvancedServer", resourceCulture); }
        }

        internal static string PlatformSuiteClient
        {
            get { return ResourceManager.GetString("PlatformSuiteClient", resourceCulture); }
        }

        internal static string PlatformSuiteDatacenter
        {
            get { return ResourceManager.GetString("PlatformSuiteDatacenter", resourceCulture); }
        }

        internal static string PlatformSuiteDatacenterServer
        {
            get { return ResourceManager.GetString("PlatformSuiteDatacenterServer", resourceCulture); }
        }

        internal static string PlatformSuiteEnterprise
        {
            get { return ResourceManager.GetString("PlatformSuiteEnterprise", resourceCulture); }
        }

        internal static string PlatformSuiteHome
        {
            get { return ResourceManager.GetString("PlatformSuiteHome", resourceCulture); }
        }

        internal static string PlatformSuiteProfessional
        {
            get { return ResourceManager.GetString("PlatformSuiteProfessional", resourceCulture); }
        }

        internal static string PlatformSuiteServer
        {
            get { return ResourceManager.GetString("PlatformSuiteServer", resourceCulture); }
        }

        internal static string PlatformSuiteStandard
        {
            get { return ResourceManager.GetString("PlatformSuiteStandard", resourceCulture); }
        }

        internal static string PlatformSuiteWeb
        {
            get { return ResourceManager.GetString("PlatformSuiteWeb", resourceCulture); }
        }

        internal static string PlatformSuiteWebServer
        {
            get { return ResourceManager.GetString("PlatformSuiteWebServer", resourceCulture); }
        }

        internal static string PlatformSuiteWorkstation
        {
            get { return ResourceManager.GetString("PlatformSuiteWorkstation", resourceCulture); }
        }

        internal static string PlatformUnknown
        {
            get { return ResourceManager.GetString("PlatformUnknown", resourceCulture); }
        }

        internal static string PlatformWin2K
        {
            get { return ResourceManager.GetString("PlatformWin2K", resourceCulture); }
        }

        internal static string PlatformWin2K3
        {
            get { return ResourceManager.GetString("PlatformWin2K3", resourceCulture); }
        }

        internal static string PlatformWin2KServerR2
        {
            get { return ResourceManager.GetString("PlatformWin2KServerR2", resourceCulture); }
        }

        internal static string PlatformWin9x
        {
            get { return ResourceManager.GetString("PlatformWin9x", resourceCulture); }
        }

        internal static string PlatformWinNT
        {
            get { return ResourceManager.GetString("PlatformWinNT", resourceCulture); }
        }

        internal static string PlatformWinVista
        {
            get { return ResourceManager.GetString("PlatformWinVista", resourceCulture); }
        }

        internal static string PlatformWinXP
        {
            get { return ResourceManager.GetString("PlatformWinXP", resourceCulture); }
        }

        internal static string RsaHeaderInvalid
        {
            get { return ResourceManager.GetString("RsaHeaderInvalid", resourceCulture); }
        }

        internal static string ServiceNotFound
        {
            get { return ResourceManager.GetString("ServiceNotFound", resourceCulture); }
        }

        internal static string ServiceNotStarted
        {
            get { return ResourceManager.GetString("ServiceNotStarted", resourceCulture); }
        }

        internal static string ServiceNotStopped
        {
            get { return ResourceManager.GetString("ServiceNotStopped", resourceCulture); }
        }

        internal static string SnkFileInvalid
        {
            get { return ResourceManager.GetString("SnkFileInvalid", resourceCulture); }
        }

        internal static string StreamNotReadable
        {
            get { return ResourceManager.GetString("StreamNotReadable", resourceCulture); }
        }

        internal static string StreamSeekingNotSupported
        {
            get { return ResourceManager.GetString("StreamSeekingNotSupported", resourceCulture); }
        }

        internal static string StreamWritingNotSupported
        {
            get { return ResourceManager.GetString("StreamWritingNotSupported", resourceCulture); }
        }

        internal static string SubStreamCountOutOfRange
        {
            get { return ResourceManager.GetString("SubStreamCountOutOfRange", resourceCulture); }
        }

        internal static string UnexpectedDataTypeReturned
        {
            get { return ResourceManager.GetString("UnexpectedDataTypeReturned", resourceCulture); }
        }

        internal static string ValueMustBeBoolean
        {
            get { return ResourceManager.GetString("ValueMustBeBoolean", resourceCulture); }
        }

        internal static string Win32ErrorMessageWithCode
        {
            get { return ResourceManager.GetString("Win32ErrorMessageWithCode", resourceCulture); }
        }
    }
}
