/*
 * Integer ids for login DLLs, with NotApplicableDllId as zero; each value is written out
 * explicitly, so order does not set it.
 */
namespace ElteLix.Administrator.ContextViews.Banks
{
    enum LoginDllIds : int
    {
        NotApplicableDllId  = 0,
        SerialDllId         = 14,
        KeyPwdDllId         = 8,
        KeyFlpDllId         = 20,
        KeyWdgDllId         = 7,
        KeyMouseDllId       = 11,
        ExpressDllId        = 39

    }

}
