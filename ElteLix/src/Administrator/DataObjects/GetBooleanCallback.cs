/*
 * Reads a Boolean from a data object and flags null through isNull.
 */
namespace ElteLix.Administrator.DataObjects
{
    using System;

    public delegate Boolean GetBooleanCallback(IDataObject dataObject, out Boolean isNull);
}
