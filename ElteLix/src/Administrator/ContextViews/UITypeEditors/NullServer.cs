/*
 * Server subtype that returns no information message for any property; ServerSelectionEditor
 * treats its instances as unselectable when Nullable is true.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
  using ElteLix.Administrator.ContextViews.Servers;
  using ElteLix.Administrator.StringResources;

  public class NullServer : Server
  {
    public NullServer() {
    }

    public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason) {
      return null;
    }
  }
}
