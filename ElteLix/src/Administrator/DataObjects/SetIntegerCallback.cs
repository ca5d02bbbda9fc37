/*
 * Writes an int to a data object; isNull and the value pass by ref.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate void SetIntegerCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, ref bool isNull, ref int newValue);
}
