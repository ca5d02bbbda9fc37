/*
 * Holds two settable login DLL data objects, one as the identification source and one as the
 * payment source.
 */
namespace ElteLix.Administrator.ContextViews.Banks
{
    public interface IIdentificationAndPayment
    {
        LoginDllDataObject SourceOfIdentification { set; get; }        
        LoginDllDataObject SourceOfPayment { set; get; }        
    }
}
