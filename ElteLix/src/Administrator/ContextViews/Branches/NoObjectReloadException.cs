/*
 * Thrown when a data object is refreshed and the database no longer holds its row.
 */
namespace ElteLix.Administrator.ContextViews.Branches
{
    using System;

    public class NoObjectReloadException : Exception
    {
        public NoObjectReloadException(Type dataObjectType)
            : base(dataObjectType.Name)
        {
            this.DataObjectType = dataObjectType;
        }

        public Type DataObjectType { get; private set; }
    }
}
