/*
 * Property behaviour flags numbered 0 to 8 in declaration order rather than as distinct bits.
 */
namespace ElteLix.Administrator
{
    using System;

    [CLSCompliant(true)]
    public enum PropertyFlag
    {
        pfVisible,
        pfEnabled,
        pfPassword,
        pfReadOnly,
        pfContextValidate,
        pfNoBlank,
        pfOwnerFill,
        pfOwnerEdit,
        pfComboEdit
    }
}
