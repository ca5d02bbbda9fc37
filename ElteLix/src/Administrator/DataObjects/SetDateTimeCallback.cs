/*
 * Writes a DateTime to a data object; isNull and the value pass by ref.
 */
namespace ElteLix.Administrator.DataObjects
{
    using System;

    public delegate void SetDateTimeCallback(IDataObject dataObject, ref Boolean isNull, ref DateTime newValue);
}
