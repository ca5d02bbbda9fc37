/*
 * Reads a data object from a data object and flags null through isNull.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate ElteLix.Administrator.DataObjects.IDataObject GetDataObjectCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, out bool isNull);
}
