/*
 * Reads a string from a data object and flags null through isNull.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate string GetStringCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, out bool isNull);
}
