/*
 * Reads an int from a data object and flags null through isNull.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate int GetIntegerCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, out bool isNull);
}
