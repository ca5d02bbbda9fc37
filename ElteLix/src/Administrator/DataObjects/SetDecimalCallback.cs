/*
 * Writes a decimal to a data object; isNull and the value pass by ref.
 */
namespace ElteLix.Administrator.DataObjects
{
    public delegate void SetDecimalCallback(ElteLix.Administrator.DataObjects.IDataObject dataObject, ref bool isNull, ref decimal newValue);
}
