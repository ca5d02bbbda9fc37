/*
 * Reads a DateTime from a data object and flags null through isNull.
 */
namespace ElteLix.Administrator.DataObjects
{
    using System;

    public delegate DateTime GetDateTimeCallback(IDataObject dataObject, out Boolean isNull);
}
