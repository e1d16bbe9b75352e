/*
 * Returns the name of the field, property or captured variable that a parameterless lambda
 * returns, such as "command" for () => command. Both plain member bodies and boxed value-type
 * member bodies are accepted.
 */
using System;
using System.Linq.Expressions;
using Vector.WinFormsMvvm.Resources;

namespace Vector.WinFormsMvvm
{
    /// <summary>
    /// Provides a name of M, P, or F
    /// </summary>
    public class NameOfHelper
    {
        public static string GetNameOf(Expression<Func<object>> propertyExpression)
        {
            // A value-type member returned as object is wrapped in a Convert node, for example an
            // int field, so the member access is read from its operand.
            UnaryExpression unaryExpression = propertyExpression.Body as UnaryExpression;
            if (unaryExpression != null)
            {
                MemberExpression memberExpression = unaryExpression.Operand as MemberExpression;

                if (memberExpression != null && memberExpression.Member != null)
                {
                    return memberExpression.Member.Name;
                }
            }

            MemberExpression memberExpressionWithoutBoxing = propertyExpression.Body as MemberExpression;

            if (memberExpressionWithoutBoxing != null && memberExpressionWithoutBoxing.Member != null)
            {
                return memberExpressionWithoutBoxing.Member.Name;
            }

            // Bodies that are neither form, such as a method call or a constant, throw
            // ArgumentException.
            throw new ArgumentException(ExceptionTexts.InvalidExpressionForPropertyName);
        }
    }
}
