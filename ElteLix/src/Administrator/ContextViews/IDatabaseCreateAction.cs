/*
 * Internal hook that performs a create through the supplied PSComDBClient.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using ElteLix.Uniprint.BaseComClient;

    internal interface IDatabaseCreateAction
    {
        void Create(PSComDBClient dbClient);
    }
}
