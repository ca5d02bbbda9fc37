/*
 * Lets an object refresh its related data through a PSComDBClient that the caller supplies.
 */
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.StringResources;
using ElteLix.SecureRelease.Contracts;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews
{
    public interface IRefreshRelated
    {
        void RefreshRelated(PSComDBClient dbClient);
    }
}
