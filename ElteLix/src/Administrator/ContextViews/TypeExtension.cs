namespace ElteLix.Administrator.ContextViews
{
  using System;


  /// <summary>
  /// A Type extension for determining if one type equals the type or if it is a base type of the type
  /// </summary>
  /// <para>
  /// Example: typeof(string) is of type string or typeof(Object)
  /// typeof(string).IsAssignableFromType(typeof(object)) returns True
  /// </para>
  /// <returns>True if this type equals the type or if it is a base type of the type.</returns>
  public static partial class TypeExtension
  {
    public static bool IsAssignableFromType(this Type type, Type otherType)
    {
      return TypeExtension.IsAssignableFromTypeImpl(type, otherType);
    }

    private static bool IsAssignableFromTypeImpl(Type type, Type otherType)
    {
      return otherType.IsAssignableFrom(type);
    }
  }

}
