/*
 * Exposes the Type of data object an implementer creates.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;

    public interface ICreateDataObject
    {
        Type CreateDataObjectType { get; }
    }
}
