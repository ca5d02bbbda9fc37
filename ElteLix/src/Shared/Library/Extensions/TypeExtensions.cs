using System;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Reflection;

namespace ElteLix.Shared.Library.Extensions
{
	/// <summary>
	/// A collection of extension methods for the Type class
	/// http://www.codeproject.com/Tips/758575/How-to-Find-Types-Generic-Methods-with-Reflection
	/// http://www.codesnippetbook.com/how-to-get-generic-method-reflection.html
	/// </summary>
	public static class TypeExtensions
	{
		/// <param name="type">Onject type</param>
		/// <param name="name">Name of the function to get</param>
		/// <param name="typeArguments">Return type to be double checked</param>
		/// <param name="parameterTypes">Parameter types to be checked</param>
		/// <returns>Method or Null</returns>
		public static MethodInfo GetGenericMethod(this Type type, string name, Type[] typeArguments, Type[] parameterTypes, bool complain)
		{
			var methods = type.GetMethods();
			var method = methods.Where(mi => //from mi : methods
						 mi.Name == name &&
						 mi.IsGenericMethodDefinition &&
						 mi.GetGenericArguments().Length == typeArguments.Length &&
						 mi.GetParameters().Length == parameterTypes.Length)
						 .Select(mi => mi.MakeGenericMethod(typeArguments))// select mi.MakeGenericMethod(typeArguments) 
							 .Where(mi => mi.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameterTypes))
							 .FirstOrDefault();

			if (method == null)
			{
				if (complain)
				{
					StringBuilder sb = new StringBuilder();

					sb.Append("There is no '" + name + "(");
					sb.Append(string.Join(",", typeArguments.Select(t => t.Name)));
					sb.Append(")(");
					sb.Append(string.Join(",", parameterTypes.Select(p => p.Name)));
					sb.Append(")' for object Type '" + type.Name + "'.");

					throw new Exception(sb.ToString());
				}
			}

			return method;
		}
	}

}
