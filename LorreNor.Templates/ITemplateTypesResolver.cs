/*
 * Resolves a tag, or a named type inside it, by template and tag name, returning a
 * TypeResolvingResult and the found container through an out parameter. Success is zero and every
 * failure value is negative, so a result below zero means failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace LorreNor.Templates
{
    public enum TypeResolvingResult
    {
        UnknownTypeName = -1,
        UnknownTagName = -2,
        UnknownTemplateName = -3,
        CouldNotLoadType = -4,
        TypeCastError = -5,

        Success = 0
    }

    public interface ITypeContainer : ITagItemContainer
    {
        System.Type Type { get; }

        ICollection<IParameterContainer> Parameters { get; }

        T Activate<T>();
    }

    public interface ITemplateTypesResolver
    {
        string Name { get; }

        TypeResolvingResult TryResolveTag(string templateName, string tagName, out ITagContainer tagContainer);

        TypeResolvingResult TryResolveTypeContainer(
            string templateName,
            string tagName,
            string typeName,
            out ITypeContainer container);
    }
}
