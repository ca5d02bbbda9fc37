/*
 * Reads a decimal from a data object and flags null through isNull.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate decimal GetDecimalCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, out bool isNull);
}
