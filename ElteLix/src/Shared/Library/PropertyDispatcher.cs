using System.Linq;
using System.Reflection;

namespace ElteLix.Library.Utility
{
    /// <summary>
    /// Lists an object's own public fields and properties as "Name=Value" pairs.
    /// </summary>
    public static class PropertyDispatcher
    {
        public static string ToStringList(object value)
        {
            var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var type = value.GetType();
            var fields = type.GetFields(flags).Select(f => f.Name + "=" + f.GetValue(value));
            var properties = type.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + p.GetValue(value, null));
            return string.Join(", ", fields.Concat(properties));
        }
    }
}
