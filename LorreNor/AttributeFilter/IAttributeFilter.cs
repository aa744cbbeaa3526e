/*
 * Declares a service that builds attribute filters from an expression tree, a string or a plain
 * delegate, or from an equality or inequality test on one named attribute. It also declares the
 * filter itself, which tests a name-to-value attribute dictionary and combines with other filters
 * through And or Or.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;

namespace LorreNor.AttributeFilter
{
    public interface IAttributeFilterService
    {
        Boolean TryParse(Expression<Func<IDictionary<string, Object>, Boolean>> expression, out IAttributeFilter filter);

        Boolean TryParse(string filterString, out IAttributeFilter filter);

        Boolean TryParse(Func<IDictionary<string, Object>, Boolean> filterDelegate, out IAttributeFilter filter);

        IAttributeFilter CreateEquals(string attributeName, Object attributeValue);

        IAttributeFilter CreateNotEquals(string attributeName, Object attributeValue);

        /// <summary>
        /// The obsolete message says the returned filter matches any attribute set and is for
        /// debugging only.
        /// </summary>
        [Obsolete("Данный метод возвращает фильтр, соответствующий любому набору атрибутов! Предназначен для отладочных целей и не рекомендуется к использованию в Production-Time-е! Для создания подходящего фильтра используйте другие методы!")]
        IAttributeFilter CreateAll();
    }

    public interface IAttributeFilter
    {
        Boolean Invoke(IDictionary<String, Object> attributes);

        IAttributeFilter And(params IAttributeFilter[] filtersToCombine);

        IAttributeFilter Or(params IAttributeFilter[] filtersToCombine);

        Boolean IsSerializable { get; }
    }
}
