/*
 * Internal hook that performs a delete through the supplied PSComDBClient.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using ElteLix.Uniprint.BaseComClient;

    internal interface IDatabaseDeleteAction
    {
        void Delete(PSComDBClient dbClient);
    }
}
