using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    /// <summary>What the secure release does with a job whose printing failed (the setting's value is the index).</summary>
    public enum PrintFailureActionTypeEnum
    {
        [SRDescription("PrintFailureActionTypeEnum.Delete.Description")]
        Delete = 0,

        [SRDescription("PrintFailureActionTypeEnum.Retain.Description")]
        Retain = 1
    }
}
