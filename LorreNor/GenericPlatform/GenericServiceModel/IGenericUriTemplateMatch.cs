/*
 * Describes the read-only result of matching a request address against a template: the base and
 * request URIs, bound template variables, query parameters, and the relative and wildcard path
 * segments.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>
    /// Результат сопоставления адреса запроса с шаблоном.
    /// </summary>
    public interface IGenericUriTemplateMatch
    {
        Uri BaseUri { get; }

        NameValueCollection BoundVariables { get; }

        NameValueCollection QueryParameters { get; }

        Collection<string> RelativePathSegments { get; }

        Uri RequestUri { get; }

        Collection<string> WildcardPathSegments { get; }
    }
}
