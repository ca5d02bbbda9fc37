using System.Linq.Expressions;

namespace System.Linq.Dynamic
{
    /// <summary>
    /// Filters an untyped query with an already parsed predicate; the elements are cast to the
    /// predicate's parameter type first when the query is typed more loosely.
    /// </summary>
    public static class DynamicQueryableExtensions
    {
        public static IQueryable Where(this IQueryable source, LambdaExpression predicate)
        {
            Type elementType = predicate.Parameters[0].Type;
            Expression elements = source.ElementType == elementType
                ? source.Expression
                : Expression.Call(typeof(Queryable), "Cast", new[] { elementType }, source.Expression);
            return source.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { elementType }, elements, Expression.Quote(predicate)));
        }
    }
}
