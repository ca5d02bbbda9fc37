/*
 * Numbering target for a profile; AnyChargingModel, at value 2, has no localized description,
 * unlike Single and Multiple.
 */
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{    
    public enum NumberTarget
    {
        [SRDescription("ImportExport.NumberTarget.Single")]
        Single,
        [SRDescription("ImportExport.NumberTarget.Multiple")]
        Multiple,
        AnyChargingModel,
    }
}
