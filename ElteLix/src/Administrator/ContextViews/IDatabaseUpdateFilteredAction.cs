/*
 * Update hook that also receives a whereFilter string alongside the database client.
 */
namespace ElteLix.Administrator.ContextViews
{
    using ElteLix.Administrator;
    using ElteLix.Uniprint.BaseComClient;

    internal interface IDatabaseUpdateFilteredAction
    {
        void Update(PSComDBClient dbClient, string whereFilter);
    }
}
