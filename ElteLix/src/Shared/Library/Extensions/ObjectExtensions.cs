using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Data;
using System.Collections;
using System.Linq.Expressions;

using System.Linq.Dynamic;
using ElteLix.Shared.Library.Dynamic;

namespace ElteLix.Shared.Library.Extensions
{
	public static class ObjectExtensions
	{
		public static T ConvertTo<T>(this object value, T defaultValue)
		{
			try
			{
				return (T)System.Convert.ChangeType(value, typeof(T));
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Executes one Action when the object is null or a default Action otherwise
		/// </summary>
		/// <param name="obj">Object to test for null</param>
		/// <param name="nullAction">Action to perform when obj is null</param>
		public static void IfNull<TObject>(this TObject obj, Action nullAction)
		{
			if (obj == null)
			{
				nullAction();
			}
		}

		/// <summary>
		/// Performs an action on the object when it isn't null
		/// </summary>
		/// <typeparam name="TObject"></typeparam>
		/// <param name="obj"></param>
		/// <param name="notNullAction"></param>
		public static void IfNotNull<TObject>(this TObject obj, Action<TObject> notNullAction)
		{
			if (obj != null)
			{
				notNullAction(obj);
			}
		}

		/// <summary>
		/// Retrieves an object when the source object isn't null
		/// </summary>
		/// <typeparam name="TObject"></typeparam>
		/// <typeparam name="TResult"></typeparam>
		/// <param name="obj"></param>
		/// <param name="getObject"></param>
		public static TResult IfNotNull<TObject, TResult>(this TObject obj, Func<TObject, TResult> getObject)
		{
			if (obj != null)
				return getObject(obj);

			return default(TResult);
		}

		/// <summary>
		/// Performs an Action if the object is not null
		/// </summary>
		/// <typeparam name="TObject"></typeparam>
		/// <param name="obj"></param>
		/// <param name="notNullAction"></param>
		public static void IfNotNullThen<TObject>(this TObject obj, Action<TObject> notNullAction)
		{
			if (obj != null)
			{
				notNullAction(obj);
			}
		}

		/// <summary>
		/// Determines whether the specified value is null.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns></returns>
		public static TResult IfNotNullThenElse<TObject, TResult>(this TObject obj, Func<TObject, TResult> notNull, Func<TResult> ifNull)
		{
			if (obj != null)
			{
				return notNull(obj);
			}
			else
			{
				return ifNull();
			}
		}

		/// <summary>
		/// Returns TRUE/FALSE based on whether the delegate method evaluates to TRUE/FALSE for the object (NULL when not evaluable)
		/// </summary>
		/// <param name="objectValue">Object to evaluate</param>
		/// <param name="delegateMethod"></param>
		/// <returns></returns>
		public static bool? IsTrue(this object objectValue, Delegate delegateMethod)
		{
			try
			{
				return delegateMethod.DynamicInvoke(objectValue) as bool?;
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex);
				ex.HandleWithoutShowing();
			}

			return null;
		}

		/// <summary>
		/// Returns TRUE/FALSE based on whether the expression method evaluates to TRUE/FALSE for the object (NULL when not evaluable)
		/// </summary>
		/// <param name="objectValue">Object to evaluate</param>
		/// <param name="objectExpression">an expression like: 'ShouldProcess("User") && Valid'</param>
		/// <returns></returns>
		public static bool? IsTrue(this object objectValue, string objectExpression)
		{
			return objectValue.IsTrue(null, objectExpression);
		}

		/// <summary>
		/// Returns TRUE/FALSE based on whether the expression method evaluates to TRUE/FALSE for the object (NULL when not evaluable)
		/// </summary>
		/// <param name="dataTable">A DataTable</param>
		/// <param name="tableExpression">an expression like: 'ShouldProcess("User") && Valid'</param>
		/// <returns></returns>
		///
		public static bool? IsTrue(this DataTable dataTable, string tableExpression)
		{
			if (dataTable != null && dataTable.Columns.Count > 0)
			{
				foreach (DataRow dataRow in dataTable.Rows)
				{
					return ObjectExtensions.IsTrue(dataRow, tableExpression);
				}
			}

			return null;
		}

		public static bool? IsTrue(this object objectValue, string objectName, string objectExpression)
		{
			if (objectValue == null || objectExpression.Trim() == "")
				return null;

			try
			{
				LambdaExpression lambda = System.Linq.Dynamic.DynamicExpression.ParseLambda(objectValue.GetType(), typeof(bool), objectExpression);

				return (bool)lambda.Compile().DynamicInvoke(objectValue);
			}
			catch (Exception ex)
			{
				Logger.Instance.Error(ex);
				ex.HandleWithoutShowing();
			}

			return null;
		}

		/// <summary>
		/// Determines whether this are equal.
		/// </summary>
		/// <param name="objectValue">The object.</param>
		/// <param name="objectExpression">a lambda expression like: "y => y.ShouldProcess("user")</param>
		/// <returns>
		/// 
		/// </returns>
		public static T Predicate<T>(this object objectValue, string objectExpression)
		{
			try
			{
				LambdaExpression lambda = System.Linq.Dynamic.DynamicExpression.ParseLambda(objectValue.GetType(), typeof(T), objectExpression, new object[0]);
				Delegate del = lambda.Compile();
				return (T)del.DynamicInvoke(new[] { objectValue });
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}

			return default(T);
		}

		public static IQueryable Where(this DataTable dataTable, string tableExpression)
		{
			Type objectType = dataTable.DynamicObjectType();

			LambdaExpression e = System.Linq.Dynamic.DynamicExpression.ParseLambda(objectType, typeof(bool), tableExpression);
			
			return dataTable.ToDynamicObjects().Where(e);
		}

		public static Type DynamicObjectType(this DataTable dataTable)
		{
			DynamicObjectPropertyCollection dynamicObjectPropertyCollection = new DynamicObjectPropertyCollection();
			dataTable.Columns.Cast<DataColumn>().ToList().ForEach(dataColumn => { dynamicObjectPropertyCollection.Add(dataColumn.ColumnName, dataColumn.DataType); });

			return DynamicObjectFactory.Instance.GetDynamicObjectType(dynamicObjectPropertyCollection);
		}

		public static T CreateDynamicObject<T>(this DataRow dataRow) where T : class
		{
			T objectInstance = Activator.CreateInstance<T>();
			SetObjectProperties(objectInstance, dataRow);
			return objectInstance;
		}

		public static void SetObjectProperties<T>(this T objectInstance, DataRow dataRow) where T : class
		{
			IDictionary<string, object> values = dataRow.Table.Columns.OfType<DataColumn>().ToDictionary(column => column.ColumnName, column => dataRow[column.ColumnName]);
			SetObjectProperties(objectInstance, values);
		}

		public static void SetObjectProperties<T>(this T objectInstance, IDictionary<string, object> values) where T : class
		{
			IEnumerable<PropertyInfo> properties = typeof(T).GetProperties().Cast<PropertyInfo>();

			var propertiesValues = from o in values
								   join i in properties on o.Key equals i.Name
								   select new { property = i, value = o.Value };

			foreach (var item in propertiesValues)
			{
				try
				{
					item.property.SetValue(objectInstance, item.value, null);
				}
				catch (InvalidCastException)
				{
				}
				catch (ArgumentException)
				{
				}
			}
		}

		public static void SetObjectProperty<T>(this T objectInstance, string propertyName, object propertyValue) where T : class
		{
			objectInstance.SetObjectProperties(new Dictionary<string, object>() { { propertyName, propertyValue } });
		}

		public static IQueryable ToDynamicObjects(this DataTable dataTable)
		{
			DynamicObjectPropertyCollection dynamicObjectPropertyCollection = new DynamicObjectPropertyCollection();
			dataTable.Columns.Cast<DataColumn>().ToList().ForEach(dataColumn => dynamicObjectPropertyCollection.Add(dataColumn.ColumnName, dataColumn.DataType));

			return dataTable.AsEnumerable().Select(dataRow => DynamicObjectFactory.Instance.GetDynamicObject(dynamicObjectPropertyCollection).SetValues(dataRow)).AsQueryable();
		}
	}
}
