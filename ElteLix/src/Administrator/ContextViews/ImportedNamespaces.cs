// Namespaces that the data-view framework's files import and that hold none of the types they use
// (the types came from parts of the program that are not in this repository). Declared here so that
// the imports resolve; they stay empty. Names that would shadow a type of the console (Config,
// Framework, AssetManagement, Resources, Utility) are not declared: their unused imports were dropped.
namespace ElteLix.Administrator.Deployment { }
namespace ElteLix.Administrator.Controls.Spreadsheet { }
namespace ElteLix.Administrator.DAL { }
namespace ElteLix.Administrator.DAL.Constraints { }
namespace ElteLix.Administrator.ScopeOfManagement { }
namespace ElteLix.Administrator.Report { }
namespace ElteLix.Administrator.Planner { }
namespace ElteLix.Administrator.Library.PushButtonPort { }
namespace ElteLix.Administrator.Util { }
namespace ElteLix.Administrator.UserInterface { }
namespace ElteLix.Administrator.ServerOperations { }
namespace ElteLix.Administrator.Core.CollectorTypes { }
namespace ElteLix.Administrator.Core.Classes { }
namespace ElteLix.Administrator.Security.Authorization { }
namespace ElteLix.Administrator.ContextViews.Attributes { }
namespace ElteLix.Administrator.ContextViews.Exceptions { }
namespace ElteLix.Administrator.ContextViews.Objects { }
namespace ElteLix.Administrator.ContextViews.Product { }
namespace ElteLix.Library.Reporting { }
namespace ElteLix.Library.Asset_Management_Assistance.Queries.Data_Context.VMs { }
namespace ElteLix.Uniprint.Data { }
namespace ElteLix.Uniprint.Logging { }
namespace Evritro.Utility { }
