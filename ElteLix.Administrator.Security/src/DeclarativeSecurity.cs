using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mono.Cecil;

namespace ElteLix.Administrator.Security
{
    /// <summary>
    /// Reads the permission attributes (those derived from CodeAccessSecurityAttribute) a class carries. The compiler
    /// stores them as declarative security, not as custom attributes, so Attribute.GetCustomAttributes does not return
    /// them; they are read here from the class's module (Mono.Cecil) and built with their SecurityAction and named values.
    /// </summary>
    public static class DeclarativeSecurity
    {
        private static readonly Dictionary<Module, ModuleDefinition> modules = new Dictionary<Module, ModuleDefinition>();

        /// <summary>
        /// The permission attributes of the attribute type (or derived from it) on the class, and on its base classes
        /// when inherit is set; an array of the attribute type, as Attribute.GetCustomAttributes returns.
        /// </summary>
        public static Attribute[] GetCustomAttributes(Type type, Type attributeType, bool inherit)
        {
            var attributes = new List<Attribute>();
            for (Type current = type; current != null; current = inherit ? current.BaseType : null)
            {
                TypeDefinition definition = Definition(current.IsGenericType ? current.GetGenericTypeDefinition() : current);
                if (definition == null || !definition.HasSecurityDeclarations)
                    continue;
                foreach (SecurityDeclaration declaration in definition.SecurityDeclarations)
                    foreach (SecurityAttribute attribute in declaration.SecurityAttributes)
                    {
                        Type permissionType = RuntimeType(attribute.AttributeType, current.Assembly);
                        if (permissionType != null && attributeType.IsAssignableFrom(permissionType))
                            attributes.Add(Build(permissionType, declaration.Action, attribute, current.Assembly));
                    }
            }
            Attribute[] result = (Attribute[])Array.CreateInstance(attributeType, attributes.Count);
            attributes.CopyTo(result);
            return result;
        }

        private static TypeDefinition Definition(Type type)
        {
            Module module = type.Module;
            if (module.Assembly.IsDynamic || string.IsNullOrEmpty(module.Assembly.Location))
                return null;
            ModuleDefinition definition;
            lock (modules)
            {
                if (!modules.TryGetValue(module, out definition))
                    modules.Add(module, definition = ModuleDefinition.ReadModule(module.FullyQualifiedName));
                return definition.LookupToken(type.MetadataToken) as TypeDefinition;
            }
        }

        private static Type RuntimeType(TypeReference reference, Assembly declaringAssembly)
        {
            var assemblyName = reference.Scope as AssemblyNameReference;
            Assembly assembly = assemblyName == null ? declaringAssembly
                : AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(loaded => loaded.GetName().Name == assemblyName.Name)
                  ?? Assembly.Load(assemblyName.FullName);
            return assembly.GetType(reference.FullName.Replace('/', '+'));
        }

        private static Attribute Build(Type permissionType, Mono.Cecil.SecurityAction action, SecurityAttribute attribute, Assembly declaringAssembly)
        {
            var built = (Attribute)Activator.CreateInstance(permissionType, (System.Security.Permissions.SecurityAction)(int)action);
            foreach (Mono.Cecil.CustomAttributeNamedArgument property in attribute.Properties)
            {
                PropertyInfo info = permissionType.GetProperty(property.Name);
                info.SetValue(built, Value(property.Argument.Value, info.PropertyType, declaringAssembly), null);
            }
            foreach (Mono.Cecil.CustomAttributeNamedArgument field in attribute.Fields)
            {
                FieldInfo info = permissionType.GetField(field.Name);
                info.SetValue(built, Value(field.Argument.Value, info.FieldType, declaringAssembly));
            }
            return built;
        }

        /// <summary>A named value as the property's type takes it: enums from their number, types from their name.</summary>
        private static object Value(object value, Type type, Assembly declaringAssembly)
        {
            if (value is TypeReference)
                return RuntimeType((TypeReference)value, declaringAssembly);
            if (type.IsEnum && value != null)
                return Enum.ToObject(type, value);
            return value;
        }
    }
}
