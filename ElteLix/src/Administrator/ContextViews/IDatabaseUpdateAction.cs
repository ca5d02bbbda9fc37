/*
 * Internal hook that performs an update through the supplied PSComDBClient.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using ElteLix.Uniprint.BaseComClient;

    internal interface IDatabaseUpdateAction
    {
        void Update(PSComDBClient dbClient);
    }
}
