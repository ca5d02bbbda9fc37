/*
 * Writes a Boolean to a data object; isNull and the value pass by ref.
 */
namespace ElteLix.Administrator.DataObjects
{
    using System;

    public delegate void SetBooleanCallback(IDataObject dataObject, ref Boolean isNull, ref Boolean newValue);
}
