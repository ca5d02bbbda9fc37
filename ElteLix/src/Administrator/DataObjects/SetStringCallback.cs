/*
 * Writes a string to a data object; isNull and the value pass by ref.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate void SetStringCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, ref bool isNull, ref string newValue);
}
