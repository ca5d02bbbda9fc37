/*
 * Writes a data object to a data object; isNull and the value pass by ref.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate void SetDataObjectCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, ref bool isNull, ref ElteLix.Administrator.DataObjects.IDataObject newValue);
}
