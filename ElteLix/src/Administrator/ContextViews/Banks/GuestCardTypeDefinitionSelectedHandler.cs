/*
 * Callback type that is raised with the guest card type definition that was selected.
 */
namespace ElteLix.Administrator.ContextViews.Banks
{
    public delegate void GuestCardTypeDefinitionSelectedHandler(GuestCardTypeDefinition guestCardTypeDefinition);
}
