/*
 * Insert variant of a startup notice: Create passes this object to the database client's insert
 * call, and SRRootName points string lookups at the startup notice resources.
 */
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.StartupNotices
{
    [AdministratorHelpTopic(91000)]
    [SRDisplayName("StartupNotice.Insert.DisplayName")]
    public class StartupNoticeCreate : StartupNotice, IDatabaseCreateAction
    {
        public StartupNoticeCreate()
        {
        }

        public void Create(PSComDBClient dbClient)
        {
            dbClient.StartupNoticeInsert(this);
        }

        public override string SRRootName => StringResourceStore.StartupNoticeRootName;
    }
}
