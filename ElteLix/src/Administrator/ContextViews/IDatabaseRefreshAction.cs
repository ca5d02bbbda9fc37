/*
 * Internal hook that performs a refresh through the supplied PSComDBClient.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using ElteLix.Uniprint.BaseComClient;

    internal interface IDatabaseRefreshAction
    {
        void Refresh(PSComDBClient dbClient);
    }
}
