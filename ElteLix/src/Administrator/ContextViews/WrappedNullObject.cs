namespace ElteLix.Administrator.ContextViews
{
  // NOTE:  This type is used in XAML to support the TypeEditors in XAML feature added in .net 4.5.
  public class WrappedNullObject
  {

  }
}
